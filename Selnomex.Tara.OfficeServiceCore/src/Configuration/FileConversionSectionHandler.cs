using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    public class FileConversionSectionHandler : IConfigurationSectionHandler
    {
        object IConfigurationSectionHandler.Create(object parent, object configContext, XmlNode section)
        {
            try
            {
                var configs = new List<FileConversionAdapterConfig>();

                var adapterNodes = section.SelectNodes("adapter");
                if (adapterNodes == null) return configs.ToArray();
                foreach (XmlNode adapterNode in adapterNodes)
                {
                    if (adapterNode.Attributes == null)
                        continue;
                    // A missing class attribute throws here and fails the whole section.
                    var adapterName = adapterNode.Attributes["class"].Value;
                    var customPropertiesNode = adapterNode.SelectSingleNode("customProperties");

                    var conversionTypeList = new List<string>();
                    var conversionOptionList = new List<string>();

                    // Conversion elements carrying both type and option attributes are counted in
                    // both lists.
                    var conversionTypeNodes = adapterNode.SelectNodes("conversion[@type]");
                    if (conversionTypeNodes != null)
                        foreach (XmlNode node in conversionTypeNodes)
                            conversionTypeList.Add(node.Attributes?["type"]?.Value);

                    var conversionOptionNodes = adapterNode.SelectNodes("conversion[@option]");
                    if (conversionOptionNodes != null)
                        foreach (XmlNode node in conversionOptionNodes)
                            conversionOptionList.Add(node.Attributes?["option"]?.Value);

                    // The custom properties node is passed on as it stands and is null when
                    // absent.
                    configs.Add(new FileConversionAdapterConfig(adapterName, customPropertiesNode,
                        conversionTypeList.ToArray(),
                        conversionOptionList.ToArray()));
                }
                return configs.ToArray();
            }
            catch (Exception ex)
            {
                throw new ConfigurationErrorsException("Error loading conversion types", ex, section);
            }
        }
    }
}
