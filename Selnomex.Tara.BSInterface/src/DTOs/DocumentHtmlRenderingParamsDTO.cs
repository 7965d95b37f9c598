/*
 * Carries a request to render a review document to HTML: which document and paragraph range to
 * use, which parts to generate, and the filters that narrow the comments and tracked changes that
 * are included.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class DocumentHtmlRenderingParamsDTO
    {
        public int ReviewId { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the document unset.
        /// </summary>
        public int? DocumentId { get; set; }
        public int ModificationCount { get; set; }
        public bool GenerateDocumentSkeleton { get; set; }
        public bool GenerateDocumentHeader { get; set; }
        /// <summary>
        /// StartParagraphId and EndParagraphId bound a paragraph range, while
        /// SpecificParagraphIdsToRender names paragraphs one by one.
        /// </summary>
        public string StartParagraphId { get; set; }
        public string EndParagraphId { get; set; }
        public string[] SpecificParagraphIdsToRender { get; set; }
        public string RootUrl { get; set; }

        //Filters
        public string TrackedChangeMode { get; set; }
        public string NavigationMode { get; set; }
        public string[] CommentCategories { get; set; }
        /// <summary>
        /// A separate flag that sits beside CommentCategories, just as IsStatusNull sits beside
        /// Status and IsSubjectNull beside SubjectIds.
        /// </summary>
        public bool IsCommentCategoryNull { get; set; }
        public string[] CommentTypes { get; set; }
        public string[] Status { get; set; }      
        public bool IsStatusNull { get; set; }
        public int[] SubjectIds { get; set; }
        public int[] ReplySubjectIds { get; set; }
        public bool IsSubjectNull { get; set; }
        public bool ExcludeGeneralComments { get; set; }
        public bool GeneralCommentsOnly { get; set; }
        public DateTime UpdateDate { get; set; }
        public int[] SelectedCommentIdsForTrackChangeRendering { get; set; }
    }
}
