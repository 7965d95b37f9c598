/*
 * Holds the overlay text settings of a redaction, read from XML: font, size, colour, repeat,
 * alignment, auto-size and custom text. Numbers and flags pass through text properties that fall
 * back to defaults on empty or unparsable input. A font name maps to a short abbreviation and a
 * preloaded standard font, and unknown names fall back to Helvetica. The hex font colour is turned
 * into a space-separated string of numbers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations
{
    public class OverlayText
    {
        /// <summary>
        /// Maps each of the twelve standard font names to an abbreviation and a BaseFont. The fonts
        /// are created once per process with the Cp1252 encoding and are not embedded.
        /// </summary>
        private static readonly Dictionary<string, KeyValuePair<string, BaseFont>> FontAbbrevMappings =
            new Dictionary<string, KeyValuePair<string, BaseFont>>
            {
                {"Times-Roman", new KeyValuePair<string, BaseFont>("TiRo", BaseFont.CreateFont("Times-Roman", "Cp1252", false))},
                {"Times-Italic", new KeyValuePair<string, BaseFont>("TiIt", BaseFont.CreateFont("Times-Italic", "Cp1252", false))},
                {"Times-Bold", new KeyValuePair<string, BaseFont>("TiBo", BaseFont.CreateFont("Times-Bold", "Cp1252", false))},
                {"Times-BoldItalic", new KeyValuePair<string, BaseFont>("TiBI", BaseFont.CreateFont("Times-BoldItalic", "Cp1252", false))},

                {"Helvetica", new KeyValuePair<string, BaseFont>("Helv", BaseFont.CreateFont("Helvetica", "Cp1252", false))},
                {"Helvetica-Oblique", new KeyValuePair<string, BaseFont>("HeOb", BaseFont.CreateFont("Helvetica-Oblique", "Cp1252", false))},
                {"Helvetica-Bold", new KeyValuePair<string, BaseFont>("HeBo", BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false))},
                {"Helvetica-BoldOblique", new KeyValuePair<string, BaseFont>("HeBO", BaseFont.CreateFont("Helvetica-BoldOblique", "Cp1252", false))},

                {"Courier", new KeyValuePair<string, BaseFont>("Cour", BaseFont.CreateFont("Courier", "Cp1252", false))},
                {"Courier-Oblique", new KeyValuePair<string, BaseFont>("CoOb", BaseFont.CreateFont("Courier-Oblique", "Cp1252", false))},
                {"Courier-Bold", new KeyValuePair<string, BaseFont>("CoBo", BaseFont.CreateFont("Courier-Bold", "Cp1252", false))},
                {"Courier-BoldOblique", new KeyValuePair<string, BaseFont>("CoBO", BaseFont.CreateFont("Courier-BoldOblique", "Cp1252", false))},
            };

        [XmlElement("Font")]
        public string Font { get; set; } = "Helvetica";

        [XmlElement("FontSize")]
        public string FontSizeAsText
        {
            get => FontSize.ToString(CultureInfo.InvariantCulture);
            // An empty or unparsable size falls back to 10. The parse uses the invariant culture,
            // matching the text the getter writes.
            set => FontSize = (!string.IsNullOrEmpty(value) && float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result)) ? result : 10;
        }

        [XmlIgnore]
        public float FontSize { get; set; } = 10f;

        [XmlElement("FontColor")]
        public string FontColor { get; set; } = "#000000";

        [XmlIgnore]
        public bool Repeat { get; set; }

        [XmlElement("Repeat")]
        public string RepeatAsText
        {
            // XmlConvert writes "true" or "false", which the setter's bool.TryParse reads back
            // unchanged.
            get => XmlConvert.ToString(Repeat);
            // Only text that parses as true sets the flag, so an empty value, "yes" or "false" all
            // give false.
            set => Repeat = !string.IsNullOrEmpty(value) && bool.TryParse(value, out var result) && result;
        }

        [XmlElement("Alignment")]
        public string Alignment { get; set; } = "left";

        [XmlIgnore]
        public bool AutoSize { get; set; }

        [XmlElement("AutoSize")]
        public string AutoSizeAsText
        {
            get => XmlConvert.ToString(AutoSize);
            // Follows the same rule as Repeat: only text that parses as true turns auto-size on.
            set => AutoSize = !string.IsNullOrEmpty(value) && bool.TryParse(value, out var result) && result;
        }

        [XmlElement("CustomText")]
        public string CustomText { get; set; }

        public string GetFontAbbreviation()
        {
            // An unknown name falls back to Helvetica, so "Arial" gives "Helv".
            return FontAbbrevMappings.ContainsKey(Font) ? FontAbbrevMappings[Font].Key : FontAbbrevMappings["Helvetica"].Key;
        }

        public BaseFont GetBaseFont()
        {
            // Uses the same fallback as the abbreviation, so the font object and its abbreviation
            // always come from the same entry.
            return FontAbbrevMappings.ContainsKey(Font) ? FontAbbrevMappings[Font].Value : FontAbbrevMappings["Helvetica"].Value;
        }

        public string GetFontColor()
        {
            string colorString;

            try
            {
                // Each colour component is rounded to four decimals and written with the invariant
                // culture, so the decimal separator is always a dot. A null colour, or any
                // exception while converting, gives black "0 0 0".
                colorString = FontColor == null
                    ? "0 0 0"
                    : string.Join(" ", FontColor.HexToArray().Select(x => System.Math.Round(x, 4).ToString(CultureInfo.InvariantCulture)));
            }
            catch
            {
                colorString = "0 0 0";
            }

            return colorString;
        }

        public float GetFontSize()
        {
            // Returns 0 in place of the configured size when auto-size is on; in a PDF appearance
            // string a zero size means the font is auto-sized.
            return AutoSize ? 0 : FontSize;
        }
    }
}
