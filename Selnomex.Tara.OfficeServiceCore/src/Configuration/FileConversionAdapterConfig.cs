using System.Xml;

namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    /// <summary>
    /// Settings for one converter plug-in, keyed by the class name given in the configuration.
    /// </summary>
    public class FileConversionAdapterConfig
    {
        public string AdapterName { get; private set; }
        public XmlNode CustomProperties { get; private set; }
        public string[] ConversionTypes { get; private set; }
        public string[] ConversionOptions { get; private set; }

        public FileConversionAdapterConfig(string adapterName, XmlNode customProperties, 
            string[] conversionTypes, string[] conversionOptions)
        {
            AdapterName = adapterName;
            CustomProperties = customProperties;
            ConversionTypes = conversionTypes;
            ConversionOptions = conversionOptions;
        }
    }
}
