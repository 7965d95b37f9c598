using System;
using System.Collections;
using System.Web;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using log4net;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// Base of the pages that need a logged-in user. Without a login the browser goes to the
    /// login page, which brings it back here afterwards.
    /// </summary>
    public abstract class TaraPage : TaraPublicPage
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string LOGIN_PAGE = "Public/LoginPage.aspx";

        protected LoginContext _loginContext;

        public LoginContext LoginContext
        {
            get { return _loginContext ?? (_loginContext = SessionUtils.GetLoginContext(Session)); }
        }

        /// <summary>
        /// Set by pages shown inside a review window, which keep the standard look even when the
        /// session came from a connector with its own branding.
        /// </summary>
        public bool DisableNewWizardBrand { get; set; }

        /// <summary>
        /// The connector branding of the session (set when the user came from an external system),
        /// or null.
        /// </summary>
        public string NewWizardBrand
        {
            get { return Session[SessionUtils.SESS_BRANDING] as string; }
        }

        /// <summary>True when the page is shown in the connector's branded look.</summary>
        public bool IsNewWizard()
        {
            return !DisableNewWizardBrand && !string.IsNullOrEmpty(NewWizardBrand);
        }

        /// <summary>
        /// True when the session runs inside an external application's window (set at sign-in
        /// from that application), where pages leave out the links that open other windows.
        /// </summary>
        public bool IsExternalUI()
        {
            object externalUI = Session[SessionUtils.SESS_EXTERNAL_UI];
            return externalUI != null && Convert.ToBoolean(externalUI);
        }

        /// <summary>
        /// Where the page's Back goes; kept across postbacks.
        /// </summary>
        protected string ReturnPath
        {
            get { return (string)ViewState["ReturnPath"]; }
            set { ViewState["ReturnPath"] = value; }
        }

        /// <summary>
        /// Pages that an OEM installation hides (its host application offers them itself) refuse
        /// to open there.
        /// </summary>
        protected void DisallowOEM()
        {
            if (_appMgr.IsOemMode)
            {
                throw new HttpException(403, "The page " + Request.Path + " is not available in OEM mode.");
            }
        }

        /// <summary>Refuses a request that fails the site's cross-site request forgery checks.</summary>
        protected void PerformAntiCSRFValidation()
        {
            _appMgr.AntiCSRFValidator.ValidateRequest(new HttpRequestWrapper(Request));
        }

        /// <summary>
        /// A data source of wrapper objects (wrapperType) over the DTOs, for binding to lists of
        /// the page; the wrappers format with this page's login and application.
        /// </summary>
        public WrapperDataSource MakeWrapperDataSource(IEnumerable dtos, Type wrapperType)
        {
            return new WrapperDataSource(dtos, wrapperType, new DTOWrapperContext(LoginContext, AppManager));
        }

        /// <summary>
        /// The login of the session, switched to the one named by a logincontextid parameter when
        /// there is one; a page without a login sends the browser to the login page.
        /// </summary>
        protected override bool LoadLogin()
        {
            _loginContext = SessionUtils.VerifyCorrectLoginContext(Context);
            if (_loginContext != null)
            {
                return true;
            }
            if (Response.IsRequestBeingRedirected)
            {
                return false;
            }
            Log.Debug("No login for " + Request.RawUrl + "; going to the login page");
            Response.Redirect(_appMgr.RootUrl + "/" + LOGIN_PAGE + "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl), false);
            Context.ApplicationInstance.CompleteRequest();
            return false;
        }
    }
}
