/*
 * Web API authorization filter that accepts a request only when its bearer token resolves to a
 * login context, which is then stored in the request properties under "LoginContext". In OAuth2
 * mode the token is looked up in an expiring token cache that AddLoginContext and AddRequestToken
 * fill. In TrustedClient mode the token must equal AuthConfig.AuthAccessKey. A login context is
 * then fetched once through the impersonation and web services and kept in a separate expiring
 * cache. A failure in either branch is logged through Trace and treated as unauthorized.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using AuthLib.Cache;
using AuthLib.OAuth;
using AuthLib.TaraWS;
using AuthLib.TaraWS3;
using Newtonsoft.Json.Linq;

namespace AuthLib
{

    public class AuthorizationAttribute : AuthorizationFilterAttribute
    {
        private static IExpiringCache<LoginContextDTO> _loginContextCache;

        private static readonly object LoginContextCacheLock = new object();
        

        private static IExpiringCache<LoginContextDTO> LoginContextCache
        {
            // The cache is created lazily on first access and shared by all filter instances.
            get => _loginContextCache ?? (_loginContextCache = new ExpiringList<LoginContextDTO>());
        }

        private static IExpiringCache<OAuthToken> _tokenCache;
        

        private static IExpiringCache<OAuthToken> TokenCache
        {
            get
            {
                if (_tokenCache != null)
                    return _tokenCache;

                 _tokenCache = new ExpiringList<OAuthToken>();

                return _tokenCache;
            }
        }

        /// <summary>
        /// A rejected request gets a 401 response carrying "WWW-Authenticate: Bearer". Setting
        /// actionContext.Response stops the pipeline before the action runs.
        /// </summary>
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            if (IsAuthorized(actionContext)) return;

            var response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
            response.Headers.Add("WWW-Authenticate", "Bearer");

            actionContext.Response = response;
        }

        private static bool IsAuthorized(HttpActionContext actionContext)
        {
            bool isAuthorized;
            var accessKey = string.Empty;

            // A missing header or an empty parameter fails at once, before any cache or service is
            // touched.
            if (string.IsNullOrWhiteSpace(actionContext.Request.Headers.Authorization?.Parameter)) return false;

            var scheme = actionContext.Request.Headers.Authorization.Scheme.ToLowerInvariant();

            // With a scheme other than bearer, accessKey stays empty. OAuth2 then finds no token,
            // and TrustedClient fails the key comparison unless AuthAccessKey is also empty.
            if(scheme == "bearer") accessKey = actionContext.Request.Headers.Authorization.Parameter;


            try {
                var prContext = new LoginContextDTO();

                switch (AuthConfig.BearerTokenMode)
                {
                    case AuthConfig.BearerTokenModeEnum.OAuth2:
                        // An unknown token makes GetToken return null, so reading LoginContext
                        // below throws. The catch block then turns that into an unauthorized
                        // result.
                        var oAuthToken = GetToken(accessKey);
                        // Cached contexts deserialized from JSON arrive as JObject. Any other type
                        // yields a null prContext, yet the request still counts as authorized when
                        // LoginContext is non-null.
                        prContext = (oAuthToken.LoginContext as JObject)?.ToObject<LoginContextDTO>();
                        isAuthorized = oAuthToken.LoginContext != null;
                        break;

                    case AuthConfig.BearerTokenModeEnum.TrustedClient:
                        prContext = GetLoginContextForTrustedClient(accessKey);
                        isAuthorized = prContext != null;
                        break;
                        
                    default:
                        isAuthorized = false;
                        break;
                }

                // The context is stored even when it is null, so actions read the "LoginContext"
                // property rather than re-resolving the token.
                actionContext.Request.Properties.Add("LoginContext", prContext);
            }
            catch (Exception e)
            {
                Log("Authorization failed : " + e.Message + ", " + e.Source + ", " + e.StackTrace);
                isAuthorized = false;
            }

            return isAuthorized;
        }

        private static LoginContextDTO GetLoginContextForTrustedClient(string accessKey)
        {
            // Only the single configured key is accepted, so every trusted client shares one
            // cached login context.
            if (accessKey != AuthConfig.AuthAccessKey)
                return null;

            if (LoginContextCache.ContainsKey(accessKey))
                return LoginContextCache.Get(accessKey);

            var impersonationService = AuthHelper.GetImpersonationService();

            ImpersonateRequest request = new ImpersonateRequest
            {
                Body = new ImpersonateRequestBody
                {
                    accessKey = AuthConfig.ImpersonationAccessKey,
                    extSource = AuthConfig.ImpersonationExtSource,
                    userName = AuthConfig.ImpersonationUsername
                }
            };

            ImpersonateResponse response = impersonationService.Impersonate(request);

            string contextId = response.Body.ImpersonateResult;

            if (string.IsNullOrWhiteSpace(contextId))
                return null;

            var webService = AuthHelper.GetWebService();

            // Trust must be enabled for the impersonated context before GetLoginContext is called
            // with that same context id.
            webService.EnableTrustedClient(AuthConfig.WebServiceAccessKey, contextId);

            var prContext = webService.GetLoginContext(contextId);

            prContext.ContextId = contextId;

            // The check is repeated under the lock because concurrent first requests can all reach
            // this point. Only the first result is cached, while each caller still returns its own
            // context.
            lock (LoginContextCacheLock)
            {
                if (!LoginContextCache.ContainsKey(accessKey))
                    LoginContextCache.Add(accessKey, prContext, AuthConfig.AccessTokenLifetime);
            }

            return prContext;
            
        }

        /// <summary>
        /// Stores an already-resolved login context keyed by its context id, which then acts as the
        /// bearer token for the access-token lifetime.
        /// </summary>
        public static void AddLoginContext(string contextId, object prContext)
        {
            var oAuthToken = new OAuthToken
            {
                LoginContext = prContext,
                Token = contextId
            };

            TokenCache.Add(contextId, oAuthToken, AuthConfig.AccessTokenLifetime);
        }

        public static string AddRequestToken(string contextId, OAuthToken token)
        {
            // A token without a Token value is a pending request token. It is stored under
            // contextId for RequestTokenLifetime.
            if (token.Token == null)
            {
                token.ExpiresIn = AuthConfig.RequestTokenLifetime.ToString();
                TokenCache.Add(contextId, token, AuthConfig.RequestTokenLifetime);
                return token.ExpiresIn;
            }

            // Exchange step: the pending entry under contextId is dropped, and the token is
            // re-stored under its own Token value for AccessTokenLifetime.
            TokenCache.Remove(contextId);

            token.ExpiresIn = AuthConfig.RequestTokenLifetime.ToString();

            TokenCache.Add(token.Token, token, AuthConfig.AccessTokenLifetime);
            return token.ExpiresIn;
        }

        public static OAuthToken GetToken(string tokenId)
        {
            var auth = TokenCache.Get(tokenId);

            // The logged login context falls back to the text "null" when the token is unknown or
            // carries no context.
            Log("Getting token : " + (auth?.LoginContext ?? "null"));
            return auth;
        }

        private static void Log(string msg)
        {
            Trace.WriteLine(DateTime.UtcNow.ToLongTimeString() + "\tOAuthAuthorization : " + msg);
        }
    }
}
