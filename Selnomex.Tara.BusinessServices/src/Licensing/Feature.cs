/*
 * Holds one licensed feature's name and parameter string, both serialized as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.Licensing
{
    public class Feature
    {
        [XmlAttribute]
        public String FeatureName;

        [XmlAttribute]
        public String FeatureParams;
    }
}
