/*
 * Names the directory attributes read for a user's mail, name and UID; AddDefaultUserProperties
 * loads each for every configured user type.
 */
using System.Xml.Serialization;

namespace Selnomex.Tara.DirectorySystemConnector 
{
    public class UserObject
    {
        [XmlElement(IsNullable = false)]
        public string Name;
        [XmlElement(IsNullable = false)]
        public string MailAttribute;
        [XmlElement(IsNullable = false)]
        public string NameAttribute;
        [XmlElement(IsNullable = false)]
        public string UIDAttribute;
    }
}
