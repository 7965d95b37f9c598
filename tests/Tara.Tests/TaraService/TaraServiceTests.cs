/*
 * For each test, the setup creates a fresh temporary folder with a FileFormats.xml holding one
 * Word adapter. It publishes the service on a loopback port found at run time and builds a
 * BSManager that answers only configuration lookups. Calls go through the client-side managers or
 * a remoting proxy, so every request crosses the tcp channel. Dispose undoes the setup in reverse:
 * it stops any queue, disconnects the service, unregisters the channel, disposes the conversions
 * and deletes the folder. A config key that is missing from the dictionary makes GetConfig throw,
 * so the dictionary lists every key these callers read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.TaraService;
using Selnomex.Tara.TaraServiceIntf;
using Xunit;
using ITaraService = Selnomex.Tara.TaraServiceIntf.TaraService;

namespace Tara.Tests.TaraService
{
    /// <summary>
    /// The Tara service published on a free port of 127.0.0.1 and called as the business services call it: file
    /// conversions and working folders through FileConversionManager, pokes through QueueManager,
    /// both on a BSManager made with its protected constructor, behind the licence check.
    /// </summary>
    public class TaraServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder name.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "taraservice-" + Guid.NewGuid().ToString("N"));
        private readonly string _url;
        private readonly ServiceConversionManager _conversions;
        private readonly TaraServiceImpl _service;
        private readonly IChannel _channel;
        private readonly ConfigOnlyBSManager _bsMgr;

        public TaraServiceTests()
        {
            // Config/Resources must exist before the formats file is written into it.
            Directory.CreateDirectory(_dir + "/Config/Resources");
            // MSWord.Prepare is the only conversion type configured, which is what the
            // unconfigured-type test relies on.
            File.WriteAllText(_dir + "/Config/Resources/FileFormats.xml",
                "<fileFormats><fileConversions>" +
                "<adapter class='Selnomex.Tara.OfficeServiceCore.FileConversion.MSWordConverter, Selnomex.Tara.OfficeServiceCore'>" +
                "<conversion type='MSWord.Prepare' /><customProperties><oleServer exeName='soffice.bin' conversionTimeout='300' /></customProperties>" +
                "</adapter></fileConversions></fileFormats>");
            // Port 0 lets the operating system choose a free port. The listener is stopped right
            // after the port is read, so the remoting channel can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _url = "tcp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/TaraService";
            listener.Stop();

            _conversions = new ServiceConversionManager(_dir + "/Config/Resources/FileFormats.xml", "");
            _service = new TaraServiceImpl(_conversions);
            // Publish returns the channel it registered, so Dispose can unregister it.
            _channel = TaraServiceHost.Publish(_service, _url);
            // The client managers find the published service through Tara.Service.RemotingUrl, so
            // it must be this same URL.
            _bsMgr = new ConfigOnlyBSManager(_dir + "/Config", new Dictionary<string, string>
            {
                { "Tara.Service.RemotingUrl", _url },
                { "Tara.FileFormats.Config", "FileFormats.xml" },
                { "Tara.OfficeService.OfficeServiceUrl", "" },
                { "Tara.Email.PasswordLinkExpiry", "60" },
            });
        }

        public void Dispose()
        {
            // Queue is null unless a test assigned one, hence the null-conditional call.
            _service.Queue?.Stop();
            RemotingServices.Disconnect(_service);
            ChannelServices.UnregisterChannel(_channel);
            _conversions.Dispose();
            // The recursive delete also removes the formats file and any working folders that
            // tests left behind.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The remote caller sends the contents and takes the results back into its working folder.
        /// </summary>
        [Fact]
        public void TextAndWordDocumentsArePreparedThroughTheService()
        {
            string workingDir = _dir + "/work";
            Directory.CreateDirectory(workingDir);
            File.WriteAllText(workingDir + "/note.txt", "Plain text paragraph");
            // A minimal .docx with one paragraph of text, built with the Open XML SDK.
            using (var package = WordprocessingDocument.Create(workingDir + "/spec.docx", DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                package.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("Word paragraph")))));
            }
            var fcm = new FileConversionManager(_bsMgr);

            // The saveAsHtml options make the text file come back as HTML, while the call without
            // options turns the .docx into XML.
            FileParameter[] html = fcm.PerformFileConversion(new NullLogger(), "MSWord.Prepare", workingDir,
                new[] { new FileParameter(null, "note.txt") }, OfficeServiceConversionManager.GenerateConversionOptions("saveAsHtml"));
            FileParameter[] xml = fcm.PerformFileConversion(new NullLogger(), "MSWord.Prepare", workingDir,
                new[] { new FileParameter(null, "spec.docx") }, null);

            // Output names append the target extension to the full input name, so note.txt becomes
            // note.txt.html.
            Assert.Equal("note.txt.html", html[0].FileName);
            Assert.Contains("Plain text paragraph", File.ReadAllText(workingDir + "/note.txt.html"));
            Assert.Equal("spec.docx.xml", xml[0].FileName);
            Assert.Contains("Word paragraph", File.ReadAllText(workingDir + "/spec.docx.xml"));
        }

        [Fact]
        public void AnUnconfiguredConversionTypeFailsAtTheCaller()
        {
            Directory.CreateDirectory(_dir + "/work");
            File.WriteAllText(_dir + "/work/a.txt", "x");

            // MSExcel.Prepare has no adapter in the formats file, so the call throws; the test
            // does not fix which exception type.
            Assert.ThrowsAny<Exception>(() => new FileConversionManager(_bsMgr).PerformFileConversion(new NullLogger(), "MSExcel.Prepare",
                _dir + "/work", new[] { new FileParameter(null, "a.txt") }, null));
        }

        [Fact]
        public void DeleteWorkingDirRemovesTheFolder()
        {
            Directory.CreateDirectory(_dir + "/work/sub");
            File.WriteAllText(_dir + "/work/sub/a.txt", "x");

            // The folder is removed together with its subfolder and file, not only when it is
            // empty.
            new FileConversionManager(_bsMgr).DeleteWorkingDir("MSWord.Prepare", _dir + "/work");

            Assert.False(Directory.Exists(_dir + "/work"));
        }

        /// <summary>
        /// The first pass fails; the queue goes on and a poke brings the next pass long before the
        /// poll interval.
        /// </summary>
        [Fact]
        public void PokeWakesTheQueueAfterAFailedPass()
        {
            // Released once per pass, so each Wait below accounts for exactly one pass.
            var passes = new SemaphoreSlim(0);
            int count = 0;
            _service.Queue = new QueueRunner(() =>
            {
                passes.Release();
                // Interlocked keeps the count exact across threads, and only the first pass
                // throws.
                if (Interlocked.Increment(ref count) == 1)
                    throw new InvalidOperationException("first pass fails");
            }, TimeSpan.FromMinutes(10));
            _service.Queue.Start();
            // Waits for the failing first pass to run before poking.
            Assert.True(passes.Wait(TimeSpan.FromSeconds(10)));

            // The poke reaches the service through QueueManager and the URL configured above.
            new QueueManager(_bsMgr).Poke();

            Assert.True(passes.Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void SelfTestIsRefusedWhileTheBusinessServicesAreNotStarted()
        {
            // A non-null StartError stands for a failed start, and its text must come back in the
            // caller's exception.
            _service.StartError = "licence check failed";
            // A transparent proxy to the published object, so the call crosses the tcp channel.
            var remote = (ITaraService)Activator.GetObject(typeof(ITaraService), _url);

            Exception ex = Assert.ThrowsAny<Exception>(() => remote.SelfTest_ProcessDocument(_dir, "sample_doc.doc"));

            Assert.Contains("licence check failed", ex.Message);
        }

        /// <summary>
        /// Only what the service's callers read: its configuration.
        /// </summary>
        private sealed class ConfigOnlyBSManager : BSManager
        {
            private readonly string _configDir;
            private readonly Dictionary<string, string> _config;

            /// <summary>
            /// Hands a null FileFormatManager to the protected base constructor, so only the two
            /// overrides below give real answers.
            /// </summary>
            public ConfigOnlyBSManager(string configDir, Dictionary<string, string> config) : base((FileFormatManager)null)
            {
                _configDir = configDir;
                _config = config;
            }

            public override string ConfigDir => _configDir;

            /// <summary>
            /// The dictionary indexer throws KeyNotFoundException for any key not passed to the
            /// constructor.
            /// </summary>
            public override string GetConfig(string name) => _config[name];
        }
    }
}
