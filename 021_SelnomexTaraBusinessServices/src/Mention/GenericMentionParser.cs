using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public abstract partial class GenericMentionParser<T> : IMentionParser<T> where T : class
    {
        /// <summary>
        /// Continuously looks for <![CDATA[<span class="mention-tara>]]> nodes and examines their attributes to capture relevant user information.
        ///
        /// NB: The mention span (and inner markup) is replaced with a placeholder call
        /// </summary>
        public IEnumerable<KeyValuePair<string, int>> ParsePlaceholders(T target)
        {
            // A null target yields null rather than an empty sequence, so callers must check for
            // it.
            return target != null ? ParsePlaceholdersFromText(GetText(target)) : null;
        }

        /// <summary>
        /// Continuously looks for <![CDATA[<span class="mention-tara>]]> nodes and examines their attributes 
        /// to capture relevant user information.
        ///
        /// NB: The mention span (and inner markup) is replaced with a placeholder call
        /// </summary>
        public IEnumerable<KeyValuePair<string, int>> ParsePlaceholders(IEnumerable<T> targets)
        {
            if (targets == null)
                return null;

            // Null targets are skipped. Each target may contribute several texts, and all their
            // placeholders are flattened into one sequence, including duplicates.
            var texts = targets.Where(c => c != null).SelectMany(GetText);
            return texts.SelectMany(ParsePlaceholdersFromText);
        }

        protected abstract IEnumerable<string> GetText(T target);
    }
}
