using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Selnomex.Tara.Common;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.Connectors.VeevaVault
{
    public class VeevaVaultGroupSyncTests
    {
        /// <summary>
        /// Runs <paramref name="test"/> on a connector whose VeevaVaultLogin.xml names one vault, QV (ext source
        /// VeevaVault:QV), with <paramref name="serverSettings"/>, served by the Vault stand-in on a free port.
        /// </summary>
        internal static void WithVault(string serverSettings, Action<VeevaVaultSystemConnector, int> test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "tara-vault-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(Path.Combine(dir, "VeevaVaultLogin.xml"), @"<VeevaVaultServerList><Servers><VeevaVaultServer>
  <Name>QV</Name><VaultDNS>http://127.0.0.1:" + port + @"</VaultDNS><Version>v18.3</Version><DisplayName>Quality Vault</DisplayName>
  <VaultUISettings><MappedWorkgroup>Quality Vault</MappedWorkgroup></VaultUISettings>" + serverSettings + @"
</VeevaVaultServer></Servers></VeevaVaultServerList>");
            // _servers is a static cache of the parsed server list. It is cleared so Init reads
            // this directory's file and not one that an earlier test left behind.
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
                    test(connector, port);
                }
                finally
                {
                    vault.Kill();
                    // It is cleared again so that later tests do not reach this vault, which is
                    // gone by then.
                    servers.SetValue(null, null);
                    Directory.Delete(dir, true);
                }
            }
        }

        /// <summary>
        /// A sync without a Vault session signs in as the domain admin; the Basic policy leaves out
        /// the SSO user (carol, 63) and Vault leaves out the inactive one (dave, 64).
        /// </summary>
        [Fact]
        public void GroupSyncReadsVaultUsersAndGroupsThroughTheDomainAdmin()
        {
            // GetRawConstantValue works only on a const field. The password in the settings is
            // encrypted with this key, as the connector expects.
            string key = (string)typeof(VeevaVaultSystemConnector).GetField("DomainAdminPasswordKey", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            WithVault(@"<MapUsersSecurityPolicy>Basic</MapUsersSecurityPolicy>
  <DomainAdmin><UserName>alice@vault.local</UserName><Password>" + Utils.SymEncrypt("alice-pw", key) + @"</Password></DomainAdmin><DefaultRole>Reviewer</DefaultRole>", (connector, port) =>
            {
                const string extSource = "VeevaVault:QV";

                var users = connector.FindExternalUsers(null, extSource, null, "*@vault.local", null, false);
                // 63 and 64 also match the pattern; their absence is the policy rule and the
                // inactive rule.
                Assert.Equal(new[] { "61", "62" }, users.Select(u => u.ExtRef).OrderBy(r => r));
                Assert.Equal("bob@vault.local", users.Single(u => u.ExtRef == "62").SubjectRef);
                Assert.Equal("carol@vault.local", connector.GetExternalUser(null, extSource, "63").MailAddress);

                Assert.Equal(new[] { "701", "703" }, connector.FindExternalGroups(null, extSource, "*Reviewers").Select(g => g.WorkgroupExtRef).OrderBy(r => r));
                Assert.Equal("Tara Reviewers", connector.GetExternalGroupFromExtRef(null, extSource, "701").Name);
                // An unknown group ref gives null and does not throw.
                Assert.Null(connector.GetExternalGroupFromExtRef(null, extSource, "799"));
                Assert.Equal(new[] { "62" }, connector.GetExternalGroupMembers(null, extSource, "701").Select(m => m.ExtRef));
                Assert.Equal("Reviewer", connector.GetDefaultWorkgroupRole(null, extSource));
            });
        }
    }
}
