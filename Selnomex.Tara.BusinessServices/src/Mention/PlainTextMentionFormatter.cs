/*
 * Renders a mention as the subject's bare full name, or null when there is no subject; the key is
 * ignored.
 */
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class PlainTextMentionFormatter: IMentionFormatter
    {
        public string Format(SubjectDTO subject, string key)
        {
            return subject == null ? null : subject.FullName;
        }
    }
}
