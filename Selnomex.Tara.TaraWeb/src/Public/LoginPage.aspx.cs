using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.Authentication;

namespace Selnomex.Tara.TaraWeb.Public
{
	/// <summary>
	/// Summary description for LoginBox.
	/// </summary>
    public class LoginPage: Code.TaraPublicPage
    {
        #region Private constants and variables

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private LoginMethod _currentLoginMethod;
        private List<LoginMethod> _loginMethods;
        private SysconCookie _sysconCookie;

        #endregion

        #region Controls

        protected HtmlGenericControl div_loginbox;
        protected HtmlGenericControl div_ContextRow;
        protected Label Label1;
        protected Label lbl_currentconnector;
        protected HtmlGenericControl valfail;
        protected Label lbl_Message;
        protected Label Label3;
        protected TextBox txt_UserName;
        protected Label lbl_UserName;
        protected Label Label4;
        protected TextBox txt_Password;
        protected Panel pnl_UserArg1;
        protected Label LabelUserArg1;
        protected TextBox TextUserArg1;
        protected DropDownList ListUserArg1;
        protected Panel pnl_UserArg2;
        protected Label LabelUserArg2;
        protected TextBox TextUserArg2;
        protected DropDownList ListUserArg2;
        protected HtmlGenericControl nav_passwordmanagement;
        protected HtmlGenericControl divRememberMe;
        protected HtmlInputCheckBox chk_RememberMe;
        protected HtmlGenericControl lbl_RememberMe;
        protected HtmlGenericControl divForgottenPassword;
        protected HyperLink lnk_ForgottenPassword;
        protected Button Button1;
        protected LinkButton lnk_AdvancedOptions;
        protected HtmlGenericControl div_loginsources;
        protected Repeater rep_LoginSources;
        protected HtmlGenericControl div_SsoFail;
        protected Literal Literal1;
        protected Literal lit_SsoFailLoginMethod;
        protected Literal lit_SsoFailNoLoginMethods;
        protected LinkButton lnk_SsoFailChange;
        protected Label lbl_TabletDisplay;

        #endregion

        protected enum RenderMode
        {
            LoginSources,
            LoginBox,
            SsoFail
        }

        #region Event handling

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            valfail.Visible = false;
            txt_Password.Attributes.Add("autocomplete", "off");
            _loginMethods = _appMgr.AuthenticationMgr.LoginMethods;
            _sysconCookie = SysconCookie.ExtractSysconCookie(_bsMgr, _appMgr, ContextBase.Request, _loginMethods);

            // A POST counts as frame-validated. A GET must carry framevalidated=true, otherwise
            // the login UI is not rendered.
            Framevalidated = Request.HttpMethod == "POST" || Utils.ParseOptionalBool(Request["framevalidated"], false);

            if (!IsPostBack)
            {
                // should we check the Frame Validated option
                if (!Framevalidated)
                {
                    // Without frame validation the master form is hidden and the request is ended
                    // early, so only the page's script part is sent.
                    if (Master != null)
                    {
                        Control control = Master.FindControl("form1");
                        control.Visible = false;
                    }
                    Context.ApplicationInstance.CompleteRequest();

                }
                else
                {
                    // Handle the Autologin negotiation and login
                    // --------------------------------------------
                    // Note: This will do nothing if autologin was not requested.
                    // If _renderMode remains as null, we check other options

                    if (HandleAutoLogin())
                    {
                        // Automatic login succeeded and already redirected, so the rest of the
                        // load is skipped.
                        return;
                    }

                    // Automatically select if there is only one login source.
                    // Otherwise render all login sources
                    if (_renderMode == RenderMode.LoginSources && _loginMethods.Count == 1)
                    {
                        _currentLoginMethod = _loginMethods[0];
                        _renderMode = RenderMode.LoginBox;
                    }
                }
            }
            else
            {
                // On postback the login method and render mode come back from view state, which
                // Page_PreRender saved on the previous request. This needs LoginMethod to be
                // serialisable.
                _currentLoginMethod = (LoginMethod)(ViewState["_currentLoginMethod"]);
                _renderMode = (RenderMode) ViewState["_renderMode"];
            }
        }

        protected bool RebrandTitle;
        protected bool RebrandPage;

