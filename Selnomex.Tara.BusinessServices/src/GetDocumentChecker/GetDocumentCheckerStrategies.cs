/*
 * Picks which document checker validates a fetch request. Comment attachments take precedence over
 * every other case. Otherwise a non-positive original review id means the review comes from the
 * document, split by whether it is a linked review document, and a positive id selects
 * ValidDocumentChecker.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.GetDocumentChecker.Utils;

namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public class GetDocumentCheckerStrategies : IGetDocumentCheckerStrategies
    {
        private readonly BSManager _bsManager;
        public GetDocumentCheckerStrategies(BSManager bsManager)
        {
            _bsManager = bsManager;
        }

        public IGetDocumentChecker SelectStrategy(Document document, LoginContext loginContext, int originalReviewId)
        {
            if (document.IsCommentAttachment)
            {
                return new CommentAttachmentChecker(_bsManager, loginContext, document, originalReviewId);
            }
            else if (GetDocumentUtils.NoReviewId(originalReviewId))
            {
                if (!document.IsLinkedReviewDocument) return new ReviewDocumentChecker(_bsManager, loginContext, document, originalReviewId);
                return new LinkedReviewDocumentChecker(_bsManager, loginContext, document, originalReviewId);
            }
            else return new ValidDocumentChecker(_bsManager, loginContext, document, originalReviewId);
        }

    }
}
