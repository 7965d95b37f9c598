/*
 * Admin login name, password and two optional user arguments. When the user arguments are null,
 * they are written as nil elements.
 */
namespace Selnomex.Tara.SystemConnectorCommon
{
    public class ServerAdmin
    {
        public string LoginName;
        public string Password;

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string UserArg1;
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string UserArg2;
    }
}
