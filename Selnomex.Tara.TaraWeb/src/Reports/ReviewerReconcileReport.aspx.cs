/*
 * Builds a printable reconcile report of review comments for the signed-in reviewer. PageLoadEvent
 * reads the query string, throws unless the caller holds the DOREVIEW right, and resolves a
 * comment selection from session state. It then fills the review header, participant summary and
 * metrics, and shows the documents either as a repeater or as a plain list. Binding the repeater
 * runs rep_Documents_ItemDataBound once per document, which fetches that document's report body
 * and sets its links. Those handlers read fields that PageLoadEvent and DisplayReviewDetails set
 * first: ReviewId, ModificationCount, ShowLinks, DownloadEnabled and CommentSelectionControl. The
 * selection summary panel is filled last, so it shows any changes binding made to the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using Selnomex.Tara.TaraWeb.Code.TagBlock;
using Selnomex.Tara.TaraWeb.CommonControls;
using static Selnomex.Tara.TaraWeb.CommonControls.CommentSelector;

using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.Reports
{
    public class ReviewerReconcileReport : TaraPage
    {
        protected Repeater RptDocuments;
        protected UserControl PrintableWindowControls1;
        protected ParticipantSummaryCtrl CtlParticipantSummary;
        protected Label LblDocumentParam;
        protected Label LblStatusParam;
        protected Label LblCommentTypeParam;
        protected Label LblCommentCategoryParam;
        protected Label LblParticipantParam;
        protected Label LblDateParam;
        protected Label LblShowTrackChangeParam;
        protected TagBlock TagBlock1;
        protected StyleTag StyleTag1;
        protected StyleTag StyleTag2;
        protected StyleTag StyleTag3;
        protected StyleTag StyleTag4;
        protected StyleTag StyleTag5;
        protected ScriptTag ScriptTag1;
        protected ScriptTag ScriptTag2;
        protected ScriptTag ScriptTag3;
        protected ScriptTag ScriptTag4;
        protected HtmlForm Form1;
        protected HtmlGenericControl commentSelectorButton;
        protected HtmlGenericControl li_close;
        protected LinkButton lnk_Close;
        protected Label lbl_DisplayMessage1;
        protected Label lbl_ReviewTitle;
        protected Label lbl_DisplayMessage2;
        protected Label lbl_SubjectFullName;
        protected Label Label3;
        protected Label lbl_ReportDate;
        protected Panel pnl_rptparam;
        protected Label lbl_SelectionParameters;
        protected HtmlTable tbl_param;
        protected Label Label5;
        protected Label Label6;
        protected Label Label7;
        protected Label Label8;
        protected Label Label9;
        protected Label lbl_ParticipantDesc;
        protected Label Label10;
        protected Label Label11;
        protected Label lbl_SummaryTitle;
        protected Label Label13;
        protected Literal lbl_Title;
        protected Label Label26;
        protected Label lbl_ReviewId;
        protected Label Label14;
        protected Literal lbl_Description;
        protected Label Label1;
        protected Literal lbl_StartDate;
        protected Label Label15;
        protected Literal lbl_EndDate;
        protected Label Label2;
        protected Literal lbl_ClosedOutDate;
        protected Label Label4;
        protected Literal lbl_CompletedDate;
        protected Label Label16;
        protected Literal lbl_Status;
        protected HtmlTableRow tr_TotalReviewTime;
        protected Label Label17;
        protected Literal lit_TotalReviewTime;
        protected Panel pnl_ReviewMetrics;
        protected Label lbl_ReviewMetricsTitle;
        protected Repeater rep_ReviewMetrics;
        protected HtmlGenericControl paraType;
        protected Label Label18;
        protected Label Label19;
        protected HtmlGenericControl paraStatus;
        protected Label Label20;
        protected Label Label21;
        protected HyperLink lnk_AllReconReport;
        protected Repeater rep_Documents;
        protected HtmlGenericControl divDocuments;
        protected HtmlGenericControl divDocumentsTitleBlock;
        protected Literal litDocumentsTitleBlock;
        protected HtmlGenericControl documentList;

        /// <summary>
        /// In offline review mode the response is allowed to be cached for one second instead of
        /// taking the base class's no-cache handling. The mode value is lower-cased here, so any
        /// casing of "OfflineReview" matches.
        /// </summary>
        protected override void SetNoCacheHeaderIfAppropriate()
        {
            if (Request["mode"]?.ToLower() == "offlinereview")
            {
                Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
            }
            else
            {
                base.SetNoCacheHeaderIfAppropriate();
            }
        }

        /// <summary>
        /// Runs the runtime permission check separately from the review-flow setting, so a button
        /// that DisplayReviewDetails made visible can still be hidden.
        /// </summary>
        private void Page_PreRender(object sender, EventArgs e)
        {
            // Sometimes the GL Comment Selection button needs to be removed after the Page Load. This page doesn't have
            // have a persistent role permission for GL_COMMENT_SELECTION, so check it here.
            if (!_loginContext.UserTypeRuntimePermission.GL_COMMENT_SELECTION)
                DisplayCommentSelectorButton(false);
        }

        /// <summary>
        /// Page-level state filled during PageLoadEvent and DisplayReviewDetails and read later by
        /// the repeater handler and the page markup.
        /// </summary>
        protected int ReviewId;
        protected string ReviewTitle;
        protected int ParticipantId;
        protected ReviewDTO ReviewDto;
        /// <summary>
        /// JavaScript snippet that the comment selection panel can run to redisplay the report with
        /// the updated selection.
        /// </summary>
        protected string ReloadAction;
        protected CommentSelection CommentSelectionControl;
        protected bool DownloadEnabled;
        protected bool ShowLinks;
        /// <summary>
        /// -1 means no count was requested, so each document's own ModificationCount is used
        /// instead.
        /// </summary>
        protected int ModificationCount;
        /// <summary>
        /// Session key under which the comment selection is stored. "ReconcileReport" is the shared
        /// default key, and any other value gets a cloned selection of its own.
        /// </summary>
        protected string CommentSelection;
        protected int DocumentId;
        protected string ReportType;
        protected int ReviewTypeId;
        protected string ReviewTypeName;
        protected string ReviewStatus;
        /// <summary>
        /// Accumulates one "{id: [interfaceFlag, docType]}," entry per listed document. It is built
        /// only for reviews whose status is not N, H or S.
        /// </summary>
        protected string KvPdfReviewType;
        protected List<ParticipantModel> ParticipantModels;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // A missing or unparsable reviewid gives 0, and 0 is then passed to the DOREVIEW right
            // check below.
            ReviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
            DefDocId = Request["defdocid"];
            // When showlinks is absent, links are shown unless the server itself runs in offline
            // mode.
            ShowLinks = Utils.ParseOptionalBool(Request["showlinks"], !_bsMgr.IsInOfflineMode());
            ModificationCount = Utils.ParseOptionalInt(Request["modificationCount"], -1);
            ReportType = Request["reporttype"];

            // The right check comes before any review data is read. The exception message includes
            // the subject id and the review id.
            if (!_bsMgr.HasParticipantRight(_loginContext, ReviewId, _loginContext.SubjectId, 0, "DOREVIEW"))
                throw new TaraUserException(TaraUserExceptionCode.AccessDeniedError, Resources.ReviewerReconcileReport.ExMsg1,
                    Resources.ReviewerReconcileReport.ExMsg2 + _loginContext.SubjectId + Resources.ReviewerReconcileReport.ExMsg3 + ReviewId);

            // CommentSelectionDatacontrol can come either
            // 1) session that is restore from a cookie
            // 2) reload event triggered from the comment selection panel, 
            // 3) from the web api methods for other session
            CommentSelection = Utils.ParseOptionalString(Request["commentselection"], "ReconcileReport");

            // The reload branch keeps whatever selection is already stored under the key and does
            // not reset it. DocumentId stays 0 on this path.
            string action = Request["action"];
            if (action != null && action.Equals("reload"))
            {
                ReloadAction = "document.location.reload();";
                CommentSelectionControl = CommentSelector.GetSelection(Session, CommentSelection, "");
            }
            else
            {
                DocumentId = Utils.ParseOptionalInt(Request["documentId"], 0);
                // Defaults to true, so a first open starts from the default selection unless the
                // caller passes resetselection=false.
                var resetToDefault = Utils.ParseOptionalBool(Request["resetselection"], true);

                var globalFormSelection = CommentSelector.GetSelection(Session, CommentSelection, "");

                // For the shared key, a reset builds a fresh default from the configured default
                // selection. Otherwise the stored selection object is used as is.
                if (CommentSelection == "ReconcileReport")
                    CommentSelectionControl = (resetToDefault)
                        ? CommentSelector.MakeDefaultCommentSelection(Session, CommentSelection, "", true,
                            CommentSelector.GetDefaultCommentSelection(_bsMgr, _loginContext))
                        : globalFormSelection;
                else
                {
                    // clone and use own comment selection
                    CommentSelectionControl = (CommentSelection)(globalFormSelection.Clone());
                    // The clone is handed to SetSelection under the same key and suffix that
                    // GetSelection used above. The reset afterwards then works on that clone, not
                    // on the object read from session.
                    CommentSelector.SetSelection(Session, CommentSelectionControl, CommentSelection, "");
                    if (resetToDefault)
                        CommentSelectionControl.ResetToDefault(null);
                }

                // if document ID is explicitly provided, use it in addition to whatever else the comment selection says.
                // Do it this way for the UI and web service calls.
                if (DocumentId != 0)
                {
                    // Any existing document filter is replaced rather than extended. For example,
                    // documentId=42 leaves DocumentIds holding only 42.
                    CommentSelectionControl.DocumentIds = new ArrayList();
                    CommentSelectionControl.DocumentIds.Add(DocumentId);
                }
                // Rebuilds this page's URL with action=reload so the next request takes the reload
                // branch. documentId and resetselection are not carried over. String parameters go
                // through QuoteForJavascript because the URL sits inside a single-quoted script
                // string. The integer and boolean values are inserted directly.
                ReloadAction = "document.location.href='../Reports/ReviewerReconcileReport.aspx?defdocid=" + Utils.QuoteForJavascript(DefDocId) + $"&reviewid={ReviewId}" + $"&showlinks={ShowLinks}" + "&action=reload" +
                               "&commentSelection=" + Utils.QuoteForJavascript(CommentSelection) + $"&modificationCount={ModificationCount}" +
                               "&reporttype=" + Utils.QuoteForJavascript(ReportType) + "';";
            }


            // Must run before the lines below: it loads ReviewDto, sets DownloadEnabled and binds
            // the document repeater, whose handler depends on both.
            DisplayReviewDetails();
            ReviewTitle = ReviewDto.Title;
            lbl_ReviewTitle.Text = ReviewDto.Title;
            lbl_ReviewId.Text = ReviewId.ToString();
            lbl_SubjectFullName.Text = _loginContext.SubjectDTO.FullName;
            // Stamps the report with the current server time, formatted for this user.
            lbl_ReportDate.Text = _appMgr.FormatDateForDisplay(_loginContext, DateTime.Now, true);
            DisplayReviewMetricsDetails();

            // When the user is a participant, the page sets the watch status and records a
            // reconcile activity with the current time. For non-participants ParticipantId stays 0
            // and nothing is recorded.
            var participant = _bsMgr.GetParticipant(_loginContext, ReviewId, _loginContext.SubjectId, false);
            if (participant != null)
            {
                ParticipantId = participant.ObjectId;
                WebUtils.SetWatchStatus(_bsMgr, _loginContext, participant.ObjectId, 1);
                _bsMgr.UpdateReviewActivity(_loginContext, participant.ObjectId, SystemSettings.REVIEW_ACTIVITY_RECONCILE, DateTime.Now);
            }
            else
                ParticipantId = 0;

            // Unlike SetNoCacheHeaderIfAppropriate, this compares case-sensitively, so only the
            // exact value "OfflineReview" counts. Server offline mode is tested first and wins
            // over the query value.
            bool offlineMode = Request.QueryString["mode"] != null && Request.QueryString["mode"] == "OfflineReview";
            if (_bsMgr.IsInOfflineMode())
            {
                // In server offline mode the print controls stay but their own close is
                // suppressed. The page's close item instead posts back to lnk_Close_Click.
                PrintableWindowControls1.Attributes["showclose"] = "false";
                li_close.Visible = true;
                DisplayCommentSelectorButton(false);
            }
            else if (offlineMode)
            {
                // In query offline mode the close link closes the browser window on the client.
                // Returning false cancels the postback, so lnk_Close_Click does not run.
                PrintableWindowControls1.Visible = false;
                li_close.Visible = true;
                lnk_Close.OnClientClick = "javascript:window.close(); return false;";
                DisplayCommentSelectorButton(false);
            }
            else
            {
                li_close.Visible = false;
            }
            // Runs after the repeater was bound, so in server offline mode the summary shows the
            // replies and subject filter that rep_Documents_ItemDataBound forced onto the
            // selection.
            SetupCommentSelectionPanel();
        }
        private void SetupCommentSelectionPanel()
        {
            // A default selection hides the whole parameter panel, so none of the labels below are
            // filled.
            if (CommentSelectionControl.IsDefault)
            {
                pnl_rptparam.Visible = false;
            }
            else
            {
                pnl_rptparam.Visible = true;

                // Each title is HTML-encoded and joined with "; ", for example "Spec; Plan". A
                // null list means no document filter and shows ALL. This relies on the label
                // starting empty.
                if (CommentSelectionControl.DocumentIds != null)
                {
                    foreach (int itemDocId in CommentSelectionControl.DocumentIds)
                    {
                        DocumentDTO doc = _bsMgr.GetDocument(_loginContext, itemDocId, ReviewId);
                        if (LblDocumentParam.Text == "")
                            LblDocumentParam.Text = HttpUtility.HtmlEncode(doc.Title);
                        else
                            LblDocumentParam.Text = LblDocumentParam.Text + "; " + HttpUtility.HtmlEncode(doc.Title);
                    }
                }
                else
                {
                    LblDocumentParam.Text = Resources.ReviewerReconcileReport.ALL;
                }

                // When all four statuses are selected, ALL is shown. Otherwise each selected
                // status is appended in the fixed order Accepted, Closed, Merged, Open with "; "
                // between them. For example, Closed and Open give "Closed; Open", and no status
                // selected leaves the label empty.
                if (CommentSelectionControl.StatusAccepted && CommentSelectionControl.StatusClosed &&
                    CommentSelectionControl.StatusMerged && CommentSelectionControl.StatusOpen)
                {
                    LblStatusParam.Text = Resources.ReviewerReconcileReport.ALL;
                }
                else
                {
                    LblStatusParam.Text = CommentSelectionControl.StatusAccepted ? Resources.ReviewerReconcileReport.Accepted : "";
                    LblStatusParam.Text = LblStatusParam.Text +
                                          (CommentSelectionControl.StatusClosed
                                              ? LblStatusParam.Text != ""
                                                  ? "; " + Resources.ReviewerReconcileReport.Closed
                                                  : Resources.ReviewerReconcileReport.Closed
                                              : "");
                    LblStatusParam.Text = LblStatusParam.Text +
                                          (CommentSelectionControl.StatusMerged
                                              ? LblStatusParam.Text != ""
                                                  ? "; " + Resources.ReviewerReconcileReport.Merged
                                                  : Resources.ReviewerReconcileReport.Merged
                                              : "");
                    LblStatusParam.Text = LblStatusParam.Text +
                                          (CommentSelectionControl.StatusOpen ? LblStatusParam.Text != "" ? "; " + Resources.ReviewerReconcileReport.Open : Resources.ReviewerReconcileReport.Open : "");
                }

                // Same joining rule as statuses, using the three comment types in the order
                // General, Comment, ProposedChanged.
                if (CommentSelectionControl.TypeGeneral && CommentSelectionControl.TypeComment &&
                    CommentSelectionControl.TypeChange)
                {
                    LblCommentTypeParam.Text = Resources.ReviewerReconcileReport.ALL;
                }
                else
                {
                    LblCommentTypeParam.Text = CommentSelectionControl.TypeGeneral ? Resources.ReviewerReconcileReport.General : "";
                    LblCommentTypeParam.Text = LblCommentTypeParam.Text +
                                               (CommentSelectionControl.TypeComment
                                                   ? LblCommentTypeParam.Text != ""
                                                       ? "; " + Resources.ReviewerReconcileReport.Comment
                                                       : Resources.ReviewerReconcileReport.Comment
                                                   : "");
                    LblCommentTypeParam.Text = LblCommentTypeParam.Text +
                                               (CommentSelectionControl.TypeChange
                                                   ? LblCommentTypeParam.Text != ""
                                                       ? "; " + Resources.ReviewerReconcileReport.ProposedChanged
                                                       : Resources.ReviewerReconcileReport.ProposedChanged
                                                   : "");
                }
                if (CommentSelectionControl.CommentCategories != null)
                {
                    LblCommentCategoryParam.Text = GenerateCommentCategory();
                }
                else
                {
                    LblCommentCategoryParam.Text = Resources.ReviewerReconcileReport.ALL;
                }

                // Names are looked up one subject at a time and joined with "; ". A null list
                // shows ALL.
                if (CommentSelectionControl.SubjectIds != null)
                {
                    foreach (int subjectId in CommentSelectionControl.SubjectIds)
                    {
                        SubjectDTO subject = _bsMgr.GetSubject(_loginContext, subjectId, false);
                        LblParticipantParam.Text = LblParticipantParam.Text == ""
                            ? subject.FullName
                            : LblParticipantParam.Text + "; " + subject.FullName;
                    }
                }
                else
                {
                    LblParticipantParam.Text = Resources.ReviewerReconcileReport.ALL;
                }

                // Picks one of two resource texts depending on whether replies are included.
                lbl_ParticipantDesc.Text = !CommentSelectionControl.IncludeReplies ? Resources.ReviewerReconcileReport.CustomResource1 : Resources.ReviewerReconcileReport.CustomResource2;

                // DateTime.MinValue means no date filter and is shown as "-".
                LblDateParam.Text = CommentSelectionControl.UpdateDate != DateTime.MinValue
                    ? _bsMgr.FormatDateForDisplay(_loginContext, CommentSelectionControl.UpdateDate, true)
                    : "-";

                LblShowTrackChangeParam.Text = CommentSelectionControl.ShowTrackChange ? Resources.ReviewerReconcileReport.YES : Resources.ReviewerReconcileReport.NO;
            }
        }

        /// <summary>
        /// Every category name wrapped in angle brackets collapses into a single BLANK entry, added
        /// only the first time. Other names are appended verbatim. For example, ["&lt;a&gt;",
        /// "Style", "&lt;b&gt;"] gives "BLANK; Style" using the BLANK resource text. The check for
        /// an earlier BLANK looks at the whole text built so far.
        /// </summary>
        private string GenerateCommentCategory()
        {
            var sb = new StringBuilder();
            foreach (string itemCatName in CommentSelectionControl.CommentCategories)
            {
                if (((itemCatName.Substring(0, 1) == "<") && (itemCatName.Substring(itemCatName.Length - 1, 1) == ">")))
                {
                    if (!sb.ToString().Contains(Resources.ReviewerReconcileReport.BLANK))
                    {
                        if (sb.ToString().Length > 0)
                            sb.Append("; ");
                        sb.Append(Resources.ReviewerReconcileReport.BLANK);
                    }
                }
                else
                {
                    if (sb.ToString().Length > 0)
                        sb.Append("; ");
                    sb.Append(itemCatName);
                }
            }
            return sb.ToString();
        }

        private void DisplayReviewDetails()
        {
            // The total review time row is shown only when the review's "ReviewTime" configuration
            // permits it.
            bool isTimeTrackingEnabled = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "ReviewTime");
            tr_TotalReviewTime.Visible = isTimeTrackingEnabled;

            ReviewDto = _bsMgr.GetReview(_loginContext, ReviewId);
            lbl_Title.Text = ReviewDto.Title;
            lbl_Description.Text = ReviewDto.Description;

            // Reviews with status N, H or S show no start date. All other statuses show the
            // formatted StartDate.
            lbl_StartDate.Text = (ReviewDto.Status == "N" || ReviewDto.Status == "H" || ReviewDto.Status == "S") ? "" : _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.StartDate, true);
            lbl_EndDate.Text = _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.EndDate, true);
            // The close date shows only for statuses C and T, and the completion date only for T.
            lbl_ClosedOutDate.Text = ReviewDto.Status == "C"||ReviewDto.Status == "T"
                ? _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.CloseDate, true)
                : "";
            lbl_CompletedDate.Text = ReviewDto.Status == "T"
                ? _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.CompleteDate, true)
                : "";
            ReviewStatus = ReviewDto.Status;
            // The displayed status text comes from the "R" group of status codes.
            lbl_Status.Text = _appMgr.StatusCodes.GetStatusCodeDesc("R", ReviewDto.Status);

            // The review type fields are set only when the lookup returns a non-empty name.
            // Otherwise they keep 0 and null.
            if ((ReviewDto != null) && ReviewDto.ReviewTypeId != 0)
            {
                string reviewTypeName = _bsMgr.GetReviewTypeName(_loginContext, ReviewDto.ReviewTypeId);
                if (!(string.IsNullOrEmpty(reviewTypeName)))
                {
                    ReviewTypeId = ReviewDto.ReviewTypeId;
                    ReviewTypeName = reviewTypeName;
                }
            }

            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, ReviewId, true);
            XmlDocument participantsColor = _bsMgr.FillParticipantsColor(ReviewId);
            // Participant models combine the participant list with per-review colours read from
            // XML.
            ParticipantModels = ReviewMVC.Code.Shared.Shared.CreateParticipantModels(_appMgr, participants.ToList(), participantsColor, null, null);

            // Statistics count head comments only, grouped by subject. They are scoped to
            // DocumentId, which is 0 when no document was requested, and to the requested
            // modification count.
            var commentStatsParamsDto = new CommentStatsParamsDTO
            {
                GroupBySubjectId = true,
                ListCommentParamsDTO = new ListCommentParamsDTO
                {
                    ReviewId = ReviewId,
                    HeadCommentsOnly = true,
                    DocumentId = DocumentId,
                    ModificationCount = ModificationCount
                }
            };

            // The -1 sentinel is replaced by the document's current count. If GetDocument returns
            // null, -1 is sent as it is.
            if (ModificationCount == -1)
            {
                var document = _bsMgr.GetDocument(_loginContext, DocumentId, ReviewId);
                if (document != null)
                {
                    commentStatsParamsDto.ListCommentParamsDTO.ModificationCount = document.ModificationCount;
                }
            }

            CommentStatsDTO[] stats = _bsMgr.GetCommentStats(_loginContext, commentStatsParamsDto);

            // The participant is read again here because Utils.ShowSubteamNames takes the
            // participant record.
            ParticipantDTO participant2 = _bsMgr.GetParticipant(_loginContext, ReviewId, _loginContext.SubjectId, false);
            IReviewFlowUi reviewFlow = AppManager.GetReviewFlow(ReviewDto.ReviewFlow);
            // The review flow decides whether the summary shows comment columns. The same flag
            // controls the legend below.
            CtlParticipantSummary.ShowCommentColumn = reviewFlow.ReconReport.ShowCommentsInfo;
            CtlParticipantSummary.PrintableMode = true;
            CtlParticipantSummary.ShowSubteamNames = Utils.ShowSubteamNames(_bsMgr, _loginContext, ReviewDto, participant2);
            CtlParticipantSummary.BindData(participants, stats, ReviewDto);

            lit_TotalReviewTime.Text = CtlParticipantSummary.TotalReviewTime + Resources.ReviewerReconcileReport.CustomResource3;

            // The review owner may always download. Everyone else depends on the review's
            // AllowDownload configuration.
            if (ReviewDto.OwnerId == _loginContext.SubjectId)
            {
                DownloadEnabled = true;
            }
            else
            {
                var downloadSetting = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "AllowDownload");
                DownloadEnabled = downloadSetting.IsIntParam1True;
            }

            DisplayCommentSelectorButton(reviewFlow.ReconReport.ShowCommentSelectorButton);
            DisplayLegend(reviewFlow.ReconReport.ShowCommentsInfo); // Appears in line with Comment Count column  
            // Only Detail binds the repeater, which triggers rep_Documents_ItemDataBound. List
            // shows file names only, and any other value throws.
            switch (reviewFlow.ReconReport.DisplayReviewDocuments)
            {
                case ReviewDocumentsPanelType.Detail:
                    DisplayReviewDocumentsDetails(true);
                    DisplayReviewDocumentsAsList(false);
                    break;
                case ReviewDocumentsPanelType.List:
                    DisplayReviewDocumentsDetails(false);
                    DisplayReviewDocumentsAsList(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// When there are no metric values, the method returns early and never touches the panel's
        /// Visible flag.
        /// </summary>
        private void DisplayReviewMetricsDetails()
        {
            var metricsValues = _bsMgr.ListReviewMetricsValues(_loginContext, ReviewId);
            if (!metricsValues.Any())
                return;

            rep_ReviewMetrics.DataSource = metricsValues;
            rep_ReviewMetrics.DataBind();
            pnl_ReviewMetrics.Visible = true;
        }

        private void DisplayCommentSelectorButton(bool visible)
        {
            commentSelectorButton.Visible = visible;
        }

        private void DisplayLegend(bool visible)
        {
            paraType.Visible = visible;
            paraStatus.Visible = visible;
        }

        /// <summary>
        /// Builds the repeater rows from the review's documents, filtered by the comment selection
        /// and by mode.
        /// </summary>
        private void DisplayReviewDocumentsDetails(bool visible)
        {
            if (!visible)
                return;

            // One configuration flag does two things: it adds documents that were not converted to
            // the list, and later it restricts rows to convert status C or F.
            bool reviewFailedDocument = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "ReviewFailedDocument");

            bool includeNotConvertedFile = reviewFailedDocument;
            var reviewDocuments = _bsMgr.ListReviewDocuments(_loginContext, ReviewId, true, includeNotConvertedFile);



            ArrayList rowData = new ArrayList();
            //1st loop for document selection             
            foreach (ReviewDocumentDTO reviewDocument in reviewDocuments)
            {
                bool isFileSelected = false;
                // A null DocumentIds selects every document. Otherwise a document is kept only
                // when its id is in the list.
                if (CommentSelectionControl.DocumentIds == null)
                {
                    isFileSelected = true;
                }
                else
                {
                    if (CommentSelectionControl.DocumentIds.Cast<int>().Any(documentId => documentId == reviewDocument.DocumentId))
                        isFileSelected = true;
                }

                // In query offline mode, documents whose format is not among the Word-supported
                // formats are dropped even if selected.
                bool offlineMode = Request.QueryString["mode"] != null && Request.QueryString["mode"] == "OfflineReview";                
                if (offlineMode)
                {
                    if (_appMgr.FileFormatList.MsWordSupportedFormats.All(x => x.FormatName != reviewDocument.DocumentDTO.FormatName))
                    {
                        isFileSelected = false;
                    }
                }

                // The entry is appended before the selection check, so documents that are filtered
                // out still get one. For example, document 7 opening in the new interface as a PDF
                // adds "{7: [1, 0]},", and a trailing comma always remains.
                var notPhonyReview = ReviewDto.Status != "N" && ReviewDto.Status != "H" && ReviewDto.Status != "S";
                if (notPhonyReview)
                {
                    var enterNewInterface = EnterNewInterface(reviewDocument.ReviewId, reviewDocument.DocumentId);
                    KvPdfReviewType += $"{{{reviewDocument.DocumentId}: [{(enterNewInterface ? 1 : 0)}, "
                                 + SetDocType(reviewDocument.DocumentDTO.FormatName)
                                 + "]},";
                }

                if (isFileSelected)
                {
                    rowData.Add(reviewDocument);
                }
            }

            // When the flag is on, only rows with convert status C or F are bound. When it is off,
            // every selected row is bound.
            if (reviewFailedDocument)
            {
                var newRowData = new ArrayList();
                foreach (ReviewDocumentDTO reviewDocument in rowData.Cast<ReviewDocumentDTO>().Where(reviewDocument => reviewDocument.DocumentDTO.ConvertStatus.Equals("C")
                                                                         || reviewDocument.DocumentDTO.ConvertStatus.Equals("F")))
                {
                    newRowData.Add(reviewDocument);
                }

                // Rows are wrapped in ReviewDocumentDTOWrapper because rep_Documents_ItemDataBound
                // casts each DataItem to that type.
                rep_Documents.DataSource = this.MakeWrapperDataSource(newRowData, typeof(ReviewDocumentDTOWrapper));
            }
            else
            {
                rep_Documents.DataSource = this.MakeWrapperDataSource(rowData, typeof(ReviewDocumentDTOWrapper));
            }

            rep_Documents.DataBind();
        }

        /// <summary>
        /// Hides the list container when not wanted. Otherwise it adds one li per review document
        /// with its file name, without applying the comment selection.
        /// </summary>
        private void DisplayReviewDocumentsAsList(bool visible)
        {
            divDocuments.Visible = visible;
            if (!visible)
                return;

            bool reviewFailedDocument = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "ReviewFailedDocument");

            bool includeNotConvertedFile = reviewFailedDocument;
            var reviewDocuments = _bsMgr.ListReviewDocuments(_loginContext, ReviewId, true, includeNotConvertedFile);

            foreach (var li in reviewDocuments.Select(reviewDocument => new HtmlGenericControl("li") { InnerText = reviewDocument.DocumentDTO.FileName }))
            {
                documentList.Controls.Add(li);
            }
        }

        /// <summary>
        /// Returns 0 for "PDF", 1 for any Word-supported format, and -1 for everything else. The
        /// value becomes the second number in each KvPdfReviewType entry.
        /// </summary>
        private int SetDocType(string formatName)
        {
            return formatName == "PDF"
                ? 0
                : _appMgr.FileFormatList.MsWordSupportedFormats.Any(f => f.FormatName == formatName)
                    ? 1
                    : -1;
        }

        /// <summary>
        /// Returns true when the classic interface is not allowed. The switchToClassic query value,
        /// which defaults to false, is passed on to that check.
        /// </summary>
        private bool EnterNewInterface(int reviewId, int documentId)
        {
            return !_bsMgr.AllowedToEnterClassicInterface(_loginContext, reviewId, documentId, Utils.ParseOptionalBool(Request["switchToClassic"], false));
        }

        /// <summary>
        /// Used from the page markup. The argument must be a DocumentDTO, or the cast throws.
        /// </summary>
        protected string GetFormatName(object documentDto)
        {
            return ((DocumentDTO)documentDto).FormatName;
        }

        /// <summary>
        /// Hands control back to the offline client. Only the server offline branch leaves this
        /// postback active.
        /// </summary>
        public void lnk_Close_Click(object sender, EventArgs e)
        {
            WebUtils.ReturnToOfflineClient(_appMgr, this.Context);
        }

        /// <summary>
        /// Handles item and alternating-item rows only. For each document it fetches the report
        /// body, renders it into plc_ReportBody, and sets the visibility and client script of its
        /// links.
        /// </summary>
        private void rep_Documents_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer && e.Item.ItemType != ListItemType.Separator)
            {
                bool supportRichText = false;
                bool offlineMode = Request.QueryString["mode"] != null && Request.QueryString["mode"] == "OfflineReview";
                ReviewDocumentDTOWrapper reviewDocument = (ReviewDocumentDTOWrapper)e.Item.DataItem;

                ListCommentParamsDTO listCommentParams = new ListCommentParamsDTO
                {
                    DocumentId = reviewDocument.Dto.DocumentId,
                    ReviewId = this.ReviewId,
                    RootUrl = this.ResolveUrl("~/")
                };

                // In server offline mode the shared page-level selection is changed in place to
                // include replies and only the current subject. The change lasts for the remaining
                // rows and for SetupCommentSelectionPanel.
                if (_bsMgr.IsInOfflineMode())
                {
                    CommentSelectionControl.IncludeReplies = true;
                    CommentSelectionControl.SubjectIds = new ArrayList(new[] { _loginContext.SubjectId });

                    listCommentParams.OfflineCommentsOnly = true;
                }

                // Each row resolves the -1 sentinel against its own document, so documents can use
                // different counts.
                listCommentParams.ModificationCount = ModificationCount == -1 ? reviewDocument.DocumentDTO.ModificationCount : ModificationCount;
                CommentSelector.FillListCommentParams(listCommentParams, CommentSelectionControl, false);

                // Links inside the report body are suppressed in query offline mode even when
                // ShowLinks is true.
                bool showLinks = ShowLinks && !offlineMode;
                XmlElement contentElem =
                    _bsMgr.GetReconcileReport(_loginContext, listCommentParams, showLinks, false);

                PlaceHolder plc_ReportBody =
                    (PlaceHolder)e.Item.FindControl("plc_ReportBody");

                FileFormatDTO format = _appMgr.FileFormatList.GetFormat(reviewDocument.DocumentDTO.FormatName);

                var lnk_Download = (HyperLink)e.Item.FindControl("lnk_Download");
                var lnk_ReconReport = (HyperLink)e.Item.FindControl("lnk_ReconReport");
                var lnk_DownloadPDFWithComments = (HyperLink)e.Item.FindControl("lnk_DownloadPDFWithComments");

                if (contentElem != null)
                {
                    Literal Literal2 = new Literal();

                    // Rich text requires a format that supports it and a ServerVersion that
                    // CompareVersionStrings does not rank below "3.5.0". The flag is added to the
                    // markup's NavigateUrl and passed to the Word download script.
                    supportRichText = (format.SupportsRichTextEditing &&
                    !(Utils.CompareVersionStrings(reviewDocument.DocumentDTO.ServerVersion, "3.5.0") < 0));

                    if (supportRichText)
                    {
                        lnk_ReconReport.NavigateUrl = lnk_ReconReport.NavigateUrl + "&supportRichText=true";
                    }

                    // The XML from GetReconcileReport carries its HTML escaped, so these
                    // replacements unescape it before encoding for the page. "&amp;" is replaced
                    // after "&lt;" and "&gt;", so an escaped "&amp;lt;" becomes "&lt;" here and
                    // stays literal text instead of turning into a tag. CRLF pairs become line
                    // breaks; a lone LF is left as it is.
                    string reportData = contentElem.OuterXml
                        .Replace("&lt;", "<")
                        .Replace("&gt;", ">")
                        .Replace("&amp;", "&")
                        .Replace("\r\n", "<br />");

                    // The unescaped report is run through HtmlUtils.EncodeInnerHtml and added to
                    // the row's placeholder as a Literal.
                    Literal2.Text = HtmlUtils.EncodeInnerHtml(reportData);
                    plc_ReportBody.Controls.Add(Literal2);

                }

                // A row counts as having data only when there is XML and it has no element with id
                // "NoCommentData".
                bool hasReconData = contentElem != null ? !(contentElem.InnerXml.Contains("id=\"NoCommentData\"")) : false;
                if (hasReconData)
                {
                    // The all-documents report link is page-wide. Once any row has data it is
                    // shown, unless the server is offline, and a later row without data does not
                    // hide it again.
                    if (!_bsMgr.IsInOfflineMode()) lnk_AllReconReport.Visible = true;

                    if (_appMgr.IsUserOnSupportedTabletDevice() | offlineMode)
                    {
                        lnk_AllReconReport.Visible = false;
                    }
                }
                // Download needs data, a format with offline download, download permission,
                // ShowLinks, and not query offline mode. The link itself is also hidden in server
                // offline mode and on supported tablets.
                bool showDownload = hasReconData && format.ImplementsOfflineDownload && DownloadEnabled && ShowLinks && !offlineMode;
                lnk_Download.Visible = showDownload && !_bsMgr.IsInOfflineMode() && !_appMgr.IsUserOnSupportedTabletDevice();
                lnk_ReconReport.Visible = hasReconData && !_bsMgr.IsInOfflineMode() && !_appMgr.IsUserOnSupportedTabletDevice() && !offlineMode;
                lnk_DownloadPDFWithComments.Visible = hasReconData && !_bsMgr.IsInOfflineMode() && !_appMgr.IsUserOnSupportedTabletDevice() && !offlineMode
                        && _bsMgr.IsModernPdfDocument(_loginContext, reviewDocument.DocumentDTO);

                if (showDownload)
                {
                    // The blank target is applied to all three links, but only when download is
                    // shown.
                    if (format.OtherDownloadBlankTarget)
                    {
                        lnk_Download.Target = "_blank";
                        lnk_ReconReport.Target = "_blank";
                        lnk_DownloadPDFWithComments.Target = "_blank";
                    }

                    // Disable download button if MsWord is HiddenRole
                    if (reviewDocument.DocumentDTO != null && (reviewDocument.DocumentDTO.FormatName == "MSWord" || reviewDocument.DocumentDTO.FormatName == "MSWordDocx" || reviewDocument.DocumentDTO.FormatName == "MSWordRtf" || reviewDocument.DocumentDTO.FormatName == "MSWordDocm" || reviewDocument.DocumentDTO.FormatName == "MSWordDot" || reviewDocument.DocumentDTO.FormatName == "MSWordDotm" || reviewDocument.DocumentDTO.FormatName == "MSWordDotx"))
                    {
                        bool isVisibilityHiddenRole = false; // 초기화
                        // The request is scoped to this review and the current subject. Its
                        // DocumentId is filled only if the wrapper's DocumentId string parses as
                        // an integer.
                        var extendedEditRole = new ListExtendedEditRoleDTO { ReviewId = ReviewId, SubjectId = _loginContext.SubjectId };
                        var participant = _bsMgr.GetParticipant(_loginContext, ReviewId, _loginContext.SubjectId, false);

                        // 리뷰 전체에 대한 권한 확인
                        if (participant?.ReviewZoneRole?.ToLower(CultureInfo.InvariantCulture) == "hidden")
                        {
                            isVisibilityHiddenRole = true;
                        }

                        // 문서별 권한 확인
                        else if (int.TryParse(reviewDocument.DocumentId, out extendedEditRole.DocumentId))
                        {
                            var memberedSubjects = _bsMgr.ListExtendedEditRoles(_loginContext, extendedEditRole);
                            foreach (var member in memberedSubjects)
                            {
                                // HIDDEN 권한이 있으면 플래그 설정 후 루프 종료
                                if (member.ReviewZoneRole?.ToLower(CultureInfo.InvariantCulture) == "hidden")
                                {
                                    isVisibilityHiddenRole = true;
                                    break;
                                }
                            }
                        }

                        // HiddenRole 권한이 존재하면 다운로드 버튼 비활성화
                        if (isVisibilityHiddenRole)
                        {
                            lnk_Download.Enabled = false;  // 다운로드 버튼 비활성화
                            // Falls back to a fixed English text when the page resource has no
                            // entry for this key.
                            lnk_Download.Text = GetLocalResourceObject("lnk_DownloadResource2.Text")?.ToString() ?? "Download doc is restricted"; // 버튼 텍스트 변경
                            lnk_Download.Attributes.Remove("href");  // 다운로드 링크 제거
                            lnk_Download.Attributes.Remove("onclick"); // 클릭 이벤트 제거
                            lnk_Download.Attributes.CssStyle["text-decoration"] = "none"; // 밑줄 제거
                            lnk_Download.Attributes.CssStyle["Color"] = "gray"; // 텍스트 색상 변경
                        }
                    }
                }

                // The selection key is encoded for a double-quoted script string. The ids and
                // ModificationCount, which can be -1, are inserted as raw numbers. supportRichText
                // renders as "True" or "False" inside quotes.
                string commentSelectionJs = HttpUtility.JavaScriptStringEncode(CommentSelection);
                // Both handlers return false, so the script call runs instead of following the
                // link's NavigateUrl.
                lnk_ReconReport.Attributes.Add("onclick", $"DoDownloadReportAsWord({reviewDocument.Dto.DocumentId}, {ReviewId}, {ModificationCount}, \"{commentSelectionJs}\", \"{supportRichText}\"); return false;");
                lnk_DownloadPDFWithComments.Attributes.Add("onclick", $"DoDownloadPDFWithComments({reviewDocument.Dto.DocumentId}, {ReviewId}, \"{commentSelectionJs}\"); return false;");
            }
        }

        /// <summary>
        /// Starts empty but is overwritten with the defdocid query value, which is null when that
        /// parameter is absent.
        /// </summary>
        protected string DefDocId = "";
        /// <summary>
        /// The repeater handler is attached before base.OnInit, so it is in place before
        /// PageLoadEvent binds the repeater.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Without this subscription, binding would render rows with no report body, and the links
        /// would keep their markup defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.rep_Documents.ItemDataBound += new RepeaterItemEventHandler(this.rep_Documents_ItemDataBound);
        }
    }
}
