/*
 * Serializable details for one paragraph: change counts, plain and HTML text, conflicting head
 * comment ids, and comments grouped in a jagged array.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ParagraphCommentDetailsDTO
    {
        public string ParagraphId;
        public int OpenChanges;
        public int ProposedChanges;
        public string ParagraphText;
        public string ParagraphHTMLText;
        public int[] ConflictingHeadCommentIds;
        public CommentDTO[][] Comments;
    }
}
