/*
 * Connects SAML 2.0 single sign-on to the site's login flow: it builds the identity-provider login
 * address, accepts the posted response, handles logout and checks remember-me tokens again. Init
 * must run first, as every other method reads the SSOConfig it builds. Authenticate and
 * GetUsernameFromToken both pass a base64 SAMLResponse through Response and need IsSigned and
 * IsValid to hold before they read its NameID. GetLogoutUrl chooses among the configured addresses
 * and may build a LogoutRequest. GetLoginToken and VerifyPasswordResetToken throw
 * NotSupportedException.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Reflection;
using Selnomex.Tara.Common;
using log4net;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using System.Security.Cryptography;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.Saml2Authenticator
{
    public class Saml2Authenticator : IAuthenticator, ISingleSignOn, IRememberMe, IRedirectLogin
    {
        /// <summary>
        /// Set by Init and null until then.
        /// </summary>
        SSOConfig _ssoConfig;

        // the log4net instance
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region IAuthenticator Members

        public void Init(Selnomex.Tara.SystemConnectorCommon.Config.Authenticator config, string configDir)
        {
            // load config file
            _ssoConfig = new SSOConfig(config.CustomData, configDir);
        }

        public void AddLoginMethod(Selnomex.Tara.SystemConnectorCommon.Config.LoginMethod lm)
        {
        }

        #endregion

        /// <summary>
        /// Format slots are {0} request ID, {1} issue instant, {2} issuer, {3} SPNameQualifier and
        /// {4} the NameID value.
        /// </summary>
        private const string samlLogout = "<saml2p:LogoutRequest xmlns:saml2p=\"urn:oasis:names:tc:SAML:2.0:protocol\" " +
            "xmlns:saml2=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"{0}\" IssueInstant=\"{1}\" Version=\"2.0\">" +
            "<saml2:Issuer>{2}</saml2:Issuer><saml2:NameID SPNameQualifier=\"{3}\" " +
            "Format=\"urn:oasis:names:tc:SAML:1.1:nameid-format:unspecified\">{4}</saml2:NameID></saml2p:LogoutRequest>";

        #region ISingleSignOn Members

        public UserLoginDetails Authenticate(HttpContextBase context, LoginMethod loginMethod)
        {
            // The web site keeps its AppManager in application state under "AppManager"; its
            // BSInterface is read by name, as this plug-in sits below the site's assembly.
            object appMgr = context.ApplicationInstance.Application["AppManager"];

            // The Request indexer searches the query string, form, cookies and server variables;
            // without a SAMLResponse this request is not a returning login.
            var samlResponse = context.Request["SAMLResponse"];
            if (string.IsNullOrEmpty(samlResponse)) 
                return null;

            var response = new Response(_ssoConfig);

            response.LoadXmlFromBase64(samlResponse);
            // IsSigned must come first, because IsValid on its own accepts a document with no
            // signatures; short-circuiting keeps an unsigned response from reaching IsValid.
            if (!response.IsSigned() || !response.IsValid()) 
                return null;

            string nameId = response.GetNameId();
            // The raw base64 response is passed on too, so an override of HandleSamlResponse can
            // inspect it.
            return HandleSamlResponse(samlResponse, _ssoConfig, nameId, loginMethod.ExtSource,
                (BSInterface.BSInterface)appMgr.GetType().GetProperty("BSInterface").GetValue(appMgr));
        }

        protected virtual UserLoginDetails HandleSamlResponse(string samlResponse, SSOConfig ssoConfig, string username, string extSource, BSInterface.BSInterface bsMgr)
        {
            // The default mapping turns the NameID into the subject reference and ignores the
            // other arguments.
            return new UserLoginDetails { SubjectRef = username };
        }

        #endregion // ISingleSignOn Members

        #region IRedirectLogin Members

        public void RedirectAfterLogout(HttpContextBase context)
        {
            string logoutUrl = GetLogoutUrl(context); 
            if (!string.IsNullOrEmpty(logoutUrl))
            {
                // Sets the location of the top-level window rather than any frame, and End stops
                // the rest of the page.
                context.Response.Write(string.Format("<script language=\"JavaScript\">top.location='{0}';</script>", logoutUrl));
                context.Response.End();
            }
        }

        private string GetLogoutUrl(HttpContextBase context)
        {
            
            // Order of precedence: PostLogoutUrl; else null when the metadata had no HTTP-Redirect
            // logout service; else a LogoutRequest URL when RequiresSamlRequest is set; else the
            // plain identity-provider logout address.
            if (!string.IsNullOrEmpty(_ssoConfig.PostLogoutUrl))
            {
                return _ssoConfig.PostLogoutUrl;
            }
            else if (string.IsNullOrEmpty(_ssoConfig.IdentityProviderLogoutUrl))
            {
                return null;
            }
            else if (_ssoConfig.RequiresSamlRequest)
            {
                return GenerateSamlLogoutRequest(_ssoConfig.IdentityProviderLogoutUrl, context);
            }

            return _ssoConfig.IdentityProviderLogoutUrl;
           
        }

        private string GenerateSamlLogoutRequest(string logoutUrl, HttpContextBase context)
        {
            StringBuilder sb = new StringBuilder(logoutUrl);
            sb.Append(logoutUrl.Contains("?") ? "&" : "?");
            sb.Append("SAMLRequest=");
            // The ID gets a leading '_' so that it is a valid XML ID even when it would start with
            // a digit; IssueInstant is UTC to whole seconds.
            string encodedLogoutReq = string.Format(samlLogout, "_" + new CryptoRandom().GetGuid().ToString("N"),
                DateTime.Now.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"),
                _ssoConfig.RequestIssuer,
                _ssoConfig.RequestIssuer,
                context.User.Identity.Name);
            sb.Append(SamlEncoding.DeflateBase64AndUrlEncode(encodedLogoutReq));

            return sb.ToString();
        }

        #endregion // IRedirectLogin Members

        #region IRememberMe Members

        public string GetLoginToken(SubjectDTO subjectDto, SubjectExtSourceDTO subjectExtSourceDto, TimeSpan expiryInterval)
        {
            // Issuing tokens is not offered here; Login only reads tokens of the shape parsed by
            // GetUsernameFromToken.
            throw new NotSupportedException();
            
        }

        public bool Login(string token, out AbstractExternalSessionData externalSession, out string userName)
        {
            externalSession = null;
            // Login succeeds only when the token yields a non-blank NameID, and no external
            // session is created.
            userName = GetUsernameFromToken(token);
            return !string.IsNullOrWhiteSpace(userName); 
        }

        public string GetUsernameFromToken(string tokenStr)
        {
            string username = string.Empty;
            // A token must have exactly three ':'-separated parts, with the base64 response third.
            // Any other shape leaves the response empty, and parsing that empty XML throws, which
            // is logged and rethrown.
            string[] split = tokenStr.Split(':');
            string samlResponse = string.Empty;
            if (split.Length == 3)
            {
                samlResponse = split[2];
            }

            try
            {
                var response = new Response(_ssoConfig);
                response.LoadXmlFromBase64(samlResponse);
                // Uses the same acceptance rule as Authenticate, so with the lifetime check on, a
                // stored response passes only while it is still within its window.
                if (response.IsSigned() && response.IsValid())
                {
                    username = response.GetNameId();
                }
            }
            catch (Exception e)
            {
                log.Error(e);
                throw e;
            }

            return username;
        }

        #endregion

        public Uri GetSsoLoginUrl(HttpContextBase context, LoginMethod loginMethod)
        {
            string samlResponse = context.Request["SAMLResponse"];
            // A request that already carries a SAMLResponse gets no login URL, so the posted
            // response is handled instead.
            if (samlResponse == null)
            {
                AuthnRequest req = new AuthnRequest(_ssoConfig);
                return CreateRelayState(context, req.LoginUrl);
            }

            return null;
        }

        public string GetPostLoginRedirectUrl(HttpContextBase context, LoginMethod loginMethod)
        {
            string relayState = context.Request["RelayState"];
            // The identity provider returns RelayState, and it is used only when IsLocalRedirect
            // accepts it.
            return IsLocalRedirect(context, relayState) ? relayState : null;
        }

        private static bool IsLocalRedirect(HttpContextBase context, string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            // Accepts rooted paths such as /Home and app-relative paths such as ~/x, but not
            // //host or /\host, which browsers treat as other hosts.
            if ((url[0] == '/' && (url.Length == 1 || (url[1] != '/' && url[1] != '\\'))) ||
                (url.Length > 1 && url[0] == '~' && url[1] == '/'))
                return true;
            Uri abs;
            Uri current = context.Request.Url;
            return current != null && Uri.TryCreate(url, UriKind.Absolute, out abs) &&
                (abs.Scheme == Uri.UriSchemeHttp || abs.Scheme == Uri.UriSchemeHttps) &&
                string.Equals(abs.Authority, current.Authority, StringComparison.OrdinalIgnoreCase);
        }

        private static Uri CreateRelayState(HttpContextBase context, string loginUrl)
        {
            // Without a ReturnUrl the login URL is used unchanged.
            if (string.IsNullOrEmpty(context.Request["ReturnUrl"]))
            {
                return new Uri(loginUrl);
            }

            string sep = loginUrl.IndexOf('?') > 0 ? "&" : "?";
            string url = string.Format("{0}{1}RelayState={2}", loginUrl, sep, HttpUtility.UrlEncode(context.Request["ReturnUrl"]));

            return new Uri(url);
        }

        public bool VerifyPasswordResetToken(string tokenStr)
        {
            throw new NotSupportedException();
        }

        
    }
}
