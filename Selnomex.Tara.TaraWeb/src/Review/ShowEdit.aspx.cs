/*
 * Shows one paragraph edit and saves its title and description, keeping the edit in ViewState
 * between requests. The first load reads the edit named by editid, or builds a new one on the
 * given paragraph, stores it and fills the boxes. Each postback restores it from ViewState and
 * returns early, so the boxes keep the typed text that lnk_Save_Click reads. A save that succeeds
 * refreshes the session's review controller, when there is one.
 */
#region Using

using System;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

#endregion Using

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Shows one edit of a paragraph (from the edits tab) and saves its title and description.
	/// Without an editid a new edit is started on the paragraph given.
	/// </summary>
	public partial class ShowEdit : TaraPage
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private const string VS_EDIT = "ShowEdit.Edit";

		protected ReviewController _controller;
		protected string _vid;
		protected string _inlineEditingMode;
		protected int _documentId;
		protected string _paragraphId;
		protected EditDTO _edit;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;
			_vid = Request["vid"];
			_controller = ReviewController.Get(Session, _vid);
			// With no documentid in the request, the controller's document is used, or 0 when the
			// session has no controller for this vid.
			_documentId = Utils.ParseOptionalInt(Request["documentid"], _controller != null ? _controller.DocumentId : 0);
			_paragraphId = Utils.ParseOptionalString(Request["paragraphid"], Selnomex.Tara.BSInterface.Edits.NO_PARAGRAPH);
			_inlineEditingMode = Utils.ParseOptionalString(Request["InlineEditingMode"], "False");

			lit_Header.Text = Resources.ShowEdit.editParagraph;
			// Cleared on every request, so an error from an earlier save does not stay on the
			// page.
			lbl_ErrMesg.Text = "";

			if (IsPostBack)
			{
				_edit = (EditDTO)ViewState[VS_EDIT];
				return;
			}

			if (Request["editid"] != null)
			{
				_edit = BSInterface.Edits.GetEdit(LoginContext, int.Parse(Request["editid"]));
			}
			else
			{
				_edit = new EditDTO();
				_edit.ReviewId = _controller != null ? _controller.ReviewId : 0;
				_edit.DocumentId = _documentId;
				_edit.SubjectId = LoginContext.SubjectId;
				_edit.StartParagraphId = _paragraphId;
				_edit.EndParagraphId = _paragraphId;
			}
			ViewState[VS_EDIT] = _edit;

			lit_paragraphId.Text = System.Web.HttpUtility.HtmlEncode(_edit.StartParagraphId);
			txt_Title.Text = _edit.Title;
			txt_Description.Text = _edit.Description;
		}

		protected void lnk_Save_Click(object sender, EventArgs e)
		{
			_edit.Title = txt_Title.Text.Trim();
			_edit.Description = txt_Description.Text.Trim();
			try
			{
				// The id SaveEdit returns is kept on the edit, so later postbacks restore the edit
				// with it.
				_edit.ObjectId = BSInterface.Edits.SaveEdit(LoginContext, _edit);
				ViewState[VS_EDIT] = _edit;
				if (_controller != null)
				{
					_controller.RefreshEditList();
				}
			}
			catch (TaraUserException tue)
			{
				Log.Warn("Edit not saved: " + tue.Message);
				lbl_ErrMesg.Text = System.Web.HttpUtility.HtmlEncode(tue.Message);
			}
		}
	}
}
