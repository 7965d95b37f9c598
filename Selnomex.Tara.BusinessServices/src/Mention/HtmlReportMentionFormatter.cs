/*
 * Renders a mentioned subject as a bold, HTML-encoded name inside a span, coloured by looking up
 * the subject id in the map supplied at construction.
 */
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class HtmlReportMentionFormatter : IMentionFormatter
    {
        private readonly IReadOnlyDictionary<int, string> _userColorMap;

        public HtmlReportMentionFormatter(IReadOnlyDictionary<int, string> userColorMap)
        {
            _userColorMap = userColorMap;
        }

        public virtual string Format(SubjectDTO subject, string key)
        {
            // An id missing from the map, or mapped to null or empty, gives a span with no style
            // attribute; for example, id 7 mapped to '#f00' gives <span style = 'color: #f00;'>.
            var colorCode = _userColorMap.ContainsKey(subject.ObjectId) ? _userColorMap[subject.ObjectId] : null;
            var color = string.IsNullOrEmpty(colorCode) ? "" : " style = 'color: " + colorCode + ";'";

            return "<span" + color + "><b>" + HttpUtility.HtmlEncode(subject.FullName) + "</b></span>";
        }
    }
}
