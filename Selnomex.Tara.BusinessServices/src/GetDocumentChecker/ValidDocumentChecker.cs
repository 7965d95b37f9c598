/*
 * Validates document access by first requiring that the document belongs to the original review,
 * then running the inherited validation. GetDocumentPermission is empty here, so no special
 * permission is gathered.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public class ValidDocumentChecker : GetDocumentCheckerBase
    {
        public ValidDocumentChecker(BSManager bsManager, LoginContext loginContext, Document document, int originalReviewId) 
            : base(bsManager, loginContext, document, originalReviewId)
        {
        }

        protected override void GetDocumentPermission()
        {   
        }

        public override void Validate()
        {
            ValidateReviewDocumentPermission(LoginContext, OriginalReviewId, Document.ObjectId);
            base.Validate();
        }

        private void ValidateReviewDocumentPermission(LoginContext loginContext, int reviewId, int documentId)
        {
            // A null result means no review-document record exists for this caller, review and
            // document. The exception then carries a resource message plus a detail naming the
            // subject, document and review ids.
            ReviewDocumentDTO reviewDocument = BSManager.GetReviewDocument(loginContext, reviewId, documentId);
            if (reviewDocument == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.NoParticipantPrivilege, BSResource.BSResource189,
                    $"user {loginContext.SubjectId} tried to access document {documentId} in review {reviewId}");
            }
        }
    }
}
