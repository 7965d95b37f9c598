/*
 * Groups the group and user object definitions for a directory server.
 */
using System.Xml.Serialization;


namespace Selnomex.Tara.DirectorySystemConnector
{
    public class Schema
    {
        public GroupObject[] GroupObjects;
        public UserObject[] UserObjects;
    }
}
