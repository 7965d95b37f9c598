/*
 * Handles the page reached from a password reset link. The token is read from the request on every
 * load; on the first load it is verified and the password rules for it are shown. A failed
 * verification, or a TaraUserException from either call, switches to the failure panel, which
 * states how long links last. Submitting valid, matching passwords calls ChangePassword with the
 * token and shows the success panel, or shows the user message from a TaraUserException.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Public
{
    public class ResetPassword : TaraPublicPage
    {
        /// <summary>
        /// Read again from the request on each load, so the postback that changes the password must
        /// still carry the token parameter.
        /// </summary>
        private string _token;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Panel pnl_New;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl p_errormessage;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label lbl_UserMessage;
        protected System.Web.UI.WebControls.Panel pnl_Failed;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label lbl_Hour;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.HyperLink lnk_ResendForgottenPasswordEmail;
        protected System.Web.UI.WebControls.Panel pnl_Worked;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Panel pnl_NewPassword;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.TextBox txt_Password1;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.TextBox txt_Password2;
        protected System.Web.UI.WebControls.Label lblPasswordRules;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected System.Web.UI.WebControls.LinkButton lnk_ResetPassword;
        protected System.Web.UI.WebControls.HyperLink lnk_Return;

        protected override void OnInit(EventArgs e)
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

         protected override void PageLoadEvent(object sender, EventArgs e)
         {
            _token = Request["token"];
            string newPasswordRule;
            if (!IsPostBack)
            {
                var verificationError = false;
                try
                {
                    // A false result and a TaraUserException are both treated as a failed token.
                    var verified = _bsMgr.VerifyPasswordResetToken(_token);
                    verificationError = !verified;
                }
                catch (TaraUserException)
                {
                    verificationError = true;
                }
                if (verificationError)
                {
                    DisplayErrorMessage();
                }
                else
                {
                    try
                    {
                        // The rules are fetched only after the token verifies; an empty result
                        // leaves the rules label as it is.
                        newPasswordRule = this._bsMgr.GetPasswordRules(_token);

                        if (!string.IsNullOrEmpty(newPasswordRule))
                        {
                            lblPasswordRules.Visible = true;
                            lblPasswordRules.Text = newPasswordRule;
                        }

                    }
                    catch (TaraUserException)
                    {
                        verificationError = true;
                    }
                    if (verificationError)
                    {
                        DisplayErrorMessage();
                    }
                }

                // DisplayErrorMessage hides the reset button, so on the first load the resend link
                // appears only after a failure.
                lnk_ResendForgottenPasswordEmail.Visible = !lnk_ResetPassword.Visible;
            }
         }

         protected void lnk_ResetPassword_Click(Object sender, EventArgs e)
         {
             // IsValid reflects the required-field and compare validators, so empty or mismatched
             // passwords stop here.
             if( !IsValid )
             {
                 return;
             }
             try
             {
                 // On success, every entry panel and the reset button are hidden, and only the
                 // success panel stays visible.
                 _bsMgr.ChangePassword(_token,txt_Password1.Text);
                 lbl_UserMessage.Visible = false;
                 pnl_New.Visible = false;
                 pnl_Failed.Visible = false;
                 pnl_Worked.Visible = true;
                 pnl_NewPassword.Visible = false;
                 lnk_ResetPassword.Visible = false;
                 p_errormessage.Visible = false;
             }
             catch( TaraUserException ex )
             {
                 // Label3 is hidden while lbl_UserMessage shows the exception's user message.
                 p_errormessage.Visible = true;
                 lbl_UserMessage.Visible = true;
                 Label3.Visible = false;
                 lbl_UserMessage.Text = ex.UserMessage;
             }
         }

         private void DisplayErrorMessage()
         {
             p_errormessage.Visible  = true;
             // The configured expiry is divided by 60 using integer division for the hours label;
             // the fallback of 1440 gives 24, and a value of 90 would show 1.
             lbl_Hour.Text = (Utils.ParseOptionalInt( _appMgr.ServerConfig.GetConfig("Tara.Email.PasswordLinkExpiry"), 
                 1440 ) / 60).ToString();
             pnl_Failed.Visible = true;
             pnl_New.Visible = false;
             lnk_ResetPassword.Visible = false;
             pnl_NewPassword.Visible = false;
         }

    }
}
