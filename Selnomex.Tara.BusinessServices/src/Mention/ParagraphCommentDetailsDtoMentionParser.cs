/*
 * Collects mention placeholders from every comment in a paragraph by flattening the nested
 * Comments collections into their CommentText strings.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class ParagraphCommentDetailsDtoMentionParser : GenericMentionParser<ParagraphCommentDetailsDTO>
    {
        protected override IEnumerable<string> GetText(ParagraphCommentDetailsDTO paragraph)
        {
            return paragraph.Comments.SelectMany(comments => comments, (comments, comment) => comment.CommentText);
        }
    }
}
