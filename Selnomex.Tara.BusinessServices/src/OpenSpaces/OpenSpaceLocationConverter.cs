/*
 * Maps an XML configuration of tagged open-space locations to objects through XmlSerializer,
 * pairing each tag with a location DTO.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    public class OpenSpaceLocation
    {
        [XmlElement("LocationTag", typeof(string))]
        public string LocationTag;

        [XmlElement("Location", typeof(OpenSpaceLocationDTO))]
        public OpenSpaceLocationDTO Location;
    }

    public class OpenSpaceLocations
    {
        [XmlArrayItem("OpenSpaceLocation", typeof(OpenSpaceLocation))]
        public OpenSpaceLocation[] OpenSpaceLocation;

        /// <summary>
        /// Deserializes the whole stream as an OpenSpaceLocations root element; malformed XML makes
        /// the serializer throw InvalidOperationException.
        /// </summary>
        public static OpenSpaceLocations Load(Stream configFileStream)
        {
            var serializer = new XmlSerializer(typeof(OpenSpaceLocations));
            return (OpenSpaceLocations)serializer.Deserialize(configFileStream);
        }
    }
}
