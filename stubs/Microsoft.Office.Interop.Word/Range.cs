// Stand-in for Microsoft.Office.Interop.Word.Range, Find and Font (Word COM interop): a range is one
// whole story part of the Document's .docx copy, and Find supports the one search the converter runs,
// replacing all hidden text with nothing.
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        private readonly Document _document;
        private readonly Uri _part;

        internal Range(Document document, Uri part)
        {
            _document = document;
            _part = part;
            Find = new Find(this);
        }

        public Find Find { get; }

        /// <summary>Each story part is its own range, so no story has a linked next range.</summary>
        public Range NextStoryRange => null;

        /// <summary>The parts of the document as a flat OPC package (pkg:package), as Word gives a range's XML.</summary>
        public string WordOpenXML => _document.Read(package =>
        {
            const string pkg = "http://schemas.microsoft.com/office/2006/xmlPackage";
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text))
            {
                writer.WriteStartElement("pkg", "package", pkg);
                foreach (var part in package.GetAllParts())
                {
                    writer.WriteStartElement("pkg", "part", pkg);
                    writer.WriteAttributeString("pkg", "name", pkg, part.Uri.OriginalString);
                    writer.WriteAttributeString("pkg", "contentType", pkg, part.ContentType);
                    using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                    {
                        var bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                        if (part.ContentType.EndsWith("xml", StringComparison.OrdinalIgnoreCase))
                        {
                            writer.WriteStartElement("pkg", "xmlData", pkg);
                            using (var reader = XmlReader.Create(new MemoryStream(bytes)))
                            {
                                reader.MoveToContent();
                                writer.WriteNode(reader, false);
                            }
                        }
                        else
                        {
                            writer.WriteStartElement("pkg", "binaryData", pkg);
                            writer.WriteString(Convert.ToBase64String(bytes, Base64FormattingOptions.InsertLineBreaks));
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        });

        /// <summary>Removes every run of the part whose character formatting hides it.</summary>
        internal void DeleteHiddenRuns()
        {
            _document.Write(package =>
            {
                var part = Document.StoryParts(package).First(p => p.Uri == _part);
                foreach (var run in part.RootElement.Descendants<Run>().Where(IsHidden).ToList())
                {
                    run.Remove();
                }
            });
        }

        private static bool IsHidden(Run run)
        {
            var vanish = run.RunProperties?.Vanish;
            return vanish != null && (vanish.Val == null || vanish.Val.Value);
        }
    }

    public class Find
    {
        private readonly Range _range;

        internal Find(Range range)
        {
            _range = range;
            Font = new Font();
        }

        public Font Font { get; private set; }

        public void ClearFormatting()
        {
            Font = new Font();
        }

        /// <summary>
        /// Supported: FindText "" with Font.Hidden set, ReplaceWith "" and Replace wdReplaceAll,
        /// which deletes all hidden text of the range. Any other search fails.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            if ((FindText as string) != "" || (ReplaceWith as string) != "" || Font.Hidden != 1
                || !(Replace is WdReplace replace) || replace != WdReplace.wdReplaceAll)
            {
                throw new NotSupportedException("The Word stand-in only replaces all hidden text with nothing.");
            }
            _range.DeleteHiddenRuns();
            return true;
        }
    }

    public class Font
    {
        /// <summary>1 finds hidden text; 0 (the cleared state) does not search on it.</summary>
        public int Hidden { get; set; }
    }
}
