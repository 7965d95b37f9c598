namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// Turns the header/footer and note attributes of a Word map into the one-letter codes that
    /// make up a document part (HFPosition followed by HFType, e.g. "HO" for the odd-page header).
    /// </summary>
    public static class WordUtils
    {
        /// <summary>
        /// "hdr" gives "H"; anything else is a footer, "F".
        /// </summary>
        public static string ParseHFPosition(string s)
        {
            return s == "hdr" ? "H" : "F";
        }

        /// <summary>
        /// "odd" gives "O", "even" gives "E"; anything else is the first-page one, "F".
        /// </summary>
        public static string ParseHFType(string s)
        {
            if (s == "odd")
                return "O";
            if (s == "even")
                return "E";
            return "F";
        }

        /// <summary>
        /// "endnote" gives "E"; anything else is a footnote, "F".
        /// </summary>
        public static string ParseFEType(string s)
        {
            return s == "endnote" ? "E" : "F";
        }
    }
}
