/*
 * Rewrites mention placeholders in text so only subjects in an allowed id set are kept as they
 * are; for any other match, a space is put after each '@' in the matched text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class MentionFixer : MentionParser
    {
        public HashSet<string> PermissibleSubjectIds { get; }

        public MentionFixer(params int[] permissibleSubjectIds)
        {
            permissibleSubjectIds = permissibleSubjectIds ?? new int[] { };
            // Ids are stored as strings because they are compared with the text of the regex "id"
            // group, not parsed back to numbers.
            PermissibleSubjectIds = permissibleSubjectIds.Select(id => id.ToString()).ToHashSet();
        }

        public string Fix(string input)
        {
            string regex = BaseMentionParser.MentionPlaceholderRegex.ToString();

            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            return Regex.Replace(input, regex, ReplaceNonPermissibleSubject);
        }

        private string ReplaceNonPermissibleSubject(Match match)
        {
            string subjectId = match.Groups["id"].Value;
            if (!PermissibleSubjectIds.Contains(subjectId))
            {
                // Replace changes every '@' inside the match, not just the first.
                return match.Value.Replace("@", "@ ");
            }

            return match.Value;
        }
    }
}
