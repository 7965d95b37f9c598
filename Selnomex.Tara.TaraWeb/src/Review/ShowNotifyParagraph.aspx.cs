/*
 * Lets a reviewer email chosen review participants about one paragraph of the document held by the
 * session's ReviewController. On load it sets the controller's tab to NOTIFY, lets the tab manager
 * redirect elsewhere, and decides whether the user is a manager delegator. A first request
 * resolves the paragraph id, writes it to the banner frame by script and fills the participant
 * grid, while a postback restores paragraph, document and format from ViewState. Send validates
 * the checked rows and form text, calls SendParagraphEmail and swaps the main panel for the done
 * panel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Delegate;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.EmailQueues;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Review 
{
	public partial class ShowNotifyParagraph : TaraPage
	{
		protected bool _closeWindow;
		protected string _formLoadMessage;
		protected string _commentLocation;


		protected ReviewController _controller;
		private ShowMarkupTabsManager TabsController { get; } = new ShowMarkupTabsManager();
		protected int _documentId;
		protected string _formatName;
		protected string _paragraphId;
		protected string recNavParagraphId;
		protected string _vid;
		protected int _MaxTextLength;


		protected TabStripCtrl tab_Action;
		protected string _javascript;

		protected bool _isTabletModeAllowed;

		/// <summary>
		/// True when the current user's participant entry is flagged ManagerDelegator; it drives
		/// the select-all-delegates button and the delegate styling of grid checkboxes.
		/// </summary>
		protected bool _isReviewManagerDelegator = false;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			_isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
			DisableNewWizardBrand = true;
			lbl_ErrMesg.Text = "";
			_MaxTextLength = _appMgr.maxTextLength;
			_vid = Request["vid"];
			
			
			this._controller = ReviewController.Get(Session, _vid);
			if (_controller == null)
			{
				// Response.Redirect(string) ends the response, so the controller uses below are
				// not reached when it is null.
				Response.Redirect(_appMgr.Logging.GetErrorRedirectUrl(Logging.ErrorType.NO_REVIEW_CONTROLLER));
			}

			//paragraphId set by clicking notify icon at toolbar menu
			if(this._controller.paragraphId != null && this._controller.paragraphId != "" &&  Utils.ParseOptionalString(Request["paragraphid"], "")=="") 
				_paragraphId = this._controller.paragraphId;
			else
				_paragraphId  = Utils.ParseOptionalString(Request["paragraphid"], "");

			// Set before PopulateTabs so the strip shows NOTIFY; if the tab manager changes the
			// mode, the next check redirects to that tab's page.
			this._controller.CurrentTabMode = ReviewController.TabMode.NOTIFY;

			this._commentLocation =  this._controller.CommentLocation;

			TabsController.PopulateTabs(this.tab_Action, this._controller, this._bsMgr, this._paragraphId, ReviewController.TabMode.NOTIFY);
			if (this._controller.CurrentTabMode != ReviewController.TabMode.NOTIFY)
			{
				string url = TabsController.GetPageUrl(this._controller.CurrentTabMode);
				this.SetUrl(url);
			}
           
			// If several entries match the user, the last one decides the flag and the button's
			// visibility.
			foreach (ParticipantDTO participant in _controller.Participants)
			{
				if (participant.SubjectId == _loginContext.SubjectId)
				{
					_isReviewManagerDelegator = participant.ManagerDelegator;
					cmd_SelectAllDelegate.Visible = _isReviewManagerDelegator;
				}
			}

			if (_isReviewManagerDelegator)
			{
				// The delegate button stays visible only when at least one participant lists this
				// user as delegator.
				var participants = _bsMgr.ListParticipantsByDelegatorId(_loginContext, _controller.ReviewId, _loginContext.SubjectId);
				if (participants == null || participants.Count == 0)
				{
					cmd_SelectAllDelegate.Visible = false;
				}
			}

			if(IsPostBack)
			{
				this._paragraphId = (string) ViewState["paragraphId"];
				// documentId falls back to the controller's document when ViewState has no entry,
				// while paragraphId and formatName can come back null.
				this._documentId = (ViewState["documentId"] as int?) ?? _controller.DocumentId;
				this._formatName = (string) ViewState["formatName"];

				//if tab click
				if(this.txt_Tabbed.Value == "0")
				{
					// txt_Tabbed carries the client's tab click, where 0 is markup, 1 bookmarks
					// and 2 edits; any other value stays on this page.
					this.SetUrl("ShowMarkup");
				}
				else if(this.txt_Tabbed.Value == "1")
				{
					this.SetUrl("ShowBookmark");
				}
				else if(this.txt_Tabbed.Value == "2")
				{
					this.SetUrl("ShowEdit");
				}

				if(_paragraphId == null)
				{
					lit_paragraphId.Text = "";
				}
				else
				{
					this.DisplayParagraphInformation();
				}

			}

			else
			{
				// An explicitly empty paragraphid reuses the controller's paragraph or "-1", and
				// an absent one becomes "-1" except for PDF, where it stays null. Example:
				// paragraphid= with controller paragraph p5 gives p5.
				string paragraphId = null;
				if(Request["paragraphid"]=="")
				{
					if(_controller.paragraphId==null)
						paragraphId = "-1";
					else
						paragraphId = _controller.paragraphId;
				}
				else
				{
					paragraphId = Request["paragraphid"];
					if(paragraphId == null && _controller.FileFormatDTO.FormatName!="PDF")
						paragraphId = "-1";
				}
				// The value X skips the banner update and the form reset, so the grid is not bound
				// on that request.
				if(paragraphId!="X")
				{
					this.recordNavigationByParagraphId(paragraphId);
					this.ResetForm(_controller.DocumentId, paragraphId);
				}
				this.DisplayParagraphInformation();
			}
			// After either branch, a paragraph with an edit in progress sends the user to the edit
			// page.
			if (_paragraphId != null && _controller.IsEditInProgress(_paragraphId))
			{
				SetUrl("ShowEdit");
			}

		}

		/// <summary>
		/// Builds page.aspx?vid=...&amp;paragraphid=..., adding documentid only for ShowMarkup,
		/// sets the controller's tab mode and redirects, which ends the request. Example:
		/// ShowBookmark with vid v1 and paragraph 12 gives
		/// ShowBookmark.aspx?vid=v1&amp;paragraphid=12.
		/// </summary>
		private void SetUrl(string page)
		{
			string url;

			url = page + ".aspx?vid=" + this._vid + "&paragraphid=" + this._paragraphId;
			if(page == "ShowMarkup")
			{
				url = url + "&documentid=" + this._documentId;
			}//into - if(page == "ShowMarkup")

			if(page != "ShowEdit")
			{
				SetNavigateMode();
			}
			else
			{
				_controller.CurrentTabMode = ReviewController.TabMode.EDITS;
			}
            
			Response.Redirect(url);
		}

		private void SetNavigateMode()
		{
			// CONTENTS also maps to the comments tab, and a mode not listed leaves the tab mode
			// unchanged.
			switch(_controller.NavigateMode)
			{
				case ReviewController.NavMode.BOOKMARKS:
					_controller.CurrentTabMode = ReviewController.TabMode.BOOKMARKS;
					break;
				case ReviewController.NavMode.COMMENTS:
					_controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;
					break;
				case ReviewController.NavMode.CONTENTS:
					_controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;
					break;
				case ReviewController.NavMode.EDITS:
					_controller.CurrentTabMode = ReviewController.TabMode.EDITS;
					break;
				case ReviewController.NavMode.REVIEWZONES:
					_controller.CurrentTabMode = ReviewController.TabMode.REVIEWZONES;
					break;
			}
		}

		/// <summary>
		/// Stores paragraph, document and format in ViewState so the postback branch can restore
		/// them, then reloads the subject and participant grid.
		/// </summary>
		private void ResetForm(int documentId, string paragraphId)
		{
			this._paragraphId = paragraphId;
			ViewState["paragraphId"] = this._paragraphId;
			this._documentId = documentId;
			ViewState["documentId"] = this._documentId;
			this._formatName = _controller.DocumentDTO.FormatName;
			ViewState["formatName"] = this._formatName;
			GetReviewDetails();
			lit_DocumentName.Text = HttpUtility.HtmlEncode(_controller.DocumentDTO.Title);
			lit_DocumentName2.Text = lit_DocumentName.Text;
		}

		protected void ShowNotifyParagraph_PreRender(object sender, EventArgs e)
		{
			WebUtils.ProcessFooter(grd_Participants, null);
			bool allowCancelButton = _controller.FileFormatDTO.FormatName == "Default";
			// The classic cancel shows unless comments open in a popup, and always for the Default
			// format; the new cancel is its exact complement.
			plc_Cancel.Visible = (this._controller.CommentLocation != "popup") || allowCancelButton;
			plc_NewCancel.Visible = !plc_Cancel.Visible;
		}

		private void GetReviewDetails()
		{
			ReviewDTO rev = _bsMgr.GetReview(_loginContext, _controller.ReviewId);
			ParticipantDTO[] Participants = _bsMgr.ListParticipantsParagraphWatch(_loginContext, _controller.ReviewId, _documentId, _paragraphId );


			// The subject is the trimmed resource prefix, the review title and a closing double
			// quote, and the description is cleared.
			this.txt_Subject.Text = Resources.ShowNotifyParagraph.CustomResource6.Trim() + rev.Title +  "\"";
			this.txt_Description.Text = ""; 

			this.grd_Participants.DataSource = MakeWrapperDataSource(Participants, typeof(ParticipantDTOWrapper));
			this.grd_Participants.DataBind();

		}

		protected void grd_Participants_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer rows carry no participant, so only data rows are cast and styled.
			if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
			{
				ParticipantDTOWrapper participantDtoWrapper = (ParticipantDTOWrapper)e.Item.DataItem;
				CheckBox chkSelected = (CheckBox)e.Item.FindControl("chk_Selected");

				if (_isReviewManagerDelegator)
				{
					// When the user is a manager delegator, rows for participants delegated by
					// that user get the classDelegate style on their checkbox.
					if (participantDtoWrapper.DelegatedBy == _loginContext.SubjectId)
					{
						chkSelected.CssClass = "classDelegate";
					}
				}
			}
		}

        #region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so the grid and PreRender handlers are attached
			// before the lifecycle raises those events.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.grd_Participants.ItemDataBound += new DataGridItemEventHandler(this.grd_Participants_ItemDataBound);
			this.PreRender += new EventHandler(this.ShowNotifyParagraph_PreRender);

		}

		#endregion

		/// <summary>
		/// Collects subject ids of checked rows in grid order; each row's data key is cast to
		/// string and parsed, so a non-numeric key throws.
		/// </summary>
		private int[] GetSubjectIds()
		{
			ArrayList subjectIds = new ArrayList();

			foreach (DataGridItem dgi in this.grd_Participants.Items)
			{
				CheckBox chk_Selected  = (CheckBox) dgi.FindControl("chk_Selected");

				if(chk_Selected.Checked)
				{
					int subjectId = int.Parse((string)this.grd_Participants.DataKeys[dgi.ItemIndex]);
					subjectIds.Add(subjectId);
				}
			}

			return (int[])subjectIds.ToArray(typeof(int));
		}

		protected void lnk_Send_Click(object sender, EventArgs e)
		{

			// Checks stop at the first failure in this order: no recipients, empty subject, empty
			// description, description over _MaxTextLength, subject over 128 characters.
			if(GetSubjectIds().Length == 0)
			{
				this.lbl_ErrMesg.Text = Resources.ShowNotifyParagraph.CustomResource7;
				return;
			}
			if(this.txt_Subject.Text.Length == 0)
			{
				this.lbl_ErrMesg.Text = Resources.ShowNotifyParagraph.CustomResource8;
				return;
			}
			
			if(this.txt_Description.Text.Length == 0)
			{
				this.lbl_ErrMesg.Text =Resources.ShowNotifyParagraph.CustomResource9;
				return;
			}

			if(this.txt_Description.Text.Length > _MaxTextLength)
			{
				this.lbl_ErrMesg.Text = Resources.ShowNotifyParagraph.CustomResource10 + _MaxTextLength + Resources.ShowNotifyParagraph.CustomResource11;
				return;
			}
			if(this.txt_Subject.Text.Length > 128)
			{
				this.lbl_ErrMesg.Text = Resources.ShowNotifyParagraph.CustomResource13 +"128"+ Resources.ShowNotifyParagraph.CustomResource12;
				return;
			}

			_bsMgr.SendParagraphEmail(_loginContext, _controller.ReviewId, _documentId, _paragraphId, GetSubjectIds(), this.txt_Subject.Text, this.txt_Description.Text);
			
			// After sending, the form panel is hidden and the done panel shown, with no redirect.
			this.pnl_MainScreen.Visible = false;
			this.pnl_Done.Visible = true;
		}

		protected void lnk_NewCancel_Click(object sender, EventArgs e)
		{
			CloseWindow();
		}

		protected void lnk_Refresh_Click(object sender, EventArgs e)
		{
			this.ResetForm(_controller.DocumentId, _paragraphId);
		}

		private void recordNavigationByParagraphId(string ParagraphId)
		{
			// A null paragraph id is recorded as -1, and the id is JavaScript-encoded before going
			// into the quoted script string.
			recNavParagraphId = (null==(object)ParagraphId)? "-1" : ParagraphId;
			string strScript;
			string jsParagraphId = HttpUtility.JavaScriptStringEncode(recNavParagraphId);
			   
			// For popups or the UNKNOWN format, the banner frame is reached through window.opener;
			// the try/catch hides client errors when that frame or field is missing.
			if(_controller.CommentLocation == "popup" || _controller.FileFormatDTO.FormatName == "UNKNOWN")
				strScript = "<script>try{window.opener.getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + jsParagraphId + "';}catch(e){}</script>";
			else
				strScript = "<script>try{getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + jsParagraphId + "';}catch(e){}</script>";

		 
			ClientScript.RegisterClientScriptBlock(this.GetType(), "clientScript", strScript);

		}//into - private void recordNavigationByParagraphId()

		

		private void CloseWindow()
		{
			_closeWindow = true;
		}

		private void DisplayParagraphInformation()
		{ 
			
			if (_paragraphId != "-1")
			{
				if(_formatName == "MSExcel" || _formatName == "MSExcelXlsx" || _formatName == "MSExcelXlsm"
					|| _formatName == "MSExcelXltm" || _formatName == "MSExcelXltx" || _formatName == "MSExcelXlam"
					|| _formatName == "MSExcelXlsb" || _formatName == "MSExcelXlt")
				{
					var sheetname = _controller.DocumentMap.GetSectionId(_paragraphId);
					// Sheet names over 16 characters are cut; for example, a 23-character name
					// keeps its first 16 characters, then "... " and the formatted paragraph id.
					if (sheetname.Length > 16)
					{
						lit_paragraphId.Text = sheetname.Substring(0, 16)	+ "... " + _controller.FileFormatAdapter.FormatParagraphIdForDisplay(_paragraphId);
					}
					else
					{
						lit_paragraphId.Text = sheetname + " " + _controller.FileFormatAdapter.FormatParagraphIdForDisplay(_paragraphId);
					}
				}
				else
					lit_paragraphId.Text = _controller.FileFormatAdapter.FormatParagraphIdForDisplay(_paragraphId);
			}
			else
				lit_paragraphId.Text = "<img border ='0' src='../Images/iconGObig.gif' style='vertical-align: middle'>" + Resources.ShowMarkup.CustomResource5;
		}


		protected void Page_PreRenderComplete(object sender, EventArgs e)
		{
			// Runs after PreRender, so the tablet buttons copy the cancel visibility that
			// PreRender has just set.
			ConfigureAdditionalButtonsForTablet();
		}

		private void ConfigureAdditionalButtonsForTablet()
		{
			if (_isTabletModeAllowed)
			{
				divTabletButtonLocation.Visible = true;
				Tbl_Buttons_Tablet.Visible = true;
				lnk_Send_Tablet.Visible = lnk_Send.Visible;
				plc_NewCancel_Tablet.Visible = plc_NewCancel.Visible;
				lnk_NewCancel_Tablet.Visible = lnk_NewCancel.Visible;
				plc_Cancel_Tablet.Visible = plc_Cancel.Visible;
				lnk_Cancel_Tablet.Visible = lnk_Cancel.Visible;
			}
			else
			{
				divTabletButtonLocation.Visible = false;
			}
		}
	}
}
