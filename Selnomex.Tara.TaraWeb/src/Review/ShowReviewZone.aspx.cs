/*
 * Shows a review zone, a range of paragraphs in a document, and saves it with its roles once the
 * range is valid. The first load reads the zone named by editid with its participant roles, or
 * builds a new one on a single paragraph, and keeps it in ViewState; postbacks restore it from
 * there. A save first checks the title. It then checks that the start-to-end range reaches the end
 * paragraph, and that no other listed zone of the same review and document shares a paragraph with
 * it. After a successful save it refreshes the controller's zone list.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

#endregion Using

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Shows one review zone (from the review-zones tab) and saves its title, description and
	/// paragraph range with its roles. Without an editid a new zone is started on the paragraph given.
	/// </summary>
	public partial class ShowReviewZone : TaraPage
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private const string VS_ZONE = "ShowReviewZone.Zone";

		protected ReviewController _controller;
		protected string _vid;
		protected string _inlineEditingMode;
		protected int _documentId;
		protected string _paragraphId;
		protected EditDTO _zone;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;
			_vid = Request["vid"];
			_controller = ReviewController.Get(Session, _vid);
			_documentId = Utils.ParseOptionalInt(Request["documentid"], _controller != null ? _controller.DocumentId : 0);
			_paragraphId = Utils.ParseOptionalString(Request["paragraphid"], Selnomex.Tara.BSInterface.Edits.NO_PARAGRAPH);
			_inlineEditingMode = Utils.ParseOptionalString(Request["InlineEditingMode"], "False");
			lbl_ErrMesg.Text = "";

			if (IsPostBack)
			{
				_zone = (EditDTO)ViewState[VS_ZONE];
				return;
			}

			if (Request["editid"] != null)
			{
				_zone = BSInterface.Edits.GetEdit(LoginContext, int.Parse(Request["editid"]));
				ListEditRoleDTO roleList = new ListEditRoleDTO();
				roleList.EditId = _zone.ObjectId;
				// The roles are read apart from the zone and attached to it, so the later
				// SaveZoneAndRoles call receives them.
				_zone.EditRoleDTOs = BSInterface.Edits.ListParticipantEditRole(LoginContext, roleList).ToList();
			}
			else
			{
				_zone = new EditDTO();
				_zone.ReviewId = _controller != null ? _controller.ReviewId : 0;
				_zone.DocumentId = _documentId;
				_zone.SubjectId = LoginContext.SubjectId;
				_zone.StartParagraphId = _paragraphId;
				_zone.EndParagraphId = _paragraphId;
				// A new zone gets an empty role list, not null.
				_zone.EditRoleDTOs = new List<EditRoleDTO>();
			}
			ViewState[VS_ZONE] = _zone;

			txt_Title.Text = _zone.Title;
			txt_Description.Text = _zone.Description;
			txt_StartParagraphId.Text = _zone.StartParagraphId;
			txt_EndParagraphId.Text = _zone.EndParagraphId;
		}

		protected void lnk_Save_Click(object sender, EventArgs e)
		{
			string title = txt_Title.Text.Trim();
			string startId = txt_StartParagraphId.Text.Trim();
			string endId = txt_EndParagraphId.Text.Trim();

			// Each failed check shows its message and returns before any field of _zone is
			// changed.
			if (title.Length == 0)
			{
				lbl_ErrMesg.Text = Resources.ShowReviewZone.CustomResource22;
				return;
			}

			// The range read from the start must reach the end paragraph; otherwise the end lies before it.
			string[] range = BSInterface.Edits.GetExistingRange(LoginContext, _zone.DocumentId, startId, endId);
			if (range == null || !range.Contains(endId))
			{
				lbl_ErrMesg.Text = Resources.ShowReviewZone.CustomResource21;
				return;
			}

			ListEditDTO listDto = new ListEditDTO();
			listDto.ReviewId = _zone.ReviewId;
			listDto.DocumentId = _zone.DocumentId;
			listDto.ExcludeObjectId = _zone.ObjectId;
			// The listing is asked to leave completed edits out of the overlap check.
			listDto.NotIncludeCompletedEdit = true;
			foreach (EditDTO other in BSInterface.Edits.ListEdits(LoginContext, listDto))
			{
				if (other.ObjectId == _zone.ObjectId)
				{
					continue;
				}
				string[] otherRange = BSInterface.Edits.GetExistingRange(LoginContext, _zone.DocumentId, other);
				// Any shared paragraph refuses the save. For example, this zone from p3 to p5
				// covers p3, p4 and p5, and another zone from p5 to p7 shares p5.
				if (otherRange != null && otherRange.Intersect(range).Any())
				{
					lbl_ErrMesg.Text = Resources.ShowReviewZone.CustomResource24;
					return;
				}
			}

			_zone.Title = title;
			_zone.Description = txt_Description.Text.Trim();
			_zone.StartParagraphId = startId;
			_zone.EndParagraphId = endId;
			try
			{
				// The returned id replaces ObjectId, so a new zone saved twice from this page
				// sends its id the second time.
				_zone.ObjectId = BSInterface.Edits.SaveZoneAndRoles(LoginContext, _zone);
				ViewState[VS_ZONE] = _zone;
				if (_controller != null)
				{
					_controller.RefreshReviewZoneList();
				}
			}
			catch (TaraUserException tue)
			{
				Log.Warn("Review zone not saved: " + tue.Message);
				lbl_ErrMesg.Text = System.Web.HttpUtility.HtmlEncode(tue.Message);
			}
		}
	}
}