        protected bool Framevalidated;
        protected RenderMode _renderMode;

        protected HtmlInputHidden hid_anchor;
        #endregion

        #region Login Sources

        private void BindListOfLoginSources() {
            var table = new DataTable {
                Columns =
                {
                    new DataColumn("extsource", typeof(string)),
                    new DataColumn("connectorname", typeof(string)),
                    new DataColumn("iconimage", typeof(string))
                }
            };
            foreach (var loginMethod in _loginMethods) {
                var systemConnectorDTO = _bsMgr.GetSystemConnectorDTO(loginMethod.ExtSource);
                var dr = table.NewRow();
                dr["extsource"] = loginMethod.ExtSource;
                dr["connectorname"] = loginMethod.FriendlyName;
                dr["iconimage"] = systemConnectorDTO.IconPath;
                table.Rows.Add(dr);
            }

            rep_LoginSources.DataSource = table;
            rep_LoginSources.DataBind();

        }

        #endregion

        #region Auto Login at PageLoad

        /// <summary>
        // If we have been directed here as the result of an autologin request,
        // it is worth trying to log in automatically.
        // This could firstly be a login source selected which requires Username Password
        // AND/OR args, in which case a poe object combined from these values is
        // created for us to use.
        // Or we could be using Cached Trusted Login to bypass the need for username
        // and password.
        // Either way it is worth a try.
        /// </summary>
        private bool HandleAutoLogin()
        {
            // A missing or unparsable autologin parameter counts as a request for automatic login.
            const bool defaultAutologinIfNotSpecified = true;
            bool autoLoginWasRequested = Utils.ParseOptionalBool(Request["autologin"],
                                         defaultAutologinIfNotSpecified);

            if (!autoLoginWasRequested)
            {
                Log.Debug("Autologin was set to false, so handleautomatic login was halted");
                // An explicit autologin=false also drops the remembered system connector, so the
                // next visit starts from the source list.
                SysconCookie.ClearSysconCookie(ContextBase);
                return false;
            }

            // User may have specified a preferred login extsource
            string requestedPreferredLoginMethod = Utils.ParseOptionalString(Request["extsource"], null);
            string configPreferredLoginMethod = _appMgr.GetWebConfig("Tara.Auth.PreferredLoginMethod");

            // The request's extsource and the configured preferred method are both passed on, and
            // the helper decides their precedence.
            var ssoStatus = UserLoginSession.AttemptAutomaticLogin(ContextBase,
                                                      _sysconCookie,
                                                      requestedPreferredLoginMethod,
                                                      configPreferredLoginMethod,
                                                      true);

            return HandleAutomaticLoginResult(ssoStatus);
        }

        private bool HandleAutomaticLoginResult(SsoStatus ssoStatus)
        {
            // Read before the switch so that SsoFail and LoginBox rendering know which method was
            // tried.
            _currentLoginMethod = _uls.LoginMethod;

            switch (ssoStatus)
            {
                case SsoStatus.LoginPage:
                    _renderMode = RenderMode.LoginBox;
                    return false;
                case SsoStatus.SsoFail:
                    _renderMode = RenderMode.SsoFail;
                    return false;
                case SsoStatus.LoginSourceSelector:
                    _renderMode = RenderMode.LoginSources;
                    // Showing the source selector forgets the previously chosen connector cookie.
                    SysconCookie.ClearSysconCookie(ContextBase);
                    return false;
                case SsoStatus.Success:
                    // authentication succeeded - redirect and stop execution
                    _appMgr.RedirectFromLoginPage(Context, _uls.LoginContext, _uls.GetPostLoginRedirectUrl(ContextBase), ClientScript, hid_anchor.Value);
                    return true;
                default:
                    // Guards against SsoStatus values added later that this page does not handle.
                    throw new Exception("alr.SsoStatus = " + ssoStatus);
            }
        }

        #endregion

