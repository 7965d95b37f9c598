/*
 * Declares a selector that picks the IGetDocumentChecker to use for a document, the caller's login
 * context and an original review id.
 */
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public interface IGetDocumentCheckerStrategies
    {
        IGetDocumentChecker SelectStrategy(Document document,
            LoginContext loginContext,
            int originalReviewId);
    }
}
