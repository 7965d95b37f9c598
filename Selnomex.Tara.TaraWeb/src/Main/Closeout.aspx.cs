/*
 * Runs the closeout page of a review: it shows the review's details and status, lists its
 * documents with per-row download links and check-in actions, and offers status changes such as
 * close, complete, next phase and reopen. Each request starts in PageLoadEvent, which checks
 * permission, loads the review and works out whether it is a non-final phase. A first visit then
 * renders the page, and a postback may perform one check-in posted through hidden fields.
 * GetReviewDetails is the shared refresh: it binds the file grid, which fires
 * grd_Files_ItemDataBound for every row, and then sets the action rows from the review flow's
 * closeout rules. Button handlers change the status through UpdateReviewStatus or check in all
 * actionable rows through CheckinResults, and grd_Files_OnPreRender adjusts the check-in and
 * complete buttons for reviews that hold external documents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using log4net;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.CommonControls;

namespace Selnomex.Tara.TaraWeb.Main
{
    /// <summary>
    /// The fields are rebuilt on each request from the query string and backend calls. Values
    /// carried across requests travel in ViewState["nextPhase"], in the hidden inputs and in the
    /// controls' own posted state.
    /// </summary>
    public class Closeout : Code.TaraPage
    {
        /// <summary>
        /// Parsed from the "reviewid" query value on every load and passed to nearly every backend
        /// call.
        /// </summary>
        protected int _reviewId;
        /// <summary>
        /// These two are set together, and only when the review has a non-zero type id that
        /// resolves to a non-empty name. Otherwise they keep their defaults of 0 and null.
        /// </summary>
        protected int _reviewTypeId;
        protected string _reviewTypeName;

        /// <summary>
        /// Read from the optional "printable" query value and false when that value is absent.
        /// </summary>
        protected bool _printable;
        protected string _reviewStatus;

        protected string _formLoadMessage;
        /// <summary>
        /// Turned on by the callback passed to WebUtils.CheckExternalDocsForMeanings in
        /// PageLoadEvent. It gates the meaning dropdowns, the all-meanings-same checkbox, the
        /// forced check-in permission for "C" and "T" reviews, and the meaning updates in
        /// lnk_goallandcomplete_OnClick.
        /// </summary>
        protected bool _hasExternalDocumentsWithMeanings;
        // ReSharper disable once InconsistentNaming
        protected bool _showLinks;

        /// <summary>
        /// Both are set in PageLoadEvent, and only when the review has a parent whose child list is
        /// non-empty; otherwise both stay false.
        /// IsReviewIsSubReviewOrMultiPhaseReviewAndIsNotLastPhase combines them, so they must be
        /// set before the grid binds.
        /// </summary>
        private bool _isLastPhase;
        private bool _isMultiPhase;

        /// <summary>
        /// Becomes true during row binding if any check-in action offered for a row's source has a
        /// non-empty ExtraInfoPopup. No code here sets it back to false.
        /// </summary>
        protected  bool _extraOptionsRequired;

        /// <summary>
        /// The dropdown text that counts as no meaning chosen. lnk_goallandcomplete_OnClick
        /// compares the selected text with it, ignoring case.
        /// </summary>
        private const string Meaningnotset = " ";

        // ReSharper disable once InconsistentNaming
        private List<DocumentDTO> documents = new List<DocumentDTO>();

        /// <summary>
        /// Starts true and is cleared by allowDocumentDownload as soon as one row is refused
        /// download. SetupShowDownloadAll reads it after the grid has bound, which is why
        /// GetReviewDetails calls DataBind before SetupShowDownloadAll.
        /// </summary>
        private bool _allowAllDocDownload = true;

        private static readonly ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The check-in modes CheckinResults will act on after bit 32 is cleared. Any other mode is
        /// skipped, including the -99 placed on rows for documents from another source.
        /// </summary>
        private static readonly int[] ACTIVEDOCUMENTACTIONS = { 0, 1, 2, 3, 4 };
        /// <summary>
        /// Computed once as a static from SysconUtils. PageLoadEvent uses it to decide whether a
        /// single check-in with a meaning should also write the meaning and audit entries.
        /// </summary>
        protected static readonly int[] SysconCheckInModeIdAsNewRevision = SysconUtils.CheckInModeIdAsNewRevision();

        protected Literal Literal3;
        protected Literal Literal4;
        protected LinkButton LinkButton1;
        protected HtmlForm Form1;
        protected Label Label2;
        protected Literal lbl_Title2;
        protected Label lbl_ErrorLabel;
        protected Label lbl_SuccessLabel;
        protected Label Label1;
        protected Label Label3;
        protected Literal lbl_Title;
        protected Label Label4;
        protected Literal lbl_Description;
        protected Label Label5;
        protected Literal lbl_Status;
        protected Label Label6;
        protected Literal lbl_EndDate;
        protected HtmlTableRow tr_OpenComments;
        protected Label Label7;
        protected Label lbl_OpenComments;
        protected Label lbl_OpenCommentsWarning;
        protected Label lbl_OutStandingEditsWarning;
        protected HtmlGenericControl divActions;
        protected Label Label8;
        protected HtmlTableRow tr_PublishSubreview;
        protected LinkButton lnk_PublishSubReview;
        protected Label Label17;
        protected HtmlTableRow tr_ReviewCloseout;
        protected LinkButton lnk_CloseReview;
        protected Label Label9;
        protected HtmlTableRow tr_SendEmail;
        protected LinkButton lnk_SendEmail;
        protected Label Label10;
        protected HtmlTableRow tr_Complete;
        protected LinkButton lnk_Complete;
        protected Label Label11;
        protected HtmlTableRow tr_NextPhase;
        protected LinkButton lnk_NextPhase;
        protected Label Label12;
        protected Label Label13;
        protected RadioButton rdo_TransferAll;
        protected RadioButton rdo_TransferAccepted;
        protected RadioButton rdo_TransferNone;
        protected HtmlTableRow tr_ReOpen;
        protected LinkButton lnk_ReOpen;
        protected Label Label14;
        protected Label lblDownloadDocuments;
        protected CheckBox chk_AllMeaningsSame;
        protected HtmlTableCell td_SelectComments;
        protected Label Label16;
        protected DataGrid grd_Files;
        protected HtmlGenericControl div_GoAll;
        protected LinkButton lnk_GoAll;
        protected CheckBox chk_ContinueAfterError;
        protected HyperLink lnkDownloadAll;
        protected Label lblDownloadAll;
        protected HtmlGenericControl li_goallandcomplete;
        protected LinkButton lnk_goallandcomplete;
        protected HtmlGenericControl li_CompleteButton;
        protected LinkButton lnk_CompleteButton;
        protected HtmlGenericControl li_CloseButton;
        protected LinkButton lnk_CloseButton;
        protected HyperLink lnk_Back;
        /// <summary>
        /// These hidden inputs carry one row's check-in request from the browser: the document id,
        /// the mode, extra info, the action text shown in the success message, the id of the
        /// dropdown used and the chosen meaning. PageLoadEvent reads them on postback, and
        /// grd_Files_ItemDataBound uses hid_dropdownid and hid_checkinMode to reselect the row's
        /// action.
        /// </summary>
        protected HtmlInputHidden hid_extraInfo;
        protected HtmlInputHidden hid_checkinMode;
        protected HtmlInputHidden hid_documentId;
        protected HtmlInputHidden hid_actionText;
        protected HtmlInputHidden hid_dropdownid;
        protected HtmlInputHidden hid_meaning;
        protected SystemIsBusy ctl_SystemIsBusy;

        /// <summary>
        /// Runs on every request before any button handler. After the common loading, a first visit
        /// renders the page. A postback either performs the single check-in described by the hidden
        /// inputs or returns early, leaving the clicked button's handler to do the work and the
        /// refresh.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisallowOEM();

            // Users whose workgroup role lacks CREATEREVIEW are stopped here with a user exception
            // carrying their subject id, before any review data is read.
            if (!_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.RecordLockedTryAgain, Resources.Closeout.ExMsg1, Resources.Closeout.ExMsg2 + _loginContext.SubjectId);
            }

            // int.Parse throws when "reviewid" is missing or not numeric, so nothing below runs
            // without a review id.
            _reviewId = int.Parse(Request["reviewid"]);
            _printable = Utils.ParseOptionalBool(Request["printable"], false);
            _showLinks = !IsNewWizard();
            
            // The lambda only ever sets the flag to true, so the flag stays false unless the
            // helper invokes the callback.
            WebUtils.CheckExternalDocsForMeanings(_bsMgr, _loginContext, _reviewId, true, a => _hasExternalDocumentsWithMeanings = true);

            var reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);

            // Kept in the documents field so that row binding and SetupShowDownloadDetails can
            // look up each row's DocumentDTO by ObjectId without another fetch.
            documents = _bsMgr.ListDocuments(_loginContext, _reviewId, true, true).ToList();

            if (reviewDto != null && reviewDto.ReviewTypeId != 0)
            {
                string reviewTypeName = _bsMgr.GetReviewTypeName(_loginContext, reviewDto.ReviewTypeId);
                if (!string.IsNullOrEmpty(reviewTypeName))
                {
                    _reviewTypeId = reviewDto.ReviewTypeId;
                    _reviewTypeName = reviewTypeName;
                }
            }

            // Only a ParentReviewId other than -1 is looked up. The review is then a phase if its
            // parent lists children, and it is the last phase when it is the final child. For
            // children [10, 11, 12], review 11 gets _isMultiPhase true and _isLastPhase false,
            // while review 12 gets both true.
            if (reviewDto.ParentReviewId != -1)
            {
                var childReviews = WebUtils.ListChildReviews(_bsMgr, _loginContext, reviewDto.ParentReviewId);
                if (childReviews != null && childReviews.Length > 0)
                {
                    _isMultiPhase = true;
                    _isLastPhase = childReviews.Last().ObjectId == _reviewId;
                }
            }
            
            // On postback the success label is hidden first so that an earlier message does not
            // linger. Only a non-empty hid_checkinMode marks a single-row check-in; any other
            // postback leaves the rendering to the event handler.
            if (IsPostBack)
            {
                lbl_SuccessLabel.Visible = false;

                if (string.IsNullOrEmpty(this.hid_checkinMode.Value))
                {
                    return;
                }
                lbl_ErrorLabel.Visible = false;

                // Both values must parse. A -1 from ParseOptionalInt for either one ends the load
                // without acting or refreshing.
                int documentId = Utils.ParseOptionalInt(this.hid_documentId.Value, -1);
                int checkinMode = Utils.ParseOptionalInt(hid_checkinMode.Value, -1);
                if (documentId == -1 || checkinMode == -1)
                {
                    return;
                }

                // The outer try catches failures that happen before the document is known, such as
                // GetDocument failing, and shows the raw exception message. The inner try handles
                // user exceptions from the check-in itself, where the document title can be named.
                try
                {
                    // Retrieve the document being acted upon
                    DocumentDTO aDocument = _bsMgr.GetDocument(_loginContext, documentId, _reviewId);
                    try
                    {
                        // Perform the requested document action
                        this.DoSelectedDocumentAction(aDocument, checkinMode);

                        //If Audit trail is in use and there is a meaning selected, then store the changes
                        var meaning = Utils.ParseOptionalString(hid_meaning.Value, "");
                        // Meaning and audit entries are written only when all four conditions
                        // hold: a meaning was posted, the source's audit mode is
                        // CHECKINREVIEWEDDOCUMENT, the review status is "T", and the mode is one
                        // of the new-revision modes. The check-in itself has already happened by
                        // this point.
                        if ((!string.IsNullOrEmpty(meaning)) &&
                            (_bsMgr.GetAuditTrailObjectMode(_loginContext, aDocument.ExtSource) == AuditTrailObjectMode.CHECKINREVIEWEDDOCUMENT && reviewDto.Status.Equals("T") &&
                            SysconCheckInModeIdAsNewRevision.Contains(checkinMode)))
                        {
                            SystemConnectorCommonUI.UpdateDocumentMeaning(_bsMgr, _loginContext, _reviewId, documentId, meaning);
                            // The settings lookup is filtered to the ParticipantMeaning entries
                            // for this document id. The resulting settings and all participants
                            // are handed to CreateAuditEntriesForDocument, and the settings it
                            // returns are then saved.
                            var setting = new SettingsDTO { RefObjectType = "Participant", EntryName = "ParticipantMeaning", IntParam1 = documentId };
                            var participants = _bsMgr.ListParticipants(_loginContext, _reviewId, true);
                            var settings = _bsMgr.ListSettings(_loginContext, setting, 0, -1);
                            var ret = _bsMgr.CreateAuditEntriesForDocument(_loginContext, aDocument.ExtSource, reviewDto, participants, settings, aDocument);
                            log.Info(string.Format("Wrote audit trail into {0} for document {1} in review {2}", aDocument.ExtSource, aDocument.ExtRef, _reviewId));
                            _bsMgr.SaveSettings(_loginContext, ret, false);
                        }
                        // The posted action text is HTML-encoded because it comes from the browser
                        // and the label renders its Text as markup.
                        this.lbl_SuccessLabel.Text = HttpUtility.HtmlEncode(hid_actionText.Value) + " " +  Resources.Closeout.CustomResource12;
                        this.lbl_SuccessLabel.Visible = true;
                    }
                    catch (TaraUserException tax)
                    {
                        this.lbl_ErrorLabel.Visible = true;
                        var errMsg = new StringBuilder();
                        // The message names the document title and the exception's UserMessage. It
                        // is logged together with the exception and shown in the error label.
                        errMsg.Append(Resources.Closeout.CustomResource1).Append(aDocument.Title).Append(Resources.Closeout.CustomResource2).Append(tax.UserMessage).Append("'");
                        log.Error(errMsg.ToString(), tax);
                        this.lbl_ErrorLabel.Text = errMsg.ToString();
                    }
                }
                catch (Exception ex)
                {
                    this.lbl_ErrorLabel.Text = Resources.Closeout.CustomResource3 + ex.Message;
                    this.lbl_ErrorLabel.Visible = true;
                    log.Error(ex.Message, ex);
                }
                finally
                {
                    // Refresh the page display (set sometimes specific params used during the current check in)
                    this.GetReviewDetails();
                }
                // Clearing the mode after the refresh means a later postback from another control
                // does not repeat this check-in unless the browser sets the mode again.
                this.hid_checkinMode.Value = "";
            }
            else
            {
                // On the first visit this is called with the same Session and "Download" key that
                // DoSelectedDocumentAction later passes to CommentSelector.GetSelection.
                var download = CommentSelector.MakeDefaultCommentSelection(Session, "Download", "", false, null);
                // The back link uses "returnreviewid" when it is given and otherwise points back
                // to this review.
                GetReviewDetails();
                // Get the review Id we want to go back to
                string returnReviewId = Utils.ParseOptionalString(Request["returnreviewid"], _reviewId.ToString());

                // Set the value:
                lnk_Back.NavigateUrl = "ManageReview.aspx?reviewid=" + returnReviewId;
            }
        }

        /// <summary>
        /// Checks a document in to its external source with the given mode, then saves the external
        /// reference returned by the connector onto the document. Exceptions are not caught here;
        /// PageLoadEvent and CheckinResults handle them per document.
        /// </summary>
        private void DoSelectedDocumentAction(DocumentDTO document, int mode)
        {
            // Stays null for mode 8, so that mode sends no file content with the check-in.
            FileContentDTO sendingFile = null;
            //Some Events will want to send back the current Document...(with markup!)...don't distrub "Last Comment"
            if (mode != 8)
            {
                //Lets set up our params to retrieve the Modified Version
                //Note only a LastComment selection should work with MarkUp
                var commentSelection = CommentSelector.GetSelection(Session, "Download", "");
                // The MarkUpParams will tell us which Comments to "Markup with" and then the Doc
                // and say export with MarkUp on
                var msParams = new DocMarkUpParamsDTO
                {
                    ReviewId = _reviewId,
                    DocumentId = document.ObjectId,
                    OrigFormat = true,
                    ShowMarkup = true,
                    IncludeParagraphIds = false,
                    ModificationCount = document.ModificationCount
                };
                // The comment filter comes from the Session "Download" selection, and the custom
                // selection is chosen by the document's format name.
                var lcParams = new ListCommentParamsDTO();
                CommentSelector.FillListCommentParams(lcParams, commentSelection, false);
                msParams.CustomSelection = commentSelection.GetCustomSelection(document.FormatName);
                msParams.ListCommentParamsDTO = lcParams;
                // The marked-up contents are buffered in memory and copied to a byte array,
                // labelled with the document's file name, content type and extension.
                var memStream = new MemoryStream();
                _bsMgr.GetDocumentContents(_loginContext, msParams, memStream);
                sendingFile = new FileContentDTO
                {
                    ContentType = document.ContentType,
                    Data = memStream.ToArray(),
                    FileName = document.FileName,
                    FileExtension = Path.GetExtension(document.FileName)
                };
            }
            // CheckinDocument receives hid_extraInfo from the current post, so batch check-ins
            // through CheckinResults pass the same extra info for every row.
            string extref = _bsMgr.CheckinDocument(_loginContext, document.ExtSource, document.ExtRef, mode, sendingFile, hid_extraInfo.Value, _reviewId, document.ObjectId);
            // No exception was thrown so just set the error visibility to false
            lbl_ErrorLabel.Visible = false;

            // The returned reference replaces ExtRef before the document is saved, so the stored
            // document keeps the reference the connector returned.
            document.ExtRef = extref;
            _bsMgr.SaveDocument(_loginContext, document, null, null);
        }

        /// <summary>
        /// Reloads the review and redraws everything that depends on it. Handlers call it after
        /// changing data, because the status, grid rows and action rows must reflect changes made
        /// earlier in the request.
        /// </summary>
        private void GetReviewDetails()
        {
            var reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
            // The review flow's Closeout rules decide which download columns, action rows and
            // messages appear. The same object is fetched again for every row in
            // grd_Files_ItemDataBound.
            var reviewFlowCloseout = AppManager.GetReviewFlow(reviewDto.ReviewFlow).Closeout;
            lbl_Description.Text = reviewDto.Description;
            lbl_Title.Text = reviewDto.Title;
            lbl_Title2.Text = reviewDto.Title;
            lbl_EndDate.Text = _appMgr.FormatDateForDisplay(_loginContext, reviewDto.EndDate, true);
            lbl_Status.Text = _appMgr.StatusCodes.GetStatusCodeDesc("R", reviewDto.Status);
            // Columns 7 and 8 are hidden before binding because row binding can only turn them on:
            // column 8 through |= and column 7 when a meaning list is shown. Each refresh
            // therefore starts from hidden.
            grd_Files.Columns[7].Visible = false;
            grd_Files.Columns[8].Visible = false;
            // Only statuses "T" and "C" get a date appended, CompleteDate and CloseDate
            // respectively. Other statuses show the description alone.
            switch (reviewDto.Status)
            {
                case "T":
                    lbl_Status.Text += " (" + _appMgr.FormatDateForDisplay(_loginContext, reviewDto.CompleteDate, true) + ")";
                    break;
                case "C":
                    lbl_Status.Text += " (" + _appMgr.FormatDateForDisplay(_loginContext, reviewDto.CloseDate, true) + ")";
                    break;
            }
            _reviewStatus = reviewDto.Status;

            var reviewDocs = SystemConnectorCommonUI.ListDocsInReview(_bsMgr, _loginContext, _reviewId);
            grd_Files.DataSource = MakeWrapperDataSource(reviewDocs, typeof(DocumentDTOWrapper));
            // The all-meanings-same checkbox shows only when meaning documents exist, the status
            // is "C", and the review is neither a subreview nor a non-final phase.
            this.chk_AllMeaningsSame.Visible = _hasExternalDocumentsWithMeanings && reviewDto.Status == "C" && !IsReviewIsSubReviewOrMultiPhaseReviewAndIsNotLastPhase(reviewDto.SubReviewParentId);
            // DataBind binds the grid and raises grd_Files_ItemDataBound for each row, which sets
            // per-row links, column visibility and _allowAllDocDownload. SetupShowDownloadAll
            // below depends on that flag, so it must stay after this call.
            DataBind();

            // Column 2 appears only when at least one document has a type other than "RD". An
            // empty review hides it, because Any returns false.
            bool sourceRowsExist = reviewDocs.Any(doc => doc.DocumentType != "RD");
            grd_Files.Columns[2].Visible = sourceRowsExist;
            grd_Files.Columns[4].Visible = reviewFlowCloseout.ShowDownloadOriginal;
            grd_Files.Columns[5].Visible = reviewFlowCloseout.ShowDownloadLatest(reviewDto.Status);

            grd_Files.Columns[6].Visible = reviewFlowCloseout.ShowDownloadComparison(reviewDto.Status, null);

            lblDownloadDocuments.Text = reviewFlowCloseout.GetDownloadDocumentsPanelTitle();
            
            SetupOpenCommentsAndWarnings(reviewFlowCloseout);

            // The close row and close button appear only for status "P" or "O". When mandatory
            // review metrics are empty, the confirmation text is prefixed with the
            // metrics-required message, and both close controls use the same text.
            tr_ReviewCloseout.Visible = reviewDto.Status.Equals("P") || reviewDto.Status.Equals("O");
            li_CloseButton.Visible = tr_ReviewCloseout.Visible;
            string confirmMsg = Resources.Closeout.CustomResource4;
            if (_bsMgr.HasEmptyMandatoryReviewMetrics(_loginContext, _reviewId))
            {
                confirmMsg = Resources.Closeout.ReviewMetricsIsRequired + " " + confirmMsg;
            }
            lnk_CloseReview.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(confirmMsg) + ")";
            lnk_CloseButton.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(confirmMsg) + ")";

            SetupCompletable(reviewDto, reviewFlowCloseout);
            SetupReopen(reviewDto, reviewFlowCloseout);
            SetupSendEmail(reviewDto, reviewFlowCloseout);
            SetupShowDownloadAll(reviewDto, reviewFlowCloseout);
            td_SelectComments.Visible = reviewFlowCloseout.ShowSelectComments;

            // Publish sub review
            tr_PublishSubreview.Visible = _bsMgr.AllowPublishSubReview(_loginContext, reviewDto.ObjectId);
            lnk_PublishSubReview.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(Resources.Closeout.CustomResource17) + ")";

            // Computed after every Setup call because each of them may change one of these rows.
            // The actions area hides when none of them is visible.
            divActions.Visible = (
                tr_PublishSubreview.Visible ||
                tr_ReviewCloseout.Visible ||
                tr_SendEmail.Visible ||
                tr_Complete.Visible ||
                tr_NextPhase.Visible ||
                tr_ReOpen.Visible
            );
        }

        /// <summary>
        /// The open-comments row follows the flow's ShowOpenComments. When it is shown, the count
        /// is the sum of the Count values over the stats returned for open head comments at any
        /// modification count.
        /// </summary>
        private void SetupOpenCommentsAndWarnings(ICloseout reviewFlowCloseout)
        {
            // Set up rows for Open comments display
            if (!reviewFlowCloseout.ShowOpenComments)
            {
                tr_OpenComments.Visible = false;
            }
            else
            {
                tr_OpenComments.Visible = true;
                int openCount = 0;
                CommentStatsParamsDTO cSearch = new CommentStatsParamsDTO()
                {
                    ListCommentParamsDTO = new ListCommentParamsDTO
                    {
                        ReviewId = _reviewId,
                        Status = new String[] { "O" },
                        HeadCommentsOnly = true,
                        ModificationCount = -1
                    }
                };

                var commentStats = _bsMgr.GetCommentStats(_loginContext, cSearch);

                // With no stats the count stays 0 and the count label keeps its own CSS class. For
                // stats with counts 2 and 3 it shows 5, gets the error class, and the warning
                // becomes visible.
                if (commentStats.Length > 0)
                {
                    lbl_OpenComments.CssClass = "errorlabelgrid";
                    openCount = commentStats.Sum(x => x.Count);
                }

                lbl_OpenComments.Text = openCount.ToString();
                lbl_OpenCommentsWarning.CssClass = "errorlabelgrid";
                lbl_OpenCommentsWarning.Visible = openCount > 0;

                lbl_OutStandingEditsWarning.CssClass = "errorlabelgrid";
                // The outstanding-edits warning comes from HasOutstandingEditZones, which makes
                // one backend call per edit zone in "P" status.
                lbl_OutStandingEditsWarning.Visible = HasOutstandingEditZones();
            }
        }

        /// <summary>
        /// Decides between the complete controls and the next-phase row. Only reviews in "P", "O"
        /// or "C" qualify; any other status hides both.
        /// </summary>
        private void SetupCompletable(ReviewDTO reviewDto, ICloseout reviewFlowCloseout)
        {
            bool completable = reviewDto.Status.Equals("P") || reviewDto.Status.Equals(("O")) || reviewDto.Status.Equals("C");
            if (completable)
            {
                bool isMultiphaseReview;
                if (reviewDto.ParentReviewId != -1)
                {
                    var siblings = WebUtils.ListChildReviews(_bsMgr, _loginContext, reviewDto.ParentReviewId);
                    // Here the review counts as multi-phase only when it is not the last of its
                    // parent's children. This is a narrower test than _isMultiPhase, and it means
                    // the final phase gets the complete controls.
                    isMultiphaseReview = siblings[siblings.Length - 1].ObjectId != _reviewId;
                    if (isMultiphaseReview)
                    {
                        // The next sibling's id is stored in ViewState["nextPhase"]. For siblings
                        // [10, 11, 12] and review 11 it stores 12. The i + 1 index stays in range
                        // because the current review is known not to be the last sibling.
                        for (var i = 0; i < siblings.Length; i++)
                        {
                            var sibling = siblings[i];
                            if (sibling.ObjectId == _reviewId)
                            {
                                this.ViewState["nextPhase"] = siblings[i + 1].ObjectId;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    isMultiphaseReview = false;
                }

                tr_NextPhase.Visible = isMultiphaseReview;

                li_CompleteButton.Visible = !isMultiphaseReview;
                tr_Complete.Visible = !isMultiphaseReview;

                // The next-phase link uses a fixed confirmation message, and the transfer-comment
                // radios are loaded from configuration.
                if (isMultiphaseReview)
                {
                    SetupTransferComment();
                    lnk_NextPhase.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(Resources.Closeout.CustomResource5) + ")";
                }
                else 
                {
                    // Setup the complete link button, after the "no final stage" checkbox has been dealt with above.
                    if (_bsMgr.HasEmptyMandatoryReviewMetrics(_loginContext, _reviewId))
                    {
                        // With mandatory metrics empty, all three complete controls call showAlert
                        // instead of showConfirm, so the missing metrics are reported in the
                        // browser before any postback.
                        string msg = Resources.Closeout.ReviewMetricsIsRequiredBeforeCompleteReview;
                        lnk_CompleteButton.Attributes["onclick"] = "return showAlert(" + Utils.QuoteForJavascript(msg) + ")";
                        lnk_Complete.Attributes["onclick"] = "return showAlert(" + Utils.QuoteForJavascript(msg) + ")";
                        lnk_goallandcomplete.Attributes["onclick"] = "return showAlert(" + Utils.QuoteForJavascript(msg) + ")";
                    }
                    else
                    {
                        // The confirmation text comes from the flow and may depend on the review.
                        // ShowSystemIsBusy is passed to showConfirm as an extra argument.
                        var confirmMsg = reviewFlowCloseout.GetCompleteReviewConfirmationMessage(reviewDto);
                        string showSysIsBusy = Utils.QuoteForJavascript(reviewFlowCloseout.ShowSystemIsBusy);
                        lnk_CompleteButton.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(confirmMsg) + "," + showSysIsBusy + ")";
                        lnk_Complete.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(confirmMsg) + "," + showSysIsBusy + ")";
                        lnk_goallandcomplete.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(confirmMsg) + "," + showSysIsBusy + ")";
                    }
                }
            }
            else
            {
                // Lastly, if review is completed or closed, don't allow the option to "Check-in and Complete"
                tr_Complete.Visible = false;
                // For any status other than "P", "O" or "C", neither the complete controls nor the
                // next-phase row is shown.
                li_CompleteButton.Visible = false;
                tr_NextPhase.Visible = false;
            }
        }

        /// <summary>
        /// Shows the reopen row for status "C". For status "T" it needs all of the following: the
        /// flow allows reopening after completion, the review is not a subreview, configuration
        /// permits ReOpenReview, the review has no parent (-1), and its flow is not multiphase.
        /// </summary>
        private void SetupReopen(ReviewDTO reviewDto, ICloseout reviewFlowCloseout)
        {
            bool isReOpenButtonVisible = false;
            if (reviewDto.Status == "C")
            {
                isReOpenButtonVisible = true;
            }
            else if (reviewDto.Status == "T" && reviewFlowCloseout.AllowReopenAfterCompleted)
            {
                if (reviewDto.SubReviewParentId != 0)
                {
                    // Subreviews cannot be set to agreeing or disagreeing stages so always follow this route
                }
                else // SubReviewParentId == 0
                {
                    if (_bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, reviewDto.ObjectId, "ReOpenReview"))
                    {
                        var reviewFlow = _bsMgr.GetReviewFlow(reviewDto.ReviewFlow);

                        if (reviewDto.ParentReviewId == -1 && !reviewFlow.IsMultiphase)
                        {
                            isReOpenButtonVisible = true;
                        }
                        if (reviewDto.ParentReviewId != -1 && reviewDto.Status == "C")
                        {
                            isReOpenButtonVisible = true;
                        }
                    }
                }
            }
            this.tr_ReOpen.Visible = isReOpenButtonVisible;
            if (isReOpenButtonVisible)
            {
                lnk_ReOpen.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(Resources.Closeout.CustomResource7) + ")";
                // If any participant has status "F", the confirmation is replaced by one prefixed
                // with the offline-download warning. With no such participant, the plain reopen
                // confirmation stays.
                var participants = _bsMgr.ListParticipants(_loginContext, _reviewId, true);
                if (participants.Any(participant => participant.Status == "F"))
                {
                    var alertMsg = Resources.Closeout.AuthorDownloadedReviewForOfflineReview + " " + Resources.Closeout.CustomResource7;
                    lnk_ReOpen.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(alertMsg) + ")";
                }
            }
        }

        /// <summary>
        /// Maps IntParam1 of the TransferComments configuration onto the radios: 0 is none, 1 is
        /// accepted and 2 is all. Without a configuration, none is checked and the radios keep
        /// their enabled state; with one, AllowChange enables or disables all three together. Any
        /// other IntParam1 leaves all three unchecked.
        /// </summary>
        private void SetupTransferComment()
        {
            var config = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "TransferComments");

            if (config == null)
            {
                // Set default:
                rdo_TransferNone.Checked = true;
                rdo_TransferAccepted.Checked = false;
                rdo_TransferAll.Checked = false;
            }
            else
            {
                rdo_TransferNone.Checked = config.IntParam1 == 0;
                rdo_TransferAccepted.Checked = config.IntParam1 == 1;
                rdo_TransferAll.Checked = config.IntParam1 == 2;
                rdo_TransferNone.Enabled = config.AllowChange;
                rdo_TransferAccepted.Enabled = config.AllowChange;
                rdo_TransferAll.Enabled = config.AllowChange;
            }
            
        }

        /// <summary>
        /// The send-email row needs three things: the flow's ShowSendEmailLink, backend permission
        /// to send emails for this review, and status "C" or "T". The confirmation is attached only
        /// when the row shows.
        /// </summary>
        private void SetupSendEmail(ReviewDTO reviewDto, ICloseout reviewFlowCloseout)
        {
            if (!reviewFlowCloseout.ShowSendEmailLink)
            {
                tr_SendEmail.Visible = false;
            }
            else
            {
                tr_SendEmail.Visible = _bsMgr.CanSendEmailsForReview(_loginContext, reviewDto.ObjectId) && (reviewDto.Status.Equals("C") || reviewDto.Status.Equals("T"));
                if (tr_SendEmail.Visible)
                {
                    lnk_SendEmail.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(Resources.Closeout.CustomResource8) + ")";
                }
            }
        }

        /// <summary>
        /// Attaches the download-all script using the flow's preference. DownloadAllAsNewDocument
        /// true gives DoDownloadAll(false,true,false,'new'), and false gives
        /// DoDownloadAll(false,true,true,'orig').
        /// </summary>
        private void SetupShowDownloadAll(ReviewDTO reviewDto, ICloseout reviewFlowCloseout)
        {
            string preferUnmarked = reviewFlowCloseout.DownloadAllAsNewDocument ? "false" : "true";
            string suffix = reviewFlowCloseout.DownloadAllAsNewDocument ? "new" : "orig";
            lnkDownloadAll.Attributes.Add("onclick", "DoDownloadAll(false,true," + preferUnmarked + ",'" + suffix + "'); return false;");

            // The link hides on a supported tablet device, when the flow hides download-all for
            // this status, or when any row was refused download during binding.
            if (_appMgr.IsUserOnSupportedTabletDevice() || !reviewFlowCloseout.ShowDownloadAll(reviewDto.Status) || !_allowAllDocDownload)
            {
                lnkDownloadAll.Visible = false;
            }
            else 
                lnkDownloadAll.Visible = true;
        }

        /// <summary>
        /// Wires the per-row download link for a row that is not checked out; a hidden link is left
        /// untouched. Rows refused by allowDocumentDownload get a disabled, gray, undecorated link
        /// with no href and no onclick.
        /// </summary>
        private void SetupShowDownloadDetails(DocumentDTOWrapper docDtoWrapper, FileFormatDTO fileFormatDto, HyperLink lnkDownload)
        {
            if (!lnkDownload.Visible)
                return;

            if (allowDocumentDownload(docDtoWrapper))
            {
                // A PDF found in the documents field that the backend treats as modern never opens
                // in a blank window. Otherwise the format's OtherDownloadBlankTarget decides.
                var openBlankWindow = fileFormatDto.OtherDownloadBlankTarget;
                var aDto = documents.FirstOrDefault(d => d.ObjectId == Convert.ToInt32(docDtoWrapper.ObjectId));
                if (aDto != null && docDtoWrapper.Dto.FormatName == "PDF")
                {
                    if (_bsMgr.IsModernPdfDocument(_loginContext, aDto)) openBlankWindow = false;
                }
                lnkDownload.Attributes["onclick"] = "DoDownload(" + docDtoWrapper.ObjectId + "," +
                    Utils.QuoteForJavascript(openBlankWindow) + ",true,true,'orig'); return false;";
            }
            else
            {
                lnkDownload.Enabled = false;
                lnkDownload.Attributes.Remove("href");
                lnkDownload.Attributes.Remove("onclick");
                lnkDownload.Attributes.CssStyle["text-decoration"] = "none";
                lnkDownload.Attributes.CssStyle["Color"] = "gray";
            }
        }

        /// <summary>
        /// Builds the download script for one link type, which row binding passes as "orig", "new"
        /// or "compare". Hidden links are skipped.
        /// </summary>
        private void SetupShowDownloadByFileType(DocumentDTOWrapper docDtoWrapper, HyperLink lnkDownload, string fileType)
        {
            if (!lnkDownload.Visible)
                return;

            lnkDownload.Attributes["onclick"] = "DoDownload(" + docDtoWrapper.ObjectId + ",false,true,false,'" + fileType + "'); return false;";
        }

        #region Web Form Designer generated code

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the ItemDataBound handler is attached
        /// before any binding later in the page's life.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grd_Files.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grd_Files_ItemDataBound);

        }
        #endregion

        /// <summary>
        /// Sets status "C". UpdateReviewStatus ignores this request when the review is already "T".
        /// </summary>
        protected void lnk_CloseReview_Click(object sender, EventArgs e)
        {
            this.UpdateReviewStatus("C");
        }

        /// <summary>
        /// Sends reconciliation emails and sets _formLoadMessage for display. Unlike the other
        /// handlers, it does not call GetReviewDetails.
        /// </summary>
        protected void lnk_SendEmail_Click(object sender, EventArgs e)
        {
            _bsMgr.SendReconciliationEmails(_loginContext, _reviewId);
            _formLoadMessage = Resources.Closeout.CustomResource9;
        }

        /// <summary>
        /// Refuses to complete while mandatory review metrics are empty, showing the message and
        /// refreshing. Otherwise it sets status "T".
        /// </summary>
        protected void lnk_Complete_Click(object sender, EventArgs e)
        {
            if (_bsMgr.HasEmptyMandatoryReviewMetrics(_loginContext, _reviewId))
            {
                lbl_ErrorLabel.Text = Resources.Closeout.ReviewMetricsIsRequired;
                lbl_ErrorLabel.Visible = true;
                GetReviewDetails();
            }
            else
                this.UpdateReviewStatus("T");
        }

        /// <summary>
        /// Completes this phase. Once the preconditions pass, the chosen transfer option is stored
        /// in the TransferComments configuration where allowed, and then status "T" is set.
        /// </summary>
        protected void lnk_NextPhase_Click(object sender, EventArgs e)
        {
            lbl_ErrorLabel.Text = string.Empty;
            string preconditionErrorMessage;
            if (!CanProceedToNextPhase(out preconditionErrorMessage))
            {
                lbl_ErrorLabel.Text = preconditionErrorMessage;
                lbl_ErrorLabel.Visible = true;
            }
            else
            {
                ConfigDTO transferCommentsConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "TransferComments");

                int value;
                // If neither of the first two radios is checked, the choice counts as transfer
                // all, value 2.
                if (rdo_TransferNone.Checked)
                {
                    value = 0;
                }
                else if (rdo_TransferAccepted.Checked)
                {
                    value = 1;
                }
                else
                {
                    // transfer all selected
                    value = 2;
                }
                // A missing configuration is replaced by a new review-level TransferComments entry
                // with AllowOverride set. Whether it is saved still depends on its AllowChange.
                if (transferCommentsConfig == null)
                {
                    transferCommentsConfig = new ConfigDTO()
                    {
                        AllowOverride = true,
                        RefObjectId = _reviewId,
                        RefObjectType = ObjectType.REVIEW.ToString(),
                        EntryName = "TransferComments"
                    };
                }
                // Control could be disabled, if new setting introduced it will not be permitted to change the value
                if (transferCommentsConfig.AllowChange && (value != transferCommentsConfig.IntParam1 ||
                    transferCommentsConfig.IsInherited))
                {
                    // A save happens only when changes are allowed and either the value differs or
                    // the current entry is inherited. An inherited entry is therefore saved even
                    // when the value is the same.
                    transferCommentsConfig.IntParam1 = value;
                    _bsMgr.SetSingleConfiguration(_loginContext, transferCommentsConfig);
                }
                
                UpdateReviewStatus("T");
            }
        }

        /// <summary>
        /// Collects every failing precondition instead of stopping at the first: uncompleted
        /// edit-in-Word zones and empty mandatory metrics. With both failing, the message is the
        /// header resource followed by the two messages, each preceded by " &lt;br /&gt;".
        /// </summary>
        private bool CanProceedToNextPhase(out string message)
        {
            message = null;
            var errorMessages = new List<string>();
            
            if (HasUncompletedEditZones())
            {
                errorMessages.Add(Resources.Closeout.CustomResource13);
            }

            if (_bsMgr.HasEmptyMandatoryReviewMetrics(_loginContext, _reviewId))
            {
                errorMessages.Add(Resources.Closeout.ReviewMetricsIsRequiredBeforeNextPhase);
            }
            
            if (!errorMessages.Any())
                return true;
            
            message = Resources.Closeout.CanProceedToNextPhaseError + " <br />" + string.Join(" <br />", errorMessages);
            return false;
        }

        /// <summary>
        /// Any edit-in-Word zone whose status is not "F" counts as uncompleted. No zones at all
        /// gives false.
        /// </summary>
        private bool HasUncompletedEditZones()
        {
            var parms = new ListEditDTO { ReviewId = _reviewId, IsEditInWordEnabled = true };
            var zones = _bsMgr.ListEdits(_loginContext, parms);

            return zones.Any(e => e.EditInWordStatus != "F");
        }

        /// <summary>
        /// A zone is outstanding when its status is neither "F" nor "P". A "P" zone is also
        /// outstanding when it has no version with status "P" or "PF". A "P" zone with no versions
        /// at all counts, because All over an empty array is true.
        /// </summary>
        private bool HasOutstandingEditZones()
        {
            var parms = new ListEditDTO { ReviewId = _reviewId, IsEditInWordEnabled = true };
            var zones = _bsMgr.ListEdits(_loginContext, parms);
            return zones.Any(e => e.EditInWordStatus != "F" && e.EditInWordStatus != "P") ||
                    zones.Where(e => e.EditInWordStatus == "P").Any(e => HasNoPublishedVersion(e));
        }

        private bool HasNoPublishedVersion(EditDTO edit)
        {
            ListEditVersionDTO searchDTO = new ListEditVersionDTO() { EditId = edit.ObjectId };
            EditVersionDTO[] versions = _bsMgr.ListEditVersions(_loginContext, searchDTO);
            return versions.All(v => v.Status != "P" && v.Status != "PF");
        }

        /// <summary>
        /// Reopens by setting "P", the one target that UpdateReviewStatus accepts from "T". Backend
        /// user exceptions are shown instead of propagating, and in that case no refresh runs.
        /// </summary>
        protected void lnk_ReOpen_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateReviewStatus("P");
            }
            catch (TaraUserException exc)
            {
                lbl_ErrorLabel.Visible = true;
                lbl_ErrorLabel.Text = exc.UserMessage;
            }
        }

        /// <summary>
        /// Publishing happens only while the status is not "T". The grid and action rows are
        /// refreshed either way.
        /// </summary>
        protected void lnk_PublishSubReview_Click(object sender, EventArgs e)
        {
            var review = _bsMgr.GetReview(_loginContext, _reviewId);

            // Don't allow sub reviews to be published again, if the review is ever set back to pending status for some reason
            if (review.Status != "T")
            {
                string summaryMessages = _bsMgr.PublishSubReview(_loginContext, _reviewId);
                if (!string.IsNullOrWhiteSpace(summaryMessages))
                {
                    // Single quotes are escaped with a backslash because the summary is placed
                    // inside a single-quoted JavaScript string, so "it's" becomes "it\'s". An
                    // empty or null summary is passed unchanged.
                    summaryMessages = summaryMessages.Replace("'", "\\'");
                }
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "publishStatus", "displayPublishStatus('" + summaryMessages + "')", true);
            }
            GetReviewDetails();
        }

        /// <summary>
        /// Saves the new status except when the stored status is "T" and the target is anything
        /// other than "P". For example, "T" to "C" is skipped, while "T" to "P" and "O" to "T" are
        /// saved. The page is always refreshed afterwards.
        /// </summary>
        private void UpdateReviewStatus(string newStatus)
        {
            var reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
            if (!(reviewDto.Status == "T" && newStatus != "P"))
            {
                reviewDto.Status = newStatus;
                _bsMgr.SaveReview(_loginContext, reviewDto);
            }
            GetReviewDetails();
        }
        /// <summary>
        /// Runs once per grid row while GetReviewDetails binds. For each data row it decides
        /// whether the document is treated as checked out and actionable, which download links
        /// show, and whether a meaning list appears, and it fills the check-in dropdown. Controls
        /// are looked up before the item type test, but only the rows inside the test use them.
        /// </summary>
        private void grd_Files_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Get references to the controls we need to work with
            var lnkDownload = (HyperLink)e.Item.FindControl("lnk_Download");
            var lnkDownloadOriginal = (HyperLink)e.Item.FindControl("lnk_DownloadOriginal");
            var lnkDownloadLatest = (HyperLink)e.Item.FindControl("lnk_DownloadLatest");
            var lnkDownloadComparison = (HyperLink)e.Item.FindControl("lnk_DownloadComparison");
            var lnkDisplay = (HyperLink)e.Item.FindControl("lnk_Display");

            var lnkGo = (HyperLink)e.Item.FindControl("lnk_Go");
            var hiddenDocId = (HiddenField)e.Item.FindControl("hid_docid");

            var cboActions = (DropDownList)e.Item.FindControl("cbo_ActionList");
            var cboMean = (DropDownList)e.Item.FindControl("cdo_Meaning");

            var docDTOWrapper = (DocumentDTOWrapper)e.Item.DataItem;

            // Header and footer rows are skipped because they carry no document.
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                // Get the label control
                var lblFileName = (Label)e.Item.FindControl("lblFileName");
                // Replace the File Name with info about the source
                lblFileName.Text = HttpUtility.HtmlEncode(docDTOWrapper.FileName);
                // The file name is HTML-encoded before DisplayIcons decorates it for the
                // document's source, so characters in the name render as text.
                lblFileName.Text = _bsMgr.DisplayIcons("document", lblFileName.Text, docDTOWrapper.ExtSource, docDTOWrapper.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);

                var imgLogo = (Image)e.Item.FindControl("ImgFormatName");
                // Wrangle the image and point to the small version
                imgLogo.ImageUrl = "../Images/FileFormat/" + docDTOWrapper.Dto.FormatName + ".gif";

                var fileFormatDto = _appMgr.FileFormatList.GetFormat(docDTOWrapper.Dto.FormatName);

                // Ensure the document ID hidden field is correctly set, as we need to know which document 
                //  is to be acted upon later
                hiddenDocId.Value = docDTOWrapper.ObjectId;

                // Starts from the format's ImplementsReconcileDownload. A PDF that the backend
                // does not treat as modern loses it when the document has a map and the subject's
                // AllowPdfReview configuration has StringParam1 "image". Other formats keep the
                // format's value.
                bool bolShowDownloadDetails = fileFormatDto.ImplementsReconcileDownload;

                //If the document is a PDF but not a native PDF the ImplementsReconcileDownload should be false
                DocumentDTO aDocument = documents.FirstOrDefault(d => d.ObjectId == Convert.ToInt32(docDTOWrapper.ObjectId));
                if (fileFormatDto.FormatName == "PDF" && _bsMgr.IsModernPdfDocument(_loginContext, aDocument))
                {
                    // Modern PDFs keep the reconcile download setting of their format
                }
                else if (fileFormatDto.FormatName == "PDF")
                {
                    bool isPdfDocumentWithMap = _bsMgr.isPdfDocumentWithMap(_loginContext, fileFormatDto.FormatName,
                        Int32.Parse(docDTOWrapper.ObjectId), 0);

                    var pdfReview = _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT,
                        _loginContext.SubjectId, "AllowPdfReview");
                    bool pdfImageReview = pdfReview != null && pdfReview.StringParam1 == "image";
                    bool displayRecon = isPdfDocumentWithMap && pdfImageReview;
                    if (displayRecon)
                    {
                        bolShowDownloadDetails = false;
                    }
                }

                // bolCheckedOut starts as the source's checked-out state. It is then cleared when
                // the source offers no check-in actions, when check-in is unavailable, or when the
                // review is "P" or "O" and check-in while open is not permitted. A row that stays
                // checked out gets the action dropdown and Go link instead of download links.
                bool bolCheckedOut = _bsMgr.IsDocumentCheckedOut(_loginContext, docDTOWrapper.ExtSource, docDTOWrapper.ExtRef);

                var checkinActions = _bsMgr.GetCheckinActions(_loginContext, docDTOWrapper.ExtSource);
                if ((checkinActions == null) || (checkinActions.Length == 0))
                {
                    bolCheckedOut = false;
                }
                else
                {
                    // set up if there's no custom popups
                    foreach (var option in checkinActions.Where(opt => !string.IsNullOrEmpty(opt.ExtraInfoPopup)))
                    {
                        _extraOptionsRequired = true;
                    }
                }

                // Both permissions, the review and its flow are read separately for every row, so
                // each row makes these backend calls.
                var isCheckInAvailable = _bsMgr.IsPermittedByConfiguration(
                                                    _loginContext, 
                                                    ObjectType.REVIEW, 
                                                    _reviewId, 
                                                    "CheckInAvailable");

                var isCheckInWhenReviewOpen = _bsMgr.IsPermittedByConfiguration(
                                                    _loginContext, 
                                                    ObjectType.REVIEW, 
                                                    _reviewId, 
                                                    "CheckInWhenReviewOpen");

                var reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
                var reviewFlowCloseout = AppManager.GetReviewFlow(reviewDto.ReviewFlow).Closeout;

                if (_hasExternalDocumentsWithMeanings && (reviewDto.Status.Equals("C") || reviewDto.Status.Equals("T")))
                {
                    isCheckInWhenReviewOpen = true;
                }

                // Subreviews and non-final phases never offer check-in, whatever the configuration
                // says.
                if (IsReviewIsSubReviewOrMultiPhaseReviewAndIsNotLastPhase(reviewDto.SubReviewParentId))
                {
                    isCheckInAvailable = false;
                }
                if (!isCheckInAvailable)
                {
                    bolCheckedOut = false;
                }
                else
                if (reviewDto.Status == "P" || reviewDto.Status == "O")
                {
                    if (!isCheckInWhenReviewOpen)
                    {
                        bolCheckedOut = false;
                    }
                }

                // Download columns show only when tablet mode is not allowed for the user and the
                // row is not checked out. Each link also needs its flow flag, and the details link
                // additionally needs bolShowDownloadDetails.
                bool bolDownloadColumns = !_appMgr.IsTabletModeAllowed(_loginContext) && !bolCheckedOut;
                lnkDownload.Visible = reviewFlowCloseout.ShowDownloadDetails && bolShowDownloadDetails && bolDownloadColumns;
                lnkDownloadOriginal.Visible = reviewFlowCloseout.ShowDownloadOriginal && bolDownloadColumns;
                lnkDownloadLatest.Visible = reviewFlowCloseout.ShowDownloadLatest(reviewDto.Status) && bolDownloadColumns;

                lnkDownloadComparison.Visible = reviewFlowCloseout.ShowDownloadComparison(reviewDto.Status, aDocument) && bolDownloadColumns;

                // The display link is the alternative to the details download. It needs no
                // reconcile download, no check-out, and the GL_RECON_REPORT runtime permission.
                lnkDisplay.Visible = !bolShowDownloadDetails && !bolCheckedOut && _loginContext.UserTypeRuntimePermission.GL_RECON_REPORT;
                lnkGo.Visible = bolCheckedOut;

                cboActions.Visible = bolCheckedOut;
                cboMean.Visible = false; //This does not need to be visible by default (it only happens on Hover)


                //Only show the column if there is at least one lnkDownloadDetails link do display for this type of
                //reconciel doc or cboActions - important especially if a user is an "editor" needs to doc actions
                //even on doc types that cannot show buttons
                grd_Files.Columns[3].Visible |= reviewFlowCloseout.ShowDownloadDetails && ((lnkDownload.Visible || lnkDisplay.Visible || cboActions.Visible) || lnkGo.Visible);
                // Column 8 is OR-ed across rows, so a single row with a visible Go link keeps the
                // column visible for the whole grid.
                grd_Files.Columns[8].Visible |= lnkGo.Visible;

                //Only Show the Meaning hover if there is a meaning and an external Source doc that supports Meanings and is Unmodified
                //Meanings hover will depend on whether as well and the doc being checked out
                if ((_hasExternalDocumentsWithMeanings &&
                      !string.IsNullOrWhiteSpace(docDTOWrapper.ExtSource) &&
                      (docDTOWrapper.ExtSource == _loginContext.SubjectExtSourceDTO.ExtSource &&
                       !docDTOWrapper.Dto.ReferenceOnly) &&
                      isCheckInAvailable &&
                      (reviewDto.Status == "C" ||
                       (reviewDto.Status == "T" &&
                        (_bsMgr.GetAuditTrailObjectMode(_loginContext, docDTOWrapper.ExtSource) ==
                         AuditTrailObjectMode.CHECKINREVIEWEDDOCUMENT)) && bolCheckedOut)))
                {
                    // The meaning list is offered only when all of these hold: the document comes
                    // from the user's own source, it is not reference-only, and check-in is
                    // available. In addition, the status must be "C", or the status must be "T"
                    // with audit mode CHECKINREVIEWEDDOCUMENT and the row checked out.
                    var meanings = _bsMgr.ListMeanings(_loginContext, docDTOWrapper.ExtSource, true);
                    var meanList = new List<string>();
                    //Can have meanings and no meanings loaded  (which can happen if called API w/o list of meaning
                    if (meanings != null && meanings.Length > 0)
                    {
                        //Find current meaning (if set then select it)
                        var participantDTO = _bsMgr.GetParticipant(_loginContext, _reviewId,
                                                                               _loginContext.SubjectId,
                                                                               false);
                        // The current choice is this participant's ParticipantMeaning setting for
                        // this document. Only the first entry's StringParam1 is matched, by exact
                        // ordinal comparison, and an unmatched or missing value selects the first
                        // meaning.
                        var setting = new SettingsDTO { RefObjectId = participantDTO.ObjectId, RefObjectType = "Participant", EntryName = "ParticipantMeaning", IntParam1 = Int32.Parse(docDTOWrapper.ObjectId) };
                        var currentMeanings = _bsMgr.ListSettings(_loginContext, setting, 0, 1);
                        meanList.AddRange(meanings);
                        if (currentMeanings == null || currentMeanings.Length == 0)
                        {
                            //Default to first and move on.
                            cboMean.SelectedIndex = 0;
                        }
                        else
                        {
                            int found =
                                meanList.FindIndex(
                                    t => string.CompareOrdinal(t, currentMeanings[0].StringParam1) == 0);
                            if (found == -1)
                            {
                                found = 0;
                            }
                            cboMean.SelectedIndex = found;
                        }
                        cboMean.DataSource = meanList;
                        cboMean.DataBind();
                        cboMean.Visible = true;

                        // Column 7 is shown as soon as any row has a meaning list. For "T"
                        // reviews, the action dropdown's onchange calls
                        // meaningEnableOnCheckInModeIdAsNewRevision and the Go link gets the
                        // reviewed-document tooltip.
                        grd_Files.Columns[7].Visible = true;
                        if (reviewDto.Status.Equals("T"))
                        {
                            //If Review is complete the document can be checked in so clear the style not to present the user with
//a disabled drop down list
                            cboActions.Attributes["onchange"] = "meaningEnableOnCheckInModeIdAsNewRevision(this)";
                            lnkGo.ToolTip = Resources.Closeout.lnk_Go_CustomToolTipForCheckInReviewedDocument;
                        }
                    }

                }
                // The dropdown is rebuilt from the source's check-in actions. Mode 7 keeps its
                // description, and mode 6 is labelled by whether reconcile download applies. Every
                // other mode keeps its description only for a document from the user's own source;
                // otherwise it shows the resource text with value "-99", which CheckinResults
                // skips.
                if (bolCheckedOut)
                {
                    // We need to both populate and set up the DropDownList    
                    DataTable dtActions = new DataTable();
                    dtActions.Columns.Add(new DataColumn("ActionDescription", typeof(string)));
                    dtActions.Columns.Add(new DataColumn("ActionValue", typeof(string)));
                    for (int i = 0; i < checkinActions.Length; i++)
                    {
                        DataRow dataRow = dtActions.NewRow();
                        bool isOwnDocument = _loginContext.SubjectExtSourceDTO.ExtSource == docDTOWrapper.ExtSource;
                        dataRow[0] = checkinActions[i].Description;
                        var value = checkinActions[i].CheckinMode.ToString();

                        if (checkinActions[i].CheckinMode == 7)
                        {
                            dataRow[0] = checkinActions[i].Description;
                        }
                        else if (checkinActions[i].CheckinMode != 6)
                        {
                            dataRow[0] = isOwnDocument ? checkinActions[i].Description : Resources.Closeout.CustomResource14;
                            if (!isOwnDocument)
                            {
                                value = "-99";
                            }
                        }
                        else // ViewDownloadCopyNoCheckout
                        {
                            dataRow[0] = bolShowDownloadDetails ? Resources.Closeout.CustomResource10 : Resources.Closeout.CustomResource11;
                        }

                        // An action with an extra-info popup carries "mode:popup" as its value,
                        // with the popup HTML-encoded. For mode 3 with a popup this gives "3:"
                        // followed by the encoded text, which CheckinResults cannot parse as a
                        // number.
                        if (checkinActions[i].ExtraInfoPopup != null && checkinActions[i].ExtraInfoPopup.Trim().Length > 0)
                        {
                            value = value + ":" + HttpUtility.HtmlEncode(checkinActions[i].ExtraInfoPopup);
                        }

                        dataRow[1] = value;                                     

                        // Mode 6 rows are dropped on supported tablets and whenever reconcile
                        // download does not apply. All other modes are always added.
                        if (_appMgr.IsUserOnSupportedTabletDevice() && checkinActions[i].CheckinMode == 6)
                        {
                            // Download copies are not offered on tablet devices
                        }
                        else if (checkinActions[i].CheckinMode != 6 || bolShowDownloadDetails)
                        {
                            dtActions.Rows.Add(dataRow);
                        }
                    }

                    ICollection dataSource = new DataView(dtActions);
                    cboActions.DataSource = dataSource;
                    cboActions.DataTextField = "ActionDescription";
                    cboActions.DataValueField = "ActionValue";
                    cboActions.DataBind();
                    // Documents whose connector is named Sharepoint2013, compared
                    // case-insensitively, use a SharePoint-specific script with an external
                    // check-in URL. All others use DoCheckinAction, which receives the meaning
                    // dropdown id only when that list is visible.
                    if (string.Compare(_bsMgr.GetSystemConnectorDTO(docDTOWrapper.ExtSource).ConnectorName, "Sharepoint2013", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                    {
                        lnkGo.Attributes["onclick"] = "return DoCheckinAction(" + Utils.QuoteForJavascript(cboActions.ClientID) + "," + Utils.QuoteForJavascript(cboMean.Visible ? cboMean.ClientID : "") + "," + docDTOWrapper.ObjectId + "," + Utils.QuoteForJavascript(fileFormatDto.OtherDownloadBlankTarget) + "," + Utils.QuoteForJavascript(_showLinks) + ");";
                    }
                    else
                    {
                        string externalUrl = _bsMgr.GetExternalCheckinUrl(_loginContext, _loginContext.SubjectExtSourceDTO.ExtSource);
                        lnkGo.Attributes["onclick"] = "return DoCheckinActionForSharePoint(" + Utils.QuoteForJavascript(cboActions.ClientID) + "," + Utils.QuoteForJavascript(docDTOWrapper.ObjectId) + ",'" + Utils.QuoteForJavascript(docDTOWrapper.ExtRef) + "','" + Utils.QuoteForJavascript(externalUrl) + "'," + Utils.QuoteForJavascript(fileFormatDto.OtherDownloadBlankTarget) + "," + Utils.QuoteForJavascript(_showLinks) + ");";
                    }

                    // After a postback the grid is rebound, so the row whose dropdown id matches
                    // hid_dropdownid gets its posted mode selected again.
                    if (IsPostBack)
                    {
                        if (!string.IsNullOrEmpty(hid_dropdownid.Value))
                        {
                            // and set the selected value here
                            if (cboActions.ClientID == hid_dropdownid.Value) //We need to set this here because of bolCheckOut and Post BackEvents
                            {
                                cboActions.SelectedValue = hid_checkinMode.Value;
                            }
                        }
                    }
                }
                else
                {
                    // For rows that are not checked out, either the details download or the
                    // display link is wired, followed by the three file-type links. Each Setup
                    // method ignores hidden links.
                    if (bolShowDownloadDetails)
                    {
                        SetupShowDownloadDetails(docDTOWrapper, fileFormatDto, lnkDownload);
                    }
                    else
                    {
                        lnkDisplay.Attributes["onclick"] = "SelectionWarningForDisplay(" + docDTOWrapper.ObjectId + "," + Utils.QuoteForJavascript(_showLinks) + "); return false;";
                    }
                    SetupShowDownloadByFileType(docDTOWrapper, lnkDownloadOriginal, "orig");
                    SetupShowDownloadByFileType(docDTOWrapper, lnkDownloadLatest, "new");
                    SetupShowDownloadByFileType(docDTOWrapper, lnkDownloadComparison, "compare");
                }
                // Rows whose document type is "FB" show FDBK in cell 2, replacing that cell's
                // text.
                if (docDTOWrapper.Dto.DocumentType == "FB")
                {
                    e.Item.Cells[2].Text = "FDBK";
                }
                
            }
        }

        /// <summary>
        /// Only Word formats are checked. Download is refused when the user's participant role, or
        /// any extended edit role for this document, has review zone role "hidden", compared in
        /// lower case. Each refusal also clears _allowAllDocDownload for the rest of the request,
        /// and non-Word formats or a null Dto always pass.
        /// </summary>
        protected bool allowDocumentDownload(DocumentDTOWrapper doc)
        {
            bool returnValue = true;
            if (doc.Dto != null && (doc.Dto.FormatName == "MSWord" || doc.Dto.FormatName == "MSWordDocx" || doc.Dto.FormatName == "MSWordRtf" || doc.Dto.FormatName == "MSWordDocm" || doc.Dto.FormatName == "MSWordDot" || doc.Dto.FormatName == "MSWordDotm" || doc.Dto.FormatName == "MSWordDotx"))
            {
                //Check if the user has remove all permission over this document and participants rolse also
                ListExtendedEditRoleDTO searchDTO = new ListExtendedEditRoleDTO();
                searchDTO.ReviewId = _reviewId;
                searchDTO.SubjectId = _loginContext.SubjectId;
                searchDTO.DocumentId = doc.Dto.ObjectId;

                //Check participant role
                var participant = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);
                // The participant role is checked first. Extended roles are read only when that
                // role is not hidden, and the first hidden one ends the loop.
                if (participant != null && participant.ReviewZoneRole != null && participant.ReviewZoneRole.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "hidden")
                {
                    returnValue = false;
                }
                else
                {
                    //Check for extended roles that might override the participant roles
                    var edRoles = _bsMgr.ListExtendedEditRoles(_loginContext, searchDTO);

                    foreach (var edRole in edRoles)
                    {
                        if (edRole.ReviewZoneRole != null && edRole.ReviewZoneRole.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "hidden")
                        {
                            returnValue = false;
                            break;
                        }
                    }
                }
            }
            if (returnValue == false)
            {
                _allowAllDocDownload = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Checks in every actionable row. The success label is set when CheckinResults reports
        /// success, but DisplayErrorMessages hides it again if any result carries an exception,
        /// including the already-checked-out ones that do not count as failures.
        /// </summary>
        protected void lnk_GoAll_Click(object sender, EventArgs e)
        {
            List<CheckinResult> resultsList;

            bool checkinsSuccessful = CheckinResults(out resultsList);

            if (checkinsSuccessful)
            {
                lbl_SuccessLabel.Text = Resources.Closeout.CustomResource15;
                lbl_SuccessLabel.Visible = true;
            }

            // Some errors we want to show to the user, the problems are to do with the users actions 
            // and we don't want to hide the fact that they have caused the problems
            DisplayErrorMessages(resultsList);

            GetReviewDetails();
        }

        /// <summary>
        /// Builds one line per result that carries an exception: the action, resource text, title
        /// and user message, each line ending with "&lt;br&gt;". Results without exceptions add
        /// nothing, and with no errors at all the labels are left as they are.
        /// </summary>
        private void DisplayErrorMessages(List<CheckinResult> results)
        {
            var errorMessages = new StringBuilder();
            foreach (var result in results)
            {
                if (result.actionException == null)
                    continue;
                errorMessages.Append(result.requiredAction).Append(Resources.Closeout.CustomResource16).Append(result.docTitle).Append(Resources.Closeout.CustomResource2).Append(result.actionException.UserMessage).Append("'").Append("<br>");
            }

            if (errorMessages.ToString() == string.Empty)
                return;

            lbl_ErrorLabel.Visible = true;
            lbl_ErrorLabel.Text = errorMessages.ToString();
            lbl_SuccessLabel.Visible = false;
        }

        /// <summary>
        /// Walks the grid rows in order and checks in each row whose action dropdown is visible,
        /// adding a result per row acted on. Returns false when any row failed with an error that
        /// counts, and stops at the first such failure unless continue-after-error is checked.
        /// </summary>
        private bool CheckinResults(out List<CheckinResult> results)
        {
            results = new List<CheckinResult>();

            // The mode-to-description map is built from the actions of the user's own source. Each
            // result's requiredAction is looked up in this map.
            var checkinOptions = _bsMgr.GetCheckinActions(_loginContext, _loginContext.SubjectExtSourceDTO.ExtSource);

            var checkinActions = checkinOptions != null ? checkinOptions.ToDictionary(opt => opt.CheckinMode, opt => opt.Description) : null;

            bool checkinsSuccess = true;

            foreach (DataGridItem item in grd_Files.Items)
            {
                var action = (DropDownList)item.FindControl("cbo_ActionList");
                var docIdField = (HiddenField)item.FindControl("hid_docid");
                if (!action.Visible)
                    continue;

                var documentId = int.Parse(docIdField.Value);
                log.Debug("Checking in document " + documentId);
                var document = _bsMgr.GetDocument(_loginContext, documentId);

                // If the source returns no actions, one error is recorded for the first actionable
                // row and the loop ends.
                if (checkinActions == null)
                {
                    var error = new CheckinResult
                        {
                            docid = documentId, docTitle = document.Title,
                            actionException = new TaraUserException(
                                TaraUserExceptionCode.ArgumentValueNotSpecified,
                                Resources.Closeout.CustomResource14, Resources.Closeout.CustomResource14)
                        };
                    results.Add(error);
                    checkinsSuccess = false;
                    break;
                }

                int actionResult;
                // A value that is not a plain integer, such as one carrying a popup suffix, is
                // reported with the version-label message, and the loop moves on to the next row.
                if (!int.TryParse(action.SelectedValue, out actionResult))
                {
                    var error = new CheckinResult
                    {
                        docid = documentId,
                        docTitle = document.Title,
                        actionException = new TaraUserException(
                            TaraUserExceptionCode.ApiNullArgument, Resources.Closeout.CheckInVersionLabelRequired,
                            Resources.Closeout.CheckInVersionLabelRequired),
                        requiredAction = action.SelectedItem.Text
                    };
                    results.Add(error);
                    checkinsSuccess = false;
                    continue;
                }
                // Turn off extra option flag
                if ((actionResult & 32) != 0)
                {
                    // Clearing bit 32 turns, for example, 35 into 3 before the check against
                    // ACTIVEDOCUMENTACTIONS. Modes outside 0 to 4, such as -99, are logged and
                    // skipped without adding a result.
                    actionResult &= ~32;
                }

                // This is needed until we can find how an invalid mode could get into
                // the combo list
                if (!ACTIVEDOCUMENTACTIONS.Contains(actionResult))
                {
                    log.Debug("Invalid action " + actionResult + " set for docid " + documentId);
                    // Do nothing..
                    continue;
                }

                actionResult = int.Parse(action.SelectedValue);

                // requiredAction takes the description registered for the selected mode in the map
                // built above.
                var result = new CheckinResult
                {
                    docid = documentId,
                    docTitle = document.Title,
                    requiredAction = checkinActions[actionResult]
                };

                try
                {
                    DoSelectedDocumentAction(document, actionResult);
                }
                catch (TaraUserException exception)
                {
                    log.Info("Failed to check in document with docid " + documentId, exception);
                    result.actionException = exception;
                    // The two already-checked-out exception codes are recorded in the result but
                    // do not count as a failure; any other user exception does. Exceptions of
                    // other types are not caught here.
                    if (exception.ExceptionCode != TaraUserExceptionCode.FileActionFailedAlreadyCheckedoutByCurrentUser && exception.ExceptionCode != TaraUserExceptionCode.FileActionFailedIfAlreadyCheckedout)
                    {
                        checkinsSuccess = false;
                    }
                }

                results.Add(result);

                if (!checkinsSuccess && !chk_ContinueAfterError.Checked)
                    break;
            }

            return checkinsSuccess;
        }

        /// <summary>
        /// Revisits the Go-all, complete, check-in-and-complete and reopen controls that
        /// GetReviewDetails set, based on the review's documents. Documents are listed according to
        /// the ReviewFailedDocument permission, and each flag is built with a non-short-circuit |,
        /// so every document is queried for check-out state and connector.
        /// </summary>
        protected void grd_Files_OnPreRender(object sender, EventArgs e)
        {
            var reviewFailedAllowed = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "ReviewFailedDocument");
            var documents = _bsMgr.ListDocuments(_loginContext, _reviewId, false, reviewFailedAllowed);
            var isCheckedOut = documents.Aggregate(false, (current, doc) => current | _bsMgr.IsDocumentCheckedOut(_loginContext, doc.ExtSource, doc.ExtRef));
            var containsExternalDocuments = documents.Aggregate(false, (current, doc) => current | !string.IsNullOrWhiteSpace(doc.ExtSource));
            var containsSharepointDocuments =
                documents.Aggregate(false, (current, doc) => current | string.Compare(_bsMgr.GetSystemConnectorDTO(doc.ExtSource).ConnectorName, "Sharepoint2013", true, System.Globalization.CultureInfo.InvariantCulture) == 0);

            var isCheckInAvailable = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "CheckInAvailable");

            var isCheckInWhenReviewOpen = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "CheckInWhenReviewOpen");

            // Turn off the display of the All button in the first place
            // and in certain circumstances reset the state of the other buttons
            // to what the regular closeout code in GetReviewDetails has decided
            // to set them to:

            div_GoAll.Visible = false;

            // If there's no external documents then we've got nothing to do here
            if (!containsExternalDocuments)
            {
                log.Debug(string.Format("Review {0} has no external documents so no syscon closeout rules applied", _reviewId));
            }
            else
            {
                var reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);

                // Subreviews and non-final phases keep the buttons GetReviewDetails chose, except
                // the Go-all area, which stays hidden.
                if (IsReviewIsSubReviewOrMultiPhaseReviewAndIsNotLastPhase(reviewDto.SubReviewParentId))
                {
                    log.Debug(string.Format("Review {0} is a subreview or review phase with a parent of {1} or {2} so syscon closeout is not allowed", _reviewId, reviewDto.SubReviewParentId, reviewDto.ParentReviewId));
                }
                else if (reviewDto.Status == "T")
                {
                    // If the review isn't checked out then these are all passthru and we have nothing to do
                    div_GoAll.Visible = false;
                    // For status "T", the complete and check-in-and-complete buttons are hidden,
                    // and so is the reopen row.
                    li_goallandcomplete.Visible = false;
                    li_CompleteButton.Visible = false;
                    if (containsExternalDocuments)
                    {
                        tr_ReOpen.Visible = false;
                    }
                    log.Debug(string.Format("Review {0} is complete so no syscon closeout rules applied", _reviewId));
                }
                else
                {
                    // For other statuses the regular complete controls are hidden. Go-all shows
                    // only when the review is completable, check-in while open is permitted, no
                    // document uses Sharepoint2013, check-in is available, and at least one
                    // document is checked out. When any of the first three conditions fails,
                    // check-in-and-complete shows only for status "C".
                    li_CompleteButton.Visible = false;
                    tr_Complete.Visible = false;

                    bool completable = reviewDto.Status.Equals("P") || reviewDto.Status.Equals(("O")) || reviewDto.Status.Equals("C");

                    if (completable && isCheckInWhenReviewOpen && !containsSharepointDocuments)
                    {
                        if (!isCheckInAvailable)
                        {
                            log.Debug(string.Format("Review {0} is complete so no syscon closeout rules applied", _reviewId));
                        }
                        else
                        {
                            //If there were no documents checked out then we don't show the checkin all button
                            div_GoAll.Visible = isCheckedOut;
                            // and work out whether to show the Complete Button:
                            li_CompleteButton.Visible = false;
                        }
                    }
                    else
                        li_goallandcomplete.Visible = reviewDto.Status == "C";
                }
            }
        }

        /// <summary>
        /// False when the checkbox is absent or unchecked.
        /// </summary>
        private bool AllMeaningsTheSame => chk_AllMeaningsSame != null && chk_AllMeaningsSame.Checked;

        /// <summary>
        /// True for any subreview, meaning a non-zero parent, or for a multi-phase review that is
        /// not its last phase. &amp;&amp; binds tighter than ||, so a subreview returns true
        /// whatever its phase. For SubReviewParentId 0 with phases [10, 11], the result is true for
        /// 10 and false for 11.
        /// </summary>
        private bool IsReviewIsSubReviewOrMultiPhaseReviewAndIsNotLastPhase(int subReviewParentId)
        {
            return subReviewParentId != 0 || _isMultiPhase && !_isLastPhase;
        }

        /// <summary>
        /// Checks in every actionable row and then completes the review. With meaning documents,
        /// validation comes first: each row's meaning list must not show the not-set placeholder.
        /// When all meanings are the same, rows after the first are disabled and only the first row
        /// is checked. The first failing row stops the method with an error.
        /// </summary>
        protected void lnk_goallandcomplete_OnClick(object sender, EventArgs e)
        {

            if (_hasExternalDocumentsWithMeanings)
            {
                for (int i = 0; i < grd_Files.Items.Count; i++)
                {
                    var cboMeaning = (DropDownList)grd_Files.Items[i].FindControl("cdo_Meaning");
                    if (cboMeaning?.SelectedItem == null)
                        continue;
                    if (AllMeaningsTheSame && i != 0)
                    {
                        cboMeaning.Attributes.Add("disabled", "disabled");
                    }
                    if (!string.Equals(cboMeaning.SelectedItem.Text, Meaningnotset, StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }
                    if (AllMeaningsTheSame && i != 0)
                    {
                        continue;
                    }
                    lbl_ErrorLabel.Visible = true;
                    lbl_ErrorLabel.Text = Resources.Closeout.CustomResource18;
                    return;
                }
            }

            lbl_ErrorLabel.Visible = false;

            // The grid rows are copied before check-in so that UpdateDocumentMeanings receives the
            // rows with their chosen meanings.
            var controls = new Control[grd_Files.Items.Count];
            grd_Files.Items.CopyTo(controls, 0);

            var checkinsSuccess = CheckinResults(out var resultsList);
            // Completion happens only when every counting check-in succeeded: meanings are stored
            // for reviews that are not subreviews, status "T" is set, and the success label shows.
            // Errors are still displayed and the page is refreshed either way.
            if (checkinsSuccess)
            {
                var reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
                if (_hasExternalDocumentsWithMeanings && reviewDTO.SubReviewParentId == 0)
                {
                    SystemConnectorCommonUI.UpdateDocumentMeanings(_bsMgr, _loginContext, controls, _reviewId,
                        AllMeaningsTheSame);
                }
                UpdateReviewStatus("T");
                lbl_SuccessLabel.Text = Resources.Closeout.CustomResource15;
                lbl_SuccessLabel.Visible = true;
            }
            DisplayErrorMessages(resultsList);
            GetReviewDetails();
        }
    }
}
