using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class FlexibleEditZone : Selnomex.Tara.TaraWeb.Code.TaraPage
	{
		protected BSInterface.DTOs.ReviewDTO _review = null;
		protected BSInterface.DTOs.EditDTO _editDto = null;
		protected int _reviewId;
		protected String _vid;

		protected Selnomex.Tara.TaraWeb.Code.ReviewController _controller;
		protected int _documentId;
		protected String _paragraphId;
		protected String _commentLocation;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			// Both the viewer id and the paragraph id are required; when either is missing the
			// page does nothing and renders empty, without creating any edit.
			_vid = Shared.SharedUtils.NVL(Request["vid"], "");
			_paragraphId = Shared.SharedUtils.NVL(Request["paragraphid"],"");
			if (_vid == "" || _paragraphId == "") return;
			
			_controller = Selnomex.Tara.TaraWeb.Code.ReviewController.Get(Session, _vid);
			if (_controller == null)
			{
				// The redirect normally ends the request, so the controller fields below are read
				// only when a controller was found for this vid.
				Response.Redirect(_appMgr.Logging.GetErrorRedirectUrl(Code.Logging.ErrorType.NO_REVIEW_CONTROLLER));
			}
			_commentLocation = _controller.CommentLocation;
			_reviewId = _controller.ReviewId;
			_documentId = _controller.DocumentId;

			if (!this.Page.IsPostBack)
			{
				// The quick edit is created only on the first load; a postback must not save a
				// second edit for the same paragraph.
				BSInterface.DTOs.EditDTO editDto = _bsMgr.GetSmartEditRange(_loginContext, _documentId, _controller.DocumentDTO.ModificationCount, _paragraphId, false);

				// Prepare the list of edits to check for overlaps
				ArrayList al = _controller.GetEditList();
				// The edits already held by the controller are copied into an array so the range
				// check can test the new range for overlaps against them.
				BSInterface.DTOs.EditDTO[] existingEdits = new BSInterface.DTOs.EditDTO[al.Count];
				al.CopyTo(existingEdits);

				// If edit range is not returned (might be the paragraph was deleted) or validation fails
				if ((null == editDto) || !_bsMgr.ValidateSmartEditRange(_loginContext, _documentId, editDto, existingEdits))
				{
					// Create the (potentially) invalid edit and pass it on to the edit save page
					editDto = new BSInterface.DTOs.EditDTO();
					editDto.DocumentId = _documentId;
					editDto.StartParagraphId = _paragraphId;
					editDto.EndParagraphId = _paragraphId;
					editDto.Description = String.Empty;
				}

				// set the non-paragraph related fields and save the edit
				editDto.SubjectId = _loginContext.SubjectId;
				editDto.ReviewId = Convert.ToInt32(_reviewId);
				editDto.Title = "Quick edit";
				editDto.IsEditInWordEnabled = true;
				// The id returned by the save is carried in the redirect so the document is opened
				// for that edit.
				int editId = _bsMgr.SaveEdit(_loginContext, editDto);

				// Save the edit and call save the document using edit version
				string servletCallUrl = "ViewDocument.aspx?documentid=" + _documentId + 
					"&reviewid=" + _reviewId + 
					"&editid=" + editId + 
					"&origformat=true" + 
					"&showmarkup=true" + 
					"&commentselection=" + Common.Utils.QuoteForJavascript("Download", Common.Utils.EncodeContentType.None) +
					"&resetselection=false" +
					"&editdownload=true" + 
					"&vid=" + _vid;
				// The query string keeps the original format with markup shown and carries the
				// same vid, so the opened document stays tied to this review controller.
				Response.Redirect(servletCallUrl);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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

		}
		#endregion
	}
}
