/*
 * Lets a review participant hand their part in a review over to one other user. On first load the
 * page checks access and throws if it is denied, then shows the search view and sets up the
 * embedded AddDelegateCtrl with the current user's permission flags. Picking a user raises an
 * event that switches to the edit view and stores that subject id in a hidden field. Update runs
 * the delegation, tells the review's flow that participants changed and shows the outcome. Cancel
 * returns to the search view, and Back goes to ManageReview.aspx.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using log4net;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.CommonControls;

namespace Selnomex.Tara.TaraWeb.Main
{
	/// <summary>
	/// Summary description for SimpleDelegate.
	/// </summary>
	public class SimpleDelegate  : TaraPage
	{
		#region Member Variables

		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private int _reviewId;

		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl div_SearchUser;
		protected AddDelegateCtrl ctr_AddDelegateCtrl;
		protected System.Web.UI.WebControls.Literal lit_SearchInstruction;
		protected System.Web.UI.WebControls.Label lbl_Message;
		protected System.Web.UI.WebControls.Panel pnl_Edit;
		protected System.Web.UI.WebControls.Label lbl_EditParticipant;
		protected System.Web.UI.WebControls.Label lbl_Name;
		protected System.Web.UI.WebControls.Label lbl_FullName;
		protected System.Web.UI.WebControls.HiddenField hid_TransferTo;
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.Label lbl_MailAddress;
		protected System.Web.UI.WebControls.Label lbl_SpecialInstruction;
		protected System.Web.UI.WebControls.TextBox txt_Description;
		protected System.Web.UI.WebControls.Label lbl_WarningDelegate;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_Update;
		protected System.Web.UI.WebControls.LinkButton cmd_Update;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_Cancel;
		protected System.Web.UI.WebControls.LinkButton cmd_Cancel;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_Back;
		protected System.Web.UI.WebControls.LinkButton cmd_Back;
		#endregion //MemberVariables

		#region EventHandler

		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
			// The handler is attached on every request, postbacks included, because the control
			// raises its selection event during a postback; the review id is parsed again each
			// time because fields don't survive between requests.
			ctr_AddDelegateCtrl.Event_AddedParticipant += HandleParticipantSelected;
			_reviewId = int.Parse(Request.QueryString["reviewid"]);

			// The access check and control setup run only on the first request, and postbacks skip
			// them.
			if (!IsPostBack)
			{
				bool hasUserAccess = IsUserHasAccessToThisPage();

				ValidateSimpleDelegateOnLoad(hasUserAccess);

				DisplaySearchPart();

				ExtractPermissionFlag();
			}
		}

		private bool IsUserHasAccessToThisPage()
		{
			var participantDto = _bsMgr.Participants.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, true);
			ReviewDTO reviewDTO = participantDto.ReviewDTO;

			bool isSimpleDelegationFeatureLicensedForCurrentUser =
				_bsMgr.LicenseFiles.IsSimpleDelegationFeatureLicensedForCurrentUser(_loginContext);

			bool isDisallowDelegationForReview = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext,
				ConfigSetting.Level.ReviewSetting, _reviewId,
				"DisallowDelegate");

			var reviewEditingDisabledByConfig = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext,
				ConfigSetting.Level.ReviewSetting, _reviewId, "DisableReviewEdit");

			// Access needs all of these: a review status other than C or T, the simple delegation
			// feature licensed, a user who is not the review owner, a non-null role other than
			// Delegated, and no DisallowDelegate setting on the review.
			bool isParticipantHasAccessToThisPage = reviewDTO.Status != "C" && 
				reviewDTO.Status != "T" &&
				isSimpleDelegationFeatureLicensedForCurrentUser && 
				!_bsMgr.Authorization.IsReviewOwner(_loginContext, _reviewId, _loginContext.SubjectId) && 
				participantDto.Role != "Delegated" &&
				!isDisallowDelegationForReview &&
				participantDto.Role != null;

			return GetSimpleDelegateUserAccess(isParticipantHasAccessToThisPage, reviewEditingDisabledByConfig);
		}

		/// <summary>
		/// True only when access was granted and review editing is not disabled; for example (true,
		/// true) gives false and (true, false) gives true.
		/// </summary>
		internal static bool GetSimpleDelegateUserAccess(bool hasUserAccess, bool disableReviewEditing)
		{
			return hasUserAccess && !disableReviewEditing; 
		}

		internal static void ValidateSimpleDelegateOnLoad(bool hasUserAccess)
		{
			if (!hasUserAccess) throw new TaraUserException(TaraUserExceptionCode.InsufficientPermission, Resources.NewReview.ExMsg1);
		}

		private void ExtractPermissionFlag()
		{
			var participantDto_CurrentUser = _bsMgr.Participants.GetParticipant
				(_loginContext, _reviewId, _loginContext.SubjectId, false);
			var currentDelegatorRole = participantDto_CurrentUser.Role;

			var permissionSet = _bsMgr.Authorization.ListPermissionSets("Workgroup");
			// SingleOrDefault throws if two sets share the role's title. When no Workgroup set
			// matches, the Review sets are searched next, and if neither matches, the flags stay
			// null.
			var delegatorRolePermissionSet = permissionSet.SingleOrDefault(p => p.Title == currentDelegatorRole);
			if (delegatorRolePermissionSet == null)
			{
				permissionSet = _bsMgr.Authorization.ListPermissionSets("Review");
				delegatorRolePermissionSet = permissionSet.SingleOrDefault(p => p.Title == currentDelegatorRole);
			}
			var permissionFlags = delegatorRolePermissionSet?.PermissionFlags.Split(';');
			// For a manager delegator the DELEGATOR flag is appended, so "A;B" becomes A, B,
			// DELEGATOR. With null flags the null-conditional calls leave them null.
			if (participantDto_CurrentUser.ManagerDelegator)
			{
				var temp = permissionFlags?.ToList();
				temp?.Add("DELEGATOR");
				permissionFlags = temp?.ToArray();
			}

			//Binding participant controler
			ctr_AddDelegateCtrl.ReviewId = _reviewId;
			ctr_AddDelegateCtrl.MinimumPermission = permissionFlags;
			ctr_AddDelegateCtrl.SelectionMode = Selection.SingleSelection;
			// PageLoad is called only after ReviewId, MinimumPermission and SelectionMode are set,
			// so it sees those values.
			ctr_AddDelegateCtrl.PageLoad();
		}

		private void HandleParticipantSelected(object sender, EventArgs e)
		{
			DisplayEditPart();

			// Only the first selected participant is used, which matches the single-selection mode
			// set on the control.
			SubjectDTO transferToSubject = _bsMgr.Subjects.GetSubject(
				_loginContext, ctr_AddDelegateCtrl.SelectedParticipantDTO[0].SubjectId, false );

			lbl_FullName.Text = HttpUtility.HtmlEncode(transferToSubject.FullName);
			lbl_MailAddress.Text = HttpUtility.HtmlEncode(transferToSubject.MailAddress);
			txt_Description.Text = string.Empty;
			// The localized prompt is followed by the name escaped for a JavaScript string, so
			// quotes in a name cannot end the literal; returning false from OnClientClick stops
			// the postback.
			cmd_Update.OnClientClick = $"return showConfirm(this, '{GetLocalResourceObject("comfirmDelegateMessage")}" + HttpUtility.JavaScriptStringEncode(transferToSubject.FullName) + "?');";

			// The chosen subject id is kept in a hidden field because cmd_Update_Click runs on a
			// later request, where only posted values remain.
			hid_TransferTo.Value = ctr_AddDelegateCtrl.SelectedParticipantDTO[0].SubjectId.ToString();
		}

		private void DisplayEditPart()
		{
			pnl_Edit.Visible = true;
			div_SearchUser.Visible = false;

			li_Back.Visible = false;
			li_Update.Visible = true;
			li_Cancel.Visible = true;

		}

		private void DisplaySearchPart()
		{
			pnl_Edit.Visible = false;
			div_SearchUser.Visible = true;

			li_Back.Visible = true;
			li_Update.Visible = false;
			li_Cancel.Visible = false;
		}

		#endregion

		#region Event Handlers

		protected void cmd_Update_Click(object sender, System.EventArgs e)
		{
			// The form is locked and only Back is offered before the call, so the page keeps the
			// same layout whether delegation succeeds or fails.
			pnl_Edit.Enabled = false;
			li_Update.Visible = false;
			li_Cancel.Visible = false;
			li_Back.Visible = true;

			int transferTo = int.Parse(hid_TransferTo.Value);

			try
			{
				_bsMgr.Delegate.ProcessSimpleDelegation(_loginContext, _reviewId, _loginContext.SubjectId, transferTo,
					txt_Description.Text.Trim());

				// OnParticipantUpdated will be triggered 
				var reviewDTO = _bsMgr.Reviews.GetReview(_loginContext, _reviewId);
				// The review is reloaded after delegation so that its flow is looked up from the
				// ReviewFlow value it now holds, and that flow is then told about the participant
				// change.
				var reviewFlow = _bsMgr.ReviewFlows.GetReviewFlow(reviewDTO.ReviewFlow);
				reviewFlow.OnParticipantsUpdated(_reviewId);

				lbl_Message.CssClass = "successlabel";
				// lbl_FullName.Text already holds the HTML-encoded name that was set when the
				// participant was chosen.
				lbl_Message.Text = GetLocalResourceObject("successDelegateMessage") + lbl_FullName.Text;
				lbl_Message.Visible = true;
			}
			catch (TaraUserException ex1)
			{
				// A user exception shows its UserMessage, another TaraException shows its Message,
				// and any other exception shows a localized failure text; each one is logged at
				// Debug level.
				Log.Debug(ex1.Message, ex1);
				lbl_Message.CssClass = "errorlabel";
				lbl_Message.Text = ex1.UserMessage;
				lbl_Message.Visible = true;
			}
			catch (TaraException ex2)
			{
				Log.Debug(ex2.Message, ex2);
				lbl_Message.CssClass = "errorlabel";
				lbl_Message.Text = ex2.Message;
				lbl_Message.Visible = true;
			}
			catch (Exception exception)
			{
				Log.Debug(exception.Message, exception);
				lbl_Message.CssClass = "errorlabel";
				lbl_Message.Text = GetLocalResourceObject("failDelegateMessage")?.ToString();
				lbl_Message.Visible = true;
			}
		}

		

		protected void cmd_Cancel_Click(object sender, System.EventArgs e)
		{
			// Clears the control's selection before showing the search view again.
			ctr_AddDelegateCtrl.ResetControl();
			DisplaySearchPart();
		}

		protected void cmd_Back_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ManageReview.aspx?reviewid=" + _reviewId);
		}

		#endregion //Event Handlers

	}
}
