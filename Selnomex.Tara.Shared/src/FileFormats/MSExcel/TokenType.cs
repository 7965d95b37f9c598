/*
 * Token kinds for the Excel code; the fourteen members take values 0 to 13.
 */
namespace Selnomex.Tara.Shared.FileFormats.MSExcel
{
    public enum TokenType
    {
        Text, Percentage, NumberCode, DateTimeCode, ScientificNotation, Underscore, AtTheRateOf, Repeat, Color, Condition, Star, Char, Fraction, Locale
    }
}
