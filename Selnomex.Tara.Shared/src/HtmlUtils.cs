/*
 * Cleans, converts and reconciles the XHTML fragments that hold paragraph text. String helpers
 * turn stored text into markup, swap named entities for numbered ones and handle no-break spaces.
 * XML helpers flatten nested paragraphs, restore bookmark images and locked spans that an edit
 * removed or altered, and copy right-to-left settings back. Most XML work goes through ParseHtml
 * on input wrapped in a dummy root, and ends with FixDefaultValueBug and RemoveExtraBRElement
 * before the root's children are serialized back. InjectRunningId tags elements with dotted
 * data-runningid paths that FixNonEditableContent compares to place restored spans,
 * ExtractTrackChangeOffsets builds the spans that ApplyOffsets uses to move a comment range, and
 * the paragraph-id helpers compare dotted ids segment by segment with zero padding.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Resolvers;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.Shared.WordBreak;

namespace Selnomex.Tara.Shared
{
    /// <summary>
    /// Every member is static and nothing is kept between calls; the static fields are regexes and
    /// constants built once.
    /// </summary>
    public class HtmlUtils
    {
        /// <summary>
        /// One bookmark image found by GenerateBookmarkList. ID and Name come from its id and name
        /// attributes, and Name is filled for start images only. OriginalHtml is the whole matched
        /// img markup, which FixBookmarks parses back in when it restores or replaces an image.
        /// </summary>
        class Bookmark
        {
            public string ID { get; set; }
            public string Name { get; set; }
            public string OriginalHtml { get; set; }
        }

        /// <summary>
        /// Kind of a track-change span produced by ExtractTrackChangeOffsets; Joined marks a
        /// deletion folded together with a following non-empty insertion at the same start.
        /// </summary>
        public enum OffsetTypes
        {
            Delete = 1,
            Insert = 2,
            Joined = 3
        }

        /// <summary>
        /// A start and length pair. ConvertToActualStartEnd fills it with positions in raw HTML,
        /// while ApplyOffsets and SafeCreateTagOffsets return positions in text without tags.
        /// </summary>
        public class TagOffset
        {
            public int Start;
            public int Length;
        }

        public class TagOffsetWithType : TagOffset
        {
            public OffsetTypes Type;
            /// <summary>
            /// Net change in text length: minus Length for a delete, plus Length for an insert, and
            /// their sum for a joined pair, e.g. deleting 3 characters and inserting 5 at the same
            /// point gives 2.
            /// </summary>
            public int Diff;
        }

        /// <summary>
        /// Orders changes by Start alone. It returns 0 only when all four fields are equal and 1
        /// whenever x does not start before y, so two entries with the same Start but different
        /// other fields each report themselves as greater than the other.
        /// </summary>
        public class TagOffsetWithTypeComparer : IComparer, IComparer<TagOffsetWithType>
        {
            public int Compare(object x, object y)
            {
                // The untyped overload converts both arguments with as, so objects of any other
                // type reach the typed overload as null.
                return Compare(x as TagOffsetWithType, y as TagOffsetWithType);
            }

            public int Compare(TagOffsetWithType x, TagOffsetWithType y)
            {
                if (x.Start < y.Start)
                {
                    return -1;
                }

                if (x.Start == y.Start && x.Length == y.Length && x.Type == y.Type && x.Diff == y.Diff)
                {
                    return 0;
                }

                return 1;
            }
        }

        /// <summary>
        /// Result of ExtractTrackChangeOffsets. AllChanges keeps the changes in the order the
        /// markup held them. The three properties are lazy Where filters over it, so they reflect
        /// any later edits to the list.
        /// </summary>
        public class TrackChangeTagOffsets
        {
            public List<TagOffsetWithType> AllChanges = new List<TagOffsetWithType>();

            public IEnumerable<TagOffsetWithType> JoinedChanges
            {
                get { return AllChanges.Where(c => c.Type == OffsetTypes.Joined); }
            }

            public IEnumerable<TagOffsetWithType> Inserts
            {
                get { return AllChanges.Where(c => c.Type == OffsetTypes.Insert); }
            }

            public IEnumerable<TagOffsetWithType> Deletes
            {
                get { return AllChanges.Where(c => c.Type == OffsetTypes.Delete); }
            }
        }

        private const string elementBR = "<br />";
        /// <summary>
        /// Marks a break inserted by this class; RemoveExtraBRElement strips every copy unless the
        /// whole string is emptyParagraphTextReplacement.
        /// </summary>
        private const string elementBRWithTaraStyleAttribute = "<br style=\"tara\" />";
        private const string elementTab = "<tab />";
        /// <summary>
        /// Paragraph used for empty text by FixParagraphsStructure and FixNonEditableContent;
        /// RemoveExtraBRElement keeps its br only when it is the entire string.
        /// </summary>
        private const string emptyParagraphTextReplacement = "<div><br style=\"tara\" /></div>";
        /// <summary>
        /// Used by TinyMCENbspConversion, after HTML decoding, when the caller passes no
        /// replacement entity.
        /// </summary>
        private const string defaultNBSPReplacementEntity = "&#9702;";
        private const string nbspEntityNamed = "&nbsp;";
        private const string nbspEntityNumbered = "&#160;";
        /// <summary>
        /// Three numbered no-break spaces that RemoveTabFromAlt writes in place of each &lt;tab
        /// /&gt; inside an img alt value.
        /// </summary>
        private const string nbspEntityNumberedAsTab = "&#160;&#160;&#160;";
        public const string NbspInUnicode = "\u00A0";
        /// <summary>
        /// Holds a dotted path such as "2.1.3": the element's 1-based position among its sibling
        /// elements, prefixed by its parent's path, as assigned by InjectChildElementRunningId.
        /// </summary>
        private const string AttributeDataRunningId = "data-runningid";
        private const string CssMceNonEditable = "mceNonEditable";
        private const string CssPrNonDeletable = "prNonDeletable";
        private const string PrBulletPointSpanTag = "span";
        private const string PrBulletPointTaraBulletTag = "TaraBullet";
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// FixBookmarks checks that src ends with these paths, while GenerateBookmarkList checks
        /// that it contains "/bookmark.gif" or "/bookmarkc.gif"; the extra c means neither file
        /// name is a substring of the other.
        /// </summary>
        private const string BookmarkStartSrc = "/Images/bookmark.gif";
        private const string BookmarkEndSrc = "/Images/bookmarkc.gif";

        /// <summary>
        /// The single U+00A0 character, produced by decoding &amp;#160;, so it compares equal to
        /// NbspInUnicode.
        /// </summary>
        private static readonly string UNENCODED_NBSP = HttpUtility.HtmlDecode(nbspEntityNumbered);
        /// <summary>
        /// Element names that RemoveExcludedElements strips, compared without regard to case; an
        /// element with one of these as a descendant or ancestor is stripped too.
        /// </summary>
        private static readonly List<string> ExcludeHtmlElement = new List<string>
        {
            "taraBullet",
            "taraMceNoEditable",
            "a",
            "img"
        };
        /// <summary>
        /// Whole class attribute values that make RemoveExcludedElements strip an element, compared
        /// without regard to case.
        /// </summary>
        private static readonly List<string> ExcludeHtmlClass = new List<string> {
            CssMceNonEditable,
            "FooterReference-H",
            "EndnoteReference-H",
            "Hyperlink-H"
        };
        /// <summary>
        /// Three-digit and two-digit numbered entities. The scanners test them against the 6 or 5
        /// characters that start at an '&amp;': "&amp;#160;" is 6 characters and "&amp;#39;" is 5.
        /// </summary>
        private static Regex HtmlNumberedEntityRegex = new Regex("&#[0-9]{3};");
        private static Regex HtmlSpecialCharacterRegex = new Regex("&#[0-9]{2};");
        /// <summary>
        /// Finds a text run after '&gt;' that holds a literal '&lt;' before the next tag, e.g.
        /// "a&lt;c" in "&lt;b&gt;a&lt;c&lt;/b&gt;", so that EncodeInnerHtml can escape that '&lt;'.
        /// </summary>
        private static readonly Regex InnerHtmlRegex = GenerateRegex(@"(?<=>)[^<]*(?<lt><)[^>]*(?=<)");
        /// <summary>
        /// An anchor tag that ends in "/&gt;"; RearrangeTOCHyperLink uses it to tell a self-closing
        /// anchor token from an opening one.
        /// </summary>
        private static Regex AnchorElementRegex = new Regex(@"<a[^>]*(/>)");
        private static Regex AnchorElementEndTagRegex = new Regex(@"\s*\/>");
        /// <summary>
        /// A closing div or p followed, whitespace aside, by the next opening one.
        /// FixNestedParagraph replaces each such seam with a br, so sibling paragraphs become one
        /// paragraph with line breaks.
        /// </summary>
        private static Regex MergeDivAndParaRegex = new Regex(@"(<\/div>\s*<div[^>]*>)|(<\/p>\s*<p[^>]*>)");
        private static Regex SelfClosingDivRegex = new Regex(@"<div[^>]*\/>");
        private static Regex SelfClosingParaRegex = new Regex(@"<p[^>]*\/>");
        /// <summary>
        /// Checks only that the text starts with a div or p tag and ends with a closing div or p
        /// tag; Singleline lets the middle span newlines, so
        /// "&lt;div&gt;a&lt;/div&gt;&lt;div&gt;b&lt;/div&gt;" counts as rooted.
        /// </summary>
        private static Regex RootDivRegex = new Regex(@"\A<(div|p).*</(div|p)>\z", RegexOptions.Singleline);
        /// <summary>
        /// A div that holds nothing but one nbsp entity.
        /// </summary>
        private static Regex SpaceInDivRegex = new Regex(@"<div[^>]*>(&nbsp;|&#160;)</div>");
        /// <summary>
        /// A br followed by one whitespace character or a named nbsp; FixParagraphsStructure
        /// replaces both with the bare br.
        /// </summary>
        private static Regex SpaceAfterBRRegex = new Regex(@"<br\s*\/>(\s{1}|(&nbsp;))");

        /// <summary>
        /// Page and column break images, with any number of leading "/" or "../" steps before
        /// images/; GenerateRegex makes the match ignore case.
        /// </summary>
        private static Regex RemoveBRImagesRegex = GenerateRegex(@"<img[^>]*src=""(((\.\.)?/)*images/break_(page|column).gif)""[^>]*>");
        private static Regex ImageElementRegex = GenerateMatchElementWithoutEndTagRegex("img");
        private static Regex SrcAttributeRegex = GenerateMatchAttributeRegex("src");
        private static readonly Regex HyperlinkInCssRegex = GenerateMatchUrlInCss();
        /// <summary>
        /// The "../" directly before images/, in either case. RewriteImageUrl and
        /// RewriteImageUrlInCss replace only this prefix with the root URL, and RevertImageUrl uses
        /// it to skip sources that are already relative.
        /// </summary>
        private static Regex DetectRelativeImageUrl = GenerateRegex(@"\.\./(?=[i|I]mages/)");
        private static Regex DetectSelfClosingSpanRegex = GenerateRegex(@"<span[^>]*(/>)");
        /// <summary>
        /// A div whose content is only whitespace and spans that are self-closing or hold only
        /// whitespace. The pattern is not anchored, so one such div anywhere in the text is enough.
        /// </summary>
        private static Regex EmptySpanRegex = GenerateRegex(@"<div[^>]*>(\s|<span[^>]*(/>|>(\s)*</span>))+</div>");
        /// <summary>
        /// Whitespace-only content up to a closing span; PreserveXmlSpace uses it to confirm a
        /// match before marking it.
        /// </summary>
        private static Regex SpacesInSpanRegex = GenerateRegex(@">\s+<\/span>");
        /// <summary>
        /// Full img element, self-closing or with content, as built by GenerateMatchElementRegex;
        /// GenerateBookmarkList reads its attrs group.
        /// </summary>
        private static Regex _imgRegex = GenerateMatchElementRegex("img");
        private static Regex _srcRegex = GenerateMatchAttributeRegex("src");
        private static Regex _idRegex = GenerateMatchAttributeRegex("id");
        private static Regex _nameRegex = GenerateMatchAttributeRegex("name");
        /// <summary>
        /// The lookbehind keeps matches inside an open tag, and the match includes the leading
        /// whitespace, so removing it leaves the tag well formed. Dotted values match, e.g.
        /// data-runningid="1.2.3".
        /// </summary>
        private static readonly Regex AttributeDataRunningIdRegex = GenerateRegex(@"(?<=<[^>]+)(\sdata-runningid=""\w+[\.\w]*"")", rightToLeft: false);
        private static readonly Regex AnyTagRegex = GenerateRegex(@"</?[^>]+/?>");
        /// <summary>
        /// The text group is either the whole string when it holds no tags, or the text directly
        /// between an opening and a closing tag; ConvertToActualStartEnd walks these groups in
        /// order.
        /// </summary>
        private static readonly Regex ExtractContentRegex = GenerateRegex(@"(^(?<text>[^<>]+)$|<[^>]+>(?<text>[^<>]*?)</[^>]+>)", rightToLeft: false);
        /// <summary>
        /// Any tag whose name is not xdf:del or xdf:ins, so StripNonTrackChangeTags keeps only the
        /// track-change markup.
        /// </summary>
        private static readonly Regex NonTrackChangeTagRegex = GenerateRegex(@"</?(?:(?!(xdf:del|xdf:ins))[^\S>]*\b)[^>]*>");
        /// <summary>
        /// One xdf:del or xdf:ins element, with its text in the text group; a self-closing one
        /// yields an empty text group and so a zero-length change.
        /// </summary>
        private static readonly Regex TrackChangeTagRegex = GenerateRegex(@"(<(xdf:del)\s*/?>((?<text>.*?)</(xdf:del)>)?|<(xdf:ins)\s*/?>((?<text>.*?)</(xdf:ins)>)?)", rightToLeft: false);
        private static readonly Regex DetectRelativePathRegex = GenerateRegex(@"\s+src=""(\.\./)+");

        /// <summary>
        /// The two-character pairs come first in the alternation, so "\r\n" and "\n\r" each become
        /// one line break rather than two.
        /// </summary>
        private static Regex DetectNewLineCharacters = GenerateRegex(@"\r\n|\n\r|\n|\r");

        /// <summary>
        /// A single space at the very start or very end of the string; ReplaceWhiteSpace turns it
        /// into a no-break space.
        /// </summary>
        private static readonly Regex RegexNormalizeLeadingTrailingWhiteSpace = new Regex("(^[ ]{1}|[ ]{1}$)", RegexOptions.Compiled);
        /// <summary>
        /// Two consecutive spaces; ReplaceWhiteSpace runs it twice, with different replacements, to
        /// break up runs of any length.
        /// </summary>
        private static readonly Regex RegexNormalizeWhiteSpace = new Regex("[ ]{2}", RegexOptions.Compiled);
        /// <summary>
        /// A text-align declaration with its optional semicolon, e.g. "text-align: right;", which
        /// RestoreBidirectionalInfo copies.
        /// </summary>
        private static readonly Regex TextAlignmentRegex = GenerateRegex(@"text-align\s*:\s*[^ "";]+;?", rightToLeft: false);

        #region HTML format applying functions

        /// <summary>
        /// Only "\r\n" pairs become br; a lone "\n" or "\r" is kept, unlike ConvertToHtmlFormat,
        /// and a null value throws.
        /// </summary>
        public static string ConvertDbStringToHtmlDisplayString(string value)
        {
            value = value.Replace("\r\n", elementBR);

            return value;
        }

        /// <summary>
        /// Used for display a paragraph database string value to Html value.
        /// It escape/encode string and replace the newlines with &lt;br /&gt; to
        /// keep the edited paragraph format.
        /// This method also normalizes newline to \r\n.
        /// </summary>
        /// <param name="text">string to convert</param>
        /// <returns></returns>
        public static string ConvertToHtmlFormat(string text)
        {
            if (text != null)
            {
                // Newlines are normalized first so the Environment.NewLine replace below sees
                // every break. The br is inserted after encoding so it stays markup: "a<b\nc"
                // becomes "a&lt;b<br />c".
                text = NormalizeNewLineCharacters(text);
                text = HttpUtility.HtmlEncode(text);
                text = text.Replace(Environment.NewLine, elementBR);
            }
            return text;
        }

        /// <summary>
        /// Replace only the white space surround by paragraph element. Eg. <div>White Space</div> to <div><br /></div>.
        /// Must be called at last since other regex rules will be apply accordingly.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ReplaceParagraphTextWithWhiteSpace(string s)
        {
            if (s == null)
            {
                return null;
            }

            // ParseHtml throws on input that is not well-formed XHTML, and no exception is caught
            // here.
            XElement contents = ParseHtml(s);
            // A leading text node, such as whitespace before the first tag, is dropped.
            if (contents.FirstNode is XText)
            {
                contents.FirstNode.Remove();
            }

            // RemoveExcludedElements detaches excluded elements from contents itself. The span
            // query over what remains is lazy, so each Any, Count and FirstOrDefault below walks
            // the current tree again.
            IEnumerable<XElement> exitingPrBulletPoints = RemoveExcludedElements(contents.Descendants())
                .Where(x => x.Name.LocalName == PrBulletPointSpanTag);
            if (exitingPrBulletPoints.Any())
            {
                // Remove other exiting invalid pr bullet point contents.
                if (exitingPrBulletPoints.Count() > 1)
                {
                    // Keeps only the first span in document order; the others are removed from the
                    // tree.
                    exitingPrBulletPoints.Skip(1).Remove();
                }

                XElement exitingPrBulletPoint = exitingPrBulletPoints.FirstOrDefault();

                if (exitingPrBulletPoint != null)
                {
                    // Setting Value replaces all of the span's children with a single no-break
                    // space, so the bullet span keeps its place but loses its text.
                    exitingPrBulletPoint.Value = UNENCODED_NBSP;
                }
            }
            else
            {
                // When there is no span, the whole content becomes one span that holds a no-break
                // space, e.g. "<div>  </div>" ends as a div whose only child is that span.
                contents.Nodes().Remove();
                contents.Add(new XElement(PrBulletPointSpanTag, UNENCODED_NBSP));
            }
            return contents.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Removes everything from each "&lt;!" to the next "--&gt;", lazily and across lines, so
        /// two comments are removed separately. Any other "&lt;!", such as a DOCTYPE, also takes
        /// the text up to the next "--&gt;" with it.
        /// </summary>
        public static string RemoveComment(string s)
        {
            if (s == null)
            {
                return null;
            }

            s = Regex.Replace(s, @"(<!.*?\-->)", "", RegexOptions.Singleline);

            return s;
        }

        /// <summary>
        /// Remove empty anchor and span tags.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string RemoveEmptyHTMLTag(string s)
        {
            if (s == null)
            {
                return null;
            }

            // Only these exact spellings are removed: no attributes, and nothing between the tags
            // except the single spaces listed; case is ignored.
            string emptyNamedEntity = @"(<a />)|(<a/>)|(<a ></a>)|(<a></a>)|(<span />)|(<span/>)|(<span ></span>)|(<span></span>)";
            s = Regex.Replace(s, emptyNamedEntity, "", RegexOptions.Multiline | RegexOptions.IgnoreCase);

            return s;
        }
        
        /// <summary>
        /// Removes tags with a character scanner that splits input into whitespace, tags, entities
        /// and words. Only tags change the result. Each complete tag is removed with
        /// string.Replace, which deletes every copy of that exact tag text: "&lt;b&gt;a&lt;/b&gt;
        /// &lt;b&gt;c&lt;/b&gt;" becomes "a c". Entities and words only move the index forward.
        /// </summary>
        public static string RemoveHtmlFormating(string s)
        {
            string result = s;
            string original;
            int index = 0;
            int start;
            string pre = string.Empty;
            string post = string.Empty;
            string content = string.Empty;

            while (index < s.Length)
            {
                start = index;
                // Whitespace and control characters are skipped over.
                while (index < s.Length && (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                    index++;
                pre += s.Substring(start, index - start);
                if (index == s.Length)
                {
                    break;
                }

                // A tag runs from '<' to the next '>'.
                if (s[index] == '<')
                {
                    start = index;
                    while (s[index] != '>' && index < s.Length)
                    {
                        index++;
                        if (index == s.Length)
                            break;
                    }
                    // True only when a '>' was found before the end of s, so an unfinished
                    // fragment at the end, such as "<b", stays in the result.
                    if (!(s.Length - start < index - start + 1))
                    {
                        pre += s.Substring(start, index - start + 1);
                        original = s.Substring(start, index - start + 1);
                        result = result.Replace(original, "");
                    }
                    if (index == s.Length)
                        break;
                    index++;
                    if (index == s.Length)
                    {
                        break;
                    }
                }
                else if (s[index] == '&')
                {
                    start = index;
                    //named entity-like string. something like &amp; or &nbsp; <= added html named entity space
                    if (index + 6 < s.Length && s.Substring(start, 6) == nbspEntityNamed)
                    {
                        pre += nbspEntityNamed;
                        index += 6;
                    }
                    //numbered entity-like string. something like &39; or &160;
                    else if (index + 6 < s.Length && HtmlNumberedEntityRegex.IsMatch(s.Substring(start, 6)))
                    {
                        pre = string.Empty;
                        index += 6;
                    }
                    else if (index + 5 < s.Length && HtmlSpecialCharacterRegex.IsMatch(s.Substring(start, 5)))
                    {
                        pre = string.Empty;
                        index += 5;
                    }
                    else
                    {
                        // An unrecognised '&' is read as a word up to whitespace or '<'.
                        start = index;
                        while (index < s.Length && !char.IsControl(s[index]) &&
                               !char.IsWhiteSpace(s[index]) &&
                               s[index] != '<')
                            index++;

                        content = s.Substring(start, index - start);

                        start = index;
                        while (index < s.Length &&
                               (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                            index++;
                        post += s.Substring(start, index - start);

                        pre = string.Empty;
                        post = string.Empty;
                    }
                }
                else
                {
                    start = index;
                    while (index < s.Length && !char.IsControl(s[index]) &&
                           !char.IsWhiteSpace(s[index]) &&
                           s[index] != '<' && s[index] != '&')
                        index++;

                    content = s.Substring(start, index - start);

                    start = index;
                    while (index < s.Length &&
                           (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                        index++;
                    post = s.Substring(start, index - start);

                    pre = string.Empty;
                    post = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Blank input is returned unchanged; otherwise every stray '&lt;' inside text is escaped
        /// as &amp;lt;.
        /// </summary>
        public static string EncodeInnerHtml(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
                return html;

            return InnerHtmlRegex.Replace(html, new MatchEvaluator(ReplaceInnerHtml));
        }

        private static string ReplaceInnerHtml(Match match)
        {
            return match.Value.Replace("<", "&lt;");
        }

        public static string FindAndFixSelfClosingATag(string s)
        {
            // Finds self-closing anchors with at least one character after "<a ", ignoring case,
            // e.g. "<a name=\"x\" />", which FixSelfClosingATag turns into "<a name=\"x\" ></a>".
            return Regex.Replace(s, @"<a [^>]*\s*\/>", new MatchEvaluator(FixSelfClosingATag), RegexOptions.IgnoreCase);
        }

        private static string FixSelfClosingATag(Match m)
        {
            string match = m.ToString();

            // The search pattern ends in "/>", so this test passes for every match it supplies,
            // and the single "/>" is expanded.
            if (AnchorElementEndTagRegex.IsMatch(match))
            {
                return match.Replace("/>", "></a>");
            }

            return match;
        }

        /// <summary>
        /// Maps a CSS point size to a font size step from "1" to "8". Null gives "1", and input
        /// without "pt" is returned as it is. A value that does not parse as an integer, once the
        /// decimals are cut, makes int.Parse throw.
        /// </summary>
        public static string ConvertFontSize(string s)
        {
            if (s == null) return "1";
            if (s.Contains("pt"))
            {
                s = s.Replace("pt", "");
                int i;
                if (s.Contains(".") || s.Contains(","))
                {
                    // The decimal part after the first '.' or ',' is discarded, so "13.5pt"
                    // becomes 13 and then "3".
                    s = (s.Contains(".") ? s.Substring(0, s.IndexOf(".")) : s.Substring(0, s.IndexOf(",")));
                    i = int.Parse(s);
                }
                else
                    i = int.Parse(s);
                // Bands: 0-8 give 1, 9-11 give 2, 12-13 give 3, 14-17 give 4, 18-23 give 5, 24-35
                // give 6, 36-47 give 7, and 48 or more give 8; negative sizes fall to "1".
                if (i >= 0 && i <= 8) s = "1";
                else if (i >= 9 && i <= 11) s = "2";
                else if (i >= 12 && i <= 13) s = "3";
                else if (i >= 14 && i <= 17) s = "4";
                else if (i >= 18 && i <= 23) s = "5";
                else if (i >= 24 && i <= 35) s = "6";
                else if (i >= 36 && i <= 47) s = "7";
                else if (i >= 48) s = "8";
                else s = "1";
            }
            return s;
        }

        /// <summary>
        /// Returns the last part that contains prefix, cut to start at its first occurrence of
        /// prefix. When removePrefix is true the prefix is dropped as well. Returns "" when no part
        /// contains it. Given parts "color:red" and "font-size:10pt", prefix "font-size:" with
        /// removePrefix true gives "10pt".
        /// </summary>
        public static string ExtractHTMLPart(string whole, char[] separator, string prefix, bool removePrefix)
        {
            string[] htmlParts = Utils.SplitString(whole, separator);
            ArrayList candidateParts = new ArrayList();
            foreach (string htmlPart in htmlParts)
            {
                if (htmlPart.StartsWith(prefix))
                {
                    if (removePrefix)
                        candidateParts.Add(htmlPart.Remove(0, prefix.Length));
                    else
                        candidateParts.Add(htmlPart);
                }
                else if (htmlPart.Contains(prefix))
                {
                    if (removePrefix)
                    {
                        string cand = htmlPart.Substring(htmlPart.IndexOf(prefix));
                        candidateParts.Add(cand.Remove(0, prefix.Length));
                    }
                    else
                    {
                        string cand = htmlPart.Substring(htmlPart.IndexOf(prefix));
                        candidateParts.Add(cand);
                    }
                }
            }
            if (candidateParts.Count > 0)
                return (string)candidateParts[candidateParts.Count - 1];
            else
                return "";
        }

        /// <summary>
        /// Splits HTML into NameValueDTO entries with the same scanner as RemoveHtmlFormating. Name
        /// holds the whitespace and tags seen since the previous entry, and Value holds a word with
        /// its trailing whitespace: "&lt;b&gt;Hi&lt;/b&gt; there" gives ("&lt;b&gt;", "Hi") and
        /// ("&lt;/b&gt; ", "there"). Null input returns null.
        /// </summary>
        public static NameValueDTO[] GetHtmlFormating(string s)
        {
            string result = s;
            string original;
            ArrayList htmlDisplayArray = new ArrayList();
            int index = 0;
            int start;
            string pre = string.Empty;
            string post = string.Empty;
            string content = string.Empty;

            if (s != null)
            {
                while (index < s.Length)
                {
                    start = index;
                    while (index < s.Length && (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                        index++;
                    pre += s.Substring(start, index - start);
                    if (index == s.Length)
                    {
                        break;
                    }

                    if (s[index] == '<')
                    {
                        start = index;
                        while (s[index] != '>' && index < s.Length)
                        {
                            index++;
                            if (index == s.Length)
                                break;
                        }
                        if (!(s.Length - start < index - start + 1))
                        {
                            // The tag text is added to pre, so it becomes part of the Name of the
                            // next entry.
                            pre += s.Substring(start, index - start + 1);
                            original = s.Substring(start, index - start + 1);
                            result = result.Replace(original, "");
                        }
                        if (index == s.Length)
                            break;
                        index++;
                        if (index == s.Length)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (s[index] == '&')
                        {
                            start = index;
                            //named entity-like string. something like &amp; or &nbsp; <= added html named entity space
                            if (index + 6 < s.Length && s.Substring(start, 6) == nbspEntityNamed)
                            {
                                // A named nbsp is kept in pre like markup instead of becoming an
                                // entry.
                                pre += nbspEntityNamed;
                                index += 6;

                            }
                            else
                            {
                                //numbered entity-like string. something like &39; or &160;
                                string htmlNumberedEntityRegKey = "&#[0-9]{3};";
                                var regExp = new Regex(htmlNumberedEntityRegKey);
                                if (index + 6 < s.Length && regExp.IsMatch(s.Substring(start, 6)))
                                {
                                    string match = s.Substring(start, 6);
                                    // pre is cleared before it is copied, so a numbered entity
                                    // comes out with an empty Name and the markup collected before
                                    // it is not reported.
                                    pre = string.Empty;
                                    NameValueDTO result2 = new NameValueDTO();
                                    result2.Name = pre;
                                    result2.Value = match;
                                    htmlDisplayArray.Add(result2);
                                    index += 6;

                                }
                                else
                                {
                                    htmlNumberedEntityRegKey = "&#[0-9]{2};";
                                    regExp = new Regex(htmlNumberedEntityRegKey);
                                    if (index + 5 < s.Length && regExp.IsMatch(s.Substring(start, 5)))
                                    {
                                        string match = s.Substring(start, 5);
                                        pre = string.Empty;
                                        NameValueDTO result2 = new NameValueDTO();
                                        result2.Name = pre;
                                        result2.Value = match;
                                        htmlDisplayArray.Add(result2);
                                        index += 5;
                                    }
                                    else
                                    {

                                        // Any other '&' starts a word that runs to whitespace or
                                        // '<', so "&amp;x" becomes one Value with the entity kept.
                                        start = index;
                                        while (index < s.Length && !char.IsControl(s[index]) &&
                                               !char.IsWhiteSpace(s[index]) &&
                                               s[index] != '<')
                                            index++;

                                        string match = s.Substring(start, index - start);

                                        start = index;
                                        while (index < s.Length &&
                                               (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                                            index++;
                                        post += s.Substring(start, index - start);
                                        NameValueDTO result2 = new NameValueDTO();
                                        result2.Name = pre;
                                        result2.Value = match + post;
                                        htmlDisplayArray.Add(result2);

                                        pre = string.Empty;
                                        post = string.Empty;
                                    }
                                }

                            }
                        }
                        else
                        {
                            start = index;
                            while (index < s.Length && !char.IsControl(s[index]) &&
                                   !char.IsWhiteSpace(s[index]) &&
                                   s[index] != '<' && s[index] != '&')
                                index++;

                            string match = s.Substring(start, index - start);

                            start = index;
                            while (index < s.Length &&
                                   (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                                index++;
                            // The whitespace after a word is reported in that word's Value.
                            post = s.Substring(start, index - start);
                            NameValueDTO result2 = new NameValueDTO();
                            result2.Name = pre;
                            result2.Value = match + post;
                            htmlDisplayArray.Add(result2);

                            pre = string.Empty;
                            post = string.Empty;
                        }

                    }

                }
                // Markup left after the last word, such as closing tags, becomes a final entry
                // with an empty Value; leftover whitespace alone does not.
                if (pre.Trim() != "")
                {
                    NameValueDTO result2 = new NameValueDTO();
                    result2.Name = pre;
                    result2.Value = string.Empty;
                    htmlDisplayArray.Add(result2);

                }
                return (NameValueDTO[])htmlDisplayArray.ToArray(typeof(NameValueDTO));
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Moves the second '|'-separated part of the toc image's alt text in front of the image
        /// and removes it from the text before the image. With alt "x|Contents" and input "Chapter
        /// Contents" + image + "rest", the result is "Contents" + image + "Chapter rest". Any
        /// exception, e.g. when the exact image markup is absent or the alt has no '|', returns the
        /// input unchanged.
        /// </summary>
        public static string RearrangeTOCHeader(string tocValue)
        {
            try
            {
                var altText = SharedUtils.RetrieveValue(tocValue, "alt");
                // The image is searched for as this exact string, so attribute order, quoting and
                // spacing must match it.
                var tocImage = "<img src=\"../images/toc.gif\" border=\"0\" alt=\"" + altText + "\" />";
                var imageIndex = tocValue.IndexOf(tocImage);
                var headerPart = tocValue.Substring(0, imageIndex);
                var altParts = altText.Split('|');
                var trailingPart = tocValue.Substring(imageIndex + tocImage.Length);
                headerPart = headerPart.Replace(altParts[1], "");
                return altParts[1] + tocImage + headerPart + trailingPart;
            }
            catch (Exception)
            {
                return tocValue;
            }
        }

        /// <summary>
        /// Moves anchors without href, and the tokens inside them, behind the rest. Those tokens
        /// collect in firstPart, and the result is secondPart followed by firstPart. Anchors with
        /// href stay in place within secondPart. Any exception returns the input unchanged.
        /// </summary>
        public static string RearrangeTOCHyperLink(string tocValue)
        {
            try
            {
                var lstToken = WordBreaker.BreakString(tocValue, 3);
                var firstPart = "";
                var secondPart = "";
                var noProcessNewTag = false;

                foreach (var token in lstToken)
                {
                    var checkHrefTag = AnchorElementRegex.IsMatch(token.Token);
                    // A token counts as anchor-related when it holds an anchor start or end, or
                    // when it falls inside an href-less anchor that is still open.
                    if ((token.Token != null && (token.Token.Contains("</a>") || token.Token.Contains(@"<a ") || noProcessNewTag)))
                    {
                        if (!token.Token.Contains(@"href=""") && (!token.Token.Contains("</a>") || checkHrefTag))
                        {
                            firstPart += token.Token;
                            // Opening an href-less anchor keeps the flag set until its "</a>"
                            // token; a self-closing anchor clears it, since nothing lies inside.
                            noProcessNewTag = checkHrefTag ? false : true;
                        }
                        else if (token.Token.Contains("</a>") && noProcessNewTag)
                        {
                            firstPart += token.Token;
                            noProcessNewTag = false;
                        }
                        else
                        {
                            // Tokens of anchors with href, and closing tags outside an href-less
                            // anchor, stay with the main text.
                            secondPart += token.Token;
                        }

                        continue;
                    }

                    if (token.Token != null)
                    {
                        secondPart += token.Token;
                    }
                }

                return secondPart + firstPart;
            }
            catch (Exception)
            {
                return tocValue;
            }
        }

        /// <summary>
        /// Removes id and name attributes whose value starts with "paragraph", then the empty tags
        /// this leaves. "&lt;a name=\"paragraph12\"&gt;&lt;/a&gt;" becomes "&lt;a &gt;&lt;/a&gt;",
        /// which RemoveEmptyHTMLTag then deletes.
        /// </summary>
        public static string RemoveAnchorTagWithParagraphId(string s)
        {
            if (s == null)
            {
                return null;
            }

            // Remove the stray anchor tag.
            s = Regex.Replace(s, @"(id=""paragraph.*?"")", "", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"(name=""paragraph.*?"")", "", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            s = RemoveEmptyHTMLTag(s);

            return s;
        }

        /// <summary>
        /// Wraps the input in a div unless it already starts with a div or p and ends with a
        /// closing one; null and empty strings come back unchanged.
        /// </summary>
        public static string EnsureRootDivExists(string input)
        {
            var result = input;

            if (!string.IsNullOrEmpty(input))
            {
                if (!RootDivRegex.IsMatch(input))
                {
                    result = string.Format("<div>{0}</div>", input);
                }
            }

            return result;
        }

        /// <summary>
        /// Flattens nested div and p elements into one paragraph split by br. When there is more
        /// than one, each is detached in document order and appended to the root, so they become
        /// siblings. Self-closing ones are then opened, and every close/open seam becomes a br:
        /// "&lt;div&gt;&lt;div&gt;a&lt;/div&gt;&lt;div&gt;b&lt;/div&gt;&lt;/div&gt;" yields
        /// "&lt;div&gt;&lt;br /&gt;a&lt;br /&gt;b&lt;/div&gt;", the first br coming from the
        /// emptied outer div. With zero or one such element the input is returned unchanged.
        /// </summary>
        public static string FixNestedParagraph(string strHTML, string nbspReplacementEntity)
        {
            try
            {
                var doc = XDocument.Parse(@"<p_root>" + strHTML + @"</p_root>", LoadOptions.None);
                // ToList fixes the list before the tree changes, so moving elements does not
                // disturb the loop.
                var innerParaList = doc.Root.Descendants().Where(xElem => xElem.Name == "div" || xElem.Name == "p").ToList();
                if (innerParaList.Count > 1)
                {
                    var rootElem = doc.Root;
                    foreach (var innerPara in innerParaList)
                    {
                        innerPara.Remove();
                        rootElem.Add(innerPara);
                    }

                    // ToString indents, which puts whitespace between the siblings; the \s* in
                    // MergeDivAndParaRegex absorbs it.
                    var fixedHtml = rootElem.ToString();
                    if (SelfClosingDivRegex.IsMatch(fixedHtml))
                    {
                        fixedHtml = SelfClosingDivRegex.Replace(fixedHtml, "<div></div>");
                    }

                    if (SelfClosingParaRegex.IsMatch(fixedHtml))
                    {
                        fixedHtml = SelfClosingParaRegex.Replace(fixedHtml, "<p></p>");
                    }

                    if (MergeDivAndParaRegex.IsMatch(fixedHtml))
                    {
                        fixedHtml = MergeDivAndParaRegex.Replace(fixedHtml, elementBR);
                    }

                    // Reparsing without preserved whitespace drops that indentation again before
                    // the root's inner markup is returned.
                    var xmldoc = new XmlDocument();
                    xmldoc.PreserveWhitespace = false;
                    xmldoc.LoadXml(fixedHtml);
                    strHTML = xmldoc.DocumentElement.InnerXml;
                }
            }
            catch (XmlException ex)
            {
                // A named entity such as &nbsp; is undeclared in plain XML, and this case is
                // recognised by the start of the exception message. Other XmlExceptions return the
                // input unchanged, and other exception types propagate.
                if (ex.Message.StartsWith("Reference to undeclared entity"))
                {
                    var unconvertedHtml = strHTML;
                    strHTML = ConvertToTinyMCEFormat(strHTML);
                    // The retry happens only when the conversion changed something other than
                    // &#160;, which ends the recursion once no named entities remain. &#160;
                    // itself becomes a plain space before the retry.
                    if (strHTML.Replace(nbspEntityNumbered, " ") != unconvertedHtml)
                    {
                        strHTML = FixNestedParagraph(strHTML.Replace(nbspEntityNumbered, " "), nbspReplacementEntity);
                    }
                }
            }

            return strHTML;
        }

        /// <summary>
        /// It fixes the structur of paragraph text.
        /// Since the fixed text should return nested paragraphs(<div></div> and <p></p>) only
        /// we need to call this method before we do anything with paragraph text content.
        /// </summary>
        /// <param name="strHTML"></param>
        /// <param name="nbspReplacementEntity"></param>
        /// <returns></returns>
        public static string FixParagraphsStructure(string strHTML, string nbspReplacementEntity)
        {

            // Null returns null, and an empty string returns the empty-paragraph markup at once.
            if (strHTML == null)
            {
                return null;
            }

            if (strHTML.Length == 0)
            {
                strHTML = emptyParagraphTextReplacement;
                return strHTML;
            }

            // When any div holds only a nbsp, every nbsp entity in the whole string, not only the
            // one in that div, becomes a tara-styled br.
            if (SpaceInDivRegex.IsMatch(strHTML))
            {
                strHTML = strHTML.Replace(nbspEntityNamed, elementBRWithTaraStyleAttribute)
                    .Replace(nbspEntityNumbered, elementBRWithTaraStyleAttribute);
            }

            if (SpaceAfterBRRegex.IsMatch(strHTML))
            {
                // A single space or named nbsp right after a br is removed, so "<br /> x" becomes
                // "<br />x".
                strHTML = SpaceAfterBRRegex.Replace(strHTML, elementBR);
            }

            strHTML = RemoveAnchorTagWithParagraphId(strHTML);
            // Numbered nbsp becomes a plain space before XML parsing, since &#160; would otherwise
            // be kept as a character.
            strHTML = FixNestedParagraph(strHTML.Replace(nbspEntityNumbered, " "), nbspReplacementEntity);

            // Script elements, with their content and across lines, are removed last, after the
            // structure is fixed.
            strHTML = Regex.Replace(strHTML, @"<script.*?</script>", "", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            return strHTML;
        }

        /// <summary>
        /// Remove the page break and column break images from the string.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string RemoveBRImages(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return s;

            return RemoveBRImagesRegex.Replace(s, string.Empty);
        }

        public static string RevertImageUrl(string content, string rootUrl)
        {
            if (string.IsNullOrEmpty(content))
                return content;

            // rootUrl is used as a regular expression just as given, and the lookahead leaves
            // "images/" in place.
            Regex rootUrlRegex = new Regex(rootUrl + @"(?=[i|I]mages/)");

            foreach (Match img in ImageElementRegex.Matches(content))
            {
                var attrs = img.Groups["attrs"].Value;
                var src = SrcAttributeRegex.Match(attrs);
                if (src.Success)
                {
                    var header = src.Value;
                    var relpath = DetectRelativeImageUrl.Match(header);
                    if (!relpath.Success)
                    {
                        var replacedUrl = rootUrlRegex.Replace(header, "../");
                        // string.Replace rewrites every copy of that whole src attribute text in
                        // the content, so repeated images are handled at the first match.
                        content = content.Replace(header, replacedUrl);
                    }
                }
            }

            return content;
        }

        public static string RewriteImageUrlInCss(string content, string rootUrl)
        {
            // Once any url(...) with a non-blank value is found, every "../" before images/ in the
            // whole CSS text becomes rootUrl; further matches run the same replace on the
            // rewritten text. Blank content or a blank rootUrl returns content unchanged.
            if (string.IsNullOrEmpty(content) || string.IsNullOrEmpty(rootUrl))
                return content;

            foreach (Match hyperlink in HyperlinkInCssRegex.Matches(content))
            {
                var url = hyperlink.Groups["Url"].Value;
                if (!string.IsNullOrWhiteSpace(url))
                {
                    var replacedURL = DetectRelativeImageUrl.Replace(content, rootUrl);
                    content = replacedURL;
                }
            }

            return content;
        }

        public static string RewriteImageUrl(string content, string rootUrl)
        {
            if (string.IsNullOrEmpty(content))
                return content;

            foreach (Match img in ImageElementRegex.Matches(content))
            {
                var attrs = img.Groups["attrs"].Value;
                var src = SrcAttributeRegex.Match(attrs);
                if (src.Success)
                {
                    var relpath = src.Value;
                    var replacedUrl = DetectRelativeImageUrl.Replace(relpath, rootUrl);
                    content = content.Replace(relpath, replacedUrl);
                }
            }

            return content;
        }

        public static bool ContainsOnlyEmptySpans(string paragraphText)
        {
            // Null or empty gives false and whitespace-only gives true. Anything else is true when
            // some div holds only whitespace and empty spans.
            if (string.IsNullOrEmpty(paragraphText))
                return false;

            return string.IsNullOrWhiteSpace(paragraphText) || EmptySpanRegex.IsMatch(paragraphText);
        }

        /// <summary>
        /// This fixes issues with any self-closing span. If found, the self-closing span will be replaced with open and close tag 
        /// because GUI catches browser issue trying to revert it back to Word which then, browser will automatically add close tag which
        /// ruins the rest of the paragraphs.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static string FixSelfClosingSpan(string line)
        {
            if (line != null && DetectSelfClosingSpanRegex.IsMatch(line))
            {
                foreach (Match match in DetectSelfClosingSpanRegex.Matches(line))
                {
                    var oldValue = match.Value;
                    // Each match gets an explicit close tag: "<span class=\"x\"/>" becomes "<span
                    // class=\"x\"></span>". Replacing across the whole line also fixes repeated
                    // copies of the same tag.
                    var newValue = match.Value.Replace("/>", "></span>");

                    line = line.Replace(oldValue, newValue);
                }
            }

            return line;
        }

        public static string PreserveSpace(string s)
        {
            // Marks spans whose content is only whitespace with xml:space="preserve", so later XML
            // processing keeps that content; a null string throws.
            return Regex.Replace(s, @"<span[^>]*>\s+<\/span>", new MatchEvaluator(PreserveXmlSpace), RegexOptions.IgnoreCase);
        }

        private static string PreserveXmlSpace(Match m)
        {
            string match = m.ToString();

            if (SpacesInSpanRegex.IsMatch(match))
            {
                // Only content that starts with a plain space is marked, so "<span> </span>"
                // becomes "<span xml:space=\"preserve\"> </span>"; a span holding only tabs or
                // newlines is left as it is.
                return match.Replace("> ", " xml:space=\"preserve\"> ");
            }

            return match;
        }

        public static string RemoveTabFromAlt(string s)
        {
            // Rewrites img alt values so that each <tab /> inside them becomes three numbered
            // no-break spaces, and copies the text between images through. "<img alt=\"a<tab />b\"
            // />" gives "<img alt=\"a&#160;&#160;&#160;b\" />". s is a moving window into result,
            // from is the absolute position reached in result, and alreadyLeft is where the
            // current window begins.
            string result = s;
            string imgPattern = "<img";
            string pattern = "alt";
            string retStr = "";
            bool matchpatternretrieved = false;
            int alreadyLeft = 0;
            int from = 0;
            while (from < result.Length)
            {
                if (from > 0)
                {
                    s = result.Substring(from);
                    alreadyLeft = from;
                    matchpatternretrieved = true;
                }
                int i = s.IndexOf(imgPattern);
                if (i >= 0)
                {
                    from = from + i;
                    s = s.Substring(i);
                    i = s.IndexOf(pattern);
                    if (i > 0)
                    {
                        from = from + i;
                        s = s.Substring(i);
                        // The value may be quoted with double or single quotes; a double quote
                        // after position 0 is used when there is one.
                        i = (s.IndexOf("\"") > 0) ? s.IndexOf("\"") : s.IndexOf("'");
                        from = from + i;
                        if (matchpatternretrieved)
                        {
                            retStr += result.Substring(alreadyLeft, from - alreadyLeft + 1);
                        }
                        if (i > 0)
                        {
                            if (retStr == "")
                            {
                                retStr += result.Substring(0, from + 1);
                            }
                            if (i == 0 && s.Length < 1) ++i;
                            else ++i;
                            from = from + i;

                            int originalIndex = i;
                            s = s.Substring(i);
                            i = (s.IndexOf("\"") == 0) ? s.IndexOf("\"") : (s.IndexOf("\"") > 0) ? s.IndexOf("\"") : s.IndexOf("'");
                            if (i > 0)
                            {
                                s = s.Substring(0, i);
                                // This arithmetic puts from just after the closing quote when the
                                // value starts right after alt=", as in the example above.
                                from = from + i - 3;
                                // The alt value is copied with tabs replaced, and closed with a
                                // double quote.
                                retStr = retStr + s.Replace(elementTab, nbspEntityNumberedAsTab) + "\"";
                            }
                            else
                            {
                                from = from - (originalIndex - 1);
                            }
                        }


                    }
                    else
                    {
                        //if cannot find Alt (just IMG)							
                        from = result.Length;
                        // When no alt follows this img, the rest of the input from alreadyLeft is
                        // copied and the loop ends.
                        retStr += result.Substring(from - (from - alreadyLeft));
                    }
                }
                else
                {
                    // When the first pass finds no img at all, the input is returned as it is.
                    if (from == 0) return s;
                    from = result.Length;
                    retStr += result.Substring(from - (from - alreadyLeft));
                }
            }


            return retStr;
        }

        public static string ConvertToTinyMCEFormat(string convertValue)
        {
            // Replaces named HTML entities with their numbered forms, e.g. "&copy; 5&nbsp;kg"
            // becomes "&#169; 5&#160;kg", which lets FixNestedParagraph parse the text as plain
            // XML. Null returns null.
            if (convertValue == null)
            {
                return null;
            }

            string before = convertValue;
            // Each row holds a named entity, its numbered form and a description; only the first
            // two columns are read.
            string[,] entities = new[,]
                                     {
                                         { nbspEntityNamed, nbspEntityNumbered, "no-break space"},
                                         { "&amp;", "&#38;", "ampersand" },
                                         { "&quot;", "&#34;", "quotation mark" },
                                         { "&cent;", "&#162;", "cent sign" },
                                         { "&euro;", "&#8364;", "euro sign" },
                                         { "&pound;", "&#163;", "pound sign" },
                                         { "&yen;", "&#165;", "yen sign" },
                                         { "&copy;", "&#169;", "copyright sign" },
                                         { "&reg;", "&#174;", "registered sign" },
                                         { "&trade;", "&#8482;", "trade mark sign" },
                                         { "&permil;", "&#8240;", "per mille sign" },
                                         { "&micro;", "&#181;", "micro sign" },
                                         { "&middot;", "&#183;", "middle dot" },
                                         { "&bull;", "&#8226;", "bullet" },
                                         { "&hellip;", "&#8230;", "three dot leader" },
                                         { "&prime;", "&#8242;", "minutes / feet" },
                                         { "&Prime;", "&#8243;", "seconds / inches" },
                                         { "&sect;", "&#167;", "section sign" },
                                         { "&para;", "&#182;", "paragraph sign" },
                                         { "&szlig;", "&#223;", "sharp s / ess-zed" },
                                         { "&lsaquo;", "&#8249;", "single left-pointing angle quotation mark" },
                                         { "&rsaquo;", "&#8250;", "single right-pointing angle quotation mark" },
                                         { "&laquo;", "&#171;", "left pointing guillemet" },
                                         { "&raquo;", "&#187;", "right pointing guillemet" },
                                         { "&lsquo;", "&#8216;", "left single quotation mark" },
                                         { "&rsquo;", "&#8217;", "right single quotation mark" },
                                         { "&ldquo;", "&#8220;", "left double quotation mark" },
                                         { "&rdquo;", "&#8221;", "right double quotation mark" },
                                         { "&sbquo;", "&#8218;", "single low-9 quotation mark" },
                                         { "&bdquo;", "&#8222;", "double low-9 quotation mark" },
                                         { "&lt;", "&#60;", "less-than sign" },
                                         { "&gt;", "&#62;", "greater-than sign" },
                                         { "&le;", "&#8804;", "less-than or equal to" },
                                         { "&ge;", "&#8805;", "greater-than or equal to" },
                                         { "&ndash;", "&#8211;", "en dash" },
                                         { "&mdash;", "&#8212;", "em dash" },
                                         { "&macr;", "&#175;", "macron" },
                                         { "&oline;", "&#8254;", "overline" },
                                         { "&curren;", "&#164;", "currency sign" },
                                         { "&brvbar;", "&#166;", "broken bar" },
                                         { "&uml;", "&#168;", "diaeresis" },
                                         { "&iexcl;", "&#161;", "inverted exclamation mark" },
                                         { "&iquest;", "&#191;", "turned question mark" },
                                         { "&circ;", "&#710;", "circumflex accent" },
                                         { "&tilde;", "&#732;", "small tilde" },
                                         { "&deg;", "&#176;", "degree sign" },
                                         { "&minus;", "&#8722;", "minus sign" },
                                         { "&plusmn;", "&#177;", "plus-minus sign" },
                                         { "&divide;", "&#247;", "division sign" },
                                         { "&frasl;", "&#8260;", "fraction slash" },
                                         { "&times;", "&#215;", "multiplication sign" },
                                         { "&sup1;", "&#185;", "superscript one" },
                                         { "&sup2;", "&#178;", "superscript two" },
                                         { "&sup3;", "&#179;", "superscript three" },
                                         { "&frac14;", "&#188;", "fraction one quarter" },
                                         { "&frac12;", "&#189;", "fraction one half" },
                                         { "&frac34;", "&#190;", "fraction three quarters" },
                                         { "&fnof;", "&#402;", "function / florin" },
                                         { "&int;", "&#8747;", "integral" },
                                         { "&sum;", "&#8721;", "n-ary sumation" },
                                         { "&infin;", "&#8734;", "infinity" },
                                         { "&radic;", "&#8730;", "square root" },
                                         { "&sim;", "&#8764;", "similar to" },
                                         { "&cong;", "&#8773;", "approximately equal to" },
                                         { "&asymp;", "&#8776;", "almost equal to" },
                                         { "&ne;", "&#8800;", "not equal to" },
                                         { "&equiv;", "&#8801;", "identical to" },
                                         { "&isin;", "&#8712;", "element of" },
                                         { "&notin;", "&#8713;", "not an element of" },
                                         { "&ni;", "&#8715;", "contains as member" },
                                         { "&prod;", "&#8719;", "n-ary product" },
                                         { "&and;", "&#8743;", "logical and" },
                                         { "&or;", "&#8744;", "logical or" },
                                         { "&not;", "&#172;", "not sign" },
                                         { "&cap;", "&#8745;", "intersection" },
                                         { "&cup;", "&#8746;", "union" },
                                         { "&part;", "&#8706;", "partial differential" },
                                         { "&forall;", "&#8704;", "for all" },
                                         { "&exist;", "&#8707;", "there exists" },
                                         { "&empty;", "&#8709;", "diameter" },
                                         { "&nabla;", "&#8711;", "backward difference" },
                                         { "&lowast;", "&#8727;", "asterisk operator" },
                                         { "&prop;", "&#8733;", "proportional to" },
                                         { "&ang;", "&#8736;", "angle" },
                                         { "&acute;", "&#180;", "acute accent" },
                                         { "&cedil;", "&#184;", "cedilla" },
                                         { "&ordf;", "&#170;", "feminine ordinal indicator" },
                                         { "&ordm;", "&#186;", "masculine ordinal indicator" },
                                         { "&dagger;", "&#8224;", "dagger" },
                                         { "&Dagger;", "&#8225;", "double dagger" },
                                         { "&Agrave;", "&#192;", "A - grave" },
                                         { "&Aacute;", "&#193;", "A - acute" },
                                         { "&Acirc;", "&#194;", "A - circumflex" },
                                         { "&Atilde;", "&#195;", "A - tilde" },
                                         { "&Auml;", "&#196;", "A - diaeresis" },
                                         { "&Aring;", "&#197;", "A - ring above" },
                                         { "&AElig;", "&#198;", "ligature AE" },
                                         { "&Ccedil;", "&#199;", "C - cedilla" },
                                         { "&Egrave;", "&#200;", "E - grave" },
                                         { "&Eacute;", "&#201;", "E - acute" },
                                         { "&Ecirc;", "&#202;", "E - circumflex" },
                                         { "&Euml;", "&#203;", "E - diaeresis" },
                                         { "&Igrave;", "&#204;", "I - grave" },
                                         { "&Iacute;", "&#205;", "I - acute" },
                                         { "&Icirc;", "&#206;", "I - circumflex" },
                                         { "&Iuml;", "&#207;", "I - diaeresis" },
                                         { "&ETH;", "&#208;", "ETH" },
                                         { "&Ntilde;", "&#209;", "N - tilde" },
                                         { "&Ograve;", "&#210;", "O - grave" },
                                         { "&Oacute;", "&#211;", "O - acute" },
                                         { "&Ocirc;", "&#212;", "O - circumflex" },
                                         { "&Otilde;", "&#213;", "O - tilde" },
                                         { "&Ouml;", "&#214;", "O - diaeresis" },
                                         { "&Oslash;", "&#216;", "O - slash" },
                                         { "&OElig;", "&#338;", "ligature OE" },
                                         { "&Scaron;", "&#352;", "S - caron" },
                                         { "&Ugrave;", "&#217;", "U - grave" },
                                         { "&Uacute;", "&#218;", "U - acute" },
                                         { "&Ucirc;", "&#219;", "U - circumflex" },
                                         { "&Uuml;", "&#220;", "U - diaeresis" },
                                         { "&Yacute;", "&#221;", "Y - acute" },
                                         { "&Yuml;", "&#376;", "Y - diaeresis" },
                                         { "&THORN;", "&#222;", "THORN" },
                                         { "&agrave;", "&#224;", "a - grave" },
                                         { "&aacute;", "&#225;", "a - acute" },
                                         { "&acirc;", "&#226;", "a - circumflex" },
                                         { "&atilde;", "&#227;", "a - tilde" },
                                         { "&auml;", "&#228;", "a - diaeresis" },
                                         { "&aring;", "&#229;", "a - ring above" },
                                         { "&aelig;", "&#230;", "ligature ae" },
                                         { "&ccedil;", "&#231;", "c - cedilla" },
                                         { "&egrave;", "&#232;", "e - grave" },
                                         { "&eacute;", "&#233;", "e - acute" },
                                         { "&ecirc;", "&#234;", "e - circumflex" },
                                         { "&euml;", "&#235;", "e - diaeresis" },
                                         { "&igrave;", "&#236;", "i - grave" },
                                         { "&iacute;", "&#237;", "i - acute" },
                                         { "&icirc;", "&#238;", "i - circumflex" },
                                         { "&iuml;", "&#239;", "i - diaeresis" },
                                         { "&eth;", "&#240;", "eth" },
                                         { "&ntilde;", "&#241;", "n - tilde" },
                                         { "&ograve;", "&#242;", "o - grave" },
                                         { "&oacute;", "&#243;", "o - acute" },
                                         { "&ocirc;", "&#244;", "o - circumflex" },
                                         { "&otilde;", "&#245;", "o - tilde" },
                                         { "&ouml;", "&#246;", "o - diaeresis" },
                                         { "&oslash;", "&#248;", "o slash" },
                                         { "&oelig;", "&#339;", "ligature oe" },
                                         { "&scaron;", "&#353;", "s - caron" },
                                         { "&ugrave;", "&#249;", "u - grave" },
                                         { "&uacute;", "&#250;", "u - acute" },
                                         { "&ucirc;", "&#251;", "u - circumflex" },
                                         { "&uuml;", "&#252;", "u - diaeresis" },
                                         { "&yacute;", "&#253;", "y - acute" },
                                         { "&thorn;", "&#254;", "thorn" },
                                         { "&yuml;", "&#255;", "y - diaeresis" },
                                         { "&Alpha;", "&#913;", "Alpha" },
                                         { "&Beta;", "&#914;", "Beta" },
                                         { "&Gamma;", "&#915;", "Gamma" },
                                         { "&Delta;", "&#916;", "Delta" },
                                         { "&Epsilon;", "&#917;", "Epsilon" },
                                         { "&Zeta;", "&#918;", "Zeta" },
                                         { "&Eta;", "&#919;", "Eta" },
                                         { "&Theta;", "&#920;", "Theta" },
                                         { "&Iota;", "&#921;", "Iota" },
                                         { "&Kappa;", "&#922;", "Kappa" },
                                         { "&Lambda;", "&#923;", "Lambda" },
                                         { "&Mu;", "&#924;", "Mu" },
                                         { "&Nu;", "&#925;", "Nu" },
                                         { "&Xi;", "&#926;", "Xi" },
                                         { "&Omicron;", "&#927;", "Omicron" },
                                         { "&Pi;", "&#928;", "Pi" },
                                         { "&Rho;", "&#929;", "Rho" },
                                         { "&Sigma;", "&#931;", "Sigma" },
                                         { "&Tau;", "&#932;", "Tau" },
                                         { "&Upsilon;", "&#933;", "Upsilon" },
                                         { "&Phi;", "&#934;", "Phi" },
                                         { "&Chi;", "&#935;", "Chi" },
                                         { "&Psi;", "&#936;", "Psi" },
                                         { "&Omega;", "&#937;", "Omega" },
                                         { "&alpha;", "&#945;", "alpha" },
                                         { "&beta;", "&#946;", "beta" },
                                         { "&gamma;", "&#947;", "gamma" },
                                         { "&delta;", "&#948;", "delta" },
                                         { "&epsilon;", "&#949;", "epsilon" },
                                         { "&zeta;", "&#950;", "zeta" },
                                         { "&eta;", "&#951;", "eta" },
                                         { "&theta;", "&#952;", "theta" },
                                         { "&iota;", "&#953;", "iota" },
                                         { "&kappa;", "&#954;", "kappa" },
                                         { "&lambda;", "&#955;", "lambda" },
                                         { "&mu;", "&#956;", "mu" },
                                         { "&nu;", "&#957;", "nu" },
                                         { "&xi;", "&#958;", "xi" },
                                         { "&omicron;", "&#959;", "omicron" },
                                         { "&pi;", "&#960;", "pi" },
                                         { "&rho;", "&#961;", "rho" },
                                         { "&sigmaf;", "&#962;", "final sigma" },
                                         { "&sigma;", "&#963;", "sigma" },
                                         { "&tau;", "&#964;", "tau" },
                                         { "&upsilon;", "&#965;", "upsilon" },
                                         { "&phi;", "&#966;", "phi" },
                                         { "&chi;", "&#967;", "chi" },
                                         { "&psi;", "&#968;", "psi" },
                                         { "&omega;", "&#969;", "omega" },
                                         { "&alefsym;", "&#8501;", "alef symbol" },
                                         { "&piv;", "&#982;", "pi symbol" },
                                         { "&real;", "&#8476;", "real part symbol" },
                                         { "&thetasym;", "&#977;", "theta symbol" },
                                         { "&upsih;", "&#978;", "upsilon - hook symbol" },
                                         { "&weierp;", "&#8472;", "Weierstrass p" },
                                         { "&image;", "&#8465;", "imaginary part" },
                                         { "&larr;", "&#8592;", "leftwards arrow" },
                                         { "&uarr;", "&#8593;", "upwards arrow" },
                                         { "&rarr;", "&#8594;", "rightwards arrow" },
                                         { "&darr;", "&#8595;", "downwards arrow" },
                                         { "&harr;", "&#8596;", "left right arrow" },
                                         { "&crarr;", "&#8629;", "carriage return" },
                                         { "&lArr;", "&#8656;", "leftwards double arrow" },
                                         { "&uArr;", "&#8657;", "upwards double arrow" },
                                         { "&rArr;", "&#8658;", "rightwards double arrow" },
                                         { "&dArr;", "&#8659;", "downwards double arrow" },
                                         { "&hArr;", "&#8660;", "left right double arrow" },
                                         { "&there4;", "&#8756;", "therefore" },
                                         { "&sub;", "&#8834;", "subset of" },
                                         { "&sup;", "&#8835;", "superset of" },
                                         { "&nsub;", "&#8836;", "not a subset of" },
                                         { "&sube;", "&#8838;", "subset of or equal to" },
                                         { "&supe;", "&#8839;", "superset of or equal to" },
                                         { "&oplus;", "&#8853;", "circled plus" },
                                         { "&otimes;", "&#8855;", "circled times" },
                                         { "&perp;", "&#8869;", "perpendicular" },
                                         { "&sdot;", "&#8901;", "dot operator" },
                                         { "&lceil;", "&#8968;", "left ceiling" },
                                         { "&rceil;", "&#8969;", "right ceiling" },
                                         { "&lfloor;", "&#8970;", "left floor" },
                                         { "&rfloor;", "&#8971;", "right floor" },
                                         { "&lang;", "&#9001;", "left-pointing angle bracket" },
                                         { "&rang;", "&#9002;", "right-pointing angle bracket" },
                                         { "&loz;", "&#9674;", "lozenge" },
                                         { "&spades;", "&#9824;", "black spade suit" },
                                         { "&clubs;", "&#9827;", "black club suit" },
                                         { "&hearts;", "&#9829;", "black heart suit" },
                                         { "&diams;", "&#9830;", "black diamond suit" },
                                         { "&ensp;", "&#8194;", "en space" },
                                         { "&emsp;", "&#8195;", "em space" },
                                         { "&thinsp;", "&#8201;", "thin space" },
                                         { "&zwnj;", "&#8204;", "zero width non-joiner" },
                                         { "&zwj;", "&#8205;", "zero width joiner" },
                                         { "&lrm;", "&#8206;", "left-to-right mark" },
                                         { "&rlm;", "&#8207;", "right-to-left mark" },
                                         { "&shy;", "&#173;", "soft hyphen" }
                                     };

            // Rows at indices 0 through 251 are applied in order, and each Replace covers the
            // whole string before the next row runs.
            for (int i = 0; i <= 251; i++)
            {
                before = before.Replace(entities[i, 0], entities[i, 1]);
            }

            return before;
        }

        /// <summary>
        /// Function to replace space with nbsp (special case on first encountered space only!). 
        /// Return string with all spaces replaced by nbsp entity 
        /// (and filter out html entity wrongly assigned by Word)
        /// </summary>
        /// <param name="s"></param>
        /// <param name="replacementEntity">
        /// To change the nbsp back from display entity.
        /// If this parameter is null, the default replacement entity is used.
        /// </param>
        /// <param name="reverse"></param>
        /// <returns></returns>
        public static string TinyMCENbspConversion(string s, string replacementEntity, bool reverse)
        {
            if (replacementEntity == null)
            {
                // The default is decoded to its character, because the conversions below look for
                // the replacement in text rather than as entity markup.
                replacementEntity = HttpUtility.HtmlDecode(defaultNBSPReplacementEntity);
            }

            // Empty input, or an empty replacement, is returned unchanged.
            if (string.IsNullOrEmpty(s) || replacementEntity == string.Empty)
                return s;

            // Encoding first makes a raw U+00A0 show up as &#160;. It is swapped for the display
            // entity and decoded back, so nbsp is shown as that character.
            if (!reverse && HttpUtility.HtmlEncode(s).Contains(nbspEntityNumbered))
            {
                return
                HttpUtility.HtmlDecode(
                    HttpUtility.HtmlEncode(s).Replace(nbspEntityNumbered, replacementEntity)
                );
            }
            else if (reverse)
            {
                // Reverse mode first turns literal &#160; entity text into plain spaces. It then
                // turns each replacement character back into U+00A0 through the same encode,
                // replace and decode round trip.
                s = s.Replace(nbspEntityNumbered, " ");
                if (HttpUtility.HtmlEncode(s).Contains(replacementEntity))
                {
                    return
                    HttpUtility.HtmlDecode(
                        HttpUtility.HtmlEncode(s).Replace(replacementEntity, nbspEntityNumbered)
                    );
                }
                return s;
            }
            else
            {
                // Forward mode with no U+00A0 in s leaves the string untouched.
                return s;
            }
        }

        /// <summary>
        /// Function to convert UNENCODED_NBSP string (a longspace e.g. "&#160;&#160;&#160;") to a tab replacement string 
        /// (for edit box eg "&#9702;___") 
        /// </summary>
        /// <param name="originalString">Original String to replace</param>
        /// <param name="replacementString">string to replace</param>
        /// <returns></returns>
        public static string UnencodedNbspConversion(string originalString, string replacementString)
        {
            if (originalString == null)
            {
                return null;
            }

            // Each raw U+00A0 character is replaced; entity text such as &#160; is not touched
            // here.
            return originalString.Replace(UNENCODED_NBSP, replacementString);
        }

        /// <summary>
        /// Function to convert "&nbsp;"  html encoded longspace string 
        /// (a longspace e.g. "&#160;&#160;&#160;" to HTML wrongly assigned by Word) 
        /// to edit box replacement string (e.g. "&#9702;___" for edit box)
        /// </summary>
        /// <param name="originalString">the original string</param>
        /// <param name="replacementString">replacement string</param>
        /// <returns></returns>
        public static string EncodedNbspConversion(string originalString, string replacementString)
        {
            if (originalString == null)
            {
                return null;
            }

            // Both the named and the numbered nbsp entity text are replaced.
            return originalString.Replace(nbspEntityNamed, replacementString).Replace(nbspEntityNumbered, replacementString);
        }

        /// <summary>
        /// Fix the bookmarks in new html against the bookmarks of the original html.
        /// </summary>
        /// <param name="newStrHtml"></param>
        /// <param name="originalStrHtml"></param>
        /// <returns></returns>
        public static string FixBookmarks(string newStrHtml, string originalStrHtml)
        {
            // Compares the bookmark images in the edited HTML with those in the original, and
            // repairs the edited copy. New images are removed. Duplicated starts keep their first
            // copy and duplicated ends their last. Starts and ends lost in the edit go back at the
            // front of the first paragraph and the end of the last. Images whose markup changed
            // get their original markup back. If nothing differs, or any exception is thrown,
            // newStrHtml is returned unchanged.
            try
            {
                // if there's no originalStrHtml then simply returning.
                if (originalStrHtml.IsNullOrWhiteSpace())
                {
                    return newStrHtml;
                }

                // The result of XmlUtils.FilterInvalidChars is what gets compared, parsed and
                // returned after repairs; when nothing differs, the unfiltered newStrHtml is
                // returned instead.
                var strHTML = XmlUtils.FilterInvalidChars(newStrHtml);
                var bookmarkStarts = new List<Bookmark>();
                var bookmarkEnds = new List<Bookmark>();
                // Store all the bookmarks in original and new html
                GenerateBookmarkList(originalStrHtml, bookmarkStarts, bookmarkEnds);
                // These steps compare IDs only; differences in markup are found by the joins
                // below.
                var originalBookmarkStartsIDs = bookmarkStarts.Select(bs => bs.ID).ToArray();
                var originalBookmarkEndsIDs = bookmarkEnds.Select(be => be.ID).ToArray();

                var bookmarkStartsIDs = new List<Bookmark>();
                var bookmarkEndsIDs = new List<Bookmark>();
                GenerateBookmarkList(strHTML, bookmarkStartsIDs, bookmarkEndsIDs);
                var bookmarkStartsIDsChar = bookmarkStartsIDs.Select(bs => bs.ID).ToArray();
                var bookmarkEndsIDsChar = bookmarkEndsIDs.Select(be => be.ID).ToArray();

                // New means an ID absent from the original, the ori arrays hold original bookmarks
                // whose ID is gone from the edit, and changed pairs share an ID but differ in img
                // markup.
                var newBookmarkStartsIDs = bookmarkStartsIDs.Where(bs => !originalBookmarkStartsIDs.Contains(bs.ID)).ToArray();
                var newBookmarkEndsIDs = bookmarkEndsIDs.Where(be => !originalBookmarkEndsIDs.Contains(be.ID)).ToArray();
                var duplicatedBookmarkStartsIDs = bookmarkStartsIDs.GroupBy(bs => bs.ID).Where(g => g.Count() > 1);
                var duplicatedBookmarkEndsIDs = bookmarkEndsIDs.GroupBy(be => be.ID).Where(g => g.Count() > 1);
                var oriBookmarkStartsIDs = bookmarkStarts.Where(bs => !bookmarkStartsIDsChar.Contains(bs.ID)).ToArray();
                var oriBookmarkEndsIDs = bookmarkEnds.Where(be => !bookmarkEndsIDsChar.Contains(be.ID)).ToArray();
                var changedStarts = bookmarkStartsIDs.Join(bookmarkStarts, newStart => newStart.ID, oriStart => oriStart.ID,
                                                               (newStart, oriStart) => new { newStart, oriStart })
                        .Where(a => a.newStart.OriginalHtml != a.oriStart.OriginalHtml)
                        .Select(a => new { New = a.newStart, Original = a.oriStart });
                var changedEnds = bookmarkEndsIDs.Join(bookmarkEnds, newEnd => newEnd.ID, oriEnd => oriEnd.ID,
                                                               (newEnd, oriEnd) => new { newEnd, oriEnd })
                        .Where(a => a.newEnd.OriginalHtml != a.oriEnd.OriginalHtml)
                        .Select(a => new { New = a.newEnd, Original = a.oriEnd });

                if (duplicatedBookmarkStartsIDs.Any()
                    || duplicatedBookmarkEndsIDs.Any()
                    || newBookmarkStartsIDs.Any()
                    || newBookmarkEndsIDs.Any()
                    || oriBookmarkStartsIDs.Any()
                    || oriBookmarkEndsIDs.Any()
                    || changedStarts.Any()
                    || changedEnds.Any())
                {
                    // The dummy wrapper lets several top-level paragraphs parse as one tree.
                    var newNode = ParseHtml(string.Format("<dummy>{0}</dummy>", strHTML));

                    // Remove any new bookmark start images if it already exists
                    foreach (var bookmark in newBookmarkStartsIDs)
                    {
                        var imgs = newNode.Descendants("img").Where(n =>
                            n.Attribute("src") != null
                            && n.Attribute("src").Value.EndsWith(BookmarkStartSrc)
                            && n.Attribute("id").Value == bookmark.ID);
                        // Remove takes a copy of the matches before detaching them, so the lazy
                        // query can be removed from directly.
                        imgs.Remove();
                    }

                    // Remove any new bookmark end images if it already exists
                    foreach (var bookmark in newBookmarkEndsIDs)
                    {
                        var imgs = newNode.Descendants("img").Where(n =>
                            n.Attribute("src") != null
                            && n.Attribute("src").Value.EndsWith(BookmarkEndSrc)
                            && n.Attribute("id").Value == bookmark.ID);
                        imgs.Remove();
                    }

                    // Iterate through each of the duplicated if the start bookmarks if any
                    foreach (var kv in duplicatedBookmarkStartsIDs)
                    {
                        var bookmark = kv.First();
                        var imgs = newNode.Descendants("img").Where(n =>
                            n.Attribute("src") != null
                            && n.Attribute("src").Value.EndsWith(BookmarkStartSrc)
                            && n.Attribute("id").Value == bookmark.ID);
                        // Keeps the first start image with this id in document order.
                        imgs = imgs.Skip(1);
                        imgs.Remove();
                    }

                    // Iterate through each of the duplicated if the end bookmarks if any
                    foreach (var kv in duplicatedBookmarkEndsIDs)
                    {
                        var bookmark = kv.First();
                        var imgs = newNode.Descendants("img").Where(n =>
                            n.Attribute("src") != null
                            && n.Attribute("src").Value.EndsWith(BookmarkEndSrc)
                            && n.Attribute("id").Value == bookmark.ID);
                        // Keeps only the last end image with this id in document order.
                        imgs = imgs.Take(imgs.Count() - 1);
                        imgs.Remove();
                    }

                    // Cache the 1st child
                    var firstMixedNode = (XElement)newNode.FirstNode;

                    // Iterate and add to outer front
                    foreach (var bookmark in oriBookmarkStartsIDs)
                    {
                        // The first child was cast to XElement, so a leading text node throws and
                        // the catch returns the input. Each AddFirst puts its bookmark before any
                        // added earlier, so several restored starts end up in reverse of their
                        // original order.
                        if (firstMixedNode.Name.LocalName.ToLower() == "p" ||
                            firstMixedNode.Name.LocalName.ToLower() == "div")
                        {
                            firstMixedNode.AddFirst(XElement.Parse(bookmark.OriginalHtml));
                        }
                        else
                        {
                            newNode.AddFirst(XElement.Parse(bookmark.OriginalHtml));
                        }
                    }

                    // Cache the last child
                    var lastMixedNode = (XElement)newNode.LastNode;

                    // Iterate and add to outer end
                    foreach (var bookmark in oriBookmarkEndsIDs)
                    {
                        // Restored end images are appended in order to the last paragraph, or to
                        // the root when the last child is not a div or p.
                        if (lastMixedNode.Name.LocalName.ToLower() == "p" ||
                            lastMixedNode.Name.LocalName.ToLower() == "div")
                        {
                            lastMixedNode.Add(XElement.Parse(bookmark.OriginalHtml));
                        }
                        else
                        {
                            newNode.Add(XElement.Parse(bookmark.OriginalHtml));
                        }
                    }

                    foreach (var bookmark in changedStarts)
                    {
                        var imgs = newNode.Descendants("img").Where(n =>
                            n.Attribute("src") != null
                            && n.Attribute("src").Value.EndsWith(BookmarkStartSrc)
                            && n.Attribute("id").Value == bookmark.Original.ID);
                        foreach (var img in imgs.ToArray())
                        {
                            // Every image with this id is replaced, with the original markup
                            // parsed afresh for each one.
                            img.ReplaceWith(XElement.Parse(bookmark.Original.OriginalHtml));
                        }
                    }

                    foreach (var bookmark in changedEnds)
                    {
                        var imgs = newNode.Descendants("img").Where(n =>
                            n.Attribute("src") != null
                            && n.Attribute("src").Value.EndsWith(BookmarkEndSrc)
                            && n.Attribute("id").Value == bookmark.Original.ID);
                        foreach (var img in imgs.ToArray())
                        {
                            img.ReplaceWith(XElement.Parse(bookmark.Original.OriginalHtml));
                        }
                    }

                    // Removes the default shape attribute added by DTD parsing; the dummy root is
                    // dropped by concatenating only its children.
                    FixDefaultValueBug(newNode);

                    var newText = string.Concat(newNode.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));

                    return RemoveExtraBRElement(newText);
                }
            }
            catch
            {
                // do nothing
            }

            return newStrHtml;
        }

        public static string FixBookmarksForOriginalText(string originalText)
        {
            // Removes an empty or blank name attribute from bookmark start and end images. The
            // text is serialized again only when such an image exists; otherwise, or on any
            // exception, the original text is returned rather than the filtered copy.
            try
            {
                if (string.IsNullOrWhiteSpace(originalText))
                {
                    return originalText;
                }

                var uploadedHtml = XmlUtils.FilterInvalidChars(originalText);
                var mixedNode = ParseHtml(string.Format("<dummy>{0}</dummy>", uploadedHtml));

                var imgs = mixedNode.Descendants("img").Where(n =>
                {
                    var attrSrc = n.Attribute("src");
                    var isBookmarksrc = attrSrc != null &&
                                   (attrSrc.Value.EndsWith(BookmarkStartSrc) || attrSrc.Value.EndsWith(BookmarkEndSrc));
                    var attrName = n.Attribute("name");
                    var hasEmptyName = attrName != null && string.IsNullOrWhiteSpace(attrName.Value);
                    return isBookmarksrc && hasEmptyName;
                }).ToArray();

                if (imgs.Any())
                {
                    foreach (var img in imgs)
                    {
                        img.Attribute("name").Remove();
                    }

                    FixDefaultValueBug(mixedNode);

                    return string.Concat(mixedNode.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));
                }
            }
            catch
            {
                // do nothing
            }

            return originalText;
        }

        private static void GenerateBookmarkList(string strHTML, List<Bookmark> bookmarkStarts, List<Bookmark> bookmarkEnds)
        {
            // For every img, reads src, id and name from its attribute text. A src containing
            // "/bookmark.gif" marks a start and "/bookmarkc.gif" an end, and all other images are
            // ignored. A missing id or name gives null, and the lists are appended to, not
            // cleared.
            foreach (Match img in _imgRegex.Matches(strHTML))
            {
                var attrs = img.Groups["attrs"].Value;
                // The attribute regexes are built right to left, so a repeated attribute yields
                // its last value. The name needs no boundary before it, so "id" also matches the
                // end of "data-runningid".
                var matchSrc = _srcRegex.Match(attrs);
                var src = matchSrc.Success ? matchSrc.Groups["attrValue"].Value : null;
                var matchId = _idRegex.Match(attrs);
                var id = matchId.Success ? matchId.Groups["attrValue"].Value : null;
                var matchName = _nameRegex.Match(attrs);
                var name = matchName.Success ? matchName.Groups["attrValue"].Value : null;

                if (matchSrc.Success)
                {
                    if (src.Contains(@"/bookmark.gif"))
                    {
                        bookmarkStarts.Add(new Bookmark { ID = id, Name = name, OriginalHtml = img.Value });
                    }
                    else if (src.Contains(@"/bookmarkc.gif"))
                    {
                        bookmarkEnds.Add(new Bookmark { ID = id, OriginalHtml = img.Value });
                    }
                }
            }
        }

        public static string FixBookmarksRenderingHtml(string paragraphHtml)
        {
            // Returns at once when there is no "bookmark.gif" text. Only images whose src contains
            // "bookmark.gif" are handled, which leaves out end images, since "bookmarkc.gif" does
            // not contain it.
            if (string.IsNullOrWhiteSpace(paragraphHtml)
                || paragraphHtml.Contains("bookmark.gif") == false)
            {
                return paragraphHtml;
            }

            try
            {
                var paragraphXml = ParseHtml(string.Format("<dummy>{0}</dummy>", paragraphHtml));

                foreach (var img in paragraphXml.Descendants("img"))
                {
                    var attrSrc = img.Attribute("src");
                    if (attrSrc != null
                        && !string.IsNullOrWhiteSpace(attrSrc.Value)
                        && attrSrc.Value.Contains(@"bookmark.gif"))
                    {
                        var attrName = img.Attribute("name");
                        if (attrName != null && !string.IsNullOrWhiteSpace(attrName.Value))
                        {
                            // Inserts an empty anchor whose id is the bookmark's name just before
                            // the image. The name goes into the markup as it is, and a parse
                            // failure falls to the catch, which returns the input.
                            var elementA = XElement.Parse(
                                                         string.Format("<a href=\"#\" id=\"{0}\"></a>", attrName.Value));
                            img.AddBeforeSelf(elementA);
                        }
                    }
                }

                FixDefaultValueBug(paragraphXml);

                return string.Concat(paragraphXml.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));
            }
            catch
            {
                // do nothing
            }

            return paragraphHtml;
        }

        public static string FixNonEditableContent(string newStrHtml, string originalStrHtml)
        {
            // Reconciles locked and bullet spans in edited HTML with the original, keyed by id.
            // The full list holds spans of class mceNonEditable or prNonDeletable. The editable
            // list holds prNonDeletable spans with data-canedit absent or "true". The non-editable
            // list holds mceNonEditable spans, plus prNonDeletable spans with data-canedit
            // "false". Added spans are removed, duplicates keep their first copy, deleted ones are
            // put back, and edited non-editable spans regain their original content. When nothing
            // needs fixing, or an exception is logged, newStrHtml is returned.
            try
            {
                if (originalStrHtml.IsNullOrWhiteSpace())
                {
                    return newStrHtml;
                }

                var strHTML = newStrHtml;

                // Empty input becomes the empty paragraph, so restored spans have a paragraph to
                // go into.
                if (strHTML.IsNullOrWhiteSpace())
                {
                    strHTML = emptyParagraphTextReplacement;
                }

                strHTML = XmlUtils.FilterInvalidChars(strHTML);

                var originalNode = ParseHtml(string.Format("<dummy>{0}</dummy>", originalStrHtml));
                var originalList = GenerateAllContentList(originalNode);
                var originalEditableContentList = GenerateEditableContentList(originalNode);
                var originalNonEditableContentList = GenerateNonEditableContentList(originalNode);

                var newNode = ParseHtml(string.Format("<dummy>{0}</dummy>", strHTML));
                // Empty bullet spans are dropped before the lists are built, so a span the user
                // emptied counts as deleted.
                newNode = RemoveEmptyPrNonDeletable(newNode);
                var newList = GenerateAllContentList(newNode);
                var newEditableContentList = GenerateEditableContentList(newNode);
                var newNonEditableContentList = GenerateNonEditableContentList(newNode);

                // These queries are lazy over lists of element references; detaching elements
                // below does not change the lists themselves.
                var newContentAdded = newList.Where(nc => originalList.All(oc => oc.Key != nc.Key));
                var newContentDuplicated = newList.GroupBy(nc => nc.Key).Where(g => g.Count() > 1);
                var originalContentDeleted = originalList.Where(oc => newList.All(nc => nc.Key != oc.Key));
                var changedEditableContent =
                    newEditableContentList.Join(originalEditableContentList, nel => nel.Key, oel => oel.Key, (nel, oel) => new { nel, oel })
                        .Where(a => a.nel.Value.ToString() != a.oel.Value.ToString())
                        .Select(a => new { Original = a.oel, New = a.nel });
                var changedNonEditableContent =
                    newNonEditableContentList.Join(originalNonEditableContentList, nel => nel.Key, oel => oel.Key, (nel, oel) => new { nel, oel })
                        .Where(a => a.nel.Value.ToString() != a.oel.Value.ToString())
                        .Select(a => new { Original = a.oel, New = a.nel });

                if (newContentAdded.Any()
                    || newContentDuplicated.Any()
                    || originalContentDeleted.Any()
                    || changedEditableContent.Any()
                    || changedNonEditableContent.Any())
                {
                    foreach (var kv in newContentAdded)
                    {
                        var element = kv.Value;
                        // An element whose parent is null was already detached along with an
                        // ancestor.
                        if (element.Parent != null)
                        {
                            element.Remove();
                        }
                    }

                    foreach (var duplicated in newContentDuplicated)
                    {
                        // Keeps the first element for each id in document order.
                        var dupls = duplicated.Select(g => g.Value).Skip(1);
                        foreach (var element in dupls)
                        {
                            if (element.Parent != null)
                                element.Remove();
                        }
                    }

                    var newFirstMixedNode = (XElement)newNode.FirstNode;
                    // Deleted containers that enclose a deleted numbered bullet are skipped.
                    // Numbered bullets, with ids starting "nonEditNumId_", go back at the very
                    // start of the first paragraph, or of the root when the first child is not a
                    // div or p.
                    foreach (var content in RemoveDuplicatedNonEditableContent(originalContentDeleted))
                    {
                        if (content.Key.StartsWith("nonEditNumId_"))
                        {
                            if (newFirstMixedNode.Name.LocalName.ToLower() == "p" ||
                                newFirstMixedNode.Name.LocalName.ToLower() == "div")
                            {
                                newFirstMixedNode.AddFirst(content.Value);
                            }
                            else
                            {
                                newNode.AddFirst(content.Value);
                            }
                        }

                        // Spans with ids starting "nonEditId_" are restored only when their
                        // data-type is not a deletable kind and no span with that id is already in
                        // the first paragraph.
                        if (content.Key.StartsWith("nonEditId_") && !IsDeletableContentType(content.Value) &&
                            !HasPrNonDeletableElement(newFirstMixedNode, content.Key))
                        {
                            // Fix to prBulletPoint not holding any contents
                            var newElement = content.Value;
                            var classAttribute = newElement.Attribute("class");
                            if (classAttribute != null && classAttribute.Value.Equals(CssPrNonDeletable, StringComparison.OrdinalIgnoreCase))
                            {
                                // A prNonDeletable span gets a single space as its content,
                                // whatever it held before.
                                newElement.Value = " ";
                            }

                            if (newFirstMixedNode.Name.LocalName.ToLower() == "p" ||
                                newFirstMixedNode.Name.LocalName.ToLower() == "div")
                            {
                                // The position comes from running ids. The span goes before the
                                // first child when that child's id is greater; otherwise a walk
                                // finds the last element whose id is not greater, climbing to the
                                // depth of the restored span.
                                var newElementRunningId = GetRunningId(newElement);
                                if (newFirstMixedNode.HasElements)
                                {
                                    try
                                    {
                                        // A first node that is text fails this cast, and the
                                        // handler below adds the span at the start instead.
                                        var tData = (XElement)newFirstMixedNode.FirstNode;
                                        var tDataRunningId = GetRunningId(tData);
                                        if (IsGreaterRunningId(tDataRunningId, newElementRunningId))
                                        {
                                            tData.AddBeforeSelf(newElement);
                                        }
                                        else
                                        {
                                            foreach (var node in newFirstMixedNode.Descendants().Skip(1))
                                            {
                                                var nodeRunningId = GetRunningId(node);
                                                // The walk stops at the first element that has no
                                                // running id and is not inside an id-carrying span,
                                                // at one whose id is greater than the restored one,
                                                // or at one that repeats the first child's id.
                                                if ((nodeRunningId == null && !IsInsideOfInjectedElement(node))
                                                    || IsGreaterRunningId(nodeRunningId, newElementRunningId)
                                                    || (IsGreaterRunningId(tDataRunningId, "0") && tDataRunningId == nodeRunningId))
                                                    break;
                                                // Each visited element is raised to the restored
                                                // span's depth before it becomes the current target.
                                                tData = GetTargetElementToBeInjected(node, nodeRunningId, newElementRunningId);
                                            }

                                            var targetElementRunningId = GetRunningId(tData);
                                            // A shallower target, with fewer id segments, takes
                                            // the span as its first child. Otherwise the span goes
                                            // after the target, or before it when the target has
                                            // no id. Restoring "1.3" among children "1.1", "1.2"
                                            // and "1.4": the walk stops at "1.4", and the span
                                            // goes after "1.2".
                                            if (IsTargetChildOrSiblingElement(targetElementRunningId, newElementRunningId))
                                            {
                                                tData.AddFirst(newElement);
                                            }
                                            else
                                            {
                                                if (targetElementRunningId == null)
                                                {
                                                    tData.AddBeforeSelf(newElement);
                                                }
                                                else
                                                {
                                                    tData.AddAfterSelf(newElement);
                                                }
                                            }
                                        }
                                    }
                                    catch (InvalidCastException)
                                    {
                                        newFirstMixedNode.AddFirst(newElement);
                                    }
                                }
                                else
                                {
                                    newFirstMixedNode.AddFirst(newElement);
                                }
                            }
                            else
                            {
                                // When the first child is not a div or p, the span is appended to
                                // the end of the root.
                                newNode.Add(newElement);
                            }
                        }
                    }

                    foreach (var eel in changedEditableContent)
                    {
                        var originalElement = eel.Original.Value;
                        var newElement = eel.New.Value;

                        if (originalElement.Parent != null)
                            originalElement.ReplaceWith(newElement);
                    }

                    foreach (var nel in changedNonEditableContent)
                    {
                        var originalElement = nel.Original.Value;
                        var newElement = nel.New.Value;

                        // The original element is still attached to the original tree, so
                        // ReplaceWith inserts a copy of it and the user's edit to the locked span
                        // is undone.
                        if (newElement.Parent != null)
                            newElement.ReplaceWith(originalElement);
                    }

                    // Port the attributes of the original root element
                    var originalFirstMixedNode = (XElement)originalNode.FirstNode;
                    // Root attributes are copied from the original only when the new first element
                    // has none of its own.
                    if (!newFirstMixedNode.HasAttributes
                        && originalFirstMixedNode.HasAttributes)
                    {
                        newFirstMixedNode.Add(originalFirstMixedNode.Attributes());
                    }

                    FixDefaultValueBug(newNode);

                    var newText = string.Concat(
                        newNode.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));

                    newText = RemoveExtraBRElement(newText);

                    return newText;
                }

            }
            catch (Exception e)
            {
                Log.Error("Failed to fix noneditable content. Exception: " + e);
            }

            return newStrHtml;
        }

        private static IEnumerable<KeyValuePair<string, XElement>> RemoveDuplicatedNonEditableContent(
            IEnumerable<KeyValuePair<string, XElement>> nonEditableContentList)
        {
            // The input is made into an array once, so the filters below do not enumerate the lazy
            // query again.
            var allNonEditableContent = nonEditableContentList as KeyValuePair<string, XElement>[] ??
                                        nonEditableContentList.ToArray();
            // Drops deleted items whose running id is a strict prefix path of a deleted numbered
            // bullet's id. With a deleted bullet at "2.1", a deleted item at "2" is dropped, while
            // "2.1" itself stays, since an equal path does not count as a child.
            var nonEditableBullets =
                allNonEditableContent.Where(kv => IsNonEditableBullet(kv.Value)).ToArray();
            allNonEditableContent =
                allNonEditableContent.Where(kv =>
                        !nonEditableBullets.Any(
                            kv2 => IsTargetChildElement(GetRunningId(kv.Value), GetRunningId(kv2.Value))))
                    .ToArray();
            return allNonEditableContent;
        }

        private static bool IsInsideOfInjectedElement(XElement childElement)
        {
            // True when any span ancestor carries a running id.
            var allAncestors = childElement.Ancestors(PrBulletPointSpanTag);
            foreach (var ancestor in allAncestors)
            {
                var ancestorRunningId = ancestor?.Attribute(AttributeDataRunningId)?.Value;
                if (!string.IsNullOrEmpty(ancestorRunningId))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsTargetChildElement(string sourceRunningId, string targetRunningId)
        {
            // True when source has fewer segments and each of its segments equals the target's
            // segment at the same position, so target lies under source: ("1.2", "1.2.4") is true,
            // while ("1.2", "1.3.4") and ("1.2", "1.2") are false.
            if (string.IsNullOrEmpty(sourceRunningId) || string.IsNullOrEmpty(targetRunningId)) return false;
            var sourceSplits = sourceRunningId.Split('.');
            var targetSplits = targetRunningId.Split('.');
            if (sourceSplits.Length >= targetSplits.Length) return false;
            return
                !sourceSplits.Where((t, i) => t != targetSplits[i]).Any();
        }

        private static bool IsTargetChildOrSiblingElement(string sourceRunningId, string targetRunningId)
        {
            // Compares only the number of segments: true when source is shallower, so ("1", "3.2")
            // is true although the paths share no prefix.
            if (string.IsNullOrEmpty(sourceRunningId) || string.IsNullOrEmpty(targetRunningId)) return false;
            var sourceSplits = sourceRunningId.Split('.').Length;
            var targetSplits = targetRunningId.Split('.').Length;
            return sourceSplits < targetSplits;
        }

        private static XElement GetTargetElementToBeInjected(XElement sourceElement, string sourceRunningId, string targetRunningId)
        {
            // Without a target id there is no depth to match, so the element is returned as it is.
            if (string.IsNullOrEmpty(targetRunningId)) return sourceElement;
            if (string.IsNullOrEmpty(sourceRunningId))
            {
                // An element without an id is replaced by its nearest ancestor that has one.
                var allAncestors = sourceElement.Ancestors();
                foreach (var ancestor in allAncestors)
                {
                    var ancestorRunningId = ancestor?.Attribute(AttributeDataRunningId)?.Value;
                    if (!string.IsNullOrEmpty(ancestorRunningId))
                    {
                        sourceElement = ancestor;
                        sourceRunningId = ancestorRunningId;
                        break;
                    }
                }
            }

            var sourceSplits = sourceRunningId.Split('.').Length;
            var targetSplits = targetRunningId.Split('.').Length;
            if (sourceSplits - targetSplits > 0)
            {
                var targetElement = sourceElement;
                for (var i = 0; i < sourceSplits - targetSplits; i++)
                {
                    targetElement = targetElement.Parent;
                }
                return targetElement ?? sourceElement;
            }
            return sourceElement;
        }

        private static List<KeyValuePair<string, XElement>> GenerateAllContentList(XElement html)
        {
            // Keys are the span id values, and a span without an id gets a null key.
            var allContent = html.Descendants(PrBulletPointSpanTag)
                .Where(el => el.Attribute("class")?.Value == CssMceNonEditable || el.Attribute("class")?.Value == CssPrNonDeletable)
                .Select(t => new KeyValuePair<string, XElement>(t.Attribute("id")?.Value, t));
            return allContent.ToList();
        }

        private static List<KeyValuePair<string, XElement>> GenerateEditableContentList(XElement html)
        {
            // A prNonDeletable span counts as editable unless data-canedit holds some value other
            // than "true".
            var allContent = html.Descendants(PrBulletPointSpanTag)
                .Where(el => el.Attribute("class")?.Value == CssPrNonDeletable
                                    && (el.Attribute("data-canedit") == null || el.Attribute("data-canedit")?.Value == "true"))
                .Select(t => new KeyValuePair<string, XElement>(t.Attribute("id")?.Value, t));
            return allContent.ToList();
        }

        private static List<KeyValuePair<string, XElement>> GenerateNonEditableContentList(XElement html)
        {
            var allContent = html.Descendants(PrBulletPointSpanTag)
                .Where(el => el.Attribute("class")?.Value == CssMceNonEditable ||
                    (el.Attribute("class")?.Value == CssPrNonDeletable && el.Attribute("data-canedit")?.Value == "false"))
                .Select(t => new KeyValuePair<string, XElement>(t.Attribute("id")?.Value, t));
            return allContent.ToList();
        }

        /// <summary>
        /// This removes empty pr-bullet-points. If we don't remove this element, server will complain when it tries to parse
        /// the whole string into a .NET XElement. Thanks Tinymce.
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        private static XElement RemoveEmptyPrNonDeletable(XElement html)
        {
            // Removes spans that have neither children nor text, whatever their class, and
            // prNonDeletable spans whose children hold no text.
            html.Descendants(PrBulletPointSpanTag).Where(
                el => (!el.HasElements && string.IsNullOrEmpty(el.Value))
                      || (el.HasElements && string.IsNullOrEmpty(el.Value) && el.Attribute("class")?.Value == CssPrNonDeletable)).Remove();
            return html;
        }

        public static bool IsDeletableContentType(XElement nonEditableContent)
        {
            // A missing or blank data-type counts as not deletable; a name unknown to the enum
            // makes Enum.Parse throw.
            var dataTypeAttr = nonEditableContent.Attribute("data-type");
            if (string.IsNullOrWhiteSpace(dataTypeAttr?.Value)) return false;
            var nonEditableContentType = (NonEditableContentType)Enum.Parse(typeof(NonEditableContentType), dataTypeAttr.Value);
            var deletableContentTypes = NonEditableContentType.FootnoteReference2007AndAbove |
                    NonEditableContentType.FootnoteReference2007AndBelow |
                    NonEditableContentType.EndnoteReference2007AndBelow |
                    NonEditableContentType.EndnoteReference2007AndAbove |
                    NonEditableContentType.Hyperlink;
            // True when every flag bit of the parsed type lies within the union of the footnote,
            // endnote and hyperlink types.
            return (deletableContentTypes & nonEditableContentType) == nonEditableContentType;
        }

        public static bool HasPrNonDeletableElement(XElement html, string id)
        {
            // Looks at every span, html itself included, whose id equals id; the class is not
            // checked.
            return html.DescendantsAndSelf(PrBulletPointSpanTag).Any(el => el.Attribute("id")?.Value == id);
        }

        public static string InjectRunningId(string htmlString)
        {
            // Input that already has any running id is returned as it is, so existing ids are not
            // renumbered; null and empty strings return too.
            if (string.IsNullOrEmpty(htmlString) || AttributeDataRunningIdRegex.IsMatch(htmlString))
            {
                return htmlString;
            }

            // Numbering starts below the dummy root. "<div><span/><span/></div><div/>" gives the
            // first div "1", its spans "1.1" and "1.2", and the second div "2".
            var xElement = ParseHtml(string.Format("<dummy>{0}</dummy>", htmlString));
            InjectChildElementRunningId(xElement, "");
            FixDefaultValueBug(xElement);
            return string.Concat(xElement.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));
        }

        private static void InjectChildElementRunningId(XElement rootNode, string seqNumber)
        {
            var count = 1;
            foreach (var el in rootNode.Elements())
            {
                // Numbering restarts at 1 under each parent, with the parent's path as prefix;
                // text nodes take no number.
                var currentIncrementNumber = string.IsNullOrEmpty(seqNumber) ? count.ToString() : $"{seqNumber}.{count}";
                var runningId = new XAttribute(AttributeDataRunningId, currentIncrementNumber);
                el.Add(runningId);
                count++;

                if (el.HasElements)
                {
                    InjectChildElementRunningId(el, currentIncrementNumber);
                }
            }
        }

        public static string CleanupRunningId(string htmlString)
        {
            if (string.IsNullOrEmpty(htmlString))
            {
                return htmlString;
            }

            // Removes every running id attribute with its leading whitespace, wherever it appears
            // inside a tag.
            htmlString = AttributeDataRunningIdRegex.Replace(htmlString, string.Empty);
            return htmlString;
        }

        public static string GetRunningId(XElement element)
        {
            // A null element or a missing attribute gives null.
            return element?.Attribute(AttributeDataRunningId)?.Value;
        }

        public static bool IsGreaterRunningId(string runningId1, string runningId2)
        {
            try
            {
                // Null, empty or equal ids are never counted as greater.
                if (string.IsNullOrEmpty(runningId1) || string.IsNullOrEmpty(runningId2) || runningId1 == runningId2)
                {
                    return false;
                }

                var runningId1Splits = runningId1.Split('.');
                var runningId2Splits = runningId2.Split('.');
                var max = runningId1Splits.Length > runningId2Splits.Length ? runningId1Splits.Length : runningId2Splits.Length;
                for (var i = 0; i < max; i++)
                {
                    // Segments compare as integers, with a missing or empty segment counting as 0.
                    // "1.10" is greater than "1.9", and "1.2" equals "1.2.0", so that pair gives
                    // false. A non-numeric segment makes int.Parse throw, and the result is then
                    // false.
                    var num1 = (i >= runningId1Splits.Length || string.IsNullOrEmpty(runningId1Splits[i])) ? 0 : int.Parse(runningId1Splits[i]);
                    var num2 = (i >= runningId2Splits.Length || string.IsNullOrEmpty(runningId2Splits[i])) ? 0 : int.Parse(runningId2Splits[i]);
                    if (num1 != num2)
                    {
                        return num1 > num2;
                    }
                }
            }
            catch (FormatException)
            {
            }
            return false;
        }

        public static bool IsNonEditableBullet(XElement el)
        {
            // Requires a span element whose class is exactly mceNonEditable and whose id starts
            // with "nonEditNumId_", ignoring case for the prefix.
            return el.Name.LocalName.ToLower() == PrBulletPointSpanTag && el.Attribute("class")?.Value == CssMceNonEditable
                && el.Attribute("id")?.Value?.StartsWith("nonEditNumId_", StringComparison.OrdinalIgnoreCase) == true;
        }

        public static TagOffset ConvertToActualStartEnd(string html, int index, int length)
        {
            // Maps a range in tag-free text to positions in raw HTML. start and end are counted
            // down through the text groups: the group where start falls sets Start, and the group
            // where end falls sets Length and ends the walk. "<b>ab</b><i>cd</i>" with index 1 and
            // length 2 gives Start 4 and Length 10, spanning "b</b><i>cd"; the +1 takes in the
            // character at index + length. A range that ends past the last group leaves Length at
            // 0.
            var tagOffsets = new TagOffset();
            var start = index;
            var end = index + length;

            foreach (Match match in ExtractContentRegex.Matches(html))
            {
                var group = match.Groups["text"];
                var groupLength = group.Length;

                if (start >= 0 && start < groupLength)
                {
                    tagOffsets.Start = group.Index + start;
                }

                if (end >= 0 && end < groupLength)
                {
                    // It is impossible that if length is 0, index, start, end should be the same.
                    // Here is the minimum size restriction for allowing combining & annotation.
                    // It expands by expecting corresponding html for actual text are continuous.
                    tagOffsets.Length = group.Index + end - tagOffsets.Start + 1;

                    // Found an index in this content, so break.
                    break;
                }

                // After each group, both counters drop by its length, so they stay relative to the
                // next group.
                start -= groupLength;
                end -= groupLength;
            }

            return tagOffsets;
        }

        public static string StripAllTags(string html)
        {
            // Null is treated as an empty string.
            return AnyTagRegex.Replace(html ?? string.Empty, string.Empty);
        }

        public static string StripNonTrackChangeTags(XmlNode xmlDiff)
        {
            // Works on OuterXml, so entities are still encoded at this point.
            return NonTrackChangeTagRegex.Replace(xmlDiff.OuterXml, string.Empty);
        }

        public static TrackChangeTagOffsets ExtractTrackChangeOffsets(XmlNode xmlDiff)
        {
            // Decoding makes each entity count as one character, so offsets are counted in text
            // characters.
            var trackChangeText = HttpUtility.HtmlDecode(StripNonTrackChangeTags(xmlDiff));
            var trackChangeOffsets = new TrackChangeTagOffsets();
            // Characters of markup and deleted text seen so far that do not appear in the
            // resulting text.
            var diff = 0;

            foreach (Match match in TrackChangeTagRegex.Matches(trackChangeText))
            {
                var matchValue = match.Value;
                var group = match.Groups["text"];
                var groupLength = group.Length;
                // Starts are positions in the text after the changes, with deleted text gone and
                // inserted text kept. "ab<xdf:del>cd</xdf:del>ef<xdf:ins>gh</xdf:ins>" gives a
                // delete at 2 of length 2 and an insert at 4 of length 2, since "gh" starts at 4
                // in "abefgh".
                var offset = match.Index - diff;
                if (offset <= 0) offset = 0;

                if (matchValue.Contains("xdf:del")) // deleted
                {
                    // as start tag accounts for 0 character in the clean text, 
                    // so it have to be removed from the offset.
                    // For the end tag, it is not necessary.
                    trackChangeOffsets.AllChanges.Add(new TagOffsetWithType
                    {
                        Type = OffsetTypes.Delete,
                        Start = offset,
                        Length = groupLength,
                        Diff = -groupLength
                    });
                    // A deletion's tags and text are both absent from the resulting text.
                    diff += match.Length;
                }
                else if (matchValue.Contains("xdf:ins")) // inserted
                {
                    trackChangeOffsets.AllChanges.Add(new TagOffsetWithType
                    {
                        Type = OffsetTypes.Insert,
                        Start = offset,
                        Length = groupLength,
                        Diff = groupLength
                    });
                    // For an insertion only the tags are absent; its text stays.
                    diff += match.Length - groupLength;
                }
            }

            // Combine delete tags followed with insert tags
            TagOffsetWithType del = null;
            // The loop runs over a copy because joined inserts are removed from AllChanges inside
            // it.
            foreach (var change in trackChangeOffsets.AllChanges.ToArray())
            {
                if (change.Type == OffsetTypes.Delete)
                {
                    del = change;
                }
                else if (del != null && change.Start == del.Start)
                {
                    // Only process the non empty to save a little memory
                    // If it is empty it will be removed during serialize and unserialized as nothing
                    if (change.Length > 0)
                    {
                        // The insert is folded into the delete, so deleting 3 and inserting 5 at
                        // the same start become one Joined entry with Length 3 and Diff 2. An
                        // empty insert stays in the list. Either way del is cleared, so one delete
                        // joins at most one insert.
                        trackChangeOffsets.AllChanges.Remove(change);
                        del.Type = OffsetTypes.Joined;
                        del.Diff += change.Diff;
                    }

                    del = null;
                }
            }

            return trackChangeOffsets;
        }

        public static TagOffset ApplyOffsets(TrackChangeTagOffsets trackChangeOffsets, int commentStart, int commentLength)
        {
            var originalStart = commentStart;
            var originalLength = commentLength;

            // Moves the comment range through each change in AllChanges order. commentEnd and
            // chEnd are inclusive end positions recomputed on every pass, so each change sees the
            // range as already adjusted by the earlier ones.
            foreach (var offset in trackChangeOffsets.AllChanges)
            {
                var commentEnd = commentStart + commentLength - 1;
                var chStart = offset.Start;
                var chLength = offset.Length;
                var diff = offset.Diff;
                var chEnd = chStart + chLength - 1;

                if (offset.Type == OffsetTypes.Joined)
                {
                    if (commentStart <= chStart)
                    {
                        if (commentEnd < chStart)
                        {
                            // T: ^ + - - - - -$
                            // C:  ^ + - - -$
                            // A:
                        }
                        else if (commentEnd > chEnd)
                        {
                            // T:  ^ + - $
                            // C: ^ + - - - - - - - - -$
                            // A:    + - $ + - - - - - -
                            commentLength += diff;
                        }
                        else
                        {
                            // T:  ^ + - - $
                            // C: ^ + - - $
                            // A:    + - $
                            commentLength = chEnd + diff - commentStart + 1;
                        }
                    }
                    else if (commentStart < chEnd)
                    {
                        if (commentEnd > chEnd)
                        {
                            // T: ^ + - $
                            // C:  ^ + - - - - - - - - - - $
                            // A:            + - $ + - - - -
                            commentLength = commentEnd + diff - chStart + 1;
                            commentStart = chStart;
                        }
                        else
                        {
                            // T: ^ + - - - - - $
                            // C:  ^ + - - $
                            // A:            + - $
                            commentLength = chLength + diff;
                            commentStart = chStart;
                        }
                    }
                    else
                    {
                        // T: ^ + - $
                        // C:      ^ + - - $
                        // A:          ^ + - $
                        commentStart += diff;
                    }
                }
                else if (offset.Type == OffsetTypes.Delete)
                {
                    // A delete at 2 of length 2 moves a comment at 5 of length 3 to start 3, and
                    // shortens a comment from 1 of length 5 to length 3.
                    if (commentStart < chStart)
                    {
                        if (commentEnd < chStart)
                        {
                            // T: ^ + - - - - - $
                            // C:  ^ + - - - $
                            // A:
                        }
                        else if (commentEnd > chEnd)
                        {
                            // T:  ^ + - $
                            // C: ^ + - - - - - - - - - - $
                            // A:    - - -  - - - - - - $
                            commentLength -= chLength;
                        }
                        else
                        {
                            // T:  ^ + - - - $
                            // C: ^ + - - - $
                            // A:    - - - $
                            commentLength -= commentEnd - chStart + 1;
                        }
                    }
                    else if (commentStart < chEnd)
                    {
                        if (commentEnd > chEnd)
                        {
                            // T: ^ + - $
                            // C:  ^ + - - - - - - - - - - $
                            // A:        - - -  - - - - - $
                            commentLength -= chEnd - commentStart + 1;
                            commentStart = chStart;
                        }
                        else
                        {
                            // T: ^ + - - - - - - $
                            // C:  ^ + - - $
                            // A:        - - $
                            commentLength = 0;
                            commentStart = chStart;
                        }
                    }
                    else
                    {
                        // T: ^ + - - - $
                        // C:          ^ + - $
                        // A:    ^ + - $
                        commentStart -= chLength;
                    }
                }
                else if (offset.Type == OffsetTypes.Insert)
                {
                    // An insert at 4 of length 2 lengthens a comment from 1 of length 5 to length
                    // 7, and moves a comment that starts at 4 to 6.
                    if (commentStart < chStart)
                    {
                        if (commentEnd < chStart)
                        {
                            // T: ^ + - $
                            // C: ^ + - $
                            // A: ^ + - $
                        }
                        else
                        {
                            // T: ^ + - - - - $
                            // C: ^ + - - $
                            // A: ^ + - - - - + - $
                            commentLength += chLength;
                        }
                    }
                    else
                    {
                        // T: ^ + - $
                        // C:   ^ + - - - $
                        // A:    + - - - - ^ + - $
                        commentStart += chLength;
                    }
                }
            }

            return SafeCreateTagOffsets(commentStart, commentLength);
        }

        public static TagOffset SafeCreateTagOffsets(int commentStart, int commentLength)
        {
            // A negative start empties the range as well, while a negative length alone is set to
            // 0.
            if (commentStart < 0)
            {
                commentStart = 0;
                commentLength = 0;
            }

            if (commentLength < 0)
            {
                commentLength = 0;
            }

            return new TagOffset
            {
                Start = commentStart,
                Length = commentLength
            };
        }

        /// <summary>
        /// Add root Url to the relative path.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="rootUrl"></param>
        /// <returns></returns>
        public static string StandardizeRelativePaths(string url, string rootUrl)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return url;
            }

            url = url.Replace(" src=\"ViewDocImage.aspx?", string.Format(" src=\"{0}Review/ViewDocImage.aspx?", rootUrl));

            return DetectRelativePathRegex.Replace(url, string.Format(" src=\"{0}", rootUrl));
        }

        /// <summary>
        /// Get paragraphs.mapfile stream
        /// </summary>
        /// <param name="mapFile"></param>
        /// <param name="edit">EditDTO</param>
        /// <returns>IList</returns>
        public static IList GetParagraphInRange(Stream mapFile, EditDTO edit)
        {
            // A null edit gives null.
            if (edit == null)
            {
                return null;
            }
            return GetParagraphInRange(mapFile, edit.StartParagraphId, edit.EndParagraphId);
        }

        /// <summary>
        /// Compare two paragraph IDs
        /// </summary>
        /// <param name="a">Paragraph ID</param>
        /// <param name="b">Paragraph ID</param>
        /// <returns>-1, 0, 1, against the bigger is 1</returns>
        public static int CompareParagraphId(string a, string b)
        {
            // Null or blank ids parse to null.
            return CompareParagraphIdParts(ParseParagraphId(a), ParseParagraphId(b));
        }

        public static int CompareParagraphIdParts(string[] a, string[] b)
        {
            // Only the shared leading segments are compared, so "3.1" and "3" compare equal. Each
            // pair is left-padded with zeros to one width, so "9" against "10" is compared as "09"
            // against "10". The result is string.CompareTo's value, so only its sign is
            // meaningful.
            int length = Math.Min(a.Length, b.Length);
            for (int i = 0; i < length; i++)
            {
                int result = a[i].PadLeft(b[i].Length, '0').CompareTo(b[i].PadLeft(a[i].Length, '0'));
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }

        public static string[] ParseParagraphId(string paragraphId)
        {
            if (string.IsNullOrWhiteSpace(paragraphId))
            {
                return null;
            }
            // "12.3.v2" becomes "12.3" and then {"12", "3"}; the ".v" search ignores case.
            var versionPos = paragraphId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase);
            if (versionPos != -1)
            {
                paragraphId = paragraphId.Substring(0, versionPos);
            }
            return paragraphId.Split('.');
        }

        /// <summary>
        /// Query the paragraphs.mapfile data between specify paragraphId
        /// Because query will need to return more than one value, it uses yet another Stream instead of XmlReader.
        /// </summary>
        /// <param name="mapFile">paragraphs.mapfile stream</param>
        /// <param name="startId">Start paragraphId</param>
        /// <param name="endId">End paragraphId</param>
        /// <returns></returns>
        public static IList GetParagraphInRange(Stream mapFile, string startId, string endId)
        {
            // Collects the paragraphId values of "paragraph" elements in the map file that fall
            // between startId and endId, in file order. Returns null when a bound is missing or
            // nothing matches. mapFile is passed to Utils.CloseStreamSilent on every exit, so the
            // caller must not use it afterwards.
            if (string.IsNullOrEmpty(startId) || string.IsNullOrEmpty(endId))
            {
                return null;
            }
            IList paraIds = new ArrayList();

            // texts[0].innerHTML -> <div paragraphId="914" sourceContent="" isNewHardPara="true" barId="">..</div>
            XmlReader r = null;
            try
            {
                // With XmlResolver null, no external resources are fetched while reading.
                r = new XmlTextReader(mapFile) { XmlResolver = null };
                r.Read();
                while (!r.EOF)
                {
                    // read next node
                    if (r.NodeType == XmlNodeType.Element)
                    {
                        // the element we want
                        if (r.Name.Equals("paragraph"))
                        {
                            string paraId = r.GetAttribute("paragraphId");
                            // Dotted ids are compared segment by segment after version suffixes
                            // are stripped; ids without dots go to the else branch below.
                            if (paraId.Contains("."))
                            {
                                // format like startId="31.1" endId="33.2.5"
                                string puredStartId = startId;
                                string puredEndId = endId;
                                string purePara = paraId;
                                if (puredStartId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase) > 0)
                                {
                                    puredStartId = puredStartId.Substring(0, puredStartId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase));
                                }
                                if (puredEndId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase) > 0)
                                {
                                    puredEndId = puredEndId.Substring(0, puredEndId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase));
                                }
                                if (purePara.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase) > 0)
                                {
                                    purePara = purePara.Substring(0, purePara.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase));
                                }
                                string[] startPara = puredStartId.Split('.');
                                string[] endPara = puredEndId.Split('.');
                                string[] checkingPara = purePara.Split('.');
                                // The exact start id is taken at once unless the range is a single
                                // id; the exact end id is taken and ends the whole read.
                                if (paraId.Equals(startId) && !startId.Equals(endId))
                                {
                                    paraIds.Add(paraId);
                                    r.Read();
                                    continue;
                                }
                                else if (paraId.Equals(endId))
                                {
                                    paraIds.Add(paraId);
                                    break;
                                }
                                else
                                {
                                    // compare one by one portion
                                    for (int i = 0; i < checkingPara.Length; i++)
                                    {
                                        // When the paragraph id has more segments than a bound, s
                                        // or e stays on that bound's last segment.
                                        int s = startPara.Length > i ? i : (startPara.Length - 1);
                                        int e = endPara.Length > i ? i : (endPara.Length - 1);
                                        // Segments are left-padded with zeros to one width so that
                                        // string comparison follows numeric order: "9" and "10"
                                        // compare as "09" and "10".
                                        if (s == e && !(endPara[e].Length == startPara[s].Length))
                                        {
                                            startPara[s] = startPara[s].PadLeft(endPara[e].Length, '0');
                                            endPara[e] = endPara[e].PadLeft(startPara[s].Length, '0');
                                        }
                                        if (!(checkingPara[s].Length == startPara[s].Length))
                                        {
                                            startPara[s] = startPara[s].PadLeft(checkingPara[s].Length, '0');
                                            checkingPara[s] = checkingPara[s].PadLeft(startPara[s].Length, '0');
                                        }
                                        if (!(checkingPara[e].Length == endPara[e].Length))
                                        {
                                            endPara[e] = endPara[e].PadLeft(checkingPara[e].Length, '0');
                                            checkingPara[e] = checkingPara[e].PadLeft(endPara[e].Length, '0');
                                        }
                                        // earlier than lower limit
                                        if (checkingPara[s].CompareTo(startPara[s]) < 0)
                                        {
                                            // Being below the start or above the end stops
                                            // checking this paragraph only; reading goes on with
                                            // the next element.
                                            break;
                                        }
                                        // late than upper limit
                                        else if (checkingPara[e].CompareTo(endPara[e]) > 0)
                                        {
                                            break;
                                        }
                                        else if (checkingPara[s].CompareTo(startPara[s]) >= 0 &&
                                            checkingPara[e].CompareTo(endPara[e]) <= 0)
                                        {
                                            // A paragraph is taken once its last segment lies
                                            // within both bounds.
                                            if (i == checkingPara.Length - 1)
                                            {
                                                paraIds.Add(paraId);
                                                break;
                                            }
                                            else
                                            {
                                                // Once a segment is strictly above the start bound,
                                                // the later start segments no longer apply.
                                                // startPara is cut after s, and later indices reuse
                                                // its last kept segment, which the paragraph already
                                                // exceeds.
                                                if (checkingPara[s].CompareTo(startPara[s]) > 0)
                                                {
                                                    // if lower limit is larger, break the query
                                                    // "35" "35.3" "35.3.2", lower = "35.11"
                                                    // for case "35.3", lower=3.2, "35"<"36" and "3"<"11" so break.
                                                    // "34" "34.3" "34.3.2", lower = "35.11"
                                                    // for case "34", all further checking lead to larger than start...
                                                    // but if lower is "36.11" then never reach this part.
                                                    // so consider the situation that lower limit is example ".36.2"
                                                    // then condition "36.xx" will come later.
                                                    if (startPara.Length > s + 1)
                                                    {
                                                        List<string> startParaList = new List<string>(startPara);
                                                        startParaList.RemoveRange(s + 1,
                                                            (startParaList.Capacity) - 1 - s);
                                                        startPara = startParaList.ToArray();
                                                    }
                                                }
                                                // The same cut is made to the end bound once a
                                                // segment is strictly below it.
                                                if (checkingPara[e].CompareTo(endPara[e]) < 0)
                                                {
                                                    // if lower limit is larger, break the query
                                                    // "35" "35.3" "35.3.2", upper = "35.1"
                                                    // for case "35.3", upper=3.2, "35"<35 and "3">1 so break.
                                                    // "34" "34.3" "34.3.2", upper = "35.1"
                                                    // for case "34", all further checking lead to larger than start...
                                                    // but if upper is "36.2" then never reach this part.
                                                    // so consider the situation that upper limit is example ".35.2"
                                                    // then condition "35.xx" will come later.
                                                    if (endPara.Length > e + 1)
                                                    {
                                                        List<string> endParaList = new List<string>(endPara);
                                                        endParaList.RemoveRange(e + 1, (endParaList.Capacity) - 1 - e);
                                                        endPara = endParaList.ToArray();
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                string puredStartId = startId;
                                string puredEndId = endId;
                                // Ids without dots are compared with the first segment of each
                                // bound as plain strings, without the zero padding used above;
                                // reaching the end bound's first segment ends the read.
                                if (puredStartId.Contains("."))
                                {
                                    puredStartId = puredStartId.Substring(0, puredStartId.IndexOf("."));
                                }
                                if (puredEndId.Contains("."))
                                {
                                    puredEndId = puredEndId.Substring(0, puredEndId.IndexOf("."));
                                }
                                if (paraId.CompareTo(puredStartId) >= 0
                                && paraId.CompareTo(puredEndId) <= 0)
                                {
                                    // the ID with value between start and endID
                                    paraIds.Add(paraId);
                                    if (paraId.Equals(puredEndId))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    r.Read();
                }
                // An empty result is reported as null rather than as an empty list.
                if (paraIds.Count > 0)
                {
                    return paraIds;
                }
                return null;
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                }
                Utils.CloseStreamSilent(mapFile);
            }
        }

        public static bool ValidataStartAndEndParagraphId(string startId, string endId)
        {
            // Returns false only when, at the first differing segment of the shared length, start
            // is greater than end after zero padding; equal prefixes such as "3" and "3.2" give
            // true. "3.9" and "3.10" compare "09" with "10" and give true. Suffixes after ".v" are
            // ignored.
            string puredStartId = startId;
            string puredEndId = endId;
            if (puredStartId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase) > 0)
            {
                puredStartId = puredStartId.Substring(0, puredStartId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase));
            }
            if (puredEndId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase) > 0)
            {
                puredEndId = puredEndId.Substring(0, puredEndId.LastIndexOf(".v", StringComparison.OrdinalIgnoreCase));
            }
            string[] startPara = puredStartId.Split('.');
            string[] endPara = puredEndId.Split('.');
            int para_length = startPara.Length > endPara.Length ? endPara.Length : startPara.Length;
            for (int i = 0; i < para_length; i++)
            {
                if (!(endPara[i].Length == startPara[i].Length))
                {
                    startPara[i] = startPara[i].PadLeft(endPara[i].Length, '0');
                    endPara[i] = endPara[i].PadLeft(startPara[i].Length, '0');
                }
                if (startPara[i].CompareTo(endPara[i]) > 0)
                {
                    return false;
                }
                if (startPara[i].CompareTo(endPara[i]) < 0)
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Remove all whitespace (line carriage, tabs, etc)
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static string CleanWhiteSpace(string line)
        {
            return Regex.Replace(line, @"\s+", "");
        }

        /// <summary>
        /// Close &lt;br&gt; to &lt;br /&gt; for XML strict
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string CloseBRTag(string s)
        {
            if (s != null)
            {
                // Only these exact spellings are closed; other br tags with attributes are left as
                // they are.
                s = s.Replace("<br clear=\"all\" style=\"page-break-before:always\">",
                              "<br clear=\"all\" style=\"page-break-before:always\" />");
                s = s.Replace("<br clear=\"all\">", "<br clear=\"all\" />");

                s = s.Replace("<br>", elementBR);
            }

            return s;
        }

        /// <summary>
        /// Function to clean up string after combining of HTML spans, etc
        /// </summary>
        /// <param name="s">String </param>
        /// <returns></returns>
        public static string RemoveHtmlFormatingFromFieldCode(string s, out string rich1, out string rich2)
        {
            // Same tag-removing scan as RemoveHtmlFormating, also reporting the removed tags. Tags
            // without "</" are appended to rich1 and closing tags to rich2, in scan order:
            // "<b><i>x</i></b>" gives "x", rich1 "<b><i>" and rich2 "</i></b>".
            string result = s;
            rich1 = string.Empty;
            rich2 = string.Empty;
            string original;
            int index = 0;
            int start;
            string pre = string.Empty;
            string post = string.Empty;
            string content = string.Empty;

            while (index < s.Length)
            {
                start = index;
                while (index < s.Length && (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                    index++;

                pre += s.Substring(start, index - start);

                if (index == s.Length)
                {
                    break;
                }

                if (s[index] == '<')
                {
                    start = index;
                    while (s[index] != '>' && index < s.Length)
                    {
                        index++;
                        if (index == s.Length)
                            break;
                    }
                    if (!(s.Length - start < index - start + 1))
                    {
                        pre += s.Substring(start, index - start + 1);
                        original = s.Substring(start, index - start + 1);
                        if (!original.Contains("</")) rich1 = rich1 + original;
                        else rich2 = rich2 + original;
                        // Replace removes every copy of this tag text, and each later copy the
                        // scan meets is appended to rich1 or rich2 again.
                        result = result.Replace(original, "");
                    }

                    if (index == s.Length)
                        break;
                    index++;
                    if (index == s.Length)
                    {
                        break;
                    }
                }
                else
                {
                    if (s[index] == '&')
                    {
                        start = index;
                        //named entity-like string. something like &amp; or &nbsp; <= added html named entity space
                        if (index + 6 < s.Length && s.Substring(start, 6) == nbspEntityNamed)
                        {
                            pre += nbspEntityNamed;
                            index += 6;

                        }
                        else
                        {
                            //numbered entity-like string. something like &39; or &160;
                            string htmlNumberedEntityRegKey = "&#[0-9]{3};";
                            var regExp = new Regex(htmlNumberedEntityRegKey);
                            if (index + 6 < s.Length && regExp.IsMatch(s.Substring(start, 6)))
                            {
                                pre = string.Empty;
                                index += 6;

                            }
                            else
                            {
                                htmlNumberedEntityRegKey = "&#[0-9]{2};";
                                regExp = new Regex(htmlNumberedEntityRegKey);
                                if (index + 5 < s.Length && regExp.IsMatch(s.Substring(start, 5)))
                                {
                                    pre = string.Empty;
                                    index += 5;

                                }
                                else
                                {

                                    start = index;
                                    while (index < s.Length && !char.IsControl(s[index]) &&
                                           !char.IsWhiteSpace(s[index]) &&
                                           s[index] != '<')
                                        index++;

                                    content = s.Substring(start, index - start);

                                    start = index;
                                    while (index < s.Length &&
                                           (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                                        index++;
                                    post += s.Substring(start, index - start);

                                    pre = string.Empty;
                                    post = string.Empty;
                                }
                            }

                        }
                    }
                    else
                    {
                        start = index;
                        while (index < s.Length && !char.IsControl(s[index]) &&
                               !char.IsWhiteSpace(s[index]) &&
                               s[index] != '<' && s[index] != '&')
                            index++;

                        content = s.Substring(start, index - start);

                        start = index;
                        while (index < s.Length &&
                               (char.IsControl(s[index]) || char.IsWhiteSpace(s[index])))
                            index++;
                        post = s.Substring(start, index - start);

                        pre = string.Empty;
                        post = string.Empty;
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Remove duplicate whitespace
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static string RemoveWhiteSpace(string line)
        {
            // Each run of whitespace, newlines included, becomes one space.
            return Regex.Replace(line, @"\s+", " ");
        }

        public static string ReplaceFontStyleElement(string inStyle, string pattern)
        {
            try
            {
                // Removes every declaration that starts with pattern from a style string, reading
                // the value with ExtractHTMLPart on each pass and repeating while pattern remains.
                // "color:red;font-size:10pt;" with pattern "font-size:" becomes "color:red;". Any
                // exception, including a null inStyle, returns inStyle as it stood.
                if (inStyle.Trim() != "")
                {
                    do
                    {
                        string previousStyle = inStyle;
                        string replaceValue = ExtractHTMLPart(inStyle, new char[]{';'}, pattern, true);
                        if (inStyle.Contains(";"))
                        {
                            inStyle = inStyle.Replace(pattern + replaceValue + ";", "");

                        }
                        else
                        {
                            inStyle = inStyle.Replace(pattern + replaceValue, "");
                        }
                        // If removal with the semicolon changed nothing, the declaration is
                        // removed without it.
                        if (inStyle == previousStyle)
                        {
                            inStyle = inStyle.Replace(pattern + replaceValue, "");
                        }
                    } while (inStyle.Contains(pattern));

                }
                return inStyle;

            }
            catch (System.Exception)
            {
                return inStyle;
            }
        }

        /// <summary>
        /// Retrieve a string after prefix
        /// </summary>
        /// <param name="s"></param>
        /// <param name="sytleName"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string RetrieveSpecificStyleValue(string s, string sytleName, string prefix)
        {
            // Finds sytleName, then prefix after it, then returns the quoted text that follows.
            // "<font face=\"Arial\">" with sytleName "font" and prefix "face" gives "Arial". When
            // a later step finds nothing, the string as trimmed so far is returned instead of a
            // value.
            if (s != null)
            {
                int i = s.IndexOf(sytleName);
                if (i >= 0)
                {
                    s = s.Substring(i, s.Length - i);
                    i = s.IndexOf(prefix);
                    if (i > 0)
                    {
                        s = s.Substring(i, s.Length - i);
                        i = (s.IndexOf("\"") > 0) ? s.IndexOf("\"") : s.IndexOf("'");
                        if (i > 0)
                        {
                            if (i == 0 && s.Length < 1) ++i;
                            else ++i;
                            s = s.Substring(i, s.Length - i);
                            i = (s.IndexOf("\"") > 0) ? s.IndexOf("\"") : s.IndexOf("'");
                            if (i > 0) s = s.Substring(0, i);
                        }
                    }
                }
            }

            return s;
        }

        public static string RetrieveStyleValue(string s, string prefix)
        {
            // Returns the rule body that follows prefix, with braces turned into semicolons:
            // "p.x{color:red}span{}" with prefix "p.x" gives ";color:red;". A missing prefix gives
            // "". A missing "}" also gives "", because the cut length becomes 0. A null argument
            // returns s unchanged.
            if (s != null && prefix != null)
            {
                int i = s.IndexOf(prefix);
                if (i >= 0)
                {
                    s = s.Substring(i, s.Length - i);
                    i = s.IndexOf("}");

                    if (i == 0 && s.Length < 1) ++i;
                    else ++i;
                    s = s.Substring(0, i);
                }
                else
                {
                    return "";
                }
                return s.Replace(prefix, "").Replace("{", ";").Replace("}", ";");
            }
            else return s;
        }

        /// <summary>
        /// QD to clean up tiny mce c-p generated html formatting
        /// What can be added for further clean-up, which types of tags needed not shown
        /// in this case
        /// html and head tags is taken out by separate functions
        /// class is taken out by carrying out colour:;background-color etc in p;span; b and i
        /// No solution for now for undersore class
        /// 	string cleanone = @"</?(?i:html|head|XML:NAMESPACE|o:p|st1:time*)(.|\n)*?>";
        ///	string cleanclass = @"</?(?i:class)(.|\n)*?>";
        ///	string cleani = @"<(?i:" + @"/i|i" + @")>";
        ///	string cleanb = @"<(?i:" + @"/b|b" + @")>";
        /// Sample html chunk for the tags to be clean up is : 
        ///      <p class="MsoNormal"><b><font face="Verdana"></b></font></p>
        ///      <p style="text-autospace: ; background-color: #ffffff"><strong><font face="Verdana"></strong></font></p>        
        /// </summary>
        /// <param name="s">string to be cleaned up</param>
        /// <param name="p">pattern</param>
        /// <param name="r">replsacement</param>
        public static string TinyMCECleanUpFormat(string s, string p, string r)
        {
            // p goes into the pattern as given and matches as a tag-name prefix, ignoring case, so
            // p "b" also matches "<br>" and "<body>". Each matching opening or closing tag, up to
            // its first '>', is replaced with r.
            s = System.Text.RegularExpressions.Regex.Replace(s, @"</?(?i:" + p + ")(.|\n)*?>", r);
            return s;
        }

        /// <summary>
        /// Normalizes newline characters to Environment.NewLine
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static string NormalizeNewLineCharacters(string line)
        {
            if (line != null)
            {
                // CR LF, LF CR, LF and CR each become one Environment.NewLine; null is returned as
                // it is.
                line = DetectNewLineCharacters.Replace(line, Environment.NewLine);
            }

            return line;
        }

        public static void FixDefaultValueBug(XElement html)
        {
            // Parsing against the XHTML DTD in ParseHtml gives anchors a default shape="rect",
            // which would otherwise be written out. Every shape equal to "rect" is removed,
            // including one the input set itself.
            foreach (var el in html.Descendants("a"))
            {
                var shapeAttribute = el.Attribute("shape");
                if (shapeAttribute != null && shapeAttribute.Value == "rect")
                {
                    shapeAttribute.Remove();
                }
            }
        }

        public static string RemoveExtraBRElement(string htmlString)
        {
            // Strips every tara-styled br unless the string is exactly the empty-paragraph markup,
            // which keeps its br.
            if (htmlString != emptyParagraphTextReplacement)
            {
                return htmlString.Replace(elementBRWithTaraStyleAttribute, "");
            }
            return htmlString;
        }

        public static XElement ParseHtml(string html)
        {
            // The parser context supplies an XHTML 1.0 Strict DOCTYPE, and XmlPreloadedResolver
            // serves that DTD from built-in copies. Named entities such as &nbsp; therefore
            // resolve without network access, and DTD default attributes are applied. Whitespace
            // is kept. A fragment with several top-level elements needs a single root, which is
            // why callers wrap input in a dummy element.
            var nameTable = new NameTable();
            var namespaceManager = new XmlNamespaceManager(nameTable);
            var parserContext =
                new XmlParserContext(null, namespaceManager, null, XmlSpace.None);
            parserContext.DocTypeName = "html";
            parserContext.PublicId = "-//W3C//DTD XHTML 1.0 Strict//EN";
            parserContext.SystemId = "xhtml1-strict.dtd";
            using (var sr = new StringReader(html))
            {
                var settings = new XmlReaderSettings
                               {
                                   DtdProcessing = DtdProcessing.Parse,
                                   ValidationType = ValidationType.DTD,
                                   IgnoreWhitespace = false,
                                   XmlResolver = new XmlPreloadedResolver(XmlKnownDtds.All)
                               };
                using (var r = XmlReader.Create(sr, settings, parserContext))
                {
                    return XElement.Load(r, LoadOptions.PreserveWhitespace);
                }
            }
        }

        public static string RemoveNewLineFromString(string text)
        {
            if (text != null)
            {
                // Removes line breaks of every style, so "a\r\nb\rc" becomes "abc".
                text = NormalizeNewLineCharacters(text);
                text = text.Replace(Environment.NewLine, string.Empty);
            }
            return text;
        }

        /// <summary>
        /// Normalize whitespaces, by replacing a single white space with a non breakable space.
        /// </summary>
        /// <param name="paragraphText">Paragraph text that needs to have whitespace normalized.</param>
        /// <returns>Paragraph text with whitespaces normalized.</returns>
        public static string NormalizeWhiteSpace(string paragraphText)
        {           
            try
            {
                // Parses the fragment under a dummy root with whitespace kept, rewrites spaces in
                // every text and whitespace node, and returns the inner XML; input that does not
                // parse is returned unchanged.
                if (string.IsNullOrEmpty(paragraphText))
                    return paragraphText;

                var doc = new XmlDocument();
                doc.PreserveWhitespace = true;
                doc.LoadXml("<dummy>" + paragraphText + "</dummy>");
                NormalizeWhiteSpace(doc, doc);
                return doc.DocumentElement?.InnerXml;
            }
            catch
            {
                return paragraphText;
            }
        }

        internal static void NormalizeWhiteSpace(XmlDocument root, XmlNode node)
        {
            // Children are copied to an array first, because whitespace nodes are replaced during
            // the loop.
            foreach (var child in node.ChildNodes.Cast<XmlNode>().ToArray())
            {
                if (!string.IsNullOrEmpty(child.OuterXml))
                {
                    if (child.NodeType == XmlNodeType.Text)
                    {
                        var newText = ReplaceWhiteSpace(child.InnerText);
                        child.InnerText = newText;
                    }
                    else if (child.NodeType == XmlNodeType.Whitespace || child.NodeType == XmlNodeType.SignificantWhitespace)
                    {
                        // A whitespace node can hold only XML whitespace, which U+00A0 is not, so
                        // the rewritten text goes into a new text node that takes the old node's
                        // place.
                        var newText = ReplaceWhiteSpace(child.OuterXml);
                        var textNode = root.CreateTextNode(newText);
                        child.ParentNode?.ReplaceChild(textNode, child);
                    }
                }

                NormalizeWhiteSpace(root, child);
            }
        }

        internal static string ReplaceWhiteSpace(string text)
        {
            // A lone space is kept. Otherwise pairs of spaces become a no-break space plus a
            // space, a second pass fixes the pair an odd run leaves, and a single leading or
            // trailing space becomes a no-break space. "a   b" becomes "a", U+00A0, space, U+00A0,
            // "b": runs alternate, so no two plain spaces stay next to each other.
            if (text == " ")
                return text;
            var newString = RegexNormalizeWhiteSpace.Replace(text, "\u00A0 ");
            newString = RegexNormalizeWhiteSpace.Replace(newString, " \u00A0");
            return RegexNormalizeLeadingTrailingWhiteSpace.Replace(newString, "\u00A0");
        }

        public static XDocument ParseHtmlAsXDocument(string html)
        {
            var nameTable = new NameTable();
            var namespaceManager = new XmlNamespaceManager(nameTable);
            // The tara prefix is declared in advance, so tara: names parse without a declaration
            // in the input. With default settings a DOCTYPE is not allowed, and named HTML
            // entities such as &nbsp; are undeclared.
            namespaceManager.AddNamespace("tara", "solratia:tara");
            var parserContext = new XmlParserContext(null, namespaceManager, null, XmlSpace.None);
            using (var sr = new StringReader(html))
            {
                using (var r = XmlReader.Create(sr, new XmlReaderSettings(), parserContext))
                {
                    return XDocument.Load(r, LoadOptions.PreserveWhitespace);
                }
            }
        }

        public static IEnumerable<XElement> RemoveExcludedElements(IEnumerable<XElement> elements)
        {
            // Detaches every element that has an excluded class, has an excluded name, or has an
            // excluded element as descendant or ancestor, then returns the same sequence. When
            // that sequence is a lazy query over a tree, enumerating it later yields only the
            // elements left. Null gives null.
            if (elements == null)
            {
                return null;
            }

            elements.Where(element =>
            {
                // A missing class attribute gives null, which matches no excluded class.
                if (!ExcludeHtmlClass.Contains(element.Attribute("class")?.Value, StringComparer.OrdinalIgnoreCase))
                {
                    if (!ExcludeHtmlElement.Contains(element.Name.LocalName, StringComparer.OrdinalIgnoreCase))
                    {
                        return element.Descendants().Any(elementChild => ExcludeHtmlElement.Contains(elementChild.Name.LocalName, StringComparer.OrdinalIgnoreCase)) || element.Ancestors().Any(elementParent => ExcludeHtmlElement.Contains(elementParent.Name.LocalName, StringComparer.OrdinalIgnoreCase));
                    }
                }

                return true;
            }).Remove();

            return elements;
        }

        public static Regex GenerateMatchUrlInCss()
        {
            // Url is greedy within one line, so with two url(...) on a line it runs from the first
            // value to the last closing parenthesis, and a closing quote stays inside it.
            return GenerateRegex(@"url\s*[(][\s'""]*(?<Url>.*)[\s'""]*[)]", rightToLeft: false);
        }

        public static Regex GenerateMatchElementWithoutEndTagRegex(string elementName)
        {
            // Matches the opening tag only; for a self-closing tag the greedy attrs group keeps
            // the trailing slash, so <img src="a.gif" /> gives attrs 'src="a.gif" /'.
            string elementRegex = String.Format(@"<{0}\s*(?<attrs>[^>]*)(/>|>)", elementName);
            return GenerateRegex(elementRegex, rightToLeft: false);
        }

        public static Regex GenerateMatchElementRegex(string elementName)
        {
            // Matches a self-closing element, or one with content up to its closing tag. The BAL
            // balancing group lets one nested element of the same name pair off first, and the
            // (?(BAL)(?!)) test fails any match that leaves it open.
            string elementRegex = String.Format(@"<{0}\s*(?<attrs>[^>]*)(/>|>(?<innerHtml>.*?((?<BAL><{0}).*?(?<-BAL></{0}[^>]*>))?(?(BAL)(?!)))</{0}[^>]*>)", elementName);
            return GenerateRegex(elementRegex, rightToLeft: false);
        }

        public static Regex GenerateMatchElementRegex(string elementName, string attrName)
        {
            // Same shape as the overload above, but the opening tag must carry attrName with a
            // double-quoted value, captured as attrValue.
            string elementRegex = String.Format(@"<{0}.*?{1}\s*=\s*""(?<attrValue>[^""]*)"".*?(/>|>(?<innerHtml>.*?((?<BAL><{0}).*?(?<-BAL></{0}[^>]*>))?(?(BAL)(?!)))</{0}[^>]*>)", elementName, attrName);
            return GenerateRegex(elementRegex, rightToLeft: false);
        }

        public static Regex GenerateMatchAttributeRegex(string attrName)
        {
            // Only double-quoted values match. With GenerateRegex's right-to-left default, Match
            // returns the last occurrence in the text.
            string attrRegex = String.Format(@"{0}\s*=\s*""(?<attrValue>[^""]*)""", attrName);
            return GenerateRegex(attrRegex);
        }

        public static Regex GenerateRegex(string regex, bool compile = true, bool rightToLeft = true, bool ignoreCase = true)
        {
            // Every pattern gets Multiline, IgnorePatternWhitespace and CultureInvariant. Outside
            // character classes, literal spaces are therefore ignored and '#' starts a comment, so
            // use \s or an escaped space. RightToLeft is on unless turned off, which makes Match
            // return the last occurrence and Matches run from the end of the input.
            RegexOptions options = RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant;

            if (compile)
                options |= RegexOptions.Compiled;

            if (rightToLeft) // search for closing element from right to left
                options |= RegexOptions.RightToLeft;

            if (ignoreCase)
                options |= RegexOptions.IgnoreCase;

            return new Regex(regex, options);
        }

        /// <summary>
        /// The function checked whether the paragraph is <p/> and has the attribute dir="rtl",
        /// if so preserve it during edit
        /// </summary>
        /// <param name="paragraphText"></param>
        /// <param name="originalHtml1Text"></param>
        /// <returns></returns>
        public static string RestoreBidirectionalInfo(string paragraphText, string originalHtml1Text)
        {
            try
            {
                // When the first p of the original has dir="rtl", every top-level div and p of the
                // new text gets dir="rtl" and a style attribute holding only the original's
                // text-align declaration, e.g. "text-align: right;". Any other style on them is
                // replaced, and with no text-align the style becomes empty. Blank inputs, or any
                // exception, return paragraphText unchanged.
                if (string.IsNullOrWhiteSpace(originalHtml1Text) || string.IsNullOrWhiteSpace(paragraphText))
                {
                    return paragraphText;
                }

                var originalNode = ParseHtml("<dummy>" + originalHtml1Text + "</dummy>");
                var originalParentNode = originalNode.Descendants("p").FirstOrDefault();
                var isOriginalNodeHasRtl = originalParentNode?.Attributes().Any(
                   attr => attr.Name.LocalName.EqualsForInvariantCulture("dir", true)
                        && attr.Value.EqualsForInvariantCulture("rtl", true)
                ) == true;

                if (isOriginalNodeHasRtl)
                {
                    var newNode = ParseHtml("<dummy>" + paragraphText + "</dummy>");
                    var newChildNodes = newNode.Elements()
                                           .Where(des => des.Name.LocalName.EqualsForInvariantCulture("div", true)
                                                      || des.Name.LocalName.EqualsForInvariantCulture("p", true));
                    var existingTextAlignmentProperty = TextAlignmentRegex.Match(originalParentNode.Attribute("style")?.Value ?? string.Empty);

                    foreach (var newChildNode in newChildNodes.ToArray())
                    {
                        newChildNode.SetAttributeValue("dir", "rtl");
                        newChildNode.SetAttributeValue("style", existingTextAlignmentProperty.Value);
                    }

                    FixDefaultValueBug(newNode);

                    var restoredText = string.Concat(
                        newNode.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));

                    // The tara-styled breaks are removed from the result, as in FixBookmarks and
                    // FixNonEditableContent.
                    return RemoveExtraBRElement(restoredText);
                }
            }
            catch
            {
                // do nothing
            }

            return paragraphText;
        }

        #endregion
    }
}
