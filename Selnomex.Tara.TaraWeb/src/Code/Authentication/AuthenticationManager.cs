/*
 * Chooses and drives the automatic login for a web request. AuthenticationManager holds a
 * name-to-authenticator map and the allowed login methods, and turns an authenticator's
 * UserLoginDetails into a LoginContext through BSInterface.TrustedLogin. AutomaticLoginHandler
 * first tries the internal handlers in a fixed order: offline client, logincontextid parameter,
 * username/password, then remember-me token. Only if all of them report SsoFail does it try SSO,
 * in this order: the sole method, the cookie's method, every method in config order, the preferred
 * method, and finally a source selector. LoginMethodList narrows the configured methods to a
 * comma-separated allow list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    /// <remarks>The AuthenticationManager contains a collection of authenticators. This allows the application
    /// to function in a single sign-on environment - i.e. since it has multiple authenticators, it can figure out
    /// which authenticator to use from the properties of the http request (for example the value of the REMOTE_USER 
    /// http request parameter)</remarks>
    class AuthenticationManager
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Back-end that creates the login context once an authenticator has named a user.
        /// </summary>
        private BSInterface.BSInterface _bsMgr;

        /// <summary>
        /// Keyed by the authenticator name stored in LoginMethod.Authenticator; every lookup below
        /// uses the indexer, so a name missing from the map throws KeyNotFoundException instead of
        /// returning a default.
        /// </summary>
        private readonly IDictionary<string, IAuthenticator> _authenticatorCache;
        private LoginMethodList _loginMethodList;

        /// <summary>
        /// authenticatorInfo must be a Tuple of the authenticator map and the full login method
        /// list; any other type makes the cast throw InvalidCastException, and null makes the Item1
        /// access throw.
        /// </summary>
        public AuthenticationManager(BSInterface.BSInterface bsMgr, object authenticatorInfo, string allowedLoginMethods)
        {
            _bsMgr = bsMgr;

            var allInfo = (Tuple<IDictionary<string, IAuthenticator>, List<LoginMethod>>)authenticatorInfo;
            _authenticatorCache = allInfo.Item1;
            var loginMethods = allInfo.Item2;

            _loginMethodList = new LoginMethodList(loginMethods, allowedLoginMethods);
        }

        /// <summary>
        /// Login methods after the allow-list filter.
        /// </summary>
        public List<LoginMethod> LoginMethods
        {
            get { return _loginMethodList.LoginMethods; }
        }

        /// <summary>
        /// Returns null when the authenticator is not SSO-capable, when it reports no user, or when
        /// TrustedLogin gives null; details with both or neither identifier throw TaraException
        /// instead.
        /// </summary>
        public LoginContext InvokeAuthenticator(HttpContextBase context, LoginMethod loginMethod)
        {
            log.Debug("InvokeAuthenticator " + loginMethod);
            if (!AuthenticatorSupportsSso(loginMethod.Authenticator))
            {
                log.Debug("doesn't support SSO");
                return null;
            }

            IAuthenticator authenticator = _authenticatorCache[loginMethod.Authenticator];
            // This cast relies on the ISingleSignOn check just above for the same cache entry.
            ISingleSignOn sso = (ISingleSignOn)authenticator;

            UserLoginDetails uld = sso.Authenticate(context, loginMethod);
            if (uld == null)
            {
                log.Debug("Authenticator returned null");
                return null;
            }

            // Validation runs before TrustedLogin, so a details object with both or neither
            // identifier never reaches the back-end.
            ValidateUserLoginDetails(uld, loginMethod);

            // No password is passed here; the identity rests entirely on what the authenticator
            // returned.
            var loginContext = _bsMgr.TrustedLogin(loginMethod.ExtSource, uld.SubjectRef, uld.EmailAddress,
                                              uld.UserArg1, uld.UserArg2, uld.ExternalSession);

            if (loginContext == null)
            {
                log.Debug("TrustedLogin returned null");
            }
            return loginContext;
        }

        /// <summary>
        /// Returns null when the authenticator does not implement IRedirectLogin;
        /// AttemptSpecificSso uses that null to move on to the login-page check.
        /// </summary>
        public Uri GetSsoLoginUrl(HttpContextBase context, LoginMethod loginMethod)
        {
            var redirectLogin = _authenticatorCache[loginMethod.Authenticator] as IRedirectLogin;
            return redirectLogin?.GetSsoLoginUrl(context, loginMethod);
        }

        /// <summary>
        /// Follows the same null rule as GetSsoLoginUrl.
        /// </summary>
        public string GetPostLoginRedirectUrl(HttpContextBase context, LoginMethod loginMethod)
        {
            var redirectLogin = _authenticatorCache[loginMethod.Authenticator] as IRedirectLogin;
            return redirectLogin?.GetPostLoginRedirectUrl(context, loginMethod);
        }

        static private void ValidateUserLoginDetails(UserLoginDetails uld, LoginMethod loginMethod)
        {
            // The != of the two emptiness tests is true only when exactly one of email and subject
            // ref is set. E.g. SubjectRef "jdoe" with an empty email passes, while both set or
            // both empty is logged and throws TaraException.
            bool emailOrSubjectRef = string.IsNullOrEmpty(uld.EmailAddress) != string.IsNullOrEmpty(uld.SubjectRef);
            if (emailOrSubjectRef)
                return;

            string msg = $"UserLoginDetailsValidForLoginMethod:invalid UserLoginDetails object: LoginMethod={loginMethod} SubjectRef={uld.SubjectRef} EmailAddress={uld.EmailAddress}";
            log.Error(msg);
            throw new TaraException(msg);
        }

        /// <summary>
        /// No capability check is needed, because RedirectAfterLogout is part of IAuthenticator
        /// itself; the name must still be a key in the cache.
        /// </summary>
        public void InvokeAuthenticatorRedirectAfterLogout(string authenticatorName, HttpContextBase context)
        {
            IAuthenticator authenticator = _authenticatorCache[authenticatorName];
            authenticator.RedirectAfterLogout(context);
        }

        /// <summary>
        /// Like the two checks below, this tests which optional interface the cached authenticator
        /// implements; an unknown name throws rather than returning false.
        /// </summary>
        public bool AuthenticatorSupportsSso(string authenticator)
        {
            return _authenticatorCache[authenticator] is ISingleSignOn;
        }

        public bool AuthenticatorSupportsExplicitPassword(string authenticator)
        {
            return _authenticatorCache[authenticator] is IPasswordLogin;
        }

        public bool AuthenticatorSupportsIRememberMe(string authenticator)
        {
            return _authenticatorCache[authenticator] is IRememberMe;
        }
    }

    /// <summary>
    /// A per-request object that holds the HTTP context and the full login method list, and reaches
    /// AuthenticationManager through AppManager.
    /// </summary>
    public class AutomaticLoginHandler
    {
        static readonly private ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly AppManager _appMgr;
        private readonly HttpContextBase _context;
        private readonly BSInterface.BSInterface _bsMgr;
        private readonly List<LoginMethod> _allLoginMethods;

        internal AutomaticLoginHandler(AppManager appMgr, HttpContextBase context, List<LoginMethod> allLoginMethods)
        {
            this._appMgr = appMgr;
            _bsMgr = _appMgr.BSInterface;
            this._context = context;
            this._allLoginMethods = allLoginMethods;
        }

        /// <summary>
        /// When forceExtSource is not null, every step is limited to login methods of that external
        /// source. rmt is used only by the remember-me step; sc and preferredLoginMethod are used
        /// only by the SSO steps.
        /// </summary>
        internal AutomaticLoginResult AttemptAutomaticLogin(SysconCookie sc, string forceExtSource, string preferredLoginMethod, RememberMeToken rmt)
        {
            List<LoginMethod> loginMethods = SelectLoginMethods(forceExtSource);
            AutomaticLoginResult res = AttemptInternalLoginMethods(rmt, loginMethods);
            if (res.SsoStatus == SsoStatus.SsoFail)
            {
                res = AttemptSso(sc, preferredLoginMethod, loginMethods);
            }

            return res;
        }

        private AutomaticLoginResult AttemptInternalLoginMethods(RememberMeToken rmt,
                                                                List<LoginMethod> loginMethods)
        {
            // Offline client login
            AutomaticLoginResult res = OlcHandler.Login(_bsMgr);
            // Each step passes control on only when the previous result is SsoFail, and the first
            // other status wins; for example, an offline client login never reaches the password
            // check.
            if (res.SsoStatus != SsoStatus.SsoFail)
            {
                return res;
            }

            // Login context url parameter
            res = LoginContextUrlParameterHandler.Login(_context, _appMgr, _bsMgr);
            if (res.SsoStatus != SsoStatus.SsoFail)
            {
                return res;
            }

            // Username+password
            res = ExplicitPasswordHandler.Login(_context, _bsMgr, loginMethods);
            if (res.SsoStatus != SsoStatus.SsoFail)
            {
                return res;
            }

            // Remember me token
            res = RememberMeHandler.Login(_context, _bsMgr, rmt);

            // The remember-me result is returned whatever its status, so SsoFail here is what
            // makes AttemptAutomaticLogin fall through to SSO.
            return res;
        }

        private AutomaticLoginResult AttemptSso(SysconCookie sc, string preferredLoginMethodStr,
                                               List<LoginMethod> loginMethods)
        {
            // If there is only one login method, then we must attempt only that one
            if (loginMethods.Count == 1)
            {
                // With a single method, its full outcome is returned, including Redirect,
                // LoginPage or SsoFail, and the source selector is never offered.
                return AttemptSpecificSso(loginMethods[0]);
            }

            // Try to use the last login method - check for an event syscon cookie
            LoginMethod lastLoginMethod = GetLoginMethodForSysconCookie(sc, loginMethods);
            if (lastLoginMethod != null)
            {
                // Because AttemptSpecificSso is used, the cookie's method can end the search with
                // a redirect or login page as well as a login; only SsoFail lets the search
                // continue.
                AutomaticLoginResult res = AttemptSpecificSso(lastLoginMethod);
                if (res.SsoStatus != SsoStatus.SsoFail)
                {
                    return res;
                }
            }

            // Try the SSO methods in their config order
            foreach (LoginMethod lm in loginMethods)
            {
                // This loop calls InvokeAuthenticator directly, so only a completed login ends it;
                // redirects and login pages are not considered here. Methods whose authenticator
                // is not SSO-capable give null and are passed over.
                LoginContext lc = _appMgr.AuthenticationMgr.InvokeAuthenticator(_context, lm);
                if (lc != null)
                {
                    return AutomaticLoginResult.Success(lm, AuthenticationType.Sso, lc);
                }
            }

            // If the user has a preference (from his event syscon cookie), select that oneadvising him so
            LoginMethod preferredLoginMethod = GetLoginMethod(preferredLoginMethodStr, loginMethods);
            // The preferred method is matched by its LoginMethod.ToString() text; as in the cookie
            // step, a redirect or login page also ends the search.
            if (preferredLoginMethod != null)
            {
                AutomaticLoginResult res = AttemptSpecificSso(preferredLoginMethod);
                if (res.SsoStatus != SsoStatus.SsoFail)
                {
                    return res;
                }
            }

            // There are login methods, but we haven't been able to login. So the user must select how to login.
            return AutomaticLoginResult.LoginSourceSelector();

        }

        private List<LoginMethod> SelectLoginMethods(string extSource)
        {
            // The list is copied, so RemoveAll never alters _allLoginMethods, and a null extSource
            // keeps every method. E.g. with methods from sources A and B and extSource "A", only
            // A's remain; with no match the list is empty and AttemptSso ends with the source
            // selector.
            var result = new List<LoginMethod>(_allLoginMethods);

            if (extSource != null)
            {
                result.RemoveAll(o => o.ExtSource != extSource);
            }

            return result;
        }

        private LoginMethod GetLoginMethodForSysconCookie(SysconCookie sc, List<LoginMethod> loginMethods)
        {
            if (sc == null)
                return null;

            // Matches on both external source and authenticator; Find returns null when the
            // cookie's method is not in the list.
            return loginMethods.Find(o => o.ExtSource == sc.ExtSource && o.Authenticator == sc.Authenticator);
        }

        private LoginMethod GetLoginMethod(string loginMethod, List<LoginMethod> loginMethods)
        {
            if (loginMethod == null)
                return null;

            return loginMethods.Find(o => o.ToString() == loginMethod);
        }

        /** Attempts automatic login with a specific login method. */
        public AutomaticLoginResult AttemptSpecificSso(LoginMethod lm)
        {
            // Outcomes in order of preference: a completed SSO login, a redirect to the
            // authenticator's login URL, the password login page, and finally SsoFail.
            LoginContext lc = _appMgr.AuthenticationMgr.InvokeAuthenticator(_context, lm);
            if (lc != null)
            {
                return AutomaticLoginResult.Success(lm, AuthenticationType.Sso, lc);
            }

            Uri loginUrl = _appMgr.AuthenticationMgr.GetSsoLoginUrl(_context, lm);
            if (loginUrl != null)
            {
                return AutomaticLoginResult.Redirect(lm, loginUrl);
            }

            if (_appMgr.AuthenticationMgr.AuthenticatorSupportsExplicitPassword(lm.Authenticator))
            {
                return AutomaticLoginResult.LoginPage(lm);
            }

            return AutomaticLoginResult.SsoFail(lm);

        }
    }

    /// <summary>
    /// Applies the allow list to the configured login methods.
    /// </summary>
    internal class LoginMethodList
    {
        private List<LoginMethod> _loginMethods;

        public LoginMethodList(List<LoginMethod> allLoginMethods, string allowedLoginMethods)
        {
            {
                ISet<LoginMethod> allowedLoginMethodsSet = ParseListOfLoginMethods(allowedLoginMethods);
                // An empty set means no restriction, and _loginMethods then refers to the same
                // list object that was passed in, not a copy.
                if (allowedLoginMethodsSet.Count == 0)
                {
                    _loginMethods = allLoginMethods;
                }
                else
                {
                    // Contains uses LoginMethod equality, so a parsed entry must equal a
                    // configured method for that method to be kept.
                    _loginMethods = allLoginMethods.FindAll((o) => allowedLoginMethodsSet.Contains(o));
                }
            }
        }

        private static ISet<LoginMethod> ParseListOfLoginMethods(string allowedLoginMethods)
        {
            HashSet<LoginMethod> methods = new HashSet<LoginMethod>();

            string[] temp = Utils.SplitString(allowedLoginMethods, ',');
            foreach (string s in temp)
            {
                var tokens = s.Split(':');
                // Each entry needs three colon-separated parts: the first two form the first
                // argument and the third is the second. E.g. "x:y:z" becomes new
                // LoginMethod("x:y", "z"); fewer parts throw IndexOutOfRangeException, and extra
                // parts are ignored.
                var lm = new LoginMethod(tokens[0] + ":" + tokens[1], tokens[2]);
                methods.Add(lm);
            }
            return methods;
        }

        public List<LoginMethod> LoginMethods
        {
            get { return _loginMethods; }
        }
    }
}
