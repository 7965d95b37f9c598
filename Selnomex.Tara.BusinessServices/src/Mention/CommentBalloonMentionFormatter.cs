/*
 * Formats a mentioned subject as a bold span whose class carries the subject id and whose data
 * attribute records the placeholder key's length, with the name HTML-encoded.
 */
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class CommentBalloonMentionFormatter : IMentionFormatter
    {
        public string Format(SubjectDTO subject, string key)
        {
           return string.Format("<span class='Subject-{0}' data-mentionslength='{1}'><b>{2}</b></span>", subject.ObjectId, key.Length, HttpUtility.HtmlEncode(subject.FullName));
        }
    }
}
