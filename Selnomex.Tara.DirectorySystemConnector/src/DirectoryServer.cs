using System;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace Selnomex.Tara.DirectorySystemConnector
{
    /// <summary>
    /// Per-directory settings read by XML serialisation from the connector's config file.
    /// </summary>
    public class DirectoryServer
    {
        [XmlElement(IsNullable = false)]
        public string Name;
        [XmlElement(IsNullable = false)]
        public string DisplayName;
        [XmlElement(IsNullable = false)]
        public string Path;
        [XmlElement(IsNullable = false)]
        public Schema Schema;
        [XmlElement(IsNullable = true)]
        public SystemConnectorCommon.ServerAdmin ServerAdmin;
        [XmlElement(IsNullable = true)]
        public SystemConnectorCommon.ExitPoints ExitPoints;
        [XmlElement(IsNullable = false)]
        public String DefaultRole;
        [XmlElement(IsNullable = false)]
        public String ReferralMode;
        // not currently used but it's a pain going back to remove older references in config files so leaving it off
        public String RequireSSL;
    }
}
