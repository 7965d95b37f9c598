/*
 * Extracts pairs of placeholder text and numeric id from items of any type. GetText supplies the
 * strings, either through a constructor delegate or through a subclass override, and each string
 * is scanned with the shared regex. The results are lazy LINQ sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Selnomex.Tara.BusinessServices.Mention
{
    /// <summary>
    /// Generic matcher to retrieve text to parse mentions from a type T via a delegate that can also be passed into the
    /// constructor.
    /// </summary>
    /// <typeparam name="T">The type parser will parse from</typeparam>
    public partial class GenericMentionParser<T> : BaseMentionParser, IMentionParser<T>
    {
        private readonly Func<T, IEnumerable<string>> _getTextFunction;

        public GenericMentionParser(Func<T, IEnumerable<string>> getTextFunction)
        {
            // Without a delegate, the item's ToString is scanned, and a null item yields a null
            // string, which parsing treats as empty.
            _getTextFunction = getTextFunction ?? (x => new[] { x?.ToString() });
        }

        public GenericMentionParser() : this(null) { }

        protected virtual IEnumerable<string> GetText(T item)
        {
            return _getTextFunction(item);
        }

        public virtual IEnumerable<KeyValuePair<string, int>> ParsePlaceholdersFromText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return Enumerable.Empty<KeyValuePair<string, int>>();
            }

            return MentionPlaceholderRegex.Matches(text)
                .OfType<Match>().Where(x => x.Success)
                .Select(x =>
                {
                    try
                    {
                        // For "@{7} and @{7}" this gives ("@{7}", 7) twice, and the Distinct below
                        // reduces it to one pair. A digit run too large for int overflows and is
                        // dropped by the null-key filter.
                        return new KeyValuePair<string, int>(x.Value, int.Parse(x.Groups["id"].Value));
                    }
                    catch (OverflowException)
                    {
                        return new KeyValuePair<string, int>(null, 0);
                    }
                })
                .Where(x => x.Key != null).Distinct();
        }

        public IEnumerable<KeyValuePair<string, int>> ParsePlaceholders(T item)
        {
            // Unlike the overload for many items, this does not make the results from separate
            // strings distinct.
            return GetText(item).SelectMany(ParsePlaceholdersFromText);
        }

        public IEnumerable<KeyValuePair<string, int>> ParsePlaceholders(IEnumerable<T> items)
        {
            return items.SelectMany(GetText).SelectMany(ParsePlaceholdersFromText).Distinct();
        }
    }
}
