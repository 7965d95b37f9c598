/*
 * Supplies the generic mention parser with every comment text in a paragraph by flattening the
 * paragraph's nested comment collections into one sequence of strings.
 */
using System.Collections.Generic;
using System.Linq;
using static Selnomex.Tara.BusinessServices.CommentManager;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class ParagraphCommentDetailsMentionParser : GenericMentionParser<ParagraphCommentDetails>
    {
        protected override IEnumerable<string> GetText(ParagraphCommentDetails paragraph)
        {
            return paragraph.Comments.SelectMany(comments => comments, (comments, comment) => comment.CommentText);
        }
    }
}
