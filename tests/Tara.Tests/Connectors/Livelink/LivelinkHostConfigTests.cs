using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.LivelinkSystemConnector;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.Connectors.Livelink
{
    /// <summary>
    /// The Livelink connector in a host that loads the connectors (the site and the Tara service, into whose folders
    /// the plug-ins are copied), reading its LL1_* client endpoints from that host's own config file as the domain's
    /// configuration file, against the stand-in stubs/LivelinkServer on the port those endpoints name.
    /// </summary>
    public class LivelinkHostConfigTests
    {
        private static readonly string Root = Path.GetFullPath(RuntimeBSManager.RuntimeDir + "/..");

        /// <summary>Runs in the host's domain: signs jsmith in, then reads a member and the root nodes with his session.</summary>
        public class HostCalls : MarshalByRefObject
        {
            public string[] SignInAndRead(string configDir)
            {
                var connector = new LivelinkSystemConnector();
                connector.Init(null, configDir);
                var jsmith = new SubjectExtSourceDTO { ExtSource = "Livelink:LL1", SubjectRef = "jsmith" };
                if (!connector.Login(jsmith, "js-pw", null, null, out AbstractExternalSessionData session))
                    return new[] { "refused" };
                LivelinkServer server = LivelinkSystemConnector.GetServerInfo("Livelink:LL1");
                AbstractLivelinkInteropSession user = LivelinkExternalSession.GetInteropSession(session);
                ILivelinkInterop interop = LivelinkSystemConnector.InteropFactory();
                return new[] { interop.GetUser(server, "1002", user).SubjectRef }
                    .Concat(interop.GetRootNodes(server, user).Select(n => n.Name)).ToArray();
            }
        }

        [Theory]
        [InlineData("Selnomex.Tara.TaraWeb/src/Web.config")]
        [InlineData("Selnomex.Tara.TaraService/bin/Debug/Selnomex.Tara.TaraService.exe.config")]
        public void HostConfigReachesTheStandInForSignInMembersAndDocuments(string hostConfig)
        {
            string data = Path.Combine(Path.GetTempPath(), "tara-livelink-" + Guid.NewGuid().ToString("N"));
            string serverExe = Root + "/stubs/LivelinkServer/bin/Debug/LivelinkServer.exe";
            AppDomain host = AppDomain.CreateDomain("host", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(Root, hostConfig)
            });
            using (Process server = Process.Start(new ProcessStartInfo("mono", "\"" + serverExe + "\" 8710 \"" + data + "\"")
                   { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    for (int tries = 0; ; tries++)
                    {
                        try { using (new TcpClient("127.0.0.1", 8710)) break; }
                        catch (SocketException) when (tries < 100) { System.Threading.Thread.Sleep(100); }
                    }
                    // Mono's WCF finds an endpoint's contract ("CWS.Authentication") by going through the types of the domain's
                    // assemblies in load order; this test assembly's (the site's Razor views among them) do not all load here.
                    host.Load(typeof(LivelinkSystemConnector).Assembly.GetName());
                    var calls = (HostCalls)host.CreateInstanceAndUnwrap(typeof(HostCalls).Assembly.FullName, typeof(HostCalls).FullName);

                    Assert.Equal(new[] { "mbrown", "Enterprise Workspace", "John Smith Personal Workspace" },
                        calls.SignInAndRead(RuntimeBSManager.RuntimeDir + "/Config"));
                }
                finally
                {
                    AppDomain.Unload(host);
                    server.Kill();
                    if (Directory.Exists(data))
                        Directory.Delete(data, true);
                }
            }
        }
    }
}
