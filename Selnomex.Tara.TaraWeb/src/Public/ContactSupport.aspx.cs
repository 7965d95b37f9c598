/*
 * Shows a contact form in one of three modes, chosen by the "mode" request value. A valid postback
 * sends the entered text as a general email and replaces the form with a thank-you panel.
 * PageLoadEvent runs on every request and recomputes the mode, the error code and the sender
 * fields, and cmd_Send_Click reads all of them afterwards. For a logged-in user, the sender's name
 * and address come from the session's login context instead of the text boxes.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Public
{
	/// <summary>
	/// Page for contacting support, reporting an error or sending feedback.
	/// </summary>
	public class ContactSupport : TaraPublicPage
	{
		/// <summary>
		/// Login context from the session, or null for an anonymous visitor. It is set on each load
		/// and decides the recipient in cmd_Send_Click.
		/// </summary>
		protected BSInterface.LoginContext _loginContext;
        /// <summary>
        /// Assigned only in error mode, so in the other modes cmd_Send_Click attaches no error
        /// details.
        /// </summary>
        private string _errorcode;
        private Mode _mode;
        private enum Mode { ERROR, SUPPORT, FEEDBACK };


        protected HtmlForm Form1;
        protected Literal lit_Heading;
        protected Panel pnl_Email;
        protected ValidationSummary ValidationSummary1;
        protected Label Label1;
        protected TextBox txt_Fullname;
        protected Literal lit_Name;
        protected Label Label2;
        protected TextBox txt_MailAddress;
        protected Literal lit_EmailAddress;
        protected HtmlTableRow pnl_ErrorId;
        protected Label Label3;
        protected Literal lit_ErrorId;
        protected Literal lit_QuestionLabel;
        protected TextBox txt_Question;
        protected LinkButton cmd_Send;
        protected LinkButton cmd_Cancel;
        protected RegularExpressionValidator regval_MailAddress;
        protected RequiredFieldValidator req_name;
        protected RequiredFieldValidator reg_question;
        protected Panel pnl_Thanks;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
		
		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
            // Any value other than "error" or "feedback", including a missing one, gives support
            // mode. The comparison is case-sensitive, so "Error" also gives support mode.
            String mode = Request["mode"];
            if (mode == null) mode = "";
            if (mode.Equals("error"))
            {
                _mode = Mode.ERROR;
                _errorcode = Request["errorcode"];
                if (_errorcode == null) _errorcode = "";
                // The raw code is kept for the log lookup, while only an HTML-encoded copy is
                // displayed.
                lit_ErrorId.Text = HttpUtility.HtmlEncode(_errorcode);
                lit_Heading.Text = Resources.ContactSupport.CustomResource1;
                lit_QuestionLabel.Text = Resources.ContactSupport.CustomResource2;
            }
            else if (mode.Equals("feedback"))
            {
                _mode = Mode.FEEDBACK;
                lit_QuestionLabel.Text = Resources.ContactSupport.CustomResource3;
                lit_Heading.Text = Resources.ContactSupport.CustomResource4;
            }
            else
            {
                _mode = Mode.SUPPORT;
                lit_QuestionLabel.Text = Resources.ContactSupport.CustomResource5;
                lit_Heading.Text = Resources.ContactSupport.CustomResource6;
            }

            pnl_ErrorId.Visible = _mode == Mode.ERROR;

            // Is there a login context?	What is the status of the login?
            _loginContext = SessionUtils.GetLoginContext(this.Session);
            if (_loginContext != null)
            {
                // The text boxes are hidden and their validators disabled, but the boxes are still
                // filled below because cmd_Send_Click always reads the sender from them.
                txt_MailAddress.Visible = false;
                txt_Fullname.Visible = false;
                regval_MailAddress.Enabled = false;
                req_name.Enabled = false;
                lit_EmailAddress.Visible = true;
                lit_Name.Visible = true;
                lit_EmailAddress.Text = _loginContext.SubjectDTO.MailAddress;
                lit_Name.Text = _loginContext.SubjectDTO.FullName;
                txt_Fullname.Text = _loginContext.SubjectDTO.FullName;
                txt_MailAddress.Text = _loginContext.SubjectDTO.MailAddress;
            }

            regval_MailAddress.ValidationExpression = "^[-!#$%&\\'*+\\./0-9?A-Z^_`a-z{|}~]+@[-!#$%&\\'*+\\/0-9?A-Z^_`a-z{|}~]+\\.[-!#$%&\\'*+\\./0-9?A-Z^_`a-z{|}~]+$";
		}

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

        protected void cmd_Send_Click(object sender, System.EventArgs e)
        {
            // When a validator failed, returning keeps the form and its validation summary on
            // screen.
            if (!IsValid)
            {
                return;
            }
            string infoDetails;
            if (!Utils.StringIsEmpty(_errorcode))
            {
                // The details combine a resource label, the code, a blank line and the logged
                // error detail found by that same code.
                infoDetails = Resources.ContactSupport.CustomResource7 +
                    _errorcode + "\r\n\r\n" + _appMgr.Logging.GetErrorDetail(_errorcode);
            }
            else
            {
                infoDetails = null;
            }
            string subjectSuffix = null;
            switch (_mode)
            {
                case Mode.ERROR: subjectSuffix = Resources.ContactSupport.CustomResource8; break;
                case Mode.FEEDBACK: subjectSuffix = Resources.ContactSupport.CustomResource9; break;
                case Mode.SUPPORT: subjectSuffix = Resources.ContactSupport.CustomResource10; break;
            }

            // A logged-in user's support address is read from the configuration using the login
            // context; an anonymous visitor has none and gets the root workgroup's address.
            string recipientMailAddress = _loginContext != null
                ? _bsMgr.GetConfiguration(_loginContext,
                    Selnomex.Tara.BSInterface.Configs.ObjectType.SUBJECT,
                    _loginContext.SubjectId, "SupportMailAddress")
                    .StringParam1
                : _bsMgr.SupportMailAddressForRootWorkgroup();
            // When a user is logged in, the sender fields hold the login context's name and
            // address.
            _bsMgr.SendGeneralEmail("Support", txt_MailAddress.Text, txt_Fullname.Text,
                recipientMailAddress, txt_Question.Text, infoDetails, subjectSuffix);

            // Swapping the panels ends the exchange on this response.
            pnl_Email.Visible = false;
            pnl_Thanks.Visible = true;
        }
		
	}
}
