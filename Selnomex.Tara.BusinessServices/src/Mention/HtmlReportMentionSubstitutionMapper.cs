using System.Collections.Generic;
using System.Linq;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Mention
{
    /// <summary>
    ///     Provides methods to help transform text with mentions to be suitable for viewing in an HTML based report.
    /// </summary>
    /// <remarks>
    ///     This class handles transforming text with mentions (if any) in such a way so that the relevant content can be
    ///     substituted with each occurrence of a 'mention' replaced with a placeholder match.  This placeholder match is to
    ///     be used to look up an object which corresponds to a key, which is parsed from the placeholder match.
    /// 
    ///     Do note that this class does not perform any looking up an object given a key derived from the 
    ///     placeholder match and nor does it replaced any placeholder matches parsed within text.
    /// 
    ///     Careful attention should be paid when using this class to transform text being output in an HTML based report
    ///     to ensure that it is the placeholder matches (and not the key derived from the placeholder match) is
    ///     replaced with the correct user.
    /// </remarks>
    public class HtmlReportMentionSubstitutionMapper : IMentionSubstitutionMapper
    {
        /// <summary>
        /// Colour values, keyed by subject ObjectId, are written into a style attribute without
        /// encoding.
        /// </summary>
        private readonly IReadOnlyDictionary<int, string> _colors;

        public HtmlReportMentionSubstitutionMapper(IReadOnlyDictionary<int, string> colors)
        {
            // A null map is treated as empty, so every mention is then rendered without a colour.
            _colors = colors ?? new Dictionary<int, string>();
        }

        public IReadOnlyDictionary<string, string> GetSubstitutionMap(IEnumerable<KeyValuePair<string, int>>
            placeholders, IEnumerable<SubjectDTO> subjects)
        {
            // Null inputs are treated as empty, which yields an empty map rather than an
            // exception.
            placeholders = placeholders ?? Enumerable.Empty<KeyValuePair<string, int>>();
            subjects = subjects ?? Enumerable.Empty<SubjectDTO>();

            // Create a map containing placeholder match = user object.
            var placeholderSubjectUserPerColorCodeMap =
                from p in placeholders
                join s in subjects on p.Value equals s.ObjectId into ps
                from s in ps.DefaultIfEmpty()
                join c in _colors on p.Value equals c.Key into pc
                from c in pc.DefaultIfEmpty()
                select new
                {
                    // ToDictionary throws on a duplicate placeholder key, so each placeholder must
                    // appear only once in the input.
                    Placeholder = p.Key,
                    Subject = s ?? FullNameMentionSubstitutionMapper.InvalidSubject,
                    Colour = c.Value
                };

            // Map the placeholder match to the formatted user name
            var substitutionMap = placeholderSubjectUserPerColorCodeMap.ToDictionary(m => m.Placeholder,
                m => FormatOutput(m.Subject, m.Colour));

            // A placeholder whose id matches no subject maps to the invalid-subject name instead
            // of being dropped.
            return substitutionMap;
        }

        protected virtual string FormatOutput(SubjectDTO subject, string colour)
        {
            // A missing or blank colour omits the style attribute entirely, e.g.
            // "<span><b>Name</b></span>".
            var color = colour.IsNullOrWhiteSpace() ? "" : " style = 'color: " + colour + ";'";

            // The full name is HTML-encoded, so markup in a user's name is shown as text rather
            // than rendered.
            return "<span" + color + "><b>" + HttpUtility.HtmlEncode(subject.FullName) + "</b></span>";
        }
    }
}
