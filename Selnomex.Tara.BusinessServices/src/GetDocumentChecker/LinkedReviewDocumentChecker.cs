/*
 * Decides access to a document that carries a "Diff" document link by fetching the link's two
 * documents under the caller's login. A successful fetch sets HasSpecialPermission and records the
 * second document's review as NewReviewId. Validate requires that permission, then runs the
 * inherited ValidateGetDocumentPermission.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.GetDocumentChecker.Utils;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;


namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public class LinkedReviewDocumentChecker : GetDocumentCheckerBase
    {

        public LinkedReviewDocumentChecker(BSManager bsManager, LoginContext loginContext, Document document, int originalReviewId)
            : base(bsManager, loginContext, document, originalReviewId)
        {
        }

        protected override void GetDocumentPermission()
        {
            int documentId = Document.ObjectId;
            // With no "Diff" setting, HasSpecialPermission is left as it already was, and Validate
            // acts on that value.
            Settings diffLinkSetting = BSManager.SettingsManager.GetDocumentLinkSettings(null, documentId, "Diff");
            if ( diffLinkSetting != null)
            {
                try
                {
                    // Both fetches act as access checks. If either throws NoParticipantPrivilege,
                    // the flag is cleared. Any other exception propagates.
                    DocumentDTO oldDoc = BSManager.ReviewManager.GetDocument(this.LoginContext, diffLinkSetting.IntParam1);
                    DocumentDTO newDoc = BSManager.ReviewManager.GetDocument(this.LoginContext, diffLinkSetting.IntParam2);
                    NewReviewId = newDoc.ReviewId;
                    HasSpecialPermission = true;
                }
                catch (TaraUserException ex)
                {
                    if (ex.ExceptionCode == TaraUserExceptionCode.NoParticipantPrivilege)
                    {
                        HasSpecialPermission = false;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        protected override void ValidateGetDocumentParticipantPermission()
        {   
            var isReviewOwner = BSManager.CanEnterReview(LoginContext, ReviewId, 0);
            if (!GetDocumentUtils.HasValidDocumentParticipantPermission(ReviewId, isReviewOwner))
            {
                var review = BSManager.ReviewManager.GetReview((RdbTransaction)null, ReviewId);
                var reviewFlow = BSManager.GetReviewFlow(review.ReviewFlow);
                // If the basic participant check fails, access is still granted only in a
                // multiphase review flow to a participant of the phase. Otherwise the no-privilege
                // exception is thrown.
                if (!reviewFlow.IsMultiphase || !BSManager.ReviewManager.IsPhaseReviewParticipant(LoginContext, ReviewId))
                {
                    ThrowNoParticipantPrivilegeException();
                }
            }
        }

        public override void Validate()
        {
            // This must run first because it sets HasSpecialPermission, which the check below
            // reads.
            GetDocumentPermission();
            if (!HasSpecialPermission)
            {
                ThrowNoParticipantPrivilegeException();
            }

            ValidateGetDocumentPermission();
        }
    }
}
