/*
 * Holds the raw HTML lines of one paragraph's content, keyed by a paragraph id taken from the
 * content start tag. ProcessLine stores HTML lines until the matching end tag. Clone gives each
 * copy its own line list, and CloneAsNewParagraphContent builds on that to give a copy a new id.
 * GetBaseEditHtml produces an empty editable shell: the first div keeps its attributes and holds
 * one span containing only a non-breaking space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.ParagraphContentsStructure
{
    public class WordTaraParagraphContent : WordTaraHtml
    {

        #region Constances
        public static readonly Regex ParagraphIdRegex = HtmlUtils.GenerateMatchAttributeRegex("paragraphId");

        private static readonly XName _fullName = XName.Get("WordTaraParagraphContent", TaraNamespace.NamespaceName);
        #endregion

        public override XName FullName
        {
            get { return _fullName; }
        }

        public string ParagraphId
        {
            get { return GetAttributeValue("ParagraphId"); }
            private set { SetAttributeValue(value, "ParagraphId"); }
        }

        public string ParentParagraphId { get; private set; }

        #region Constructors
        public WordTaraParagraphContent()
            : base(_fullName)
        {
        }

        public WordTaraParagraphContent(string line)
            : base(_fullName)
        {
            // Reads the attrValue group of the paragraphId attribute match; when the regex does
            // not match, Group.Value is an empty string, so ParagraphId is set to empty.
            var group = ParagraphIdRegex.Match(line).Groups["attrValue"];
            ParagraphId = group.Value;
        }


        /// <summary>
        /// Builds content from lines already split, with no reader; this is the only place
        /// ParentParagraphId is assigned.
        /// </summary>
        public WordTaraParagraphContent(string paragraphId, string parentParagraphId, IEnumerable<string> lines)
        {
            ParagraphId = paragraphId;
            ParentParagraphId = parentParagraphId;
            AddLines(lines);
        }

        protected WordTaraParagraphContent(XName fullName)
            : base(fullName)
        {
        }
        #endregion

        #region Public Methods
        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                // On the first pass this tests whatever the caller passed
                // (WordParagraphContentsRootNode passes null); after that it tests each line read
                // below.
                if (IsHtmlContent(line))
                {
                    AddLine(line);
                }

                line = (reader.ReadLine(null) ?? string.Empty).Trim();

                // The end tag is read but never stored, because the loop breaks before the next
                // IsHtmlContent check.
                if (IsTaraParaContentEndTag(line))
                {
                    break;
                }

            }
        }



        /// <summary>
        /// The delegate gives the clone a new List built from Lines, so adding lines to one copy
        /// leaves the other unchanged.
        /// </summary>
        public override object Clone() => CloneNode(this, x => ((WordTaraParagraphContent)x)._lines = new List<string>(Lines));

        public WordTaraParagraphContent CloneAsNewParagraphContent(string newParagraphId)
        {
            WordTaraParagraphContent clone = (WordTaraParagraphContent)Clone();
            clone.ParagraphId = newParagraphId;
            return clone;
        }

        public string GetBaseEditHtml()
        {
            StringBuilder myNewContent = new StringBuilder();
            // The lines are joined with no separator, so the HTML must parse as one concatenated
            // string.
            string mergedLines = String.Join("", _lines);
            var htmlXDocument = HtmlUtils.ParseHtmlAsXDocument(mergedLines);
            var div = htmlXDocument.Descendants("div").FirstOrDefault();

            // try remove comments part
            var divContents = div?.Elements() ?? Enumerable.Empty<XElement>();
            var divContentCleared = HtmlUtils.RemoveExcludedElements(divContents);

            // Only the first span among the div's direct children is used, after excluded elements
            // are removed; spans nested deeper are not considered.
            var span = divContentCleared?.Where(x => x.Name.LocalName.Equals("span", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            // Each attribute renders as name="value" and they are joined with spaces, so class="p"
            // id="x" gives <div class="p" id="x">; with no div found the tag becomes <div >.
            myNewContent.AppendLine($"<div {String.Join(" ", div?.Attributes() ?? Enumerable.Empty<XAttribute>())}>");
            if (span != null)
            {
                // Clearing the child nodes and then setting Value leaves the span's attributes
                // intact but its text as a single non-breaking space.
                span.Nodes().Remove();
                span.Value = "\u00A0";
                myNewContent.AppendLine(span.ToString(SaveOptions.DisableFormatting));
            }
            else
            {
                myNewContent.AppendLine("<span>\u00A0</span>");
            }
            myNewContent.AppendLine("</div>");

            return myNewContent.ToString();
        }
        #endregion


    }



}
