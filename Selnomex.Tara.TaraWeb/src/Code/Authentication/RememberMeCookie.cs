/*
 * Implements remember-me login through an HttpOnly cookie. UpdateRememberMeCookie asks the
 * business layer for a login token valid for the configured number of minutes and stores it with
 * the login method as one colon-separated string. GetRememberMeToken reads it back only when the
 * feature is enabled, and RememberMeHandler.Login exchanges it for a login context, reporting
 * failure as a result value instead of throwing. RememberMeToken packs and unpacks the cookie
 * value.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.SystemConnectorCommon;
using System;
using System.Web;
using System.Reflection;
using static Selnomex.Tara.BSInterface.Authentication;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    //Remember me functionality
    public class RememberMeCookie
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        const string REMEMBER_ME_COOKIE = "TARA.REMEMBER";

        /// <summary>
        /// Returns null when the feature is disabled or the cookie is absent or empty.
        /// </summary>
        public static RememberMeToken GetRememberMeToken(HttpContextBase context)
        {
            if (!AppManager.GetInstance(context.ApplicationInstance.Application).RememberMeEnabled) return null;

            HttpCookie cookie = context.Request.Cookies[REMEMBER_ME_COOKIE];
            if (cookie == null) return null;
            string tokenstr = cookie.Value;
            if (string.IsNullOrEmpty(tokenstr)) return null;
            return new RememberMeToken(tokenstr);
        }

        public static void DeleteRememberMeCookie(HttpContextBase context)
        {
            if (GetRememberMeToken(context) != null)
            {
                // Setting the expiry a year in the past makes the browser drop the cookie; this
                // runs only when a token was readable, so with the feature disabled the cookie is
                // left alone.
                context.Response.Cookies[REMEMBER_ME_COOKIE].Expires = DateTime.Now.AddYears(-1);
            }
        }

        public static void UpdateRememberMeCookie(HttpContextBase context, LoginMethod lm, LoginContext loginContext)
        {
            log.Debug("UpdateRememberMeCookie: loginContext=" + loginContext + " loginMethod=" + lm);

            if (lm == null) return;
            AppManager appMgr = AppManager.GetInstance(context.ApplicationInstance.Application);
            // The same number of minutes bounds both the server-side token and the cookie expiry
            // below.
            int timeoutMinutes = Int32.Parse(appMgr.GetWebConfig("Tara.Web.RememberMeTimeout"));
            TimeSpan timeout = new TimeSpan(0, timeoutMinutes, 0);         
            string token = appMgr.BSInterface.Authentication.GetLoginToken(loginContext, lm.Authenticator, timeoutMinutes);
            RememberMeToken rmt = new RememberMeToken(lm, token);
            string data = rmt.TokenStr;
            HttpCookie cookie = new HttpCookie(REMEMBER_ME_COOKIE, data);
            cookie.Expires = DateTime.Now.Add(timeout);
            cookie.HttpOnly = true;
            // Uses the forms-authentication cookie path so both cookies are sent for the same
            // requests.
            cookie.Path = System.Web.Security.FormsAuthentication.FormsCookiePath;
            context.Response.Cookies.Add(cookie);
        }        
    }

    public class RememberMeHandler
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A null token gives SsoFail(null); an exception or a null context from the business login
        /// gives SsoFail with the token's login method.
        /// </summary>
        internal static AutomaticLoginResult Login(HttpContextBase context, BSInterface.BSInterface bsMgr, RememberMeToken rmt)
        {
            if (rmt == null)
                return AutomaticLoginResult.SsoFail(null);
            LoginContext loginContext;
            try
            {
                log.Debug("tying to log in to " + rmt.LoginMethod);
                loginContext = bsMgr.Authentication.Login(rmt.LoginMethod.ExtSource, rmt.LoginMethod.Authenticator, rmt.LoginToken);
            }
            catch (Exception ex)
            {
                log.Debug("Invalid remember me token", ex);
                return AutomaticLoginResult.SsoFail(rmt.LoginMethod);
            }
            if (loginContext == null)
                return AutomaticLoginResult.SsoFail(rmt.LoginMethod);
            return AutomaticLoginResult.Success(rmt.LoginMethod, AuthenticationType.RememberMe, loginContext);
        }
    }

    public class RememberMeToken
    {
        private LoginMethod _loginMethod;
        private string _loginTokenStr;

        /// <summary>
        /// Reads source, source type and authenticator from the first three colon-separated parts;
        /// the token itself may contain colons, so all parts from index 3 on are rejoined. Example:
        /// A:B:C:x:y gives token x:y.
        /// </summary>
        public RememberMeToken(string tokenStr)
        {
            string[] strings = tokenStr.Split(':');
            string extSource = strings[0];
            string extSourceType = strings[1];
            string auth = strings[2];
            _loginMethod = new LoginMethod(ExtSourceObj.MakeString(extSource, extSourceType), auth);
            System.Collections.Generic.List<string> tokenstrings = new System.Collections.Generic.List<string>(strings).GetRange(3, strings.Length - 3);
            _loginTokenStr = String.Join(':'.ToString(), tokenstrings);
        }

        public RememberMeToken(LoginMethod lm, string loginToken)
        {
            _loginMethod = lm;
            _loginTokenStr = loginToken;
        }

        public LoginMethod LoginMethod
        {
            get { return _loginMethod; }
        }

        public string LoginToken
        {
            get { return _loginTokenStr; }
        }

        /// <summary>
        /// The form written to the cookie: the login method's string form, a colon, then the token.
        /// </summary>
        public string TokenStr
        {
            get { return _loginMethod + ":" + _loginTokenStr; }
        }
    }
}
