using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	///		Summary description for Review Panel Frame (GeneralPanel)
	/// </summary>
	public class GeneralPanel : System.Web.UI.MasterPage
	{
		protected string _vid;
		protected string _paragraphId;

		protected Literal litPageTitle;
		protected ContentPlaceHolder cphHead;
		protected HtmlForm form1;
		protected Literal litPanelTitle;
		protected HyperLink hplParagraphId;
		protected HyperLink hplTabFeeback;
		protected LinkButton lbtRefresh;
		protected ContentPlaceHolder cphContent;
		protected ContentPlaceHolder cphInformation;

		/// <summary>
		///		Code: runs at page load
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			_vid = Utils.ParseOptionalString(Request["vid"], string.Empty);
			// "-1" stands for no paragraph selected; the other methods in this panel test for that
			// same value.
			_paragraphId = Utils.ParseOptionalString(Request["paragraphid"], "-1");

			if (!IsPostBack)
			{
				ReviewController controller = GetController(_vid);

				ResetControlAssignments(controller);
				// Must run after the controls are set up: for paragraph "-1" it redirects away
				// from the panel.
				DisplayProperTabList(controller);

				//this will update URL in the banner,so Ctrl-R in IE will refresh LP at the same paragraphId
				RecordNavigationByParagraphId(controller.paragraphId);
			}
		}

		/// <summary>
		/// A separate method for showing Feedback tab.
		/// </summary>
		public void SelectFeedbackTab(ReviewController controller)
		{
			// Both resource strings are format strings that take the document title as their first
			// argument.
			litPageTitle.Text = string.Format(GetLocalResourceObject("litPageTitle_Feedback").ToString(), System.Web.HttpUtility.HtmlEncode(controller.DocumentDTO.Title));
			litPanelTitle.Text = string.Format(GetLocalResourceObject("litPanelTitle_Feedback").ToString(), System.Web.HttpUtility.HtmlEncode(controller.DocumentDTO.Title));
			hplTabFeeback.CssClass = "tabselected";
		}

		/// <summary>
		///		Takes a vid and returns a ReviewController instance
		///		Checks to see if reivewController is null and redirects appropriately
		/// </summary>
		/// <param name="vid">The string guid of the review controller</param>
		/// <returns>The ReviewController instance</returns>
		private ReviewController GetController (string vid)
		{
			AppManager appManager = AppManager.GetInstance(Application);

			ReviewController controller = ReviewController.Get(Session, vid);
			if (controller == null) 
			{
				// The redirect normally ends the request, so callers never see a null controller.
				Response.Redirect(appManager.Logging.GetErrorRedirectUrl(Code.Logging.ErrorType.NO_REVIEW_CONTROLLER));
			}
			return controller;
		}

		/// <summary>
		///		Sets the display information for the paragraph to the left of the document frame
		///		Uses fileFormatAdapter for different, format-specific outputs
		/// </summary>
		private string GetDisplayParagraphInfomration(ReviewController controller)
		{
			string paragraphidText;

			// The fallback "go" icon and prompt are shown when the controller has no paragraph or
			// holds the "-1" marker.
			if (controller.paragraphId != null && controller.paragraphId.ToString() != "-1")
			{
				string formatName = controller.DocumentDTO.FormatName;
				bool allowAsImageReview = controller.AllowPdfAsImageReview;

				switch (formatName)
				{
					// For the Excel formats, the paragraph label is prefixed with the name of the
					// sheet that holds it.
					case "MSExcel":
					case "MSExcelXlsx":
					case "MSExcelXlsm":
					case "MSExcelXltm":
					case "MSExcelXltx":
					case "MSExcelXlam":
					case "MSExcelXlsb":
					case "MSExcelXlt":
						string sheetName = controller.DocumentMap.GetSectionId(controller.paragraphId);
						// Sheet names longer than 16 characters are cut to 16 and marked with
						// "...", so a 20-character name shows its first 16 characters followed by
						// "... ".
						if (sheetName.Length > 16)
						{
							paragraphidText = sheetName.Substring(0, 16) + "... " + 
								controller.FileFormatAdapter.FormatParagraphIdForDisplay(controller.paragraphId.ToString(), allowAsImageReview);
						}
						else
						{
							paragraphidText = sheetName + " " + 
								controller.FileFormatAdapter.FormatParagraphIdForDisplay(controller.paragraphId.ToString(), allowAsImageReview);
						}
						break;
					default:
						paragraphidText = 
							controller.FileFormatAdapter.FormatParagraphIdForDisplay(controller.paragraphId.ToString(), allowAsImageReview);
						break;
				}
			}
			else
			{
				paragraphidText = "<img border ='0' src='../Images/iconGObig.gif' style='vertical-align: middle' />" + Resources.ShowMarkup.CustomResource5;
			}

			return paragraphidText;
		}

		/// <summary>
		///		Change values in the parcipant banner based on the controller
		/// </summary>
		private void ResetControlAssignments(ReviewController controller)
		{
			hplParagraphId.Text = GetDisplayParagraphInfomration(controller);
			// The NavigateUrl set in markup acts as a format template; its {0} is filled with the
			// paragraph id. After one fill the placeholder is gone, so a second call does not
			// change it.
			hplParagraphId.NavigateUrl = string.Format(hplParagraphId.NavigateUrl, controller.paragraphId);
		  
			// The feedback tab template takes {0} for the paragraph id and {1} for the vid.
			hplTabFeeback.NavigateUrl = string.Format(hplTabFeeback.NavigateUrl, controller.paragraphId, controller.Vid);
		}

		/// <summary>
		///		Sets visibility for certain tabs based on document type
		/// </summary>
		private void DisplayProperTabList(ReviewController controller)
		{
			// With no paragraph selected the panel is replaced by ShowMarkup, and the frame is
			// reloaded in full so the Refresh button keeps working.
			if (controller.paragraphId == "-1")
			{
				//hide the general panel if there is no paragraph id
				//banner & content have to be reloaded for Refresh button to work
				Response.Redirect("ShowMarkup.aspx" + "?documentId=" + controller.DocumentId + "&paragraphid=" + controller.paragraphId + "&vid=" + controller.Vid);
			}

			// The feedback tab is shown only for documents of type "FB".
			hplTabFeeback.Visible = controller.DocumentDTO.DocumentType == "FB";
		}

		/// <summary>
		///		Causes client script to set the topmost frame's "banner" attr. to the given paragraph id 
		/// </summary>
		/// <param name="paragraphId">string paragraph id of current navigation on left</param>
		private void RecordNavigationByParagraphId(string paragraphId)
		{
			ReviewController controller = GetController(_vid);
			// The id is escaped because it is placed inside a single-quoted JavaScript string
			// literal.
			string encodedParagraphId = System.Web.HttpUtility.JavaScriptStringEncode(paragraphId);

			// If the comments are in a popup window there is no review frame to speak of 
			// so set the navigator value directly - if this is a file format that can't display
			// we do the same thing because in this case we also don't have the review frame.
			//
			if (controller.CommentLocation == "popup" || controller.FileFormatDTO.FormatName.ToString() == "UNKNOWN")
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "clientScript", "<script>" +
					"try{" +
					"window.opener.getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + encodedParagraphId + "';" +
					"}catch(e){SelleTra.ModalDialog.ShowInformationDialog(e);}" +
					"</script>");
			else
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "clientScript", "<script>" +
					"try{" +
					"getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + encodedParagraphId + "';" +
					"}catch(e){}" +
					"</script>");
		}

		protected void lbtRefresh_Click(object sender, System.EventArgs e)
		{
			// Refresh updates only the banner link and rebinds both content areas; the tab list
			// and navigation script are not run again.
			ReviewController controller = GetController(_vid);

			ResetControlAssignments(controller);

			cphContent.DataBind();
			cphInformation.DataBind();
		}
	}
}
