/*
 * Renders a mention as an HTML span: its class holds the HTML-encoded subject id, and its bold
 * text is the encoded full name.
 */
using System.Net;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class HtmlMentionSubstitutionMapper : FullNameMentionSubstitutionMapper
    {
        protected override string FormatOutput(SubjectDTO subject)
        {
            return $"<span class='Subject-{WebUtility.HtmlEncode(subject.ObjectId.ToString())}'><b>{WebUtility.HtmlEncode(subject.FullName)}</b></span>";
        }
    }
}
