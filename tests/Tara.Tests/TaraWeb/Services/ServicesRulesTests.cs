/*
 * Tests how the XML-RPC handler and the v1_0 REST service answer bad or early-failing calls. Each
 * test first builds a current HttpContext for the service's path, then drives the protected packet
 * decoder or session-id helpers through small subclasses. It also calls the public REST methods
 * directly. Answers are checked by error code, comment or error type, not by any business result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Services;
using Xunit;

namespace Tara.Tests.TaraWeb.Services
{
    /// <summary>
    /// Rules of the XML-RPC handler and the v1_0 user-provisioning service that hold before any
    /// business service is reached. The site runs without an application manager here, so a call
    /// that gets as far as the business services fails there, and its error answer shows it got there.
    /// </summary>
    public class ServicesRulesTests
    {
        private static HttpContext NewRequest(string path)
        {
            // The request has an empty query string and the response writes into a StringWriter
            // that nothing reads.
            var context = new HttpContext(new HttpRequest(path, "http://localhost/" + path, ""), new HttpResponse(new StringWriter()));
            // Mono reads the diagnostics settings through the web configuration once a request is
            // current, which a request without a site cannot give: read them before.
            _ = System.Diagnostics.Trace.Listeners.Count;
            // This is set after the diagnostics read above; reversing the two steps would run that
            // read while a site-less request is current.
            HttpContext.Current = context;
            return context;
        }

        /// <summary>
        /// Exposes the protected DecodeXMLPacket so the tests can pass XML text straight in without
        /// a real HTTP body.
        /// </summary>
        private class XmlRpc : TaraXMLRPC
        {
            public string Decode(HttpContext context, string xml) => DecodeXMLPacket(context, xml);
        }

        /// <summary>
        /// Exposes the protected session-id conversions, which need a context passed to the base
        /// constructor.
        /// </summary>
        private class SessionIds : RestHelper
        {
            public SessionIds(HttpContext context) : base(context) { }
            public string ToSessionId(string loginContextId) => ContextToSessionId(loginContextId);
            public string ToLoginContextId(string sessionId) => SessionIdToContext(sessionId);
        }

        /// <summary>
        /// LoadXml throws on text that is not well-formed, so a malformed reply fails the test
        /// before any code is compared.
        /// </summary>
        private static XmlElement Answer(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            Assert.Equal("responsecode", doc.DocumentElement.Name);
            return doc.DocumentElement;
        }

        [Fact]
        public void XmlRpcRefusesRequestsWithoutMethodOrCredentials()
        {
            HttpContext context = NewRequest("Services/XmlRpcHandler.ashx");
            var handler = new XmlRpc();

            // An access key with no method element is refused with -1.
            XmlElement answer = Answer(handler.Decode(context, "<request><accesskey key=\"k\"/></request>"));
            Assert.Equal("-1", answer.GetAttribute("code"));

            // A method with neither access key nor login context is refused with -2, so both
            // checks run before dispatch.
            answer = Answer(handler.Decode(context, "<request><method execute=\"ListWorkgroups\"/></request>"));
            Assert.Equal("-2", answer.GetAttribute("code"));
        }

        [Fact]
        public void XmlRpcDispatchesByMethodNameIgnoringCaseAndReadsItsParameters()
        {
            HttpContext context = NewRequest("Services/XmlRpcHandler.ashx");
            var handler = new XmlRpc();
            // Every request carries a login context, so the credential check passes and dispatch
            // by method name is reached.
            string Request(string method, string parameters) =>
                "<request><logincontext key=\"ctx\"/><method execute=\"" + method + "\">" + parameters + "</method></request>";

            // An unknown name gets -3, and the comment names the method as it was sent.
            XmlElement answer = Answer(handler.Decode(context, Request("Frobnicate", "")));
            Assert.Equal("-3", answer.GetAttribute("code"));
            Assert.Equal("Method not implemented Frobnicate", answer.GetAttribute("comment"));

            // ListWorkgroups reads its list mode, then answers -4 when the workgroups can't be had.
            answer = Answer(handler.Decode(context, Request("listWORKGROUPS", "<parameter param=\"reviewListMode\" value=\"1\"/>")));
            // The mixed-case name still reached ListWorkgroups, since the answer is its own -4
            // rather than -3.
            Assert.Equal("-4", answer.GetAttribute("code"));
            Assert.Equal("Unable to get workgroup list", answer.GetAttribute("comment"));

            // Without the reviewListMode parameter the lookup throws out of Decode instead of
            // producing an error answer.
            Assert.Throws<KeyNotFoundException>(() => handler.Decode(context, Request("ListWorkgroups", "<parameter param=\"other\" value=\"1\"/>")));
        }

        [Fact]
        public void XmlRpcReadsTheMethodOfARequestThatBeginsWithAnXmlDeclaration()
        {
            HttpContext context = NewRequest("Services/XmlRpcHandler.ashx");

            // The declaration ahead of the root must not stop the method from being found, as -3
            // with its name shows.
            XmlElement answer = Answer(new XmlRpc().Decode(context,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><request><logincontext key=\"ctx\"/><method execute=\"Frobnicate\"/></request>"));

            Assert.Equal("-3", answer.GetAttribute("code"));
            Assert.Equal("Method not implemented Frobnicate", answer.GetAttribute("comment"));
        }

        [Fact]
        public void RestSessionIdMapsBackToItsLoginContext()
        {
            var ids = new SessionIds(NewRequest("Services/v1_0.svc"));
            const string loginContextId = "3f2504e0-4f89-41d3-9a0c-0305e82c3301";

            string sessionId = ids.ToSessionId(loginContextId);
            // The test expects 38 characters, all upper case, and an exact round trip back to the
            // login context id.
            Assert.Equal(38, sessionId.Length);
            Assert.Equal(sessionId.ToUpperInvariant(), sessionId);
            Assert.Equal(loginContextId, ids.ToLoginContextId(sessionId));
        }

        [Fact]
        public void RestCallsAnswerMissingSessionOrUserWithTheirUserError()
        {
            var ids = new SessionIds(NewRequest("Services/v1_0.svc"));
            string sessionId = ids.ToSessionId("3f2504e0-4f89-41d3-9a0c-0305e82c3301");
            var service = new v1_0();

            // A null session id is rejected first, with the LOGIN_CTX_INVALID code as both the
            // type name and the numeric code.
            RestResponse response = service.GetUser(null, "bob");
            Assert.Equal("FAILURE", response.responseStatus);
            Error error = response.Errors.Single();
            Assert.Equal(TaraUserExceptionCode.LOGIN_CTX_INVALID.ToString(), error.type);
            Assert.Equal((long)TaraUserExceptionCode.LOGIN_CTX_INVALID, error.code);
            Assert.Equal("No 'sessionid' parameter specified", error.message);

            // With a valid session id, an empty or null user name gives INVALID_PARAMETER for
            // activate, deactivate and delete alike.
            foreach (RestResponse noUser in new[] { service.ActivateUser(sessionId, ""), service.DeactivateUser(sessionId, null), service.DeleteUser(sessionId, "") })
            {
                Assert.Equal("FAILURE", noUser.responseStatus);
                Assert.Equal(TaraUserExceptionCode.INVALID_PARAMETER.ToString(), noUser.Errors.Single().type);
            }
        }

        [Fact]
        public void RestUnexpectedFailureIsAnsweredAsGeneralErrorCarryingTheLoggedErrorId()
        {
            NewRequest("Services/v1_0.svc");

            // No business services behind the site: the access key check fails unexpectedly.
            RestResponse response = new v1_0().Login("key");

            Assert.Equal("FAILURE", response.responseStatus);
            Assert.Null(response.sessionId);
            Error error = response.Errors.Single();
            Assert.Equal(AppMgr_Constants.GENERAL_API_ERROR, error.type);
            // The test checks only that the numeric code has 17 decimal digits.
            Assert.Equal(17, error.code.ToString().Length);
        }
    }
}
