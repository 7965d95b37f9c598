/*
 * Loads custom role mapping sets from an optional XML config file, and returns an empty list when
 * no file name is given or the file does not exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    internal class RoleMappingConfigReader
    {
        /// <summary>
        /// A missing configuration is not an error: a null or nonexistent path yields an empty
        /// list.
        /// </summary>
        internal ICollection<CustomRoleMappingSet> ReadConfig(string configFilename)
        {
            if (configFilename != null && File.Exists(configFilename))
            {
                return LoadConfig(File.ReadAllText(configFilename));
            }

            return new List<CustomRoleMappingSet>();
        }

        /// <summary>
        /// Deserialises the whole XML text as a CustomRoleMappingList and returns only its
        /// CustomRoleMappingSets; malformed XML makes XmlSerializer throw.
        /// </summary>
        private ICollection<CustomRoleMappingSet> LoadConfig(string configData)
        {
            using (var reader = new StringReader(configData))
            {
                var serializer = new XmlSerializer(typeof(CustomRoleMappingList));
                var mappings = (CustomRoleMappingList)serializer.Deserialize(reader);
                return mappings.CustomRoleMappingSets;
            }
        }
    }
}
