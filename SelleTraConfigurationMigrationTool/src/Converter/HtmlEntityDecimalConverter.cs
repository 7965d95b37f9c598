/*
 * Turns text into a single-quoted decimal character reference, so "A" becomes '&#65;'; null or
 * empty input gives an empty string.
 */
using System.Text;

namespace SelleTraConfigurationMigrationTool.Converter
{
    public class HtmlEntityDecimalConverter : IConverter
    {
        public string Convert(string input)
        {
            var sb = new StringBuilder();
            var output = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                sb.Append("'&#");
                foreach (char c in input)
                    sb.Append((int)c);
                sb.Append(";'");
            }
            return sb.ToString();
        }
    }
}
