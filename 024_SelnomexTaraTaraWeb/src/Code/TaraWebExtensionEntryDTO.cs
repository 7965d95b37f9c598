using System;
using Selnomex.Tara.Common;
using System.Xml;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// One extension entry; Serializable so it can be stored in serialized state. ControlElement
    /// holds the raw XML config for the control.
    /// </summary>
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
        public XmlElement           controlElement;
        public string               authorEdit;
        public string               rebrandLogo;
        public string               rebrandLoginPage;
    }
}
