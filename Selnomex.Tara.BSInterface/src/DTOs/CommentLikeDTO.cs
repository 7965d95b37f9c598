using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Records one subject's like entry on a comment.
    /// </summary>
    [Serializable]
    public class CommentLikeDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE = "CommentLike";
        public const string COMMENT_ID  = "CommentId";
        public const string SUBJECT_ID  = "SubjectId";
        public const string LIKES       = "Likes";
        public const string CREATE_DATE = "CreateDate";
        public const string UPDATE_DATE = "UpdateDate";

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
