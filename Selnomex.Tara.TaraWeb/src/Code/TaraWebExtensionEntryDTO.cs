/*
 * Serializable extension entry made of mostly string settings plus an XmlElement. XmlElement
 * cannot be serialized, so that field is marked NonSerialized and carried as its outer XML string.
 * OnSerializing fills the string, and OnDeserialized parses it back into an element.
 */
using System;
using Selnomex.Tara.Common;
using System.Xml;
using System.Runtime.Serialization;

namespace Selnomex.Tara.TaraWeb.Code
{
    [Serializable]
    public class TaraWebExtensionEntryDTO
    {
        public string               ControlSetGroupName;
        public string               ControlSetName;
        public string               location;
        public string               path;
        public string               buttonCaption;
        public string               tooltip;
        public string               screenTitle;
        [NonSerialized]
        public XmlElement           controlElement;
        private string              controlElementXml;
        public string               authorEdit;
        public string               rebrandLogo;
        public string               rebrandLoginPage;

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // A null element is stored as null, so after deserialization controlElement stays
            // null.
            controlElementXml = controlElement != null ? controlElement.OuterXml : null;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (controlElementXml != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(controlElementXml);
                // The restored element belongs to a new XmlDocument, not to the document it came
                // from.
                controlElement = doc.DocumentElement;
            }
        }
    }
}
