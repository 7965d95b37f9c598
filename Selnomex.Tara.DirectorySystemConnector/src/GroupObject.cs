using System.Xml.Serialization;

namespace Selnomex.Tara.DirectorySystemConnector
{
    /// <summary>
    /// Describes one group object type and how its members are found.
    /// </summary>
    public class GroupObject
    {
        [XmlElement(IsNullable = false)]
        public string Name;
        [XmlElement(IsNullable = false)]
        public string NameAttribute;
        /// <summary>
        /// A group may list several membership rules, each read by its own query.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public GroupMembership[] Membership;
        [XmlElement(IsNullable = true)]
        public string FilterRestriction;
    }

    /// <summary>
    /// A generic view of a membership entry that might either be expressed as a membership of a separate object or
    /// an attribute contained within an object
    /// </summary>
    public class GroupMembership
    {
        /// <summary>
        /// This is the name of the object - must match one defined in the attribute schema
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string MembershipObject = null;
        /// <summary>
        /// This is the attribute of the membership object that should be used for the query
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string MembershipObjectAttribute = null;
        /// <summary>
        /// This is the attribute of the target user that we want to extract from the object i.e. for an LDAP-style
        /// DN then this would be dn = CN=John Smith, ou=Admin Employees ... in which case MembershipObjectAttribute = dn, 
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string MemberAttribute = null;
        /// <summary>
        /// During counting of members - we also need to state what particular search-style we want to use to count these - 
        /// we can select either Base or Onelevel as interpreted by the System.DirectoryServices.DirectoryEntry doClearCache method
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string SearchScope = null;
    }
}
