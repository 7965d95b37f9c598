/*
 * Shown to a user who is not logged in. The windowsauth query flag picks between the
 * Windows-authentication message and the remember-me message. The login-sources link appears
 * unless exactly one login method is configured. Each link clears a cookie and redirects to the
 * main default page; the login-sources link also adds autologin=false to that redirect.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.Authentication;

namespace Selnomex.Tara.TaraWeb.Public
{
	/// <summary>
	/// Summary description for NotLoggedIn.
	/// </summary>
	public class NotLoggedIn : Code.TaraPublicPage
	{
        protected Label Label1;
        protected HtmlGenericControl div_rememberme;
        protected Label Label2;
        protected Label Label3;
        protected HtmlGenericControl div_windowsauth;
        protected Label lbl_windowsauth;
        protected LinkButton lnk_ForgetMe;
        protected HyperLink lnk_Return;
        protected LinkButton lnk_LoginSources;

        protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
            // A missing windowsauth value yields false, so the remember-me message is the default.
            bool isWindowsAuth = Utils.ParseOptionalBool(Request["windowsauth"], false);

            if (isWindowsAuth)
            {
                // The forget-me link is only hidden here, so in the non-Windows branch it keeps
                // whatever visibility the markup gives it.
                lnk_ForgetMe.Visible = false;
                div_rememberme.Visible = false;
                div_windowsauth.Visible = true;
            }
            else
            {
                div_rememberme.Visible = true;
                div_windowsauth.Visible = false;
            }
            // `!= 1` also shows the link when zero login methods are configured.
            lnk_LoginSources.Visible = _appMgr.AuthenticationMgr.LoginMethods.Count != 1;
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
		
		private void InitializeComponent() {
		}
        #endregion

        protected void lnk_ForgetMe_Click(object sender, System.EventArgs e) {
            // The cookie is cleared before redirecting because `Response.Redirect` ends the
            // current response.
            UserLoginSession.ClearRememberMeCookie(ContextBase);
            Response.Redirect("../Main/Default.aspx");
        }

        protected void lnk_LoginSources_Click(object sender, System.EventArgs e) {
            SysconCookie.ClearSysconCookie(ContextBase);
            // Clearing the syscon cookie and passing autologin=false keep the next request from
            // picking the previous login source automatically.
            Response.Redirect("../Main/Default.aspx?autologin=false");
        }
	}
}
