/*
 * Serializable filter and option bag for listing comments. It names the review, document and
 * optional paragraph, narrows the result by status, subject, category, type and date, and turns
 * extra output on or off, such as like counts, original text or encoded paragraph text. Every
 * setting is a public auto-property with no checks. This class does not decide how flags that pull
 * against each other are read, such as ExcludeGeneralComments together with GeneralCommentsOnly.
 */
using System;
using System.Linq;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ListCommentParamsDTO
    {
        public int ReviewId { get; set; }
        public int DocumentId { get; set; }
        public string ParagraphId { get; set; }
        public bool IncludeSubjectDto { get; set; }
        public bool IncludeCommentLikeCount { get; set; }
        public bool IncludeCommentLikeList { get; set; }
        public bool HeadCommentsOnly { get; set; }
        /// <summary>
        /// The array filters default to null. This class does not say whether a null array and an
        /// empty one are read differently.
        /// </summary>
        public string[] Status { get; set; }
        public string [] OriginalStatus { get; set; }
        public int LoginContextSubjectId { get; set; }
        public int[] SubjectIds { get; set; }        // filter by comment's SubjectId
        public int[] ReplySubjectIds { get; set; }   // filter by non-lead comment's SubjectId
        public string[] CommentCategories { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool ShowTrackChange { get; set; }
        public string[] CommentTypes { get; set; }
        public bool ExcludeGeneralComments { get; set; }
        public bool GeneralCommentsOnly { get; set; }
        public bool OfflineCommentsOnly { get; set; }
        public int OfflineStartCommentId { get; set; }
        public ListEditDTO ListEditDTO { get; set; }
        public int ModificationCount { get; set; }
        public bool IncludeOriginalTextForComments { get; set; }
        public bool ShowOpenTrackChanges { get; set; }
        public int ObjectId { get; set; } //CommentId
        public int[] PublishToMaster { get; set; } //Specify the Objectid from master.comment.Objectid
        /// <summary>
        /// The only property whose starting value differs from its type's default. A new instance
        /// has it set to true, so a caller must set it to false to turn it off.
        /// </summary>
        public bool AllowRewriteImageUrl { get; set; } = true;
        public bool DisableSortingForGeneralComments { get; set; }
        public bool UpdatePartialSelection { get; set; }
        public bool IsDownloadCopy { get; set; }
        public bool CommentsOnly { get; set; }   // if true only return comments, no listofitemdto, ListEditDTO, listedithighlight, sectionlabel
        public string[] ForceUpdateParagraphIds { get; set; }    // when CommentsOnly = true, this is used to indicate which paragraphs comment positions should be updated
        public bool EncodeParagraphText { get; set; }
        public string RootUrl { get; set; }
        public bool OverrideSubjectIds { get; set; }
    }
}
