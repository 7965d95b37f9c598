/*
 * Builds the details page for one review or template, chosen by the reviewid query value, and
 * handles the postback actions its links trigger. On the first request, PageLoadEvent reads the
 * query flags and the user's admin and monitor rights. GetReviewDetails then loads the review, its
 * documents, participants and comment statistics, and resolves the user's participant record. It
 * may switch the login to the review's workgroup, and it sets the visibility and target URL of
 * each panel, link and button. Postbacks skip that step, keep control state through view state,
 * and restore only the sub-review default workgroup id from ViewState. Click handlers call _bsMgr
 * to start, clone, delete, restore, purge or create a sub-review, then redirect or show a warning.
 * During PreRender, user-type runtime permissions hide further links, and for multiphase reviews
 * the phases grid is filled row by row through its ItemDataBound handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;

using log4net;

using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;

using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.LicenseFiles;

namespace Selnomex.Tara.TaraWeb.Main
{
	/// <summary>
	/// Code-behind for the review details page; every business call goes through _bsMgr with the
	/// current _loginContext, and most work is deciding control visibility.
	/// </summary>
	public class ManageReview : TaraPage
	{
		/// <summary>
		/// User controls for the participant table and the document table; GetReviewDetails fills
		/// them with BindData and HideReviewDetails hides both.
		/// </summary>
		protected CommonControls.ParticipantSummaryCtrl ctl_ParticipantSummary;
		protected CommonControls.DocumentSummaryCtrl ctl_DocumentSummary;

        /// <summary>
        /// Set from the printable query value; it forces _readonly and turns on the report
        /// stylesheet in PreRender, and the author's printable link points back here with
        /// printable=true.
        /// </summary>
        protected bool _printable;
		/// <summary>
		/// True in OEM mode, in printable mode or with readonly=true; it hides pnl_Buttons and the
		/// start, extend-deadline, show-email and edit-documents links.
		/// </summary>
		protected bool _readonly;
		/// <summary>
		/// Parsed from the query on every request, postbacks included, so each click handler
		/// depends on reviewid still being in the URL.
		/// </summary>
		protected int _reviewId;
		/// <summary>
		/// Set whenever this page switches the login's workgroup or purges the review.
		/// </summary>
		protected bool _reloadTop;
		/// <summary>
		/// "EDIT" when the user is treated as author, otherwise "READONLY"; passed as the mode
		/// argument of the web extension window URL.
		/// </summary>
		protected string _mode;
		/// <summary>
		/// Search and recycle-bin modes come from the query and are carried into the Back, Restore,
		/// Purge and Edit Review URLs so the user returns to the same list.
		/// </summary>
		protected bool _searchMode;
        protected bool _recycleBinMode;
        /// <summary>
        /// Rights flags computed in PageLoadEvent and computed again in GetReviewDetails after it
        /// switches to the review's workgroup.
        /// </summary>
        protected bool _monitorMode;
        protected bool _wgAdminMode;
		protected bool _sysAdminMode;
		protected bool _EnterAnyReview;
		/// <summary>
		/// Set when a workgroup switch, restore or sub-review creation fails with a
		/// TaraUserException; PageLoadEvent then calls HideReviewDetails so only the warning is
		/// left.
		/// </summary>
		protected bool _hideReviewDetails;
        /// <summary>
        /// Whether the user belongs to the current workgroup; together with _sysAdminMode it
        /// decides when an admin gets a Viewer participant and loses author mode.
        /// </summary>
        protected bool _isInWorkgroup;
        protected bool _isTabletModeAllowed;
        /// <summary>
        /// Workgroup for a new sub-review, chosen in GetReviewDetails and kept in ViewState under
        /// subReviewDefaultWorkgroupId so lnk_CreateSubReview_Click can read it on postback; 0 when
        /// none was chosen.
        /// </summary>
        protected int _subReviewDefaultWorkgroupId;

        /// <summary>
        /// Web extension control set for the review's workgroup; when null, the custom metrics
        /// button stays hidden.
        /// </summary>
        protected TaraWebExtensionEntryDTO _TaraWebExtDTO = null;

        /// <summary>
        /// Location key used to look up that control set, also sent to the extension window as
        /// controlsetLocationName.
        /// </summary>
        protected const string CONTROL_SET_LOCATION_NAME = "controlPanelNewWindow";

        /// <summary>
        /// Controls declared in the page markup; ASP.NET binds each field to the markup control
        /// with the same ID.
        /// </summary>
        protected HtmlGenericControl css_ReportStylesheet;
		protected HtmlForm Form1;
		protected Label lbl_TitlePrefix;
		protected Literal lbl_Title2;
		protected Label lbl_Warning;
		protected HtmlGenericControl div_ReviewDetails;
		protected Literal lbl_Title;
		protected Label Label1;
		protected Literal lbl_ReviewId;
		protected HtmlTableRow tr_Description;
		protected Label Label3;
		protected Literal lbl_Description;
		protected HtmlTableRow tr_ReviewStatus;
		protected Label Label4;
		protected Literal lbl_Status;
		protected LinkButton lnk_StartReview;
		protected LinkButton lnk_ExtendDeadline;
		protected HtmlTableRow tr_StartDate;
		protected Label Label5;
		protected Literal lit_StartDate;
		protected HtmlTableRow tr_ReviewTime;
		protected Label Label6;
		protected Literal lit_ReviewTime;
		protected Label Label7;
		protected HtmlTableRow tr_Linking;
		protected Label Label8;
		protected Literal lit_LinkedDocs;
		protected Literal lit_LinkedReviews;
		protected Literal lit_LinkedReviewName;
		protected HtmlGenericControl pnl_AuthorOnly;
		protected HtmlTableRow tr_EmailStatus;
		protected Label Label9;
		protected Label lbl_EmailStatus;
		protected HyperLink lnk_ShowEmail;
		protected HtmlTableRow tr_DocStatus;
        protected Label Label10;
        protected Label lbl_DocStatus;
        protected HyperLink lnk_EditDocs;
		protected HtmlGenericControl pnl_ReviewerOnly;
		protected Label Label11;
        protected Literal lit_Instructions;
        protected Panel pnl_PhaseSummary;
		protected Label Label12;
		protected DataGrid grd_Phases;

		protected Panel pnl_Buttons;
		protected Panel pnl_AuthorLinks;
		protected HyperLink lnk_Printable;
		protected HyperLink lnk_ShowUrls;
		protected HyperLink lnk_EmailStatus;
		protected HyperLink lnk_EditReview;
		protected LinkButton lnk_DeleteReview;
		protected LinkButton lnk_CreateSubReview;
        protected LinkButton lnk_CloneAsReview;
		protected Panel pnl_ReviewerLinks;
		protected HyperLink lnk_Status;
		protected HyperLink lnk_Download;
		protected HyperLink lnk_Notify;
        protected HyperLink lnk_ViewEditHistory;
		protected HyperLink lnk_Delegate;
		protected HyperLink lnk_DelegatorAddParticipants;
		protected HyperLink lnk_CopyEmail;
        protected HyperLink lnk_ImportAnnotation;

		protected HtmlGenericControl ul_Buttons;
        protected HtmlGenericControl plc_ViewReport;
		protected HyperLink lnk_ViewReport;
        protected LinkButton lnk_DownloadExcelReport;
        protected LinkButton lnk_DownloadWordReport;

		protected HtmlGenericControl plc_EnterButton;
		protected HyperLink lnk_EnterReview;
		protected HtmlGenericControl plc_EnterTemplateButton;
		protected HyperLink lnk_EnterTemplate;
		protected HtmlGenericControl plc_CloseoutButton;
		protected HyperLink lnk_Closeout;
        protected HtmlGenericControl plc_CustomMetrics;
        protected HyperLink hplCustomControlLink;
		protected HtmlGenericControl plc_BackButton;
		protected HyperLink lnk_Back;
		protected HtmlGenericControl plc_DoneButton;
		protected LinkButton lnk_Done;
		protected HtmlGenericControl plc_Restore;
		protected LinkButton lnk_Restore;
		protected HtmlGenericControl plc_Purge;
		protected LinkButton lnk_Purge;

        protected bool _isTitleNotValid = true;

		/// <summary>
		/// Runs on every request: it reads the query flags, applies an optional workgroup change,
		/// evaluates the user's rights and then, on the first request only, builds the page.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			// reviewid must be present and numeric; int.Parse throws on a missing or non-numeric
			// value.
			_reviewId = int.Parse(Request["reviewid"]);
			_printable    =  Utils.ParseOptionalBool( Request["printable"], false);
			// OEM mode or printable mode makes the page read-only whatever the readonly query
			// value says.
			_readonly     = (_appMgr.IsOemMode || _printable) || Utils.ParseOptionalBool( Request["readonly"], false);
			_searchMode   =  Utils.ParseOptionalBool( Request["searchmode"], false);
            _recycleBinMode = Utils.ParseOptionalBool( Request["recyclebinmode"], false);
            _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

            // rwgid is optional; 0 or the workgroup already in effect means no switch. A failed
            // switch shows the user message and hides the details.
            int changeToWorkgroupId = Utils.ParseOptionalInt(Request["rwgid"], 0);
            if (changeToWorkgroupId != 0 && changeToWorkgroupId != _loginContext.WorkgroupId)
            {
                try
                {
                    _bsMgr.ChangeWorkgroup(_loginContext, changeToWorkgroupId);
                    _reloadTop = true;
                }
                catch (TaraUserException tux)
                {
                    lbl_Warning.Text = tux.UserMessage;
                    lbl_Warning.Visible = true;
                    _hideReviewDetails = true;
                }
            }

			// Evaluated after any rwgid switch, so these flags describe the workgroup now in
			// effect on the login.
			_sysAdminMode = _bsMgr.IsSysAdmin(_loginContext);
            _monitorMode = _bsMgr.IsWorkgroupMonitor(_loginContext);
            _wgAdminMode = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "WORKGROUPADMIN");
            _EnterAnyReview = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview");
			_isInWorkgroup = _bsMgr.SubjectInWorkgroup(_loginContext, _loginContext.SubjectDTO, _loginContext.WorkgroupId);

			// Passes the user's default comment selection to CommentSelector for the
			// ReconcileReportAsWord key in Session, on postbacks too.
			CommonControls.CommentSelector.MakeDefaultCommentSelection(Session, "ReconcileReportAsWord", string.Empty, true, CommonControls.CommentSelector.GetDefaultCommentSelection(_bsMgr, _loginContext));

			if (IsPostBack)
			{
                // Only this value is restored on postback; the ?? turns a missing ViewState entry
                // into 0 before the unboxing cast.
                _subReviewDefaultWorkgroupId = (int)(ViewState["subReviewDefaultWorkgroupId"] ?? 0);
            }
			else
			{
				// Control visibility and text are set once here; on postbacks they come back from
				// view state unless a handler calls GetReviewDetails again.
				GetReviewDetails();
			}

			if(_hideReviewDetails)
			{
				HideReviewDetails();
			}
		}

		/// <summary>
		/// Clones the review as a plain review with participants but without comments and with its
		/// status reset, then opens the new copy in the NewReview wizard.
		/// </summary>
		protected void lnk_CloneAsReview_Click(object sender, EventArgs e)
		{
			var dto = new CloneReviewParamsDTO
			{
				ReviewId = _reviewId,
				IncludeParticipant = true,
				IncludeComment = false,
				IsResetReviewStatus = true,
				CloneReviewType = CloneReviewType.OriginalCopy,
				ReviewType = "Review"
			};
			try
			{
				CloneResult<int, IReadOnlyList<string>> cloneResult = _bsMgr.CloneReview(_loginContext, dto);
				// The null-conditional Any compared with true treats a null list like an empty
				// one, so both lead to a direct redirect.
				if (cloneResult.UnclonedItems?.Any() == true)
				{
					// Participants that the license count left out are listed comma-separated, for
					// example "user1, user2", and quoted for a JavaScript string literal.
					string unclonedParticipants = string.Join(", ", cloneResult.UnclonedItems);
					string exceedLicenseCountMessage = Selnomex.Tara.Common.Utils.QuoteForJavascript(
							string.Format(Resources.ManageReview.ExceedLicenseCountUnclonedParticipantsMessage, unclonedParticipants));
					// Doubled braces are literal braces in string.Format; the dialog's callback
					// navigates to the clone after the user dismisses the message.
					string cloneReviewScript =
                        string.Format(
                            "if (PRModalDialog != null) {{ PRModalDialog.ShowInformationDialog('{0}', function () {{ window.location='NewReview.aspx?reviewid={1}&templateAllowedForExistingReview=true&action=newreview&isClone=true'}}); }} ",
							exceedLicenseCountMessage,
							cloneResult.Result
						);
					// The message is shown client-side because the page must render first; the
					// redirect to the clone happens in the browser.
					Page.ClientScript.RegisterClientScriptBlock(GetType(), "CloneReview", cloneReviewScript, true);
				}
				else
				{
					// With nothing left out, the server redirects straight to the wizard for the
					// new review id.
					Response.Redirect($"NewReview.aspx?reviewid={cloneResult.Result}&templateAllowedForExistingReview=true&action=newreview&isClone=true");
				}
			}
			catch (TaraUserException tux)
			{
				lbl_Warning.Text = tux.UserMessage;
				lbl_Warning.Visible = true;
			}
		}

		protected void lnk_CloneAsTemplate_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Deletes the review, applies the login's current workgroup again, then leaves for the
		/// integration return page in the new wizard or the inbox with a reload flag.
		/// </summary>
		protected void lnk_DeleteReview_Click(object sender, System.EventArgs e)
		{
			_bsMgr.DeleteReview(_loginContext, _reviewId);
            _bsMgr.ChangeWorkgroup(_loginContext, _loginContext.WorkgroupId);
            Response.Redirect(IsNewWizard() ? "ReturnToIntegration.aspx" : "Inbox.aspx?reload=true");
		}

		/// <summary>
		/// Starts the review; a TaraUserException becomes a warning instead of an error page.
		/// </summary>
		protected void lnk_StartReview_Click(object sender, System.EventArgs e)
		{
			try
			{
                WebUtils.StartReview(_bsMgr, _loginContext, _reviewId);
            }
			catch(TaraUserException tux)
			{
				lbl_Warning.Text = tux.UserMessage;
				lbl_Warning.Visible = true;
			}

			// Runs whether or not the start succeeded, because postbacks skip GetReviewDetails in
			// PageLoadEvent and the status row and buttons would otherwise keep their old state.
			GetReviewDetails();
		}

		/// <summary>
		/// Hands control back to the offline client; its container plc_DoneButton is shown only in
		/// offline mode.
		/// </summary>
		public void lnk_Done_Click(object sender, System.EventArgs e)
		{
            WebUtils.ReturnToOfflineClient(_appMgr, Context);
        }

        /// <summary>
        /// Sends the author to the wizard in edit mode with extenddeadline=true.
        /// </summary>
        protected void lnk_ExtendDeadline_Click(object sender, EventArgs e)
        {
            Response.Redirect($"NewReview.aspx?reviewid={_reviewId}&mode=edit&extenddeadline=true");
        }

        /// <summary>
        /// Restores a deleted review and reloads this page with a fresh GET, so GetReviewDetails
        /// rebuilds the controls for the restored state.
        /// </summary>
        public void lnk_Restore_Click(object sender, System.EventArgs e)
        {
            try
            {
                _bsMgr.RestoreReview(_loginContext, _reviewId);
                // Search and recycle-bin modes are passed on so the back link still leads to the
                // list the user came from.
                Response.Redirect($"ManageReview.aspx?searchmode={_searchMode}&recyclebinmode={_recycleBinMode}&reviewid={_reviewId}");
            }
            catch (TaraUserException tux)
            {
                lbl_Warning.Text = tux.UserMessage;
                lbl_Warning.Visible = true;
                _hideReviewDetails = true;
            }
        }

        /// <summary>
        /// Calls the same DeleteReview as lnk_DeleteReview_Click; this path is for reviews already
        /// in the recycle bin and returns to the inbox with the search and recycle-bin modes kept.
        /// </summary>
        public void lnk_Purge_Click(object sender, System.EventArgs e)
        {
            _bsMgr.DeleteReview(_loginContext, _reviewId);

            _bsMgr.ChangeWorkgroup(_loginContext, _loginContext.WorkgroupId);

            _reloadTop = true;
            if (IsNewWizard())
            {
                Response.Redirect("ReturnToIntegration.aspx");
            }
            else
            {
                Response.Redirect("Inbox.aspx?searchmode=" + _searchMode.ToString() + "&recyclebinmode=" + _recycleBinMode.ToString() + "&reload=true");
            }
        }

        /// <summary>
        /// Creates a sub-review in the workgroup chosen earlier by GetReviewDetails and opens it in
        /// the sub-review wizard.
        /// </summary>
        protected void lnk_CreateSubReview_Click(object sender, EventArgs e)
		{
			try
			{
                // The banner must reload when the sub-review's workgroup differs from the one in
                // effect, for example current 5 and default 7 gives reloadBanner=True.
                bool shouldReloadBanner = _loginContext.WorkgroupId != _subReviewDefaultWorkgroupId;
                // SaveSubReview runs while the URL is built; only its TaraUserException is caught
                // below.
                Response.Redirect($"NewReview.aspx?reviewid={_bsMgr.SaveSubReview(_loginContext, _reviewId, _subReviewDefaultWorkgroupId)}&mode={WizardMode.Mode.SUBREVIEWWIZARD}&reloadBanner={shouldReloadBanner}");
			}
			catch(TaraUserException tux)
			{
				lbl_Warning.Text = tux.UserMessage;
				lbl_Warning.Visible = true;
				_hideReviewDetails = true;
			}
		}

        /// <summary>
        /// Streams the reconcile report as an .xlsx download in place of the page.
        /// </summary>
        protected void lnk_DownloadExcelReport_Click(object sender, EventArgs e)
        {
            // Clears any buffered page output and headers so only the workbook bytes reach the
            // browser.
            Response.ClearContent();
            Response.ClearHeaders();

            // The file name comes from the review title that GetReviewDetails stored in lbl_Title,
            // URL-path-encoded.
            string fileName = Server.UrlPathEncode(lbl_Title.Text);
			// The lifted comparison is false for null. A 150-character encoded title with review
			// id 42 becomes its first 100 characters followed by "_42".
			if (fileName?.Length > 100)
			{
				fileName = $"{fileName.Substring(0, 100)}_{_reviewId}";
			}

			// FileNameManager turns the name into the final download name, using "report" as a
			// second argument.
			fileName = AppManager.FileNameManager.GetDownloadDocumentFileName(fileName, "report");

            // ContentDisposition formats the header value, for example attachment-style text with
            // filename set to the name plus ".xlsx".
            Response.AddHeader("Content-Disposition", new System.Net.Mime.ContentDisposition { FileName = fileName + ".xlsx" }.ToString());
            Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

            // The service writes the workbook directly into the response stream.
            _bsMgr.GetReconReportAsExcel(_loginContext, _reviewId, Response.OutputStream);

            // Ends the response so no page markup is appended after the workbook.
            Response.End();
        }

        /// <summary>
        /// Runs after the click handlers, so it sees the final control state on postbacks as well
        /// as on first requests.
        /// </summary>
        private void ManageReview_PreRender(object sender, EventArgs e)
        {
            // The printable stylesheet is emitted only in printable mode.
            css_ReportStylesheet.Visible = _printable;

            if (_bsMgr.IsInOfflineMode())
            {
                ul_Buttons.Style["text-align"] = "left";
            }

            // Lets WebUtils adjust the phases grid footer; the second argument is passed as null.
            WebUtils.ProcessFooter(grd_Phases, null);

            // Called last so user-type permissions can still hide links that GetReviewDetails made
            // visible.
            ProcessUserTypePermissions();
        }

        /// <summary>
        /// Applies the runtime permissions of the user's type: each missing permission hides its
        /// link, whatever GetReviewDetails decided.
        /// </summary>
        private void ProcessUserTypePermissions()
        {
            if (!_loginContext.UserTypeRuntimePermission.CP_SIMPLE_DELEGATE)
                lnk_Delegate.Visible = false;

            if (!_loginContext.UserTypeRuntimePermission.CP_NOTIFY)
                lnk_Notify.Visible = false;

            if (!_loginContext.UserTypeRuntimePermission.CP_DOWNLOAD_COPY)
                lnk_Download.Visible = false;

            if (!_loginContext.UserTypeRuntimePermission.CP_SET_STATUS)
                lnk_Status.Visible = false;

            // Without GL_RECON_REPORT the view, Excel and Word report links are all hidden.
            if (!_loginContext.UserTypeRuntimePermission.GL_RECON_REPORT)
            {
                lnk_ViewReport.Visible = false;
                lnk_DownloadExcelReport.Visible = false;
                lnk_DownloadWordReport.Visible = false;
            }

            // Fetches the review again on each PreRender, postbacks included, because only the id
            // is kept between requests.
            ReviewDTO selectedReviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
            // Set outright rather than only narrowed: the view link is on only for non-templates
            // with GL_RECON_REPORT, and plc_ViewReport still decides whether it renders at all.
            lnk_ViewReport.Visible = !selectedReviewDto.IsTemplate && _loginContext.UserTypeRuntimePermission.GL_RECON_REPORT;

            // An offline client is recognized by mode=OfflineReview in the query; it, offline mode
            // and supported tablet devices all get no file downloads.
            bool offlineClient = Request.QueryString["mode"] != null && Request.QueryString["mode"] == "OfflineReview";
            if (offlineClient || _bsMgr.IsInOfflineMode() || _appMgr.IsUserOnSupportedTabletDevice())
            {
                lnk_DownloadExcelReport.Visible = false;
                lnk_DownloadWordReport.Visible = false;
            }
        }

        /// <summary>
        /// Fills one row of the phases grid for a multiphase review, setting the Manage, Enter and
        /// Close-out links of that phase and turning on their columns.
        /// </summary>
        private void grd_Phases_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer rows have no phase behind them.
            if (e.Item.ItemType == ListItemType.Header || e.Item.ItemType == ListItemType.Footer)
            {
                return;
            }

            // Rows are bound to ReviewDTOWrapper objects from MakeWrapperDataSource; wr.Dto is the
            // phase review.
            var wr = (ReviewDTOWrapper) e.Item.DataItem;
            // The user's participant record in this phase, which may be null.
            var participantDto = _bsMgr.GetParticipant(_loginContext, wr.Dto.ObjectId, _loginContext.SubjectId, false);
            bool isParentDeleted = false;

            // A ParentReviewId of -1 means the phase has no parent to check.
            if (wr.Dto.ParentReviewId != -1)
            {
                ReviewDTO parentReviewDto = _bsMgr.GetReview(_loginContext, wr.Dto.ParentReviewId);
                isParentDeleted = (parentReviewDto.Deleted == 1);
            }

            // Cells 3, 4 and 5 hold the Manage, Enter and Close-out links; all of them are hidden
            // once the parent review is marked deleted.
            e.Item.Cells[3].FindControl("lnk_Manage").Visible = !isParentDeleted;           
            // With |=, a row can turn a column on but never off, so the column shows when any row
            // shows its link.
            grd_Phases.Columns[3].Visible |= !isParentDeleted;


            // Only phases with status P, O, C or T can be entered, and none under a deleted
            // parent.
            bool isEnterable = (wr.Dto.Status == "P" || wr.Dto.Status == "O" || wr.Dto.Status == "C" || wr.Dto.Status == "T") && !isParentDeleted;
            // SetupLnkEnter may return a newly built participant for admins and monitors, which is
            // then used in the author test below.
            participantDto = SetupLnkEnter((HyperLink)e.Item.Cells[4].FindControl("lnk_Enter"), isEnterable, wr, participantDto);

            // The DisableReviewEdit configuration is read for the page's review, not the phase,
            // and applies to every row alike.
            bool isDisableReviewEdit = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "DisableReviewEdit");
            // A null participant gives a null SubjectId, which never equals OwnerId, so such rows
            // count as non-author.
            bool isAuthor = participantDto?.SubjectId == wr.Dto.OwnerId;
            bool isOffline = _bsMgr.IsInOfflineMode();

            // Close-out needs an enterable phase, an author and online mode, and
            // GetCloseOutButtonVisibility also requires review editing to be enabled.
            bool showCloseOutBtn = (isEnterable && isAuthor && !isOffline);
            bool isCloseOutButtonVisible = GetCloseOutButtonVisibility(showCloseOutBtn, isDisableReviewEdit);
            e.Item.Cells[5].FindControl("lnk_Closeout").Visible = isCloseOutButtonVisible;
            grd_Phases.Columns[5].Visible |= isCloseOutButtonVisible;       
        }

        /// <summary>
        /// Sets visibility and target of one phase's Enter link and returns the participant used in
        /// the URL, which may be newly built for admins and monitors.
        /// </summary>
        private ParticipantDTO SetupLnkEnter(HyperLink lnkEnter, bool enterable, ReviewDTOWrapper wr, ParticipantDTO participant)
        {
            // Both the row's status test and the flow and service checks in CanEnterReview must
            // pass.
            lnkEnter.Visible = enterable && CanEnterReview(wr.Dto, participant);
            if(!lnkEnter.Visible)
            {
                return participant;
            }
            // The Enter column is turned on as soon as any row has a visible link.
            grd_Phases.Columns[4].Visible = true;

            // Admins and monitors without a participant record still get a participant object,
            // filled with the page's review (_reviewId) and the user's subject id.
            if (participant == null &&
                (_sysAdminMode || _monitorMode))
            {
                participant = new ParticipantDTO();
                participant.ReviewId = _reviewId;                
                participant.ReviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
                participant.SubjectId = _loginContext.SubjectId;
            }

            // A null participant adds nothing after participantid=, because string concatenation
            // treats null as empty.
            lnkEnter.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + wr.Dto.ObjectId + "&participantid=" + participant?.ObjectId;
			// The new wizard opens the review in a popup through default.aspx with
			// loaddocumentandquit; the href becomes "#" and the onclick carries the URL.
			if (IsNewWizard())
			{
                var navigateToUrl = "../Main/default.aspx?action=loaddocumentandquit&reviewid=" + wr.Dto.ObjectId + "&participantid=" + participant?.ObjectId;

                lnkEnter.NavigateUrl = "#";
				lnkEnter.Attributes["onclick"] = "openReviewAsPopUp('" + navigateToUrl + "')";
			}

			// Outside the external UI the link set above is final.
			if (!IsExternalUI())
			{
				return participant;
			}

			// The external UI replaces the href with the default.aspx loader and opens it in a new
			// window; any onclick set by the wizard branch stays in place.
			lnkEnter.NavigateUrl = "../Main/default.aspx?action=loaddocumentandquit&reviewid=" + wr.Dto.ObjectId + "&participantid=" + participant?.ObjectId;
			lnkEnter.Attributes.Add("Target", "_blank");
			return participant;
		}

        /// <summary>
        /// Word and Excel report links show only once the status is neither N nor S, and only if
        /// the review flow's reconcile report settings allow each one.
        /// </summary>
        private void ViewHideReconReportButtons(ReviewDTO reviewDto)
        {
            lnk_DownloadWordReport.Visible = reviewDto.Status != "N" && reviewDto.Status != "S" && AppManager.GetReviewFlow(reviewDto.ReviewFlow).ReconReport.ShowWordReconReportButton;
            lnk_DownloadExcelReport.Visible = reviewDto.Status != "N" && reviewDto.Status != "S" && AppManager.GetReviewFlow(reviewDto.ReviewFlow).ReconReport.ShowExcelReconReportButton;
        }

		/// <summary>
		/// Hides every details panel and action container while leaving the warning label and the
		/// back button in place.
		/// </summary>
		private void HideReviewDetails()
		{
			div_ReviewDetails.Visible = false;
			ctl_ParticipantSummary.Visible = false;
			pnl_PhaseSummary.Visible = false;
			ctl_DocumentSummary.Visible = false;
			pnl_AuthorLinks.Visible = false;
			pnl_ReviewerLinks.Visible = false;
            plc_ViewReport.Visible = false;
			plc_EnterButton.Visible = false;
            plc_EnterTemplateButton.Visible = false;
			plc_CloseoutButton.Visible = false;
			plc_CustomMetrics.Visible = false;
			plc_DoneButton.Visible = false;
			plc_Restore.Visible = false;
			plc_Purge.Visible = false;
		}

		/// <summary>
		/// Returns true only when the user's own participant record is used. It builds a Viewer
		/// participant and returns false when the user has no record but may enter, take control or
		/// enter the template, or when a sysadmin outside the workgroup has a record. For example,
		/// such a sysadmin with a real record gets the Viewer object and hasAlias is false.
		/// </summary>
		private bool TryGetGenuineParticipant(ReviewDTO reviewDto, bool canEnterReview, bool canTakeControlOfReview, bool canEnterTemplate, out ParticipantDTO participantDto)
		{
			participantDto = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, true);
			bool showParticipantForAdmin = _sysAdminMode && !_isInWorkgroup;
			if (!(participantDto == null && (canEnterReview || canTakeControlOfReview || canEnterTemplate)) && !(participantDto != null && showParticipantForAdmin))
			{
                // Neither case applies, so the real record, or null, is returned; null gives false
                // and makes GetReviewDetails throw.
                return participantDto != null;
            }

			// Set up a stand-in participant with the viewer role
			participantDto = new ParticipantDTO
			{
				ReviewId = _reviewId,
				ReviewDTO = reviewDto,
				SubjectId = _loginContext.SubjectId,
				Role = "Viewer",
			};
			// False tells the caller that the participant is not the user's own record.
			return false;
        }

        /// <summary>
        /// Builds the whole page for one review: it loads data, resolves the participant, may
        /// switch workgroup, fills the summaries and then decides each control's visibility and
        /// URL. Later blocks override earlier ones, so the order of the steps matters.
        /// </summary>
        private void GetReviewDetails()
        {
            // Author links start hidden; only the branches below turn them on.
            lnk_Printable.Visible = false;
            lnk_ShowUrls.Visible = false;
            lnk_EmailStatus.Visible = false;
            lnk_EditReview.Visible = false;
            lnk_DeleteReview.Visible = false;
            lnk_CreateSubReview.Visible = false;
            lnk_CloneAsReview.Visible = false;

            ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
            bool isOffline = _bsMgr.IsInOfflineMode();
            bool reviewFailedDoc = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "ReviewFailedDocument");
			bool isMonitor = _bsMgr.IsWorkgroupMonitor(_loginContext);
			bool canTakeControlOfReview = _bsMgr.HasTakeControlOfReviewRight(_loginContext, _reviewId);
			// Entering the review depends on the DOREVIEW participant right of the current
			// subject.
			bool canEnterReview = _bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "DOREVIEW");
            // Templates can be entered by anyone the service lets enter the review, without
            // DOREVIEW.
            bool canEnterTemplate = reviewDto.ReviewType == "Template" && _bsMgr.CanEnterReview(_loginContext, reviewDto);
            bool isDisableReviewEdit = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "DisableReviewEdit");
            bool isOwner = _bsMgr.IsReviewOwner(_loginContext, _reviewId, _loginContext.SubjectId);

            ParticipantDTO participantDto;
			// hasAlias is true only when participantDto is the user's own record; many links below
			// require it.
			var hasAlias = TryGetGenuineParticipant(reviewDto, canEnterReview, canTakeControlOfReview, canEnterTemplate, out participantDto);
            // Reached only when the user has no participant record and no right to enter, take
            // control or enter the template.
            if (participantDto == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.TaraDataNotFound, Resources.ManageReview.ExMsg1, 
                        Resources.ManageReview.ExMsg2 + _loginContext.SubjectId + Resources.ManageReview.ExMsg3
                        + Resources.ManageReview.ExMsg5 + Resources.ManageReview.ExMsg6 + _reviewId);
            }

            // Read from the resolved participant, so a built Viewer participant carries the
            // ManagerDelegator value the new object starts with.
            bool isManagerDelegator = participantDto.ManagerDelegator;
            bool isAuthor = participantDto.SubjectId == participantDto.ReviewDTO.OwnerId;
            if(isAuthor && !hasAlias && _sysAdminMode
                        && !_isInWorkgroup)
            {
                isAuthor = false;   /* auto workgroup switched as owner, but admin has no alias */
            }

            // _mode is fixed here from isAuthor as it stands at this point.
            _mode = isAuthor ? "EDIT" : "READONLY";

			/* Sub-review has parent review. */
			var hasParent = (reviewDto.ParentReviewId != -1);

			// The login is moved to the review's workgroup and the admin flags are evaluated
			// again. The checks made above this point used the workgroup in effect on entry.
			if (reviewDto.WorkgroupId != _loginContext.WorkgroupId)
			{
				try
				{
					_bsMgr.ChangeWorkgroup(_loginContext, reviewDto.WorkgroupId);
                    _sysAdminMode = _bsMgr.IsSysAdmin(_loginContext);
                    _monitorMode = _bsMgr.IsWorkgroupMonitor(_loginContext);
                    _wgAdminMode = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "WORKGROUPADMIN");
                    _reloadTop = true;
				}
				catch(TaraUserException tux)
				{
					// On failure the rest of this method still runs, and PageLoadEvent hides the
					// details afterwards because _hideReviewDetails is set.
					lbl_Warning.Text = tux.UserMessage;
					lbl_Warning.Visible = true;
					_hideReviewDetails = true;
				}
			}

            // Templates show no review status row.
            tr_ReviewStatus.Visible = !reviewDto.IsTemplate;

            DisplayLinkedReviewInfo(hasParent);

			var docsList = new List<DocumentDTO>();
			// ReferenceOnly and IsClone belong to the review-document link, so they are copied
			// onto each DocumentDTO before the summary control gets the documents.
			foreach (var each in _bsMgr.ListReviewDocuments(_loginContext, _reviewId, true, true))
			{
				var documentDto = each.DocumentDTO;
				documentDto.ReferenceOnly = each.ReferenceOnly;
                documentDto.IsClone = each.IsClone;
				docsList.Add(documentDto);
			}

			var docs = docsList.ToArray();
			var parts = _bsMgr.ListParticipants(_loginContext, _reviewId, true);

			lbl_ReviewId.Text = _reviewId.ToString();
			lbl_TitlePrefix.Text = reviewDto.IsTemplate ? Resources.ManageReview.TemplateTitlePrefix : Resources.ManageReview.ReviewTitlePrefix;
			// Encode mode HTML-encodes the title and description when the literals render.
			lbl_Title.Mode = LiteralMode.Encode;
			lbl_Title.Text = reviewDto.Title;
			lbl_Title2.Mode = LiteralMode.Encode;
			lbl_Title2.Text = reviewDto.Title;

			// The description row appears only when there is text to show.
			tr_Description.Visible = !Utils.StringIsEmpty(reviewDto.Description);
			lbl_Description.Mode = LiteralMode.Encode;
			lbl_Description.Text = reviewDto.Description;
			// Formatted dates for the status description, with HTML allowed in the result.
			var dateParameters = new StatusCodeCache.DateParameters
			{
				DueDate = _appMgr.FormatDateForDisplay(_loginContext, reviewDto.EndDate, true),
				StartDate = _appMgr.FormatDateForDisplay(_loginContext, reviewDto.StartDate, true),
				CloseDate = _appMgr.FormatDateForDisplay(_loginContext, reviewDto.CloseDate, true),
				CompleteDate = _appMgr.FormatDateForDisplay(_loginContext, reviewDto.CompleteDate, true),
				SupportsHtml = true,
			};
            lbl_Status.Text = _appMgr.StatusCodes.GetStatusCodeDescWithDates("R", reviewDto, dateParameters);

			// Start and end dates get their own row only for status C or T; the text is appended
			// to whatever the literal already holds.
			tr_StartDate.Visible = (reviewDto.Status == "C" || reviewDto.Status == "T");
			if(tr_StartDate.Visible) 
			{
				lit_StartDate.Text += Resources.ManageReview.CustomResource6 + _appMgr.FormatDateForDisplay(_loginContext, reviewDto.StartDate, true) + "; " + Resources.ManageReview.CustomResource3 + _appMgr.FormatDateForDisplay(_loginContext, reviewDto.EndDate, true);
			}

			Code.ReviewFlow.IReviewFlowUi flow = AppManager.GetReviewFlow(reviewDto.ReviewFlow);

            // Online only: authors and sysadmins see the author panel, and non-authors see the
            // reviewer panel.
            if(!isOffline) 
			{
				pnl_AuthorOnly.Visible   = isAuthor || _sysAdminMode;
                pnl_ReviewerOnly.Visible = !isAuthor;

                if (isAuthor)
                {
                    // The document status row applies to authors of reviews without a parent;
                    // SetDocStatusWarning below may hide it again.
                    tr_DocStatus.Visible = !hasParent;
                }

				if (isAuthor || _sysAdminMode)
				{
					// Email status applies only to single-phase reviews whose emails the user may
					// send, and never to templates.
					bool mailingExtPartiesAllowed		= !flow.IsMultiphase && _bsMgr.CanSendEmailsForReview(_loginContext, reviewDto.ObjectId);
					tr_EmailStatus.Visible				= mailingExtPartiesAllowed && !reviewDto.IsTemplate;
					lnk_EmailStatus.Visible				= mailingExtPartiesAllowed && !reviewDto.IsTemplate;
				}
			} 
			else // offline - nothing is available
			{	
                pnl_AuthorOnly.Visible   = false;
				pnl_ReviewerOnly.Visible = false;
            }

            bool anyFailedDocuments = false;
            bool anyConvertedDocuments = false;
            // Document warnings are computed only for authors, sysadmins and template enterers;
            // for everyone else anyFailedDocuments and anyConvertedDocuments stay false, which
            // affects template entry and isWorkingStatus below.
            if (isAuthor || _sysAdminMode || canEnterTemplate)
            {
				// Clears the document preparation warning in this request context before new
				// warnings are set.
				StatusWarnings.ResetDocPreparationWarning(Context);

                SetEmailStatusWarning();
                anyFailedDocuments = docs.Any(d => d.ConvertStatus.Equals("F"));
                anyConvertedDocuments = docs.Any(d => d.ConvertStatus.Equals("C"));
                SetDocStatusWarning(docs);
            }

			if (!isAuthor)
			{
                // The participant's description serves as instructions, unless a sysadmin is
                // looking without their own participant record.
                if (hasAlias || !_sysAdminMode) // don't output if viewing someone else's directly viewing the role
                {
                    lit_Instructions.Text = participantDto.Description;
                }

                // An empty instructions text, including the admin case above, hides the reviewer
                // panel.
                if (Utils.StringIsEmpty(lit_Instructions.Text))
                {
                    pnl_ReviewerOnly.Visible = false;
                }
            }

            ReviewDTO[] childReviews = null;
			var desiredReview = reviewDto;
		    // For multiphase reviews, the statistics follow the last phase whose status is neither
		    // N nor H. Phases with statuses C, P, N pick the P phase; with none left, the parent
		    // review is used.
		    if (flow.IsMultiphase)
		    {
                childReviews = _bsMgr.ListChildReviews(_loginContext, _reviewId, true);
                desiredReview = childReviews.LastOrDefault(phase => phase.Status != "N" && phase.Status != "H") ?? desiredReview;
            }

			// Get document and participant stats.
			var cmtStatsParams = new CommentStatsParamsDTO
			{
				ListCommentParamsDTO = new ListCommentParamsDTO(), 
				GroupBySubjectId = true, 
				GroupByStatus = true, 
				GroupByDocumentId = true
			};
			// Only head comments of the chosen review are counted, grouped by subject, status and
			// document; ModificationCount is set to -1.
			cmtStatsParams.ListCommentParamsDTO.HeadCommentsOnly = true;
			cmtStatsParams.ListCommentParamsDTO.ReviewId = desiredReview.ObjectId;
			cmtStatsParams.ListCommentParamsDTO.ModificationCount = -1;
			var stats = _bsMgr.GetCommentStats(_loginContext, cmtStatsParams);
			// Authors and monitors see every subject's statistics, while others see only their
			// own.
			var docStats = SetupDocStats(isAuthor, stats, participantDto);
         
            SetupCtlDocumentSummaryHeader(reviewDto, isAuthor, desiredReview);
			// Only converted documents are listed, plus failed ones when ReviewFailedDocument is
			// configured. With statuses C, F, P and the setting off, one document shows.
			var displayedDocs = docs.Where(d => d.ConvertStatus.Equals("C") || (reviewFailedDoc && d.ConvertStatus.Equals("F"))).ToArray();
			ctl_DocumentSummary.BindData(displayedDocs, docStats);
            ctl_DocumentSummary.ShowCommentStats(AppManager.GetReviewFlow(reviewDto.ReviewFlow).ManageReview.ShowCommentsInfo);

            // The user's participant record, without the admin fallback of
            // TryGetGenuineParticipant; it decides whether subteam names are shown.
            var currLoggedInParticipant = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);
            pnl_PhaseSummary.Visible                = flow.IsMultiphase;

            // my participants - for participant summary
            ctl_ParticipantSummary.Visible = !flow.IsMultiphase;
            ctl_ParticipantSummary.ShowCommentColumn = flow.ManageReview.ShowCommentsInfo;
            ctl_ParticipantSummary.PrintableMode = _printable;
            ctl_ParticipantSummary.ShowSubteamNames = Utils.ShowSubteamNames(_bsMgr, _loginContext, reviewDto, currLoggedInParticipant);

            bool reviewTimeEnabled = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "ReviewTime");
            tr_ReviewTime.Visible = reviewTimeEnabled && !flow.IsMultiphase && !reviewDto.IsTemplate; // "Review Time" does not apply to multi-phase reviews.
            // Binding the phases grid raises grd_Phases_ItemDataBound once per phase row.
            if(flow.IsMultiphase)
            {
				grd_Phases.DataSource = MakeWrapperDataSource(childReviews, typeof(ReviewDTOWrapper));
				grd_Phases.DataBind();
            } 
            else
            {
                ctl_ParticipantSummary.BindData(parts, stats, reviewDto);
                // Must follow BindData, which computes TotalReviewTime from the participants and
                // statistics.
                lit_ReviewTime.Text = ctl_ParticipantSummary.TotalReviewTime.ToString();
            }

            bool isWorkingStatus = false;
            bool isEnterable     = false;
            bool isWithinDeadline = false;
            bool isViewStatusAllowed = CheckIfViewStatusAllowed(reviewDto.Status);
            bool isReenterable = true;
            lnk_ExtendDeadline.Visible = false;
			// Status decides the starting values: N and H can only be entered as templates, P and
			// O also enable extending the deadline, C is enterable, and T is enterable but not
			// reenterable offline.
			switch (reviewDto.Status)
			{
			case "N":
			case "H":
                // With |= the value can only become true; for a non-template it stays false.
                isEnterable      |= reviewDto.IsTemplate && (anyConvertedDocuments || _bsMgr.CanEnterReview(_loginContext, reviewDto));
                isWorkingStatus  = true;
                break;
            case "P":
            case "O":
                isEnterable          = _bsMgr.CanEnterReview(_loginContext, reviewDto);
                // enable "extend review end date"
                isWithinDeadline     = true;
				break;
            case "C":
                isEnterable = true;
				break;
            case "T":
                isEnterable = true;
                isReenterable = false;
                break;
			}

			bool isReviewDeleted = (reviewDto.Deleted == 1);
			// Multiphase reviews are entered through the phases grid, so the page-level Enter is
			// cleared, as it is for deleted reviews and for users without either entry right.
			if (flow.IsMultiphase || isReviewDeleted || (!canEnterReview && !canEnterTemplate))
			{
				isEnterable = false;
			}

			// Start Review needs documents, participants, author mode, no failed documents unless
			// failed ones are allowed, at least one phase for multiphase reviews, no parent and no
			// deletion.
			if ((docs.Length == 0) || (parts.Length == 0) || !isAuthor || (anyFailedDocuments && !reviewFailedDoc) || ((childReviews != null) && (childReviews.Length == 0)) || hasParent || isReviewDeleted)
			{
				isWorkingStatus = false;
			}

		    bool isMobile = IsNewWizard();
		    bool isExternalUI = IsExternalUI();
			// Extending the deadline needs status P or O, an author, write mode, a single-phase
			// review that is not deleted, and online mode.
			var renderReviewTimeBtn = isWithinDeadline && isAuthor && !_readonly && !flow.IsMultiphase && !isReviewDeleted && !isOffline;
			lnk_ExtendDeadline.Visible = GetExtendDeadlineLinkVisibility(renderReviewTimeBtn, isDisableReviewEdit);
			// Start Review is shown only for working statuses N and H after the checks above,
			// never for templates.
			lnk_StartReview.Visible = isWorkingStatus && !_readonly && !isOffline && !reviewDto.IsTemplate;
			pnl_Buttons.Visible = !_readonly;
			plc_EnterButton.Visible = isEnterable && !isMobile && !isExternalUI && !reviewDto.IsTemplate;
		    bool showCloseOutBtn = isEnterable && isAuthor && !isOffline && !reviewDto.IsTemplate;
		    plc_CloseoutButton.Visible = GetCloseOutButtonVisibility(showCloseOutBtn, isDisableReviewEdit);

            // can this author create a sub review ?
            var subReviewDisabledInExternalUI = _appMgr.IsTabletModeAllowed(_loginContext);
            var allowSubReview = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowSubReviews") && !subReviewDisabledInExternalUI;
            if (allowSubReview)
            {
                // Workgroups where the subject has the AUTHOR role; the current one is preferred
                // as default for the new sub-review.
                var allowedWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "AUTHOR", false, true);
                bool hasAlternateWorkgroup = allowedWorkgroups?.Any() == true;
                bool isAllowedToSubReviewInCurrentWorkgroup = allowedWorkgroups?.Any(w => w.ObjectId == _loginContext.WorkgroupId) == true;
                if (isAllowedToSubReviewInCurrentWorkgroup)
                {
                    // set default workgroup id for sub review workgroup dropdown control
                    _subReviewDefaultWorkgroupId = _loginContext.WorkgroupId;
                    ViewState["subReviewDefaultWorkgroupId"] = _subReviewDefaultWorkgroupId;
                }
                else if (hasAlternateWorkgroup)
                {
                    // set default workgroup to any first
                    _subReviewDefaultWorkgroupId = allowedWorkgroups[0].ObjectId;
                    ViewState["subReviewDefaultWorkgroupId"] = _subReviewDefaultWorkgroupId;
                    // A first workgroup with id 0 counts as no alternate workgroup.
                    if (_subReviewDefaultWorkgroupId == 0)
                    {
                        hasAlternateWorkgroup = false;
                    }
                }

                // Any non-null list from the service counts as having cloneable documents.
                bool hasValidDocumentsForReviewCloning = _bsMgr.ListReviewDocumentsForCloning(_loginContext, _reviewId) != null;
                bool authorHasValidDocumementsForReviewCloning = docs.Length > 0 && hasValidDocumentsForReviewCloning;
                bool hasRightToMarkup = _bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "COMMENT") || _bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "CHANGE");
                bool hasRightToContribute = !isAuthor && _bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "CONTRIBUTE");
                ParticipantDTO[] parts1 = _bsMgr.ListAllParticipants(_loginContext, _reviewId, true);
                var authorSubteams = _bsMgr.ListSubteams(_loginContext, _reviewId, false);
            
                // Independent reviews and reviews with author subteams count as having other
                // contributors.
                bool hasOtherContributorInReview = reviewDto.Independent || authorSubteams.Any() ;
                // Arguments bind by position: hasAlias fills isGenuineParticipant, the local
                // hasOtherContributorInReview fills isIndepedentReviewOrHasSubteams, and the
                // contributor check over all participants fills hasOtherContributorInReview.
                allowSubReview = CheckIfSubReviewAllowed(isOffline, isReviewDeleted, isEnterable, hasAlias, hasAlternateWorkgroup, authorHasValidDocumementsForReviewCloning, reviewDto.Status, hasRightToMarkup, hasRightToContribute, participantDto.Role.Contains("Contributor"), isAuthor, hasOtherContributorInReview, CheckParticipantsHasContributor(parts1));
            }

            // Reviewer links need an enterable review that is online and not deleted.
            bool renderReviewerLinks = isEnterable && !isOffline && !isReviewDeleted;
            bool isReviewTemplate = reviewDto.Status.Equals("T");
            var renderAuthorLinks  = isAuthor && !isOffline && !isReviewDeleted;
            bool isAdmin = _sysAdminMode || _wgAdminMode;

            bool canTakeControlOfReviewVisible = !isAuthor && canTakeControlOfReview;
            bool showEditReview = !isDisableReviewEdit && !hasParent;
            bool isWorkgroupReviewEditDisabled = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, _loginContext.WorkgroupId, "DisableReviewEdit");
            bool showDeleteReview = GetDeleteReviewLinkVisibility(hasParent, isDisableReviewEdit);
            bool showCreateSubReview = GetCreateSubReviewLinkVisibility(isWorkgroupReviewEditDisabled, allowSubReview);
            pnl_AuthorLinks.Visible = renderAuthorLinks;
            // In C#, | binds tighter than &&, so this reads as not author links and (can take
            // control or may create a sub-review).
            if (!renderAuthorLinks && canTakeControlOfReviewVisible | allowSubReview)
            {
                pnl_AuthorLinks.Visible = true;
                lnk_Printable.Visible = false;
                lnk_ShowUrls.Visible = false;
                lnk_EmailStatus.Visible = _sysAdminMode && !reviewDto.IsTemplate;
                // In this branch Edit Review shows only for users who may take control, and Delete
                // is never shown.
                lnk_EditReview.NavigateUrl       = "EditReview.aspx?reviewid=" + _reviewId + "&searchmode=" + _searchMode;
                bool showByReviewType = !isOffline && !isReviewDeleted;
                lnk_EditReview.Visible = GetEditReviewLinkVisibilityWhenAuthorLinkIsHidden(showEditReview, canTakeControlOfReviewVisible, showByReviewType);

                lnk_DeleteReview.Visible = false;

                lnk_CreateSubReview.Visible = CreateSubReviewButtonVisibility(showCreateSubReview, reviewDto.IsTemplate);
            }

			pnl_ReviewerLinks.Visible = renderReviewerLinks;
			
			lnk_ViewEditHistory.NavigateUrl = "EditHistory.aspx?reviewid=" + _reviewId;
			// AllowDownload is read for the participant's review; the download link also needs
			// IsIntParam1True to be set, and it stays hidden in tablet mode and for templates.
			ConfigDTO download = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, participantDto.ReviewId, "AllowDownload");
			if (pnl_ReviewerLinks.Visible)
			{
				// Viewing status needs a status allowed by CheckIfViewStatusAllowed and the user's
				// own participant record.
				lnk_Status.Visible = isViewStatusAllowed && hasAlias && !reviewDto.IsTemplate;
                lnk_Download.Visible = !_appMgr.IsTabletModeAllowed(_loginContext) && download.IsIntParam1True && !reviewDto.IsTemplate;
				lnk_Notify.Visible = _bsMgr.CanSendEmailsForReview(_loginContext, participantDto.ReviewId) && 
					_bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, participantDto.ReviewId, "UserEmailNotify") 
					&& hasAlias && !reviewDto.IsTemplate;
                // Annotation import is offered to non-mobile browsers when the service allows it,
                // through a route URL under ManageReview.
                lnk_ImportAnnotation.Visible = !Request.Browser.IsMobileDevice && _bsMgr.AllowToImportAnnotation(LoginContext, _reviewId);
                lnk_ImportAnnotation.NavigateUrl = $"~/ManageReview/{_reviewId}/ImportAnnotation";
            }

			// A delegated participant cannot view status, even when the reviewer panel showed the
			// link above.
			if(participantDto.Role == "Delegated")
			{
				lnk_Status.Visible = false;
			}

			bool isTaskCompleted = reviewDto.Status == "C" || 
				reviewDto.Status == "T";

			// Delegation links below reuse reviewer panel visibility as the test for a user who
			// may act on the review.
			bool isAuthorOrAttributeUser = pnl_ReviewerLinks.Visible;

            lnk_DelegatorAddParticipants.Visible = false;
            if (!isOffline)
            {
                if (!reviewDto.IsTemplate && hasAlias)
                {
                    bool isManagerialDelegationEnabled = _bsMgr.IsManagerialDelegationFeatureLicensedForCurrentUser(_loginContext);
                    bool hasRoleDelegatorPermission = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "DELEGATOR");
                    // Adding participants as a delegator needs an open task, the licensed
                    // managerial delegation feature, a manager-delegator participant, the
                    // DELEGATOR workgroup permission and a user who is not the owner.
                    bool showAddParticipantsLink = isAuthorOrAttributeUser && !isTaskCompleted &&
                                                   isManagerialDelegationEnabled && isManagerDelegator &&
                                                   hasRoleDelegatorPermission && !isOwner;

                    lnk_DelegatorAddParticipants.Visible =
                        GetDelegatorAddParticipantsLinkVisibility(showAddParticipantsLink, isDisableReviewEdit);
                }
            }

			lnk_Delegate.Visible = false;
            if (!isOffline)
            {
                if (!reviewDto.IsTemplate && hasAlias)
                {
                    bool isSimpleDelegationEnabled = _bsMgr.IsSimpleDelegationFeatureLicensedForCurrentUser(_loginContext);
                    // Add disallow delegate configuration to restrict author to delegate the review
                    bool disallowDelegate = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "DisallowDelegate");
                    bool isReviewDelegated = participantDto.Role == "Delegated";
                    // Simple delegation needs an open task, the licensed feature, a non-owner who
                    // has not already delegated, and no DisallowDelegate configuration.
                    bool showDelegateLink = isAuthorOrAttributeUser && !isTaskCompleted && isSimpleDelegationEnabled && !isOwner && !isReviewDelegated && !disallowDelegate;

                    lnk_Delegate.Visible = GetDelegateLinkVisibility(showDelegateLink, isDisableReviewEdit);
                }
                else
                {
                    lnk_Delegate.Visible = false;
                }
            }

            // Author-only URLs and links; these assignments replace any set by the take-control
            // branch above.
            if (isAuthor && !isOffline)
            {
                bool hasNoParentAndReviewNotCompleted = !hasParent && !isReviewTemplate;
                lnk_EditReview.NavigateUrl = "EditReview.aspx?reviewid=" + _reviewId + "&searchmode=" + _searchMode;
                // For authors, Edit Review needs editing enabled and no parent, and then either
                // status other than T or an admin.
                lnk_EditReview.Visible = GetEditReviewLinkVisibilityWhenEditLinkIsHidden(showEditReview,
                    hasNoParentAndReviewNotCompleted, isAdmin);

                lnk_Closeout.NavigateUrl         = "Closeout.aspx?reviewid=" + _reviewId;
                lnk_Printable.NavigateUrl        = "ManageReview.aspx?printable=true&reviewid=" + _reviewId;
                // The printable view is offered only for single-phase non-templates outside the
                // mobile and external UIs.
                lnk_Printable.Visible             = !flow.IsMultiphase && !isMobile && !isExternalUI && !reviewDto.IsTemplate;

                lnk_ShowEmail.NavigateUrl        = "EmailStatus.aspx?reviewid=" + _reviewId;
                lnk_EmailStatus.NavigateUrl    = "EmailStatus.aspx?reviewid=" + _reviewId;
                lnk_DeleteReview.Text = reviewDto.IsTemplate ? Resources.ManageReview.DeleteTemplateText : Resources.ManageReview.DeleteReviewText;
                lnk_DeleteReview.ToolTip = reviewDto.IsTemplate ? Resources.ManageReview.DeleteTemplateToolTip : Resources.ManageReview.DeleteReviewToolTip;
                lnk_DeleteReview.Visible = showDeleteReview;
                // The delete link's onclick shows a confirmation and cancels the postback when the
                // user declines.
                lnk_DeleteReview.Attributes["onclick"] = SetupDeleteConfirmationMessage(reviewDto);

                lnk_CreateSubReview.Visible = CreateSubReviewButtonVisibility(showCreateSubReview, reviewDto.IsTemplate);
                // Single quotes in the title are escaped before QuoteForJavascript wraps the
                // message for the confirm call.
                lnk_CreateSubReview.Attributes["onclick"] = "return showConfirm(this, "
                                                            + Utils.QuoteForJavascript(string.Format(Resources.ManageReview.CustomResource15,
                                                                        lbl_Title.Text.Replace("'", "\\'")) + "?")
                                                            + ");";
            }
            else if(allowSubReview)
            {
                lnk_CreateSubReview.Visible      = CreateSubReviewButtonVisibility(showCreateSubReview, reviewDto.IsTemplate);
                lnk_CreateSubReview.Attributes["onclick"] = "return showConfirm(this, "
                                                            + Utils.QuoteForJavascript(string.Format(Resources.ManageReview.CustomResource15,
                                                                        lbl_Title.Text.Replace("'", "\\'")) + "?")
                                                            + ");";
            }
			else if (_sysAdminMode)
			{
                lnk_ShowEmail.NavigateUrl = "EmailStatus.aspx?reviewid=" + _reviewId;
				lnk_EmailStatus.NavigateUrl = "EmailStatus.aspx?reviewid=" + _reviewId;
			}

            // The template Enter button starts hidden and is shown only for enterable templates.
            plc_EnterTemplateButton.Visible = false;
            if (reviewDto.IsTemplate && isEnterable)
            {
                if (!_bsMgr.IsSysAdmin(_loginContext)) // Not SysAdmin
                {
                    plc_EnterTemplateButton.Visible = _bsMgr.CanEnterReview(_loginContext, reviewDto);
                }
                else // is SysAdmin
                {
                    // && binds tighter than ||, so a sysadmin sees it as owner, or when allowed to
                    // enter and EnterAnyReview is configured on the root workgroup.
                    plc_EnterTemplateButton.Visible = _loginContext.SubjectId == reviewDto.OwnerId || _bsMgr.CanEnterReview(_loginContext, reviewDto) && _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview");
                }
            }
			// Templates are opened with participantid=0.
			lnk_EnterTemplate.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + participantDto.ReviewId + "&participantid=0";

            lnk_CloneAsReview.Attributes["onclick"] = reviewDto.IsTemplate
                ? "return confirmCreateAsANewReviewFromTemplate(this);"
                : "return confirmCloneAsReview(this);";

            // lnk_EnterReview gets its own check, but it renders only inside plc_EnterButton,
            // whose visibility was set above.
            lnk_EnterReview.NavigateUrl   = "../Review/LoadDocument.aspx?reviewid=" + participantDto.ReviewId + "&participantid=" + participantDto.ObjectId;
            lnk_EnterReview.Visible = CanEnterReview(reviewDto, participantDto);
            // The reconcile report opens in a printable window; the mobile and external UIs add
            // showlinks=false.
            lnk_ViewReport.Attributes["onclick"] =
						"openPrintableWindow('../Reports/ReviewerReconcileReport.aspx?reviewid=" + participantDto.ReviewId + (isMobile || isExternalUI ? "&showlinks=false" : "") + "','allreviews')";
			lnk_ShowUrls.NavigateUrl = "javascript:openUrlWindow(" + participantDto.ReviewId + ");";

            // Non-authors who may create sub-reviews never see the URLs link.
            if (!isAuthor && allowSubReview)
            {
                lnk_ShowUrls.Visible = false;
            }
            else
            {
                lnk_ShowUrls.Visible = pnl_AuthorLinks.Visible && !flow.IsMultiphase && !isMobile && !isExternalUI && !reviewDto.IsTemplate;
            }

            // Admins and monitors who are not authors don't get the URLs link either.
            if (lnk_ShowUrls.Visible && !isAuthor && (_sysAdminMode || _wgAdminMode || _monitorMode))
            {
                lnk_ShowUrls.Visible = false;
            }

            // Clone is offered off tablet devices when the service allows cloning;
            // CloneAsReviewButtonVisibility adds the membership and author checks.
            var cloneAsReviewButton = !_appMgr.IsUserOnSupportedTabletDevice() && _bsMgr.AllowDoCloneReview(_loginContext, _reviewId);
            var cloneAsReviewBtnIsVisible = CloneAsReviewButtonVisibility(cloneAsReviewButton, reviewDto.IsTemplate, hasAlias);
            if (!isOffline)
            {
                if (!pnl_AuthorLinks.Visible)
                {
                    // The author panel is opened when the service allows cloning, even if the
                    // clone link itself stays hidden.
                    pnl_AuthorLinks.Visible = cloneAsReviewButton;
                }

                lnk_CloneAsReview.Visible = cloneAsReviewBtnIsVisible;
                lnk_CloneAsReview.Text = reviewDto.IsTemplate ? Resources.ManageReview.CreateAsANewReviewFromTemplateText : Resources.ManageReview.CloneAsReviewFromReviewText;
                lnk_CloneAsReview.ToolTip = reviewDto.IsTemplate ? Resources.ManageReview.CreateAsANewReviewFromTemplateToolTip : Resources.ManageReview.CloneAsReviewFromReviewToolTip;
            }

            // Status and download open the offline review page on the matching tab.
            var externalModeLinkPrefix = "OfflineReview.aspx?reviewid=" + participantDto.ReviewId + "&participantid=" + participantDto.ObjectId + "&tab=";
            lnk_Status.NavigateUrl   = externalModeLinkPrefix + "status";
			lnk_Download.NavigateUrl = externalModeLinkPrefix + "download";
            lnk_Notify.NavigateUrl = "NotifyReview.aspx?reviewid=" + participantDto.ReviewId;

            lnk_DelegatorAddParticipants.NavigateUrl = "AddDelegate.aspx?reviewid=" + _reviewId;
			lnk_Delegate.NavigateUrl = "SimpleDelegate.aspx?reviewid=" + _reviewId;

            lnk_CopyEmail.NavigateUrl = "#";
            // Copy email opens a 600-wide popup for this review; the href "#" keeps the link from
            // navigating.
            lnk_CopyEmail.Attributes.Add("onclick", "Javascript:openPopupWindow('../CommonControls/CopyEmail.aspx?reviewId=" + _reviewId.ToString() + "', 600);");
            lnk_CopyEmail.Visible = !reviewDto.IsTemplate;
            
            // Restore and purge are for deleted top-level reviews, by the author or a user who may
            // take control; the non-short-circuit | gives the same result here.
            lnk_Restore.Visible = (isAuthor | canTakeControlOfReview) && isReviewDeleted && !hasParent;
            lnk_Restore.Attributes["onclick"] = "return showConfirm(this, "
                                                    + Utils.QuoteForJavascript(Resources.ManageReview.CustomResource13)
                                                    + ");";
            lnk_Purge.Visible = (isAuthor | canTakeControlOfReview) && isReviewDeleted && !hasParent;
            lnk_Purge.Attributes["onclick"] = "return showConfirm(this, "
                                                + Utils.QuoteForJavascript(Resources.ManageReview.CustomResource14)
                                                + ");";

			// The back target depends on the mode: none offline, the parent review or nothing in
			// the mobile UI, and otherwise the parent or the inbox.
			if (isOffline)
			{
				plc_BackButton.Visible = false;
			}
			else if (isMobile)
			{
				if (isAuthor && hasParent)
				{
					lnk_Back.NavigateUrl = "ManageReview.aspx?reviewid=" + reviewDto.ParentReviewId;
				}
				else
				{
					plc_BackButton.Visible = false;
				}

				// A case-insensitive, culture-invariant match on the authenticating connector
				// always shows Back pointing to the inbox, overriding the branch above.
				if (string.Compare(_loginContext.AuthenticatingSystemConnector, "qumas", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					plc_BackButton.Visible = true;
					lnk_Back.NavigateUrl = "Inbox.aspx?reviewid=" + _reviewId;
				}
			}
			else if (isAuthor || (_searchMode && (_sysAdminMode || _wgAdminMode || _monitorMode)))
			{
				// Authors of sub-reviews go back to the parent unless the query asks to return to
				// the inbox.
				if (hasParent && Request["returntoinbox"] == null)
				{
					lnk_Back.NavigateUrl = "ManageReview.aspx?searchmode=" + _searchMode + "&reviewid=" + reviewDto.ParentReviewId;
				}
                else
                {
					lnk_Back.NavigateUrl = "Inbox.aspx?searchmode=" + _searchMode + "&recyclebinmode=" + _recycleBinMode + "&reviewid=" + _reviewId;
				}
            }
			else
			{
				lnk_Back.NavigateUrl = "Inbox.aspx?searchmode=" + _searchMode + "&recyclebinmode=" + _recycleBinMode + "&reviewid=" + _reviewId;
			}

			// The report container needs online mode, a single-phase review that is not deleted,
			// and the DOREVIEW right.
			plc_ViewReport.Visible = !isOffline && !flow.IsMultiphase && !isReviewDeleted;
			if (plc_ViewReport.Visible && !canEnterReview)
			{
				plc_ViewReport.Visible = false;
			}

			// Offline, a review with status T cannot be entered again.
			if (isOffline && !isReenterable)
			{
				plc_EnterButton.Visible = false;
			}

			if(isOffline)
			{
                plc_EnterTemplateButton.Visible = false;
			}

			// Done is the offline client's way back, so it exists only offline.
			plc_DoneButton.Visible = isOffline;

			_TaraWebExtDTO = _appMgr.getITaraWebExtensionControlSet(_loginContext, reviewDto.WorkgroupId, CONTROL_SET_LOCATION_NAME);
			if(_TaraWebExtDTO != null)
			{
				hplCustomControlLink.ToolTip = _TaraWebExtDTO.tooltip;
				hplCustomControlLink.Text    = _TaraWebExtDTO.buttonCaption;
				// The extension page path and screen title go through ResolveClientUrl; review id,
				// _mode, location and group name are passed as query values.
				hplCustomControlLink.NavigateUrl = string.Format("Javascript:openWebExtWindow('../CommonControls/GenericCustomProperties.aspx?path={0}&refObjectID={1}&mode={2}&controlsetLocationName={3}&title={4}&controlSetGroupName={5}');", 
					ResolveClientUrl(_TaraWebExtDTO.path), _reviewId, _mode, _TaraWebExtDTO.location, ResolveClientUrl(_TaraWebExtDTO.screenTitle), _TaraWebExtDTO.ControlSetGroupName);
			}

            // Custom metrics need an extension control set, a review that is not deleted, online
            // mode, and an author, a visible clone link, or a plain review the user may enter.
            bool showCustomMetrics = _TaraWebExtDTO != null && !isReviewDeleted && (isAuthor || cloneAsReviewBtnIsVisible || (reviewDto.ReviewType == "Review" && canEnterReview)) && !_bsMgr.IsInOfflineMode();
			plc_CustomMetrics.Visible = showCustomMetrics;

            // Edit history exists only for non-templates with at least one participant whose role
            // includes CONTRIBUTE.
            lnk_ViewEditHistory.Visible = !reviewDto.IsTemplate && CheckParticipantsHasContributor(parts);
			ViewHideReconReportButtons(reviewDto);

			// The restore and purge containers depend only on DisableReviewEdit; their inner links
			// were set above.
			plc_Restore.Visible = GetRestoreButtonVisibility(isDisableReviewEdit);
			plc_Purge.Visible = GetPurgeButtonVisibility(isDisableReviewEdit);
		}

        /// <summary>
        /// Shows clone only to members of the current workgroup, for a template or for a user with
        /// their own participant record, who are also authors in the workgroup and allowed by the
        /// caller's flag.
        /// </summary>
        private bool CloneAsReviewButtonVisibility(bool allowDoCloneReview, bool isTemplate, bool isGenuineParticipant)
        {
            var workgroupMembers = _bsMgr.ListWorkgroupMembers(_loginContext, _loginContext.WorkgroupId, false);
            if (workgroupMembers.Any(x => x.SubjectId == _loginContext.SubjectId) && (isTemplate | isGenuineParticipant))
            {
                return _bsMgr.IsAuthorForWorkgroup(_loginContext, _loginContext.WorkgroupId) && allowDoCloneReview;
            }
            return false;
        }
        /// <summary>
        /// Decides sub-review link visibility from the current workgroup. Outside a taskgroup,
        /// including when no workgroup is returned, the CreateReviewOnlyInTaskgroups configuration
        /// decides. Inside one, the user must be a workgroup author, and for non-templates also a
        /// listed member.
        /// </summary>
        private bool CreateSubReviewButtonVisibility(bool createSubReviewLinkVisibility, bool isTemplate)
        {
            var workgroup = _bsMgr.GetWorkgroup(_loginContext, _loginContext.WorkgroupId);

            //Create review only in taskgroups and author in current workgroup
            if (workgroup?.IsTaskgroup != true)
            {
                // With the setting on, the link shows only if a fresh fetch reports the workgroup
                // as a taskgroup; with it off, the caller's flag stands.
                return _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "CreateReviewOnlyInTaskgroups")
                    ? _bsMgr.GetWorkgroup(_loginContext, _loginContext.WorkgroupId).IsTaskgroup && createSubReviewLinkVisibility
                    : createSubReviewLinkVisibility;
            }
            
            if (isTemplate)
            {
                return _bsMgr.IsAuthorForWorkgroup(_loginContext, _loginContext.WorkgroupId) && createSubReviewLinkVisibility;
            }

            var workgroupMembers = _bsMgr.ListWorkgroupMembers(_loginContext, _loginContext.WorkgroupId, false);

            if (workgroupMembers.Any(x => x.SubjectId == _loginContext.SubjectId))
            {
                return _bsMgr.IsAuthorForWorkgroup(_loginContext, _loginContext.WorkgroupId)
                    && createSubReviewLinkVisibility;
            }

            return false;
        }

        /// <summary>
        /// Builds the delete link's onclick confirmation with the template or review message and
        /// the title, quotes escaped for JavaScript.
        /// </summary>
        private string SetupDeleteConfirmationMessage(ReviewDTO reviewDto)
        {
            return reviewDto.IsTemplate ?
                            "return showConfirm(this," + Utils.QuoteForJavascript(string.Format(Resources.ManageReview.DeleteTemplateConfirmationMessage, lbl_Title.Text.Replace("'", "\\'")) + "?") + ")" :
                            "return showConfirm(this," + Utils.QuoteForJavascript(string.Format(Resources.ManageReview.CustomResource7, lbl_Title.Text.Replace("'", "\\'")) + "?") + ")";

        }

        /// <summary>
        /// Without comment info the header is the plain document summary. Otherwise non-authors get
        /// one header and authors another, with the current phase title in parentheses when
        /// statistics come from a phase, for example header (Phase 2).
        /// </summary>
        private void SetupCtlDocumentSummaryHeader(ReviewDTO reviewDto, bool authorMode, ReviewDTO currentPhase)
        {
            if (!AppManager.GetReviewFlow(reviewDto.ReviewFlow).ManageReview.ShowCommentsInfo)
            {
                ctl_DocumentSummary.Header = Resources.ManageReview.DocumentSummary;
            }
            else
            {
                if (!authorMode)
                {
                    ctl_DocumentSummary.Header = Resources.ManageReview.CustomResource1;
                }
                else
                {
                    ctl_DocumentSummary.Header = reviewDto.ObjectId != currentPhase.ObjectId ? Resources.ManageReview.CustomResource2 + " (" + currentPhase.Title + ")" : Resources.ManageReview.CustomResource2;
                }
            }
        }

        /// <summary>
        /// Authors and monitors get all statistics; others get only rows whose SubjectId matches
        /// their participant's.
        /// </summary>
        private CommentStatsDTO[] SetupDocStats(bool authorMode, CommentStatsDTO[] stats, ParticipantDTO participantDto)
        {
            return (authorMode || _monitorMode) ? stats : stats.Where(stat => stat.SubjectId == participantDto.SubjectId).ToArray();
        }

        /// <summary>
        /// Shows the linking row when the review has an auto-link target, and decides whether it is
        /// the linked child (documents text) or the linking side (reviews text plus the linked
        /// review's title).
        /// </summary>
        private void DisplayLinkedReviewInfo(bool hasParent)
        {
			// An auto-link value of 0 means the review is not linked.
			int autoLink = _bsMgr.GetAutoLink(_loginContext, _reviewId);
			tr_Linking.Visible = autoLink != 0;
			if(autoLink == 0)
			{
				return;
			}

            var isChildReview = false;
			if (!hasParent)
			{
				// Without a parent, the review is the child when the link points to itself.
				isChildReview = (autoLink == _reviewId);
			}
			else
			{
				// With a parent, the review is the child when it appears among the children of the
				// linked review.
				isChildReview = WebUtils.ListChildReviews(_bsMgr, _loginContext, autoLink).Any(childReview => childReview.ObjectId == _reviewId);
			}

			lit_LinkedDocs.Visible = isChildReview;
			lit_LinkedReviews.Visible = !isChildReview;
			if(isChildReview)
			{
				return;
			}

			// Get review title.
			try
			{
				// A failed lookup leaves the title empty instead of failing the page.
				var linkedReview = _bsMgr.GetReview(_loginContext, autoLink);
				if (linkedReview != null)
				{
					lit_LinkedReviewName.Mode = LiteralMode.Encode;
					lit_LinkedReviewName.Text = linkedReview.Title;
				}
			}
			catch (TaraUserException)
			{
				// just make great effort to display title, don't need to handle TaraUserException in this case
			}
		}

        /// <summary>
        /// The visibility helpers below are static and combine their flags; every one except the
        /// first returns false when review editing is disabled.
        /// </summary>
        internal static bool GetEditReviewLinkVisibilityWhenAuthorLinkIsHidden(bool reviewEditingEnabledAndHasNoParent, bool notAuthorAndCanTakeControlOfReview, bool notOfflineAndNotDeleted)
        {
            // All three must hold: editing enabled without a parent, a non-author who may take
            // control, and online without deletion.
            return reviewEditingEnabledAndHasNoParent && notAuthorAndCanTakeControlOfReview && notOfflineAndNotDeleted;
        }

        /// <summary>
        /// With editing enabled and no parent, the link shows for reviews with no parent and not in
        /// status T, or for admins.
        /// </summary>
        internal static bool GetEditReviewLinkVisibilityWhenEditLinkIsHidden(bool reviewEditingEnabledAndHasNoParent, bool hasNoParentAndReviewNotCompleted, bool isAdmin)
        {
            if (reviewEditingEnabledAndHasNoParent)
            {
                return hasNoParentAndReviewNotCompleted || isAdmin;
            }

            return false;
        }

        internal static bool GetCloseOutButtonVisibility(bool canShowCloseOutBtn, bool disableReviewEditing)
        {
	        return !disableReviewEditing && canShowCloseOutBtn;
        }

        internal static bool GetDeleteReviewLinkVisibility(bool hasParent, bool disableReviewEditing)
        {
            return !disableReviewEditing && !hasParent;
        }

        internal static bool GetCreateSubReviewLinkVisibility(bool disableReviewEditing, bool allowSubReview)
        {
            return !disableReviewEditing && allowSubReview;
        }

        internal static bool GetRestoreButtonVisibility(bool disableReviewEditing) => !disableReviewEditing;

        internal static bool GetPurgeButtonVisibility(bool disableReviewEditing) => !disableReviewEditing;

        internal static bool GetExtendDeadlineLinkVisibility(bool canExtendDateline, bool disableReviewEditing)
        {
            return canExtendDateline && !disableReviewEditing;
        }

        internal static bool GetDelegateLinkVisibility(bool showDelegateLink, bool disableReviewEditing)
        {
            return showDelegateLink && !disableReviewEditing;
        }

        internal static bool GetDelegatorAddParticipantsLinkVisibility(bool showAddParticipantsLink, bool disableReviewEditing)
        {
            return showAddParticipantsLink && !disableReviewEditing;
        }

        /// <summary>
        /// True when any participant with a non-empty role has a review role whose permission set
        /// contains CONTRIBUTE; an empty array gives false.
        /// </summary>
        private bool CheckParticipantsHasContributor(ParticipantDTO[] participants)
        {
	        return participants.Any(p =>
		        !string.IsNullOrEmpty(p.Role) && _appMgr.PermissionSets.GetReviewRole(p.Role).ContainsFlag("CONTRIBUTE"));
        }

		/// <summary>
		/// True only when every condition in the chain holds; the inline notes name each one. For
		/// example, a non-author genuine participant with the COMMENT right, an alternate author
		/// workgroup, cloneable documents and status P gets a sub-review link when no contributor
		/// blocks it.
		/// </summary>
		internal bool CheckIfSubReviewAllowed(bool isOffline, bool isDeleted, bool enterable,
			bool isGenuineParticipant, bool hasAuthorRoleInOtherWorkgroup, bool hasValidDocumentsForReviewCloning,
			string reviewDtoStatus, bool hasRightToMarkup, bool hasRightToContribute, bool isParticipantHasContributorRole,
            bool authorMode, bool isIndepedentReviewOrHasSubteams, bool hasOtherContributorInReview)
        {
            return !isOffline && !isDeleted && enterable &&
                   // from self created review or review created by other workgroup with author role
                   (isGenuineParticipant && hasAuthorRoleInOtherWorkgroup) &&   
                   // the review has valid documents for cloning, document status is conv/failed, failed doc use convert server is active...
                   (hasValidDocumentsForReviewCloning) &&
                   // review status is not completed or terminated
                   (reviewDtoStatus != "C" && reviewDtoStatus != "T") &&
                   // should have right to markup
                   hasRightToMarkup &&
                   //should not be a contributor author or in author mode
                   !(hasRightToContribute || isParticipantHasContributorRole || authorMode) &&
                   // independent or parent review, but has no children || has children && no other participants are contributor
                   (!isIndepedentReviewOrHasSubteams || !hasOtherContributorInReview);
        }

        /// <summary>
        /// Sets the email status row and the show-email link from the review's email status;
        /// offline only the link is hidden.
        /// </summary>
        private void SetEmailStatusWarning()
        {
            // N - Nothing, C - Sent, F - Failed, P - In Progress (never had a problem), Q - In Progress (previously had a problem)
            if (_bsMgr.IsInOfflineMode())
            {
                lnk_ShowEmail.Visible = false;
                return;
            }

            var emailStatus = _bsMgr.CheckReviewEmailStatus(_loginContext, _reviewId);
            // An unknown code changes neither the label nor the row.
            switch (emailStatus)
            {
                case "C":
                    // hide the email row.
                    tr_EmailStatus.Visible = false;
                    break;
                case "F":
                    lbl_EmailStatus.Text = Resources.ManageReview.CustomResource8; lbl_EmailStatus.CssClass = "errorlabelgrid";
                    break;
                case "P":
                case "Q":
                    lbl_EmailStatus.Text = Resources.ManageReview.CustomResource9;
                    break;
                case "N":
                    tr_EmailStatus.Visible = false;
                    break;
            }

            // The link is hidden when nothing was sent and in read-only mode.
            lnk_ShowEmail.Visible = !_readonly && emailStatus != "N";
        }

        /// <summary>
        /// Sums up document conversion: failed outranks waiting, waiting outranks converted, and
        /// with none of these the OK message shows. For example statuses C and F give the failed
        /// message, while C and an unlisted status hide the row.
        /// </summary>
        private void SetDocStatusWarning(DocumentDTO[] documents)
        {
            bool anyFailedDocuments = false;
            bool anyWaitingDocuments = false;
            bool anyConvertedDocuments = false;

            // continue inside the switch moves to the next document, so every document is
            // examined.
            foreach (var doc in documents)
            {
                switch (doc.ConvertStatus)
                {
                    case "C":
                        anyConvertedDocuments = true;
                        continue;

                    case "F":
                        anyFailedDocuments = true;
                        continue;
                    case "P":
                    case "Q":
                        anyWaitingDocuments = true;
                        continue;                     

                    default:
                        continue;
                }
            }

            if (anyFailedDocuments)
            {
                // Failed message
                lbl_DocStatus.Text = Resources.ManageReview.CustomResource10;
                lbl_DocStatus.CssClass = "errorlabelgrid";
            }
            else if (anyWaitingDocuments)
            {
                // Waiting message
                lbl_DocStatus.Text = Resources.ManageReview.CustomResource11;
            }
            else if(anyConvertedDocuments)
            {
                tr_DocStatus.Visible = false;
            }
            else
            {
                // OK message.
                lbl_DocStatus.Text = Resources.ManageReview.CustomResource12;
            }

            // Editing documents is offered only when a conversion failed and the page is writable.
            lnk_EditDocs.Visible = anyFailedDocuments && !_readonly;

            lnk_EditDocs.NavigateUrl = $"DocumentUploader.aspx?reviewid={_reviewId}&mode={WizardMode.ToString(WizardMode.Mode.EDIT)}";
        }

        /// <summary>
        /// True when the flow's own entry check and the service's check both pass; status T is
        /// refused first unless the flow allows entering completed reviews.
        /// </summary>
        private bool CanEnterReview(ReviewDTO reviewDto, ParticipantDTO participant)
        {
            Code.ReviewFlow.IReviewFlowUi flow = AppManager.GetReviewFlow(reviewDto.ReviewFlow);
            if (reviewDto.Status == "T" && !flow.AllowEnterCompletedReview)
            {
                return false;
            }

            return flow.IsEnterReviewAllowed(_loginContext, reviewDto.ObjectId, participant) 
                    && _bsMgr.CanEnterReview(_loginContext, reviewDto);
        }

        /// <summary>
        /// Status can be viewed for P and O by everyone, for C only with the AUTHOR participant
        /// right, and for other statuses by no one.
        /// </summary>
        private bool CheckIfViewStatusAllowed(string reviewStatus)
        {
            bool isAuthor = _bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "AUTHOR");
            switch (reviewStatus)
            {
                case "P":
                case "O":
                    return true;
                case "C":
                    return isAuthor;
                default:
                    return false;
            }
        }

		#region Web Form Designer generated code
		/// <summary>
		/// Wires the PreRender and grid ItemDataBound handlers before base initialization, so they
		/// are attached before any data binding or rendering.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.PreRender += new System.EventHandler(this.ManageReview_PreRender);
            this.grd_Phases.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grd_Phases_ItemDataBound);

		}
		#endregion
	}
}
