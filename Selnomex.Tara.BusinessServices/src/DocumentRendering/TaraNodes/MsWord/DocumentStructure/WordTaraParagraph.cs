/*
 * Represents one paragraph of a Word document as an XML node holding the paragraph's raw HTML
 * lines, its nested paragraphs and flags stored as attributes. ProcessLine pulls lines from the
 * shared DocumentReader until the paragraph's end tag or a page break. For each nested start tag
 * it recurses and copies the nested lines into this paragraph's own list. GetLinesForRendering
 * replays those lines, optionally swapping the content block for new text, and GetBaseViewHtml
 * builds an emptied copy of the paragraph's wrappers. Clone and CloneAsNewParagraph return copies
 * whose line lists and nested paragraphs are separate from the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraParagraph : WordTaraHtml
    {
        private List<WordTaraParagraph> _nestedParagraphs = new List<WordTaraParagraph>();

        private static readonly XName _fullName = XName.Get("WordTaraParagraph", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get
            {
                return _fullName;
            }
        }

        public string ParagraphId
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

        /// <summary>
        /// All four flag properties follow one pattern: the setter stores "True" or "False", and
        /// the getter parses case-insensitively. The getter returns false when the attribute is
        /// missing or is not a boolean, such as "yes".
        /// </summary>
        public bool HasNativeChangesOrComments
        {
            get
            {
                var attrValue = GetAttributeValue();
                bool retValue;
                if (bool.TryParse(attrValue, out retValue))
                {
                    return retValue;
                }
                return false;
            }
            set
            {
                SetAttributeValue(value.ToString());
            }
        }

        public bool CanEdit
        {
            get
            {
                var attrValue = GetAttributeValue();
                bool retValue;
                if (bool.TryParse(attrValue, out retValue))
                {
                    return retValue;
                }
                return false;
            }
            set
            {
                SetAttributeValue(value.ToString());
            }
        }

        public bool CanDelete
        {
            get
            {
                var attrValue = GetAttributeValue();
                bool retValue;
                if (bool.TryParse(attrValue, out retValue))
                {
                    return retValue;
                }
                return false;
            }
            set
            {
                SetAttributeValue(value.ToString());
            }
        }

        public bool HasDuplicateDataSource
        {
            get
            {
                var attrValue = GetAttributeValue();
                bool retValue;
                if (bool.TryParse(attrValue, out retValue))
                {
                    return retValue;
                }
                return false;
            }
            set
            {
                SetAttributeValue(value.ToString());
            }
        }

        /// <summary>
        /// Kept as a plain property, not an attribute, so it is not written into the XML. Only the
        /// full public constructor sets it.
        /// </summary>
        public string ParentParagraphId { get; private set; }

        /// <summary>
        /// Each regex exposes the matched attribute's value in the group "attrValue", which the
        /// single-line constructor reads.
        /// </summary>
        public static readonly Regex ParagraphIdRegex = HtmlUtils.GenerateMatchAttributeRegex("paragraphId");
        public static readonly Regex CanEditRegex = HtmlUtils.GenerateMatchAttributeRegex("data-canedit");
        public static readonly Regex CanDeleteRegex = HtmlUtils.GenerateMatchAttributeRegex("data-candelete");
        public static readonly Regex HasDuplicateDataSourceRegex = HtmlUtils.GenerateMatchAttributeRegex("data-hasDuplicateDataSource");

        public IList<WordTaraParagraph> NestedParagraphs
        {
            get
            {
                return _nestedParagraphs;
            }
        }

        public WordTaraParagraph() : base(_fullName)
        {
        }

        public WordTaraParagraph(string paragraphId, bool canEdit, bool canDelete, bool hasDuplicateDataSource, string parentParagraphId, IEnumerable<string> lines = null) : base(_fullName)
        {
            ParagraphId = paragraphId;
            CanEdit = canEdit;
            CanDelete = canDelete;
            HasDuplicateDataSource = hasDuplicateDataSource;
            ParentParagraphId = parentParagraphId;

            if (lines != null)
            {
                AddLines(lines);
            }
        }

        /// <summary>
        /// Reads the flags from a start-tag line. A missing attribute leaves an empty group, so
        /// ParagraphId becomes an empty string, CanEdit and CanDelete default to true, and
        /// HasDuplicateDataSource defaults to false. Present values go through Convert.ToBoolean,
        /// which accepts only true or false in any case and throws FormatException otherwise. For
        /// example, data-canedit="false" gives CanEdit false.
        /// </summary>
        public WordTaraParagraph(string line) : base(_fullName)
        {
            var paragraphIdGroup = ParagraphIdRegex.Match(line).Groups["attrValue"];
            ParagraphId = paragraphIdGroup.Value;

            var canEditGroup = CanEditRegex.Match(line).Groups["attrValue"];
            CanEdit = string.IsNullOrWhiteSpace(canEditGroup.Value) || Convert.ToBoolean(canEditGroup.Value);

            var canDeleteGroup = CanDeleteRegex.Match(line).Groups["attrValue"];
            CanDelete = string.IsNullOrWhiteSpace(canDeleteGroup.Value) || Convert.ToBoolean(canDeleteGroup.Value);

            var hasDuplicateDataSourceGroup = HasDuplicateDataSourceRegex.Match(line).Groups["attrValue"];
            HasDuplicateDataSource = !string.IsNullOrWhiteSpace(hasDuplicateDataSourceGroup.Value) &&
                                      Convert.ToBoolean(hasDuplicateDataSourceGroup.Value);

        }

        protected WordTaraParagraph(XName fullName) : base(fullName)
        {
        }

        protected void AddNestedParagraph(WordTaraParagraph nestedParagraph)
        {
            _nestedParagraphs.Add(nestedParagraph);
        }

        /// <summary>
        /// The passed line is kept only if IsHtmlContent accepts it. Each later line is read from
        /// the reader and sorted: content tags are added at once, a nested start tag starts a child
        /// paragraph, image tags are dropped, a page break is added and ends the paragraph, and an
        /// end tag ends it without being added. Any other line is carried to the next pass and
        /// added there if it is HTML content.
        /// </summary>
        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                if (IsHtmlContent(line))
                {
                    AddLine(line);
                }

                line = reader.ReadLine(null);

                if (IsTaraParaContentTag(line))
                {
                    AddLine(line);
                }
                else if (IsTaraParaStartTag(line))
                {
                    // The child is built from its own start-tag line and reads on from the shared
                    // reader up to its end tag. Its lines are then appended here, so this
                    // paragraph's Lines also carry the nested content.
                    var nestedParagraph = new WordTaraParagraph(line);
                    nestedParagraph.ProcessLine(null, reader);

                    AddNestedParagraph(nestedParagraph);
                    AddLines(nestedParagraph.Lines);

                    // Clearing line keeps the nested start tag from being tested by IsHtmlContent
                    // and added to this paragraph on the next pass.
                    line = null;
                }
                else if (IsImageTag(line))
                {
                    // An image line is discarded the same way, by clearing it before the next
                    // pass.
                    line = null;
                }
                else if (IsPageBreakTag(line))
                {
                    AddLine(line);
                    break;
                }
                else if (IsTaraParaEndTag(line))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The content start and end tags themselves are never emitted. Without contentsToReplace
        /// every other line is yielded; with it, the start tag is replaced by that text and the
        /// lines inside the block are skipped. Example: [A, start, B, C, end, D] gives A, B, C, D,
        /// or with R gives A, R, D. The method runs lazily, reading Lines only when enumerated.
        /// </summary>
        public override IEnumerable<string> GetLinesForRendering(string contentsToReplace = null)
        {
            var inParaContent = false;
            var hasContentsToReplace = contentsToReplace != null;

            foreach (var line in Lines)
            {
                if (IsTaraParaContentStartTag(line))
                {
                    inParaContent = true;
                    if (hasContentsToReplace)
                    {
                        yield return contentsToReplace;
                    }
                }
                else if (IsTaraParaContentEndTag(line))
                {
                    inParaContent = false;
                }
                else
                {
                    if (!(inParaContent & hasContentsToReplace))
                    {
                        yield return line;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the line list and deep-clones each nested paragraph, so changes to the copy do
        /// not reach the original's lists.
        /// </summary>
        public override object Clone()
        {
            return this.CloneNode(this, node =>
            {
                node._lines = new List<string>(this.Lines);
                node._nestedParagraphs = 
                    this._nestedParagraphs.Select(np => (WordTaraParagraph)np.Clone()).ToList();
            });
        }

        /// <summary>
        /// Only the first content start-tag line is rewritten, with every occurrence of the old id
        /// in that line replaced. Other lines and the nested paragraphs keep their old ids.
        /// </summary>
        public WordTaraParagraph CloneAsNewParagraph(string newParagraphId)
        {
            var paragraph = (WordTaraParagraph)this.Clone();
            var contentStartTagIndex = paragraph._lines.FindIndex(IsTaraParaContentStartTag);
            paragraph._lines[contentStartTagIndex] = paragraph._lines[contentStartTagIndex].Replace(paragraph.ParagraphId, newParagraphId);
            paragraph.ParagraphId = newParagraphId;
            return paragraph;
        }

        /// <summary>
        /// Builds a skeleton from the parsed lines. The first div, p and span in document order are
        /// reopened with their attributes, whether or not they enclose paraContent. Next comes a
        /// paraContent with the same paragraphId holding one span that contains a single
        /// non-breaking space, and then the wrappers are closed in reverse order, each piece on its
        /// own line.
        /// </summary>
        public string GetBaseViewHtml()
        {
            var retValue = new StringBuilder();
            var paraHtml = string.Join("", this.Lines);
            var paraDom = HtmlUtils.ParseHtmlAsXDocument(paraHtml);
            var parentDiv = paraDom.Descendants("div").FirstOrDefault();
            var parentP = paraDom.Descendants("p").FirstOrDefault();
            var parentSpan = paraDom.Descendants("span").FirstOrDefault();
            var paraContent = paraDom.Descendants(TaraNamespace + "paraContent").FirstOrDefault();
            // The content span is the first span child of paraContent left after
            // HtmlUtils.RemoveExcludedElements. When there is none, a bare span is written
            // instead.
            var spanOfParaContent = HtmlUtils.RemoveExcludedElements(paraContent.Elements())
                ?.Where(x => x.Name.LocalName.Equals("span", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            if(parentDiv != null)
            {
                retValue.AppendLine($"<div {string.Join(" ", parentDiv.Attributes())}>");
            }
            if(parentP != null)
            {
                retValue.AppendLine($"<p {string.Join(" ", parentP.Attributes())}>");
            }
            if(parentSpan != null)
            {
                retValue.AppendLine($"<span {string.Join(" ", parentSpan.Attributes())}>");
            }
            retValue.AppendLine($"<tara:paraContent paragraphId=\"{paraContent.Attribute("paragraphId").Value}\">");
            if(spanOfParaContent != null)
            {
                // Changes only the parsed copy, not this paragraph's Lines. The span keeps its
                // attributes while its children give way to the non-breaking space.
                spanOfParaContent.Nodes().Remove();
                spanOfParaContent.Value = "\u00A0";
                retValue.AppendLine(spanOfParaContent.ToString(SaveOptions.DisableFormatting));
            }
            else
            {
                retValue.AppendLine("<span>\u00A0</span>");
            }
            retValue.AppendLine("</tara:paraContent>");
            if(parentSpan != null)
            {
                retValue.AppendLine("</span>");
            }
            if(parentP != null)
            {
                retValue.AppendLine("</p>");
            }
            if(parentDiv != null)
            {
                retValue.AppendLine("</div>");
            }
            return retValue.ToString();
        }
    }
}
