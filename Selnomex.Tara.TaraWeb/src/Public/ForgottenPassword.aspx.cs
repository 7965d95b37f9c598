/*
 * Lets a user ask for a password email from a public page. On load it records the subscription
 * mode and the root workgroup's support address. It then shows the address form only when at least
 * one login method's connector can change user passwords; otherwise the no-native panel replaces
 * the form. Clicking the send link passes the typed address to `_bsMgr.SendPasswordEmail`. Success
 * swaps in the worked panel, a read-only external source switches to the same layout as an
 * unsupported connector, an invalid address ends on the failed panel, and any other
 * `TaraUserException` propagates.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code.Authentication;

namespace Selnomex.Tara.TaraWeb.Public
{
	/// <summary>
	/// Summary description for ForgottenPassword.
	/// </summary>
    public class ForgottenPassword : Code.TaraPublicPage
	{
        #region Controls

        protected Label Label1;
        protected Label Label2;
        protected Panel pnl_NoNative;
        protected Label lblCannotReset;
        protected Label lblContactItDept;
        protected Panel pnl_Failed;
        protected Label Label10;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
        protected Label Label11;
        protected Panel pnl_Worked;
        protected Label Label7;
        protected Literal lit_EmailAddress2;
        protected Label Label8;
        protected Panel pnl_Address;
        protected ValidationSummary ValidationSummary1;
        protected Label Label9;
        protected TextBox txt_EmailAddress;
        protected RegularExpressionValidator regval_MailAddress;
        protected LinkButton lnk_SendEmail;
        protected HyperLink lnk_Return;

        #endregion

        #region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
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
		private void  InitializeComponent()
		{			
            this.lnk_SendEmail.Click += new System.EventHandler(this.lnk_SendEmail_Click);

		}
        #endregion

        #region Events

        private void lnk_SendEmail_Click(object sender, System.EventArgs e) {
            bool isSent = false;
            try {
                _bsMgr.SendPasswordEmail( txt_EmailAddress.Text );
                isSent = true;
            } catch (TaraUserException excp) {
                // Reuses the no-native layout and returns before the panel logic below, so neither
                // the worked nor the failed panel is shown.
                if (excp.ExceptionCode == TaraUserExceptionCode.ExtSrcReadOnly)
                {
                    EnableDisableControls(false);
                    return;
                }
                else if (excp.ExceptionCode == TaraUserExceptionCode.InvalidEmailAddress) {
                    // continue on. we don't want to say that the email address
                    // is not valid. just silently ignore it.
                } else {
                    // A bare `throw` rethrows with the original stack, so only these two codes are
                    // handled on this page.
                    throw;
                }
            }
            
            // `isSent` is true only when `SendPasswordEmail` returned without throwing; the
            // InvalidEmailAddress case reaches here with it still false.
            if (isSent) {
                Label2.Visible = false;
                pnl_Failed.Visible = false;
                pnl_Worked.Visible = true;
                pnl_Address.Visible = false;
                lnk_SendEmail.Visible = false;
                // Echoes the text exactly as typed into the confirmation panel.
                lit_EmailAddress2.Text = txt_EmailAddress.Text;
            }
            else {
                Label2.Visible = false;
                pnl_Failed.Visible = true;
            }

        }

        #endregion

        #region Functions

        #region PageLoadEvent
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            SubsMode = _appMgr.IsSubscriptionMode;
            SupportEmailAddress = _bsMgr.SupportMailAddressForRootWorkgroup();

            // `Any` is false for an empty login method list, so with no login methods configured
            // the form is hidden.
            this.EnableDisableControls(AllowForgotPassword(_appMgr.BSInterface, _appMgr.AuthenticationMgr));

            regval_MailAddress.ValidationExpression = "^[-!#$%&\\'*+\\./0-9?A-Z^_`a-z{|}~]+@[-!#$%&\\'*+\\/0-9?A-Z^_`a-z{|}~]+\\.[-!#$%&\\'*+\\./0-9?A-Z^_`a-z{|}~]+$";
        }

        internal bool AllowForgotPassword(BSInterface.BSInterface bsMgr, AuthenticationManager authenticationMgr) {
            // `GetSystemConnectorDTO` is called once per login method until one reports
            // `CanChangeUserPassword`.
            return authenticationMgr.LoginMethods.Any(item => bsMgr.GetSystemConnectorDTO(item.ExtSource).CanChangeUserPassword);
        }
		#endregion

        /// <summary>
        /// Turns the Webcontrols into readonly mode
        /// </summary>
        /// <param name="isEnabled">pass false for readonly</param>
        private void EnableDisableControls(bool isEnabled) {
            pnl_NoNative.Visible = !isEnabled;
            Label2.Visible = isEnabled;
            pnl_Address.Visible = isEnabled;
            
            // Hides the failed panel whenever the no-native panel shows, so a failure from an
            // earlier attempt cannot appear beside it.
            if (pnl_NoNative.Visible) {
                pnl_Failed.Visible = false;
            }                                   
        }

        #endregion

        #region Properties

        /// <summary>
        /// Both fields are set on each load by `PageLoadEvent`; nothing in this class reads them.
        /// </summary>
        protected bool SubsMode;
        protected String SupportEmailAddress;
        
        #endregion
	}
}