        /// <summary>
        /// Display a label addressing the Tara website if on an iOs device and the tablet featured license has not been set.
        /// </summary>
        private void DisplayTabletMessage() {

                lbl_TabletDisplay.ForeColor = System.Drawing.Color.White;
                // The white fore colour is set every time, but the text is filled only for iOS
                // users when the tablet feature is not licensed for the root.
                if (!_appMgr.IsTabletFeatureLicensedForRoot() && _appMgr.IsUserOnIOS()) {

                    lbl_TabletDisplay.Text = Resources.LoginPage.VersionIOS;
               }
          
        }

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
            this.ListUserArg1.SelectedIndexChanged += new System.EventHandler(this.ListUserArg1_SelectedIndexChanged);
            this.ListUserArg2.SelectedIndexChanged += new System.EventHandler(this.ListUserArg2_SelectedIndexChanged);
        }
        #endregion

        #region Login API

        // This function returns the 'correct' Enumerated possibility for the password error messages.
        // It is correct if no other message text is used. That means that this enum can (and rightly)
        // be passed into another function and help select a new set of message text from the project-wide
        // resource strings.
        internal PasswordStatusMessageType GetPasswordStatusMessage(bool isCanSendEmailsForRootWorkgroup, bool isCanSendPasswordEmailsForRootWorkgroup, UserLoginSession.PasswordStatus passwordStatus) {
            // Only an expired password gets a specific message. Every other non-OK status falls
            // back to the generic invalid-credentials text, so nothing shows which part was wrong.
            if (passwordStatus == UserLoginSession.PasswordStatus.EXPIRED) {
                // Reset is offered only if the root workgroup can send emails in general and
                // password emails in particular.
                bool canResetPassword = isCanSendEmailsForRootWorkgroup && isCanSendPasswordEmailsForRootWorkgroup;
                if (canResetPassword) {
                    return PasswordStatusMessageType.PasswordExpiredResetPassword;
                }

                return PasswordStatusMessageType.PasswordExpiredContactAdmin;

            }

            return PasswordStatusMessageType.InvalidUsernameOrPassword;
        }

        public enum PasswordStatusMessageType
        {
            PasswordExpiredResetPassword,
            PasswordExpiredContactAdmin,
            InvalidUsernameOrPassword
        }

        private void DisplayPasswordStatusMessage(PasswordStatusMessageType passwordStatusMessageType)
        {
            switch (passwordStatusMessageType)
            {
                case PasswordStatusMessageType.PasswordExpiredResetPassword:
                    lbl_Message.Text = Resources.LoginPage.LoginFailed_PasswordExpiredResetPassword;
                    break;
                case PasswordStatusMessageType.PasswordExpiredContactAdmin:
                    lbl_Message.Text = Resources.LoginPage.LoginFailed_PasswordExpiredContactAdmin;
                    break;
                case PasswordStatusMessageType.InvalidUsernameOrPassword:
                    lbl_Message.Text = Resources.LoginPage.LoginFailed_InvalidUsernameOrPassword;
                    break;
            }

            // An enum value without a case leaves the text unchanged, so the error styling only
            // applies when some message text is present.
            if (lbl_Message.Text != String.Empty) { 
                lbl_Message.CssClass = "errorlabel";
                lbl_Message.Visible = true;
                valfail.Visible = true;
            }
        }
        #endregion

        #region Asp.Net UI event handling

        /// <summary>
        /// When the button is pressed, the login details are collated and we 
        /// attempt login using those details.
        /// If the login fails (the system is unacessible or username and 
        /// password do not match) then the error is displayed. Otherwise we
        /// are redirected from the login page.
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e) {
            // Uses the method restored from view state in PageLoadEvent; the two user args come
            // from the text boxes, which the list handlers and the syscon cookie keep filled.
            var passwordStatus = UserLoginSession.AttemptManualLogin(ContextBase,
                                                                 _currentLoginMethod,
                                                                 txt_UserName.Text,
                                                                 txt_Password.Text,
                                                                 TextUserArg1.Text,
                                                                 TextUserArg2.Text,
                                                                 chk_RememberMe.Checked);

            // Any non-OK status stays on the page and shows a message; there is no redirect.
            if (passwordStatus != UserLoginSession.PasswordStatus.OK) {
                PasswordStatusMessageType passwordStatusMessageType = GetPasswordStatusMessage(_bsMgr.CanSendEmailsForRootWorkgroup(),
                                                                                               _bsMgr.CanSendPasswordEmailsForRootWorkgroup(),
                                                                                               passwordStatus);
                // Verbose error password status reports tell the user if they are out of date and what to do.
                DisplayPasswordStatusMessage(passwordStatusMessageType);

                return;
            }

            // plainly it was ok

            // authentication succeeded - redirect and stop execution
            _appMgr.RedirectFromLoginPage(Context, _uls.LoginContext, _uls.GetPostLoginRedirectUrl(ContextBase), ClientScript, hid_anchor.Value);
        }

        protected void lnk_AdvancedOptions_Click(object sender, EventArgs e)
        {
            // Switching to the source list also clears the connector cookie, so an auto-login does
            // not pick the old source again.
            _renderMode = RenderMode.LoginSources;
            SysconCookie.ClearSysconCookie(ContextBase);
        }

        private void ListUserArg1_SelectedIndexChanged(object sender, EventArgs e)
        {
            TextUserArg1.Text = ListUserArg1.SelectedValue;
        }

        private void ListUserArg2_SelectedIndexChanged(object sender, EventArgs e)
        {
            TextUserArg2.Text = ListUserArg2.SelectedValue;
        }

        protected void rep_LoginSources_Click(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
            // The item index maps straight into _loginMethods because BindListOfLoginSources adds
            // rows in the same order. This holds only while that list keeps its order between
            // requests.
            var ssoStatus = UserLoginSession.AttemptSelectedAutomaticLogin(ContextBase, _loginMethods[e.Item.ItemIndex]);
            HandleAutomaticLoginResult(ssoStatus);

        }


    #endregion

    #region PageLoad, PreRender and Databinding

    private void Page_PreRender() {
        // An unvalidated frame request skips all control setup and view-state saving, matching the
        // early end in PageLoadEvent.
        if (!Framevalidated) {
            //we don't want to do this on the prerender-or the whole lowdown on the login page, just the script bit
            return;
        }

        EnableControls();
        DisplayBranding();

        // Saved after EnableControls so that mode changes made by click handlers during this
        // request are kept for the next postback.
        ViewState["_currentLoginMethod"] = _currentLoginMethod;
        ViewState["_renderMode"] = _renderMode;

    }

    #region EnableControls

    protected void EnableControls() {
        var renderModeIsLoginBox = _renderMode == RenderMode.LoginBox;
        // With a single source the change and advanced-options links are hidden, because there is
        // no other source to switch to.
        var loginSourceCountIsExactlyOne = _loginMethods.Count == 1;
        div_SsoFail.Visible = _renderMode == RenderMode.SsoFail;
        if (div_SsoFail.Visible) {
            // _currentLoginMethod must be set in SsoFail mode; HandleAutomaticLoginResult assigns
            // it from _uls before setting this mode.
            lit_SsoFailLoginMethod.Text = _currentLoginMethod.FriendlyName;
            lit_SsoFailNoLoginMethods.Visible = loginSourceCountIsExactlyOne;
            lnk_SsoFailChange.Visible = !loginSourceCountIsExactlyOne;
        }

        rep_LoginSources.Visible = _renderMode == RenderMode.LoginSources;
        if (_renderMode == RenderMode.LoginSources) {
            //Only loaded when calling the alternative SSO box
            BindListOfLoginSources();
        }

        if (!IsPostBack) {
            //tablet message
            DisplayTabletMessage();
        }

        Label1.Visible = renderModeIsLoginBox;
        div_ContextRow.Visible = lnk_AdvancedOptions.Visible = renderModeIsLoginBox && !loginSourceCountIsExactlyOne;

        // Password management needs the login box, an authenticator that supports remember-me, and
        // persistent cookies to be enabled.
        var renderModeIsLoginBoxAndSupportsIRembermeAndShowCookies = renderModeIsLoginBox && _appMgr.AuthenticationMgr.AuthenticatorSupportsIRememberMe(_currentLoginMethod.Authenticator) && _appMgr.SendPersistentCookies;
        nav_passwordmanagement.Visible = renderModeIsLoginBoxAndSupportsIRembermeAndShowCookies;
        if (renderModeIsLoginBoxAndSupportsIRembermeAndShowCookies) {
            divRememberMe.Visible = _appMgr.RememberMeEnabled;
            divForgottenPassword.Visible = _bsMgr.CanSendEmailsForRootWorkgroup() && _bsMgr.CanSendPasswordEmailsForRootWorkgroup();
        }

        if (renderModeIsLoginBox) {
            RenderLoginBox();
        }
        else {
            // Both SsoFail and LoginSources render inside the login-sources container.
            div_loginbox.Visible = false;
            div_loginsources.Visible = true;
        }
    }

    private void RenderLoginBox() {
        div_loginbox.Visible = true;

        SystemConnectorDTO systemConnectorDTO = _bsMgr.GetSystemConnectorDTO( _currentLoginMethod.ExtSource );

        RenderUserArg(systemConnectorDTO.RequiresUserArg1,
                      systemConnectorDTO.UserArg1,
                      ListUserArg1,
                      TextUserArg1,
                      LabelUserArg1,
                      pnl_UserArg1);
        RenderUserArg(systemConnectorDTO.RequiresUserArg2,
                      systemConnectorDTO.UserArg2,
                      ListUserArg2,
                      TextUserArg2,
                      LabelUserArg2,
                      pnl_UserArg2);

        // The last argument is a fixed placeholder reference that is passed only so an icon is
        // drawn.
        lbl_currentconnector.Text = _bsMgr.DisplayIcons("member", _currentLoginMethod.FriendlyName, _currentLoginMethod.ExtSource, "fakeextref", null);

        // See if we are hikacking the subject selector
        string subjectref = Utils.ParseOptionalString(Request["subjectref"], null);
        // A subjectref in the query string fixes the user name. The text box keeps the value for
        // the login call, and an HTML-encoded copy is shown read-only.
        if (subjectref != null) {
            txt_UserName.Visible = false;
            txt_UserName.Text = subjectref;
            lbl_UserName.Text = Server.HtmlEncode(subjectref);
            lbl_UserName.Visible = true;
        }

        // If a Syscon cookie is in place, set the UserArg1 and UserArg2 values
        // using that cookie, and in addition, hide them.
        if (_sysconCookie != null) {
            TextUserArg1.Text = _sysconCookie.UserArg1;
            TextUserArg2.Text = _sysconCookie.UserArg2;
            pnl_UserArg1.Visible = false;
            pnl_UserArg2.Visible = false;
        }
    }

    private static void RenderUserArg(bool requiresUserArg, LoginArgumentDTO userArg, DropDownList listUserArg,
                                      TextBox textUserArg, Label labelUserArg, Panel trUserArg) {
        trUserArg.Visible = requiresUserArg;

        if (requiresUserArg) {
            // The list and the text box are mutually exclusive. In list mode the hidden text box
            // holds the selected value, and the SelectedIndexChanged handlers keep it in sync.
            textUserArg.Visible = !(listUserArg.Visible = userArg.RenderAsList);
            labelUserArg.Text = userArg.ArgumentName;
            if (userArg.RenderAsList) {
                listUserArg.DataSource = userArg.Values;
                listUserArg.DataBind();
                textUserArg.Text = listUserArg.SelectedValue;
            }
            else {
                // In text mode the first value pre-fills the box. Values must be null or
                // non-empty, because an empty array would throw on [0].
                if (userArg.Values != null && userArg.Values[0] != null) {
                    textUserArg.Text = userArg.Values[0];
                }
            }
        }
    }

    #endregion


    #region Requests for rebranding

    //Requests if required otherwise revert to default values
    protected Literal lit_rebrandPage;
    protected Label lbl_NewTitle;

    private void DisplayBranding() {
        // Load branding options from AppManager and apply to the login page.
        // Changes are controlled from within the master page, however the
        // label is in a content placeholder.
        if (_appMgr.getBrandingLoginPage != null) {
            lbl_NewTitle.Text = _appMgr.getBrandingLoginPage.screenTitle;
            // A screen title that is empty leaves RebrandTitle false, so the master page keeps its
            // default title.
            RebrandTitle = !Utils.StringIsEmpty(lbl_NewTitle.Text);

            lit_rebrandPage.Text = _appMgr.getBrandingLoginPage.rebrandLoginPage;
            RebrandPage = !Utils.StringIsEmpty(lit_rebrandPage.Text);
        }
    }

    #endregion

    #endregion

    #region Properties
    #endregion
}
}
