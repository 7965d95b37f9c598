using System.Text;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    /// <summary>
    /// Escapes text for PDF markup by writing every character outside [A-Za-z0-9 ] as a decimal
    /// entity.
    /// </summary>
    internal static class PdfLanguageEncoder
    {
        /// <summary>
        /// Encodes the given text according to the below example. Spaces, digits and latin letters are kept; every other character
        /// is written as a numeric character reference. Windows line breaks are first reduced to a single line feed.
        /// </summary>
        /// <example>
        /// e.g. " test + test" is converted into " test &#43; test"
        /// </example>
        /// <param name="text">The text to be encoded.</param>
        /// <returns>The encoded text.</returns>
        public static string Encode(string text)
        {
            StringBuilder sb = new StringBuilder();
            // Collapses CRLF first so a Windows line break becomes one "&#10;" rather than two
            // entities.
            string token = text.Replace("\r\n", "\n");

            char[] charArray = token.ToCharArray();

            foreach (char c in charArray)
            {
                // Works per UTF-16 unit, so a surrogate pair is written as two separate entities.
                int core = System.Convert.ToInt32(c);

                if (core == 32 || (core >= 48 && core <= 57) || (core >= 65 && core <= 90) || (core >= 97 && core <= 122))
                {
                    sb.Append(c);
                }
                else
                {
                    sb.AppendFormat(@"&#{0};", core);
                }
            }

            return sb.ToString();
        }
    }
}
