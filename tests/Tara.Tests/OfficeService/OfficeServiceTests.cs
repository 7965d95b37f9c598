/*
 * Tests the office service's view models and Word adapter. Each scenario runs through
 * RunInServiceDomain in a fresh shadow-copied AppDomain. That domain's generated config holds the
 * office service sections, free HTTP and net.tcp ports, and a Word adapter whose OLE server
 * executable does not exist. A scenario records what it sees as strings in a dictionary stored
 * with SetData, and the test reads it back with GetData and asserts on it. The Word-adapter test
 * instead subclasses MSWordConverter to run the application and one conversion on the test thread,
 * then inspects the open documents through a private field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.OfficeService.ViewModel;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Service.Host;
using Xunit;

namespace Tara.Tests.OfficeService
{
    /// <summary>
    /// The office service window's rules, run against a started service. The service reads its
    /// settings from the application configuration, so each case runs in an AppDomain of its own
    /// whose configuration file holds the office service sections. The Word adapter names a
    /// server process that never runs, so a started conversion stays busy (the converter keeps
    /// looking for its server) until it is aborted.
    /// </summary>
    public class OfficeServiceTests
    {
        [Fact]
        public void CountersRefreshOnHostChangesAndStopWaitsWhereAbortEndsTheRunningConversion()
        {
            // Scenarios are static, argument-free methods because CrossAppDomainDelegate runs them
            // in the other domain. They exchange data only through that domain's data slots.
            var r = RunInServiceDomain(CountersAndStopScenario);

            Assert.Equal("Idle", r["idle.status"]);
            Assert.Equal("0", r["idle.word"]);
            // Only the Word adapter is configured, so the Word counter reads 0 and the Excel
            // counter is null.
            Assert.Null(r["idle.excel"]);
            // StartTime was set just before, so the uptime shows all zeros.
            Assert.Equal("000:00:00:00", r["idle.uptime"]);
            // A changed history alone waits for the 30-second refresh ...
            Assert.Equal("0", r["unchanged.word"]);
            // ... while a new request refreshes at once and names the running application.
            Assert.Equal("Converting (Word)", r["busy.status"]);
            Assert.Equal("3", r["busy.word"]);
            Assert.NotEqual("", r["busy.requestTime"]);
            // StopService(false) refuses while a conversion runs and the host stays Converting.
            // StopService(true) aborts the conversion, stops the host and counts one Word failure.
            Assert.Equal("False", r["stop.result"]);
            Assert.Equal("Converting", r["stop.hostStatus"]);
            Assert.Equal("True", r["abort.result"]);
            Assert.Equal("Stopped", r["abort.status"]);
            Assert.Equal("1", r["abort.wordFailures"]);
            Assert.Equal("", r["abort.requestTime"]);
        }

        [Fact]
        public void TestConversionValidatesItsInputAndReportsFailuresOfBothPaths()
        {
            var r = RunInServiceDomain(TestConversionScenario);

            Assert.Equal("False", r["empty.success"]);
            // Validating the empty form fails with a five-line message.
            Assert.Equal(5, r["empty.message"].Split('\n').Length);
            // Types and options come from the adapter's config entries: two conversion types and
            // one option. An adapter name that does not resolve gives two empty lists.
            Assert.Equal("MSWord.Prepare,MSWord.PDF|saveAsHtml", r["word.lists"]);
            Assert.Equal("|", r["unknownAdapter.lists"]);
            // The direct and WCF flags exclude each other: setting one clears the other.
            Assert.Equal("True,False|False,True", r["flags"]);
            // The status text follows IsIdle: Converting... while busy, empty when idle.
            Assert.Equal("Converting...|", r["status"]);
            Assert.Equal("True", r["valid.success"]);
            // The service answers an unknown conversion type with a failure and no files.
            Assert.Equal("False", r["wcf.success"]);
            Assert.False(string.IsNullOrEmpty(r["wcf.message"]));
            Assert.Equal("", r["wcf.outputFiles"]);
            // The direct path copies its input into the output directory before converting.
            Assert.Equal("False", r["direct.success"]);
            Assert.Contains("KeyNotFoundException", r["direct.message"]);
            Assert.Equal("a.docx", r["direct.outputFiles"]);
        }

        /// <summary>
        /// The Word adapter called directly, as its worker thread calls it: a conversion whose save
        /// fails (the result's name, the input's with ".docx" added, is longer than a file name may
        /// be) leaves no document open in the shared application.
        /// </summary>
        [Fact]
        public void AFailedWordConversionClosesItsDocument()
        {
            // The input name is 250 characters plus .docx, 255 in all. The result name adds
            // another .docx, 260 characters, which makes the save fail.
            var dir = Path.Combine(Path.GetTempPath(), "tara-wordadapter-" + Guid.NewGuid().ToString("N"));
            var name = new string('a', 250) + ".docx";
            Directory.CreateDirectory(dir);
            using (var package = WordprocessingDocument.Create(Path.Combine(dir, name), DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                package.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("Word paragraph")))));
            }
            var converter = new DirectWordConverter();
            converter.Start();
            try
            {
                // Documents keeps its open documents in the private list _open, read here to check
                // that the application holds none after the failure.
                var open = (IList)typeof(Microsoft.Office.Interop.Word.Documents).GetField("_open", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(converter.Word.Documents);

                // Any exception type is accepted; the check that matters is the empty document
                // list afterwards.
                Assert.ThrowsAny<Exception>(() => converter.Invoke(MSWordConverter.ConversionTypeUpdateFieldcodes, dir, name));
                Assert.Empty(open);
            }
            finally
            {
                // Stop runs in finally so the application is torn down even when an assertion
                // fails.
                converter.Stop();
                Directory.Delete(dir, true);
            }
        }

        private static void CountersAndStopScenario()
        {
            var r = new Dictionary<string, string>();
            var dir = (string)AppDomain.CurrentDomain.GetData("dir");
            // The host is created inside the service domain, so it reads this domain's config
            // file.
            var host = new OfficeAutomationServiceHost();
            host.StartService();
            var vm = new OfficeAutomationViewModel(host);
            vm.StartTime = DateTime.Now;
            r["idle.uptime"] = vm.Uptime;
            vm.UpdateStatuses();
            r["idle.status"] = vm.CurrentStatus;
            r["idle.word"] = vm.WordConversions;
            r["idle.excel"] = vm.ExcelConversions;

            // Changing the single history's count directly is not a host change, so the next
            // refresh still shows Word at 0.
            host.ConversionHistories.Values.Single().NumOfConversions = 3;
            vm.UpdateStatuses();
            r["unchanged.word"] = vm.WordConversions;

            // The conversion runs on its own thread because PerformConversion stays busy while the
            // converter looks for a server that never starts. Its exception is swallowed so the
            // thread ends quietly after the abort.
            var request = new Thread(() =>
            {
                try
                {
                    host.PerformConversion(MSWordConverter.ConversionTypeWord2Pdf, dir, new[] { new OfficeServiceFileParameter("1", "a.docx") }, null);
                }
                catch (Exception)
                {
                    // The abort below ends it; the failure is counted by the host.
                }
            });
            request.Start();
            // Waits up to ten seconds for the host to report Converting before the view model is
            // read.
            for (var i = 0; i < 100 && host.CurrentStatus != OfficeAutomationServiceHost.StatusConverting; i++)
            {
                Thread.Sleep(100);
            }
            vm.UpdateStatuses();
            vm.UpdateStatuses();
            r["busy.status"] = vm.CurrentStatus;
            r["busy.word"] = vm.WordConversions;
            r["busy.requestTime"] = vm.CurrentRequestTime;

            r["stop.result"] = host.StopService(false).ToString();
            r["stop.hostStatus"] = host.CurrentStatus;
            r["abort.result"] = host.StopService(true).ToString();
            vm.UpdateStatuses();
            vm.UpdateStatuses();
            r["abort.status"] = vm.CurrentStatus;
            r["abort.wordFailures"] = vm.WordFailures;
            r["abort.requestTime"] = vm.CurrentRequestTime;
            // Results return through domain data; a Dictionary<string, string> is serializable and
            // so crosses the domain boundary.
            AppDomain.CurrentDomain.SetData("result", r);
        }

        private static void TestConversionScenario()
        {
            var r = new Dictionary<string, string>();
            var dir = (string)AppDomain.CurrentDomain.GetData("dir");
            var host = new OfficeAutomationServiceHost();
            // The started host serves the net.tcp endpoint that the view model's WCF path calls.
            host.StartService();
            try
            {
                var vm = new DocumentConversionViewModel();
                var empty = vm.Validate();
                r["empty.success"] = empty.Success.ToString();
                r["empty.message"] = empty.Message;

                // Adapter takes an assembly-qualified type name, and the lists are read from that
                // adapter's config entries.
                vm.Adapter = typeof(MSWordConverter).FullName + ", Selnomex.Tara.OfficeServiceCore";
                r["word.lists"] = string.Join(",", vm.ConversionTypeList) + "|" + string.Join(",", vm.ConversionOptionList);
                vm.Adapter = "No.Such.Adapter";
                r["unknownAdapter.lists"] = string.Join(",", vm.ConversionTypeList) + "|" + string.Join(",", vm.ConversionOptionList);

                vm.UseDirectConversion = true;
                var direct = vm.UseDirectConversion + "," + vm.UseWcfConversion;
                vm.UseWcfConversion = true;
                r["flags"] = direct + "|" + vm.UseDirectConversion + "," + vm.UseWcfConversion;

                vm.IsIdle = false;
                var busy = vm.Status;
                vm.IsIdle = true;
                r["status"] = busy + "|" + vm.Status;

                var input = Path.Combine(dir, "in", "a.docx");
                Directory.CreateDirectory(Path.GetDirectoryName(input));
                // The input only has to exist to pass validation; its content is not a real
                // document.
                File.WriteAllBytes(input, new byte[] { 1, 2, 3 });
                vm.InputFilePaths = new[] { input };
                // An unknown conversion type makes both paths fail, which is the case asserted by
                // the test.
                vm.ConversionType = "MSWord.NoSuchType";
                vm.ConversionOptions = "saveAsHtml";
                vm.OutputDirectory = Path.Combine(dir, "wcf");
                Directory.CreateDirectory(vm.OutputDirectory);
                r["valid.success"] = vm.Validate().Success.ToString();

                var wcf = vm.PerformConversion();
                r["wcf.success"] = wcf.Success.ToString();
                r["wcf.message"] = wcf.Message;
                r["wcf.outputFiles"] = string.Join(",", Directory.GetFiles(vm.OutputDirectory).Select(Path.GetFileName));

                vm.UseDirectConversion = true;
                vm.OutputDirectory = Path.Combine(dir, "direct");
                Directory.CreateDirectory(vm.OutputDirectory);
                var directResult = vm.PerformConversion();
                r["direct.success"] = directResult.Success.ToString();
                r["direct.message"] = directResult.Message;
                r["direct.outputFiles"] = string.Join(",", Directory.GetFiles(vm.OutputDirectory).Select(Path.GetFileName));
            }
            finally
            {
                // The host is stopped without abort; no conversion is running by then.
                host.StopService(false);
            }
            AppDomain.CurrentDomain.SetData("result", r);
        }

        private static Dictionary<string, string> RunInServiceDomain(CrossAppDomainDelegate scenario)
        {
            var dir = Path.Combine(Path.GetTempPath(), "tara-officeservice-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var configFile = Path.Combine(dir, "test.config");
            // The net.tcp address serves both the service host and the client endpoint the WCF
            // path calls, so it is computed once. The HTTP address gets a separate free port.
            var netTcpUrl = "net.tcp://127.0.0.1:" + FreePort() + "/OfficeServiceTest";
            // log4net is switched off. The working, test input and test output directories all sit
            // under dir, which is deleted in finally.
            File.WriteAllText(configFile, $@"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""log4net"" type=""log4net.Config.Log4NetConfigurationSectionHandler, log4net"" />
    <section name=""OfficeServiceCoreCommonConfig"" type=""System.Configuration.NameValueSectionHandler"" />
    <section name=""OfficeServiceCoreWcfHostConfig"" type=""System.Configuration.NameValueSectionHandler"" />
    <section name=""OfficeServiceCoreFileConversionConfig"" type=""Selnomex.Tara.OfficeServiceCore.Configuration.FileConversionSectionHandler, Selnomex.Tara.OfficeServiceCore"" />
  </configSections>
  <log4net><root><level value=""OFF"" /></root></log4net>
  <OfficeServiceCoreCommonConfig>
    <add key=""WorkingDirectory"" value=""{dir}/work"" />
    <add key=""TestInputDirectory"" value=""{dir}/in"" />
    <add key=""TestOutputDirectory"" value=""{dir}/out"" />
  </OfficeServiceCoreCommonConfig>
  <OfficeServiceCoreWcfHostConfig>
    <add key=""HttpServiceHostUrl"" value=""http://127.0.0.1:{FreePort()}/OfficeServiceTest"" />
    <add key=""NetTcpServiceHostUrl"" value=""{netTcpUrl}"" />
  </OfficeServiceCoreWcfHostConfig>
  <OfficeServiceCoreFileConversionConfig>
    <adapter class=""Selnomex.Tara.OfficeServiceCore.FileConversion.MSWordConverter, Selnomex.Tara.OfficeServiceCore"">
      <customProperties><oleServer exeName=""tara-test-no-such-server"" conversionTimeout=""300"" /></customProperties>
      <conversion type=""MSWord.Prepare"" />
      <conversion type=""MSWord.PDF"" />
      <conversion option=""saveAsHtml"" />
    </adapter>
  </OfficeServiceCoreFileConversionConfig>
  <system.serviceModel>
    <bindings><netTcpBinding><binding name=""b""><security mode=""None"" /></binding></netTcpBinding></bindings>
    <client>
      <endpoint address=""{netTcpUrl}"" binding=""netTcpBinding"" bindingConfiguration=""b"" contract=""SelfTestServiceReference.IOfficeAutomationService"" />
    </client>
  </system.serviceModel>
</configuration>");

            // Shadow copies give the domain assemblies of its own: Mono shares the loaded assemblies of
            // one path between domains, and one that this domain loads first is then missing from the
            // test domain's GetAssemblies (where Web API looks for controllers).
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile, ShadowCopyFiles = "true" };
            var domain = AppDomain.CreateDomain("OfficeServiceTests", null, setup);
            try
            {
                domain.SetData("dir", dir);
                // DoCallBack runs the scenario inside the new domain, where test.config is the
                // configuration file.
                domain.DoCallBack(scenario);
                return (Dictionary<string, string>)domain.GetData("result");
            }
            finally
            {
                // The domain is not unloaded: Mono's WCF listener threads of the stopped host
                // crash the runtime when their domain goes away.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Asks the OS for an unused loopback port and releases it at once; the service binds it
        /// later.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The Word adapter with its application started and its conversions called on this thread,
        /// without the worker thread, which quits the application after a failed conversion.
        /// </summary>
        private class DirectWordConverter : MSWordConverter
        {
            /// <summary>
            /// OleServerObject is the application created by CreateServerApp, cast to Word's
            /// interop Application type.
            /// </summary>
            public Microsoft.Office.Interop.Word.Application Word => (Microsoft.Office.Interop.Word.Application)OleServerObject;

            public void Start() => CreateServerApp();

            public void Stop() => DestroyServerApp();

            public OfficeServiceFileParameter[] Invoke(string conversionType, string workingDir, string fileName)
            {
                // The single file parameter has a null id and carries only the file name; the
                // working directory is passed separately.
                return InvokeServerApp(conversionType, workingDir, new[] { new OfficeServiceFileParameter(null, fileName) }, null);
            }
        }
    }
}
