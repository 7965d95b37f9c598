/*
 * Loads the review named by the reviewid request value. The decrypted word protection password
 * goes into the text box only for the review's owner, a system administrator or a user whose
 * workgroup role has the WORKGROUPADMIN permission. Any other user gets a TaraUserException
 * instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class ShowPassword: TaraPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.TextBox txt_SharePointPassword;

		#region Event Handlers

		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
			// int.Parse throws if reviewid is missing or not a whole number, so the page fails
			// before any lookup is made.
			int reviewId = int.Parse(Request["reviewid"]);

			ReviewDTO reviewDTO = _bsMgr.Reviews.GetReview(_loginContext, reviewId);

			bool isReviewOwner = reviewDTO.OwnerId == _loginContext.SubjectId;

			bool isSysAdmin = _bsMgr.Authorization.IsSysAdmin(_loginContext);

			bool isWorkgroupAdmin = _bsMgr.Authorization.HasRequiredPermission(_loginContext,
				"Workgroup", _loginContext.WorkgroupRole, "WORKGROUPADMIN");

			if(isReviewOwner || isSysAdmin || isWorkgroupAdmin)
			{
				string password = _bsMgr.GetDecryptedWordProtectionPassword(
					_loginContext, reviewDTO.ObjectId);

				txt_SharePointPassword.Text = password;
			}
			else
			{
				throw new TaraUserException(TaraUserExceptionCode.InSufficientPermission, "You do not have permission to see the password of this review.");
			}
		}

		#endregion //Event Handlers
	}
}
