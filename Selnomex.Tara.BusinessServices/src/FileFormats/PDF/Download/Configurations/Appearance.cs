/*
 * Holds the outline, fill and opacity settings of a redaction as read from XML. Opacity is kept as
 * an integer but is read and written through a text property.
 */
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations
{
    public class Appearance
    {
        [XmlElement("OutlineColor")]
        public string OutlineColor { get; set; } = "#FF0000";

        [XmlElement("FillColor")]
        public string FillColor { get; set; } = "transparent";

        [XmlElement("Opacity")]
        public string OpacityAsText
        {
            get => Opacity.ToString();
            // Empty or non-numeric text falls back to 255, so "abc" gives 255 and "128" gives 128.
            set => Opacity = (!string.IsNullOrEmpty(value) && int.TryParse(value, out var result)) ? result : 255;
        }

        [XmlIgnore]
        public int Opacity { get; set; } = 255;
    }
}
