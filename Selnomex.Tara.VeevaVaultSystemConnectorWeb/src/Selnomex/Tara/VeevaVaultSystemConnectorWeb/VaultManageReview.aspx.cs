/*
 * Builds the summary page for one review on first load. It reads the review id from the query
 * string, then fetches the review, its comment statistics and its documents through the
 * business-service manager, and fills the labels and the documents grid. PageLoadEvent does all of
 * this only when the request is not a postback. It sets shared fields (_commentStats, _enterable,
 * _vaultUIReview, _isOffline, _isDeleted, _allowDownloadConfig) that gv_Documents_OnRowDataBound
 * reads for every row, so RefreshDocumentList is called last. getCommentStats chooses which review
 * to count and limits the counts to the caller's own comments unless the caller is the review
 * owner or a workgroup monitor.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using System.Data.Common;


using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Folders;

using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Resources;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.ServerInfo;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
    public partial class VaultManageReview : VaultWebMethods
    {
        /// <summary>
        /// Holds the login context's external session, cast to VaultContext; it is used to pick the
        /// user's culture for the due date.
        /// </summary>
        protected VaultContext _vaultCtx = null;
        protected string _extSource = null;
        protected VeevaVaultServer _vault = null;
        
        protected string _backURLParameters = "";
        /// <summary>
        /// Comes from the "reviewid" query parameter and becomes -1 when that parameter is absent;
        /// the document grid is only bound when the value is greater than zero.
        /// </summary>
        protected int _reviewId;
        protected string _callingView = "";
        protected ReviewDTO _reviewDto = null;
        /// <summary>
        /// _stats keeps the unfiltered result of GetCommentStats, while _commentStats keeps the
        /// possibly filtered array that the grid rows read.
        /// </summary>
        protected CommentStatsDTO[] _stats = null;
        protected CommentStatsDTO[] _commentStats = null;
        protected ParticipantDTO[] _participants = null;
        protected DocumentDTO[] _documents = null;
        /// <summary>
        /// The review's "AllowDownload" configuration; its IsIntParam1True flag is one of the
        /// conditions for showing a document's download link.
        /// </summary>
        private ConfigDTO _allowDownloadConfig = null;
        protected string _reviewTitle = null;
        protected string _reviewDueDateFormatted;
        protected string loginContextId;
        private bool _isOffline = false;
        private bool _isDeleted = false;
        private bool _vaultUIReview = false;
        /// <summary>
        /// Set true by the status switch for statuses P, O, C and T, then forced back to false for
        /// compound or deleted reviews and for callers without the DOREVIEW right.
        /// </summary>
        private bool _enterable = false;

        
        protected string _roleAuthorContributor = "Author-Contributor";
        protected string _roleAuthor = "Author";
        protected string _roleContributor = "Contributor";
        protected string _roleReviewer = "Reviewer";
        protected string _roleViewer = "Viewer";
        protected string _roleSuperContributor = "Super-Contributor";

        protected string _partRoleAuthor = Resources.VaultNewReview.PartRoleAuthor;
        protected string _partRoleAuthorContributor = Resources.VaultNewReview.PartRoleAuthorContributor;
        protected string _partRoleContributor = Resources.VaultNewReview.PartRoleContributor;
        protected string _partRoleReviewer = Resources.VaultNewReview.PartRoleReviewer;
        protected string _partRoleSuperContributor = Resources.VaultNewReview.PartRoleSuperContributor;
        protected string _partRoleViewer = Resources.VaultNewReview.PartRoleViewer;

        /// <summary>
        /// Enum member names as strings; for example, searchPartViewFilter.Everyone.ToString()
        /// yields "Everyone".
        /// </summary>
        protected string SEARCH_VIEW_FILTER_EVERYONE = VeevaVaultSystemConnector.VaultReviewWizard.searchPartViewFilter.Everyone.ToString();
        protected string SEARCH_VIEW_FILTER_FIND_USER = VeevaVaultSystemConnector.VaultReviewWizard.searchPartViewFilter.FindUsers.ToString();
        protected string SEARCH_SORT_FILTER_PART_NAME_AZ = VeevaVaultSystemConnector.VaultReviewWizard.searchPartSortBy.NameAtoZ.ToString();
        protected string SEARCH_SORT_FILTER_PART_NAME_ZA = VeevaVaultSystemConnector.VaultReviewWizard.searchPartSortBy.NameZtoA.ToString();
        protected string _searchSortTextPartNameAtoZ = Resources.VaultNewReview.NameAtoZ;
        protected string _searchSortTextPartNameZtoA = Resources.VaultNewReview.NameZtoA;

        /// <summary>
        /// ASP.NET creates a new page instance for each request, so on a postback every field here
        /// keeps its default value; only Session["_documents"] carries the document list over.
        /// </summary>
        protected override void PageLoadEvent(Object sender, EventArgs e)
        {
            // Copies this page's manager into a static field of VaultWebMethods; a static field is
            // shared across all requests rather than held per page instance.
            VaultWebMethods._sBsMgr = _bsMgr;
            if (!IsPostBack)
            {
                // A missing parameter becomes "-1" and parses to -1, while a non-numeric value
                // makes int.Parse throw a FormatException.
                _reviewId = int.Parse(Utils.ParseOptionalString(Request["reviewid"], "-1"));
                _enterable = false;
                CommentSelector.CommentSelection commentSelections = CommentSelector.MakeDefaultCommentSelection(Session, "Download", "", false, null);

                // The cast throws InvalidCastException if the external session is not a
                // VaultContext.
                _vaultCtx = (VaultContext)this._loginContext.ExternalSession;
                _extSource = _loginContext.SubjectExtSourceDTO.ExtSource;

                _vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(_extSource);

                _reviewId = int.Parse(Utils.ParseOptionalString(Request["reviewid"], "-1"));
                _callingView = Utils.ParseOptionalString(Request["view"],"");
                _reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);

                // Must run before RefreshDocumentList, because the row binding sums counts from
                // _commentStats.
                _commentStats = getCommentStats(_reviewDto);

                _reviewTitle = VeevaVaultUtils.ReviewTitleToDisplay(_reviewDto.Title);
                lbl_titleValue.Text = _reviewTitle;

                CultureInfo CurrentCulture = VeevaVaultUtils.GetUserCulture(_vaultCtx);
                // ToString with a culture uses that culture's general date and time pattern.
                _reviewDueDateFormatted = _reviewDto.EndDate.ToString(CurrentCulture);
                lbl_dueDateValue.Text = _reviewDueDateFormatted;

                // Get status description
                lbl_StatusValue.Text = _appMgr.StatusCodes.GetStatusCodeDesc("R", _reviewDto.Status);

                // A view of "inbox" gives "?view=inbox"; an empty or missing view gives "".
                _backURLParameters = String.IsNullOrEmpty(_callingView) ? "" : "?view=" + _callingView;

                var _currentParticipant = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, true);

                var hasManageReviewDOREVIEW = _bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "DOREVIEW");

                // The configuration is looked up by the participant's ReviewId, so GetParticipant
                // must have returned a participant before this line runs.
                _allowDownloadConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _currentParticipant.ReviewId, "AllowDownload");

                _isOffline = _bsMgr.IsInOfflineMode();

                pnl_EditParticipants.Visible = false;


                // Appends a date suffix to the status label and decides whether documents can be
                // entered; a status matching no case gets no suffix and leaves _enterable false.
                switch (_reviewDto.Status)
                {
                    case "N":
                    case "H":
                    case "S":
                        // DateTime.MinValue counts as "no end date", so the duration is shown
                        // instead. Duration is in seconds: 172800 converts to TotalDays 2 and is
                        // shown as "2".
                        if (_reviewDto.EndDate != DateTime.MinValue)
                            lbl_StatusValue.Text += " (" + Resources.VaultManageReview.CustomResource2 + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.EndDate, true) + ")";
                        else if(_reviewDto.Duration != 0)
                            lbl_StatusValue.Text += " (" + Resources.VaultManageReview.CustomResource3 + TimeSpan.FromSeconds(_reviewDto.Duration).TotalDays.ToString() + Resources.VaultManageReview.CustomResource4 + ")";
                        break;
                    // These statuses show both end and start dates and mark the review as
                    // enterable.
                    case "P":
                    case "O":
                        lbl_StatusValue.Text += " (" + Resources.VaultManageReview.CustomResource2 + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.EndDate, true) + "; " + Resources.VaultManageReview.CustomResource1 + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.StartDate, true) + ")";
                        _enterable = true;
                        break;
                    case "C":
                        lbl_StatusValue.Text += " (" + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.CloseDate, true) + ")";
                        _enterable = true;
                        break;
                    case "T":
                        lbl_StatusValue.Text += " (" + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.CompleteDate, true) + ")";
                        _enterable = true;
                        break;

                }

                // The history panel appears only for statuses C and T; += appends to whatever text
                // the label already holds from the markup.
                pnl_History.Visible = (_reviewDto.Status == "C" || _reviewDto.Status == "T");
                if (pnl_History.Visible)
                    lbl_HistoryValue.Text += Resources.VaultManageReview.CustomResource1 + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.StartDate, true) + "; " + Resources.VaultManageReview.CustomResource2 + _appMgr.FormatDateForDisplay(_loginContext, _reviewDto.EndDate, true);


                _isDeleted = _reviewDto.Deleted == 1;

                // Runs after the switch so that it can override the true value set there.
                if (_reviewDto.IsCompound || _isDeleted || !hasManageReviewDOREVIEW)
                {
                    _enterable = false;
                }

                // The same four statuses that make the review enterable also allow the report
                // link.
                bool enablecreateReview = (_reviewDto.Status.Equals("P") || _reviewDto.Status.Equals("O") || _reviewDto.Status.Equals("C") || _reviewDto.Status.Equals("T"));

                // ProcessUserTypePermissions can still hide this link, so it has to run after this
                // line.
                lnk_ReviewReport.Visible = enablecreateReview && !_reviewDto.IsCompound;

                // Read per row in gv_Documents_OnRowDataBound as the first condition for offering
                // a download.
                _vaultUIReview = VeevaVaultUtils.IsVaultUIReview(this._bsMgr, this._loginContext, _reviewId);

                ProcessUserTypePermissions();
                loginContextId = _loginContext.ContextId.ToString();
                // With no valid review id the grid is never bound and stays empty.
                if (_reviewId > 0) RefreshDocumentList();
            }
        }

        /// <summary>
        /// Stores the list in Session so later requests can reach it; DataBind raises
        /// gv_Documents_OnRowDataBound once for each wrapped document.
        /// </summary>
        private void RefreshDocumentList()
        {
            _documents = _bsMgr.ListDocuments(_loginContext, _reviewId, true, true);
            Session["_documents"] = _documents;
            gv_Documents.DataSource = MakeWrapperDataSource(_documents, typeof(DocumentDTOWrapper));
            gv_Documents.DataBind();
        }

        /// <summary>
        /// For each data row, fills the document type, the per-status comment counts, the format
        /// and source icons, and the download link. Each row makes its own GetReviewDocument,
        /// GetDocument and IsVaultDocument calls.
        /// </summary>
        protected void gv_Documents_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows carry no data item, so only data rows are processed.
            if ((e.Row.RowType != DataControlRowType.Header) && (e.Row.RowType != DataControlRowType.Footer))
            {
                DocumentDTOWrapper lDocumentWrapper = (DocumentDTOWrapper)e.Row.DataItem;
                if (lDocumentWrapper != null)
                {
                    ReviewDocumentDTO reviewDoc = _bsMgr.GetReviewDocument(_loginContext, _reviewId, lDocumentWrapper.Dto.ObjectId);

                    // find controls within the GridView row
                    HyperLink lnk_DownloadDoc = (HyperLink)e.Row.FindControl("lnk_DownloadDocument");
                    Label lbl_DocType = (Label)e.Row.FindControl("lbl_DocType");
                    Label lbl_DocOpenComments = (Label)e.Row.FindControl("lbl_DocOpenComments");
                    Label lbl_DocAcceptedComments = (Label)e.Row.FindControl("lbl_DocAcceptedComments");
                    Label lbl_DocMergedComments = (Label)e.Row.FindControl("lbl_DocMergedComments");
                    Label lbl_DocClosedComments = (Label)e.Row.FindControl("lbl_DocClosedComments");
                    Label lbl_DocWithdrawnComments = (Label)e.Row.FindControl("lbl_DocWithdrawnComments");
                    Image img_ReviewTitleFormatName = (Image)e.Row.FindControl("img_ReviewTitleFormatName");
                    Image img_DocSourceLogo = (Image)e.Row.FindControl("img_DocSourceLogo");

                    int openCount = 0;
                    int acceptedCount = 0;
                    int mergedCount = 0;
                    int closedCount = 0;
                    int withdrawnCount = 0;

                    // Stats are grouped by subject as well, so a document can have several entries
                    // for the same status, and they are summed. For example, (doc 5, "R", 2) and
                    // (doc 5, "I", 3) give closedCount 5.
                    foreach (CommentStatsDTO stat in _commentStats)
                    {
                        if (stat.DocumentId == lDocumentWrapper.Dto.ObjectId)
                        {
                            if (stat.Status.Equals("O")) openCount += stat.Count;
                            if (stat.Status.Equals("A")) acceptedCount += stat.Count;
                            if (stat.Status.Equals("M")) mergedCount += stat.Count;
                            if (stat.Status.Equals("R") || stat.Status.Equals("I")) closedCount += stat.Count;
                            if (stat.Status.Equals("W")) withdrawnCount += stat.Count;
                        }

                    }

                    lbl_DocType.Text = reviewDoc.ReferenceOnly ? Resources.VaultNewReview.DocTypeReference : Resources.VaultNewReview.DocTypeReview;
                    lbl_DocOpenComments.Text = openCount.ToString();
                    lbl_DocAcceptedComments.Text = acceptedCount.ToString();
                    lbl_DocMergedComments.Text = mergedCount.ToString();
                    lbl_DocClosedComments.Text = closedCount.ToString();
                    lbl_DocWithdrawnComments.Text = withdrawnCount.ToString();

                    // Icons and the download handler are only set for ids above -1; any other row
                    // just has its link hidden.
                    if (lDocumentWrapper.Dto.ObjectId > -1)
                    {
                        Boolean blnTabletModeAllowed = false;

                        DocumentDTO lDocument = _bsMgr.GetDocument(_loginContext, lDocumentWrapper.Dto.ObjectId);

                        // A format in this list sets blnTabletModeAllowed, which hides the
                        // download link below.
                        if (lDocument.FormatName == "Bitmap" ||
                        lDocument.FormatName == "Default" ||
                        lDocument.FormatName == "GenericImage" ||
                        lDocument.FormatName == "GIF" ||
                        lDocument.FormatName == "ImageList" ||
                        lDocument.FormatName == "JPEG" ||
                        lDocument.FormatName == "PNG" ||
                        lDocument.FormatName == "PowerPoint" ||
                        lDocument.FormatName == "PowerPointX" ||
                        lDocument.FormatName == "PowerPointT" ||
                        lDocument.FormatName == "PowerPointTM" ||
                        lDocument.FormatName == "PowerPointTX" ||
                        lDocument.FormatName == "PowerPointS" ||
                        lDocument.FormatName == "PowerPointSM" ||
                        lDocument.FormatName == "PowerPointSX" ||
                        lDocument.FormatName == "PowerPointM")
                            blnTabletModeAllowed = true;


                        // All five conditions must hold before the link can be shown at all;
                        // otherwise it is hidden.
                        if (_vaultUIReview && this._enterable && !_isOffline && !_isDeleted && !reviewDoc.ReferenceOnly)
                        {
                            // Visible only when the application disallows tablet mode, the
                            // AllowDownload parameter is true and the format is not in the list
                            // above. The onclick handler is attached even when the link ends up
                            // hidden.
                            lnk_DownloadDoc.Visible = (!_appMgr.IsTabletModeAllowed(_loginContext) && _allowDownloadConfig.IsIntParam1True && !blnTabletModeAllowed);
                            // "return false" stops the hyperlink's default navigation after
                            // DoDownload is called with the document id.
                            lnk_DownloadDoc.Attributes["onclick"] = "DoDownload(" + lDocumentWrapper.Dto.ObjectId + "); return false;";
                        }
                        else
                        {
                            lnk_DownloadDoc.Visible = false;
                        }

                        Image lImg_ReviewTitleFormatName = (Image)e.Row.FindControl("img_ReviewTitleFormatName");
                        lImg_ReviewTitleFormatName.ImageUrl = VeevaVaultUtils.GetImageURL(lDocument.FormatName);
                        Image lImg_DocSourceLogo = (Image)e.Row.FindControl("img_DocSourceLogo");
                        // IsVaultDocument returning false selects the other source logo.
                        bool lIsICARUSDocument = !VeevaVaultUtils.IsVaultDocument(this._bsMgr, this._loginContext, lDocumentWrapper.Dto.ObjectId);
                        lImg_DocSourceLogo.ImageUrl = VeevaVaultUtils.GetImageSourceURL(lIsICARUSDocument);
                    }
                    else
                    {
                        lnk_DownloadDoc.Visible = false;
                    }


                    // Applied last, so lacking the user-type download permission hides the link
                    // whatever the checks above decided.
                    if (!_loginContext.UserTypeRuntimePermission.CP_DOWNLOAD_COPY) lnk_DownloadDoc.Visible = false;

                }

            }
        }

        /// <summary>
        /// Can only hide the report link and never shows it, so it must follow the status-based
        /// visibility set in PageLoadEvent.
        /// </summary>
        private void ProcessUserTypePermissions()
        {
            if (!_loginContext.UserTypeRuntimePermission.GL_RECON_REPORT)
            {
                lnk_ReviewReport.Visible = false;
            }
        }

        /// <summary>
        /// Returns comment counts grouped by subject, status and document for the review, or for a
        /// released child of a compound review. The counts are trimmed to the caller's own rows
        /// unless the caller owns the review or is a workgroup monitor.
        /// </summary>
        protected CommentStatsDTO[] getCommentStats(ReviewDTO reviewDto)
        {
            ReviewDTO[] childReviews = null;
            var hasMonitorEnterprise = this._bsMgr.IsWorkgroupMonitor(this._loginContext);

            // The caller counts as owner when the participant's subject matches the review's
            // OwnerId.
            var implpart = this._bsMgr.GetParticipant(this._loginContext, reviewDto.ObjectId, this._loginContext.SubjectId, true);
            bool isOwner = implpart.SubjectId == implpart.ReviewDTO.OwnerId;
            ReviewDTO reviewForCommentStats = reviewDto;
            // For a compound review, the last child in list order whose status is neither N nor H
            // wins. With children [A in O, B in N], A is used; if every child is N or H, the
            // parent itself is counted.
            if (reviewDto.IsCompound)
            {
                childReviews = Selnomex.Tara.TaraWeb.Code.WebUtils.ListChildReviews(_bsMgr, _loginContext, _reviewId, true);
                foreach (ReviewDTO childReviewDto in childReviews)
                {
                    // We do not want to show details about reviews that are still in context-sensitive edit mode:
                    if (!childReviewDto.Status.Equals("N") && !childReviewDto.Status.Equals("H"))
                    {
                        reviewForCommentStats = childReviewDto;
                        // we're assuming here that only one child is now in a released state,
                        // so it's safe to blindly override the variable reviewForCommentStats
                        // as we iterate through the array
                    }
                }
            }

            // Grouping by subject, status and document makes each returned entry one (subject,
            // status, document) count. This is what allows the per-user filter below and the
            // per-document sums in the grid.
            CommentStatsParamsDTO statParams = new CommentStatsParamsDTO();
            statParams.ListCommentParamsDTO = new Selnomex.Tara.BSInterface.DTOs.ListCommentParamsDTO();
            statParams.GroupBySubjectId = true;
            statParams.GroupByStatus = true;
            statParams.GroupByDocumentId = true;
            statParams.ListCommentParamsDTO.HeadCommentsOnly = true;
            statParams.ListCommentParamsDTO.ReviewId = reviewForCommentStats.ObjectId;
            statParams.ListCommentParamsDTO.ModificationCount = -1;     // to include sections / footnotes



            // Get comment status counts
            _stats = _bsMgr.GetCommentStats(_loginContext, statParams);

            // Owners and monitors see every participant's counts; anyone else sees only entries
            // with their own SubjectId, so the grid totals then cover only their comments.
            if (isOwner || hasMonitorEnterprise)
                return _stats;
            else
            {
                // Filter entries to only those "owned" by this user
                ArrayList al = new ArrayList();
                foreach (CommentStatsDTO lStat in _stats)
                    if (lStat.SubjectId == _loginContext.SubjectId)
                        al.Add(lStat);

                // With no matching entries this returns an empty array, and every count in the
                // grid shows 0.
                return (CommentStatsDTO[])al.ToArray(typeof(CommentStatsDTO));
            }
        }
    }
}
