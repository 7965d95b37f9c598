/*
 * Represents one section of a Word document as an XML node whose SectionId comes from the start
 * tag and whose children are the pages read for that section. ProcessLine hands the shared reader
 * to one new page at a time. It then decides, from the line each page stopped on, whether the
 * section has ended.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraSection : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordTaraSection", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get
            {
                return _fullName;
            }
        }

        public string SectionId
        {
            get
            {
                return GetAttributeValue();
            }
            private set
            {
                SetAttributeValue(value);
            }
        }

        public static readonly Regex TaraSectionIdRegex = HtmlUtils.GenerateMatchAttributeRegex("sectionId");
        /// <summary>
        /// Lazily yields WordTaraHeaderFooter nodes at any depth below the section, and is
        /// evaluated again on each enumeration.
        /// </summary>
        public IEnumerable<WordTaraHeaderFooter> HeaderFooterNodes
        {
            get
            {
                return this.Descendants().OfType<WordTaraHeaderFooter>();
            }
        }
        public WordTaraSection() : base(_fullName)
        {
        }

        /// <summary>
        /// If the start line has no sectionId attribute, the unmatched group's empty value becomes
        /// the SectionId.
        /// </summary>
        public WordTaraSection(string line) : base(_fullName)
        {
            var sectionIdGroup = TaraSectionIdRegex.Match(line).Groups["attrValue"];
            SectionId = sectionIdGroup.Value;
        }

        protected WordTaraSection(XName fullName) : base(fullName)
        {
        }

        public override void ProcessLine(string line, DocumentReader reader)
        {
            while(!reader.IsEndOfStream)
            {
                var page = new WordTaraPage(isRealPage: true);
                page.ProcessLine(null, reader);

                // A page that produced no child elements is not added, so an empty stretch between
                // breaks leaves no page node.
                if (page.HasElements)
                {
                    this.Add(page);
                }

                // CurrentLine is the last line the page read, so a section break or body end seen
                // by the page also ends this section. A page that stops on any other line is
                // followed by another page.
                line = reader.CurrentLine;
                if (IsTaraSectionBreakStartTag(line) || IsTaraBodyEndTag(line))
                {
                    break;
                }
            }            
        }

        public override object Clone()
        {
            return this.CloneNode(this, null);
        }
    }
}
