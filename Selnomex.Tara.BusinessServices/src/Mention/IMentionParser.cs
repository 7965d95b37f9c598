/*
 * Declares how mention placeholders are extracted as string-to-integer pairs from one item, from
 * many items or from raw text. Because T is contravariant, a parser for a base type also serves
 * derived types.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public interface IMentionParser<in T>
    {
        IEnumerable<KeyValuePair<string, int>> ParsePlaceholders(T item);

        IEnumerable<KeyValuePair<string, int>> ParsePlaceholders(IEnumerable<T> items);

        IEnumerable<KeyValuePair<string, int>> ParsePlaceholdersFromText(string text);
    }
}
