/*
 * Plain data classes, shaped by System.Xml.Serialization attributes, describing connection
 * settings: a server list holds servers, and each server carries per-workgroup instance mappings,
 * document-type mappings and check-in options.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.OracleDOCSSystemConnector
{
    public class OracleDOCSServer
    {
        public string Name;
        public string Version;
        public string DisplayName;
        public WorkgroupDOCSInstanceMapping[] WorkgroupDOCSInstanceMapping;
        public DocTypeMapping[] DocTypeMapping;
        /// <summary>
        /// A null DefaultRole is written as an element marked xsi:nil rather than left out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string DefaultRole;
        public string[] AlwaysGet;
        /// <summary>
        /// Each array entry is written as a CheckinOptions element typed CheckinOptionDTO.
        /// </summary>
        [XmlArrayItem("CheckinOptions", typeof(CheckinOptionDTO))]
        public CheckinOptionDTO[] CheckinOptions;
        public string CheckInComment;

    }

    public class OracleDOCSServerList
    {
        OracleDOCSServer[] servers;

        /// <summary>
        /// Each array entry is written as an OracleDOCSServer element.
        /// </summary>
        [XmlArrayItem("OracleDOCSServer", typeof(OracleDOCSServer))]
        public OracleDOCSServer[] Servers
        {
            get { return servers; }
            set { servers = value; }
        }
    }  

    public class DocTypeMapping
    {
        public string DocType;
        public string Action;
    }

    public class WorkgroupDOCSInstanceMapping
    {
        public string IdentityDomain;
        public string HomeWorkgroupId;
        public string ServiceInstanceURL;
        public string InstanceUserName;
        public string InstanceUserPassword;
    }
}
