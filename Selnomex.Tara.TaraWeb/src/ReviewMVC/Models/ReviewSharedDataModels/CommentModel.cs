/*
 * Describes one comment as shown in a review: identity and threading ids, authors, its texts in
 * several forms, dates, selection ranges, ratings and mentions, on top of the document, review and
 * paragraph ids from ParagraphInfoModel. Almost every member is a plain get/set value. Only
 * HasProposedChange and MentionSubjectIds compute anything, and both derive their result from
 * other members on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class CommentModel : ParagraphInfoModel
    {
        public int CommentId { get; set; }
        public int ParentCommentId { get; set; }
        public int SubjectId { get; set; }
        public int ReconcileSubjectId { get; set; }
        public int ThreadCommentId { get; set; }
        public int CommentNumber { get; set; }  // Document unique number
        public string ReconcileSubjectFullName { get; set; }
        public string SubjectFullName { get; set; }
        public string CommentType { get; set; }
        public string Status { get; set; }     // Comment status
        public string CommentText { get; set; }
        public string RenderedCommentText { get; set; }
        public string ParagraphText { get; set; }
        public string EditorText { get; set; }
        public string ParagraphMarkupText { get; set; }
        public string OriginalText { get; set; }
        public string ReconcileText { get; set; }
        public string CategoryText { get; set; }
        public string ReviewerCategoryText { get; set; }
        public string HTMLContent { get; set; }
        public bool CanReopen { get; set; }
        public int AttachDocumentId { get; set; }
        public string AttachFileName { get; set; }
        public bool ShowLastUpdateDate { get; set; }
        public string CreateDate { get; set; }  // Formatted createDate
        public string UpdateDate { get; set; }  // Formatted updateDate
        public string LatestAcceptedText { get; set; } // Latest text approved by the Proposed Change participant
        /// <summary>
        /// UpdateDate holds only formatted text, and this property holds the same moment as a
        /// DateTime.
        /// </summary>
        public System.DateTime UnformattedUpdateDate { get; set; }
        public string Location { get; set; }
        public string EffectiveLocation { get; set; }
        public string CommentData { get; set; }
        public int SubReviewCommentId { get; set; }
        public int MergedCommentId { get; set; }
        public int CommentSequence { get; set; }
        public int PublishToMaster { get; set; }
        public bool IsPartialSelection { get; set; }
        /// <summary>
        /// True only when CommentType is exactly "P" (case-sensitive); every other value, including
        /// null, gives false.
        /// </summary>
        public bool HasProposedChange { get { return CommentType == "P"; } }
        public int SelectionStartIndex { get; set; }
        public int SelectionLength { get; set; }
        public int EffectiveSelectionStartIndex { get; set; }
        public int EffectiveSelectionLength { get; set; }
        public int Depth { get; set; }
        /// <summary>
        /// Only code in the same assembly can set this; outside the assembly it is read-only.
        /// </summary>
        public bool IsSensitiveInfoErased { get; internal set; }
        public CommentAttachmentModel CommentAttachment { get; set; }
        public int TotalAgree { get; set; }
        public int TotalDisagree { get; set; }
        public string CurrentUserRating { get; set; }
        public bool IsUserRatingAgree { get; set; }
        public bool IsUserRatingDisagree { get; set; }
        public FilterModel Filters { get; set; }
        public List<int> MentionSubjectIds {
            // Projects the dictionary's values into a new list on every read, keeping order and
            // duplicates and dropping the string keys; it returns null when
            // MentionSubjectIdDictionary is null. For [("a",4),("b",4)] it gives [4,4].
            get
            {
                return MentionSubjectIdDictionary?.Select(x => x.Value).ToList();
            }
        }
        /// <summary>
        /// Skipped by DataContractSerializer; MentionSubjectIds exposes its values without the
        /// keys.
        /// </summary>
        [IgnoreDataMember]
        public List<KeyValuePair<string,int>> MentionSubjectIdDictionary { get; set; }
        public bool IsNewCommentFromMerge { get; set; }
    }
}
