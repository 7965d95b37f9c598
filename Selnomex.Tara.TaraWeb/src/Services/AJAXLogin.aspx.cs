using System;
using System.Web.UI;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Main;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.Authentication;

namespace Selnomex.Tara.TaraWeb.Services
{
	public class AJAXLogin : TaraPublicPage
	{
		protected System.Web.UI.WebControls.Literal lit_Subject;
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			string returnUrl = Request["ReturnUrl"];
			bool isAjax = (returnUrl == null);

			LoginResult loginResult = AttemptAutomaticLogin(isAjax);

			if(isAjax) 
			{
				SendAjaxResponse(loginResult);
			}
			else
			{
				SendNonAjaxResponse(returnUrl, loginResult);
			}
		}

		private LoginResult AttemptAutomaticLogin(bool isAjax) 
		{
			//	See if we also have a SysCon cookie indicating that we have already been authenticated
			SysconCookie syscon = SysconCookie.ExtractSysconCookie(_bsMgr, _appMgr, ContextBase.Request, _appMgr.AuthenticationMgr.LoginMethods);
	
			//	Try to automatically login.  Do not create a cookie if non-ajax since the cookie will
			//		be created when we redirect to the final destination page
			SsoStatus status = UserLoginSession.AttemptAutomaticLogin(
				ContextBase, syscon, null , null, !isAjax);

			if (status != SsoStatus.Success) 
			{
				return LoginResult.FAILED;
			}
            
            WorkgroupStatus WkpGrpStatus = _uls.CheckWorkgroupStatus();
            if (WkpGrpStatus != WorkgroupStatus.OK )
            {
                //	We're successfully logged in.  Check if any of our Workgroups have been deleted out from under us
                _uls.Logout(SessionBase, true, true);
                return LoginResult.NOWORKGROUP;
            }

			// Setup branding if there is any
			NewReview.SetupBranding( this.Context , this._uls.LoginContext ) ;
			return LoginResult.OK;
		}

		private void SendNonAjaxResponse(string returnUrl, LoginResult loginResult) 
		{
			if (loginResult == LoginResult.OK) 
			{
				Response.Redirect(_uls.GetPostLoginRedirectUrl(ContextBase));
			}
			else if (loginResult == LoginResult.FAILED) 
			{
				Response.Redirect("~/Public/LoginPage.aspx");
			}
		}

		private void SendAjaxResponse(LoginResult loginResult) 
		{
			Response.ContentType = "text/xml";


			if (loginResult == LoginResult.OK) 
			{
				XmlDocument xmlDocument = new XmlDocument();
		
				//	Serialize the results
				XmlElement subjectElement = new DTOToXml(_appMgr, _uls.LoginContext).Serialize(
					_uls.LoginContext.SubjectDTO, xmlDocument, "Subject");

				lit_Subject.Text = subjectElement.OuterXml;
			}
			else 
			{
				Response.StatusCode = 400;	//	Bad Request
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
		private enum LoginResult 
		{
			OK, FAILED, NOWORKGROUP
		}
	}
}
