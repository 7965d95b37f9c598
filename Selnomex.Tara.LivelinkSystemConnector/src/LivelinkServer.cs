using System.Collections.Generic;
using System.Xml.Serialization;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// Configuration of one Livelink server, read from LivelinkLogin.xml. The three binding names
    /// name client endpoints of the host's system.serviceModel section, which hold the address of
    /// each Content Web Services endpoint.
    /// </summary>
    public class LivelinkServer : BaseServerConfiguration
    {
        /// <summary>
        /// The login source, e.g. "LL1" for the ext source "Livelink:LL1".
        /// </summary>
        public string Name;
        public string DisplayName;

        public string AuthenticationServiceBindingName;
        public string MemberServiceServiceBindingName;
        public string DocumentManagementServiceBindingName;

        /// <summary>
        /// Node types left out of the file selector; they are compared with the node type in lower
        /// case.
        /// </summary>
        [XmlArrayItem("Type", typeof(string))]
        public List<string> ExcludedTypes = new List<string>();

        /// <summary>
        /// When the element is absent the value stays null, which the file selector treats as
        /// showing every version.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? ShowAllVersions;
    }

    /// <summary>
    /// The root element of LivelinkLogin.xml.
    /// </summary>
    public class LivelinkServerList
    {
        [XmlArrayItem("LivelinkServer", typeof(LivelinkServer))]
        public LivelinkServer[] Servers;
    }
}
