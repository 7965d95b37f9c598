/*
 * Root XML-serialized list of directory servers, each element named DirectoryServer.
 */
using System.Xml.Serialization;


namespace Selnomex.Tara.DirectorySystemConnector
{
	public class DirectoryServerList
    {
        [XmlArrayItem("DirectoryServer", typeof (DirectoryServer))]
        public DirectoryServer[] Servers { get; set; }
	}
}
