/*
 * Parses mention placeholders from a CommentDTO by yielding only its CommentText to the shared
 * parsing.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class CommentDtoMentionParser : GenericMentionParser<CommentDTO>
    {
        protected override IEnumerable<string> GetText(CommentDTO item)
        {
            yield return item.CommentText;
        }
    }
}
