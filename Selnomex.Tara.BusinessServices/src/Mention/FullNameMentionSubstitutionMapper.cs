/*
 * Builds a map from each placeholder's text to the full name of the subject whose ObjectId equals
 * the placeholder's id, for later substitution into text.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class FullNameMentionSubstitutionMapper : IMentionSubstitutionMapper
    {
         
        public IReadOnlyDictionary<string, string> GetSubstitutionMap(IEnumerable<KeyValuePair<string, int>> placeholders, IEnumerable<SubjectDTO> subjects)
        {
            placeholders = placeholders ?? Enumerable.Empty<KeyValuePair<string, int>>();
            subjects = subjects ?? Enumerable.Empty<SubjectDTO>();

            // This is a left outer join, so a placeholder with no matching subject gets
            // InvalidSubject: "@{3}" with no subject 3 maps to "\"Deleted User\"". ToDictionary
            // throws if a placeholder key repeats, including when two subjects share an ObjectId.
            var matches = from p in placeholders
                          join s in subjects on p.Value equals s.ObjectId into ps
                          from s in ps.DefaultIfEmpty()
                          select new { Placeholder = p.Key, Subject = (s ?? InvalidSubject) };
            return matches.ToDictionary(m => m.Placeholder, m => FormatOutput(m.Subject));
        }

        public static SubjectDTO InvalidSubject = new SubjectDTO { FullName = "\"Deleted User\"" };

        protected virtual string FormatOutput(SubjectDTO subject)
        {
            return subject.FullName;
        }
    }
}
