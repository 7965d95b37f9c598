using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class MentionRenderer<T>: AbstractMentionRenderer, IMentionRenderer<T> where T : class
    {
        private readonly IMentionParser<T> _parser;
        private readonly IMentionFormatter _formatter;

        /// <summary>
        /// Caches the placeholder matches occurring within text to their formatted object values e.g. GUIDs to user names.
        /// Each instance specific to a view should be used and un-cached at the start of each request.
        /// </summary>
        private readonly Dictionary<string, string> _placeholderOutputMap = new Dictionary<string, string>();

        public MentionRenderer(IMentionParser<T> parser, IMentionFormatter formatter)
        {
            _parser = parser;
            _formatter = formatter;
        }

        /// <summary>
        /// Determines paragraph placeholders and their corresponding subjects. This is a 2 step process:
        /// Caches the map of placeholder'ish texts to userid'ish.
        /// If the userIds exist in the input text, queries the system for the subject (fullname and id);
        /// this will be cached for repeated uses
        /// </summary>
        public void Analyze(T target, System.Func<int[], IEnumerable<SubjectDTO>> getSubjectsByIds)
        {
            Analyze(_parser.ParsePlaceholders(target), getSubjectsByIds);
        }

        /// <summary>
        /// Determines comment placeholders and their corresponding subjects. This is a 2 step process:
        /// Caches the map of placeholder'ish texts to userid'ish.
        /// If the userIds exist in the input text, queries the system for the subject (fullname and id);
        /// this will be cached for repeated uses
        /// </summary>
        public void Analyze(IEnumerable<T> targets, System.Func<int[], IEnumerable<SubjectDTO>> getSubjectsByIds)
        {
            Analyze(_parser.ParsePlaceholders(targets), getSubjectsByIds);
        }

        /// <summary>
        /// Determines comment placeholders and their corresponding subjects. This is a 2 step process:
        /// Caches the map of placeholder'ish texts to userid'ish.
        /// If the userIds exist in the input text, queries the system for the subject (fullname and id);
        /// this will be cached for repeated uses
        /// </summary>
        public void Analyze(IEnumerable<KeyValuePair<string,int>> placeholders, System.Func<int[], IEnumerable<SubjectDTO>> getSubjectsByIds)
        {
            // Skips placeholders already cached, so repeated Analyze calls query only new ids.
            // Duplicates within one batch are not removed, and Add below would throw on them.
            var mentions = placeholders.Where(x => !_placeholderOutputMap.ContainsKey(x.Key)).ToList();

            // With nothing new to resolve, the subject lookup is not called at all.
            if (mentions.Count == 0)
                return;

            // Ids with no matching subject are filled in by the left join below, so the callback
            // may return fewer subjects than ids.
            var subjects = getSubjectsByIds(mentions.Select(x => x.Value).ToArray()).ToList();

            // Left join: a placeholder whose id is not returned is rendered as InvalidSubject.
            var substitutions = from p in mentions
                                join s in subjects on p.Value equals s.ObjectId into ps
                                from s in ps.DefaultIfEmpty()
                                select new { Placeholder = p.Key, Subject = s ?? InvalidSubject };

            foreach (var substitution in substitutions)
                _placeholderOutputMap.Add(substitution.Placeholder, _formatter.Format(substitution.Subject, substitution.Placeholder));
        }

        /// <summary>
        /// Replaces the placeholder matches parsed from within text with their corresponding formatted substitution values.
        /// </summary>
        public string RenderText(string text)
        {
            // With an empty cache or empty text, the input is returned unchanged, including null.
            if (_placeholderOutputMap.Count == 0 || string.IsNullOrEmpty(text))
                return text;

            var output = new StringBuilder(text);
            // Each cached placeholder is replaced wherever it occurs. When one key is a prefix of
            // another, the result depends on dictionary order.
            foreach (var match in _placeholderOutputMap)
                output.Replace(match.Key, match.Value);

            return output.ToString();
        }
    }
}
