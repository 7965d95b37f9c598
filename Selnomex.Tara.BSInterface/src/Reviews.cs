/*
 * Declares the review contract: sort keys, sentinel and flag ints, the two kinds of review record,
 * and a large Methods interface. The interface saves, fetches, lists, deletes and restores reviews
 * and templates, and it also handles sub-reviews, owner changes, offline data packages,
 * participant colour maps, context search, PDF page access and cloning. Many of its members are
 * yes-or-no checks on which interface, file formats and zone actions a review allows. Nearly every
 * member takes a LoginContext first; FillParticipantsColor, GetParticipantsColor, GetPdfTotalPages
 * and TransformTitle do not.
 */
using System.Collections.Generic;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public class Reviews
    {
        /// <summary>
        /// Values 1 to 4 overlap the Participants sort keys with other meanings: end date is 2 here
        /// but 3 there.
        /// </summary>
        public const int SORT_BY_STATUS = 1;
        public const int SORT_BY_END_DATE = 2;
        public const int SORT_BY_OWNER_NAME = 3;
        public const int SORT_BY_REVIEW_TITLE = 4;
        /// <summary>
        /// NO_REVIEW is -1 and NOT_SUB_REVIEW is 0, so the two sentinels differ, and a check for
        /// one does not catch the other.
        /// </summary>
        public const int NO_REVIEW = -1;
        public const int NOT_SUB_REVIEW = 0;
        /// <summary>
        /// Deleted is 1 and not deleted is 0, an int used as a boolean flag.
        /// </summary>
        public const int DOCUMENT_DELETED_FLAG = 1;
        public const int DOCUMENT_NOT_DELETED_FLAG = 0;
        public const int COMMENT_ATTACHEMENT = 0;
        /// <summary>
        /// These are strings, unlike the int ids in ReviewTypes.Constants, and REVIEWTYPE_REVIEW
        /// has the same text as EmailQueues.EMAIL_CATEGORY_REVIEW.
        /// </summary>
        public const string REVIEWTYPE_REVIEW = "Review";
        public const string REVIEWTYPE_TEMPLATE = "Template";

        public interface Methods
        {
            int SaveReview(LoginContext loginContext, ReviewDTO reviewDto);
            ReviewDTO GetReview(LoginContext loginContext, int reviewId);
            /// <summary>
            /// Both overloads return nothing, so whatever they set shows up only through side
            /// effects. The static type of the DTO decides which overload runs.
            /// </summary>
            void SetReviewSubjectIdsParameters(LoginContext loginContext, ListCommentParamsDTO commentParams);
            void SetReviewSubjectIdsParameters(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams);
            ReviewDTO GetSearchReview(LoginContext loginContext, int reviewId, int workgroupId);
            ReviewDTO[] ListReviews(LoginContext loginContext, ListReviewDTO listReviewDto);
            ReviewDTO[] ListChildReviews(LoginContext loginContext, int reviewId, bool includeDeleted);
            ReviewDTO[] ListTemplates(LoginContext loginContext, ListReviewDTO listReviewDto);
            int SaveSubReview(LoginContext loginContext, int reviewId, int subReviewWorkgroupId);
            void DeleteReview(LoginContext loginContext, int reviewId);
            void RestoreReview(LoginContext loginContext, int reviewId);
            void SendReconciliationEmails(LoginContext loginContext, int reviewId);
            string ChangeReviewOwner(LoginContext loginContext, int reviewId, int newOwnerId);
            byte[] MakeOfflineDataPacket(LoginContext loginContext, int reviewId);
            /// <summary>
            /// The part download and delete calls identify the package only by the guid string, so
            /// a caller must keep that string between calls.
            /// </summary>
            OfflineDataPackageDTO PrepareOfflineDataPackage(LoginContext loginContext, int reviewId);
            byte[] DownloadOfflineDataPackagePart(LoginContext loginContext, int indexOfChunk, int totalNumberOfChunk, string guid);
            void DeleteOfflineDataPackage(LoginContext loginContext, string guid);
            byte[] GetOfflineClientWeb(LoginContext loginContext);
            void SaveAutoLink(LoginContext loginContext, int reviewId, int linkedReviewId);
            int GetAutoLink(LoginContext loginContext, int reviewId);
            /// <summary>
            /// GetParticipantsColor takes an XmlDocument map, the type this returns, so a map built
            /// once per review can be queried for each subject; neither method takes a
            /// LoginContext.
            /// </summary>
            XmlDocument FillParticipantsColor(int reviewId);
            string GetParticipantsColor(int subjectId, XmlDocument colorMap);
            DownloadedReviewDTO GetFlightModeReviews(LoginContext loginContext, int reviewId);
            /// <summary>
            /// Returns a Task to await. The five bool flags are positional and of the same type, so
            /// swapped flags still compile.
            /// </summary>
            System.Threading.Tasks.Task<IReadOnlyList<ContextSearchDTO>> ContextSearchAsync(LoginContext loginContext, DocMarkUpParamsDTO paramDto, int reviewId, int documentId, string originalKeyword, bool chkIncludeCommentOpenChanges, bool chkCaseSensitive, bool chkAccentSensitive, bool chkRegularExpression, bool breakMatches);
            bool GetReviewByReviewType(LoginContext loginContext, int reviewTypeId);
            /// <summary>
            /// The classic check takes a plain documentId and bool, while the new-interface check
            /// takes int? and bool?, so only the new-interface check accepts null for either.
            /// </summary>
            bool AllowedToEnterClassicInterface(LoginContext loginContext, int reviewId, int documentId, bool switchToClassicUI);
            bool AllowedToEnterNewInterface(LoginContext loginContext, int reviewId, int? documentId, bool? switchToNewUI);
            bool IsModernUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId);
            bool IsClassicUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId);
            bool IsAllMSWordBaseDocumentsInReview(LoginContext loginContext, int reviewId);
            bool IsPccDocument(LoginContext loginContext, DocumentDTO documentDto);
            bool IsModernPdfDocument(LoginContext loginContext, DocumentDTO documentDto);
            bool IsFeedbackDocument(LoginContext loginContext, int documentId);
            bool HasEditZonesInDocument(LoginContext loginContext, int reviewId, int documentId);
            bool AllowToImportAnnotation(LoginContext loginContext, int reviewId);
            bool TreatEachProposeChangeUnique(LoginContext loginContext, int documentId);
            bool IsOtherThanPhase1InMultiPhase(LoginContext loginContext, int reviewId);
            bool AllowPublishSubReview(LoginContext loginContext, int reviewId);
            bool AllowCommentAttachment(LoginContext loginContext, int reviewId, bool isTabletModeAllowed, bool allowComment);
            int GetPdfTotalPages(int documentId);
            System.IO.Stream GetPdfPageTextJson(LoginContext loginContext, int reviewId, int documentId, int pageIndex);
            int GetLinkedReviewId(LoginContext loginContext, int reviewId);
            int GetComparisonDocumentId(LoginContext loginContext, int documentId);
            bool AllowDoZone(LoginContext loginContext, int reviewId, int documentId);
            bool AllowZoneActions(LoginContext loginContext, int reviewId, int documentId);
            bool AllowShowZone(LoginContext loginContext, int reviewId, int documentId);
            bool AllowZoneByReviewAndDocument(LoginContext loginContext, int reviewId, int documentId);
            bool IsReviewWithObsoleteDocumentServerVersion(LoginContext loginContext, int reviewId);
            /// <summary>
            /// Overloaded by document id or by DocumentDTO, so a caller that already holds the DTO
            /// can pass it directly.
            /// </summary>
            bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, int documentId);
            bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, DocumentDTO documentDto);
            bool AllowDoCloneReview(LoginContext loginContext, int reviewId);
            bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId);
            /// <summary>
            /// Returns the CloneResult declared beside the review flows, with an int Result and a
            /// read-only list of strings for the uncloned items; members left unset come back as 0
            /// and null.
            /// </summary>
            CloneResult<int, IReadOnlyList<string>> CloneReview(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParams);
            bool IsReviewTitleUnique(LoginContext loginContext, int reviewId, string title);
            bool IsCapacityEnabledForParticipant(LoginContext loginContext, int reviewId, ParticipantDTO targetParticipant);
            bool IsCapacityEnabled(LoginContext loginContext, int reviewId);
            bool IsOpinionEnabled(LoginContext loginContext, int reviewId);
            string TransformTitle(string title, string prefix, string suffix);
        }
    }
}
