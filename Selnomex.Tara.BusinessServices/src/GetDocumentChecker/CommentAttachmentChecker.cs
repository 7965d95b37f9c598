/*
 * Decides whether the current user may open a document that is attached to a comment.
 * GetDocumentPermission finds the comment that holds this document as an attachment in the
 * original review, and stores that comment's review, document and paragraph in shared fields. It
 * also flags special permission. Validate runs the base checks and then a zone check on those
 * stored values. The zone check refuses access when the permission for the comment's paragraph
 * lacks review rights.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Shared;
using PermissionSet = Selnomex.Tara.Shared.PermissionSet;

namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public class CommentAttachmentChecker : GetDocumentCheckerBase
    {
        /// <summary>
        /// Paragraph of the comment that owns the attachment; used as the key into the paragraph
        /// zone permission sets.
        /// </summary>
        protected string ParagraphId;
        /// <summary>
        /// Id of the document the comment belongs to, not of the attachment itself
        /// (Document.ObjectId).
        /// </summary>
        protected int NewDocumentId;

        public CommentAttachmentChecker(BSManager bsManager, LoginContext loginContext, Document document,
            int originalReviewId) : base(bsManager, loginContext, document, originalReviewId)
        {
        }

        protected override void GetDocumentPermission()
        {
            int documentId = Document.ObjectId;
            CommentDTO comment = BSManager.CommentManager.GetCommentByAttachDocumentIdAndReviewId(LoginContext, 
                documentId, OriginalReviewId);

            // When no comment matches, the fields keep their defaults and HasSpecialPermission is
            // not set here.
            if (comment != null)
            {
                NewReviewId = comment.ReviewId;
                ParagraphId = comment.ParagraphId;
                NewDocumentId = comment.DocumentId;
                HasSpecialPermission = true;
            }
        }

        public override void Validate()
        {
            base.Validate();
            bool isMonitor = BSManager.IsWorkgroupMonitor(LoginContext);
            ValidateZonePermission(LoginContext.SubjectId, NewReviewId, NewDocumentId, ParagraphId, isMonitor);
        }

        private void ValidateZonePermission(int subjectId, int reviewId, int documentId, string paragraphId, bool isMonitor)
        {
            // The zone check applies only when the subject may be shown zones for this review and
            // document; otherwise nothing further is enforced here.
            if (BSManager.ZoneManager.AllowShowZone(null, subjectId, reviewId, documentId, isMonitor))
            {
                Document document = BSManager.ReviewManager.GetDocument((RdbTransaction) null, documentId);
                PermissionSet wholeDocPermission = 
                    BSManager.ZoneManager.GetDefaultZonePermissionSet(null, subjectId, reviewId);
                // Paragraph sets are built from the whole-document default for the document's
                // current modification count.
                Dictionary<string, PermissionSet> permissionSets = 
                    BSManager.ZoneManager.GetParagraphZonePermissionSets(null, 
                        subjectId, 
                        reviewId, 
                        documentId, 
                        document.ModificationCount, 
                        wholeDocPermission);

                PermissionSet permissionSet;
                // A paragraph with no zone entry of its own falls back to the whole-document
                // permission.
                if (!permissionSets.TryGetValue(paragraphId, out permissionSet))
                {
                    permissionSet = wholeDocPermission;
                }
                // A null permission set passes; only a set that exists and lacks review permission
                // throws.
                if (permissionSet != null && !permissionSet.HasDoReviewPermission)
                {
                    ThrowNoParticipantPrivilegeException();
                }
            }
        }
    }
}
