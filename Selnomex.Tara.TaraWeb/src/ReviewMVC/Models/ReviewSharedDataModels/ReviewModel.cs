/*
 * Page model for the review screen. It gathers the review's identity and owner, the current
 * participant and role flags, mode flags, applied permissions, participants and zones, documents
 * and the active one, activity, comment statuses and types, user settings and licensing text. A
 * few read-only properties derive values from others rather than storing them.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ReviewModel : LayoutModel
    {
        /// <summary>
        /// Public constant so other code can refer to the same group name instead of repeating the
        /// literal.
        /// </summary>
        public const string PartialLoadingNotificationGroupName = "PartialLoading";

        public bool DebugMode { get; set; }

        public SubjectModel Subject { get; set; }

        public Guid ReviewGuid { get; set; }

        public int ReviewId { get; set; }

        public string ReviewTitle { get; set; }

        public int OwnerId { get; set; }

        public int CurrentParticipantId { get; set; }

        public bool IsOwner { get; set; }

        public bool IsAuthor { get; set; }

        public bool IsOEMMode { get; set; }

        public bool IsOfflineMode { get; set; }

        public bool IsSubscriptionMode { get; set; }

        public int LinkedReviewId { get; set; }

        /// <summary>
        /// True only for a positive LinkedReviewId, so 0 (the default) or a negative id means no
        /// linked review; AllowAccessComparisonDocument below follows the same rule.
        /// </summary>
        public bool AllowAccessLinkedReview { get => LinkedReviewId > 0; }

        public int ComparisonDocumentId { get; set; }

        public bool AllowAccessComparisonDocument { get => ComparisonDocumentId > 0; }

        public string Status { get; set; }

        public List<NotificationMessageModel> NotificationMessages { get; set; }

        public AppliedPermissionModel AppliedPermissions { get; set; }

        public List<ParticipantModel> Participants { get; set; }

        public EditDTO DefaultReviewZone { get; set; }

        public List<string> ReviewZoneRoles { get; set; }

        public List<MentionParticipantModel> MentionParticipants { get; set; }

        public List<DocumentModel> AllDocuments { get; set; }

        public ActiveDocumentModel CurrentActiveDocument { get; set; }

        /// <summary>
        /// Returns -1 when there is no active document or it has no Document, otherwise that
        /// document's id; it is virtual, so subclasses may override it.
        /// </summary>
        public virtual int CurrentActiveDocumentId
        {
            get
            {
                return (CurrentActiveDocument != null && CurrentActiveDocument.Document !=null) ? CurrentActiveDocument.Document.DocumentId : -1;
            }            
        }

        public List<ReviewActivityModel> ReviewActivities { get; set; }

        public string CommentStatuses { get; set; }

        public string CommentTypes { get; set; }

        public UserSettingsModel UserSettings { get; set; }

        /// <summary>
        /// Stored as a total number of seconds in a double.
        /// </summary>
        public double DefaultDueDateTotalSeconds { get; set; }

        public string LoginContextId { get; set; }

        public string VId { get; set; }

        public string Mode { get; set; }

        public bool CloseOnExit { get; set; }

        public bool SwitchToNewUI { get; set; }

        public bool IsReferenceMode { get; set; }

        public bool IsReadonlyMode { get; set; }

        public string ReferenceModeName { get; set; }

        public bool AllowPublishSubReview { get; set; }
        
        public bool AllowGoToZoneMode { get; set; }

        public bool AllowDoZone { get; set; }

        public bool AllowShowZone { get; set; }

        public bool SimplifyZoneBalloon { get; set; }

        public bool HideAllZoneBalloonInReviewMode { get; set; }

        public string LicenseText { get; set; }

        public string ServerVersion { get; set; }

        public int LastOnlineCommentId { get; set; }
    }
}
