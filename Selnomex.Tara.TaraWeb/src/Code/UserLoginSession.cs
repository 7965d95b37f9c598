using System;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code.Authentication;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// Whether the login context of a session can be used for the work pages.
    /// </summary>
    public enum WorkgroupStatus
    {
        OK,
        // The login has no current workgroup.
        NO_WORKGROUP,
        // The site admits system administrators only.
        SYSADMIN_LOGIN_ONLY
    }

    /// <summary>
    /// The login of one browser session: once logged in, kept in the session under SESSION_KEY and
    /// in the application's WebLoginContexts under the login context id. It runs the automatic
    /// and manual logins of the login page and the logout.
    /// </summary>
    public class UserLoginSession
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const string SESSION_KEY = "UserLoginSession";
        private const string NOT_LOGGED_IN_PAGE = "Public/NotLoggedIn.aspx";
        private const string NO_WORKGROUP_PAGE = "Public/NoWorkgroup.aspx";

        public enum PasswordStatus
        {
            OK,
            // The password was refused because it has expired.
            EXPIRED,
            // Unknown user or wrong password.
            INVALID
        }

        private readonly AppManager _appMgr;

        internal UserLoginSession(AppManager appMgr, HttpSessionStateBase session, HttpRequestBase request)
        {
            _appMgr = appMgr;
            OriginalHttpSession = session;
            if (request != null)
            {
                IpAddress = request.UserHostAddress;
                HostName = request.UserHostName;
            }
            LastAccessDate = DateTime.Now;
        }

        /// <summary>
        /// The session's login; a session without one gets a new one (not logged in), which goes
        /// into the session when its login completes.
        /// </summary>
        public static UserLoginSession Get(HttpSessionStateBase session)
        {
            UserLoginSession uls = session[SESSION_KEY] as UserLoginSession;
            if (uls == null)
            {
                HttpContext context = HttpContext.Current;
                uls = new UserLoginSession(context == null ? null : AppManager.GetInstance(context.Application), session,
                    context == null ? null : new HttpRequestWrapper(context.Request));
            }
            return uls;
        }

        public LoginContext LoginContext { get; private set; }
        public LoginMethod LoginMethod { get; private set; }
        public HttpSessionStateBase OriginalHttpSession { get; private set; }
        public string IpAddress { get; private set; }
        public string HostName { get; private set; }
        public DateTime LastAccessDate { get; set; }

        internal void SetLoginContext(LoginContext loginContext, LoginMethod loginMethod)
        {
            LoginContext = loginContext;
            if (loginMethod != null)
            {
                LoginMethod = loginMethod;
            }
            LastAccessDate = DateTime.Now;
        }

        #region login

        /// <summary>
        /// Tries the logins that need no input from the user; a single sign-on that needs the
        /// browser elsewhere redirects it. requestedExtSource limits the login methods to one
        /// source; preferredLoginMethod is tried first when several remain.
        /// </summary>
        internal SsoStatus AttemptAutomaticLogin(HttpContextBase context, SysconCookie sysconCookie, string requestedExtSource, string preferredLoginMethod, bool writeSysconCookie)
        {
            AutomaticLoginHandler handler = new AutomaticLoginHandler(_appMgr, context, _appMgr.AuthenticationMgr.LoginMethods);
            AutomaticLoginResult result = handler.AttemptAutomaticLogin(sysconCookie, requestedExtSource, preferredLoginMethod,
                RememberMeCookie.GetRememberMeToken(context));
            return HandleAutomaticLoginResult(context, result, writeSysconCookie);
        }

        /// <summary>Tries the one login method the user picked from the list of login sources.</summary>
        public SsoStatus AttemptSelectedAutomaticLogin(HttpContextBase context, LoginMethod loginMethod)
        {
            AutomaticLoginHandler handler = new AutomaticLoginHandler(_appMgr, context, _appMgr.AuthenticationMgr.LoginMethods);
            return HandleAutomaticLoginResult(context, handler.AttemptSpecificSso(loginMethod), true);
        }

        private SsoStatus HandleAutomaticLoginResult(HttpContextBase context, AutomaticLoginResult result, bool writeSysconCookie)
        {
            if (result.LoginMethod != null)
            {
                LoginMethod = result.LoginMethod;
            }
            switch (result.SsoStatus)
            {
                case SsoStatus.Success:
                    CompleteLogin(context, result.LoginContext, result.LoginMethod);
                    if (writeSysconCookie && result.LoginMethod != null)
                    {
                        SysconCookie.WriteSysconCookie(context, result.LoginMethod, result.LoginContext.UserArg1, result.LoginContext.UserArg2);
                    }
                    if (result.AuthenticationType == AuthenticationType.RememberMe)
                    {
                        // The token is renewed with every use, so an active user stays remembered.
                        RememberMeCookie.UpdateRememberMeCookie(context, result.LoginMethod, result.LoginContext);
                    }
                    break;
                case SsoStatus.Redirect:
                    context.Response.Redirect(result.LoginUrl.ToString(), false);
                    break;
            }
            return result.SsoStatus;
        }

        /// <summary>
        /// Logs in with the name and password from the login box. A refused login is told apart
        /// only as expired password or not.
        /// </summary>
        public PasswordStatus AttemptManualLogin(HttpContextBase context, LoginMethod loginMethod, string username, string password, string userArg1, string userArg2, bool rememberMe)
        {
            BSInterface.BSInterface bsMgr = _appMgr.BSInterface;
            LoginContext loginContext;
            try
            {
                loginContext = bsMgr.Login(loginMethod.ExtSource, username, password, userArg1, userArg2, loginMethod.Authenticator);
            }
            catch (TaraUserException ex)
            {
                Log.Info("Login of " + username + " refused: " + ex.Message);
                loginContext = null;
            }
            if (loginContext == null)
            {
                return bsMgr.CheckPasswordStatus(loginMethod.ExtSource, username) == PasswordStatuses.PASSWORD_WILL_EXPIRE
                    ? PasswordStatus.EXPIRED
                    : PasswordStatus.INVALID;
            }

            CompleteLogin(context, loginContext, loginMethod);
            SysconCookie.WriteSysconCookie(context, loginMethod, userArg1, userArg2);
            if (rememberMe && _appMgr.RememberMeEnabled)
            {
                RememberMeCookie.UpdateRememberMeCookie(context, loginMethod, loginContext);
            }
            return PasswordStatus.OK;
        }

        private void CompleteLogin(HttpContextBase context, LoginContext loginContext, LoginMethod loginMethod)
        {
            Log.Info("Subject " + loginContext.SubjectId + " logged in");
            if (OriginalHttpSession == null)
            {
                OriginalHttpSession = context.Session;
            }
            if (OriginalHttpSession != null)
            {
                OriginalHttpSession[SESSION_KEY] = this;
            }
            SetLoginContext(loginContext, loginMethod);
            _appMgr.AddSession(this);
        }

        /// <summary>
        /// Where a finished login goes: the ReturnUrl of the request when it stays on this site,
        /// else the first routable page.
        /// </summary>
        public string GetPostLoginRedirectUrl(HttpContextBase context)
        {
            string returnUrl = context.Request["ReturnUrl"];
            if (!Utils.StringIsEmpty(returnUrl) && IsSiteUrl(context.Request, returnUrl))
            {
                return returnUrl;
            }
            return _appMgr.RootUrl + "/" + _appMgr.RoutablePages[0];
        }

        /// <summary>
        /// A relative path, or an absolute address below the site's root URL; "//host" and other
        /// servers are refused, so a login link cannot send the user elsewhere.
        /// </summary>
        private bool IsSiteUrl(HttpRequestBase request, string url)
        {
            if (url.StartsWith("//") || url.StartsWith("/\\"))
            {
                return false;
            }
            Uri target;
            if (!Uri.TryCreate(request.Url, url, out target))
            {
                return false;
            }
            return target.AbsoluteUri.StartsWith(_appMgr.RootUrl + "/", StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region workgroup and logout

        public WorkgroupStatus CheckWorkgroupStatus()
        {
            if (LoginContext == null || LoginContext.WorkgroupDTO == null)
            {
                return WorkgroupStatus.NO_WORKGROUP;
            }
            if (_appMgr.SysadminLoginOnly && !_appMgr.BSInterface.IsSysAdmin(LoginContext))
            {
                return WorkgroupStatus.SYSADMIN_LOGIN_ONLY;
            }
            return WorkgroupStatus.OK;
        }

        /// <summary>
        /// A login that cannot work in a workgroup is logged out and sent to the page that says why.
        /// </summary>
        public void RedirectIfWorkgroupStatusNotValid(HttpContextBase context)
        {
            WorkgroupStatus status = CheckWorkgroupStatus();
            if (status == WorkgroupStatus.OK)
            {
                return;
            }
            string error = status == WorkgroupStatus.SYSADMIN_LOGIN_ONLY ? "sysadminloginonly" : "noworkgroup";
            Logout(context.Session, true, true);
            context.Response.Redirect(_appMgr.RootUrl + "/" + NO_WORKGROUP_PAGE + "?error=" + error, false);
        }

        /// <summary>
        /// Leaves the login. logoutLoginContext also ends the login context in the business
        /// services; abandonSession ends the browser session too.
        /// </summary>
        public void Logout(HttpSessionStateBase session, bool logoutLoginContext, bool abandonSession)
        {
            LoginContext loginContext = LoginContext;
            if (loginContext != null)
            {
                Log.Info("Subject " + loginContext.SubjectId + " logs out");
                _appMgr.RemoveLoginContext(null, loginContext.ContextId);
                if (logoutLoginContext)
                {
                    _appMgr.BSInterface.Logout(loginContext);
                }
            }
            LoginContext = null;
            if (session != null)
            {
                session.Remove(SESSION_KEY);
                if (abandonSession)
                {
                    session.Abandon();
                }
            }
        }

        public void RedirectAfterLogout(HttpContextBase context)
        {
            context.Response.Redirect(_appMgr.RootUrl + "/" + NOT_LOGGED_IN_PAGE, false);
        }

        public void ClearRememberMeCookie(HttpContextBase context)
        {
            RememberMeCookie.DeleteRememberMeCookie(context);
        }

        /// <summary>
        /// Puts another login context in this session, e.g. after a connector logged the user in
        /// again; the old one is no longer found by its id.
        /// </summary>
        public void SwitchLoginContext(HttpContextBase context, LoginContext loginContext, LoginMethod loginMethod = null)
        {
            if (LoginContext != null)
            {
                _appMgr.RemoveLoginContext(null, LoginContext.ContextId);
            }
            if (context.Session != null)
            {
                OriginalHttpSession = context.Session;
                context.Session[SESSION_KEY] = this;
            }
            SetLoginContext(loginContext, loginMethod);
            _appMgr.AddSession(this);
        }

        #endregion
    }
}
