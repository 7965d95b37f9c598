using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.CodeDom.Compiler;

namespace Selnomex.Tara.SystemConnectorCommon.DTOs
{
    /// <summary>
    /// This structure is used to map roles of assignees onto particular
    /// externally managed workgroups / external groups / psuedo groups based on an 
    /// Excel like pattern match or an XPath search query
    /// This is an entirely custom feature to help with autoclaiming. Its
    /// but enables the tara administrator to set up autoclaim patterns
    /// to supplement the standard autoclaim behaviour.
    /// </summary>
    public class Mapping
    {
        /// <summary>
        /// These properties are public, so XmlSerializer writes each one as a child element.
        /// </summary>
        public string WorkgroupName {get;set;}
        public string WorkgroupExtRef {get;set;}
        public string Role {get;set;}
    }


    /// <summary>
    /// Represents one set of mappings for one workgroup used to map between roles
    /// TARA doesn't know anything about roles, and roles are nullable
    /// </summary>
    public class CustomRoleMappingSet
    {       
        /// <summary>
        /// this identifies the applicable workgroup/containers/groups lookup provider name
        /// This is a standard tara external source  - but may be thought of as the name
        /// of the external resolver (remember the process author refers only to
        /// external sources and external refs, TARA works out which resolvers are applicable for
        /// a particular task at runtime.
        /// Thus this property is as if it were an external resolver
        /// </summary>
        public string ExtSource {get;set;}

        /// <summary>
        /// Details for the role mappings. The list of mappings are iterated through in
        /// order 
        /// </summary>
        public Mapping[] Mappings {get;set;}
    }


    /// <summary>
    /// Stores the generic object structure representing a list of custom role mappings
    /// </summary>
    public class CustomRoleMappingList
    {
        /// <summary>
        /// Sets are not keyed, so nothing here stops the same ExtSource from appearing in two sets.
        /// </summary>
        public CustomRoleMappingSet[] CustomRoleMappingSets {get;set;}

        /// <summary>
        /// random test code to make sure that the object can be serialized
        /// correctly
        /// </summary>
        public static void GenerateSampleXml()
        {
            CustomRoleMappingList list = new CustomRoleMappingList();
            list.CustomRoleMappingSets = new CustomRoleMappingSet[] 
            {
                new CustomRoleMappingSet() 
                {
                    ExtSource = "es1",
                    Mappings = new Mapping[]
                    {
                        new Mapping() {Role="role1", WorkgroupName="wg1", WorkgroupExtRef="es1"},
                        new Mapping() {Role="role2", WorkgroupName="wg2", WorkgroupExtRef="es2"}
                    }
                },
                new CustomRoleMappingSet() 
                {
                    ExtSource = "es2",
                    Mappings = new Mapping[]
                    {
                        new Mapping() {Role="role1", WorkgroupName="wg1", WorkgroupExtRef="es1"},
                        new Mapping() {Role="role2", WorkgroupName="wg2", WorkgroupExtRef="es2"}
                    }
                }
            };

            CustomRoleMappingList newList = list;
            // The serializer writes the object graph above to show its XML shape.
            XmlSerializer xmls = new XmlSerializer(typeof(CustomRoleMappingList));

            // FileMode.CreateNew throws IOException when the file already exists, and the folder
            // must exist too.
            using (Stream fs = new FileStream("c:\\temp\\CustomRoleMappings.xml", FileMode.CreateNew))
            {
                xmls.Serialize(fs, newList);
            }
        }
    }
}
