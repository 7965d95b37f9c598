using System;
using System.Diagnostics;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    /// <summary>
    /// Represents the result of an automatic login attempt.
    /// </summary>
    public class AutomaticLoginResult
    {
        // Login status: success / redirect e.g. to a sso page / etc
        public SsoStatus SsoStatus { get; private set; }

        // The login method used. Null if none was used
        public LoginMethod LoginMethod { get; private set; }

        // The authentication type e.g. sso or other. Applies only on success.
        public AuthenticationType AuthenticationType { get; private set; }

        // The login context returned by the login method. Applies only on success.
        public LoginContext LoginContext { get; private set; }

        // If the status is  SsoRedirect OR LoginPage, then this contains the
        // url to which the browser should be redirected.
        public Uri LoginUrl { get; private set; }

        /// <summary>
        /// Private so that results are built only through the factory methods, which fix consistent
        /// field combinations.
        /// </summary>
        private AutomaticLoginResult(SsoStatus ssoStatus, LoginMethod loginMethod, AuthenticationType authenticationType, LoginContext loginContext, Uri loginUrl)
        {
            SsoStatus = ssoStatus;
            LoginMethod = loginMethod;
            AuthenticationType = authenticationType;
            LoginContext = loginContext;
            LoginUrl = loginUrl;
        }

        /// <summary>
        /// Returns a result object representing success
        /// </summary>
        /// <param name="loginMethod">loginMethod used for the login</param>
        /// <param name="authenticationType">How the user was authenticated</param>
        /// <param name="loginContext">The BSInterface login context</param>
        /// <returns>a login result</returns>
        static public AutomaticLoginResult Success(LoginMethod loginMethod, AuthenticationType authenticationType, LoginContext loginContext)
        {
            // Checked in debug builds only; release builds accept a null context.
            Debug.Assert(loginContext != null);
            return new AutomaticLoginResult(SsoStatus.Success, loginMethod, authenticationType, loginContext, null);
        }

        /// <summary>
        /// Returns a result object representing the case when a login page should be shown
        /// </summary>
        /// <param name="loginMethod">the loginMethod to use</param>
        /// <returns>a login result</returns>
        static public AutomaticLoginResult LoginPage(LoginMethod loginMethod)
        {
            Debug.Assert(loginMethod != null);
            return new AutomaticLoginResult(SsoStatus.LoginPage, loginMethod, AuthenticationType.NotLoggedIn, null, null);
        }

        /// <summary>
        /// Returns a result object representing the case when a redirect is required
        /// </summary>
        /// <param name="loginMethod">the loginMethod to use</param>
        /// <param name="loginUrl">the Url to redirect to</param>
        /// <returns>a login result</returns>
        static public AutomaticLoginResult Redirect(LoginMethod loginMethod, Uri loginUrl)
        {
            Debug.Assert(loginMethod != null);
            return new AutomaticLoginResult(SsoStatus.Redirect, loginMethod, AuthenticationType.NotLoggedIn, null, loginUrl);
        }

        ///<summary>
        /// Returns a result object representing the case when a login source selector is required
        /// </summary>
        /// <returns>a login result</returns>
        static public AutomaticLoginResult LoginSourceSelector()
        {
            // No method is attached because the user has to choose one.
            return new AutomaticLoginResult(SsoStatus.LoginSourceSelector, null, AuthenticationType.NotLoggedIn, null, null);
        }

        ///<summary>
        /// Returns a result object representing the case when the login attempt has failed
        /// </summary>
        /// <param name="loginMethod">login method</param>
        /// <returns>a login result</returns>
        static public AutomaticLoginResult SsoFail(LoginMethod loginMethod)
        {
            // The method may be null when no login method was tried.
            return new AutomaticLoginResult(SsoStatus.SsoFail, loginMethod, AuthenticationType.NotLoggedIn, null, null);
        }
    }
}
