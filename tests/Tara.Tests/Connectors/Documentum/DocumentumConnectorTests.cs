using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.DocumentumSystemConnector;
using Selnomex.Tara.DocumentumSystemConnector.ExitPoints;
using Selnomex.Tara.SystemConnectorCommon;
using Xunit;

namespace Tara.Tests.Connectors.Documentum
{
    public class DocumentumConnectorTests
    {
        private const string ExtSource = "DCTM:TESTDOCS";
        private static readonly MiddleTier Server = new MiddleTier();
        private static readonly DocumentumSystemConnector Connector = MakeConnector();

        /// <summary>
        /// A middle tier of the test's own on 127.0.0.1: each test sets the answer per operation path and
        /// reads back the requests the connector sent.
        /// </summary>
        private sealed class MiddleTier
        {
            public readonly int Port;
            public readonly List<(string Method, string Path, NameValueCollection Query, string Session, string Body)> Requests = new List<(string, string, NameValueCollection, string, string)>();
            public Func<string, NameValueCollection, (int Status, string Body)> Answer;

            public MiddleTier()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                new System.Threading.Thread(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        HttpListenerRequest request = context.Request;
                        string body = new StreamReader(request.InputStream).ReadToEnd();
                        lock (Requests) Requests.Add((request.HttpMethod, request.Url.AbsolutePath, request.QueryString, request.Headers["sessionId"], body));
                        (int status, string reply) = Answer(request.Url.AbsolutePath, request.QueryString);
                        byte[] bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = reply.StartsWith("{") || reply == "true" || reply == "false" ? "application/json" : "text/plain";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public (string Method, string Path, NameValueCollection Query, string Session, string Body) Last(string path)
            {
                lock (Requests) return Requests.Last(r => r.Path == path);
            }
        }

        private sealed class Context : LoginContext
        {
            public int WorkgroupId { get; set; } public WorkgroupDTO WorkgroupDTO { get; set; } public string WorkgroupRole { get; set; }
            public string ComposeRole { get; set; } public int HomeWorkgroupId { get; set; } public WorkgroupDTO HomeWorkgroupDTO { get; set; }
            public string HomeWorkgroupRole { get; set; } public int MasterLicenseWorkgroupId { get; set; } public WorkgroupDTO MasterLicenseWorkgroupDTO { get; set; }
            public string MasterLicenseWorkgroupRole { get; set; } public int SubjectId { get; set; } public SubjectDTO SubjectDTO { get; set; }
            public SubjectExtSourceDTO SubjectExtSourceDTO { get; set; } = new SubjectExtSourceDTO { ExtSource = ExtSource, SubjectRef = "dave" };
            public LicenseFileDTO LicenseFileDTO { get; set; } public LicenseFileDTO MasterLicenseFileDTO { get; set; }
            public string AuthenticatingSystemConnector { get; set; }
            public AbstractExternalSessionData ExternalSession { get; set; } = new DocumentumExternalSession(ExtSource, "sess-1");
            public string UserArg1 { get; set; } public string UserArg2 { get; set; } public string ContextId { get; set; } public bool ContextValid { get; set; }
            public string AuthenticationType { get; set; } public HashSet<string> PermissionFlags { get; set; } public UserTypeRuntimePermissionDTO UserTypeRuntimePermission { get; set; }
            public object OfflineWebReviewDTOs { get; set; } public object OfflineWebReviewIds { get; set; } public object OfflineWebCacheTime { get; set; }
        }

        private static DocumentumSystemConnector MakeConnector()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tara-dctm-tests-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "DocumentumLogin.xml"), @"<DocumentumServerList><Servers><DocumentumServer>
  <Name>TESTDOCS</Name><DocumentumWebApiUrl>http://127.0.0.1:" + Server.Port + @"/</DocumentumWebApiUrl>
  <AutoRender><ForceRenderOnCheckin>true</ForceRenderOnCheckin><PDFRenditionRequestMessage>msg</PDFRenditionRequestMessage>
    <RenditionEventName>ev</RenditionEventName><AutorendererName>ar</AutorendererName></AutoRender>
  <CheckInDescription>From Tara</CheckInDescription>
</DocumentumServer></Servers></DocumentumServerList>");
            var connector = new DocumentumSystemConnector();
            connector.init(null, dir, dir, null);
            System.IO.Directory.Delete(dir, true);
            return connector;
        }

