/*
 * Runs the Veeva Vault connector against a local Vault server process started for each test.
 * WithVault writes a one-vault VeevaVaultLogin.xml into a fresh temp directory and clears the
 * connector's static server cache by reflection. It then launches the server on a free port, waits
 * until the server accepts TCP connections, hands an initialised connector to the test, and cleans
 * up afterwards. The group-sync test reads users, groups and members through the domain admin
 * named in that file. The resync test drives VaultReviewTemplate with BSInterface and LoginContext
 * replaced by RealProxy fakes that answer calls by method name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.Connectors.VeevaVault
{
    /// <summary>
    /// WithVault is internal static so other test classes in this assembly, such as the
    /// session-login tests, reuse the same server setup.
    /// </summary>
    public class VeevaVaultGroupSyncTests
    {
        /// <summary>
        /// Runs <paramref name="test"/> on a connector whose VeevaVaultLogin.xml names one vault, QV (ext source
        /// VeevaVault:QV), with <paramref name="serverSettings"/>, served by the Vault stand-in on a free port.
        /// </summary>
        internal static void WithVault(string serverSettings, Action<VeevaVaultSystemConnector, int> test)
        {
            // A GUID-named directory keeps repeated or parallel runs from sharing a config file or
            // server data.
            string dir = Path.Combine(Path.GetTempPath(), "tara-vault-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Binding to port 0 makes the OS pick an unused loopback port. The port is read back
            // and the listener released so the Vault server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The settings fragment is spliced into the single VeevaVaultServer element after the
            // UI settings, so each test supplies only its own policy, admin and role elements. An
            // empty string gives a vault with none of them.
            File.WriteAllText(Path.Combine(dir, "VeevaVaultLogin.xml"), @"<VeevaVaultServerList><Servers><VeevaVaultServer>
  <Name>QV</Name><VaultDNS>http://127.0.0.1:" + port + @"</VaultDNS><Version>v18.3</Version><DisplayName>Quality Vault</DisplayName>
  <VaultUISettings><MappedWorkgroup>Quality Vault</MappedWorkgroup></VaultUISettings>" + serverSettings + @"
</VeevaVaultServer></Servers></VeevaVaultServerList>");
            // _servers is the connector's static server cache. Setting it to null here and again
            // in finally keeps the entries from one test's file, whose port stops answering once
            // that test ends, out of the next test.
            FieldInfo servers = typeof(VeevaVaultSystemConnector).GetField("_servers", BindingFlags.NonPublic | BindingFlags.Static);
            servers.SetValue(null, null);
            // The server receives the port and a data directory under dir, so its data goes away
            // with dir.
            string vaultExe = Path.GetFullPath(RuntimeBSManager.RuntimeDir + "/../stubs/VeevaVaultServer/bin/Debug/VeevaVaultServer.exe");
            using (Process vault = Process.Start(new ProcessStartInfo("mono", "\"" + vaultExe + "\" " + port + " \"" + dir + "/data\"")
                   { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    // Polls at most 100 times with 100 ms pauses, about ten seconds. When tries
                    // reaches 100 the exception filter no longer matches, so the 101st failed
                    // connect escapes and fails the test instead of looping forever.
                    for (int tries = 0; ; tries++)
                    {
                        try { using (new TcpClient("127.0.0.1", port)) break; }
                        catch (SocketException) when (tries < 100) { System.Threading.Thread.Sleep(100); }
                    }
                    var connector = new VeevaVaultSystemConnector();
                    // The config directory passed to Init is dir, where VeevaVaultLogin.xml was
                    // just written.
                    connector.Init(null, dir);
                    test(connector, port);
                }
                finally
                {
                    // The server process is killed before dir, which holds its data directory, is
                    // deleted.
                    vault.Kill();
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
            // The key is read from the connector's private constant, so the password written into
            // the config is encrypted with the same key the connector uses.
            string key = (string)typeof(VeevaVaultSystemConnector).GetField("DomainAdminPasswordKey", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            WithVault(@"<MapUsersSecurityPolicy>Basic</MapUsersSecurityPolicy>
  <DomainAdmin><UserName>alice@vault.local</UserName><Password>" + Utils.SymEncrypt("alice-pw", key) + @"</Password></DomainAdmin><DefaultRole>Reviewer</DefaultRole>", (connector, port) =>
            {
                const string extSource = "VeevaVault:QV";

                // The name pattern covers every user of the vault, yet only 61 and 62 come back.
                // The refs are ordered before comparing so the assertion does not depend on the
                // order the server returns.
                var users = connector.FindExternalUsers(null, extSource, null, "*@vault.local", null, false);
                Assert.Equal(new[] { "61", "62" }, users.Select(u => u.ExtRef).OrderBy(r => r));
                Assert.Equal("bob@vault.local", users.Single(u => u.ExtRef == "62").SubjectRef);
                // A user left out of searches can still be read by ext ref: user 63 is returned
                // with its mail address.
                Assert.Equal("carol@vault.local", connector.GetExternalUser(null, extSource, "63").MailAddress);

                // The wildcard matches by group name. Group 701 is then read back by ref, and an
                // unknown ref such as 799 yields null rather than an exception.
                Assert.Equal(new[] { "701", "703" }, connector.FindExternalGroups(null, extSource, "*Reviewers").Select(g => g.WorkgroupExtRef).OrderBy(r => r));
                Assert.Equal("Tara Reviewers", connector.GetExternalGroupFromExtRef(null, extSource, "701").Name);
                Assert.Null(connector.GetExternalGroupFromExtRef(null, extSource, "799"));
                // Members of group 701 come back as Vault user refs, and only 62 is expected.
                Assert.Equal(new[] { "62" }, connector.GetExternalGroupMembers(null, extSource, "701").Select(m => m.ExtRef));
                // The DefaultRole element from the settings fragment is what the connector reports
                // as the default workgroup role.
                Assert.Equal("Reviewer", connector.GetDefaultWorkgroupRole(null, extSource));
            });
        }

        /// <summary>An interface answered by method name (all overloads alike); any other call is refused.</summary>
        private class Answers : RealProxy
        {
            /// <summary>
            /// Keyed by plain method name, so all overloads of a method share one answer, and each
            /// answer reads its arguments by position.
            /// </summary>
            private readonly Dictionary<string, Func<object[], object>> _answers;

            public Answers(Type type, Dictionary<string, Func<object[], object>> answers) : base(type)
            {
                _answers = answers;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // An unplanned call throws NotSupportedException naming the method, so the test
                // fails visibly instead of receiving a default value.
                if (!_answers.TryGetValue(call.MethodName, out Func<object[], object> answer))
                {
                    throw new NotSupportedException(call.MethodName);
                }
                // ReturnMessage carries the answer as the return value with no out arguments.
                // Property getters arrive here under their get_ names, which is why the
                // LoginContext fake lists get_ExternalSession.
                return new ReturnMessage(answer(call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Brochure.txt (101) in review, waiting to invite: carol (63) now holds the Vault contributor
        /// role but her participant is a Reviewer, and she has no CONTRIBUTE right in the workgroup.
        /// The resync reports her and keeps her participant; bob (62) is unchanged.
        /// </summary>
        [Fact]
        public void ResyncKeepsAParticipantWhoseNewVaultRoleLacksPermission()
        {
            // No server settings are written; the UI settings are assigned in code below instead.
            WithVault("", (connector, port) =>
            {
                const string extSource = "VeevaVault:QV";
                // The connector's own server object gets the UI settings, giving the template the
                // role names, field names and the workflow state it reads.
                VeevaVaultServer vault = VeevaVaultSystemConnector.GetServerInfo(extSource);
                vault.VaultUISettings = new VaultUISettings
                {
                    MappedWorkgroup = "Quality Vault", MaxParticipantsPerReview = "0", StateInSelleTra = "In SelleTra",
                    FieldType = "pr_type__c", FieldDueDate = "pr_due_date__c", FieldNextAction = "pr_next_action__c",
                    RoleReviewer = "reviewer__v", RoleAuthor = "author__c", RoleContributor = "contributor__c",
                    RoleSuperContributor = "super_contributor__c", RoleAuthorContributor = "author_contributor__c", RoleViewer = "viewer__c"
                };
                // One admin session to the Vault server prepares document 101. Through the fake
                // LoginContext, the same session also serves as the template's external session.
                var vaultContext = new VaultContext(extSource, vault, "alice@vault.local", "alice-pw");
                // Document 101 is moved into the In SelleTra state and its next action set to
                // Invite, which is the review state the resync scenario needs.
                Assert.Equal(VaultContext.UpdateDocumentFieldReturnStatus.Success, vaultContext.UpdateDocumentField(101, "status__v", "In SelleTra"));
                Assert.True(vaultContext.SetNextAction(101, "pr_next_action__c", VaultContext.NextActionStates.Invite));

                // Tara subjects 2 and 3 correspond to Vault users 62 and 63.
                // GetSubjectBySubjectRef and GetSubject below map between the two.
                var subjects = new[] { new SubjectDTO { ObjectId = 2, FullName = "Bob Reviewer" }, new SubjectDTO { ObjectId = 3, FullName = "Carol Contributor" } };
                // Every participant is a Reviewer whose subject has one login source for
                // VeevaVault:QV carrying the Vault user id as ExtRef.
                Func<SubjectDTO, string, ParticipantDTO> reviewer = (subject, vaultUser) => new ParticipantDTO
                {
                    ObjectId = subject.ObjectId, SubjectId = subject.ObjectId, Role = "Reviewer",
                    SubjectDTO = new SubjectDTO { ObjectId = subject.ObjectId, LoginSources = new[] { new SubjectExtSourceDTO { ExtSource = extSource, ExtRef = vaultUser } } }
                };
                // Collects the subject argument of each DeleteParticipant call; it must stay empty
                // because the participant is kept.
                var deleted = new List<int>();
                // BSInterface answers give one review document 9 whose ExtRef points at Vault
                // document 101 in GET mode, plus the two participants. The workgroup has no
                // members, permission sets or edits, so no CONTRIBUTE right exists, and every
                // subject holds a contributor license.
                var services = new Answers(typeof(Selnomex.Tara.BSInterface.BSInterface), new Dictionary<string, Func<object[], object>>
                {
                    ["ListReviewDocuments"] = a => new[] { new ReviewDocumentDTO { DocumentId = 9, DocumentDTO = new DocumentDTO { ExtSource = extSource } } },
                    ["GetDocument"] = a => new DocumentDTO { ObjectId = 9, ExtSource = extSource, ExtRef = "101:0:1:GET" },
                    ["ListParticipants"] = a => new[] { reviewer(subjects[0], "62"), reviewer(subjects[1], "63") },
                    ["GetWorkgroupByName"] = a => new WorkgroupDTO { ObjectId = 20 },
                    ["GetWorkgroup"] = a => new WorkgroupDTO { ObjectId = 1 },
                    ["ListWorkgroupMembers"] = a => new WorkgroupMemberDTO[0],
                    ["ListPermissionSets"] = a => new PermissionSetDTO[0],
                    ["HasSelleTraContributorLicense"] = a => true,
                    ["GetSubjectBySubjectRef"] = a => (string)a[1] == "bob@vault.local" ? subjects[0] : (string)a[1] == "carol@vault.local" ? subjects[1] : null,
                    ["GetWorkgroupMember"] = a => null,
                    ["ListEdits"] = a => new EditDTO[0],
                    ["ListWorkgroupsForSubject"] = a => new WorkgroupDTO[0],
                    ["GetSubject"] = a => subjects.Single(s => s.ObjectId == (int)a[1]),
                    ["DeleteParticipant"] = a => { deleted.Add((int)a[1]); return null; }
                });
                // Only the ExternalSession and HomeWorkgroupDTO getters are answered; any other
                // LoginContext call throws.
                var login = new Answers(typeof(LoginContext), new Dictionary<string, Func<object[], object>>
                {
                    ["get_ExternalSession"] = a => vaultContext,
                    ["get_HomeWorkgroupDTO"] = a => new WorkgroupDTO { ObjectId = 1 }
                });
                // The transparent proxies are typed as BSInterface and LoginContext, and every
                // call on them is routed to Answers.Invoke.
                var template = new VaultReviewTemplate((Selnomex.Tara.BSInterface.BSInterface)services.GetTransparentProxy(),
                    (LoginContext)login.GetTransparentProxy(), extSource);

                // Assert.Single also fails if user 62, whose participant is unchanged, were
                // reported, so exactly one result is required.
                ParticipantResyncResult result = Assert.Single(template.ResyncParticipants(5, vault));
                Assert.Equal(ResyncAction.InsufficientRolePermission, result.Action);
                Assert.Equal("Carol Contributor", result.SubjectName);
                Assert.Empty(deleted);
            });
        }
    }
}
