using System;
using System.Text.RegularExpressions;

namespace Selnomex.Tara.Shared
{
    public class KeywordModifier
    {
        /// <summary>
        /// The lookbehind matches every asterisk that has an earlier asterisk before it, so only
        /// the first one is kept: "a*b**" becomes "a*b".
        /// </summary>
        private static readonly Regex MultipleAsteriskRegex = HtmlUtils.GenerateRegex(@"(?<=\*.*)\*", true, true, true);
        // all the punctuation except mention tags
        private static readonly Regex PunctuationExcludeMentionsRegex = HtmlUtils.GenerateRegex(@"(@{[0-9]+})|[^\w\s]", true, true, true);

        public static string RemoveExtraAsterisk(string keyword)
        {
            return MultipleAsteriskRegex.Replace(keyword, string.Empty);
        }

        /// <summary>
        /// replace all the punctuation in the input with <code>String replace</code>
        /// </summary>
        /// <param name="input">Plain text</param>
        /// <returns>String without punctuation</returns>
        public static string ReplacePunctuation(string input, string replace)
        {
            // Group 1 holds a mention tag such as @{12}, which is kept as it is; any other
            // non-word, non-space character is replaced.
            return PunctuationExcludeMentionsRegex.Replace(input,
                m => m.Groups[1].Success ? m.Value : replace);
        }
    }
}
