/*
 * Sets out what a review flow must answer for the web pages: a top-level interface whose
 * properties each return a smaller interface for one page area, such as closeout, reconcile
 * report, review options, document viewing and download copy. Most members are booleans that show
 * or hide a control; a few take the review status or a document so the answer can vary per review,
 * and a few return text or a redirect URL list instead.
 */
using System.Web;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.ReviewFlow
{
    /// <summary>
    /// What the web pages ask of a review flow: whether a review may be entered, and one flow
    /// object per page area that tells the page which parts to show. ReviewFlowRegistry hands out
    /// one shared instance per flow name.
    /// </summary>
    public interface IReviewFlowUi
    {
        bool IsMultiphase { get; }
        bool AllowEnterCompletedReview { get; }
        /// <summary>
        /// Unlike the two flow-wide flags above, this answer is given per login, review id and
        /// participant record.
        /// </summary>
        bool IsEnterReviewAllowed(LoginContext loginContext, int reviewId, ParticipantDTO participantDto);

        ILoadDocument LoadDocument { get; }
        ICloseout Closeout { get; }
        IReconReport ReconReport { get; }
        IManageReview ManageReview { get; }
        IControlPanelTooltip ControlPanelTooltip { get; }
        IReviewOptions ReviewOptions { get; }
        IViewDocument ViewDocument { get; }
        IDownloadCopy DownloadCopy { get; }
    }

    /// <summary>
    /// How the reconcile report shows the review's documents.
    /// </summary>
    public enum ReviewDocumentsPanelType
    {
        Detail,
        List
    }

    public interface ILoadDocument
    {
        bool IsWorkgroupPermissionCheckRequired { get; }
        /// <summary>
        /// Gets the HTTP context along with the login and review, so the URLs it builds can draw on
        /// the current request.
        /// </summary>
        RedirectUrlList GenerateRedirectUrls(LoginContext loginContext, HttpContextBase context, ReviewDTO reviewDto);
    }

    public interface ICloseout
    {
        string GetCompleteReviewConfirmationMessage(ReviewDTO review);
        bool ShowSendEmailLink { get; }
        bool ShowSelectComments { get; }
        bool ShowOpenComments { get; }
        bool AllowReopenAfterCompleted { get; }
        bool ShowDownloadOriginal { get; }
        bool ShowDownloadDetails { get; }
        /// <summary>
        /// These download switches take the review's status, so a flow can offer a download only at
        /// some stages; the comparison switch also gets the document, so it can differ per
        /// document.
        /// </summary>
        bool ShowDownloadLatest(string reviewStatus);
        bool ShowDownloadComparison(string reviewStatus, DocumentDTO documentDto);
        bool ShowDownloadAll(string reviewStatus);
        string GetDownloadDocumentsPanelTitle();
        bool ShowSystemIsBusy { get; }
        bool DownloadAllAsNewDocument { get; }
    }

    public interface IReconReport
    {
        bool ShowWordReconReportButton { get; }
        bool ShowExcelReconReportButton { get; }
        bool ShowCommentSelectorButton { get; }
        bool ShowCommentsInfo { get; }
        /// <summary>
        /// Chooses between the Detail and List layouts of the documents panel.
        /// </summary>
        ReviewDocumentsPanelType DisplayReviewDocuments { get; }
    }

    public interface IManageReview
    {
        bool ShowPreviewButton { get; }
        /// <summary>
        /// ShowCommentsInfo appears separately in IReconReport, IManageReview and
        /// IControlPanelTooltip, so each page area can decide on its own whether to show comment
        /// information.
        /// </summary>
        bool ShowCommentsInfo { get; }
    }

    public interface IControlPanelTooltip
    {
        bool ShowCommentsInfo { get; }
    }

    public interface IReviewOptions
    {
        bool ShowAllowOfflineOption { get; }
        bool ShowIndependentReviewOption { get; }
        bool ShowAllowProposeChangeOption { get; }
        bool ShowAllowSubReviewOption { get; }
        bool ShowComparisonLinkReviewOption { get; }
        bool ShowMandatoryCategorizationOption { get; }
        bool ShowAutoUpdateFromMasterOption { get; }
        bool ShowNotifyEditContentOption { get; }
        bool ShowNotifyEditAllocateOption { get; }
        bool ShowNotifyEditPublishOption { get; }
        bool ShowNotifyEditReviseOption { get; }
        bool ShowReviewZoneTab { get; }
        bool ShowSubteamsTab { get; }
        bool ShowMetricsTab { get; }
    }

    public interface IViewDocument
    {
        bool UseDirectDownload { get; }
        bool IsDocumentSupportZipDownload(DocumentDTO documentDto);
        bool HandleDownloadAllDocuments(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, string fileName);
        bool IgnoreComparisonDocumentError { get; }
    }

    /// <summary>
    /// Repeats several ICloseout members with the same signatures, so a flow can answer differently
    /// for the download copy page than for closeout.
    /// </summary>
    public interface IDownloadCopy
    {
        bool ShowSelectComments { get; }
        bool ShowOriginalDocument { get; }
        bool ShowWithComments { get; }
        bool ShowDownloadOriginal { get; }
        bool ShowDownloadLatest(string reviewStatus);
        bool ShowDownloadComparison(string reviewStatus, DocumentDTO documentDto);
    }
}
