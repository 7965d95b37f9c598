/*
 * Puts paragraph, comment and reconcile texts and the user's keyword into matching normalized
 * forms so a search can match whole words, then wraps matches in highlight spans. The keyword path
 * and the text search path apply the same steps where the options allow: punctuation replaced with
 * spaces through KeywordModifier, lower case, accents stripped, spaces collapsed, and one space
 * padded on each side. As a result, " cafe " only matches between spaces. Highlight forms keep
 * case but always strip accents. PreserveTextStructure, fixed at construction, decides whether
 * paragraph highlight text keeps line breaks, tags and edge spacing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class TextNormalizer : ITextNormalizer
    {
        [SuppressMessage("ReSharper", "IA0014")]
        private static readonly Regex RegexContextSearchToBeRemove =
            new Regex("(<br[^>]*\\/>)|(<br[^<]*<\\/br>)|(<img[^>]*\\/>)|(<img[^<]*<\\/img>)");

        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(typeof(TextNormalizer));

        private const string HighlightClass = "keywordHighlight";

        public TextNormalizer(bool preserveTextStructure)
        {
            PreserveTextStructure = preserveTextStructure;
        }

        public bool PreserveTextStructure { get; }

        public CommentTexts NormalizeCommentTexts(SearchParams searchParams, CommentTexts originalTexts)
        {
            // Times this paragraph's refinement in the log. Every field is computed on its own
            // from originalTexts, which is only read.
            using (Profiler.StartNew(Log, "ParaID " + originalTexts.ParagraphId + " (Refinement)"))
            {
                // The paragraph search text always has line breaks removed, because
                // RefineParagraphTextForSearch does not pass PreserveTextStructure. Comment and
                // reconcile texts are never XML-refined, and the highlight index form always
                // preserves structure.
                var commentTexts = new CommentTexts
                {
                    ParagraphId = originalTexts.ParagraphId,
                    IsParagraphTextContainsXml = originalTexts.IsParagraphTextContainsXml,
                    ParagraphText = RefineParagraphTextForSearch(originalTexts.ParagraphText,
                        searchParams.IsRegularExpression, searchParams.IsCaseSensitive,
                        searchParams.IsAccentSensitive,
                        originalTexts.IsParagraphTextContainsXml),
                    ParagraphTextForHighlight = RefineParagraphTextForHighlight(originalTexts.ParagraphText,
                        originalTexts.IsParagraphTextContainsXml, searchParams.IsRegularExpression),
                    CommentText = RefineCommentTextForSearch(originalTexts.CommentText,
                        searchParams.IsRegularExpression, searchParams.IsCaseSensitive,
                        searchParams.IsAccentSensitive, false),
                    CommentTextForHighlight = RefineCommentTextForHighlight(originalTexts.CommentText, false,
                        searchParams.IsRegularExpression),
                    ReconcileText = RefineCommentTextForSearch(originalTexts.ReconcileText,
                        searchParams.IsRegularExpression, searchParams.IsCaseSensitive,
                        searchParams.IsAccentSensitive, false),
                    ReconcileTextForHighlight = RefineCommentTextForHighlight(originalTexts.ReconcileText, false,
                        searchParams.IsRegularExpression),
                    ParagraphTextForHighlightIndex = RefineTextForHighlight(originalTexts.ParagraphText,
                        originalTexts.IsParagraphTextContainsXml, searchParams.IsRegularExpression, true)
                };
                return commentTexts;
            }
        }


        public string NormalizeKeyword(string keyword, bool chkCaseSensitive, bool chkAccentSensitive,
            out bool isContainNonEnglishCharacter)
        {
            // Each OtherLetter character, such as a CJK ideograph, gets a trailing space, just as
            // RefineNonEnglishParagraph does to the text. The flag then turns off the wildcard
            // path and later makes those spaces optional.
            keyword = RefineNonEnglishKeyword(keyword, out isContainNonEnglishCharacter);
            var isWildcardKeyword = keyword.Contains("*");
            keyword = (isWildcardKeyword && !isContainNonEnglishCharacter)
                ? NormalizeWildcardKeyword(keyword)
                : NormalizeNonWildcardKeyword(keyword);

            if (!chkCaseSensitive)
            {
                // The regex fragments a wildcard keyword already holds are lowercase ASCII, so
                // lowercasing and accent removal leave them intact.
                keyword = ConvertToCaseInsensitive(keyword);
            }

            if (!chkAccentSensitive)
            {
                keyword = RemoveDiacritics(keyword);
            }

            keyword = TrimmingSpaces(keyword);

            // A plain keyword is padded so it matches only whole words in the space-padded search
            // text. A wildcard keyword relies on its \b anchors instead.
            keyword = isWildcardKeyword ? keyword : " " + keyword + " ";

            if (isContainNonEnglishCharacter)
            {
                // Example: "日本" becomes "日 本 " and, once trimmed and padded, " 日 本 ". This step
                // then gives "(\s?)日(\s?)本(\s?)", which matches with or without spaces between the
                // characters.
                keyword = keyword.Replace(" ", "(\\s?)");
            }

            return keyword;
        }

        private string NormalizeWildcardKeyword(string keyword)
        {
            // Example: "foo bar*" becomes "foo\b([\s]+)\bbar([^\s]*)" and, once anchored,
            // "\bfoo\b([\s]+)\bbar([^\s]*)\b". Each space matches a run of whitespace, and each
            // asterisk matches any run of non-space characters.
            keyword = TrimmingSpaces(keyword);
            keyword = keyword.Replace(" ", "\\b([\\s]+)\\b");
            keyword = keyword.Replace("*", "([^\\s]*)");
            // The inserted regex fragments are swapped for placeholders around RemovePunctuation
            // and restored afterwards, so only the user's own characters pass through it. The
            // random GUID keeps the placeholders from colliding with keyword text.
            var token = Guid.NewGuid().ToString().Replace("-", string.Empty);
            keyword = keyword.Replace("\\b([\\s]+)\\b", "PR_Space" + token);
            keyword = keyword.Replace("([^\\s]*)", "PR_Asterisk" + token);
            keyword = RemovePunctuation(keyword);
            keyword = keyword.Replace("PR_Space" + token, "\\b([\\s]+)\\b");
            keyword = keyword.Replace("PR_Asterisk" + token, "([^\\s]*)");

            keyword = keyword.StartsWith("\\b", StringComparison.Ordinal) ? keyword : "\\b" + keyword;
            keyword = keyword.EndsWith("\\b", StringComparison.Ordinal) ? keyword : keyword + "\\b";

            return keyword;
        }

        private string NormalizeNonWildcardKeyword(string keyword)
        {
            // The padding added here is trimmed away again by NormalizeKeyword before its final
            // padding.
            keyword = " " + keyword + " ";
            return RemovePunctuation(keyword);
        }

        /// <summary>
        /// Overridable hook applied to the keyword before highlighting. The base version returns
        /// the keyword unchanged.
        /// </summary>
        public virtual string NormalizeKeywordSpaces(string keyword)
        {
            return keyword;
        }

        public string HighlightSearchResult(bool isContainNonEnglishCharacter, string keyword, string paragraphText,
            bool chkCaseSensitive)
        {
            if (isContainNonEnglishCharacter)
            {
                keyword = keyword.Replace(" ", "(\\s?)");
            }

            keyword = NormalizeKeywordSpaces(keyword);
            // Highlight text always has its accents stripped, so the keyword is stripped as well
            // so that the two can match.
            keyword = RemoveDiacritics(keyword);
            var regexOptions = RegexOptions.None;
            if (!chkCaseSensitive)
            {
                regexOptions |= RegexOptions.IgnoreCase;
            }

            // A non-English keyword is used as a regex as it is. Otherwise the padded keyword is
            // trimmed and anchored with \b. Example: " cafe " becomes "\bcafe\b", which with
            // IgnoreCase turns "Le Cafe" into "Le <span class='keywordHighlight'>Cafe</span>".
            return isContainNonEnglishCharacter
                ? Regex.Replace(paragraphText, keyword, m => HighlightMatchedKeywordWithNonEnglishChars(m.Value),
                    regexOptions)
                : Regex.Replace(paragraphText, "\\b" + keyword.Trim() + "\\b",
                    m => HighlightMatchedKeyword(m.Value, false),
                    regexOptions);
        }

        public string HighlightSearchResultForRegex(string keyword, string paragraphText, bool chkCaseSensitive)
        {
            var text = paragraphText;
            // The user's pattern is applied unchanged, and Regex.Replace throws ArgumentException
            // if it is not a valid pattern.
            var pattern = keyword;
            MatchEvaluator evaluator = m => $"<span class='{HighlightClass}'>" + m.Value + "</span>";
            var regexOptions = RegexOptions.None;
            if (!chkCaseSensitive)
            {
                regexOptions |= RegexOptions.IgnoreCase;
            }

            return Regex.Replace(text, pattern, evaluator, regexOptions);
        }

        private string HighlightMatchedKeyword(string keyword, bool addPadding = true)
        {
            // Padding appears only when requested and structure is not preserved. The one call
            // here passes false, so it adds none. When structure is not preserved, the match is
            // trimmed inside the span.
            var padding = addPadding && !PreserveTextStructure ? " " : "";
            return padding + "<span class='" + HighlightClass + "'>" + (PreserveTextStructure ? keyword : keyword.Trim()) + "</span>" +
                   padding;
        }

        private static string HighlightMatchedKeywordWithNonEnglishChars(string keyword)
        {
            return "<span class='" + HighlightClass + "'>" + keyword + "</span>";
        }

        private static string RefineParagraphTextForSearch(string currentText, bool chkRegularExpression,
            bool chkCaseSensitive, bool chkAccentSensitive, bool xmlRefinement)
        {
            return RefineTextForSearch(currentText, chkRegularExpression, chkCaseSensitive, chkAccentSensitive,
                xmlRefinement);
        }

        private string RefineParagraphTextForHighlight(string currentText, bool xmlRefinement,
            bool chkRegularExpression)
        {
            return RefineTextForHighlight(currentText, xmlRefinement, chkRegularExpression, PreserveTextStructure);
        }

        /// <summary>
        /// Builds the text that a normalized keyword is matched against. Every caller here leaves
        /// preserveTextStructure false, so line breaks are always removed and the result is always
        /// padded.
        /// </summary>
        private static string RefineTextForSearch(string currentText,
            bool chkRegularExpression,
            bool chkCaseSensitive,
            bool chkAccentSensitive,
            bool xmlRefinement,
            bool preserveTextStructure = false)
        {
            if (currentText == null)
            {
                return string.Empty;
            }

            using (Profiler.StartNew(Log, " - (Refinement INNER)"))
            {
                // Order is important!
                if (!preserveTextStructure)
                {
                    // Line breaks and br or img tags become spaces before XML parsing, because
                    // InnerText would drop the tags and join the words on either side.
                    currentText = RemoveCarriageReturn(currentText);
                }
                if (xmlRefinement)
                {
                    currentText = RefineXmlText(currentText);
                }

                if (!chkRegularExpression)
                {
                    currentText = RemovePunctuation(currentText);
                }

                // Non-breaking spaces become ordinary spaces, so padding and space-based matching
                // treat them alike.
                currentText = currentText.Replace("\u00A0", " ");
                currentText = RefineNonEnglishParagraph(currentText);
                // For regular-expression searches, punctuation, case and accents are left as
                // written.
                if (!chkRegularExpression)
                {
                    if (!chkCaseSensitive)
                    {
                        currentText = ConvertToCaseInsensitive(currentText);
                    }

                    if (!chkAccentSensitive)
                    {
                        currentText = RemoveDiacritics(currentText);
                    }
                }

                if (!preserveTextStructure)
                {
                    // Trimming, collapsing and re-padding leave one space at each end, so the
                    // first and last words can also match a padded keyword.
                    currentText = TrimmingSpaces(currentText);
                    currentText = " " + currentText + " ";
                }

                return currentText;
            }
        }

        private static string RefineTextForHighlight(string currentText,
            bool xmlRefinement,
            bool chkRegularExpression,
            bool preserveTextStructure = false)
        {
            // Unlike the search form, an empty string also returns early here.
            if (string.IsNullOrEmpty(currentText))
            {
                return string.Empty;
            }

            if (!preserveTextStructure)
            {
                currentText = RemoveCarriageReturn(currentText);
            }

            if (xmlRefinement)
            {
                currentText = RefineXmlText(currentText);
            }

            // Accents are always removed but case is kept, so highlighting shows the original
            // casing while matching an accent-stripped keyword.
            currentText = RemoveDiacritics(currentText);
            if (!chkRegularExpression)
            {
                currentText = (!preserveTextStructure) ? StripSpecialUnicodeContent(currentText): currentText;
                currentText = RemovePunctuation(currentText);
            }

            currentText = currentText.Replace("\u00A0", " ");

            if (!preserveTextStructure)
            {
                currentText = TrimmingSpaces(currentText);
                currentText = " " + currentText + " ";
            }

            return currentText;
        }

        private static string RefineCommentTextForSearch(string currentText,
            bool chkRegularExpression,
            bool chkCaseSensitive,
            bool chkAccentSensitive,
            bool xmlRefinement)
        {
            return RefineTextForSearch(currentText, chkRegularExpression, chkCaseSensitive, chkAccentSensitive,
                xmlRefinement);
        }

        private static string RefineCommentTextForHighlight(string currentText, bool xmlRefinement,
            bool chkRegularExpression)
        {
            return RefineTextForHighlight(currentText, xmlRefinement, chkRegularExpression, true);
        }

        private static string RemoveCarriageReturn(string text)
        {
            text = text.Replace("\r", " ");
            text = text.Replace("\n", " ");
            text = RegexContextSearchToBeRemove.Replace(text, " ");
            return text;
        }

        private static string RefineXmlText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            try
            {
                // Wrapping the text in a single div lets fragments with several top-level elements
                // or bare text parse. PreserveWhitespace keeps the whitespace between elements, so
                // "<b>Hi</b> <i>there</i>" gives "Hi there" rather than "Hithere".
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml("<div>" + text + "</div>");

                text = doc.InnerText;
            }
            catch (XmlException ex)
            {
                // Text that is not well-formed XML is logged at debug level and returned
                // unchanged.
                Log.Debug("Failed to refine xml text. Exception Text: " + ex.Message);
            }

            return text;
        }

        // the special unicode like check box will by passed and space to be leave to avoid word concate each other
        // and cause search not reliable
        // issue(Failed to find added and unchanged comments searching for matching text)
        private static string StripSpecialUnicodeContent(string input)
        {
            var strippedContentBuilder = new System.Text.StringBuilder();
            var specialUnicodeContents = new[] { 9744, 9745, 9746 };
            // Each character whose code is in the list is dropped, and all others are copied in
            // order. The char is widened to int for the comparison.
            foreach (char c in input.Where(c => !specialUnicodeContents.Contains(c)))
            {
                strippedContentBuilder.Append(c);
            }
            
            return strippedContentBuilder.ToString();
        }

        private static string RemovePunctuation(string value)
        {
            return KeywordModifier.ReplacePunctuation(value, " ");
        }

        private static string RefineNonEnglishParagraph(string text)
        {
            var resultText = new System.Text.StringBuilder();
            // Example: "日本語" becomes "日 本 語 ", spacing OtherLetter characters the same way
            // RefineNonEnglishKeyword spaces the keyword.
            foreach (var item in text)
            {
                resultText.Append(item);
                var charCategory = char.GetUnicodeCategory(item);
                if (charCategory == System.Globalization.UnicodeCategory.OtherLetter)
                {
                    resultText.Append(" ");
                }
            }
            return resultText.ToString();
        }

        private static string RefineNonEnglishKeyword(string keyword, out bool isContainNonEnglishCharacter)
        {
            isContainNonEnglishCharacter = false;
            var resultKeyword = new System.Text.StringBuilder();
            foreach (var item in keyword)
            {
                var refinedKeyword = item;
                var charCategory = char.GetUnicodeCategory(refinedKeyword);
                resultKeyword.Append(refinedKeyword);
                if (charCategory == System.Globalization.UnicodeCategory.OtherLetter)
                {
                    resultKeyword.Append(" ");
                    isContainNonEnglishCharacter = true;
                }
            }
            return resultKeyword.ToString();
        }

        private static string ConvertToCaseInsensitive(string value)
        {
            // ToLower without arguments follows the current culture's casing rules.
            return value.ToLower();
        }

        private static string RemoveCategoryNotAssignedCharacter(string text)
        {
            var cleanedStrngBuilder = new System.Text.StringBuilder();
            foreach (var item in text)
            {
                var charUnicodeCategory = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(item);
                // Unassigned code points become spaces. Everything else, including surrogate
                // halves, is copied unchanged.
                cleanedStrngBuilder.Append(charUnicodeCategory == System.Globalization.UnicodeCategory.OtherNotAssigned ? ' ' : item);
            }
            return cleanedStrngBuilder.ToString();
        }

        // In MS Word, the diacritics term is called Accent.
        // Search Report: 120
        private static string RemoveDiacritics(string text)
        {
            var cleanText = RemoveCategoryNotAssignedCharacter(text);
            // Decomposition splits an accented letter into its base letter and combining marks.
            // Dropping the NonSpacingMark characters and recomposing turns "Crème" into "Creme".
            var normalisedString = cleanText.Normalize(System.Text.NormalizationForm.FormD);
            var stringBuilder = new System.Text.StringBuilder();

            foreach (var item in normalisedString)
            {
                var charUnicodeCategory = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(item);
                if (charUnicodeCategory != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(item);
                }
            }

            return stringBuilder.ToString().Normalize(System.Text.NormalizationForm.FormC);
        }

        private static string TrimmingSpaces(string value)
        {
            // Trims the ends, then leaves the inner spacing to SharedUtils.RemoveMultipleSpace.
            return SharedUtils.RemoveMultipleSpace(value.Trim());
        }
    }
}
