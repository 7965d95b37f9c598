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
        public int ObjectId;
        public int DocumentId;
        public int ReviewId;
        public string ParagraphId;
        public string Location;
        public string EffectiveLocation;
        public int ParentCommentId;
        public int CommentNumber;
        public int ThreadCommentId;
        public int SubjectId;
        public int ReconcileSubjectId;
        public string CommentData;
        public string Status;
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
        public int TotalAgree;
        public int TotalDisagree;
        public string CurrentUserRating;
        public SubjectDTO SubjectDTO;
        public SubjectDTO ReconcileSubjectDTO;

        #region TemplateConversion

        //Fields which used for XSLT Conversion
        public int HeadCommentId { get; set; }

        public string HeadCommentType { get; set; }

        public int Depth;

        public bool HasChildren;

        public string PreviousText;

        /// <summary>
        /// XmlDiff is raw XML kept for the transform.
        /// </summary>
        public XmlNode XmlDiff;

        public bool IsHeaderFooter { get; set; }
        public SubjectDTO[] AgreeList { get; set; }
        public SubjectDTO[] DisagreeList { get; set; }
        public bool IsSensitiveInfoErased;
        public CommentDTO[] OtherAffectedComment;
        public int CommentSequence;
        /// <summary>
        /// PublishToMaster is an int, not a bool.
        /// </summary>
        public int PublishToMaster;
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
        public int ObjectId; 
        public int CommentId;  
        public int SubjectId;
        public DateTime UpdateDate;
        public string CommentAction;        
        public string Status;
    }    
}
