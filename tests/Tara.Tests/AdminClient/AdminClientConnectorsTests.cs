using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.AdminClient
{
    /// <summary>
    /// The admin client's non-minimal start (ImportUsers, the converter's sign-in) loads every plug-in
    /// runtime/Config/systemconnectors.xml names, by name, from its own folder SelnoMex.Tara.AdminClient/bin/Debug.
    /// </summary>
    public class AdminClientConnectorsTests
    {
        private static readonly string AdminClientDir = Path.GetFullPath(RuntimeBSManager.RuntimeDir + "/../SelnoMex.Tara.AdminClient/bin/Debug");

        /// <summary>Runs in the admin client's domain: SysconManager as BSManager makes it at start, on a manager behind the licence check.</summary>
        public class AdminClientCalls : MarshalByRefObject
        {
            /// <summary>Each authenticator's name with the file its assembly was loaded from.</summary>
            public string[] LoadAuthenticators()
            {
                var bsMgr = new RuntimeBSManager();
                Type sysconManager = typeof(BSManager).Assembly.GetType("Selnomex.Tara.BusinessServices.SystemConnectors.SysconManager");
                object syscons = Activator.CreateInstance(sysconManager, bsMgr, bsMgr.ConfigDir + "/systemconnectors.xml", false, false);
                var authenticators = (IDictionary<string, IAuthenticator>)sysconManager.GetMethod("ListAuthenticators").Invoke(syscons, null);
                return authenticators.Select(a => a.Key + " " + a.Value.GetType().Assembly.Location).OrderBy(a => a).ToArray();
            }
        }

        [Fact]
        public void ShippedSystemConnectorsLoadFromTheAdminClientsFolder()
        {
            // A copy of this assembly beside it (RuntimeBSManager finds runtime/ from there): Mono would give the new domain
            // the one loaded here together with every assembly it has loaded, the plug-ins among them.
            string tests = typeof(AdminClientCalls).Assembly.Location;
            string copy = Path.Combine(Path.GetDirectoryName(tests), "Tara.Tests.AdminClient.dll");
            File.Copy(tests, copy, true);
            AppDomain adminClient = AppDomain.CreateDomain("adminclient", null, new AppDomainSetup
            {
                ApplicationBase = AdminClientDir,
                ConfigurationFile = Path.Combine(AdminClientDir, "SelnoMex.Tara.AdminClient.exe.config")
            });
            try
            {
                var calls = (AdminClientCalls)adminClient.CreateInstanceFromAndUnwrap(copy, typeof(AdminClientCalls).FullName);
                string[] loaded = calls.LoadAuthenticators();

                Assert.Equal(new[] { "Documentum", "LDAP", "Livelink", "OracleDOCS", "QPulse", "Saml2", "SelleTra", "VeevaVault" },
                    loaded.Select(a => a.Split(' ')[0]));
                Assert.All(loaded, a => Assert.Equal(AdminClientDir, Path.GetDirectoryName(a.Split(' ')[1])));
            }
            finally
            {
                AppDomain.Unload(adminClient);
                File.Delete(copy);
            }
        }
    }
}
