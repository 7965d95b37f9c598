/*
 * Serializable data carriers for one review comment and for the history rows that log actions on a
 * comment, with no behaviour of their own. Each class pairs public fields with string constants
 * that name the stored properties those fields are filled from. The TemplateConversion members
 * carry extra values alongside a comment for an XSLT transform.
 */
using System;
using System.Xml;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Ids that are 0 mean "not set". ParentCommentId and ThreadCommentId place a comment within
    /// its thread.
    /// </summary>
    [Serializable]
    public class CommentDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE            = "Comment";
        public const string DOCUMENT_ID            = "DocumentId";
        public const string REVIEW_ID              = "ReviewId";
        public const string PARAGRAPH_ID           = "ParagraphId";
        public const string LOCATION               = "Location";
        public const string PARENT_COMMENT_ID      = "ParentCommentId";
        public const string COMMENT_NUMBER         = "CommentNumber";
        public const string THREAD_COMMENT_ID      = "ThreadCommentId";
        public const string SUBJECT_ID             = "SubjectId";
        public const string RECONCILE_SUBJECT_ID   = "ReconcileSubjectId";
        public const string COMMENT_DATA           = "CommentData";
        public const string ATTACH_DOCUMENT_ID     = "AttachDocumentId";
        public const string ATTACH_FILE_NAME       = "AttachFileName";
        public const string STATUS                 = "Status";
        public const string CREATE_DATE            = "CreateDate";
        public const string UPDATE_DATE            = "UpdateDate";
        public const string COMMENT_TYPE           = "CommentType";
        public const string COMMENT_TEXT           = "CommentText";
        public const string PARAGRAPH_TEXT         = "ParagraphText";
        public const string ORIGINAL_TEXT          = "OriginalText";
        public const string RECONCILE_TEXT         = "ReconcileText";
        public const string CATEGORY_TEXT          = "CategoryText";
        public const string REVIEWER_CATEGORY_TEXT = "ReviewerCategoryText";
        public const string COMMENT_SEQUENCE       = "CommentSequence";
        public const string PUBLISH_TO_MASTER      = "PublishToMaster";
        public const string SUBREVIEW_COMMENT_ID   = "SubReviewCommentId";
        public const string MERGED_COMMENT_ID      = "MergedCommentId";

        /// <summary>
        /// ObjectId has no name constant, unlike the stored fields below.
        /// </summary>
        public int ObjectId;
        public int DocumentId;
        public int ReviewId;
        public string ParagraphId;
        public string Location;
        /// <summary>
        /// EffectiveLocation has no name constant, so it is not one of the named stored properties
        /// and is separate from Location.
        /// </summary>
        public string EffectiveLocation;
        public int ParentCommentId;
        public int CommentNumber;
        public int ThreadCommentId;
        public int SubjectId;
        public int ReconcileSubjectId;
        public string CommentData;
        public string Status;
        /// <summary>
        /// DateTime is a value type, so an unset date is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CreateDate;
        public DateTime UpdateDate;
        public string CommentType;
        public string CommentText;
        public string ParagraphText;
        public string OriginalText;
        public string ReconcileText;
        public string CategoryText;
        public string ReviewerCategoryText;
        public int AttachDocumentId;
        public string AttachFileName;
        /// <summary>
        /// TotalAgree, TotalDisagree and CurrentUserRating have no name constants, and nothing here
        /// ties the totals to the lengths of AgreeList or DisagreeList.
        /// </summary>
        public int TotalAgree;
        public int TotalDisagree;
        public string CurrentUserRating;
        /// <summary>
        /// SubjectDTO and ReconcileSubjectDTO are set separately from SubjectId and
        /// ReconcileSubjectId, and nothing in this class keeps each pair in step.
        /// </summary>
        public SubjectDTO SubjectDTO;
        public SubjectDTO ReconcileSubjectDTO;

        #region TemplateConversion

        //Fields which used for XSLT Conversion
        public int HeadCommentId { get; set; }

        /// <summary>
        /// HeadCommentId and HeadCommentType are properties while most neighbours are fields, so
        /// code that reflects over fields alone will not find them.
        /// </summary>
        public string HeadCommentType { get; set; }

        public int Depth;

        public bool HasChildren;

        public string PreviousText;

        /// <summary>
        /// XmlDiff is raw XML kept for the transform.
        /// </summary>
        public XmlNode XmlDiff;

        public bool IsHeaderFooter { get; set; }
        /// <summary>
        /// Both lists start as null, so readers must handle null as well as empty.
        /// </summary>
        public SubjectDTO[] AgreeList { get; set; }
        public SubjectDTO[] DisagreeList { get; set; }
        public bool IsSensitiveInfoErased;
        /// <summary>
        /// Nested CommentDTO instances let one comment carry others; the array starts as null.
        /// </summary>
        public CommentDTO[] OtherAffectedComment;
        public int CommentSequence;
        /// <summary>
        /// PublishToMaster is an int, not a bool.
        /// </summary>
        public int PublishToMaster;
        /// <summary>
        /// Like the other ids here, 0 in SubReviewCommentId or MergedCommentId means not set.
        /// </summary>
        public int SubReviewCommentId;
        public int MergedCommentId;
        public bool IsNewCommentFromMerge;

        #endregion //TemplateConversion
    }

    /// <summary>
    /// Each row records one action on CommentId and the status that followed.
    /// </summary>
    [Serializable]
    public class CommentHistoryDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE    = "CommentHistory";
        /// <summary>
        /// SUBJECT_ID, UPDATE_DATE and STATUS hold the same strings as the CommentDTO constants, so
        /// only RECORD_TYPE tells the two record types apart.
        /// </summary>
        public const string COMMENT_ID     = "CommentId";
        public const string SUBJECT_ID     = "SubjectId";
        public const string UPDATE_DATE    = "UpdateDate";
        public const string COMMENT_ACTION = "CommentAction";
        public const string STATUS         = "Status";

        public int ObjectId; 
        public int CommentId;  
        public int SubjectId;
        public DateTime UpdateDate;
        public string CommentAction;        
        public string Status;
    }    
}
