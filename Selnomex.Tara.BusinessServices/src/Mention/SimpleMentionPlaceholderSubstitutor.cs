/*
 * Replaces every occurrence of each map key in a text with its value, for example turning
 * placeholders into display names.
 */
using System.Collections.Generic;
using System.Text;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class SimpleMentionPlaceholderSubstitutor : IMentionPlaceholderSubstitutor
    {
        protected readonly IReadOnlyDictionary<string, string> SubstitutionMap;

        public SimpleMentionPlaceholderSubstitutor(IReadOnlyDictionary<string, string> substitutionMap)
        {
            this.SubstitutionMap = substitutionMap;
        }

        public virtual string SubstitutePlaceholders(string text)
        {
            // A null or empty map, or null or empty text, returns the input unchanged.
            if (IsMapEmpty() || string.IsNullOrEmpty(text))
            {
                return text;
            }
            else
            {
                var sb = new StringBuilder(text);
                foreach (var item in SubstitutionMap)
                {
                    // Keys are replaced one after another in map enumeration order, so a value
                    // that contains another key is itself replaced if that key comes later.
                    sb.Replace(item.Key, item.Value);
                }
                return sb.ToString();
            }
        }

        protected bool IsMapEmpty()
        {
            return SubstitutionMap == null || SubstitutionMap.Count == 0;
        }
    }
}
