using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Saml2Authenticator;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Tara.Tests.BusinessServices.Database;
using Xunit;
using SystemConnectors = Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors;

namespace Tara.Tests.Connectors.Saml2
{
    /// <summary>
    /// The SAML 2.0 authenticator as runtime/Config/systemconnectors.xml sets it up, with the identity
    /// provider stand-in (stubs/Saml2IdpServer, whose seed key signs the committed Saml2IdpMetadata.xml).
    /// </summary>
    public class Saml2SignOnTests
    {
        private static readonly string ConfigDir = RuntimeBSManager.RuntimeDir + "/Config";
        private static readonly LoginMethod Saml2Login = new LoginMethod("LDAP:TARA", "Saml2");

        /// <summary>A request to the site's login page with the given query.</summary>
        private static HttpContextBase Request(string query)
        {
            var context = new HttpContext(new HttpRequest("LoginPage.aspx", "http://127.0.0.1:8080/Public/LoginPage.aspx", query), new HttpResponse(new StringWriter()));
            context.ApplicationInstance = new HttpApplication();
            return new HttpContextWrapper(context);
        }

        /// <summary>
        /// The login page's post of the SAMLResponse. The authenticator reads the site's AppManager from
        /// application state, which Mono shares between all applications: it is put back afterwards.
        /// </summary>
        private static UserLoginDetails Authenticate(Saml2Authenticator saml2, string samlResponse)
        {
            HttpContextBase context = Request("SAMLResponse=" + HttpUtility.UrlEncode(samlResponse));
            object appManager = context.Application["AppManager"];
            // For the length of the call the AppManager is an object whose only member,
            // BSInterface, is null.
            context.Application["AppManager"] = new { BSInterface = (Selnomex.Tara.BSInterface.BSInterface)null };
            try
            {
                return saml2.Authenticate(context, Saml2Login);
            }
            finally
            {
                context.Application["AppManager"] = appManager;
            }
        }

        [Fact]
        public void RuntimeConfigLoadsTheAuthenticatorAtStartAndItRedirectsToTheIdpStandIn()
        {
            // SysconManager as BSManager makes it at start, on runtime/Config/systemconnectors.xml.
            Type sysconManager = typeof(BSManager).Assembly.GetType("Selnomex.Tara.BusinessServices.SystemConnectors.SysconManager");
            // The type is looked up by its full name: after a rename GetType returns null and
            // CreateInstance throws here rather than in an assertion.
            object syscons = Activator.CreateInstance(sysconManager, new RuntimeBSManager(), ConfigDir + "/systemconnectors.xml", false, false);
            var authenticators = (IDictionary<string, IAuthenticator>)sysconManager.GetMethod("ListAuthenticators").Invoke(syscons, null);
            var loginMethods = (List<LoginMethod>)sysconManager.GetMethod("ListLoginMethods").Invoke(syscons, null);

            var saml2 = Assert.IsType<Saml2Authenticator>(authenticators["Saml2"]);
            Assert.Contains(Saml2Login, loginMethods);
            Uri redirect = saml2.GetSsoLoginUrl(Request("ReturnUrl=%2FDefault.aspx"), Saml2Login);
            // Port 8716 is the one in the committed Saml2IdpMetadata.xml, which the runtime
            // configuration reads.
            Assert.Equal("http://127.0.0.1:8716/sso", redirect.GetLeftPart(UriPartial.Path));
            NameValueCollection query = HttpUtility.ParseQueryString(redirect.Query);
            Assert.NotEmpty(query["SAMLRequest"]);
            // The ReturnUrl of the login page comes back URL-decoded as RelayState.
            Assert.Equal("/Default.aspx", query["RelayState"]);
            // Coming back with a SAMLResponse there is no redirect.
            Assert.Null(saml2.GetSsoLoginUrl(Request("SAMLResponse=x"), Saml2Login));
        }

        [Fact]
        public void SignInAtTheIdpStandInGivesAnAssertionTheAuthenticatorTakesAndNoAlteredOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tara-saml2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(ConfigDir + "/Config.xml", dir + "/Config.xml");
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string idpExe = Path.GetFullPath(RuntimeBSManager.RuntimeDir + "/../stubs/Saml2IdpServer/bin/Debug/Saml2IdpServer.exe");
            using (Process idp = Process.Start(new ProcessStartInfo("mono", "\"" + idpExe + "\" " + port + " \"" + dir + "/Saml2IdpMetadata.xml\"")
                   { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    // The stand-in writes its metadata, then listens.
                    for (int tries = 0; ; tries++)
                    {
                        try { using (new TcpClient("127.0.0.1", port)) break; }
                        catch (SocketException) when (tries < 100) { System.Threading.Thread.Sleep(100); }
                    }
                    // The stand-in signs with its seed key: its metadata is the committed one, but for the port.
                    Assert.Equal(File.ReadAllText(ConfigDir + "/Saml2IdpMetadata.xml"),
                        File.ReadAllText(dir + "/Saml2IdpMetadata.xml").Replace("127.0.0.1:" + port + "/", "127.0.0.1:8716/"));

                    var saml2 = new Saml2Authenticator();
                    using (var reader = new StreamReader(ConfigDir + "/systemconnectors.xml"))
                    {
                        var config = (SystemConnectors)new XmlSerializer(typeof(SystemConnectors)).Deserialize(reader);
                        saml2.Init(config.Authenticators.Single(a => a.Name == "Saml2"), dir);
                    }
                    // There is no SAMLResponse in the query, so a redirect carrying a fresh
                    // SAMLRequest is returned.
                    NameValueCollection authnRequest = HttpUtility.ParseQueryString(saml2.GetSsoLoginUrl(Request(""), Saml2Login).Query);

                    string page;
                    using (var client = new WebClient())
                    {
                        page = System.Text.Encoding.UTF8.GetString(client.UploadValues("http://127.0.0.1:" + port + "/sso", new NameValueCollection
                            { { "username", "alice" }, { "password", "alice-pw" }, { "SAMLRequest", authnRequest["SAMLRequest"] }, { "RelayState", "" } }));
                    }
                    Assert.Contains("action=\"http://127.0.0.1:8080/Public/LoginPage.aspx\"", page);
                    // The response sits HTML-encoded in a hidden field. Without a match this gives
                    // an empty string, and the next assertion fails.
                    string samlResponse = HttpUtility.HtmlDecode(Regex.Match(page, "name=\"SAMLResponse\" value=\"([^\"]*)\"").Groups[1].Value);

                    Assert.Equal("alice", Authenticate(saml2, samlResponse).SubjectRef);
                    // The name changes inside the signed XML while the signature stays the same,
                    // so the response must be refused.
                    string altered = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                        System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(samlResponse)).Replace(">alice<", ">bob<")));
                    Assert.Null(Authenticate(saml2, altered));
                    // Remember-me: the token carries the response and gives back its user while the signature holds.
                    Assert.True(saml2.Login("Saml2:alice:" + samlResponse, out _, out string userName));
                    Assert.Equal("alice", userName);
                }
                finally
                {
                    idp.Kill();
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
