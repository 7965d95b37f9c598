/*
 * Supplies the regular-expression form of the comment matcher: the search keyword is applied as a
 * pattern to the normalized paragraph, comment and reconcile texts. Matching ignores case unless
 * the search is case sensitive, and each match shares one two-second timeout. Highlighting goes to
 * the normalizer given to the base constructor, and refining a result only highlights it.
 */
using System;
using System.Text.RegularExpressions;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class RegexCommentMatcher : CommentMatcher
    {
        /// <summary>
        /// Caps each regex evaluation at two seconds; a RegexMatchTimeoutException is thrown past
        /// that.
        /// </summary>
        private static readonly TimeSpan MatchTimeout = TimeSpan.FromSeconds(2);

        public RegexCommentMatcher(ITextNormalizer textNormalizer) : base(textNormalizer)
        {
        }

        /// <summary>
        /// Unlike the comment and reconcile checks, this runs whether or not comments and open
        /// changes are included, and it does not skip empty text, so a pattern that matches empty
        /// text hits an empty paragraph.
        /// </summary>
        protected override bool TryMatchParagraphText(SearchParams searchParams, CommentTexts normalizedTexts)
        {
            // The keyword is used as a raw pattern.
            return Regex.IsMatch(normalizedTexts.ParagraphTextForHighlightIndex, searchParams.OriginalKeyword, searchParams.IsCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase, MatchTimeout);
        }

        protected override bool TryMatchCommentText(SearchParams searchParams, CommentTexts normalizedTexts)
        {
            // Empty comments are skipped.
            return searchParams.IncludesCommentsAndOpenChanges && normalizedTexts.CommentText != string.Empty && Regex.IsMatch(normalizedTexts.CommentText, searchParams.OriginalKeyword, searchParams.IsCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase, MatchTimeout);
        }

        /// <summary>
        /// Uses the same gating as the comment check: it returns false before any regex runs when
        /// comments and open changes are excluded or the reconcile text is empty.
        /// </summary>
        protected override bool TryMatchReconcileText(SearchParams searchParams, CommentTexts normalizedTexts)
        {
            return searchParams.IncludesCommentsAndOpenChanges && normalizedTexts.ReconcileText != string.Empty && Regex.IsMatch(normalizedTexts.ReconcileText, searchParams.OriginalKeyword, searchParams.IsCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase, MatchTimeout);
        }

        protected override string HighlightResult(SearchParams searchParams, string resultText)
        {
            return TextNormalizer.HighlightSearchResultForRegex(searchParams.OriginalKeyword, resultText, searchParams.IsCaseSensitive);
        }

        /// <summary>
        /// Refining adds no step for patterns, so the text is only highlighted.
        /// </summary>
        protected override string RefineAndHighlightResult(SearchParams searchParams, string resultText)
        {
            return HighlightResult(searchParams, resultText);
        }

        protected override string GetParagraphTextForHighlight(CommentTexts normalizedTexts)
        {
            return normalizedTexts.ParagraphTextForHighlightIndex;
        }
    }
}
