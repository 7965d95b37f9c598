/*
 * Splits text into tokens for word-level diffing. A new token starts before every CJKV or
 * punctuation character and before a letter that follows any non-letter. Whitespace never starts a
 * token, so it stays attached to the token before it. Example: "Hello, world" gives "Hello", ", "
 * and "world".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Selnomex.Tara.Shared.XmlDiff
{
    public class XmlWordBreaker
    {
        private enum CharacterType
        {
            LETTER, WHITESPACE, CJKV, PUNCTUATION, DUMMY
        }

        /// <summary>
        /// Only these six ASCII marks count as punctuation. Any other character outside the CJKV
        /// range and the whitespace set is treated as a letter.
        /// </summary>
        private static int[] punctuationCharacters = new int[] { Convert.ToInt32(','), Convert.ToInt32('.'), Convert.ToInt32(';'), Convert.ToInt32(':'), Convert.ToInt32('!'), Convert.ToInt32('?') };

        /// <summary>
        /// Break string.
        /// </summary>
        /// <param name="text">breaking target string.</param>
        /// <returns>breaked string list.</returns>
        public static string[] BreakString(string text)
        {
            var ret = new List<string>();

            var sr = new StringReader(text);
            int ci;
            // DUMMY is only the starting state, so a leading letter does not split off an empty
            // token.
            CharacterType prevCt = CharacterType.DUMMY;

            var sb = new StringBuilder();
            while ((ci = sr.Read()) != -1)
            {
                var tempPrevCt = prevCt;
                bool IsSeparate = false;

                prevCt = GetCharacterType(ci);
                switch (prevCt)
                {
                    case CharacterType.DUMMY:
                        break;
                    case CharacterType.CJKV:
                    case CharacterType.PUNCTUATION:
                        IsSeparate = true;
                        break;
                    case CharacterType.WHITESPACE:
                        break;
                    case CharacterType.LETTER:
                        if (tempPrevCt != CharacterType.LETTER && tempPrevCt != CharacterType.DUMMY)
                        {
                            IsSeparate = true;
                        }
                        break;
                }

                // Because a split adds the current buffer even when it is empty, text that begins
                // with CJKV or punctuation yields an empty first token. Empty input yields one
                // empty token.
                if (IsSeparate)
                {
                    ret.Add(sb.ToString());
                    sb.Clear();
                }

                // The character goes into the new buffer after the split, so each separator starts
                // its own token.
                sb.Append((char)ci);
            }
            ret.Add(sb.ToString());

            return ret.ToArray();
        }

        /// <summary>
        /// Classifies one UTF-16 code unit: the range U+2E80 to U+FB00 is checked first, then a
        /// fixed whitespace set, then the punctuation list.
        /// </summary>
        private static CharacterType GetCharacterType(int ch)
        {
            if (Convert.ToInt32('\u2e80') <= ch &&
                Convert.ToInt32('\ufb00') >= ch)
                return CharacterType.CJKV;

            if (ch == Convert.ToInt32('\u0009')
                || (Convert.ToInt32('\u000A') <= ch && Convert.ToInt32('\u000D') >= ch)
                || ch == Convert.ToInt32('\u0020')
                || ch == Convert.ToInt32('\u0085')
                || ch == Convert.ToInt32('\u00a0')
                || ch == Convert.ToInt32('\u1680')
                || ch == Convert.ToInt32('\u180E')
                || (Convert.ToInt32('\u2000') <= ch && Convert.ToInt32('\u200A') >= ch)
                || ch == Convert.ToInt32('\u2028')
                || ch == Convert.ToInt32('\u2029')
                || ch == Convert.ToInt32('\u202F')	// NARROW NO-BREAK SPACE
                || ch == Convert.ToInt32('\u205F')	// MEDIUM MATHEMATICAL SPACE
                || ch == Convert.ToInt32('\u3000')	// IDEOGRAPHIC SPACE
                ) return CharacterType.WHITESPACE;
            else if (punctuationCharacters.Contains(ch)) return CharacterType.PUNCTUATION;

            return CharacterType.LETTER;
        }
    }
}