        [Fact]
        public void DocumentumLoginXmlGivesTheDocbaseItsDocActionsCheckinOptionsAndExitPoints()
        {
            var connector = new DocumentumSystemConnector();
            connector.init(null, Tara.Tests.Connectors.LdapDirectory.DirectoryConnectorTests.RuntimeDir + "/Config", Path.GetTempPath(), null);

            Assert.Equal("DCTM", connector.DTO.ConnectorName);
            Assert.Contains(connector.DTO.LoginSources, source => source.Value == "TARADOCS");
            Assert.Equal("http://127.0.0.1:8720/", DocumentumSystemConnector.GetServerInfo("DCTM:TARADOCS").DocumentumWebApiUrl);
            // A document type or its extension picks the action, without regard to case; none matching gives null.
            Assert.Equal("CHECKOUT", connector.GetDocTypeMapping("DCTM:TARADOCS", "default", ".docx"));
            Assert.Equal("GET", connector.GetDocTypeMapping("DCTM:TARADOCS", "dm_document", ".PDF"));
            Assert.Null(connector.GetDocTypeMapping("DCTM:TARADOCS", "dm_document", ".docx"));
            Assert.Equal(new[] { 0, 1, 4 }, connector.GetCheckinActions(null, "DCTM:TARADOCS").Select(o => o.CheckinMode));
            Assert.True(connector.CanSysadminCancelDocument("DCTM:TARADOCS", "0900000180000001:CHECKOUT"));
            Assert.Throws<TaraException>(() => DocumentumSystemConnector.GetServerInfo("DCTM:OTHER"));
        }

        [Fact]
        public void SignInKeepsTheSessionIdTheMiddleTierAnswersAndTakesA401AsARefusal()
        {
            Server.Answer = (path, q) => q["password"] == "dave-pw" ? (200, "sess-9") : (401, "Authentication failed");
            var dave = new SubjectExtSourceDTO { ExtSource = ExtSource, SubjectRef = "dave" };
            AbstractExternalSessionData session;

            Assert.True(Connector.Login(dave, "dave-pw", null, null, out session));
            Assert.Equal("sess-9", StringExternalSession.GetString(session));
            NameValueCollection query = Server.Last("/Authentication/Login").Query;
            Assert.Equal(new[] { "TESTDOCS", "dave" }, new[] { query["domain"], query["userName"] });

            Assert.False(Connector.Login(dave, "wrong", null, null, out session));
            Assert.Null(session);
        }

        [Fact]
        public void ExtRefNamesTheObjectTheDocActionAndTheRenditionFormat()
        {
            Server.Answer = (path, q) => (200, "{\"fileName\":\"Spec.pdf\",\"data\":\"AQID\"}");

            FileContentDTO rendition = Connector.GetContent(new Context(), "0901:RENDITION:pdf", ExtSource);
            var request = Server.Last("/Documents/FileContent");
            Assert.Equal(new[] { "0901", "RENDITION", "pdf", "sess-1" }, new[] { request.Query["objectId"], request.Query["docAction"], request.Query["renditionFormat"], request.Session });
            // Content the middle tier gives without an ext ref keeps the one asked for.
            Assert.Equal("0901:RENDITION:pdf", rendition.ExtRef);
            Assert.Equal(new byte[] { 1, 2, 3 }, rendition.Data);

            Connector.GetContent(new Context(), "0901", ExtSource);
            Assert.Equal("GET", Server.Last("/Documents/FileContent").Query["docAction"]);
            // Documents are reached in the user's own Documentum session only.
            var error = Assert.Throws<TaraUserException>(() => Connector.GetContent(new Context { ExternalSession = null }, "0901", ExtSource));
            Assert.Equal(TaraUserExceptionCode.ValidationFailure, error.ExceptionCode);
        }

