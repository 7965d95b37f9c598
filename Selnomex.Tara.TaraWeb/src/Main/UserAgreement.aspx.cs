/*
 * Records that the signed-in subject accepted the user agreement, then sends them on. The server
 * validator passes only when the checkbox is ticked, and cmd_Save_Click stops if validation
 * failed. Otherwise it sets LicenseAgreed on the stored subject and on the login context, then
 * redirects. The target defaults to the first routable page and becomes the ReturnUrl request
 * value only when IsLocalUrl or the application's URL checks accept it.
 */
using System;
using System.Web;
using System.Linq;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.CommonControls;

using Resources;
using Utils = Selnomex.Tara.Common.Utils;

using SubjectMethods = Selnomex.Tara.BSInterface.Subjects.Methods;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class UserAgreement : TaraPage
	{
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.CustomValidator cv_Agree;
		protected System.Web.UI.WebControls.CheckBox chk_Agree;
		protected System.Web.UI.WebControls.LinkButton cmd_Save;

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.cv_Agree.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.cv_Agree_ServerValidate);
		}

		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
		}

		protected void cmd_Save_Click(object sender, System.EventArgs e)
		{
			if (!IsValid)
			{
				return;
			}
			
			// Get the current SubjectDTO.

			SubjectDTO subj = ((SubjectMethods)_bsMgr).GetSubject(_loginContext, _loginContext.SubjectId, false);

			// Set the LicenseAgreed property of SubjectDTO and save the DTO.

			subj.LicenseAgreed = true;
			((SubjectMethods)_bsMgr).SaveSubject(_loginContext, subj);

			// Update the login context.
			_loginContext.SubjectDTO.LicenseAgreed = subj.LicenseAgreed;

			// Compose a redirect url back to caller page

			String[] loginPages = _appMgr.RoutablePages;
			String returnUrl = System.Web.HttpContext.Current.Request["ReturnUrl"];
			String viaLogin = System.Web.HttpContext.Current.Request["ViaLogin"];
			String redirectUrl = _appMgr.RootUrl + "/" + loginPages[0];

			// ReturnUrl is used when it is non-empty and one of these holds: ViaLogin is "N" and
			// the URL is local, the application treats it as a new-interface URL, or it matches
			// one of the routable pages.
			if (!String.IsNullOrEmpty(returnUrl) &&
				((viaLogin == "N" && IsLocalUrl(System.Web.HttpContext.Current.Request, returnUrl)) ||
				_appMgr.IsNewInterfaceUrl(returnUrl) ||
				loginPages.Any(page => _appMgr.CompareUri(System.Web.HttpContext.Current.Request, returnUrl, page))))
			{
				redirectUrl = returnUrl;
			}
			Response.Redirect(redirectUrl);
		}

		/// <summary>
		/// Rejects URLs that contain control or whitespace characters or do not parse. A relative
		/// URL passes unless it starts with "//", "/\" or "\", which browsers can read as naming
		/// another host. An absolute URL needs http or https and the same host and port as the
		/// request, compared case-insensitively. E.g. "/Main/Home.aspx" passes and "//host/x" does
		/// not.
		/// </summary>
		private static bool IsLocalUrl(HttpRequest request, String url)
		{
			if (url.Any(c => Char.IsControl(c) || Char.IsWhiteSpace(c)))
			{
				return false;
			}
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
			{
				return false;
			}
			if (!uri.IsAbsoluteUri)
			{
				return !url.StartsWith("//") && !url.StartsWith("/\\") && !url.StartsWith("\\");
			}
			return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) &&
				String.Equals(uri.Authority, request.Url.Authority, StringComparison.OrdinalIgnoreCase);
		}

		private void cv_Agree_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
		{
			args.IsValid = chk_Agree.Checked;
		}

	}
}
