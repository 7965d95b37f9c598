/*
 * Checks the connector's parsing of ext refs and node ids, its loading of server config with
 * doc-type mapping, and which documents a sysadmin may cancel. An ext ref is a node id, then a
 * version, then either an action or RENDITION followed by a rendition name. A node id joins a
 * volume id and an object id with an underscore. The connector keeps its servers in a private
 * static field, so the config test clears that field by reflection before and after it runs.
 */
using System;
using System.IO;
using System.Reflection;
using Selnomex.Tara.Common;
using Selnomex.Tara.LivelinkSystemConnector;
using Xunit;

namespace Tara.Tests.Connectors.Livelink
{
    public class LivelinkConnectorTests
    {
        [Fact]
        public void ExtRefsSplitIntoNodeVersionAndActionOrRendition()
        {
            // With three parts, the third part is the action and there is no rendition.
            LivelinkUtils.ParseExtRef("-2000_2001,3,CHECKOUT", out string nodeId, out int version, out string action, out string rendition);
            Assert.Equal(("-2000_2001", 3, "CHECKOUT", (string)null), (nodeId, version, action, rendition));

            // RENDITION is not kept as the action; the fourth part becomes the rendition instead.
            LivelinkUtils.ParseExtRef("-2000_2001,2,RENDITION,pdf", out nodeId, out version, out action, out rendition);
            Assert.Equal(("-2000_2001", 2, (string)null, "pdf"), (nodeId, version, action, rendition));

            // Null, a missing action, a non-numeric version, and a fourth part after an action
            // other than RENDITION each throw.
            foreach (string bad in new[] { null, "-2000_2001,3", "-2000_2001,x,GET", "-2000_2001,3,GET,pdf" })
                Assert.Throws<TaraException>(() => LivelinkUtils.ParseExtRef(bad, out _, out _, out _, out _));
        }

        [Fact]
        public void NodeIdsJoinVolumeAndObject()
        {
            // Volume -2000 and object 2001 join as -2000_2001, with the minus sign staying part of
            // the volume.
            string nodeId = LivelinkUtils.FormId(-2000, 2001);
            Assert.Equal("-2000_2001", nodeId);
            Assert.Equal(-2000, LivelinkUtils.GetVolumeId(nodeId));
            Assert.Equal(2001, LivelinkUtils.GetObjectId(nodeId));
            // An id with no underscore has no object part, so reading the object id throws.
            Assert.Throws<TaraException>(() => LivelinkUtils.GetObjectId("2001"));
        }

        /// <summary>
        /// The servers are read once per process, so the test starts from an unloaded list.
        /// </summary>
        [Fact]
        public void ConfigLoadsServersAndMapsDocTypes()
        {
            // Uses a fresh temporary folder, because Init reads the login XML by name from the
            // folder it is given.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // DocTypeMapping nests: an outer element holds the entries. ShowAllVersions is left
            // out so the test can check that it loads as null.
            File.WriteAllText(Path.Combine(dir, "LivelinkLogin.xml"), @"<LivelinkServerList><Servers><LivelinkServer>
  <Name>LL1</Name><DisplayName>Livelink one</DisplayName><AuthenticationServiceBindingName>A</AuthenticationServiceBindingName>
  <DocTypeMapping><DocTypeMapping><DocType>pdf</DocType><Action>GET</Action></DocTypeMapping>
    <DocTypeMapping><DocType>Document</DocType><Action>CHECKOUT</Action></DocTypeMapping></DocTypeMapping>
  <ExcludedTypes><Type>url</Type></ExcludedTypes>
</LivelinkServer></Servers></LivelinkServerList>");
            // Clears the cached server list so Init reads this file rather than a list left over
            // from another test.
            typeof(LivelinkSystemConnector).GetField("_servers", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            try
            {
                var connector = new LivelinkSystemConnector();
                connector.Init(null, dir);

                // Servers are looked up by ext source, which is the prefix followed by the server
                // name.
                LivelinkServer server = LivelinkSystemConnector.GetServerInfo("Livelink:LL1");
                Assert.Equal("A", server.AuthenticationServiceBindingName);
                Assert.Equal(new[] { "url" }, server.ExcludedTypes);
                Assert.Null(server.ShowAllVersions);
                Assert.Equal("Livelink one", connector.PrettyPrintExtSource("Livelink:LL1", "x"));

                // The pdf entry matches the extension PDF regardless of case and takes precedence
                // over the Document type entry.
                Assert.Equal("GET", connector.GetDocTypeMapping("Livelink:LL1", "Document", "PDF"));
                // The doc type also matches regardless of case. A type and extension with no entry
                // fall back to USERCHOICE.
                Assert.Equal("CHECKOUT", connector.GetDocTypeMapping("Livelink:LL1", "document", "docx"));
                Assert.Equal("USERCHOICE", connector.GetDocTypeMapping("Livelink:LL1", "Folder", "txt"));
                // An unconfigured server name throws a user-facing exception.
                Assert.Throws<TaraUserException>(() => LivelinkSystemConnector.GetServerInfo("Livelink:LL2"));
            }
            finally
            {
                // Reset again so that later tests do not see this temporary config.
                typeof(LivelinkSystemConnector).GetField("_servers", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OnlyCheckedOutDocumentsCanBeCancelledBySysadmin()
        {
            // No Init is needed here. A CHECKOUT ext ref is cancellable, while GET and a rendition
            // are not.
            var connector = new LivelinkSystemConnector();
            Assert.True(connector.CanSysadminCancelDocument("Livelink:LL1", "-2000_2001,1,CHECKOUT"));
            Assert.False(connector.CanSysadminCancelDocument("Livelink:LL1", "-2000_2001,1,GET"));
            Assert.False(connector.CanSysadminCancelDocument("Livelink:LL1", "-2000_2001,1,RENDITION,pdf"));
        }
    }
}
