/*
 * Parses one header or footer block into a tree node. The constructor turns the start-tag line's
 * hfPosition and hfType attributes into short codes stored as XML attributes. ProcessLine then
 * gathers paragraph nodes and loose HTML blocks into children. After a child parser returns, its
 * stopping line is taken from reader.CurrentLine and fed back into the loop, so that line is
 * examined rather than skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraHeaderFooter : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordTaraHeaderFooter", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }

        public static readonly Regex HeaderFooterPositionRegex = HtmlUtils.GenerateMatchAttributeRegex("hfPosition");
        public string Position
        {
            // Position and Type live as XML attributes, so CloneNode copies them along with every
            // other attribute.
            get { return GetAttributeValue("Position"); }
            private set { SetAttributeValue(value, "Position"); }
        }

        public static readonly Regex HeaderFooterTypeRegex = HtmlUtils.GenerateMatchAttributeRegex("hfType");
        public string Type
        {
            get { return GetAttributeValue("Type"); }
            private set { SetAttributeValue(value, "Type"); }
        }

        /// <summary>
        /// Descendants searches at any depth, so HTML blocks nested under child nodes are included,
        /// not only direct children.
        /// </summary>
        public IEnumerable<WordTaraHtml> HtmlNodes => Descendants().OfType<WordTaraHtml>();
        public IEnumerable<WordTaraParagraph> ParagraphNodes => Descendants().OfType<WordTaraParagraph>();

        /// <summary>
        /// Both return null while the node is not attached beneath a section or page.
        /// </summary>
        public WordTaraSection ParentSection => Ancestors().OfType<WordTaraSection>().FirstOrDefault();
        public WordTaraPage ParentPage => Ancestors().OfType<WordTaraPage>().FirstOrDefault();

        public WordTaraHeaderFooter() : base(_fullName)
        {
        }

        /// <summary>
        /// Maps the marker attributes to one-letter codes. hfPosition "hdr" gives "H" and anything
        /// else gives "F". hfType "odd" gives "O", "even" gives "E", and anything else, including a
        /// missing attribute whose match value is empty, gives "F".
        /// </summary>
        public WordTaraHeaderFooter(string line) : base(_fullName)
        {
            // Example: hfPosition="hdr" with hfType="even" yields Position "H" and Type "E". The
            // string comparisons are exact and case-sensitive, so a value of "HDR" gives "F".
            var headerFooterPositionMatch = HeaderFooterPositionRegex.Match(line);
            var hfPosition = headerFooterPositionMatch.Groups["attrValue"].Value;
            if (hfPosition == "hdr")
                Position = "H";
            else
                Position = "F";

            var headerFooterTypeMatch = HeaderFooterTypeRegex.Match(line);
            var hfType = headerFooterTypeMatch.Groups["attrValue"].Value;
            if (hfType == "odd")
                Type = "O";
            else if (hfType == "even")
                Type = "E";
            else
                Type = "F";
        }

        protected WordTaraHeaderFooter(XName fullName) : base(fullName)
        {
        }

        /// <summary>
        /// Same termination rules as footnotes. It stops at its own end tag, the body end or a page
        /// break. The stopping line is left for the caller, and the page discards it.
        /// </summary>
        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                line = reader.ReadLine(line);

                if (IsTaraParaStartTag(line))
                {
                    var taraPara = new WordTaraParagraph(line);
                    taraPara.ProcessLine(null, reader);
                    Add(taraPara);

                    // The paragraph stops on a line it did not consume, such as the next para
                    // start tag. Carrying that line over lets this loop classify it.
                    line = reader.CurrentLine;
                }
                else if (IsTaraHeaderFooterEndTag(line) || IsTaraBodyEndTag(line) || IsPageBreakTag(line))
                {
                    break;
                }
                else if (IsHtmlContent(line))
                {
                    var taraHtml = new WordTaraHtml();
                    taraHtml.ProcessLine(line, reader);
                    if (taraHtml.HasLines)
                        Add(taraHtml);

                    line = reader.CurrentLine;
                }
                else
                {
                    // Blank lines and unmatched Tara tags, such as image markers, are dropped. A
                    // text start tag never reaches this branch, because IsHtmlContent accepts it.
                    line = null;
                }
            }
        }

        public override object Clone()
        {
            // This class keeps no state outside the XML, so unlike WordTaraHtml it needs no
            // afterClonedAction.
            return CloneNode(this);
        }
    }
}