        [Fact]
        public void CheckinAnswerBecomesTheExtRefAndOnlyANewVersionIsQueuedForRendering()
        {
            string version = "0902";
            Server.Answer = (path, q) => (200, path == "/Documents/CheckinDocument" ? version : "");
            var reviewed = new FileContentDTO { FileName = "Spec.txt", Data = new byte[] { 65 } };

            Assert.Equal("0902:CHECKOUT", Connector.CheckinDocument(new Context(), ExtSource, "0901:CHECKOUT", 1, reviewed, "", 7, 8));
            JObject body = JObject.Parse(Server.Last("/Documents/CheckinDocument").Body);
            Assert.Equal(new[] { "0901", "1", "From Tara" }, new[] { (string)body["objectId"], (string)body["checkinMode"], (string)body["checkInDescription"] });
            NameValueCollection render = Server.Last("/Documents/QueueAutoRender").Query;
            Assert.Equal(new[] { "0902", "ar", "ev", "msg" }, new[] { render["objectId"], render["autoRendererName"], render["renditionEventName"], render["PDFRenditionRequestMessage"] });

            // A cancel sends no contents or extra info; an unchanged version keeps the ext ref and is not rendered.
            version = "";
            int renders = Server.Requests.Count(r => r.Path == "/Documents/QueueAutoRender");
            Assert.Equal("0901:CHECKOUT", Connector.CheckinDocument(new Context(), ExtSource, "0901:CHECKOUT", SystemConnector.CANCEL_CHECKOUT, null, null, 7, 8));
            body = JObject.Parse(Server.Last("/Documents/CheckinDocument").Body);
            Assert.Equal("4", (string)body["checkinMode"]);
            Assert.Equal("", (string)body["extraInfo"]);
            Assert.Equal(renders, Server.Requests.Count(r => r.Path == "/Documents/QueueAutoRender"));
        }

        [Fact]
        public void LockStateOfTheFileInfoTellsWhetherTheDocumentIsCheckedOut()
        {
            int lockState = 1;
            Server.Answer = (path, q) => (200, "{\"docId\":\"" + q["objectId"] + "\",\"lockState\":" + lockState + "}");

            Assert.True(Connector.IsDocumentCheckedOut(new Context(), ExtSource, "0901:CHECKOUT"));
            Assert.Equal("0901", Server.Last("/Cabinets/FileInfo").Query["objectId"]);
            lockState = 0;
            Assert.False(Connector.IsDocumentCheckedOut(new Context(), ExtSource, "0901:CHECKOUT"));
        }

        [Fact]
        public void ExitPointsRefuseAParticipantWithTheMiddleTiersMessagesForEachDocument()
        {
            Server.Answer = (path, q) => (200, q["objectId"] == "0901" ? "" : q["userName"] + " may not read " + q["objectId"]);
            var gina = new SubjectDTO { FullName = "Gina Grant" };
            DocumentDTO[] documents = { new DocumentDTO { ExtRef = "0901:CHECKOUT" }, new DocumentDTO { ExtRef = "0902:GET" }, new DocumentDTO { ExtRef = "0903" } };

            new CheckUserDocumentPermissions().Action(new Context(), true, gina, documents[0]);
            Assert.Equal("3", Server.Last("/Documents/HasUserRequiredPermissionOnDocument").Query["requiredPermission"]);
            var error = Assert.Throws<TaraUserException>(() => new CheckNewParticipantPermissions().Action(new Context(), true, gina, documents));
            Assert.Equal(TaraUserExceptionCode.ValidationFailure, error.ExceptionCode);
            Assert.Equal("Gina Grant may not read 0902<br>Gina Grant may not read 0903", error.UserMessage);
            // Outside a locked workgroup nothing is asked.
            int asked = Server.Requests.Count;
            new CheckNewParticipantPermissions().Action(new Context(), false, gina, documents);
            Assert.Equal(asked, Server.Requests.Count);
        }
    }
}
