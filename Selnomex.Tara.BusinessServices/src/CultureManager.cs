/*
 * Reads culture settings from an XML file once, in the constructor, and afterwards serves them
 * from memory. The root element's attributes fill a CultureConfigDTO. Each child element named
 * culture becomes a CultureDTO, built from its loginPage, display, selection and defaultLogInTo
 * children. Every culture is kept both in an ordered array on the config and in a dictionary keyed
 * by name. The culture whose id matches the root's default attribute is kept as the default, and
 * GetCulture falls back to it for unknown names.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;            

namespace Selnomex.Tara.BusinessServices
{
    public class CultureManager
    {
        private CultureConfigDTO _cultureConfig;
        private Dictionary<string,CultureDTO> _culturesByName;
        private CultureDTO _defaultCulture;

        public CultureManager(string cultureFile)
        {
            _cultureConfig = new CultureConfigDTO();

            List<CultureDTO> cultures = new List<CultureDTO>();
            _culturesByName = new Dictionary<string, CultureDTO>();

            XmlDocument xdoc = new XmlDocument();
            // With XmlResolver set to null, loading the document does not fetch external resources
            // such as DTDs or external entities.
            xdoc.XmlResolver = null;
            xdoc.Load(cultureFile);

            _cultureConfig.DefaultCultureName = Utils.ParseOptionalString(xdoc.DocumentElement.GetAttribute("default"), null);
            _cultureConfig.EnforceDefaultCulture = Utils.ParseOptionalBool(xdoc.DocumentElement.GetAttribute("enforceDefault"), false);
            _cultureConfig.UseDefaultForNewUsers = Utils.ParseOptionalBool(xdoc.DocumentElement.GetAttribute("newUserDefault"), false);

            // Only child elements named culture are read; text, comments and other elements
            // directly under the root are skipped.
            foreach(XmlNode node in xdoc.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;

                XmlElement cultureElement = (XmlElement)node;
                if (cultureElement.Name != "culture")
                    continue;

                CultureDTO culture = new CultureDTO();
                culture.CultureName = cultureElement.GetAttribute("id");

                foreach (XmlNode node2 in cultureElement.ChildNodes)
                {
                    if (node2.NodeType != XmlNodeType.Element)
                        continue;

                    XmlElement element = (XmlElement)node2;
                    // These are independent checks, so if a child element name appears twice, the
                    // later element's value overwrites the earlier one.
                    if (element.Name == "loginPage")
                    {
                        culture.LoginPageTitle = Utils.ParseOptionalString(element.GetAttribute("title"), null);
                    }
                    if (element.Name == "display")
                    {
                        culture.DisplayDateFormat = Utils.ParseOptionalString(element.GetAttribute("dateFormat"), null);
                        culture.DisplayTimeFormat = Utils.ParseOptionalString(element.GetAttribute("timeFormat"), null);
                    }

                    if (element.Name == "selection")
                    {
                        // The selection and defaultLogInTo elements are both read from their title
                        // attribute, just like loginPage.
                        culture.DisplayCultureName = Utils.ParseOptionalString(element.GetAttribute("title"), null);
                    }

                    if (element.Name == "defaultLogInTo")
                    {
                        culture.DefaultLogInTo = Utils.ParseOptionalString(element.GetAttribute("title"), null);
                    }

                }
                // The value is still null here only when no defaultLogInTo child set it, so such a
                // culture gets "Default".
                if (culture.DefaultLogInTo == null)
                {
                    culture.DefaultLogInTo = "Default";
                }
                // If several cultures share the default name, the last one read becomes the
                // default; if none matches, DefaultCulture stays null.
                if (culture.CultureName == _cultureConfig.DefaultCultureName)
                {
                    _defaultCulture = culture;
                }

                cultures.Add(culture);
                // Indexer assignment lets a repeated id replace the earlier dictionary entry,
                // while the Cultures array still holds both.
                _culturesByName[culture.CultureName] = culture;
            }

            _cultureConfig.Cultures = cultures.ToArray();
        }

        public CultureConfigDTO CultureConfig
        {
            get { return _cultureConfig; }
        }

        public CultureDTO DefaultCulture
        {
            get { return _defaultCulture; }
        }

        /// <summary>
        /// Lookup is exact and case-sensitive, using the dictionary's default string comparer; an
        /// unknown name returns the default culture, which is null when no culture matched the
        /// configured default.
        /// </summary>
        public CultureDTO GetCulture(string cultureName)
        {
            if (_culturesByName.ContainsKey(cultureName))
            {
                return _culturesByName[cultureName];
            }
            else
            {
                return _defaultCulture;
            }
        }
    }
}
