/*
 * Tests the document-management connector in two ways. DocumentumConnectorTests points a connector
 * at an HTTP listener in the same process, whose replies each test sets through Answer. It then
 * checks the requests the connector sent and how the connector reads the replies, covering
 * sign-in, content fetch, check-in with auto-render, lock state and the permission exit points.
 * DocumentumStandInTests starts a separate stub middle-tier process on a copy of a seed docbase
 * and writes review data through the data store. It then checks the inbox items, notes and audit
 * entries the connector leaves in the stub's state.json. Each class shares one connector through
 * static fields, so server state carries over between its tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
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
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.SystemConnectorCommon;
using Tara.Tests.BusinessServices.Database;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.Connectors.Documentum
{
    public class DocumentumConnectorTests
    {
        /// <summary>
        /// The ext source is the connector name and the docbase name joined by a colon. The docbase
        /// part has to match the Name in the login file that MakeConnector writes.
        /// </summary>
        private const string ExtSource = "DCTM:TESTDOCS";
        /// <summary>
        /// Static fields are initialised in textual order, so Server exists before MakeConnector
        /// reads Server.Port.
        /// </summary>
        private static readonly MiddleTier Server = new MiddleTier();
        private static readonly DocumentumSystemConnector Connector = MakeConnector();

        /// <summary>
        /// A middle tier of the test's own on 127.0.0.1: each test sets the answer per operation path and
        /// reads back the requests the connector sent.
        /// </summary>
        private sealed class MiddleTier
        {
            public readonly int Port;
            /// <summary>
            /// The listener thread appends every request here, which is why Last reads the list
            /// under a lock.
            /// </summary>
            public readonly List<(string Method, string Path, NameValueCollection Query, string Session, string Body)> Requests = new List<(string, string, NameValueCollection, string, string)>();
            /// <summary>
            /// Each test sets this before it calls the connector. It receives the URL path and
            /// query string and returns the status code and body to send back.
            /// </summary>
            public Func<string, NameValueCollection, (int Status, string Body)> Answer;

            public MiddleTier()
            {
                // A TcpListener bound to port 0 gets a free port from the operating system; the
                // port number is read and released so that HttpListener can claim it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                // Requests are served one at a time on a background thread, so the thread does not
                // keep the test process alive and replies follow the order in which requests
                // arrive.
                new System.Threading.Thread(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        HttpListenerRequest request = context.Request;
                        // The body is read in full before replying so that tests can inspect JSON
                        // sent by POST.
                        string body = new StreamReader(request.InputStream).ReadToEnd();
                        lock (Requests) Requests.Add((request.HttpMethod, request.Url.AbsolutePath, request.QueryString, request.Headers["sessionId"], body));
                        (int status, string reply) = Answer(request.Url.AbsolutePath, request.QueryString);
                        byte[] bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.StatusCode = status;
                        // JSON objects and a bare true or false are sent as application/json;
                        // anything else goes as text/plain, for example a session id such as
                        // sess-9.
                        context.Response.ContentType = reply.StartsWith("{") || reply == "true" || reply == "false" ? "application/json" : "text/plain";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Returns the most recent request made to the path. If there was none, Last throws and
            /// the test fails.
            /// </summary>
            public (string Method, string Path, NameValueCollection Query, string Session, string Body) Last(string path)
            {
                lock (Requests) return Requests.Last(r => r.Path == path);
            }
        }

        /// <summary>
        /// A LoginContext whose only values are a subject ext source for the docbase and an
        /// external session with a fixed id. That id is what requests carry in the sessionId
        /// header, as a later test checks.
        /// </summary>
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

        /// <summary>
        /// Writes a login file with one server that points at the listener, initialises a connector
        /// from that folder, and deletes the folder at once. init therefore has to take everything
        /// it needs from the file during the call.
        /// </summary>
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
            // Reads the runtime's Config folder, not a temporary one, so the assertions below
            // depend on the login file found there.
            connector.init(null, Tara.Tests.Connectors.LdapDirectory.DirectoryConnectorTests.RuntimeDir + "/Config", Path.GetTempPath(), null);

            Assert.Equal("DCTM", connector.DTO.ConnectorName);
            Assert.Contains(connector.DTO.LoginSources, source => source.Value == "TARADOCS");
            // GetServerInfo is static, so servers registered by any earlier init can be found by
            // their ext source.
            Assert.Equal("http://127.0.0.1:8720/", DocumentumSystemConnector.GetServerInfo("DCTM:TARADOCS").DocumentumWebApiUrl);
            // A document type or its extension picks the action, without regard to case; none matching gives null.
            Assert.Equal("CHECKOUT", connector.GetDocTypeMapping("DCTM:TARADOCS", "default", ".docx"));
            Assert.Equal("GET", connector.GetDocTypeMapping("DCTM:TARADOCS", "dm_document", ".PDF"));
            Assert.Null(connector.GetDocTypeMapping("DCTM:TARADOCS", "dm_document", ".docx"));
            // Modes 0, 1 and 4 are offered; 4 is the mode that a cancelled checkout sends later in
            // this file.
            Assert.Equal(new[] { 0, 1, 4 }, connector.GetCheckinActions(null, "DCTM:TARADOCS").Select(o => o.CheckinMode));
            // The ext ref is the object id and the doc action joined by a colon.
            Assert.True(connector.CanSysadminCancelDocument("DCTM:TARADOCS", "0900000180000001:CHECKOUT"));
            // An ext source with no configured server throws instead of returning null.
            Assert.Throws<TaraException>(() => DocumentumSystemConnector.GetServerInfo("DCTM:OTHER"));
        }

        [Fact]
        public void SignInKeepsTheSessionIdTheMiddleTierAnswersAndTakesA401AsARefusal()
        {
            // Only the right password gets status 200 with a session id; any other password gets
            // 401.
            Server.Answer = (path, q) => q["password"] == "dave-pw" ? (200, "sess-9") : (401, "Authentication failed");
            var dave = new SubjectExtSourceDTO { ExtSource = ExtSource, SubjectRef = "dave" };
            AbstractExternalSessionData session;

            // The plain-text reply body becomes the string held in the external session.
            Assert.True(Connector.Login(dave, "dave-pw", null, null, out session));
            Assert.Equal("sess-9", StringExternalSession.GetString(session));
            NameValueCollection query = Server.Last("/Authentication/Login").Query;
            // The request sends the docbase name, not the full ext source, as the domain.
            Assert.Equal(new[] { "TESTDOCS", "dave" }, new[] { query["domain"], query["userName"] });

            Assert.False(Connector.Login(dave, "wrong", null, null, out session));
            // A refusal gives false and a null session rather than an exception.
            Assert.Null(session);
        }

        [Fact]
        public void ExtRefNamesTheObjectTheDocActionAndTheRenditionFormat()
        {
            // Every path gets the same JSON reply, which holds a file name and a data field.
            Server.Answer = (path, q) => (200, "{\"fileName\":\"Spec.pdf\",\"data\":\"AQID\"}");

            // An ext ref with three parts is split into the object id, the doc action and the
            // rendition format.
            FileContentDTO rendition = Connector.GetContent(new Context(), "0901:RENDITION:pdf", ExtSource);
            var request = Server.Last("/Documents/FileContent");
            Assert.Equal(new[] { "0901", "RENDITION", "pdf", "sess-1" }, new[] { request.Query["objectId"], request.Query["docAction"], request.Query["renditionFormat"], request.Session });
            // Content the middle tier gives without an ext ref keeps the one asked for.
            Assert.Equal("0901:RENDITION:pdf", rendition.ExtRef);
            Assert.Equal(new byte[] { 1, 2, 3 }, rendition.Data);

            // A bare object id makes GET the default doc action.
            Connector.GetContent(new Context(), "0901", ExtSource);
            Assert.Equal("GET", Server.Last("/Documents/FileContent").Query["docAction"]);
            // Documents are reached in the user's own Documentum session only.
            var error = Assert.Throws<TaraUserException>(() => Connector.GetContent(new Context { ExternalSession = null }, "0901", ExtSource));
            Assert.Equal(TaraUserExceptionCode.ValidationFailure, error.ExceptionCode);
        }

        [Fact]
        public void CheckinAnswerBecomesTheExtRefAndOnlyANewVersionIsQueuedForRendering()
        {
            // The Answer lambda captures version, so changing the variable later changes the
            // check-in reply without setting Answer again.
            string version = "0902";
            // Only CheckinDocument gets the new object id back; the other paths, such as
            // QueueAutoRender, get an empty 200.
            Server.Answer = (path, q) => (200, path == "/Documents/CheckinDocument" ? version : "");
            var reviewed = new FileContentDTO { FileName = "Spec.txt", Data = new byte[] { 65 } };

            // The object id from the reply replaces the old id and the doc action is kept, so
            // 0901:CHECKOUT becomes 0902:CHECKOUT.
            Assert.Equal("0902:CHECKOUT", Connector.CheckinDocument(new Context(), ExtSource, "0901:CHECKOUT", 1, reviewed, "", 7, 8));
            JObject body = JObject.Parse(Server.Last("/Documents/CheckinDocument").Body);
            // The check-in goes as a JSON body carrying the old object id, the mode and the
            // description from the login file.
            Assert.Equal(new[] { "0901", "1", "From Tara" }, new[] { (string)body["objectId"], (string)body["checkinMode"], (string)body["checkInDescription"] });
            NameValueCollection render = Server.Last("/Documents/QueueAutoRender").Query;
            // Rendering is queued for the new object id, using the AutoRender values from the
            // login file.
            Assert.Equal(new[] { "0902", "ar", "ev", "msg" }, new[] { render["objectId"], render["autoRendererName"], render["renditionEventName"], render["PDFRenditionRequestMessage"] });

            // A cancel sends no contents or extra info; an unchanged version keeps the ext ref and is not rendered.
            version = "";
            // Counting render requests before the cancel lets the test prove afterwards that none
            // was added.
            int renders = Server.Requests.Count(r => r.Path == "/Documents/QueueAutoRender");
            // With an empty check-in reply, the connector returns the ext ref it was given.
            Assert.Equal("0901:CHECKOUT", Connector.CheckinDocument(new Context(), ExtSource, "0901:CHECKOUT", SystemConnector.CANCEL_CHECKOUT, null, null, 7, 8));
            body = JObject.Parse(Server.Last("/Documents/CheckinDocument").Body);
            Assert.Equal("4", (string)body["checkinMode"]);
            Assert.Equal("", (string)body["extraInfo"]);
            Assert.Equal(renders, Server.Requests.Count(r => r.Path == "/Documents/QueueAutoRender"));
        }

        [Fact]
        public void LockStateOfTheFileInfoTellsWhetherTheDocumentIsCheckedOut()
        {
            // The lambda captures lockState, so setting it to 0 later changes the next reply.
            int lockState = 1;
            // The reply echoes the object id that was asked for and gives lockState as a JSON
            // number.
            Server.Answer = (path, q) => (200, "{\"docId\":\"" + q["objectId"] + "\",\"lockState\":" + lockState + "}");

            // A lockState of 1 reads as checked out, and the doc action part of the ext ref is
            // dropped before the query is sent.
            Assert.True(Connector.IsDocumentCheckedOut(new Context(), ExtSource, "0901:CHECKOUT"));
            Assert.Equal("0901", Server.Last("/Cabinets/FileInfo").Query["objectId"]);
            lockState = 0;
            Assert.False(Connector.IsDocumentCheckedOut(new Context(), ExtSource, "0901:CHECKOUT"));
        }

        [Fact]
        public void ExitPointsRefuseAParticipantWithTheMiddleTiersMessagesForEachDocument()
        {
            // Object 0901 gets an empty reply, which counts as allowed; any other object gets a
            // refusal built from the userName query value and the object id.
            Server.Answer = (path, q) => (200, q["objectId"] == "0901" ? "" : q["userName"] + " may not read " + q["objectId"]);
            var gina = new SubjectDTO { FullName = "Gina Grant" };
            DocumentDTO[] documents = { new DocumentDTO { ExtRef = "0901:CHECKOUT" }, new DocumentDTO { ExtRef = "0902:GET" }, new DocumentDTO { ExtRef = "0903" } };

            // A single allowed document passes without an exception.
            new CheckUserDocumentPermissions().Action(new Context(), true, gina, documents[0]);
            Assert.Equal("3", Server.Last("/Documents/HasUserRequiredPermissionOnDocument").Query["requiredPermission"]);
            // The refusals for all documents are gathered and joined with <br> in document order
            // instead of stopping at the first one; 0903 is checked even though its ext ref has no
            // doc action.
            var error = Assert.Throws<TaraUserException>(() => new CheckNewParticipantPermissions().Action(new Context(), true, gina, documents));
            Assert.Equal(TaraUserExceptionCode.ValidationFailure, error.ExceptionCode);
            Assert.Equal("Gina Grant may not read 0902<br>Gina Grant may not read 0903", error.UserMessage);
            // Outside a locked workgroup nothing is asked.
            int asked = Server.Requests.Count;
            new CheckNewParticipantPermissions().Action(new Context(), false, gina, documents);
            Assert.Equal(asked, Server.Requests.Count);
        }
    }

    /// <summary>
    /// The external inbox, annotations and audit trail through the connector against the middle tier
    /// stand-in (stubs/DocumentumServer, on a seed copy of its own docbase), with the review data read
    /// behind the licence check on the review jobs' manager.
    /// </summary>
    public class DocumentumStandInTests
    {
        /// <summary>
        /// STANDIN has to match the name the seed file is renamed to and the Name in the login file
        /// written below.
        /// </summary>
        private const string ExtSource = "DCTM:STANDIN";
        /// <summary>The stand-in's first seed document, "Design Specification".</summary>
        private const string SpecId = "0900000180000001";
        /// <summary>
        /// One folder per run holds the seed copy, the stub's data and the login file, and it is
        /// deleted when the domain unloads or the process exits.
        /// </summary>
        private static readonly string DataDir = Path.Combine(Path.GetTempPath(), "tara-dctm-standin-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Declared before Connector so that it already exists when StartStandIn passes it to init.
        /// </summary>
        private static readonly InboxBSManager BsMgr = new InboxBSManager();
        private static readonly DocumentumSystemConnector Connector = StartStandIn();

        /// <summary>The review jobs' manager with the further facade reads the connector makes, straight to their managers.</summary>
        private sealed class InboxBSManager : ReviewJobsBSManager
        {
            /// <summary>
            /// Lists participants through the review manager, using the subject id from the
            /// context.
            /// </summary>
            public override ParticipantDTO[] ListParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto) =>
                ReviewManager.ListParticipants(loginContext.SubjectId, reviewId, includeSubjectDto);
            public override WorkgroupDTO GetWorkgroup(LoginContext loginContext, int workgroupid) => WorkgroupManager.GetWorkgroup(loginContext, workgroupid);
            /// <summary>
            /// The cast on null chooses the overload that takes RdbTransaction, so the document is
            /// loaded without a transaction and returned as its DTO.
            /// </summary>
            public override DocumentDTO GetDocument(LoginContext loginContext, int documentId) =>
                (DocumentDTO)ReviewManager.GetDocument((Selnomex.Tara.BusinessServices.Rdb.RdbTransaction)null, documentId).GetDto();
        }

        private static DocumentumSystemConnector StartStandIn()
        {
            // The stub's build output, found relative to the runtime folder; only its seed files
            // are copied, so the originals stay unchanged.
            string standIn = Path.GetFullPath(RuntimeBSManager.RuntimeDir + "/../stubs/DocumentumServer/bin/Debug");
            Directory.CreateDirectory(DataDir);
            foreach (string file in Directory.GetFiles(standIn + "/seed"))
            {
                File.Copy(file, Path.Combine(DataDir, Path.GetFileName(file)));
            }
            // Renames the quoted docbase name in the seed copy so that the docbase lines up with
            // ExtSource.
            File.WriteAllText(DataDir + "/seed.json", File.ReadAllText(DataDir + "/seed.json").Replace("\"TARADOCS\"", "\"STANDIN\""));
            // The same free-port probe as the in-process listener: the operating system picks the
            // port, and it is released for the child process.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The stub runs under mono with the port, data folder and seed file as arguments. Both
            // output pipes are read asynchronously so that full pipes cannot stall it.
            Process server = Process.Start(new ProcessStartInfo("mono", "\"" + standIn + "/DocumentumServer.exe\" " + port + " \"" + DataDir + "/data\" \"" + DataDir + "/seed.json\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // The runner unloads the tests' domain at the end (and the process ends with it where there is none).
            EventHandler stop = (sender, e) =>
            {
                if (!server.HasExited) { server.Kill(); server.WaitForExit(); }
                Directory.Delete(DataDir, true);
            };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // Tries to connect every 100 ms. The exception filter catches failures while tries is
            // 0 to 99, so after about ten seconds the next SocketException escapes and the class
            // fails to initialise.
            for (int tries = 0; ; tries++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) when (tries < 100) { System.Threading.Thread.Sleep(100); }
            }
            // Written only once the stub accepts connections, pointing at its port. The admin
            // password is stored through SymEncrypt, and the audit mapping's placeholders such as
            // {Meaning} and {ReviewId} are filled in for each participant.
            File.WriteAllText(DataDir + "/DocumentumLogin.xml", @"<DocumentumServerList><Servers><DocumentumServer>
  <ServerAdmin><LoginName>dmadmin</LoginName><Password>" + Utils.SymEncrypt("dmadmin-pw", "SERVER_ADMIN_PASSWORD_KEY") + @"</Password></ServerAdmin>
  <Name>STANDIN</Name><DocumentumWebApiUrl>http://127.0.0.1:" + port + @"/</DocumentumWebApiUrl>
  <ExportReviewInboxEnabled>true</ExportReviewInboxEnabled><ExportReviewIncludeParticipants>true</ExportReviewIncludeParticipants>
  <AddAnnotationObject>true</AddAnnotationObject>
  <Meanings><string>Approved</string><string>Rejected</string></Meanings>
  <AuditEntryMapping><string_1>{Meaning}</string_1><string_2>{Outcome}</string_2><string_3>Tara review {ReviewId}: {ReviewTitle}</string_3>
    <event_name>tara_signoff</event_name><event_source>Tara</event_source>
    <MeaningIfUserNeverStarted>Not reviewed</MeaningIfUserNeverStarted><OutcomeIfUserNeverStarted>Never started</OutcomeIfUserNeverStarted>
  </AuditEntryMapping>
  <WriteAuditTrailAndAddAnnotationObjectMode>CheckinReviewedDocument</WriteAuditTrailAndAddAnnotationObjectMode>
</DocumentumServer></Servers></DocumentumServerList>");
            var connector = new DocumentumSystemConnector();
            // Unlike MakeConnector, this connector gets BsMgr, through which it reads the reviews,
            // participants and documents it exports.
            connector.init(BsMgr, DataDir, DataDir, null);
            return connector;
        }

        /// <summary>The stand-in's docbase as it keeps it in its data folder.</summary>
        private static JObject DocbaseState() => JObject.Parse(File.ReadAllText(DataDir + "/data/state.json"));

        /// <summary>
        /// nameValues is a flat list of pairs: even positions are property names and odd positions
        /// are their values, so its length must be even. The record is saved with no transaction,
        /// and its new ObjectId is returned.
        /// </summary>
        private static int Save(string recordType, params object[] nameValues)
        {
            DataRecord record = BsMgr.DataStore.CreateRecord(recordType);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                record.SetProperty((string)nameValues[i], nameValues[i + 1]);
            }
            BsMgr.DataStore.UpdateInDb(null, record);
            return record.ObjectId;
        }

        /// <summary>A Tara user signed in through the stand-in's docbase as the given login.</summary>
        private static int SaveDocbaseUser(string fullName, string login)
        {
            // Workgroup and home workgroup are both 1, the same workgroup the reviews are saved
            // in.
            int subjectId = Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", fullName, "UserType", "Standard", "Active", true);
            // Links the subject to a docbase login, which later appears as user_name in the audit
            // entries.
            Save("SubjectExtSource", "SubjectId", subjectId, "ExtSource", ExtSource, "SubjectRef", login, "Active", true);
            return subjectId;
        }

        /// <summary>An owner's review, with the owner and a reviewer who has not started.</summary>
        private static (int ReviewId, int OwnerId, int ReviewerId) SaveReview(string title)
        {
            int ownerId = SaveDocbaseUser("Dave Dunn", "dave");
            int reviewerId = SaveDocbaseUser("Erin Evans", "erin");
            // Duration is given in seconds: 7 × 86400 = 604800, seven days. Status P is what the
            // inbox items later report as task_state.
            int reviewId = Save("Review", "OwnerId", ownerId, "WorkgroupId", 1, "FolderId", -1, "ParentReviewId", -1, "Title", title,
                "Duration", 7 * 86400, "Status", "P", "ReviewType", Reviews.REVIEWTYPE_REVIEW, "ReviewTypeId", 1, "ReviewFlow", "Standard",
                "CreateDate", DateTime.Now, "EndDate", DateTime.Today.AddDays(7), "Deleted", 0);
            // The owner is saved with status O and the reviewer with N; both codes come back in
            // the inbox items, and O also comes back as the owner's audit outcome.
            Save("Participant", "ReviewId", reviewId, "SubjectId", ownerId, "Role", "Author", "Status", "O", "ReviewZoneRole", "Reviewer", "UpdateDate", DateTime.Now);
            Save("Participant", "ReviewId", reviewId, "SubjectId", reviewerId, "Role", "Reviewer", "Status", "N", "ReviewZoneRole", "Reviewer", "UpdateDate", DateTime.Now);
            return (reviewId, ownerId, reviewerId);
        }

        [Fact]
        public void AReviewsInboxItemsAreWrittenForEachParticipantAndDeletedOnceTheReviewIsGone()
        {
            var review = SaveReview("Inbox review");
            var owner = new MemberContext(review.OwnerId, "Author");
            Assert.True(Connector.IsNotifyExternalInboxEnabled(ExtSource));

            // Writes one inbox item for each participant, with the review's title, its status and
            // the owner's full name as sender.
            Connector.HandleExternalInboxChange(owner, ExtSource, review.ReviewId);
            JToken[] items = DocbaseState()["inboxItems"].Where(i => (int)i["review_id"] == review.ReviewId).ToArray();
            Assert.Equal(new[] { "Dave Dunn:Author:O", "Erin Evans:Reviewer:N" }, items.Select(i => i["name"] + ":" + i["role"] + ":" + i["participant_status"]).OrderBy(x => x));
            Assert.All(items, i => Assert.Equal(new[] { "Inbox review", "P", "Dave Dunn" }, new[] { (string)i["task_name"], (string)i["task_state"], (string)i["sent_by"] }));

            // A purged review has its items taken out of the docbase's inbox.
            BsMgr.DataStore.DeleteFromDb(null, BsMgr.DataStore.GetRecord(null, "Review", review.ReviewId));
            Connector.HandleExternalInboxChange(owner, ExtSource, review.ReviewId);
            Assert.DoesNotContain(DocbaseState()["inboxItems"], i => (int)i["review_id"] == review.ReviewId);
        }

        [Fact]
        public void ADocumentUnderReviewCarriesANoteNamingItUntilItIsRemoved()
        {
            var review = SaveReview("Annotated review");
            var owner = new MemberContext(review.OwnerId, "Author");
            // The ext ref keeps its doc action, but the note's parent is the bare object id, as
            // the assertion after AddAnnotation shows.
            int documentId = Save("Document", "ReviewId", review.ReviewId, "WorkgroupId", 1, "FileName", "spec.txt", "Title", "Spec",
                "DocumentType", "RD", "ExtSource", ExtSource, "ExtRef", SpecId + ":CHECKOUT", "CreateDate", DateTime.Now);

            Connector.AddAnnotation(owner, ExtSource, SpecId + ":CHECKOUT", documentId);
            // Notes are found by the name the connector gives them: the fixed prefix followed by
            // the document id.
            JToken note = DocbaseState()["notes"].Single(n => (string)n["object_name"] == "SelleTra annotation " + documentId);
            Assert.Equal(SpecId, (string)note["parent_id"]);
            // The note's content is kept in a separate file named after the note's object id, and
            // it records the document id and the review title.
            JObject annotation = JObject.Parse(File.ReadAllText(DataDir + "/data/content/" + note["r_object_id"] + ".note"));
            Assert.Equal(new[] { documentId.ToString(), "Annotated review" }, new[] { (string)annotation["documentid"], (string)annotation["reviewtitle"] });

            // Removal is checked by the same name, so the document id must be the one used when
            // the note was added.
            Connector.RemoveAnnotation(owner, ExtSource, SpecId + ":CHECKOUT", documentId);
            Assert.DoesNotContain(DocbaseState()["notes"], n => (string)n["object_name"] == "SelleTra annotation " + documentId);
        }

        [Fact]
        public void CompletingAReviewWritesAnAuditEntryPerParticipantWithTheChosenOrDefaultMeaning()
        {
            var review = SaveReview("Audited review");
            var owner = new MemberContext(review.OwnerId, "Author");
            // The review and participants are read through BsMgr, the same paths the connector
            // reads through.
            ReviewDTO reviewDto = BsMgr.GetReview(owner, review.ReviewId);
            ParticipantDTO[] participants = BsMgr.ListParticipants(owner, review.ReviewId, false);
            // The chosen meaning is keyed by the participant's ObjectId, not by the subject id.
            int ownerParticipant = participants.Single(p => p.SubjectId == review.OwnerId).ObjectId;
            var document = new DocumentDTO { ObjectId = 77, Title = "Spec", ExtSource = ExtSource, ExtRef = SpecId + ":CHECKOUT" };
            // The meanings come from the login file, in the order they are listed there.
            Assert.Equal(new[] { "Approved", "Rejected" }, Connector.ListMeanings(owner, ExtSource, true, false));
            Assert.Equal(SystemConnector.AuditTrailObjectMode.CHECKINREVIEWEDDOCUMENT, Connector.GetAuditTrailObjectMode(ExtSource));

            // IntParam1 77 ties the chosen meaning to the document whose ObjectId is 77. The
            // reviewer, who has status N and no setting, gets the never-started meaning and
            // outcome.
            SettingsDTO[] settings = Connector.CreateAuditEntriesForDocument(owner, ExtSource, reviewDto, participants,
                new[] { new SettingsDTO { RefObjectType = "Participant", RefObjectId = ownerParticipant, EntryName = "ParticipantMeaning", IntParam1 = 77, StringParam1 = "Approved" } },
                document, false);

            // This review's entries are picked out by string_3, which the mapping fills with the
            // review id and title, and are then keyed by docbase login.
            Dictionary<string, JToken> entries = DocbaseState()["auditTrail"].Where(e => (string)e["string_3"] == "Tara review " + review.ReviewId + ": Audited review")
                .ToDictionary(e => (string)e["user_name"]);
            // The owner's entry holds the chosen meaning in string_1 and the participant status O
            // in string_2.
            Assert.Equal(new[] { "Approved", "O" }, new[] { (string)entries["dave"]["string_1"], (string)entries["dave"]["string_2"] });
            Assert.Equal(new[] { "Not reviewed", "Never started" }, new[] { (string)entries["erin"]["string_1"], (string)entries["erin"]["string_2"] });
            // Every entry audits the bare object id, not the ext ref, under the event name and
            // source from the mapping.
            Assert.All(entries.Values, e => Assert.Equal(new[] { SpecId, "tara_signoff", "Tara" }, new[] { (string)e["audited_obj_id"], (string)e["event_name"], (string)e["event_source"] }));
            // The meanings come back with the entries' ids, for the review's settings.
            Assert.Equal(new[] { "Approved", "Not reviewed" }, settings.Select(s => s.StringParam1).OrderBy(m => m));
            // Both sides are sorted because the order of the returned settings is not tied to the
            // order of the entries in the docbase.
            Assert.Equal(entries.Values.Select(e => (string)e["r_object_id"]).OrderBy(i => i), settings.Select(s => s.StringParam2).OrderBy(i => i));
        }
    }
}
