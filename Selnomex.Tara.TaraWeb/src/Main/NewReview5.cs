/*
 * Manages the phases (child reviews) of a multi-phase review, either as a step of the review
 * wizard or as a standalone edit page, depending on the mode query value. The phase grid is filled
 * from the parent review's children. Its item commands open an inline edit form, delete a phase,
 * or switch to a read-only list of that phase's documents with preview links. The phase being
 * edited travels between postbacks in view state: PreRender writes _editReviewId and the next
 * PageLoadEvent reads it back, with -1 marking a phase being added. Saving a new phase also
 * creates its owner participant and copies the parent's settings onto it.
 */
using Interface = Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Main {
	public class NewReview5 : Code.TaraPage {
		protected System.Web.UI.WebControls.LinkButton lnk_CloseReview;
		protected System.Web.UI.WebControls.HyperLink lnk_Options;
		/// <summary>
		/// Id of the parent review, taken from the reviewid query value; every phase listed on the
		/// page is one of its children.
		/// </summary>
		protected int _reviewId;
		/// <summary>
		/// Holds the parent review after the first load and the selected phase after
		/// LoadReviewDocument; SetupPreviewButton reads its ReviewFlow while the file grid binds.
		/// </summary>
		protected BSInterface.DTOs.ReviewDTO ReviewDto;
		/// <summary>
		/// -1 while a new phase is being entered, 0 when no edit form is open, otherwise the id of
		/// the phase being edited; kept across postbacks in view state.
		/// </summary>
		protected int _editReviewId;
		protected Code.WizardMode.Mode _mode;
		/// <summary>
		/// Set by LoadReviewDocument before the file grid binds and read by SetupPreviewButton to
		/// decide whether preview links are hidden.
		/// </summary>
		protected bool _isSysAdmin, _isWgAdmin, _isAuthor, _EnterAnyReview;

		/// <summary>
		/// Phase whose documents are listed; each preview URL embeds it.
		/// </summary>
		private int SelectedReviewId;

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Literal lit_BigHeader;
		protected System.Web.UI.WebControls.Label lbl_Warning;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DataGrid grd_Phases;
		protected System.Web.UI.WebControls.Panel pnl_AddPhase;
		protected System.Web.UI.WebControls.LinkButton lnk_AddPhase;
		protected System.Web.UI.WebControls.Panel pnl_MultiPhase;
		protected System.Web.UI.WebControls.Panel pnl_EditReview;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Literal lit_EditPhase;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txt_Description;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txt_Duration;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.LinkButton lnk_Save;
		protected System.Web.UI.WebControls.LinkButton lnk_Cancel;
		protected System.Web.UI.WebControls.Panel pnl_MultiPhaseDocument;
		protected System.Web.UI.WebControls.Label lblBigHeaderMultiPhaseDocument;
		protected System.Web.UI.WebControls.Literal lit_BigHeaderMultiPhaseDocument;
		protected System.Web.UI.WebControls.DataGrid grd_Files;
		protected System.Web.UI.WebControls.Panel pnl_Buttons;

		protected System.Web.UI.HtmlControls.HtmlGenericControl li_Previous;
		protected System.Web.UI.WebControls.LinkButton cmd_Previous;
		protected System.Web.UI.WebControls.LinkButton cmd_Next;
		protected System.Web.UI.WebControls.RequiredFieldValidator val_TitleValidator;
		protected System.Web.UI.WebControls.CustomValidator cv_TitleUnique;
		protected System.Web.UI.WebControls.RegularExpressionValidator val_DescriptionValidator;
		protected System.Web.UI.WebControls.RegularExpressionValidator val_DurationDays;
		protected System.Web.UI.WebControls.RequiredFieldValidator val_DurationMandatory;

	    protected override void PageLoadEvent(object sender, System.EventArgs e) {
		    DisallowOEM();
		    string url = System.Web.HttpContext.Current.Request.Url.AbsolutePath;

			// Both values are read on every request, including postbacks; int.Parse throws when
			// reviewid is missing or not numeric.
			_reviewId = int.Parse(Request["reviewid"]);
			_mode = Code.WizardMode.Parse(Request["mode"], Code.WizardMode.Mode.WIZARD);

			// Only users whose workgroup role carries the create-review permission may use the
			// page; anyone else gets a user exception that includes their subject id.
			if (!(_bsMgr.HasRequiredPermission(_loginContext, Interface.Authorization.PERMISSION_TYPE_WORKGROUP, _loginContext.WorkgroupRole, Interface.Authorization.PERMISSION_FLAG_CREATEREVIEW))) {
				throw new Common.TaraUserException(Common.TaraUserExceptionCode.WS_USER_NOT_ALLOWED_TO_PERFORM_OPERATION,
					Resources.NewReview5.ExMsg1, Resources.NewReview5.ExMsg2 + _loginContext.SubjectId);
			} // if 

			if (IsPostBack) {
				// NewReview5_PreRender writes this on every render. Without this restore,
				// SaveReviewDetails and the title check would not know which phase the form is
				// showing.
				_editReviewId = (int)ViewState["_editReviewId"];
			} else {
				pnl_MultiPhaseDocument.Visible = false;

				// Fetched only on first load; on postbacks ReviewDto stays unset until
				// LoadReviewDocument assigns it.
				ReviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
				// Phases may be added, and grid column 5 is shown, only while the parent review is
				// not started or is on hold.
				bool statusnoth = ReviewDto.Status == Interface.StatusCodes.STATUS_REVIEW_NOT_STARTED
					|| ReviewDto.Status == Interface.StatusCodes.STATUS_REVIEW_ON_HOLD;

				LoadReviewList();

				cmd_Next.Text = _mode == Code.WizardMode.Mode.WIZARD ? Resources.NewReview5.CustomResource3 : Resources.NewReview5.CustomResource4;

				// The Previous step exists only in the wizard flow.
				li_Previous.Visible = _mode == Code.WizardMode.Mode.WIZARD;

				pnl_AddPhase.Visible = statusnoth;
				grd_Phases.Columns[5].Visible = statusnoth;

				// The + binds tighter than ?:, so the review title is appended only outside wizard
				// mode.
				lit_BigHeader.Text = _mode == Code.WizardMode.Mode.WIZARD ? Resources.NewReview5.CustomResource1 : Resources.NewReview5.CustomResource2 + ReviewDto.Title;
			}
		}

		private void LoadReviewDocument(int reviewId) {
			// Switches from the phase list to the document list for one phase.
			pnl_MultiPhaseDocument.Visible = true;
			pnl_MultiPhase.Visible = false;
			// Replaces ReviewDto with the selected phase, so that phase's review flow drives the
			// preview buttons.
			ReviewDto = _bsMgr.GetReview(_loginContext, reviewId);
			// These flags must be set before the DataBind below, because SetupPreviewButton reads
			// them for each row.
			_isAuthor = _loginContext.SubjectId == ReviewDto.OwnerId;
			_isSysAdmin = _bsMgr.IsSysAdmin(_loginContext);
			_isWgAdmin = _bsMgr.HasRequiredPermission(_loginContext, Interface.Authorization.PERMISSION_TYPE_WORKGROUP, _loginContext.WorkgroupRole, Interface.Authorization.PERMISSION_FLAG_WORKGROUPADMIN);
			_EnterAnyReview = _bsMgr.IsPermittedByConfiguration(_loginContext, Interface.Configs.ObjectType.WORKGROUP, Interface.Workgroups.ROOT_WORKGROUP_ID, Interface.Configs.CONFIG_ENTER_ANY_REVIEW);

			lit_BigHeaderMultiPhaseDocument.Text = ReviewDto.Title;
			lblBigHeaderMultiPhaseDocument.Visible = true;
			lit_BigHeaderMultiPhaseDocument.Visible = true;

			Interface.DTOs.ReviewDocumentDTO[] gridData = _bsMgr.ListReviewDocuments(_loginContext, reviewId, true, true);
			// Set before binding, since each preview URL embeds it.
			SelectedReviewId = reviewId;

			grd_Files.DataSource = MakeWrapperDataSource(gridData, typeof(TaraWeb.Code.DTOWrappers.ReviewDocumentDTOWrapper));
			grd_Files.DataBind();
		} // LoadReviewDocument

		protected void grd_Files_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
			if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Header && e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Footer) {
				Code.DTOWrappers.ReviewDocumentDTOWrapper wr = (Code.DTOWrappers.ReviewDocumentDTOWrapper)e.Item.DataItem;
				System.Web.UI.WebControls.Label lblDocumentType = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblDocumentType");
				// The document id comes from the text of cell 5, and the preview link is the first
				// control of cell 4, so these indices follow the grid's column layout.
				string documentId = e.Item.Cells[5].Text;
				System.Web.UI.WebControls.Label lbl1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblFileName");
				// The file name is HTML-encoded before DisplayIcons builds the label markup around
				// it.
				lbl1.Text = System.Web.HttpUtility.HtmlEncode(wr.FileName);
                lbl1.Text = _bsMgr.DisplayIcons("document",
                    lbl1.Text, wr.ExtSource, wr.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);
				System.Web.UI.WebControls.Image imgFormat = (System.Web.UI.WebControls.Image)e.Item.FindControl("ImgFormatName");
				// The format icon path is built from the format name; a format named X gives
				// ../Images/FileFormat/X.gif.
				imgFormat.ImageUrl = "../Images/FileFormat/" + wr.DocumentDTO.FormatName + ".gif";
				System.Web.UI.WebControls.HyperLink previewButton = (System.Web.UI.WebControls.HyperLink)e.Item.Cells[4].Controls[0];
				SetupPreviewButton(previewButton, documentId,
								   lblDocumentType, wr);
			}
		} // grd_Files_ItemDataBound

		private void SetupPreviewButton(System.Web.UI.WebControls.HyperLink previewButton, string documentId,
										System.Web.UI.ITextControl lblDocumentType, Code.DTOWrappers.ReviewDocumentDTOWrapper wr) {

			// Only show preview buttons if the review flow definition says so
			Code.ReviewFlow.IReviewFlowUi reviewFlowUi = AppManager.GetReviewFlow(ReviewDto.ReviewFlow);
			// When the link is hidden here, the document-type label and column are left untouched
			// for this row.
			if (!reviewFlowUi.ManageReview.ShowPreviewButton) {
				previewButton.Visible = false;
				return;
			} // if

			// Determine document status
			string status = wr.PreparationStatus;
			// Until preparation is complete, the link only shows an alert, with one text for a
			// failed preparation and another for any other unfinished status. It then returns
			// false, so the browser does not navigate.
			if (!status.Equals(Interface.StatusCodes.STATUS_QUEUE_COMPLETE)) {
				string statusText = status.Equals(Interface.StatusCodes.STATUS_QUEUE_FAILED) ?
					Resources.EditReview.CustomResource6 :Resources.EditReview.CustomResource7;
				previewButton.Attributes["onclick"] = "alert(" + Common.Utils.QuoteForJavascript(Resources.EditReview.CustomResource12 +
                    statusText) + ");return false;";
				previewButton.NavigateUrl = "javascript:void(0);";
			} else {
				// A ready document opens through Default.aspx, in the window named preview, with
				// the phase and document ids.
				previewButton.NavigateUrl = string.Format("Default.aspx?action=loaddocumentandquit&reviewid={0}&documentid={1}",
														 SelectedReviewId, documentId);
				previewButton.Target = "preview";
			} // else

			// Show a notice in case of feedback or reference documents
			if (wr.Dto.ReferenceOnly || (wr.Dto.DocumentDTO.DocumentType != null &&
				wr.Dto.DocumentDTO.DocumentType == "FB")) {
				// This code only ever switches the document-type column on; once one row is
				// reference-only or feedback, the column stays visible for the whole grid.
				grd_Files.Columns[2].Visible = true;
				// Reference-only takes precedence: a reference document of type FB is labelled
				// ref.
				if (wr.Dto.ReferenceOnly)
					lblDocumentType.Text = "ref";
				else if(!wr.Dto.ReferenceOnly && wr.Dto.DocumentDTO.DocumentType == "FB")
					lblDocumentType.Text = "FDBK";
			} else {
				lblDocumentType.Text = string.Empty;
			}

			previewButton.Text = Resources.EditReview.CustomResource13;

			// Non-authors lose the link if they are workgroup admins but not system admins, or
			// system admins while the enter-any-review configuration is off. For example, a
			// non-author system admin with that configuration on keeps it, and so does a
			// non-author with neither admin right.
			if (!_isAuthor &&
				((!_isSysAdmin && _isWgAdmin) || (_isSysAdmin && !_EnterAnyReview)))
				previewButton.Visible = false;
		} // SetupPreviewButton


		private void LoadReviewList() {
			Interface.DTOs.ReviewDTO[] phases = Code.WebUtils.ListChildReviews(_bsMgr, _loginContext, _reviewId);

			// Other handlers read grd_Phases.DataKeys as each row's review id and use the row
			// index plus one as the phase number.
			grd_Phases.DataSource = MakeWrapperDataSource(phases, typeof(Code.DTOWrappers.ReviewDTOWrapper));
			grd_Phases.DataBind();
		} // LoadReviewList

		private void EditReviewDetails(int phase, int reviewId) {
			// Opens the inline form inside the phase list and hides the navigation buttons until
			// save or cancel.
			pnl_MultiPhaseDocument.Visible = false;
			pnl_MultiPhase.Visible = true;

			_editReviewId = reviewId;
			pnl_EditReview.Visible = true;
			pnl_Buttons.Visible = false;

			// Validators run only while the form is open, so Next, Previous and grid commands can
			// still post back when it is closed.
			EnableValidators(true);

			lit_EditPhase.Text = phase.ToString();
			// A new phase gets the parent's title transformed with a suffix made of a resource
			// text and the phase number, an empty description and a default of 2 days.
			if (_editReviewId == -1) {
				Interface.DTOs.ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
				string titleSuffix = string.Format("{0}{1}", Resources.NewReview5.CustomResource5, phase);
				txt_Title.Text = _bsMgr.TransformTitle(reviewDto.Title, string.Empty, titleSuffix);
				txt_Description.Text = "";
				txt_Duration.Text = "2";
			} else {
				Interface.DTOs.ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, _editReviewId);
				txt_Title.Text = reviewDto.Title;
				txt_Description.Text = reviewDto.Description;
				// Duration is stored in seconds and shown in days; for example, 172800 seconds
				// shows as 2.
				txt_Duration.Text = System.TimeSpan.FromSeconds(reviewDto.Duration).TotalDays.ToString();
			} // else
		} // EditReviewDetails

		private void SaveReviewDetails() {
			Interface.DTOs.ReviewDTO reviewDto;
			// -1 is the marker that lnk_AddPhase_Click passes to EditReviewDetails.
			bool newlyCreated = _editReviewId == -1;
			if (newlyCreated) {
				Interface.DTOs.ReviewDTO review = _bsMgr.GetReview(_loginContext, _reviewId);
				reviewDto = new Interface.DTOs.ReviewDTO();
				// A new phase becomes a child of the page's review and copies its Independent
				// flag.
				reviewDto.ParentReviewId = _reviewId;
				reviewDto.Independent = review.Independent;
			} else {
				reviewDto = _bsMgr.GetReview(_loginContext, _editReviewId);
			} // else

			reviewDto.Title = txt_Title.Text;
			reviewDto.Description = txt_Description.Text;
			// Days from the form become seconds, so 3 gives 259200. The end date is recomputed
			// only for a phase whose start date is set.
			reviewDto.Duration = (int)System.TimeSpan.FromDays(int.Parse(txt_Duration.Text)).TotalSeconds;
			if(reviewDto.StartDate != System.DateTime.MinValue)
				reviewDto.EndDate = reviewDto.StartDate.AddSeconds(reviewDto.Duration);

			// SaveReview returns the id that the participant, configuration lookup and settings
			// below use for a new phase.
			int reviewId = _bsMgr.SaveReview(_loginContext, reviewDto);

			if (newlyCreated) {
				//Add Owner as default Participant
				Interface.DTOs.ParticipantDTO participantDto = new Interface.DTOs.ParticipantDTO();
				participantDto.ReviewId = reviewId;
				participantDto.SubjectId = _loginContext.SubjectId;
				participantDto.Status = Interface.StatusCodes.STATUS_PARTICIPANT_OWNER;
				// The owner role comes from the configuration of the new phase itself, which is
				// why it is read after SaveReview.
				participantDto.Role = _bsMgr.GetConfiguration(_loginContext, Interface.Configs.ObjectType.REVIEW,
					reviewId, Interface.Configs.CONFIG_OWNER_DEFAULT_ROLE).StringParam1;

				// The zone role is copied from the first owner found among the parent review's
				// participants; if there is none, it keeps the DTO's default.
				Interface.DTOs.ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, _reviewId, false);
				foreach(Interface.DTOs.ParticipantDTO p in participants) {
					if (p.Status == Interface.StatusCodes.STATUS_PARTICIPANT_OWNER) {
						participantDto.ReviewZoneRole = p.ReviewZoneRole;
						break;
					}
				}

				_bsMgr.SaveParticipant(_loginContext, participantDto);

				// duplicate options from parent review for the child ...
				CreateReviewOptions(reviewId);

				// Runs after CreateReviewOptions, which deletes all review settings of the phase
				// before saving the copies.
				_bsMgr.SaveReviewMetricsSnapshot(_loginContext, _loginContext.WorkgroupId, reviewId);
			} else {
				// recalc due date ...
				Interface.DTOs.ReviewDTO parentReview = _bsMgr.GetReview(_loginContext, _reviewId);
				// Once the parent review has begun, its end date becomes its start plus the sum of
				// all phase durations. The list is read after the save, so the edited value
				// counts; phases of 2 and 3 days put the end 5 days after the start.
				if (parentReview.Status != Interface.StatusCodes.STATUS_REVIEW_NOT_STARTED &&
					parentReview.Status != Interface.StatusCodes.STATUS_REVIEW_STARTING &&
					parentReview.Status != Interface.StatusCodes.STATUS_REVIEW_ON_HOLD) {
					Interface.DTOs.ReviewDTO[] childs = Code.WebUtils.ListChildReviews(_bsMgr, _loginContext, _reviewId);
					int newDuration = 0;
					foreach (Interface.DTOs.ReviewDTO r in childs)
						newDuration += r.Duration;

					parentReview.EndDate = parentReview.StartDate.AddSeconds(newDuration);
					_bsMgr.SaveReview(_loginContext, parentReview);
				}
			} // else

			// Closes the form and rebinds so the grid shows the saved values.
			CancelReviewDetails();
			LoadReviewList();
		} // SaveReviewDetails

		/// <summary>Creates a copy of the review options of the parent (this) review and 
		/// assigns those options to the new child review ...</summary>
		/// <param name="childReviewId"></param>
		private void CreateReviewOptions(int childReviewId) {
			// get all review options for the parent ...
			Interface.DTOs.SettingsDTO templ = new Interface.DTOs.SettingsDTO();
			// The same template object serves both queries; only RefObjectId changes between them.
			templ.RefObjectType = Interface.SystemSettings.OBJECT_TYPE_REVIEW;
			templ.RefObjectId = _reviewId;

			Interface.DTOs.SettingsDTO[] reviewOptions = _bsMgr.ListSettings(_loginContext, templ, 0, -1);

			templ.RefObjectId = childReviewId;
			// The phase's existing settings must be read now, before the DeleteSettings call below
			// removes them.
			Interface.DTOs.SettingsDTO[] currentOptions = _bsMgr.ListSettings(_loginContext, templ, 0, -1);

			System.Collections.ArrayList r = new System.Collections.ArrayList();
			bool foundReminderSetting = false;
		    foreach (Interface.DTOs.SettingsDTO s in
                System.Linq.Enumerable.Where<Interface.DTOs.SettingsDTO>(reviewOptions, (x =>
                        x.EntryName != Interface.SystemSettings.ENTRY_NAME_REVIEW_HAS_REVIEW_METRICS_SNAPSHOT))) {
				// leave out the metrics settings, object may not exist yet ...
				if (s.EntryName == Interface.SystemSettings.ENTRY_NAME_EMAIL_OPTIONS &&
					s.StringParam1 == Interface.EmailQueues.EMAIL_TYPE_REMINDER)
					foundReminderSetting = true;
				// Each copied parent setting is retargeted at the phase and has its ObjectId
				// zeroed before it is saved.
				s.RefObjectId = childReviewId;
				s.ObjectId = 0;
				r.Add(s);
			} // foreach
			if (foundReminderSetting == false) {
				// copy reminder option from review template 
				// to ensure that phase reviews always have a 
				// reminder setting.
				foreach (Interface.DTOs.SettingsDTO s in currentOptions) {
					if (s.EntryName == Interface.SystemSettings.ENTRY_NAME_EMAIL_OPTIONS &&
						s.StringParam1 == Interface.EmailQueues.EMAIL_TYPE_REMINDER) {
						// These settings already belong to the phase, so only ObjectId is reset.
						s.ObjectId = 0;
						r.Add(s);
					} // if
				} // foreach
			} // if

			// Clears every review setting of the phase, so the saved array becomes its complete
			// set.
			_bsMgr.DeleteSettings(_loginContext, Interface.SystemSettings.OBJECT_TYPE_REVIEW, childReviewId, null);
			_bsMgr.SaveSettings(_loginContext, (Interface.DTOs.SettingsDTO[])r.ToArray(typeof(Interface.DTOs.SettingsDTO)), false);
		} // CreateReviewOptions

		private void CancelReviewDetails() {
			// Resetting to 0 means no phase is open in the form.
			_editReviewId = 0;
			pnl_EditReview.Visible = false;
			pnl_Buttons.Visible = true;

			EnableValidators(false);
		} // CancelReviewDetails

		/// <summary>
		/// Returns from the document list to the phase list and closes any open edit form.
		/// </summary>
		private void CancelLoadReviewDocument() {
			_editReviewId = 0;
			pnl_MultiPhase.Visible = true;
			pnl_MultiPhaseDocument.Visible = false;
			pnl_EditReview.Visible = false;
			pnl_Buttons.Visible = true;

			EnableValidators(false);
		} // CancelLoadReviewDocument
		

		private void EnableValidators(bool on) {
			val_TitleValidator.Enabled = on;
			cv_TitleUnique.Enabled = on;
			val_DescriptionValidator.Enabled = on;
			val_DurationDays.Enabled = on;
			val_DurationMandatory.Enabled = on;
		} // EnableValidators

		private void DeletePhase(int reviewId) {
            _bsMgr.DeleteReview(_loginContext, reviewId);
			LoadReviewList();
			// Returns to the phase list view after the grid has been rebound without the deleted
			// phase.
			CancelLoadReviewDocument();
		} // DeletePhase

	   protected override void OnInit(System.EventArgs e) {
		   // Attaches the phase grid, uniqueness validator and PreRender handlers before the base
		   // initialization runs.
		   InitializeComponent();
		   base.OnInit(e);
	   }
	   
	   private void InitializeComponent() {
			grd_Phases.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_Phases_ItemCommand);
			grd_Phases.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grd_Phases_ItemDataBound);
			cv_TitleUnique.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.cv_TitleUnique_ServerValidate);
			this.PreRender += new System.EventHandler(this.NewReview5_PreRender);

	   } // InitializeComponent

	   protected void cmd_Next_Click(object sender, System.EventArgs e) {
			// Both navigation links pass the review id and current mode to the next or previous
			// wizard page.
			Response.Redirect("EditReview.aspx?reviewid=" + _reviewId + "&mode=" + Code.WizardMode.ToString(_mode));
		} // Click

		protected void cmd_Previous_Click(object sender, System.EventArgs e) {
			Response.Redirect("NewReview4WithSubteam.aspx?reviewid=" + _reviewId + "&mode=" + Code.WizardMode.ToString(_mode));
		} // Click

		private void grd_Phases_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			int phase = e.Item.ItemIndex;
			// The row index gives the displayed phase number and DataKeys gives the phase's review
			// id, with 0 passed as the fallback.
			int reviewId = Common.Utils.ParseOptionalInt(grd_Phases.DataKeys[e.Item.ItemIndex], 0);

			if (e.CommandName == "edit")
				EditReviewDetails(phase + 1, reviewId);
			else if (e.CommandName == "delete")
				DeletePhase(reviewId);
			else if (e.CommandName == "document")
				LoadReviewDocument(reviewId);
		} // grd_Phases_ItemCommand

		protected void lnk_Save_Click(object sender, System.EventArgs e) {
			// A failed title, description or duration check leaves the form open with its
			// messages.
			if (!IsValid)
				return;

			try {
				SaveReviewDetails();
			} catch (Common.TaraUserException ex) {
				lbl_Warning.Text = ex.UserMessage;
				lbl_Warning.Visible = true;
			} // catch
		} // lnk_Save_Click

		protected void lnk_Cancel_Click(object sender, System.EventArgs e) {
			CancelReviewDetails();
		} // lnk_Cancel_Click

		protected void NewReview5_PreRender(object sender, System.EventArgs e) {
			Code.WebUtils.ProcessFooter(grd_Phases, null);
			// Saved on every render so the next PageLoadEvent can cast it back directly.
			ViewState["_editReviewId"] = _editReviewId;
		} // NewReview_PreRender

		protected void lnk_AddPhase_Click(object sender, System.EventArgs e) {
			// The new phase is numbered after the existing rows, so 2 phases give phase 3, and -1
			// marks it as new.
			EditReviewDetails(grd_Phases.DataKeys.Count + 1, -1);
		} // lnk_AddPhase_Click

		private void grd_Phases_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
			if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Header &&
                e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Footer) {
				e.Item.Cells[0].Attributes["width"] = "100%";
                var lnk1 = (System.Web.UI.WebControls.LinkButton)e.Item.FindControl("lnk_Delete");
                // Returning the client confirmDeletePhase result lets a false answer cancel the
                // delete postback.
                lnk1.Attributes["onclick"] = "return confirmDeletePhase(this);";

				// The first control of cell 3 may not be a LinkButton, so the as-cast result is
				// checked before its text is set.
				var lnk2 = e.Item.Cells[3].Controls[0] as System.Web.UI.WebControls.LinkButton;
                if (lnk2 != null) {
                    lnk2.Text = Resources.EditReview.CustomResource13;
                } // if
			} // if
		} // grd_Phases_ItemDataBound

		private void cv_TitleUnique_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args) {
			// Compares the entered title, exactly and case-sensitively, with the first-cell text
			// of every other row. A new phase (-1) matches no row key, so every row is checked.
			for (int i = 0; i < grd_Phases.Items.Count; i++) {
				int reviewId = Common.Utils.ParseOptionalInt(grd_Phases.DataKeys[i], 0);
				if (reviewId != _editReviewId) {
					var title = grd_Phases.Items[i].Cells[0].Text;
					if (title == txt_Title.Text) {
						args.IsValid = false;
						return;
					} // if
				} // if
			} // for i
			args.IsValid = true;
		} // cv_TitleUnique_ServerValidate

		/// <summary>
		/// Closes the document list and shows the phase list again.
		/// </summary>
		protected void cmd_OK_MultiPhaseDocument_Click(object sender, System.EventArgs e) {
			CancelLoadReviewDocument();
		} // Click

	} // NewReview5 klass
} // namespace
