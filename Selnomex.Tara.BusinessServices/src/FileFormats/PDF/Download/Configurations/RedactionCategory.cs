/*
 * Holds the redaction configuration deserialized from an XML file whose root is Redactions. Each
 * Redaction entry names a category and carries a colour, overlay text and an appearance. Load
 * reads the file through the IO helper and logs what it does. A missing file, or any failure while
 * reading or deserializing, gives null rather than an exception. GetRedaction picks the entry
 * whose category equals the requested name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Selnomex.Tara.BSInterface;
using System.IO;
using Selnomex.Tara.Common;
using System;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations
{
    [XmlRoot("Redactions")]
    public class RedactionCategory
    {
        [XmlAttribute("version")]
        public string Version { get; set; } = "1.0";

        [XmlElement("Redaction")]
        public List<Redaction> Redactions { get; set; } = new List<Redaction>();

        public const string DefaultConfigFilename = "RedactionCategory.xml";

        public Redaction GetRedaction(string categoryName)
        {
            // A comment with no category is looked up under the "<Blank>" entry.
            if (categoryName == null)
            {
                categoryName = "<Blank>";
            }

            // The comparison is case-sensitive. When categories repeat, the first entry wins, and
            // no match gives null.
            return Redactions?.FirstOrDefault(x => string.Compare(x.Category, categoryName, StringComparison.InvariantCulture) == 0);
        }

        public static RedactionCategory Load(string filename, IIoHelper ioHelper, IFileLogger fileLog)
        {
            fileLog.Log($"Loading redaction category config file: {filename}");

            if (!ioHelper.FileExists(filename))
            {
                fileLog.Log("Error loading redaction category config: file not found");
                return null;
            }

            try
            {
                using (var input = ioHelper.OpenFile(filename, FileMode.Open, FileAccess.Read))
                using (var sr = new StreamReader(input))
                {
                    // The whole file is read into a string before it is deserialized.
                    return Shared.XmlSerialization.Deserialize<RedactionCategory>(sr.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                fileLog.Log($"Error loading redaction category config: {ex}");
            }
            return null;
        }
    }

    public class Redaction
    {
        [XmlAttribute("category")]
        public string Category { get; set; }

        [XmlElement("RedactedColor")]
        public string RedactedColor { get; set; } = "#000000";

        [XmlElement("OverlayText")]
        public OverlayText OverlayText { get; set; } = new OverlayText();

        [XmlElement("Appearance")]
        public Appearance Appearance { get; set; } = new Appearance();
    }
}
