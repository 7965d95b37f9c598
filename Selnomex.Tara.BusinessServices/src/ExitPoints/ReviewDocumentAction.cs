/*
 * Declares an exit-point hook for one subject and one document, told whether the workgroup is
 * locked.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.ExitPoints
{
    public interface ReviewDocumentAction
    {
        void Action(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO document);
    }
}
