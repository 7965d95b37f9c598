/*
 * Formats a DateTime as year-month-day text with 24-hour time and milliseconds, independent of the
 * current culture.
 */
using System.Globalization;

namespace Selnomex.Tara.Shared
{
    public static class DateTimeUtils
    {
        public static string ToGlobalFormat(this System.DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
    }
}
