// Stand-in for OpenXmlPowerTools.MC: names of the markup-compatibility namespace.
using System.Xml.Linq;

namespace OpenXmlPowerTools
{
    public static class MC
    {
        public static readonly XNamespace mc = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        public static readonly XName AlternateContent = mc + "AlternateContent";
        public static readonly XName Fallback = mc + "Fallback";
    }
}
