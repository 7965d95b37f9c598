/*
 * Checks how AuthorizationAttribute treats the Authorization header of a GET request. In OAuth2
 * mode it accepts only tokens added to its store. In trusted-client mode it compares the bearer
 * value with a configured key and builds a login context through three calls to the shared fake
 * SOAP service. Each check runs OnAuthorization on a new action context, then reads either the
 * refusal response or the login context left in the request properties. The OAuth1 cases build the
 * OAuthParams signature base string from a request URL, and since AuthConfig settings are static,
 * each test sets the mode and keys it relies on.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http.Controllers;
using AuthLib;
using AuthLib.TaraWS;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tara.Tests.Scim
{
    /// <summary>
    /// The bearer header handling of AuthLib's AuthorizationAttribute in both token modes.
    /// </summary>
    [Collection("Scim")]
    public class AuthorizationTests
    {
        /// <summary>
        /// Shared by every test class in the "Scim" collection; its Calls list keeps growing across
        /// tests, so each check counts calls from a value taken beforehand.
        /// </summary>
        private readonly FakeTaraService _tara;

        public AuthorizationTests(FakeTaraService tara)
        {
            _tara = tara;
            AuthConfig.AccessTokenLifetime = TimeSpan.FromMinutes(5);
            AuthConfig.RequestTokenLifetime = TimeSpan.FromMinutes(1);
        }

        /// <summary>
        /// Runs the attribute once and returns the context: a null Response means the request was
        /// let through, otherwise it holds the refusal.
        /// </summary>
        private static HttpActionContext Authorize(AuthenticationHeaderValue header)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/Users");
            request.Headers.Authorization = header;
            var context = new HttpActionContext {ControllerContext = new HttpControllerContext {Request = request}};

            new AuthorizationAttribute().OnAuthorization(context);
            return context;
        }

        private static void AssertRefused(HttpActionContext context)
        {
            Assert.Equal(HttpStatusCode.Unauthorized, context.Response.StatusCode);
            Assert.Equal("Bearer", context.Response.Headers.WwwAuthenticate.Single().Scheme);
        }

        [Fact]
        public void OAuth2_AcceptsOnlyAStoredTokenAndPassesItsLoginContextOn()
        {
            AuthConfig.BearerTokenMode = AuthConfig.BearerTokenModeEnum.OAuth2;
            // The token store is static, so token-1 stays registered for later tests; the stored
            // JObject comes back as a LoginContextDTO under the LoginContext request property.
            AuthorizationAttribute.AddLoginContext("token-1", JObject.FromObject(new LoginContextDTO {ContextId = "ctx-7"}));

            var context = Authorize(new AuthenticationHeaderValue("Bearer", "token-1"));

            Assert.Null(context.Response);
            Assert.Equal("ctx-7", ((LoginContextDTO) context.Request.Properties["LoginContext"]).ContextId);

            AssertRefused(Authorize(null));
            AssertRefused(Authorize(new AuthenticationHeaderValue("Bearer", "unknown")));
            // Another scheme never reads the parameter as a token.
            AssertRefused(Authorize(new AuthenticationHeaderValue("Basic", "token-1")));
        }

        [Fact]
        public void OAuth1_SignatureBaseKeepsThePortAndTheParameterNamesAsSent()
        {
            var oAuth = new AuthLib.OAuth.OAuthParams(new HttpRequestMessage(HttpMethod.Get,
                "http://localhost:8080/Users?oauth_consumer_key=key&oauth_nonce=n&Zeta=1&alpha=2&alpha=3"));

            // Worked example: the port stays in the encoded base URL and the query leaves it;
            // parameters sort by ordinal name, so upper-case Zeta precedes alpha; of the two alpha
            // values only the last, 3, remains.
            Assert.Equal("GET&http%3A%2F%2Flocalhost%3A8080%2FUsers&Zeta%3D1%26alpha%3D3%26oauth_consumer_key%3Dkey%26oauth_nonce%3Dn",
                oAuth.SignatureBaseString);
        }

        [Fact]
        public void OAuth1_ARequestWithoutAQueryHasNoParameters()
        {
            var oAuth = new AuthLib.OAuth.OAuthParams(new HttpRequestMessage(HttpMethod.Get, "http://localhost/Users"));

            Assert.Empty(oAuth.AllParameters);
            Assert.Equal("GET&http%3A%2F%2Flocalhost%2FUsers&", oAuth.SignatureBaseString);
        }

        [Fact]
        public void TrustedClient_ImpersonatesOnceForTheConfiguredKeyThenUsesTheCache()
        {
            AuthConfig.BearerTokenMode = AuthConfig.BearerTokenModeEnum.TrustedClient;
            AuthConfig.AuthAccessKey = "scim-key";
            AuthConfig.ImpersonationAccessKey = "imp-key";
            AuthConfig.WebServiceAccessKey = "ws-key";
            AuthConfig.ImpersonationUsername = "scim";
            AuthConfig.ImpersonationExtSource = "SelleTra";
            _tara.Answers["Impersonate"] = "<ImpersonateResult>ctx-9</ImpersonateResult>";
            _tara.Answers["GetLoginContext"] = "<GetLoginContextResult><SubjectDTO><ObjectId>3</ObjectId><FullName>SCIM</FullName></SubjectDTO></GetLoginContextResult>";

            var before = _tara.Calls.Count;
            // A value other than AuthAccessKey is refused before any service call, as the
            // unchanged count shows.
            AssertRefused(Authorize(new AuthenticationHeaderValue("Bearer", "wrong-key")));
            Assert.Equal(before, _tara.Calls.Count);

            var context = Authorize(new AuthenticationHeaderValue("Bearer", "scim-key"));

            Assert.Null(context.Response);
            var loginContext = (LoginContextDTO) context.Request.Properties["LoginContext"];
            Assert.Equal(new object[] {"ctx-9", 3}, new object[] {loginContext.ContextId, loginContext.SubjectDTO.ObjectId});
            var calls = _tara.Calls.Skip(before).ToList();
            // The order matters: impersonation yields context ctx-9, which is then enabled with
            // the web service key and read back for its subject.
            Assert.Equal(new[] {"Impersonate", "EnableTrustedClient", "GetLoginContext"}, calls.Select(c => c.Key));
            Assert.Contains("<accessKey>imp-key</accessKey><extSource>SelleTra</extSource><userName>scim</userName>", calls[0].Value);
            Assert.Contains("<accessKey>ws-key</accessKey><loginContextId>ctx-9</loginContextId>", calls[1].Value);

            // A second request with the same key is served from the cache, so the total stays at
            // three calls more than before.
            Assert.Null(Authorize(new AuthenticationHeaderValue("Bearer", "scim-key")).Response);
            Assert.Equal(before + 3, _tara.Calls.Count);
        }
    }
}
