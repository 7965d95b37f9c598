/*
 * Holds comment-list filter criteria: arrays of allowed values per field, flags for matching null
 * values and general comments, and an update date.
 */
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class FilterModel : ICloneable
    {
        public string[] AffectedParagraphIds { get; set; }
        public string[] CommentCategory { get; set; }
        public bool IsCommentCategoryNull { get; set; }
        public string[] CommentType { get; set; }
        public string[] Status { get; set; }
        public bool IsStatusNull { get; set; }
        public int[] SubjectIds { get; set; } // Null value indicates no filter on this filter
        public bool IsSubjectNull { get; set; }
        public bool ExcludeGeneralComments { get; set; }
        public bool GeneralCommentsOnly { get; set; }
        public bool IncludeSubjectReplies { get; set; }
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// MemberwiseClone shares every array with the original, so editing an element in one
        /// changes both; assigning a new array to one does not.
        /// </summary>
        public object Clone()
        {
            // Clone only 1st level
            return MemberwiseClone();
        }
    }
}
