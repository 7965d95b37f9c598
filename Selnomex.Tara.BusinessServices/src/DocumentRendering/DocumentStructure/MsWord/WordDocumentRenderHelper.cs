/*
 * Static helpers turn lines of Word-derived HTML into review-page markup. The line helpers strip
 * tara:text wrappers, normalize content, add anchors for bookmark images, turn taraNonEditable
 * elements into span or div tags, and replace page-number fields with '#' placeholders that link
 * to a fixed anchor. Most line helpers change the line through a ref parameter, while
 * RenderPageFieldAsHashWithTooltip returns the new line. Hyperlinks found in paragraph content are
 * classified and collected into a dictionary keyed by a unique id. The rest of the class is format
 * strings and thin wrappers that emit the opening and closing div tags for pages, sections,
 * headers, bodies, footers, comment panels and paragraphs.
 */
using Selnomex.Tara.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord {
    public static class WordDocumentRenderHelper {
        /// <summary>
        /// Each match's value is read from the "attrValue" group.
        /// </summary>
        private static readonly Regex BookmarkIdRegex = HtmlUtils.GenerateMatchAttributeRegex("id");
        private static readonly Regex BookmarkNameRegex = HtmlUtils.GenerateMatchAttributeRegex("name");

        private const int SimplePageFieldFlag = 65536;
        private static readonly string SimplePageFieldFlagVal = SimplePageFieldFlag.ToString();
        /// <summary>
        /// This is the literal text type="65536", found by a plain substring test on the raw line
        /// before any parsing. Because it is a substring test, it also matches inside
        /// data-type="65536".
        /// </summary>
        private static readonly string TypeSimplePageField = $"type=\"{SimplePageFieldFlagVal}\"";

        private const int ComplexPageFieldFlag = 131072;
        private static readonly string ComplexPageFieldFlagVal = ComplexPageFieldFlag.ToString();
        private static readonly string TypeComplexPageField = $"type=\"{ComplexPageFieldFlagVal}\"";

        /// <summary>
        /// Each character of a page field's text becomes one of these, so a two-digit page number
        /// turns into "##".
        /// </summary>
        private const char PageNumberReplacement = '#';

        private const string CssMceNonEditableAndPageField = "mceNonEditable prPageField";
        private const string CssMceNonEditable = "mceNonEditable";
        private static readonly string ClassCssMceNonEditable = $"class=\"{CssMceNonEditable}\"";

        /// <summary>
        /// The lookbehind limits matches to whitespace plus "type=" inside a taraNonEditable start
        /// tag, so only that attribute is renamed to data-type. IsSpanWithPageField later looks for
        /// data-type.
        /// </summary>
        private static readonly Regex NonEditableTypeRegex = HtmlUtils.GenerateRegex(@"(?<=<taraNonEditable[^>]+)(\s+type=)", true, false, true);

        /// <summary>
        /// Each match exposes the start tag's attributes in the "attrs" group.
        /// </summary>
        private static readonly Regex HyperlinkRegex = HtmlUtils.GenerateMatchElementWithoutEndTagRegex("a");
        private static readonly Regex HyperlinkIdRegex = HtmlUtils.GenerateMatchAttributeRegex("id");
        private static readonly Regex HyperlinkNameRegex = HtmlUtils.GenerateMatchAttributeRegex("name");
        private static readonly Regex HyperlinkHrefRegex = HtmlUtils.GenerateMatchAttributeRegex("href");
        /// <summary>
        /// This matches from the first '#' to the end, so "doc.htm#_Toc12" yields "#_Toc12", and a
        /// URL without '#' yields an empty string.
        /// </summary>
        private static readonly Regex HyperlinkHashRegex = HtmlUtils.GenerateRegex(@"\#.*", true, true, true);

        public static void RenderTaraText(ref string line) {
            // Null or whitespace lines are left unchanged. Otherwise the opening, closing and
            // self-closing tara:text tags are removed and their inner text is kept.
            if (string.IsNullOrWhiteSpace(line)) {
                return;
            }

            line = line.Replace("<tara:text>", string.Empty).Replace("</tara:text>", string.Empty).Replace("<tara:text />", string.Empty);
        }

        public static void RenderGeneralContent(ref string line, string rootUrl) {
            if (string.IsNullOrWhiteSpace(line)) {
                return;
            }

            // The three HtmlUtils steps run in this order on non-blank lines, each one taking the
            // previous result.
            line = HtmlUtils.FixSelfClosingSpan(line);
            line = HtmlUtils.RemoveBRImages(line);
            line = HtmlUtils.StandardizeRelativePaths(line, rootUrl);
        }

        public static bool RenderBookmark(ref string line) {
            // Only lines that start with an img tag and mention bookmark.gif are considered.
            if (!string.IsNullOrWhiteSpace(line) && line.StartsWith("<img") && line.Contains("bookmark.gif")) {
                Match idMatch = BookmarkIdRegex.Match(line);
                string bookmarkDataId = idMatch.Success ? idMatch.Groups["attrValue"].Value : null;

                Match nameMatch = BookmarkNameRegex.Match(line);
                string bookmarkDataName = nameMatch.Success ? nameMatch.Groups["attrValue"].Value : null;

                // If both attributes are missing, both values are null and nothing changes. If
                // only name exists, the anchor gets that name as its id. If only id exists, the
                // anchor gets an empty id.
                if (bookmarkDataId != bookmarkDataName) {
                    // The empty anchor is placed before the image, and true tells the caller that
                    // the line changed.
                    line = $"<a href=\"#\" id=\"{bookmarkDataName}\"></a>{line}";
                    return true;
                }
            }
            return false;
        }

        public static void RenderTaraNonEditable(bool inPara, ref string line) {
            if (string.IsNullOrWhiteSpace(line)) {
                return;
            }

            // The type attribute is renamed before the tag names change, because the regex only
            // matches inside taraNonEditable tags. For example, <taraNonEditable type="x"> becomes
            // <span data-type="x"> inside a paragraph.
            if (line.Contains("<taraNonEditable ")) {
                line = NonEditableTypeRegex.Replace(line, " data-type=");
            }

            if (inPara) {
                // The closing pattern leaves out '>', so the rest of the original closing tag is
                // kept as it was.
                line = line.Replace("<taraNonEditable ", "<span ").Replace("</taraNonEditable", "</span");
            } else {
                line = line.Replace("<taraNonEditable ", "<div ").Replace("</taraNonEditable", "</div");
            }            
        }

        public static string RenderPageFieldAsHashWithTooltip(bool inPara, string line) {
            // The cheap substring tests pass only lines that contain a page-field type value and
            // the exact mceNonEditable class attribute; every other line is returned unchanged.
            if (!string.IsNullOrWhiteSpace(line) && (line.Contains(TypeSimplePageField) || line.Contains(TypeComplexPageField)) && line.Contains(ClassCssMceNonEditable)) {
                if (!inPara) {
                    // Outside a paragraph, every occurrence of the class text in the line gains
                    // prPageField.
                    line = line.Replace(CssMceNonEditable, CssMceNonEditableAndPageField);
                }

                // The opening and closing tags are balanced first so that the fragment can be
                // parsed as XML. The dummy wrapper gives the fragment a single root.
                FixMalformedPageField(ref line);

                XElement containerElement = HtmlUtils.ParseHtml($"<dummy>{line}</dummy>");
                IEnumerable<XElement> pageFieldSpans = containerElement.Descendants("span").Where(IsSpanWithPageField);

                foreach (XElement pageFieldSpan in pageFieldSpans) {
                    pageFieldSpan.SetAttributeValue("class", CssMceNonEditableAndPageField);

                    // The original text is swapped for an equal-length run of '#', placed inside a
                    // link; for example, span text "12" becomes <a
                    // href="#TaraPageNumberPlaceHolder">##</a>.
                    string pageNumberPlaceholder = "".PadLeft(pageFieldSpan.Value.Length, PageNumberReplacement);
                    pageFieldSpan.Value = "";

                    XElement pageNumberLink = new XElement("a") { Value = pageNumberPlaceholder };
                    pageNumberLink.SetAttributeValue("href", "#TaraPageNumberPlaceHolder");

                    pageFieldSpan.Add(pageNumberLink);
                }

                // Only the children of the dummy root are serialized, without added indentation,
                // so the wrapper does not appear in the result.
                line = string.Concat(containerElement.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));
            }

            return line;
        }       

        //If the page field has trailing tracked change insertion tag that is not closed, insert one right after the opening tag.
        public static void FixMalformedPageField(ref string line) {
            // This applies only when the line has no closing ins tag at all, and then every
            // "<ins>" in the line is replaced.
            if (line.Contains("<ins>") && !line.Contains("</ins>")) {
                line = line.Replace("<ins>", "<ins></ins>");
            }

            // Occurrences are counted as the number of split pieces minus one. "<span" also counts
            // self-closing spans, which have no matching "</span>".
            int spanCount = line.Split(new string[] { "<span" }, StringSplitOptions.None).Length - 1;
            int endSpanCount = line.Split(new string[] { "</span>" }, StringSplitOptions.None).Length - 1;
            // For example, "<span a><span b>x</span>" gives 2 opening and 1 closing tags, so one
            // "</span>" is appended. Extra closing tags are balanced by prepending "<span>"
            // instead.
            if (spanCount > endSpanCount) {
                int difference = spanCount - endSpanCount;
                for (int counter = difference; counter > 0; counter--) {
                    line = line + @"</span>";
                }
            } else if (endSpanCount > spanCount) {
                int difference = endSpanCount - spanCount;
                for (int counter = difference; counter > 0; counter--) {
                    line = @"<span>" + line;
                }
            }
        }

        private static bool IsSpanWithPageField(XElement spanElement) {
            XAttribute typeAttribute = spanElement.Attribute("data-type");
            XAttribute styleAttribute = spanElement.Attribute("class");

            // The class attribute must equal mceNonEditable exactly, so a span that carries any
            // other class as well does not match.
            return typeAttribute != null && styleAttribute != null && 
                (typeAttribute.Value == SimplePageFieldFlagVal || typeAttribute.Value == ComplexPageFieldFlagVal) && 
                styleAttribute.Value == CssMceNonEditable;
        }

        public static void ExtractHyperlinks(Dictionary<string, HyperlinkHtmlDTO> hyperlinkDTOs, string paragraphId, string nextParagraphId, string content) {
            foreach (HyperlinkHtmlDTO hyperlinkDTO in GetHyperlinkSourceInParagraphContents(paragraphId, nextParagraphId, content)) {
                // Only the first DTO for each UniqueId is kept, whether the repeat comes from
                // earlier calls or from the same content.
                if (!hyperlinkDTOs.ContainsKey(hyperlinkDTO.UniqueId)) {
                    hyperlinkDTOs.Add(hyperlinkDTO.UniqueId, hyperlinkDTO);
                }
            }
        }

        private static IEnumerable<HyperlinkHtmlDTO> GetHyperlinkSourceInParagraphContents(string paragraphId, string nextParagraphId, string content) {            
            // Links with blank attributes are skipped. When there is no href, Groups returns empty
            // values, so the url is empty and the link falls to the later branches.
            foreach (Match hyperlinkMatch in HyperlinkRegex.Matches(content)) {
                string attrs = hyperlinkMatch.Groups["attrs"].Value;

                if (!string.IsNullOrWhiteSpace(attrs)) {
                    string fullUrl = HyperlinkHrefRegex.Match(attrs).Groups["attrValue"].Value;
                    string url = HyperlinkHashRegex.Match(fullUrl).Value;

                    // The branches are checked in order and the first match wins. The bookmark
                    // test looks at the whole paragraph content rather than the link, so any
                    // remaining link in a paragraph that contains bookmark.gif is classed as a
                    // Bookmark.
                    if (url.Contains("#_Toc")) {
                        yield return CreateHyperlinkDTO(attrs, HyperlinkHtmlDTO.HyperlinkTypes.TOC, url, paragraphId, nextParagraphId);
                    } else if (url.Contains("#_mso")) {
                        yield return CreateHyperlinkDTO(attrs, HyperlinkHtmlDTO.HyperlinkTypes.WordNative, url, paragraphId, nextParagraphId);
                    } else if (url.Contains("#_ftn")) {
                        yield return CreateHyperlinkDTO(attrs, HyperlinkHtmlDTO.HyperlinkTypes.FootNote, url, paragraphId, nextParagraphId);
                    } else if (url.Contains("#_edn")) {
                        yield return CreateHyperlinkDTO(attrs, HyperlinkHtmlDTO.HyperlinkTypes.EndNote, url, paragraphId, nextParagraphId);
                    } else if (content.Contains("bookmark.gif")) {
                        yield return CreateHyperlinkDTO(attrs, HyperlinkHtmlDTO.HyperlinkTypes.Bookmark, url, paragraphId, nextParagraphId);
                    } else {
                        yield return CreateHyperlinkDTO(attrs, HyperlinkHtmlDTO.HyperlinkTypes.Others, url, paragraphId, nextParagraphId);
                    }
                }
            }
        }

        public static HyperlinkHtmlDTO CreateHyperlinkDTO(string attrs, HyperlinkHtmlDTO.HyperlinkTypes type, string url, string paragraphId, string nextParagraphId) {
            HyperlinkHtmlDTO ret = new HyperlinkHtmlDTO();
            ret.UniqueId = GetHyperlinkUniqueId(attrs, type, url);
            ret.HyperlinkType = type;
            ret.HyperlinkUrl = url;
            // The next paragraph's id is used only when paragraphId is null; an empty string is
            // kept as it is.
            ret.ParagraphId = paragraphId ?? nextParagraphId;

            return ret;
        }

        private static string GetHyperlinkUniqueId(string attrs, HyperlinkHtmlDTO.HyperlinkTypes type, string url) {
            string uniqueId;

            // TOC links use the id attribute. Others and Bookmark links try id and then name.
            // WordNative, FootNote and EndNote links use name.
            if (type == HyperlinkHtmlDTO.HyperlinkTypes.TOC) {
                uniqueId = HyperlinkIdRegex.Match(attrs).Groups["attrValue"].Value;
            } else if (type == HyperlinkHtmlDTO.HyperlinkTypes.Others || type == HyperlinkHtmlDTO.HyperlinkTypes.Bookmark) {
                uniqueId = HyperlinkIdRegex.Match(attrs).Groups["attrValue"].Value;
                if (string.IsNullOrWhiteSpace(uniqueId)) {
                    uniqueId = HyperlinkNameRegex.Match(attrs).Groups["attrValue"].Value;
                }
            } else {
                uniqueId = HyperlinkNameRegex.Match(attrs).Groups["attrValue"].Value;
            }

            if (string.IsNullOrWhiteSpace(uniqueId)) {
                // Without an id, the key is built from the URL, so "#_Toc5" becomes
                // "targeting_#_Toc5", and links to the same target share one entry.
                return $"targeting_{url}";
            } else {
                return uniqueId;
            }
        }

        #region Page render

        /// <summary>
        /// Every end-tag method returns this same closing tag, so start and end calls must be
        /// paired by the caller.
        /// </summary>
        public const string CloseDiv = "</div>";

        public const string HorizontalSeparator = "<hr align=\"left\" size=\"1\" width=\"33%\"></hr>";

        public const string IncludeScriptTagFormat = "<script type=\"text/javascript\" src=\"{0}\"></script>";

        public const string InlineScriptTagFormat = "<script type=\"text/javascript\">{0}</script>";

        public const string IncludeCSSTagFormat = "<link rel=\"stylesheet\" href=\"{0}\" media=\"screen\" type=\"text/css\">";

        public const string TaraPageContainerDivFormat = "<div id=\"tarapageContainer_{0}\" class=\"tarapageSubContainer myflexbox\">";

        /// <summary>
        /// {0} is the section id and {1} is the page id; the tarapage_ element id is therefore
        /// built from the section id.
        /// </summary>
        public const string TaraPageDivFormat = "<div id=\"tarapage_{0}\" class=\"taraPage\" data-sectionid=\"{0}\" data-pageid=\"{1}\">";

        public const string GeneralCommentDivFormat = "<div id = \"divGeneralComment\" data-paragraphid=\"-1\">";

        public const string TaraPageSectionContainerDivFormat = "<div id=\"sectionContainer_{0}\" class=\"taraPageSectionContainer\" data-sectionid=\"{0}\" data-pageid=\"{1}\">";

        /// <summary>
        /// {2} is inserted raw into the tag, for example the result of GenerateWidthStyle, and an
        /// empty string leaves no attribute.
        /// </summary>
        public const string TaraPageHeaderDivFormat = "<div class=\"sectionHeader TaraPageSection-{0}\" data-sectionid=\"{0}\" data-pageid=\"{1}\" {2}>"; 

        public const string TaraPageBodyDivFormat = "<div id=\"section_{0}\" class=\"sectionBody TaraPageSection-{0}\" data-sectionid=\"{0}\" data-pageid=\"{1}\" {2} mode=\"Review\">";

        public const string TaraPageFooterDivFormat = "<div class=\"sectionFooter TaraPageSection-{0}\" data-sectionid=\"{0}\" data-pageid=\"{1}\" {2}>";

        public const string TaraPageNonSelectableDivFormat = "<div class=\"noneSelectable\" style=\"height:1px\">&nbsp;</div>";

        public const string TaraPageBreakDivFormat = "<div class=\"TaraPageSectionBreak\"></div>";

        public static string RenderIncludeScript(string scriptPath) {
            return string.Format(IncludeScriptTagFormat, scriptPath);
        }

        public static string RenderInlineScript(string scripts) {
            return string.Format(InlineScriptTagFormat, scripts);
        }

        public static string RenderIncludeCSS(string cssPath) {
            return string.Format(IncludeCSSTagFormat, cssPath);
        }

        public static string RenderTaraPageContainerStartTag(string pageId, string sectionId) {
            return string.Format(TaraPageContainerDivFormat, pageId);
        }

        public static string RenderTaraPageContainerEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderTaraPageStartTag(string pageId, string sectionId) {
            return string.Format(TaraPageDivFormat, sectionId, pageId);
        }

        public static string RenderTaraPageEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderGeneralDivStartTag(string pageId, string sectionId) {
            return GeneralCommentDivFormat;
        }

        public static string RenderGeneralDivEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderTaraPageSectionContainerStartTag(string pageId, string sectionId) {
            return string.Format(TaraPageSectionContainerDivFormat, sectionId, pageId);
        }

        public static string RenderTaraPageSectionContainerEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderTaraPageHeaderStartTag(string pageId, string sectionId, string style) {
            return string.Format(TaraPageHeaderDivFormat, sectionId, pageId, style);
        }

        public static string RenderTaraPageHeaderEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderTaraPageBodyStartTag(string pageId, string sectionId, string style) {
            return string.Format(TaraPageBodyDivFormat, sectionId, pageId, style);
        }

        public static string RenderTaraPageBodyEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderTaraPageFooterStartTag(string pageId, string sectionId, string style) {
            return string.Format(TaraPageFooterDivFormat, sectionId, pageId, style);
        }

        public static string RenderTaraPageFooterEndTag(string pageId, string sectionId) {
            return CloseDiv;
        }

        public static string RenderTaraPageNonSelectableTag(string pageId, string sectionId) {
            return TaraPageNonSelectableDivFormat;
        }

        public static string RenderTaraPageBreakTag(string pageId, string sectionId) {
            return TaraPageBreakDivFormat;
        }

        public static string GenerateWidthStyle(WordDocumentStructure docStruct, Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure.WordTaraPage pageNode) {
            string parentSectionId = pageNode.ParentSectionId;
            // A style is produced only when the page has a parent section whose width is indexed;
            // otherwise the result is empty.
            if (!string.IsNullOrWhiteSpace(parentSectionId) && docStruct.IndexedSectionWidths.ContainsKey(parentSectionId)) {
                float tableWidthFloat = docStruct.IndexedSectionWidths[parentSectionId];

                //Table width is larger than section width.
                float finalWidth = pageNode.MaxTableWidth > tableWidthFloat ? pageNode.MaxTableWidth : tableWidthFloat;
                return $"style=\"width:{finalWidth}pt;\"";
            }            
            return string.Empty;
        }

        #endregion

        #region Comment render

        /// <summary>
        /// The panel id is built from the page id.
        /// </summary>
        public const string CommentPanelDivFormat = "<div id=\"commentPanel_{0}\" class=\"commentPanel\" mode=\"Review\"></div>";

        public const string CommentPanelSegmentDivFormat = "<div id=\"commentSegment_{0}\" class=\"commentSegment\"></div>";

        public static string RenderCommentPanel(string pageId, string sectionId) {
            return string.Format(CommentPanelDivFormat, pageId);
        }

        #endregion

        #region Paragraph render

        public const string LoadedParaDivFormat = "<div id=\"para_{0}\" tabindex=\"0\" data-paragraphid=\"{0}\" data-sectionid=\"{1}\" data-pageid=\"{2}\" class=\"Para {3}\">";

        public const string UnrenderedParaDivFormat = "<div id=\"para_{0}\" tabindex=\"0\" data-paragraphid=\"{0}\" data-sectionid=\"{1}\" data-pageid=\"{2}\" class=\"Para UnrenderedPara {3}\">";

        public const string UnloadedParaDivFormat = "<div id=\"para_{0}\" tabindex=\"0\" data-paragraphid=\"{0}\" data-sectionid=\"{1}\" data-pageid=\"{2}\"  class=\"Para UnloadedPara {3}\"></div>";

        public static IEnumerable<string> RenderLoadedParagraph(TaraNodes.MsWord.DocumentStructure.WordTaraParagraph paraNode, bool includeParaContent, string contentsToReplace, string cssClasses) {
            // When content is excluded, the UnrenderedPara div is emitted instead, with no content
            // line.
            if (includeParaContent) {
                yield return string.Format(LoadedParaDivFormat, paraNode.ParagraphId, paraNode.ParentSectionId, paraNode.ParentPageId, cssClasses);
            } else {
                yield return string.Format(UnrenderedParaDivFormat, paraNode.ParagraphId, paraNode.ParentSectionId, paraNode.ParentPageId, cssClasses);
            }

            if (includeParaContent) {
                // The paragraph's rendering lines, given contentsToReplace, are joined into one
                // string and then whitespace-normalized.
                yield return HtmlUtils.NormalizeWhiteSpace(string.Join(string.Empty, paraNode.GetLinesForRendering(contentsToReplace)));
            }
            // The closing tag is always yielded, so the caller gets either two or three strings.
            yield return CloseDiv;
        }

        public static string RenderUnloadedParagraph(TaraNodes.MsWord.DocumentStructure.WordTaraParagraph paraNode, string cssClasses) {
            // An unloaded paragraph is a single string that is already closed, with no content.
            return string.Format(UnloadedParaDivFormat, paraNode.ParagraphId, paraNode.ParentSectionId, paraNode.ParentPageId, cssClasses);
        }

        #endregion
    }
}
