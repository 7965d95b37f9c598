using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Records one subject's like entry on a comment.
    /// </summary>
    [Serializable]
    public class CommentLikeDTO
    {
        public int ObjectId;
        public int CommentId;
        public int SubjectId;
        /// <summary>
        /// Stored as a string, not a flag or count.
        /// </summary>
        public string Likes;
        public DateTime CreateDate;
        public DateTime UpdateDate;
    }
}
