using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace Selnomex.Tara.Shared.FileFormats.MSExcel
{
    /// <summary>
    /// Formats a cell value the way Excel shows it, by a built-in number format id or by a format
    /// code. The value comes as text in the current culture; text that is not a number is shown
    /// as it is. The format code is split into tokens (TokenType): a section with date or time
    /// codes formats the value as a date, any other section is turned into a .NET custom numeric
    /// format, which has the same 0 # . , % E+ codes and the same positive;negative;zero
    /// sections. Colours, conditions, locales and repeat characters are not shown. The result is
    /// HTML encoded, like every other cell value of the map.
    /// </summary>
    public static class ExcelFormatConverter
    {
        private struct Token
        {
            public TokenType Type;
            public string Text;
        }

        /// <summary>
        /// Format codes of the built-in number format ids (ECMA-376, numFmt). Ids not listed
        /// here show as General.
        /// </summary>
        private static readonly Dictionary<int, string> BuiltInFormats = new Dictionary<int, string>
        {
            { 0, "General" }, { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" },
            { 9, "0%" }, { 10, "0.00%" }, { 11, "0.00E+00" }, { 12, "# ?/?" }, { 13, "# ??/??" },
            { 14, "mm-dd-yy" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" }, { 17, "mmm-yy" },
            { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" }, { 20, "h:mm" }, { 21, "h:mm:ss" },
            { 22, "m/d/yy h:mm" }, { 37, "#,##0 ;(#,##0)" }, { 38, "#,##0 ;[Red](#,##0)" },
            { 39, "#,##0.00;(#,##0.00)" }, { 40, "#,##0.00;[Red](#,##0.00)" }, { 45, "mm:ss" },
            { 46, "[h]:mm:ss" }, { 47, "mm:ss.0" }, { 48, "##0.0E+0" }, { 49, "@" }
        };

        public static string FormatValue(string value, int numberFormatId)
        {
            string formatCode;
            if (!BuiltInFormats.TryGetValue(numberFormatId, out formatCode))
            {
                formatCode = "General";
            }

            return FormatValue(value, formatCode);
        }

        public static string FormatValue(string value, string formatCode)
        {
            if (value == null)
            {
                return string.Empty;
            }

            double number;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out number)
                || string.IsNullOrEmpty(formatCode)
                || formatCode.Equals("General", StringComparison.OrdinalIgnoreCase))
            {
                return HttpUtility.HtmlEncode(value);
            }

            var sections = SplitSections(formatCode);
            var section = sections[0];
            if (number < 0 && sections.Count > 1)
                section = sections[1];
            else if (number == 0 && sections.Count > 2)
                section = sections[2];

            var tokens = Tokenize(section);
            string result;
            if (tokens.Any(t => t.Type == TokenType.DateTimeCode))
            {
                result = FormatDateTime(ExcelUtils.JulianToDateTime(number), number, tokens);
            }
            else if (tokens.Any(t => t.Type == TokenType.Fraction))
            {
                result = FormatFraction(number, tokens);
            }
            else
            {
                result = number.ToString(string.Join(";", sections.Select(s => ToNumericFormat(Tokenize(s)))), CultureInfo.CurrentCulture);
            }

            return HttpUtility.HtmlEncode(result);
        }

        /// <summary>
        /// Splits at ';' outside quotes, brackets and after no backslash.
        /// </summary>
        private static List<string> SplitSections(string formatCode)
        {
            var sections = new List<string>();
            var current = new StringBuilder();
            bool inQuote = false, inBracket = false;
            for (int i = 0; i < formatCode.Length; i++)
            {
                var c = formatCode[i];
                if (c == '\\' && i + 1 < formatCode.Length)
                {
                    current.Append(c).Append(formatCode[++i]);
                    continue;
                }
                if (c == '"') inQuote = !inQuote;
                else if (c == '[' && !inQuote) inBracket = true;
                else if (c == ']' && !inQuote) inBracket = false;
                else if (c == ';' && !inQuote && !inBracket)
                {
                    sections.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            sections.Add(current.ToString());
            return sections;
        }

        private static List<Token> Tokenize(string section)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < section.Length)
            {
                var c = section[i];
                var lower = char.ToLowerInvariant(c);
                if (c == '"')
                {
                    var end = section.IndexOf('"', i + 1);
                    if (end < 0) end = section.Length;
                    tokens.Add(new Token { Type = TokenType.Text, Text = section.Substring(i + 1, Math.Max(0, end - i - 1)) });
                    i = end + 1;
                }
                else if (c == '[')
                {
                    var end = section.IndexOf(']', i);
                    if (end < 0) end = section.Length - 1;
                    var content = section.Substring(i + 1, end - i - 1);
                    var type = content.StartsWith("$") ? TokenType.Locale
                        : content.Length > 0 && "<>=".IndexOf(content[0]) >= 0 ? TokenType.Condition
                        : content.Trim('h', 'H', 'm', 'M', 's', 'S').Length == 0 ? TokenType.DateTimeCode
                        : TokenType.Color;
                    tokens.Add(new Token { Type = type, Text = type == TokenType.DateTimeCode ? "[" + content.ToLowerInvariant() + "]" : content });
                    i = end + 1;
                }
                else if ((c == '\\' || c == '_' || c == '*') && i + 1 < section.Length)
                {
                    var type = c == '\\' ? TokenType.Char : c == '_' ? TokenType.Underscore : TokenType.Repeat;
                    tokens.Add(new Token { Type = type, Text = section[i + 1].ToString() });
                    i += 2;
                }
                else if (section.Length - i >= 5 && section.Substring(i, 5).Equals("AM/PM", StringComparison.OrdinalIgnoreCase))
                {
                    tokens.Add(new Token { Type = TokenType.DateTimeCode, Text = "AM/PM" });
                    i += 5;
                }
                else if ("ymdhs".IndexOf(lower) >= 0)
                {
                    int start = i;
                    while (i < section.Length && char.ToLowerInvariant(section[i]) == lower) i++;
                    tokens.Add(new Token { Type = TokenType.DateTimeCode, Text = section.Substring(start, i - start).ToLowerInvariant() });
                }
                else if ((c == 'E' || c == 'e') && i + 1 < section.Length && (section[i + 1] == '+' || section[i + 1] == '-'))
                {
                    tokens.Add(new Token { Type = TokenType.ScientificNotation, Text = "E" + section[i + 1] });
                    i += 2;
                }
                else
                {
                    var type = "0#?.,".IndexOf(c) >= 0 ? TokenType.NumberCode
                        : c == '%' ? TokenType.Percentage
                        : c == '/' ? TokenType.Fraction
                        : c == '@' ? TokenType.AtTheRateOf
                        : TokenType.Char;
                    tokens.Add(new Token { Type = type, Text = c.ToString() });
                    i++;
                }
            }

            return tokens;
        }

        private static string ToNumericFormat(List<Token> tokens)
        {
            var sb = new StringBuilder();
            foreach (var t in tokens)
            {
                switch (t.Type)
                {
                    case TokenType.NumberCode:
                        sb.Append(t.Text == "?" ? "#" : t.Text);
                        break;
                    case TokenType.Percentage:
                        sb.Append('%');
                        break;
                    case TokenType.ScientificNotation:
                        sb.Append(t.Text);
                        break;
                    case TokenType.Underscore:
                        sb.Append(' ');
                        break;
                    case TokenType.Text:
                    case TokenType.Char:
                        sb.Append('\'').Append(t.Text.Replace("'", "\\'")).Append('\'');
                        break;
                }
            }

            // A section of literals only still shows them; an empty one shows nothing.
            return sb.Length == 0 ? "''" : sb.ToString();
        }

        /// <summary>
        /// "# ?/?": the whole part, then the remainder as the closest fraction whose denominator
        /// has at most as many digits as the code after the '/'.
        /// </summary>
        private static string FormatFraction(double number, List<Token> tokens)
        {
            var slash = tokens.FindIndex(t => t.Type == TokenType.Fraction);
            var digits = tokens.Skip(slash + 1).TakeWhile(t => t.Type == TokenType.NumberCode).Count();
            var maxDenominator = (int)Math.Pow(10, Math.Max(1, digits)) - 1;
            var hasWhole = tokens.Take(slash).Any(t => t.Type == TokenType.Char && t.Text == " ");

            var abs = Math.Abs(number);
            var whole = hasWhole ? Math.Floor(abs) : 0;
            var rest = abs - whole;
            int bestNumerator = 0, bestDenominator = 1;
            for (int d = 1; d <= maxDenominator; d++)
            {
                var n = (int)Math.Round(rest * d);
                if (Math.Abs(rest - (double)n / d) < Math.Abs(rest - (double)bestNumerator / bestDenominator))
                {
                    bestNumerator = n;
                    bestDenominator = d;
                }
            }
            if (bestNumerator == bestDenominator)
            {
                whole++;
                bestNumerator = 0;
            }

            var sign = number < 0 ? "-" : string.Empty;
            if (bestNumerator == 0)
                return sign + whole.ToString(CultureInfo.CurrentCulture);
            var wholeText = whole > 0 ? whole.ToString(CultureInfo.CurrentCulture) + " " : string.Empty;
            return sign + wholeText + bestNumerator + "/" + bestDenominator;
        }

        private static string FormatDateTime(DateTime date, double serial, List<Token> tokens)
        {
            var twelveHour = tokens.Any(t => t.Text == "AM/PM");
            var sb = new StringBuilder();
            for (int i = 0; i < tokens.Count; i++)
            {
                var t = tokens[i];
                switch (t.Type)
                {
                    case TokenType.DateTimeCode:
                        sb.Append(FormatDateTimeCode(date, serial, t.Text, IsMinute(tokens, i), twelveHour));
                        break;
                    case TokenType.NumberCode:
                        // "ss.0": tenths of a second after the seconds.
                        if (t.Text == "0" && i > 0 && tokens[i - 1].Text == ".")
                            sb.Append(date.ToString("%f", CultureInfo.CurrentCulture));
                        else
                            sb.Append(t.Text == "." ? CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator : t.Text);
                        break;
                    case TokenType.Text:
                    case TokenType.Char:
                    case TokenType.Fraction:
                        sb.Append(t.Text);
                        break;
                    case TokenType.Underscore:
                        sb.Append(' ');
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// "m" and "mm" are minutes right after an hour or right before a second, else months.
        /// </summary>
        private static bool IsMinute(List<Token> tokens, int index)
        {
            if (tokens[index].Text.Length > 2)
                return false;
            for (int i = index - 1; i >= 0; i--)
            {
                if (tokens[i].Type != TokenType.DateTimeCode) continue;
                if (tokens[i].Text.StartsWith("h") || tokens[i].Text.StartsWith("[h")) return true;
                break;
            }
            for (int i = index + 1; i < tokens.Count; i++)
            {
                if (tokens[i].Type != TokenType.DateTimeCode) continue;
                return tokens[i].Text.StartsWith("s") || tokens[i].Text.StartsWith("[s");
            }
            return false;
        }

        private static string FormatDateTimeCode(DateTime date, double serial, string code, bool minute, bool twelveHour)
        {
            var culture = CultureInfo.CurrentCulture;
            switch (code)
            {
                case "[h]":
                    return Math.Floor(serial * 24).ToString(culture);
                case "[m]":
                case "[mm]":
                    return Math.Floor(serial * 1440).ToString(culture);
                case "[s]":
                case "[ss]":
                    return Math.Floor(serial * 86400).ToString(culture);
                case "AM/PM":
                    return date.Hour < 12 ? "AM" : "PM";
            }

            switch (code[0])
            {
                case 'y':
                    return date.ToString(code.Length > 2 ? "yyyy" : "yy", culture);
                case 'm':
                    if (minute)
                        return date.ToString(code.Length > 1 ? "mm" : "%m", culture);
                    if (code.Length >= 5)
                        return date.ToString("MMMM", culture).Substring(0, 1);
                    return date.ToString(code.Length == 4 ? "MMMM" : code.Length == 3 ? "MMM" : code.Length == 2 ? "MM" : "%M", culture);
                case 'd':
                    return date.ToString(code.Length >= 4 ? "dddd" : code.Length == 3 ? "ddd" : code.Length == 2 ? "dd" : "%d", culture);
                case 'h':
                    return date.ToString(twelveHour ? (code.Length > 1 ? "hh" : "%h") : (code.Length > 1 ? "HH" : "%H"), culture);
                case 's':
                    return date.ToString(code.Length > 1 ? "ss" : "%s", culture);
            }

            return code;
        }
    }
}
