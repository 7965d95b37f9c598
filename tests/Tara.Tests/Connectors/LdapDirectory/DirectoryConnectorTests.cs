/*
 * Checks the LDAP and Active Directory connectors in two ways. The first class tests config
 * parsing and path and identity helpers without a server, reaching protected members through small
 * subclasses. The second runs sign-in, search and group sync against a live slapd. Both read
 * LDAPLogin.xml from the runtime folder found relative to the test assembly. The live class starts
 * slapd in its constructor before calling Init on the connector, and rewrites the config's port so
 * the connector reaches that server. Dispose, which xUnit calls after each test, stops the server
 * and deletes its temporary folder.
 */
using System;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.DirectorySystemConnector;
using Xunit;

namespace Tara.Tests.Connectors.LdapDirectory
{
    /// <summary>
    /// Tests that need no directory server, only the shipped config text and the connectors' string
    /// conversions.
    /// </summary>
    public class DirectoryConnectorTests
    {
        /// <summary>
        /// Resolved four levels up from the folder of the test assembly, so it depends on where the
        /// build places that assembly; the live tests reuse it for the config file and for
        /// start.sh.
        /// </summary>
        internal static readonly string RuntimeDir = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(DirectoryConnectorTests).Assembly.Location), "../../../../runtime"));

        /// <summary>
        /// Exists only to reach the protected FormObjectPath, which takes the server as a
        /// DirectoryEntry, so the path string is wrapped in one.
        /// </summary>
        private class LdapProbe : LDAPSystemConnector
        {
            public string ObjectPath(string serverPath, string extRef) => FormObjectPath(new DirectoryEntry { Path = serverPath }, extRef);
        }

        /// <summary>
        /// Like the probe above, but also exposes ProcessIdentityPropertyValue, which turns a raw
        /// identity attribute into an ext ref.
        /// </summary>
        private class AdProbe : ActiveDirectorySystemConnector
        {
            public string ObjectPath(string serverPath, string extRef) => FormObjectPath(new DirectoryEntry { Path = serverPath }, extRef);
            public string Identity(byte[] guid) => ProcessIdentityPropertyValue(guid);
        }

        [Fact]
        public void LdapLoginXmlGivesTheServerItsSearchRootAndObjectMappings()
        {
            // Parses the config text directly, without Init, so no server is contacted.
            DirectoryServer[] servers = new LDAPSystemConnector().ExtractDirectoryServerList(File.ReadAllText(RuntimeDir + "/Config/LDAPLogin.xml"));

            // Assert.Single both checks there is exactly one item and returns it, which the
            // following asserts build on.
            DirectoryServer server = Assert.Single(servers);
            Assert.Equal("TARA", server.Name);
            Assert.Equal("LDAP://127.0.0.1:3389/dc=tara,dc=local", server.Path);
            UserObject user = Assert.Single(server.Schema.UserObjects);
            // The four mapped names are compared as one array so a failure shows all of them at
            // once.
            Assert.Equal(new[] { "inetOrgPerson", "mail", "cn", "uid" }, new[] { user.Name, user.MailAttribute, user.NameAttribute, user.UIDAttribute });
            // The single group object must have a single membership rule, and that rule reads
            // members from the member attribute.
            Assert.Equal("member", Assert.Single(Assert.Single(server.Schema.GroupObjects).Membership).MemberAttribute);
            // A file that is not a server list gives no servers rather than an error.
            Assert.Empty(new LDAPSystemConnector().ExtractDirectoryServerList("<Other/>"));
        }

        /// <summary>
        /// Upper-case and lower-case schemes and a bare DN must all reduce to the same DN.
        /// </summary>
        [Theory]
        [InlineData("LDAP://127.0.0.1:3389/uid=alice,ou=People,dc=tara,dc=local")]
        [InlineData("ldap://127.0.0.1:3389/uid=alice,ou=People,dc=tara,dc=local")]
        [InlineData("uid=alice,ou=People,dc=tara,dc=local")]
        public void ExtRefIsTheAdsPathWithoutItsServerPartWhateverTheSchemeCase(string adsPath)
        {
            var connector = new LdapProbe();

            Assert.Equal("uid=alice,ou=People,dc=tara,dc=local", connector.StripAdsPath(adsPath));
            // GetLdapServer keeps the scheme, host and trailing slash and drops the DN, and it
            // does so for a GC path as well.
            Assert.Equal("GC://dc1/", connector.GetLdapServer("GC://dc1/dc=tara,dc=local"));
            // The ext ref is put back under the configured server, with its slashes escaped.
            Assert.Equal("LDAP://127.0.0.1:3389/cn=A\\/B,dc=tara,dc=local", connector.ObjectPath("LDAP://127.0.0.1:3389/dc=tara,dc=local", "cn=A/B,dc=tara,dc=local"));
        }

        [Fact]
        public void ActiveDirectoryExtRefIsTheObjectGuidAndADnIsUsedAsAPath()
        {
            var connector = new AdProbe();
            // ToByteArray stores the first three groups in little-endian order, so the expected
            // string matches only if the bytes are read back as a Guid rather than as plain hex.
            var guid = new Guid("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0");

            Assert.Equal("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0", connector.Identity(guid.ToByteArray()));
            // A guid ext ref becomes a <GUID=...> path on the server's host, and the configured
            // base DN is dropped.
            Assert.Equal("LDAP://dc1/<GUID=0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0>", connector.ObjectPath("LDAP://dc1/DC=corp,DC=local", guid.ToString()));
            // A DN ext ref keeps its own DN under the server's host instead of being turned into a
            // GUID path.
            Assert.Equal("LDAP://dc1/CN=Ann,DC=corp,DC=local", connector.ObjectPath("LDAP://dc1/DC=corp,DC=local", "CN=Ann,DC=corp,DC=local"));
        }
    }

    /// <summary>
    /// Sign-in, search and group sync through the LDAP connector against the seeded slapd that
    /// runtime/ldap/start.sh starts (Debian slapd and ldap-utils), here on a port and folder of its own.
    /// </summary>
    public class DirectoryConnectorOnSlapdTests : IDisposable
    {
        /// <summary>
        /// Differs from the 3389 in the shipped config so these tests do not collide with a server
        /// on the default port.
        /// </summary>
        private const string Port = "3390";
        private const string ExtSource = "LDAP:TARA";
        /// <summary>
        /// A new folder per instance, and xUnit creates one instance per test, so each test gets
        /// its own seeded server data.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tara-slapd-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LDAPSystemConnector _connector = new LDAPSystemConnector();

        public DirectoryConnectorOnSlapdTests()
        {
            // The server must be running before Init, because the connector is configured to point
            // at it; the port in the config is swapped for this class's own.
            Slapd(Port);
            _connector.Init(File.ReadAllText(DirectoryConnectorTests.RuntimeDir + "/Config/LDAPLogin.xml").Replace(":3389/", ":" + Port + "/"));
        }

        public void Dispose()
        {
            // Stops the server through the same script and folder, then removes the folder
            // recursively.
            Slapd("stop");
            System.IO.Directory.Delete(_folder, true);
        }

        private void Slapd(string argument)
        {
            Slapd(_folder, argument);
        }

        /// <summary>Runs runtime/ldap/start.sh with its folder (a port starts the server, "stop" stops it).</summary>
        internal static void Slapd(string folder, string argument)
        {
            // The script path is quoted so a runtime folder containing spaces still reaches bash
            // as one argument. UseShellExecute must be false for EnvironmentVariables to take
            // effect.
            var start = new ProcessStartInfo("bash", "\"" + DirectoryConnectorTests.RuntimeDir + "/ldap/start.sh\" " + argument) { UseShellExecute = false };
            // The script learns which folder to use only through this variable.
            start.EnvironmentVariables["TARA_LDAP_DIR"] = folder;
            using (Process process = Process.Start(start))
            {
                // Blocks until the script exits and fails on a non-zero exit code, so a server
                // that did not start fails here rather than as a bind error later.
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void SignInBindsAsTheUsersDnWithTheGivenPassword()
        {
            // The ext ref is the user's DN, which sign-in binds as.
            var alice = new SubjectExtSourceDTO { ExtSource = ExtSource, SubjectRef = "alice", ExtRef = "uid=alice,ou=People,dc=tara,dc=local" };
            AbstractExternalSessionData session;

            // A wrong password and an empty one must both fail. The empty case matters because an
            // LDAP simple bind with a DN and no password can succeed as an unauthenticated bind.
            Assert.True(_connector.Login(alice, "alice-pw", null, null, out session));
            Assert.False(_connector.Login(alice, "bob-pw", null, null, out session));
            Assert.False(_connector.Login(alice, "", null, null, out session));
        }

        [Fact]
        public void SearchAndGroupSyncGiveUsersAndMembersByTheirDn()
        {
            // Searches by mail address. The result carries the login name, full name, DN and the
            // ext source that was passed in.
            ExternalUserDTO bob = Assert.Single(_connector.FindExternalUsers(null, ExtSource, "bob@tara.local", null, null, false));
            Assert.Equal(new[] { "bob", "Bob Baker", "uid=bob,ou=People,dc=tara,dc=local", ExtSource },
                new[] { bob.SubjectRef, bob.FullName, bob.ExtRef, bob.ExtSource });
            // The one search text is matched against mail, login name and full name alike.
            Assert.Equal("carol", Assert.Single(_connector.FindExternalUsers(null, ExtSource, "carol", null, null, false)).SubjectRef);
            // A trailing * acts as a wildcard on the full name.
            Assert.Equal("alice", Assert.Single(_connector.FindExternalUsers(null, ExtSource, "Alice A*", null, null, false)).SubjectRef);

            // Searches groups by a name prefix. The group's ext ref is its DN, which is then used
            // both to read the group back and to list its members.
            ExternalGroupDTO group = Assert.Single(_connector.FindExternalGroups(null, ExtSource, "Rev*"));
            Assert.Equal("cn=Reviewers,ou=Groups,dc=tara,dc=local", group.WorkgroupExtRef);
            Assert.Equal("Reviewers", _connector.GetExternalGroupFromExtRef(null, ExtSource, group.WorkgroupExtRef).Name);
            // Members are sorted before comparing so the check does not depend on the order in
            // which they come back.
            Assert.Equal(new[] { "uid=alice,ou=People,dc=tara,dc=local", "uid=bob,ou=People,dc=tara,dc=local" },
                _connector.GetExternalGroupMembers(null, ExtSource, group.WorkgroupExtRef).Select(m => m.ExtRef).OrderBy(s => s));
        }
    }
}
