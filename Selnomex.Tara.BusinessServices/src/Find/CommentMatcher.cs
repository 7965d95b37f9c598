/*
 * Matches one comment's paragraph, comment and reconcile texts against a search keyword and builds
 * a highlighted search result, and separately splits already-highlighted text into one record per
 * highlight. Match copies the texts into a CommentTexts, has the injected ITextNormalizer
 * normalize them, then runs the paragraph, comment and reconcile matchers in that order against
 * the same result object. Each matcher fills its own text field but sets ContextType only while it
 * is still None, so the earliest matching source decides the context. A result whose three texts
 * are all empty, either before or after stripping HTML, is returned as null. ParseMatches is
 * static and works only on text that already contains keywordHighlight spans.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Selnomex.Tara.BusinessServices.Find
{
    /// <summary>
    /// One highlight found by ParseMatches: MatchedText keeps only this highlight's span,
    /// StartIndex is the offset of that span's opening tag in MatchedText, and Length is the
    /// keyword's length.
    /// </summary>
    public class MatchInfo
    {
        public string Text { get; set; }
        public Int32 StartIndex { get; set; }
        public Int32 Length { get; set; }

        public string MatchedText { get; set; }
    }

    public class CommentMatcher
    {
        /// <summary>
        /// The keyword group excludes '&lt;', so a highlight span whose content holds further
        /// markup is not matched.
        /// </summary>
        private static readonly Regex MatchResultRegex = new Regex("(?<highlight><span class='keywordHighlight'>(?<keyword>[^<]*)</span>)", RegexOptions.Compiled);

        public CommentMatcher (ITextNormalizer textNormalizer)
        {
            TextNormalizer = textNormalizer;
        }

        protected ITextNormalizer TextNormalizer { get; }

        public ContextSearchDTO Match (SearchParams searchParams, CommentDTO commentDTO, bool paragraphTextContainsXml)
        {
            // Every text starts as string.Empty because IsMatchFound tests against that exact
            // value. HeadCommentId falls back to the comment's own id when it is 0 or less, and
            // CommentType prefers the head comment's type.
            var result = new ContextSearchDTO
            {
                CommentId = commentDTO.ObjectId,
                SubjectId = commentDTO.SubjectId,
                ParagraphId = commentDTO.ParagraphId,
                DocumentId = searchParams.DocumentDto.ObjectId,
                CommentNumber = commentDTO.CommentNumber,
                HeadCommentId = commentDTO.HeadCommentId > 0 ? commentDTO.HeadCommentId : commentDTO.ObjectId,
                CommentType = commentDTO.HeadCommentType ?? commentDTO.CommentType,
                Status = commentDTO.Status,
                IsFeedbackDocument = searchParams.DocumentDto.DocumentType == "FB",
                Paragraph = string.Empty,
                Comment = string.Empty,
                ReconcileText = string.Empty,
                ContextType = ContextType.None,
            };

            // The paragraph is matched first so that its ContextType wins over Comment and
            // Reconcile.
            CommentTexts normalizedTexts = NormalizeCommentTexts(searchParams, commentDTO, paragraphTextContainsXml);
            MatchParagraphText(searchParams, commentDTO, normalizedTexts, result);
            MatchCommentText(searchParams, normalizedTexts, result);
            MatchReconcileText(searchParams, normalizedTexts, result);

            if (!IsMatchFound(result))
            {
                return null;
            }

            // Cleanup can blank a text that held only markup, so the match check is repeated.
            CleanupSearchResult(result);

            return IsMatchFound(result) ? result : null;
        }

        public static IEnumerable<MatchInfo> ParseMatches(string text, Truncation truncation = null)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                yield break;
            }

            var matches = MatchResultRegex.Matches(text).OfType<Match>().ToList();

            // Each match yields its own record, where only that match keeps its span and every
            // other span is reduced to its bare keyword.
            for (var i = 0; i < matches.Count; i++)
            {
                var sb = new System.Text.StringBuilder(text);
                var highlightedText = "";
                var keywordLength = 0;
                // Replacing from the last match backwards keeps the stored Index of the earlier
                // matches valid. With spans around "x" then "y" and i = 0, the "y" span is
                // unwrapped first and the "x" span stays intact.
                for (var j = matches.Count - 1; j >= 0; j--)
                {
                    var match = matches[j];
                    if (j == i)
                    {
                        highlightedText = match.Groups["highlight"].Value;
                        keywordLength = match.Groups["keyword"].Value.Length;
                        continue;
                    }

                    sb.Replace(match.Value, match.Groups["keyword"].Value, match.Index, match.Length);
                }

                var finalText = sb.ToString();

                // StartIndex is the offset of the remaining span markup, not of the keyword inside
                // it. Text is truncated around this match only when a truncation is given.
                yield return new MatchInfo
                {
                    Text = truncation == null ? finalText : RefineMatchedText(truncation.Truncate(finalText, matches[i].Value), highlightedText),
                    StartIndex = finalText.IndexOf(highlightedText, StringComparison.Ordinal),
                    Length = keywordLength,
                    MatchedText = finalText
                };
            }
        }

        /// <summary>
        /// A fresh GUID temporarily stands in for every copy of the highlight span, so the HTML
        /// conversion cannot alter that markup; the span is put back afterwards.
        /// </summary>
        static string RefineMatchedText (string input, string highlightText)
        {
            var placeHolder = Guid.NewGuid ().ToString ();
            var text = input.Replace (highlightText, placeHolder);
            return HtmlUtils.ConvertToHtmlFormat (text).Replace (placeHolder, highlightText);
        }

        private CommentTexts NormalizeCommentTexts (SearchParams searchParams, CommentDTO commentDTO, bool paragraphTextContainsXml)
        {
            var comment = new CommentTexts
            {
                ParagraphId = commentDTO.ParagraphId,
                ParagraphText = commentDTO.ParagraphText,
                IsParagraphTextContainsXml = paragraphTextContainsXml,
                CommentText = commentDTO.CommentText,
                ReconcileText = commentDTO.ReconcileText,
            };

            return TextNormalizer.NormalizeCommentTexts(searchParams, comment);
        }

        private void MatchParagraphText (SearchParams searchParams, CommentDTO commentDTO, CommentTexts normalizedTexts, ContextSearchDTO result)
        {
            if (!TryMatchParagraphText(searchParams, normalizedTexts))
            {
                return;
            }

            // Here the keyword is rebuilt from the original input, while Paragraph below uses the
            // effective keyword.
            result.ParagraphForHighlightIndex = RefineAndHighlightResult(searchParams, normalizedTexts.ParagraphTextForHighlightIndex);
            result.Paragraph = HighlightResult(searchParams, GetParagraphTextForHighlight(normalizedTexts));

            // A comment type of "P" marks a paragraph hit as ProposedChanges; every other type
            // marks it as Original.
            result.ContextType = commentDTO.CommentType == "P" ? ContextType.ProposedChanges : ContextType.Original;
        }

        private void MatchCommentText (SearchParams searchParams, CommentTexts normalizedTexts, ContextSearchDTO result)
        {
            if (!TryMatchCommentText(searchParams, normalizedTexts))
            {
                return;
            }

            result.Comment = HighlightResult(searchParams, normalizedTexts.CommentTextForHighlight);

            // Only a hit that the paragraph did not already claim sets the context to Comment.
            if (result.ContextType == ContextType.None)
            {
                result.ContextType = ContextType.Comment;
            }
        }

        private void MatchReconcileText (SearchParams searchParams, CommentTexts normalizedTexts, ContextSearchDTO result)
        {
            if (!TryMatchReconcileText(searchParams, normalizedTexts))
            {
                return;
            }

            result.ReconcileText = HighlightResult(searchParams, normalizedTexts.ReconcileTextForHighlight);

            if (result.ContextType == ContextType.None)
            {
                result.ContextType = ContextType.Reconcile;
            }
        }

        protected virtual bool TryMatchParagraphText (SearchParams searchParams, CommentTexts normalizedTexts)
        {
            // EffectiveKeyword is used as a regex pattern. Multiline lets ^ and $ match at every
            // line break.
            return Regex.IsMatch(normalizedTexts.ParagraphText, searchParams.EffectiveKeyword, RegexOptions.Multiline);
        }

        protected virtual bool TryMatchCommentText (SearchParams searchParams, CommentTexts normalizedTexts)
        {
            // Comment text is searched only when the search includes comments and open changes,
            // and an empty text is skipped before running the regex.
            return searchParams.IncludesCommentsAndOpenChanges &&
                    normalizedTexts.CommentText != string.Empty &&
                    Regex.IsMatch(normalizedTexts.CommentText, searchParams.EffectiveKeyword, RegexOptions.Multiline);
        }

        protected virtual bool TryMatchReconcileText (SearchParams searchParams, CommentTexts normalizedTexts)
        {
            return searchParams.IncludesCommentsAndOpenChanges &&
                   normalizedTexts.ReconcileText != string.Empty &&
                   Regex.IsMatch(normalizedTexts.ReconcileText, searchParams.EffectiveKeyword, RegexOptions.Multiline);
        }

        protected virtual string HighlightResult (SearchParams searchParams, string resultText)
        {
            return TextNormalizer.HighlightSearchResult(searchParams.KeywordContainsNonEnglishChars, searchParams.EffectiveKeyword, resultText, searchParams.IsCaseSensitive);
        }

        protected virtual string RefineAndHighlightResult (SearchParams searchParams, string resultText)
        {
            // The text's punctuation becomes spaces. With a '*' in the original keyword, the
            // effective keyword is used as it is; otherwise the original is cleaned the same way,
            // so "foo-bar" becomes "foo bar" before spaces are collapsed and normalized.
            var includeWildcardSymbol = searchParams.OriginalKeyword.Contains('*');
            resultText = KeywordModifier.ReplacePunctuation(resultText, " ");

            var keyword = includeWildcardSymbol
                ? searchParams.EffectiveKeyword
                : SharedUtils.NormalizeKeywordSpaces(
                    SharedUtils.RemoveMultipleSpace(
                        KeywordModifier.ReplacePunctuation(searchParams.OriginalKeyword, " ")));
            return TextNormalizer.HighlightSearchResult(searchParams.KeywordContainsNonEnglishChars, keyword, resultText, searchParams.IsCaseSensitive);
        }

        /// <summary>
        /// Subclasses can override this to highlight a different paragraph variant.
        /// </summary>
        protected virtual string GetParagraphTextForHighlight (CommentTexts normalizedTexts)
        {
            return normalizedTexts.ParagraphTextForHighlight;
        }

        private static void CleanupSearchResult (ContextSearchDTO contextSearchDTO)
        {
            // A text that has markup but no visible content counts as no match.
            if (HtmlUtils.RemoveHtmlFormating(contextSearchDTO.Paragraph) == string.Empty)
            {
                contextSearchDTO.Paragraph = string.Empty;
            }

            if (HtmlUtils.RemoveHtmlFormating(contextSearchDTO.Comment) == string.Empty)
            {
                contextSearchDTO.Comment = string.Empty;
            }

            if (HtmlUtils.RemoveHtmlFormating(contextSearchDTO.ReconcileText) == string.Empty)
            {
                contextSearchDTO.ReconcileText = string.Empty;
            }
        }

        private static bool IsMatchFound (ContextSearchDTO contextSearchDTO)
        {
            // Only an exact empty string counts as no match, so a text consisting of whitespace
            // still counts as a hit.
            return contextSearchDTO.Paragraph != string.Empty || contextSearchDTO.Comment != string.Empty || contextSearchDTO.ReconcileText != string.Empty;
        }
    }
}
