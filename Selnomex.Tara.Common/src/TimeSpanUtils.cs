/*
 * Formats a time span as colon-separated days, hours, minutes and seconds, e.g. one day two hours
 * gives 001:02:00:00; null gives an empty string.
 */
using System;

namespace Selnomex.Tara.Common
{
    public static class TimeSpanUtils
    {
        public static string ToFormattedString(this TimeSpan? timespan)
        {
            return timespan.HasValue ? ToFormattedString(timespan.Value) : string.Empty;
        }
        public static string ToFormattedString(this TimeSpan timespan)
        {
            string formatStr = @"ddd\:hh\:mm\:ss";
            return timespan.ToString(formatStr);
        }
    }
}
