namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
	/// provides information about how logins from other servers are mapped onto this 
	/// server.
	/// </summary>
    public class ServerAuthGroup
    {
        /// <summary>
        /// Each entry serializes as a &lt;Name&gt; child inside the Name array element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("Name", typeof(string))]
        public string[] Name;
    }
}
