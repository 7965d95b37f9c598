#region

using System.Collections.Generic;
using System.Text.RegularExpressions;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure;
using Selnomex.Tara.Shared;
using System.Reflection;
using System;
using System.Linq;
using System.Threading.Tasks;
using Selnomex.Tara.Common;
using System.Xml.Linq;

#endregion

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord
{
    /// <summary>
    /// Extension methods that clean up and restructure a parsed Word HTML document in place: they
    /// rewrite header CSS lines, read section widths, strip wrapper divs, move footnotes and native
    /// comments onto a trailing page, number pages, render the lines of each HTML node and collect
    /// hyperlinks.
    /// </summary>
    public static class WordDocumentStructureHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Reads one header CSS rule; for ".TaraPageSection-3{width:612.0pt;}" it captures
        /// sectionId "3" and width "612.0". A unit such as "pt" must follow the number before the
        /// semicolon.
        /// </summary>
        private static readonly Regex SectionWidthRegex = HtmlUtils.GenerateRegex("^\\.TaraPageSection-(?<sectionId>[^{]+).*?[;{]width\\s*:\\s*(?<width>\\d+\\.?\\d*)[^;]+;", true, false, false);
        public const string ExtraSectionDivCloseTag = "</div>";
        /// <summary>
        /// Matches an opening wrapper such as &lt;div class="Section1 TaraPageSection-1"&gt;, with
        /// the Section class optional.
        /// </summary>
        public static readonly Regex ExtraSectionDivStartRegex = HtmlUtils.GenerateRegex("<div\\s+class=\"(Section[0-9]+?\\s+)?TaraPageSection-[0-9]+?\">", true, true, true);
        /// <summary>
        /// Matches an empty wrapper such as &lt;div class="TaraPageSection-2"&gt;&lt;/div&gt;,
        /// which RemoveExtraSectionDivs drops wherever it sits in a line.
        /// </summary>
        public static readonly Regex ExtraSectionDivRegex = HtmlUtils.GenerateRegex("<div\\s+class=\"TaraPageSection-[0-9]+?\"[^>]*>\\s*</div>", true, true, true);
        /// <summary>
        /// Captures the first style width of a table tag, e.g. "450.5" from &lt;table
        /// style="width:450.5pt;border:none"&gt;.
        /// </summary>
        private static readonly Regex TableWidthRegex = HtmlUtils.GenerateRegex("<table[^>]*?style=\"[^>]*?width:(?<width>[0-9\\.]+)[^;]+[^>]*>", true, false, true);
        /// <summary>
        /// Matches ins or del tags, opening or closing, or an anchor whose class begins with "mso"
        /// and whose href begins with "#_mso", e.g. &lt;a class="msocomanchor"
        /// href="#_msocom_1"&gt;.
        /// </summary>
        public static readonly Regex NativeTrackChangesOrCommentsRegex = HtmlUtils.GenerateRegex("((</?(ins|del)[^>]*>)|(<a[^>]+class=\"mso[^>]+href=\"\\#_mso[^>]+>))", true, true, true);

        public static void CleanUpDocumentHeader(this IWordDocumentStructure docStruct, string rootUrl)
        {
            var node = docStruct.DocumentHeaderNode;
            if (node == null)
            {
                return;
            }

            // Lines are blanked rather than removed so that indexes stay valid while the list is
            // edited in place. Whitespace-only lines are left untouched.
            for (var i = 0; i < node.Lines.Count; ++i)
            {
                var line = node.Lines[i];
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                line = line.Trim();
                // Comment delimiters on their own line and lines starting with "<![" are dropped.
                // Every other line is stored back trimmed, with image URLs in its CSS rewritten
                // against rootUrl.
                if (line == "<!--" || line == "-->" || line.StartsWith("<!["))
                {
                    node.Lines[i] = string.Empty;
                    continue;
                }

                node.Lines[i] = HtmlUtils.RewriteImageUrlInCss(line, rootUrl);
            }
        }

        public static IReadOnlyDictionary<string, float> GetTaraPageSectionWidths(this IWordDocumentStructure documentStructure)
        {
            var documentHeaderNode = documentStructure.DocumentHeaderNode;
            if (documentHeaderNode == null)
            {
                return new Dictionary<string, float>();
            }

            // Keys are the section ids captured by SectionWidthRegex; a missing header gives an
            // empty map rather than null.
            var indexedSectionWidths = new Dictionary<string, float>();
            foreach (var line in documentHeaderNode.Lines.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                GetTaraPageSectionWidth(line.Trim(), indexedSectionWidths);
            }

            return indexedSectionWidths;
        }

        private static void GetTaraPageSectionWidth(string line, IDictionary<string, float> indexedSectionWidths)
        {
            var match = SectionWidthRegex.Match(line);
            if (!match.Success)
            {
                return;
            }

            var sectionId = match.Groups["sectionId"].Value;
            // The first width seen for a section wins, and later duplicates are only logged at
            // debug level.
            if (indexedSectionWidths.ContainsKey(sectionId))
            {
                Log.Debug($"Duplication of sectionId: {sectionId}.");
                return;
            }

            // The regex only captures digits with an optional dot, so parsing with the invariant
            // culture does not depend on the machine's decimal separator.
            indexedSectionWidths.Add(sectionId, float.Parse(match.Groups["width"].Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void RestructurePages(this IWordDocumentStructure docStruct)
        {
            // Once a separator has been rendered, the method returns at once, so calling it again
            // does not create a second notes page.
            if (docStruct.IsHorizontalSeparatorRendered)
            {
                return;
            }

            var mainSection = docStruct.SectionNodes.LastOrDefault();
            if (mainSection != null)
            {
                // Snapshot taken first because each node is detached from the tree inside the loop
                // below.
                var natives = docStruct.FootnoteEndnoteOrWordNativeCommentNodes.ToArray();
                if (natives.Any())
                {
                    // All footnotes, endnotes and native comments are moved in their existing
                    // order to one new page appended to the last section.
                    var newPage = new WordTaraPage(false);
                    mainSection.Add(newPage);

                    foreach (var node in natives)
                    {
                        if (node is WordTaraFootnoteEndnote footnoteEndnote)
                        {
                            // Only the first footnote or endnote gets a one-third-width rule
                            // placed before it. Comment nodes never trigger the rule.
                            if (!docStruct.IsHorizontalSeparatorRendered)
                            {
                                docStruct.IsHorizontalSeparatorRendered = true;
                                var horizontalSeparator = new WordTaraHtml(new[] { "<hr align=\"left\" size=\"1\" width=\"33%\"></hr>" });
                                newPage.Add(horizontalSeparator);
                            }
                        }

                        node.Remove();
                        newPage.Add(node);
                    }
                }
            }
        }

        public static void AssignPageIds(this IWordDocumentStructure docStruct)
        {
            var pageCount = 0;
            // Ids are 1-based strings in PageNodes order ("1", "2", ...), so a page added later
            // gets no id unless this runs again.
            foreach (var page in docStruct.PageNodes)
            {
                pageCount++;
                page.PageId = pageCount.ToString();
            }
        }

        public static void FixParagraphsWithMissingId(this IWordDocumentStructure docStruct)
        {
            // Materialised before the loop because ReplaceWith changes the tree being queried.
            var paragraphsWithoutId = docStruct.AllParagraphNodes.Where(p => string.IsNullOrWhiteSpace(p.ParagraphId)).ToArray();
            foreach (var pWithoutId in paragraphsWithoutId)
            {
                // The replacement keeps the same lines but is plain HTML rather than a paragraph.
                // Later steps that check for WordTaraParagraph, such as native-change detection
                // and hyperlink paragraph ids, treat it as ordinary HTML.
                var newHtmlNode = new WordTaraHtml(pWithoutId.Lines.ToArray());
                pWithoutId.ReplaceWith(newHtmlNode);
            }
        }

        public static void RemoveExtraSectionDivs(this IWordDocumentStructure docStruct)
        {
            var pages = docStruct.PageNodes.AsEnumerable<WordTaraNode>();
            var headersFooters = docStruct.HeaderFooterNodes.AsEnumerable<WordTaraNode>();
            // Union drops a node that appears in both sequences, so no node is processed twice.
            var pageHeadersAndFooters = pages.Union(headersFooters);

            foreach (var pageHeaderFooterNode in pageHeadersAndFooters)
            {
                // Only a first or last child that is a WordTaraHtml is handled; any other node
                // type yields null and leaves that container unchanged.
                var startHtmlNode = pageHeaderFooterNode.Elements().FirstOrDefault() as WordTaraHtml;
                var closingHtmlNode = pageHeaderFooterNode.Elements().LastOrDefault() as WordTaraHtml;

                if (startHtmlNode != null)
                {
                    var cloddingDivRemainingCount = 0;
                    for (var i = 0; i < startHtmlNode.Lines.Count; ++i)
                    {
                        var line = startHtmlNode.Lines[i];

                        // remove the extra leading <div class="TaraPageSection-..."> tags, with a possible Section class
                        var newStartLine = ExtraSectionDivStartRegex.Replace(line, string.Empty);
                        if (line != newStartLine)
                        {
                            startHtmlNode.Lines[i] = newStartLine;
                            // Counts one per line that had opening wrappers removed; that many
                            // closing tags are then taken from the end of the container.
                            cloddingDivRemainingCount++;
                        }
                        else
                        {
                            // otherwise remove an empty TaraPageSection div found elsewhere in the line
                            var newLine = ExtraSectionDivRegex.Replace(line, string.Empty);
                            if (line != newLine)
                            {
                                startHtmlNode.Lines[i] = newLine;
                            }
                        }
                    }

                    // remove the trailing </div> at the end of the page
                    if (closingHtmlNode != null && cloddingDivRemainingCount > 0)
                    {
                        // Closing tags are not taken from a paragraph that ends a container, but
                        // the count still controls this branch.
                        if (!(closingHtmlNode is WordTaraParagraph))
                        {
                            // Scans backwards from the last line, removing the first "</div>" of
                            // each line that contains one. Lines it inspects are stored back
                            // trimmed, and the scan stops as soon as the count reaches zero.
                            for (var i = closingHtmlNode.Lines.Count - 1; i >= 0; --i)
                            {
                                var line = closingHtmlNode.Lines[i];
                                if (!string.IsNullOrWhiteSpace(line))
                                {
                                    line = line.Trim();
                                    if (line.Contains(ExtraSectionDivCloseTag))
                                    {
                                        closingHtmlNode.Lines[i] = line.ReplaceFirst(ExtraSectionDivCloseTag, string.Empty);
                                        cloddingDivRemainingCount--;
                                    }
                                }

                                if (cloddingDivRemainingCount == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    startHtmlNode.TrimEmptyLines();
                    if (!startHtmlNode.HasLines)
                    {
                        startHtmlNode.Remove();
                    }

                    // The identity check stops a container with a single HTML child from having it
                    // trimmed and removed twice.
                    if (closingHtmlNode != null && closingHtmlNode != startHtmlNode)
                    {
                        closingHtmlNode.TrimEmptyLines();
                        if (!closingHtmlNode.HasLines)
                        {
                            closingHtmlNode.Remove();
                        }
                    }
                }
            }

        }

        public static void ProcessAndCleanupAllHtmlNodes(this IWordDocumentStructure docStruct, string rootUrl)
        {
            // Direct children of the root and body are processed one after another with no page,
            // so no table width is recorded for them.
            foreach (var htmlNode in docStruct.RootNode.Elements().OfType<WordTaraHtml>())
            {
                ProcessAndCleanUpSingleHtmlNode(null, htmlNode, rootUrl);
            }

            foreach (var htmlNode in docStruct.BodyNode.Elements().OfType<WordTaraHtml>())
            {
                ProcessAndCleanUpSingleHtmlNode(null, htmlNode, rootUrl);
            }

            var partitionPages = docStruct.PageNodes.Partition(50);

            // Page groups run concurrently; GetMaxTableWidth writes only to the page passed in
            // from the loop.
            Parallel.ForEach(partitionPages, partition =>
            {
                foreach (var page in partition)
                {
                    foreach (var htmlNode in page.Descendants().OfType<WordTaraHtml>())
                    {
                        ProcessAndCleanUpSingleHtmlNode(page, htmlNode, rootUrl);
                    }
                }
            });
        }

        private static void ProcessAndCleanUpSingleHtmlNode(WordTaraPage pageNode, WordTaraHtml htmlNode, string rootUrl)
        {
            var isPNode = htmlNode is WordTaraParagraph;
            var foundInject = false;

            for (var i = 0; i < htmlNode.Lines.Count; i++)
            {
                var line = htmlNode.Lines[i];

                // When the bookmark step reports true, only general rendering is applied.
                // Otherwise text, general content and non-editable rendering run in that order on
                // the same line.
                var skipParagraphSubCheck = WordDocumentRenderHelper.RenderBookmark(ref line);
                if (skipParagraphSubCheck)
                {
                    WordDocumentRenderHelper.RenderGeneralContent(ref line, rootUrl);
                }
                else
                {
                    WordDocumentRenderHelper.RenderTaraText(ref line);
                    WordDocumentRenderHelper.RenderGeneralContent(ref line, rootUrl);
                    WordDocumentRenderHelper.RenderTaraNonEditable(isPNode, ref line);
                }

                // The rendered line is written back before the table width and native-change
                // checks, so both read the rendered text.
                htmlNode.Lines[i] = line;

                GetMaxTableWidth(pageNode, line);

                // For paragraphs the check stops after the first match, so the flag is set at most
                // once per node.
                if (isPNode && !foundInject)
                {
                    if (DetectNativeChangesOrComments(line))
                    {
                        foundInject = true;
                        var paragraphNode = htmlNode as WordTaraParagraph;
                        paragraphNode.HasNativeChangesOrComments = true;
                    }
                }
            }
        }

        internal static void GetMaxTableWidth(WordTaraPage pageNode, string line)
        {
            if (pageNode == null)
            {
                return;
            }

            // Cheap substring test before running the regex on every line.
            if (!line.Contains("<table"))
            {
                return;
            }

            var match = TableWidthRegex.Match(line);
            if (!match.Success)
            {
                return;
            }

            var width = match.Groups["width"].Value;
            if (float.TryParse(width, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var w))
            {
                // Keeps the largest width seen; e.g. tables of 400 and 450.5 leave MaxTableWidth
                // at 450.5 unless it was already larger.
                if (w > pageNode.MaxTableWidth)
                {
                    pageNode.MaxTableWidth = w;
                }
            }
        }

        public static void ProcessPageField(this IWordDocumentStructure docStruct)
        {
            // Same page grouping as ProcessAndCleanupAllHtmlNodes, but only page descendants are
            // rendered; root and body children are not touched here.
            var partitionPages = docStruct.PageNodes.Partition(50);

            Parallel.ForEach(partitionPages, partition =>
            {
                foreach (var page in partition)
                {
                    foreach (var htmlNode in page.Descendants().OfType<WordTaraHtml>())
                    {
                        ProcessPageFieldAsHashWithTooltip(htmlNode);
                    }
                }
            });
        }

        private static void ProcessPageFieldAsHashWithTooltip(WordTaraHtml htmlNode)
        {
            var isPNode = htmlNode is WordTaraParagraph;

            for (var i = 0; i < htmlNode.Lines.Count; i++)
            {
                var line = htmlNode.Lines[i];

                line = WordDocumentRenderHelper.RenderPageFieldAsHashWithTooltip(isPNode, line);

                htmlNode.Lines[i] = line;
            }
        }

        private static bool DetectNativeChangesOrComments(string line)
        {
            if (string.IsNullOrWhiteSpace(line))
            {
                return false;
            }

            return NativeTrackChangesOrCommentsRegex.IsMatch(line);
        }

        public static HyperlinkHtmlDTO[] GenerateHyperlinks(this IWordDocumentStructure docStruct)
        {
            // Shared collector filled by ExtractHyperlinks across all body nodes; its values
            // become the result array.
            var documentHyperlink = new Dictionary<string, HyperlinkHtmlDTO>();
            foreach (var htmlNode in docStruct.BodyHtmlNodes)
            {
                var paragraphNode = htmlNode as WordTaraParagraph;
                var paragraphId = paragraphNode?.ParagraphId;

                foreach (var line in htmlNode.Lines)
                {
                    // The next sibling's paragraph id is passed with each line, or an empty string
                    // when the sibling is not a paragraph. Non-paragraph nodes pass a null
                    // paragraphId.
                    var nextParagraphNode = htmlNode.NextNode as WordTaraParagraph;
                    var nextParagraphId = nextParagraphNode?.ParagraphId ?? string.Empty;

                    WordDocumentRenderHelper.ExtractHyperlinks(documentHyperlink, paragraphId, nextParagraphId, line);
                }
            }

            return documentHyperlink.Values.ToArray();
        }
    }
}
