/*
 * Declares the same hook shape as ReviewDocumentAction, but passes an array of documents instead
 * of one.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.ExitPoints
{
    public interface ReviewUserAction
    {
        void Action(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents);
    }
}
