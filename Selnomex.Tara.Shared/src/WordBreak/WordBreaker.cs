using System.Collections.Generic;
using System.Text.RegularExpressions;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.XmlDiff;

namespace Selnomex.Tara.Shared.WordBreak
{
    /// <summary>
    /// Splits text into typed word tokens by one of the word break algorithms that
    /// SharedUtils.GetWordBreakAlgorithm picks: 1 breaks at whitespace, 2 also breaks at
    /// punctuation and CJKV characters (XmlWordBreaker), 3 is 2 for rich text, where each HTML tag
    /// stays one token of its own. Joining the tokens always gives back the input.
    /// </summary>
    public static class WordBreaker
    {
        public const string TokenTypeTag = "Tag";
        public const string TokenTypeWord = "Word";

        private static readonly Regex TagRegex = new Regex(@"<[^<>]*>", RegexOptions.Compiled);
        private static readonly Regex WhitespaceWordRegex = new Regex(@"\s+|\S+\s*", RegexOptions.Compiled);

        public static List<WordTokenDTO> BreakString(string text, int algorithm)
        {
            var tokens = new List<WordTokenDTO>();
            if (string.IsNullOrEmpty(text))
            {
                return tokens;
            }

            if (algorithm < 3)
            {
                AddWords(tokens, text, algorithm);
                return tokens;
            }

            // Rich text: the text between tags is broken into words, tags are kept whole.
            var position = 0;
            foreach (Match tag in TagRegex.Matches(text))
            {
                AddWords(tokens, text.Substring(position, tag.Index - position), algorithm);
                tokens.Add(new WordTokenDTO { TokenType = TokenTypeTag, Token = tag.Value });
                position = tag.Index + tag.Length;
            }
            AddWords(tokens, text.Substring(position), algorithm);

            return tokens;
        }

        private static void AddWords(List<WordTokenDTO> tokens, string text, int algorithm)
        {
            if (text.Length == 0)
            {
                return;
            }

            IEnumerable<string> words;
            if (algorithm == 1)
            {
                var matches = new List<string>();
                foreach (Match m in WhitespaceWordRegex.Matches(text))
                {
                    matches.Add(m.Value);
                }
                words = matches;
            }
            else
            {
                words = XmlWordBreaker.BreakString(text);
            }

            foreach (var word in words)
            {
                // XmlWordBreaker gives an empty first token when the text begins with a break.
                if (word.Length > 0)
                {
                    tokens.Add(new WordTokenDTO { TokenType = TokenTypeWord, Token = word });
                }
            }
        }
    }
}
