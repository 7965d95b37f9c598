using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.Common
{
    public static class TaraExtensions
    {
        /// <summary>
        /// Returns true if <see cref="str"/> is empty when trimmed or {@code null}.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string str)
        {
            // A null or all-whitespace string returns true. This covers the same cases as
            // string.IsNullOrWhiteSpace, but does it by trimming.
            return str == null || string.IsNullOrEmpty(str.Trim());
        }

        public static string ReplaceFirst(this string str, string search, string replace)
        {
            if (str != null)
            {
                // This is an ordinal-insensitive, culture-sensitive IndexOf. Only the first
                // occurrence is replaced, and str is returned unchanged if search is not found. A
                // null search throws.
                var position0 = str.IndexOf(search);
                if (position0 >= 0)
                {
                    return str.Substring(0, position0) + replace + str.Substring(position0 + search.Length);
                }
            }

            return str;
        }

        /// <summary>
        /// Concatenates the members of a collection, using the specified <see cref="delimiter"/> between each member.
        /// Uses a <see cref="string.Join(string, IEnumerable{string})"/> internally, which is more optimal than
        /// concatenating every iteration with <code>+=</code>.
        /// </summary>
        /// <typeparam name="T">The collection type.</typeparam>
        /// <param name="source">A collection of any type that implements</param>
        /// <param name="toString">The function that converts each collection member to a <see cref="String"/></param>
        /// <param name="delimiter">The string to use as a separator</param>
        /// <returns>A string that consists of the members of a collection delimited by the <see cref="delimiter"/></returns>
        public static string Join<T>(this IEnumerable<T> source, Func<T, string> toString, string delimiter = ",") => string.Join(delimiter, source.Select(toString));

        /// <summary>
        /// Concatenates the members of a collection, using the specified <see cref="delimiter"/> between each member.
        /// Uses a <see cref="string.Join(string, IEnumerable{string})"/> internally, which is more optimal than
        /// concatenating every iteration with <code>+=</code>.
        /// </summary>
        /// <typeparam name="T">The collection type.</typeparam>
        /// <param name="source">A collection of any type that implements</param>
        /// <param name="delimiter">The string to use as a separator</param>
        /// <returns>A string that consists of the members of a collection delimited by the <see cref="delimiter"/></returns>
        public static string Join<T>(this IEnumerable<T> source, string delimiter = ",") => string.Join(delimiter, source);

        /// <summary>
        /// Removes the sub-second part of the date
        /// </summary>
        /// <param name="dateTime">
        /// The date to truncate to whole seconds
        /// </param>
        public static DateTime TrimMilliseconds(this DateTime dateTime)
        {
            // 10,000,000 ticks make one second. For example, 12:00:05.7 becomes 12:00:05.
            return Trim(dateTime, 10000000L);
        }
        private static DateTime Trim(this DateTime dateTime, long roundTicks)
        {
            // The DateTime is rebuilt from ticks, keeping the original Kind.
            return new DateTime(dateTime.Ticks - dateTime.Ticks % roundTicks, dateTime.Kind);
        }

        /// <summary>
        /// Gets the value for <see cref="key"/> from <see cref="dictionary"/> - or <see cref="defaultValue"/>
        /// if the key doesn't exist in the dictionary.
        /// </summary>
        public static TValue TryGetValueWithDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            // A missing key gives defaultValue. A null key behaves as the dictionary defines.
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
