/*
 * Handles the participant-facing side of a review: document checks for edit zones and page maps,
 * the permission flags and single notification message for the calling user, and the review status
 * state machine. GetParticipantPermission builds its flags from the participant's role, the user
 * type's runtime permissions and per-review configuration. It then passes them to
 * GetNotificationMessages, which uses GetNotificationType to pick one of three status-specific
 * helpers. UpdateReview checks the requested status change against the old one and runs the side
 * effects of starting. It then calls itself on the parent review and on the next phase before it
 * stamps dates and saves. Shared state is the _bsMgr service hub and _commentMgr, which is filled
 * lazily from _bsMgr.CommentManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices
{
    public partial class ReviewManager
    {
        /// <summary>
        /// True only when the document's format is Word-based and at least one edit with
        /// IsEditInWordEnabled exists for it; because of the short-circuit, ListEdits is never
        /// called for other formats.
        /// </summary>
        public bool HasEditZonesInDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            var doc = GetDocument(loginContext, documentId, reviewId);
            return _bsMgr.FileFormatManager.IsMSWordBaseFileFormat(doc.FormatName)
                               && _bsMgr.ListEdits(loginContext, new ListEditDTO
                               {
                                   DocumentId = documentId,
                                   IsEditInWordEnabled = true
                               }).Any();
        }

        /// <summary>
        /// Returns false in offline mode, for a review with no sub-review parent (SubReviewParentId
        /// 0), or when the caller is not the owner; these checks run first so the parent review is
        /// loaded only for owned sub-reviews.
        /// </summary>
        public bool AllowPublishSubReview(LoginContext loginContext, int reviewId)
        {
            var subReview = GetReview(loginContext, reviewId);
            if (_bsMgr.IsInOfflineMode() || subReview.SubReviewParentId == 0 || !IsReviewOwner(reviewId, loginContext.SubjectId))
            {
                return false;
            }

            var parentReview = GetReview(loginContext, subReview.SubReviewParentId);
            // Publishing is blocked when the parent has status "C" or "T" or the sub-review itself
            // has "T"; for example, parent "P" with sub-review "C" gives true.
            return parentReview.Status != "C" && parentReview.Status != "T" && subReview.Status != "T";
        }

        public virtual System.IO.Stream GetDocumentMapFileStream(int documentId)
        {
            // Uses the same file-store arguments as GetPdfTotalPages, so both read the same map
            // file; the caller owns the returned stream.
            return _bsMgr.FileStore.GetFile(documentId, "map", "1", 0);
        }

        public virtual System.IO.Stream GetPageTextJsonStream(int documentId, int pageNumber)
        {
            // The name comes from GetPageTextJsonFileName so that writers and readers of the page
            // JSON agree on it.
            return _bsMgr.FileStore.GetFileAsync(documentId, GetPageTextJsonFileName(documentId, pageNumber));
        }

        public string GetPageTextJsonFileName(int documentId, int pageNumber)
        {
            // For documentId 42 and pageNumber 3 this yields "42.pcc_json.Page_3.json".
            return string.Format("{0}.{1}.Page_{2}.json", documentId, "pcc_json", pageNumber);
        }

        public int GetPdfTotalPages(int documentId)
        {
            // The using block disposes the map stream once the XML has been loaded into memory.
            using (var documentMap = _bsMgr.FileStore.GetFile(documentId, "map", "1", 0))
            {
                var xDoc = System.Xml.Linq.XDocument.Load(documentMap);
                // Descendants matches "page" elements at any depth below the root, and only those
                // with no XML namespace, because the XName has none.
                return xDoc.Root.Descendants("page").Count();
            }
        }

        /// <summary>
        /// Builds the UI capability flags for the calling user on one review. A participant gets
        /// flags from role permissions and runtime permissions; a non-participant can only gain
        /// view-type flags, as a sysadmin, a workgroup monitor or on a Template. The results are
        /// then gated by review status through AllowChanges and by per-review configuration.
        /// </summary>
        public virtual ParticipantPermissionDTO GetParticipantPermission(LoginContext loginContext, int reviewId)
        {
            // Every flag starts false, so any flag a branch does not set stays denied.
            var isSysAdmin = false;
            var isMonitor = false;

            var isOwnerOfReview = false;
            var hasExecParticipationRight = false;
            var canMakeComment = false;
            var canCommentWithSimplify = false;
            var canMakeChange = false;
            var isAuthorParticipant = false;
            var allowGeneralComment = false;
            var allowReviewProperties = false;
            var allowReviewReport = false;
            var allowViewOriginalDocuments = false;
            var allowCustomFiltering = false;
            var allowUserSettings = false;
            var allowDownloadZones = false;
            var allowUploadZones = false;
            var allowMakeReadOnlyZones = false;
            var allowCommentsZones = false;
            var allowResetZones = false;

            // The review is read with a null transaction, outside any caller transaction.
            var review = GetReview((RdbTransaction)null, reviewId);

            isOwnerOfReview = IsOwnerOfReview(review.OwnerId, loginContext.SubjectId);

            // The participant lookup is skipped only for a Template review that the caller does
            // not own; executiveParticipant is then null and the else branch runs, where the
            // Template condition still grants view flags.
            var executiveParticipant = isOwnerOfReview || review.ReviewType != "Template"
                ? ParticipantMgr.GetParticipant(null, review.ObjectId, loginContext.SubjectId)
                : null;

            var isMultiphase = _bsMgr.ReviewFlowManager.GetReviewFlow(review.ReviewFlow).IsMultiphase;
            // A ParentReviewId above zero marks the review as a phase of a parent review;
            // isMultiphase refers to this review's own flow.
            var isPhaseReview = review.ParentReviewId > 0;

            if (executiveParticipant != null)
            {
                // The "REPLY" permission feeds canMakeComment, and so AllowReply, while "COMMENT"
                // feeds hasExecParticipationRight, and so AllowComment.
                canMakeComment = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", executiveParticipant.Role, "REPLY");
                hasExecParticipationRight = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", executiveParticipant.Role, "COMMENT");
                // This is the inverse of the CMP_SIMPLIFY runtime permission and ends up only in
                // AllowRevise.
                canCommentWithSimplify = !loginContext.UserTypeRuntimePermission.CMP_SIMPLIFY;
                canMakeChange = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", executiveParticipant.Role, "CHANGE");
                isAuthorParticipant = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", executiveParticipant.Role, "AUTHOR");
                allowGeneralComment = loginContext.UserTypeRuntimePermission.RT_GENERAL_COMMENT;
                allowReviewProperties = loginContext.UserTypeRuntimePermission.RT_REVIEW_PROPERTIES;
                // Report and original-document access go only to ReviewType "Review"; other review
                // types never get them, whatever the runtime permissions.
                allowReviewReport = review.ReviewType == "Review" && loginContext.UserTypeRuntimePermission.GL_RECON_REPORT;
                allowViewOriginalDocuments = review.ReviewType == "Review" && loginContext.UserTypeRuntimePermission.RT_VIEW_ORIGINAL_DOCUMENT;
                allowUserSettings = loginContext.UserTypeRuntimePermission.RT_USER_SETTING;
                allowCustomFiltering = loginContext.UserTypeRuntimePermission.GL_COMMENT_SELECTION;
                // "CONTRIBUTE" controls download and upload, while the owner also gets read-only,
                // comment and reset zone rights without it; for example, an owner lacking
                // CONTRIBUTE has AllowDownloadZones false but AllowResetZones true.
                allowDownloadZones = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", executiveParticipant.Role, "CONTRIBUTE");
                allowUploadZones = allowDownloadZones;
                allowMakeReadOnlyZones = isOwnerOfReview || allowDownloadZones;
                allowCommentsZones = isOwnerOfReview | allowMakeReadOnlyZones;
                allowResetZones = isOwnerOfReview || allowDownloadZones;
            }
            else
            {
                // Outside the participant list, the comment right can still come from
                // HasExecutiveParticipantRight; isMonitor is kept because it also drives the
                // notification choice.
                hasExecParticipationRight = HasExecutiveParticipantRight(null, loginContext, review, loginContext.SubjectId, "COMMENT");
                isMonitor = _bsMgr.AuthorizationManager.IsWorkgroupMonitor(loginContext, review.WorkgroupId);
                isSysAdmin = _bsMgr.AuthorizationManager.IsSysAdmin(loginContext);

                // Only sysadmins, workgroup monitors, or any caller on a Template get the
                // view-type flags; reply, change and zone flags stay false on this path.
                if (isSysAdmin || isMonitor || review.ReviewType == "Template")
                {
                    allowReviewProperties = loginContext.UserTypeRuntimePermission.RT_REVIEW_PROPERTIES;
                    allowReviewReport = review.ReviewType == "Review" && loginContext.UserTypeRuntimePermission.GL_RECON_REPORT;
                    allowViewOriginalDocuments = review.ReviewType == "Review" && loginContext.UserTypeRuntimePermission.RT_VIEW_ORIGINAL_DOCUMENT;
                    allowUserSettings = loginContext.UserTypeRuntimePermission.RT_USER_SETTING;
                    allowCustomFiltering = loginContext.UserTypeRuntimePermission.GL_COMMENT_SELECTION;
                }
            }

            // allowUpdate combines review status and flow shape and gates reply, comment and
            // propose-change below.
            var allowUpdate = AllowChanges(isMultiphase, isPhaseReview, review.Status, isAuthorParticipant);

            var allowReply_final = allowUpdate && canMakeComment;
            var allowViewReport = allowReviewProperties;
            // Never allowed on a multiphase review; on a phase review it also needs allowUpdate.
            // For example, a phase that has not started has allowUpdate false, so general comments
            // are denied even with RT_GENERAL_COMMENT.
            var allowCommentReview = !isMultiphase && (isPhaseReview ? allowUpdate && allowGeneralComment : allowGeneralComment);
            var allowWithdraw = true;
            var allowViewReportDrafting = allowReviewReport;
            var allowUpdateComment = allowUpdate && hasExecParticipationRight;
            var allowViewOriginalDocument = allowViewOriginalDocuments;
            var allowProposeChanges = allowUpdate && canMakeChange;

            // Proposing a change needs the role's CHANGE permission, an updatable review and the
            // AllowProposedChange configuration entry.
            var allowProposeChange_final =
                allowProposeChanges && _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId, "AllowProposedChange");
            var allowAuthorAccept = isAuthorParticipant;
            var allowAuthorClose = isAuthorParticipant;
            // Delete, reopen and download come only from configuration and do not depend on role
            // or status.
            var allowDelete = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId, "DeleteComments");
            var allowReopen = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId, "ReOpenComment");
            var allowDownload = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId, "AllowDownload");
            var allowRevise = canCommentWithSimplify;

            // The AllowReviewProperties property takes the review-properties permission, and
            // AllowViewReport takes the recon-report flag that is limited to "Review" types.
            var permission = new ParticipantPermissionDTO
            {
                IsOwner = isOwnerOfReview,
                IsAuthor = isAuthorParticipant,
                AllowChanges = allowUpdate,
                AllowReply = allowReply_final,
                AllowComment = allowUpdateComment,
                AllowGeneralComment = allowCommentReview,
                AllowReviewProperties = allowViewReport,
                AllowViewReport = allowViewReportDrafting,
                AllowViewOriginalDocument = allowViewOriginalDocument,
                AllowDownload = allowDownload,
                AllowCustomFiltering = allowCustomFiltering,
                AllowUserSettings = allowUserSettings,
                AllowProposeChange = allowProposeChange_final,
                AllowAuthorAccept = allowAuthorAccept,
                AllowAuthorClose = allowAuthorClose,
                AllowDelete = allowDelete,
                AllowReopen = allowReopen,
                AllowRevise = allowRevise,
                AllowWithdraw = allowWithdraw,
                // Edit Zones
                AllowDownloadZones = allowDownloadZones,
                AllowUploadZones = allowUploadZones,
                AllowMakeReadOnlyZones = allowMakeReadOnlyZones,
                AllowCommmentsZones = allowCommentsZones,
                AllowResetZones = allowResetZones
            };

            // isDelegated is false when there is no participant; ToList runs the lazy iterator, so
            // the list holds at most one message.
            permission.NotificationMessages = GetNotificationMessages(
                review.ReviewType,
                review.Status,
                isMultiphase,
                isPhaseReview,
                allowProposeChange_final,
                allowUpdateComment,
                isMonitor,
                executiveParticipant?.Role == "Delegated",
                allowAuthorAccept,
                hasExecParticipationRight,
                canMakeChange,
                canMakeComment
            ).ToList();

            return permission;
        }

        /// <summary>
        /// Checks run in this order: status "T" always denies, "C" denies unless the caller is an
        /// author, a multiphase review denies, and a phase that has not started denies. For
        /// example, an author on a "C" non-multiphase review gets true. reviewStatus must not be
        /// null because Equals is called on it.
        /// </summary>
        private bool AllowChanges(bool isMultiphaseParentReview, bool isPhaseReview, string reviewStatus, bool isAuthor)
        {
            if (reviewStatus.Equals("T"))
            {
                return false;
            }

            if (reviewStatus.Equals("C") && !isAuthor)
            {
                return false;
            }

            if (isMultiphaseParentReview)
            {
                return false;
            }

            if (isPhaseReview && !IsReviewStarted(reviewStatus))
            {
                return false;
            }

            return true;
        }

        internal IEnumerable<NotificationMessage> GetNotificationMessages(string reviewType, string reviewStatus, bool isMultiphaseParentReview, bool isPhaseReview, bool allowProposeChange, bool allowComment, bool isMonitorOnly, bool isDelegated, bool hasAuthorPermission, bool hasCommentPermission, bool hasProposeChangePermission, bool hasReplyPermission)
        {
            // One type is chosen from the status and flags; if NotificationMap has no entry for
            // it, nothing is yielded.
            var notificationType = GetNotificationType(reviewStatus, isMultiphaseParentReview, isPhaseReview, allowProposeChange, allowComment, isMonitorOnly, isDelegated, hasAuthorPermission, hasCommentPermission, hasProposeChangePermission, hasReplyPermission);
            if (NotificationMap.ContainsKey(notificationType))
            {
                // The map's function builds the text from reviewType, and the enum name is passed
                // as the second value.
                yield return new NotificationMessage(NotificationMap[notificationType].Invoke(reviewType), notificationType.ToString());
            }
        }

        /// <summary>
        /// Splits reply, comment and propose-change permissions into mutually exclusive "only"
        /// cases, then dispatches on status. For example, reply true with comment and change false
        /// sets only hasReplyOnlyPermission. Having none of the three is passed on as viewer-only,
        /// and as close-only when the caller is also an author. Any status other than completed or
        /// closed, including not-started, uses the in-progress rules.
        /// </summary>
        private NotificationMessageType GetNotificationType(string reviewStatus, bool isMultiphaseParentReview, bool isPhaseReview, bool allowProposeChange, bool allowComment, bool isMonitorOnly, bool isDelegated, bool hasAuthorPermission, bool hasCommentPermission, bool hasProposeChangePermission, bool hasReplyPermission)
        {
            // 'Close' action
            bool hasCloseOnlyPermission =
                !hasReplyPermission &&
                !hasCommentPermission &&
                !hasProposeChangePermission;

            // 'Reply' action
            bool hasReplyOnlyPermission =
                hasReplyPermission &&
                !hasCommentPermission &&
                !hasProposeChangePermission;

            // 'Comment' action
            bool hasCommentOnlyPermission =
                !hasReplyPermission &&
                hasCommentPermission &&
                !hasProposeChangePermission;

            // 'Propose Change' action
            bool hasProposeChangeOnlyPermission =
                !hasReplyPermission &&
                !hasCommentPermission &&
                hasProposeChangePermission;

            // 'Close' action, and not a viewer
            bool hasCloseOnlyAndActualPermission =
                hasCloseOnlyPermission &&
                hasAuthorPermission;

            switch (reviewStatus)
            {
                case StatusCodes.STATUS_REVIEW_COMPLETED:
                    {
                        return GetCompletedReviewNotificationType(hasCloseOnlyPermission, isMonitorOnly);
                    }
                case StatusCodes.STATUS_REVIEW_CLOSED:
                    {
                        return GetClosedReviewNotificationType(isMultiphaseParentReview, allowComment, allowProposeChange, hasAuthorPermission, hasCloseOnlyPermission, hasReplyOnlyPermission, hasCommentOnlyPermission, hasProposeChangeOnlyPermission, hasCloseOnlyAndActualPermission, isDelegated, isMonitorOnly);
                    }
                default:
                    {
                        return GetInProgressReviewNotificationType(isMultiphaseParentReview, isPhaseReview, reviewStatus, allowComment, allowProposeChange, hasCloseOnlyPermission, hasReplyOnlyPermission, hasCommentOnlyPermission, hasProposeChangeOnlyPermission, hasCloseOnlyAndActualPermission, isDelegated, isMonitorOnly);
                    }
            }
        }

        private static NotificationMessageType GetCompletedReviewNotificationType(bool isViewerOnly, bool isMonitorOnly)
        {
            // The viewer message is given only to a monitor who has none of the three action
            // permissions; everyone else gets the completed message.
            var isViewerOnlyAndIsMonitor = isViewerOnly && isMonitorOnly;
            if (isViewerOnlyAndIsMonitor)
            {
                return NotificationMessageType.ViewerOnlyInReview;
            }

            return NotificationMessageType.ReviewIsCompleted;
        }

        /// <summary>
        /// The first matching rule wins, so the order matters. An author with no action permissions
        /// gets close-only before the viewer check, and a monitor gets the viewer message even with
        /// permissions. A reply-only participant gets ReplyOnlyInReview whatever allowComment is.
        /// </summary>
        private NotificationMessageType GetInProgressReviewNotificationType(bool isMultiphaseParentReview, bool isPhaseReview, string reviewStatus, bool allowComment, bool allowProposeChange, bool isViewerOnly, bool isReplyOnly, bool isCommentOnly, bool isProposeChangeOnly, bool isCloseOnly, bool isDelegated, bool isMonitorOnly)
        {
            if (isCloseOnly)
            {
                return NotificationMessageType.CloseOnlyInReview;
            }

            if (isViewerOnly || isMonitorOnly)
            {
                return NotificationMessageType.ViewerOnlyInReview;
            }

            if (isReplyOnly)
            {
                return NotificationMessageType.ReplyOnlyInReview;
            }

            // A comment-only participant whose comment is not allowed falls through to the later
            // checks, usually reaching NoPermissionToMakeComment.
            if (isCommentOnly && allowComment)
            {
                return NotificationMessageType.CommentOnlyInReview;
            }

            if (isProposeChangeOnly)
            {
                // For a propose-change-only participant the message depends on whether proposing
                // survived the configuration check.
                return allowProposeChange ? NotificationMessageType.ProposeChangeOnlyInReview : NotificationMessageType.NoPermissionToMakeChange;
            }

            if (isDelegated)
            {
                return NotificationMessageType.DelegatedInReview;
            }

            if (isMultiphaseParentReview)
            {
                return NotificationMessageType.CannotMakeCommentOnMultiphaseParentReview;
            }

            // Uses the same not-started test as AllowChanges, so the message matches why changes
            // were denied.
            if (isPhaseReview && !IsReviewStarted(reviewStatus))
            {
                return NotificationMessageType.CannotMakeCommentUntilMultiphaseReviewHasStarted;
            }

            if (!allowComment)
            {
                return NotificationMessageType.NoPermissionToMakeComment;
            }

            if (!allowProposeChange)
            {
                return NotificationMessageType.NoPermissionToMakeChange;
            }

            return NotificationMessageType.NoMessage;
        }

        /// <summary>
        /// For closed reviews, an author with no action permissions gets no message, and
        /// single-action participants are told the review is closed. Delegated participants get
        /// close-only if they are authors and the delegated message otherwise. Remaining authors
        /// then see the multiphase or missing-permission messages.
        /// </summary>
        private static NotificationMessageType GetClosedReviewNotificationType(bool isMultiphaseParentReview, bool allowComment, bool allowProposeChange, bool isAuthor, bool isViewerOnly, bool isReplyOnly, bool isCommentOnly, bool isProposeChangeOnly, bool isCloseOnly, bool isDelegated, bool isMonitorOnly)
        {
            if (isCloseOnly)
            {
                return NotificationMessageType.NoMessage;
            }

            if (isViewerOnly && isMonitorOnly)
            {
                return NotificationMessageType.ViewerOnlyInReview;
            }

            if (isReplyOnly || isCommentOnly || isProposeChangeOnly)
            {
                return NotificationMessageType.ReviewIsClosed;
            }

            if(isDelegated)
            {
                return isAuthor ? NotificationMessageType.CloseOnlyInReview : NotificationMessageType.DelegatedInReview;
            }

            if (!isAuthor)
            {
                return NotificationMessageType.ReviewIsClosed;
            }

            if (isMultiphaseParentReview)
            {
                return NotificationMessageType.CannotMakeCommentOnMultiphaseParentReview;
            }

            if (!allowComment)
            {
                return NotificationMessageType.NoPermissionToMakeComment;
            }

            if (!allowProposeChange)
            {
                return NotificationMessageType.NoPermissionToMakeChange;
            }

            return NotificationMessageType.NoMessage;
        }

        /// <summary>
        /// Moves a review to a requested status. It maps the old and new status to a transition and
        /// throws for pairs not listed, and on start it checks document conversion and may promote
        /// the review straight to in progress. It runs the start side effects, updates the parent
        /// and the next phase by calling itself, stamps dates, recomputes in-progress versus
        /// overdue from EndDate, records an event and saves.
        /// </summary>
        public void UpdateReview(RdbTransaction trans, Review review, string newStatus, bool reviewFailedDoc, LoginContext loginContext)
        {
            // Captured before any change; review.Status keeps the old value until the end, so the
            // event's OldStatus and the error text use it.
            var oldStatus = review.Status;                             //original state current being processed
            // Any old/new pair not matched below leaves ERROR, which throws.
            var transition = Transition.ERROR;
            if (!review.ExistsInDb)
            {
                // A review not yet in the database ignores the requested status and is saved as
                // not-started with no transition.
                newStatus = StatusCodes.STATUS_REVIEW_NOT_STARTED;
                transition = Transition.NONE;
            }
            else
            {
                switch (newStatus)
                {
                    case StatusCodes.STATUS_REVIEW_NOT_STARTED:                         //new status = N        review/draft/template
                    case StatusCodes.STATUS_REVIEW_ON_HOLD:                        //new status = H        review/draft/template
                        {
                            // For example, S to N or H is FAILING, N to H is NONE, and P to N
                            // stays ERROR.
                            if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_NOT_STARTED) || oldStatus.Equals(StatusCodes.STATUS_REVIEW_ON_HOLD))                    //if the state was originally N or H
                            {
                                transition = Transition.NONE;
                            }
                            else if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_STARTING))              //if the state was originally S
                            {
                                transition = Transition.FAILING;
                            }
                            break;
                        }
                    case StatusCodes.STATUS_REVIEW_STARTING:                    //new status = S        review
                        {
                            // S is reached from N or H (STARTING) or repeated from S (NONE); every
                            // other source is an error.
                            if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_STARTING))
                            {
                                transition = Transition.NONE;
                            }
                            else if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_NOT_STARTED)
                                || oldStatus.Equals(StatusCodes.STATUS_REVIEW_ON_HOLD))
                            {
                                transition = Transition.STARTING;
                            }
                            break;
                        }
                    case StatusCodes.STATUS_REVIEW_IN_PROGRESS:
                    case StatusCodes.STATUS_REVIEW_OVERDUE:                     //new status = P or O   review
                        {
                            // P and O switch between each other without a transition, come from S
                            // as STARTED, and from C or T as REOPEN.
                            if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_IN_PROGRESS) || oldStatus.Equals(StatusCodes.STATUS_REVIEW_OVERDUE))
                            {
                                transition = Transition.NONE;
                            }
                            else if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_STARTING))
                            {
                                transition = Transition.STARTED;
                            }
                            else if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_CLOSED) || oldStatus.Equals(StatusCodes.STATUS_REVIEW_COMPLETED))
                            {
                                transition = Transition.REOPEN;
                            }
                            break;
                        }
                    case StatusCodes.STATUS_REVIEW_CLOSED:                      //new status = C        review
                        {
                            // Closing is accepted from C as NONE, and from P or O as CLOSE.
                            if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_CLOSED))
                            {
                                transition = Transition.NONE;
                            }

                            if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_IN_PROGRESS) || oldStatus.Equals(StatusCodes.STATUS_REVIEW_OVERDUE))
                            {
                                transition = Transition.CLOSE;
                            }

                            break;
                        }
                    case StatusCodes.STATUS_REVIEW_COMPLETED:                       //new status = T
                        {
                            // Completion is accepted only from C, P or O; a request for T from any
                            // other status, T included, keeps ERROR.
                            if (oldStatus.Equals(StatusCodes.STATUS_REVIEW_CLOSED) || oldStatus.Equals(StatusCodes.STATUS_REVIEW_IN_PROGRESS) || oldStatus.Equals(StatusCodes.STATUS_REVIEW_OVERDUE))
                            {
                                transition = Transition.COMPLETE;
                            }

                            break;
                        }
                }
            }

            if (transition == Transition.ERROR)
            {
                throw new TaraUserException(TaraUserExceptionCode.BSCULeftReviewStatus, BSResource.BSResource236 + oldStatus + BSResource.BSResource237 + newStatus + "\"", null);
            }

            // Set only when a start transition finds the documents ready; it drives the start side
            // effects and the parent's EndDate below.
            bool reviewStarting = false;
            if (transition == Transition.STARTING || transition == Transition.STARTED)
            {
                var canOpen = true;
                var canPublish = true;
                var isDocFailed = false;

                IList<Document> reviewDocuments = ListDocuments(trans, review.ObjectId, true, true);
                foreach (var doc in reviewDocuments)
                {
                    // On a normal request every document must have ConvertStatus "C" to publish,
                    // and any "F" aborts. On a failed-document request each document only has to
                    // be "C" or "F", so failures are tolerated.
                    if (!reviewFailedDoc)
                    {
                        if (!doc.ConvertStatus.Equals("C")) //not all converted and current request is not a failed request
                        {
                            canPublish = false;
                        }
                        if (doc.ConvertStatus.Equals("F"))
                        {
                            isDocFailed = true;
                        }
                    }
                    else
                    {
                        if ((!doc.ConvertStatus.Equals("C")) && (!doc.ConvertStatus.Equals("F")))
                        {
                            canOpen = false;
                        }
                    }
                }

                if (isDocFailed)
                {
                    throw new TaraUserException(TaraUserExceptionCode.BSCULeftReviewStatus, BSResource.BSResource238, null);
                }

                // For example, documents "C","C","F" throw on a normal request but open the review
                // when reviewFailedDoc is true; one document still converting keeps it at S; an
                // empty list opens it.
                if ((canPublish && !reviewFailedDoc)
                    || (canOpen && reviewFailedDoc))
                {
                    newStatus = StatusCodes.STATUS_REVIEW_IN_PROGRESS;
                    reviewStarting = true;
                }
                else
                {
                    newStatus = StatusCodes.STATUS_REVIEW_STARTING;
                }
            }

            if (reviewStarting)
            {
                review.StartDate = DateTime.Now;
                // An end date is derived from Duration in seconds only when none is set and
                // Duration is nonzero; for example, 86400 gives the start plus one day.
                if (review.EndDate == DateTime.MinValue && review.Duration != 0)
                {
                    review.EndDate = review.StartDate.AddSeconds(review.Duration);
                }

                var reviewFlow = _bsMgr.GetReviewFlow(review.ReviewFlow);
                // Invitations go out only for non-multiphase flows, and the mention check runs
                // only when the review is also not a phase.
                if (!reviewFlow.IsMultiphase)
                {
                    SendInvitationEmails(trans, review);
                }
                var isPhase = review.ParentReviewId > 0;
                if(!reviewFlow.IsMultiphase && !isPhase)
                {
                    _bsMgr.CommentManager.CheckForMentionsOnReviewStarting(trans, loginContext, review);
                }
                var autoUpdateFlag = _bsMgr.ConfigManager.GetConfiguration(trans, null, ObjectType.REVIEW,
                review.ObjectId, "AutoUpdateChangesFromMasterReview");

                // An inherited AutoUpdateChangesFromMasterReview value is written as an explicit
                // config row on the requested object, keeping its parameter and override setting.
                if (autoUpdateFlag != null && autoUpdateFlag.IsInherited)
                {
                    var newConfig = (BusinessObjects.Config)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(BusinessObjects.Config));
                    newConfig.RefObjectType = autoUpdateFlag.RequestedRefObjectType;
                    newConfig.RefObjectId = autoUpdateFlag.RequestedRefObjectId;
                    newConfig.EntryName = autoUpdateFlag.EntryName;
                    newConfig.IntParam1 = autoUpdateFlag.IntParam1;
                    newConfig.AllowOverride = autoUpdateFlag.AllowOverride; //allow override according to what was specified in configuration.
                    newConfig.UpdateInDb(trans);
                }

                // Propagate current parent review's comments in case AutoUpdateChanges is enabled
                // The propagation only happens when the review for publish is a subreview
                // Child review itself might not have a value in configuration, but rather Runtime Configuration.
                if (review.SubReviewParentId != 0 && _bsMgr.ConfigManager.IsPermittedByConfiguration(trans, null, ObjectType.REVIEW,
                    review.ObjectId, "AutoUpdateChangesFromMasterReview"))
                {
                    // Copies parent comments of type "P" with status "A" into this review; the
                    // returned lastCommentNumber is stored so numbering continues after the copied
                    // ones.
                    var lastCommentNumber = 0;
                    var cmntParams = new ListCommentParamsDTO
                    {
                        ReviewId = review.SubReviewParentId,
                        CommentTypes = new[] {"P"},
                        Status = new[] {"A"}
                    };
                    // _commentMgr is filled on first use from _bsMgr.CommentManager and reused
                    // later.
                    if (_commentMgr == null) _commentMgr = _bsMgr.CommentManager;
                    _commentMgr.CopyReviewComments(trans, cmntParams, review.ObjectId, true,
                        out lastCommentNumber, FileFormats.MSWord.Import.Extractors.WordExtractFilter.NoFilter);
                    review.LastCommentNumber = lastCommentNumber;
                }

                if (newStatus == StatusCodes.STATUS_REVIEW_IN_PROGRESS)
                {
                    // When a phase goes live while its multiphase parent is still N, H or S, the
                    // parent's native comments are copied, and the phase takes the parent's
                    // LastCommentNumber and is saved at once.
                    if (review.ParentReviewId > 0)
                    {
                        var parentReview = GetReview(trans, review.ParentReviewId);
                        var multiReviewFlow = _bsMgr.GetReviewFlow(parentReview.ReviewFlow);
                        var eligibleStatus = new[] { StatusCodes.STATUS_REVIEW_NOT_STARTED, StatusCodes.STATUS_REVIEW_ON_HOLD, StatusCodes.STATUS_REVIEW_STARTING };
                        if (multiReviewFlow.IsMultiphase && eligibleStatus.Contains(parentReview.Status))
                        {
                            var parentReviewDto = (ReviewDTO)parentReview.GetDto();

                            CopyNativeCommentOnReviewStarting(trans, loginContext, parentReviewDto, FileFormats.MSWord.Import.Extractors.WordExtractFilter.NoFilter);
                            review.LastCommentNumber = parentReviewDto.LastCommentNumber;
                            review.UpdateInDb(trans);
                        }
                    }
                }
            }

            // update child review status
            if (review.ParentReviewId != -1 && review.ExistsInDb && newStatus != review.Status)
            {
                var parentReview = GetReview(trans, review.ParentReviewId);
                var oldParentStatus = parentReview.Status;

                // check if parent review conclusion
                IList<Review> childReviews = ListChildReviews(trans, review.ParentReviewId);

                // revIdx is this review's position among the parent's children, and duration sums
                // the Duration of this phase and every later one. For example, phases of 100, 200
                // and 300 seconds with this as the second give revIdx 1 and duration 500, so the
                // parent ends 500 seconds after this start.
                var revIdx = -1;
                int duration = 0;
                var idx = 0;
                foreach (var childReview in childReviews)
                {
                    if (childReview.ObjectId == review.ObjectId)
                    {
                        revIdx = idx;
                    }

                    if (revIdx != -1)
                    {
                        duration += childReview.Duration;
                    }
                    idx++;
                }

                if (reviewStarting)
                {
                    parentReview.EndDate = review.StartDate.AddSeconds(duration);
                }

                //primary review
                if (revIdx == 0 && (newStatus != StatusCodes.STATUS_REVIEW_CLOSED && newStatus != StatusCodes.STATUS_REVIEW_COMPLETED))
                {
                    if (reviewStarting && (oldParentStatus == StatusCodes.STATUS_REVIEW_NOT_STARTED || oldParentStatus == StatusCodes.STATUS_REVIEW_ON_HOLD))
                    {
                        oldParentStatus = StatusCodes.STATUS_REVIEW_STARTING;
                    }
                    else
                    {
                        oldParentStatus = newStatus;
                    }
                }

                //last change management review
                if (revIdx == (childReviews.Count - 1))
                {
                    if (transition == Transition.CLOSE || transition == Transition.COMPLETE)
                    {
                        oldParentStatus = newStatus;
                    }
                }

                // update parent's status
                UpdateReview(trans, parentReview, oldParentStatus, reviewFailedDoc, loginContext);

                // tranfer comment for middle phase review which is being completed
                if (revIdx < (childReviews.Count - 1) && transition == Transition.COMPLETE)
                {
                    var childReview = childReviews[revIdx + 1];

                    var transferComment = _bsMgr.ConfigManager.GetConfiguration(trans, null, ObjectType.REVIEW,
                        review.ObjectId, "TransferComments");

                    if (transferComment != null && transferComment.IntParam1 != 0)
                    {
                        var lastCommentNumber = 0;
                        var cmntParams = new ListCommentParamsDTO
                        {
                            ReviewId = review.ObjectId,
                            DisableSortingForGeneralComments = true,
                            IncludeCommentLikeList = true,
                            IncludeCommentLikeCount = true
                        };
                        if (transferComment.IntParam1 == 1)       //Copy Accepted comments only
                        {
                            cmntParams.Status = new[] { "A" };
                        }
                        if (_commentMgr == null) _commentMgr = _bsMgr.CommentManager;
                        _commentMgr.CopyReviewComments(trans, cmntParams, childReview.ObjectId, false,
                            out lastCommentNumber, FileFormats.MSWord.Import.Extractors.WordExtractFilter.NoFilter);
                        childReview.LastCommentNumber = lastCommentNumber;
                    }
                    // update reviews
                    UpdateReview(trans, childReview, StatusCodes.STATUS_REVIEW_STARTING, reviewFailedDoc, loginContext);
                }
            }

            // COMPLETE sets the complete date and fills the close date only if none is set; CLOSE
            // sets the close date; REOPEN clears both to MinValue; other transitions leave the
            // dates alone.
            switch (transition)
            {
                case Transition.COMPLETE:
                    review.CompleteDate = DateTime.Now;
                    review.UpdateDate = DateTime.Now;
                    if (review.CloseDate == DateTime.MinValue || review.CloseDate.ToString() == "")
                    {
                        review.CloseDate = DateTime.Now;
                    }
                    break;
                case Transition.CLOSE:
                    review.CloseDate = DateTime.Now;
                    review.UpdateDate = DateTime.Now;
                    break;
                case Transition.REOPEN:
                    review.CloseDate = DateTime.MinValue;
                    review.CompleteDate = DateTime.MinValue;
                    review.UpdateDate = DateTime.Now;
                    break;
            }
            // to prevent the situation to sending the updates to queue when the multireview phase is created and updated.
            if ((oldStatus != null) || (transition != Transition.NONE) || ((review.SubReviewParentId == 0) || (!newStatus.Equals(StatusCodes.STATUS_REVIEW_NOT_STARTED) && !newStatus.Equals(StatusCodes.STATUS_REVIEW_ON_HOLD))))
            {
                _bsMgr.QueueManager.UpdateReviewEndDate(trans, review);
            }

            // In-progress and overdue are never taken as given but recomputed; for example, an
            // EndDate one hour ahead gives in progress, and one in the past gives overdue.
            if (newStatus.Equals(StatusCodes.STATUS_REVIEW_IN_PROGRESS) || newStatus.Equals(StatusCodes.STATUS_REVIEW_OVERDUE))
                if (review.EndDate > DateTime.Now)
                {
                    newStatus = StatusCodes.STATUS_REVIEW_IN_PROGRESS;
                }
                else
                {
                    newStatus = StatusCodes.STATUS_REVIEW_OVERDUE;
                }

            // The event is added before Status is assigned, so OldStatus is the previous status
            // and NewStatus is the recomputed one.
            trans.ContextData.Add(new Events.ReviewEventArgs
            {
                ReviewId = review.ObjectId,
                OldStatus = review.Status,
                NewStatus = newStatus,
                LoginContext = loginContext
            });
            review.Status = newStatus;
            
            // The review is saved first, and the external inbox update is queued in the same
            // transaction only when an external inbox is enabled for any syscon.
            review.UpdateInDb(trans);
            log.Debug("Replicate the review update in any external copies of the inbox, review: " + review.ObjectId);
            if (_bsMgr.IsExternalInboxEnabledForAnySyscon())
            {
                _bsMgr.QueueManager.QueueExternalInboxUpdate(trans, review.ObjectId);
                log.Debug("Review update of review: " + review.ObjectId + " queued");
            }
        }
        

        /// <summary>
        /// Sets every owned "Review"-type review in the workgroup with status P, O or C straight to
        /// completed, without UpdateReview's transition checks, parent propagation or queue
        /// updates. All reviews share one completion timestamp, and CloseDate is filled only where
        /// it is unset.
        /// </summary>
        public void CompleteAllReviewsForUser(RdbTransaction trans, Subject subject, int workgroupId, LoginContext loginContext)
        {
            var reviewParms = new ListReviewDTO();
            reviewParms.OwnerId = subject.ObjectId;
            reviewParms.ReviewType = "Review";
            reviewParms.Status = new [] {StatusCodes.STATUS_REVIEW_IN_PROGRESS, StatusCodes.STATUS_REVIEW_OVERDUE, StatusCodes.STATUS_REVIEW_CLOSED};
            reviewParms.WorkgroupId = workgroupId;

            // The list is read with the caller's transaction, which may be null, before any local
            // transaction is opened.
            IList<Review> reviews = ListReviews(trans, subject.ObjectId, reviewParms);

            // A null list does nothing; an empty list still opens and commits a local transaction
            // with no changes.
            if (reviews == null)
            {
                return;
            }

            // When no transaction is passed in, this method owns one: it commits after the loop
            // and always closes it in finally. A caller's transaction is neither committed nor
            // closed here.
            bool isTransNull = (trans == null);

            try
            {
                if (isTransNull)
                {
                    trans = _bsMgr.RdbManager.GetTransaction();
                }

                var completedDate = DateTime.Now;
                foreach (var review in reviews)
                {
                    trans.ContextData.Add(new Events.ReviewEventArgs
                    {
                        ReviewId = review.ObjectId,
                        OldStatus = review.Status,
                        NewStatus = StatusCodes.STATUS_REVIEW_COMPLETED,
                        LoginContext = loginContext
                    });
                    review.Status = StatusCodes.STATUS_REVIEW_COMPLETED;
                    review.CompleteDate = completedDate;
                    if (review.CloseDate == DateTime.MinValue)
                    {
                        review.CloseDate = completedDate;
                    }
                    review.UpdateInDb(trans);
                }

                if (isTransNull)
                {
                    _bsMgr.RdbManager.CommitTransaction(trans);
                }
            }
            finally
            {
                if (isTransNull)
                {
                    _bsMgr.RdbManager.CloseTransaction(trans);
                }
            }
        }

        public int SaveReview(RdbTransaction trans, LoginContext loginContext, ReviewDTO dto)
        {
            // Overload that passes false as the final argument of the four-argument SaveReview.
            return SaveReview(trans, loginContext, dto, false);
        }
    }
}
