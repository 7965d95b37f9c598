/*
 * Lets the current user open a document through any review that contains it and that they may
 * enter. GetDocumentPermission walks the review documents for this document and records the first
 * enterable review as NewReviewId with special permission. Validate resolves this itself and does
 * not call the base Validate.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public class ReviewDocumentChecker : GetDocumentCheckerBase
    {
        public ReviewDocumentChecker(BSManager bsManager, LoginContext loginContext, Document document,
            int originalReviewId) : base(bsManager, loginContext, document, originalReviewId)
        {
        }

        protected override void GetDocumentPermission()
        {
            int documentId = Document.ObjectId;
            int subjectId = LoginContext.SubjectId;
            var reviewDocuments = BSManager.ListReviewDocumentsForDocument(LoginContext, documentId);
            // The list order decides the result. The first review where CanEnterReview is true
            // wins, and the loop stops there. If none qualifies, HasSpecialPermission is left
            // unchanged.
            foreach (var reviewDocument in reviewDocuments)
            {
                int reviewId = reviewDocument.ReviewId;
                bool canEnterReview = BSManager.CanEnterReview(LoginContext, reviewId, 0);
                if(canEnterReview)
                {
                    NewReviewId = reviewId;
                    HasSpecialPermission = true;
                    break;
                }
            }
        }

        public override void Validate()
        {
            //By pass validate
            GetDocumentPermission();
            // Special permission from an enterable review leads to the special-role check, and
            // otherwise the ordinary get-document check runs.
            if (HasSpecialPermission)
            {
                ValidateGetDocumentSpecialRolePermission();
            }
            else
            {
                ValidateGetDocumentPermission();
            }
        }
    }
}
