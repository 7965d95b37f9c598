namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// The test ASP.NET request validation applies to posted values, for values the site checks
    /// itself: a '&lt;' followed by a letter, '!', '/' or '?' (the start of a tag, comment or
    /// processing instruction), or "&amp;#" (a character reference) makes a string dangerous.
    /// </summary>
    public static class CrossSiteScriptingValidation
    {
        private static readonly char[] StartingChars = { '<', '&' };

        /// <summary>
        /// True when the string is dangerous; matchIndex is then the position of the '&lt;' or
        /// '&amp;' that starts the dangerous part.
        /// </summary>
        public static bool IsDangerousString(string s, out int matchIndex)
        {
            matchIndex = 0;
            if (s == null)
            {
                return false;
            }
            int startIndex = 0;
            while (true)
            {
                int n = s.IndexOfAny(StartingChars, startIndex);
                if (n < 0 || n == s.Length - 1)
                {
                    return false;
                }
                matchIndex = n;
                char next = s[n + 1];
                if (s[n] == '<' && (char.IsLetter(next) || next == '!' || next == '/' || next == '?'))
                {
                    return true;
                }
                if (s[n] == '&' && next == '#')
                {
                    return true;
                }
                startIndex = n + 1;
            }
        }
    }
}
