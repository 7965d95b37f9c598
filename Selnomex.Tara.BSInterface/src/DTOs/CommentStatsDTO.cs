/*
 * Serializable comment statistics: CommentStatsParamsDTO wraps a comment-list filter plus one flag
 * per grouping field, and each CommentStatsDTO carries the values of those fields for one group
 * together with its Count.
 */
using System;
namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class CommentStatsDTO
    {
        public int ReviewId;
        public int DocumentId;
        public string ParagraphId;
        public string Status;
        public int SubjectId;
        public string CommentType;
        public int Count;
    }
    
    [Serializable]
    public class CommentStatsParamsDTO
    {
        public ListCommentParamsDTO ListCommentParamsDTO;
        public bool GroupByReviewId;
        public bool GroupByDocumentId;                                             
        public bool GroupByParagraphId;
        public bool GroupByStatus;
        public bool GroupBySubjectId;
        public bool GroupByCommentType;
    }
}
