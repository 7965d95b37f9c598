using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.Connectors.VeevaVault
{
    public class VeevaVaultSessionLoginTests
    {
        /// <summary>
        /// Arriving from Vault (no password; the session id and the vault id): a session Vault
        /// refuses is a refused sign-in, a live one of the same user signs in.
        /// </summary>
        [Fact]
        public void SessionLoginIsRefusedForASessionVaultRefusesAndAcceptedForALiveOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tara-vault-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(Path.Combine(dir, "VeevaVaultLogin.xml"), @"<VeevaVaultServerList><Servers><VeevaVaultServer>
  <Name>QV</Name><VaultDNS>http://127.0.0.1:" + port + @"</VaultDNS><Version>v18.3</Version><DisplayName>Quality Vault</DisplayName>
  <VaultUISettings><MappedWorkgroup>Quality Vault</MappedWorkgroup></VaultUISettings>
</VeevaVaultServer></Servers></VeevaVaultServerList>");
            FieldInfo servers = typeof(VeevaVaultSystemConnector).GetField("_servers", BindingFlags.NonPublic | BindingFlags.Static);
            servers.SetValue(null, null);
            string vaultExe = Path.GetFullPath(RuntimeBSManager.RuntimeDir + "/../stubs/VeevaVaultServer/bin/Debug/VeevaVaultServer.exe");
            using (Process vault = Process.Start(new ProcessStartInfo("mono", "\"" + vaultExe + "\" " + port + " \"" + dir + "/data\"")
                   { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    for (int tries = 0; ; tries++)
                    {
                        try { using (new TcpClient("127.0.0.1", port)) break; }
                        catch (SocketException) when (tries < 100) { System.Threading.Thread.Sleep(100); }
                    }
                    var connector = new VeevaVaultSystemConnector();
                    connector.Init(null, dir);
                    var alice = new SubjectExtSourceDTO { ExtSource = "VeevaVault:QV", SubjectRef = "alice@vault.local" };

                    Assert.False(connector.Login(alice, null, "EXPIRED0SESSION", "1001", out var refused));
                    Assert.Null(refused);

                    string session;
                    using (var web = new WebClient())
                    {
                        session = (string)JObject.Parse(Encoding.UTF8.GetString(web.UploadValues("http://127.0.0.1:" + port + "/api/v18.3/auth",
                            new NameValueCollection { { "username", "alice@vault.local" }, { "password", "alice-pw" } })))["sessionId"];
                    }
                    Assert.True(connector.Login(alice, null, session, "1001", out var accepted));
                    Assert.Equal(61UL, ((VaultContext)accepted).UserId);
                }
                finally
                {
                    vault.Kill();
                    servers.SetValue(null, null);
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
