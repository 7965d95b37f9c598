using System.Collections.Specialized;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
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
            VeevaVaultGroupSyncTests.WithVault("", (connector, port) =>
            {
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
            });
        }
    }
}
