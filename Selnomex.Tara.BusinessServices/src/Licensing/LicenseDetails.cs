using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.Licensing
{
    /* This represents the data that is stored in the license file */
	public class LicenseDetails
	{
        /// <summary>
        /// Stored as an XML attribute; the lists are serialized as child elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("LicenseVersion")]
        public String LicenseVersion;

        public List<LicenseParameter> Parameters;

        public List<UserLimit> UserLimits;

        public List<Feature> Features;
    }
}
