using System;
using System.Xml;

namespace Selnomex.Tara.Shared.FileFormats
{
    /// <summary>
    /// Reads and writes the options of a custom selection as attributes of its XML element:
    /// booleans as "true"/"false", dates in the internal date format. A missing attribute reads as
    /// the option's default.
    /// </summary>
    internal static class CustomSelectionXml
    {
        public static bool GetBool(XmlElement el, string name, bool defaultValue)
        {
            return el.HasAttribute(name) ? XmlConvert.ToBoolean(el.GetAttribute(name)) : defaultValue;
        }

        public static string GetString(XmlElement el, string name)
        {
            return el.HasAttribute(name) ? el.GetAttribute(name) : null;
        }

        public static DateTime GetDate(XmlElement el, string name)
        {
            return SharedUtils.ParseDateInternal(el.GetAttribute(name));
        }

        public static void Set(XmlElement el, string name, bool value)
        {
            el.SetAttribute(name, XmlConvert.ToString(value));
        }

        public static void Set(XmlElement el, string name, string value)
        {
            if (value == null)
                el.RemoveAttribute(name);
            else
                el.SetAttribute(name, value);
        }

        public static void Set(XmlElement el, string name, DateTime value)
        {
            if (value == DateTime.MinValue)
                el.RemoveAttribute(name);
            else
                el.SetAttribute(name, SharedUtils.FormatDateInternal(value));
        }
    }
}
