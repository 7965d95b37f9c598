using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using Selnomex.Tara.OfficeServiceCore.Security;

namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    public class IPFilterSectionHandler : IConfigurationSectionHandler
    {
        object IConfigurationSectionHandler.Create(object parent, object configContext, XmlNode section)
        {
            try
            {
                var filters = new List<IPFilter>();

                var ipFilterNodes = section.SelectNodes("IPFilter");
                if (ipFilterNodes == null)
                    return filters.ToArray();
                foreach (XmlNode ipFilterNode in ipFilterNodes)
                {
                    // Each IPFilter element is deserialized on its own, so a malformed entry
                    // throws and fails the whole section.
                    using (var reader = new XmlNodeReader(ipFilterNode))
                    {
                        var ser = new XmlSerializer(typeof(IPFilter));
                        if (ser.Deserialize(reader) is IPFilter filter)
                            filters.Add(filter);
                    }
                }
                return filters.ToArray();
            }
            catch (Exception ex)
            {
                // Any error is rethrown as a configuration error tied to the section node.
                throw new ConfigurationErrorsException("Error loading conversion types", ex, section);
            }
        }
    }
}
