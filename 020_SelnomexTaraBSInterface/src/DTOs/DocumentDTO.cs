using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// The flags and codes on this class drive the two derived properties below.
    /// </summary>
    [Serializable]
    public class DocumentDTO
    {
        public int ObjectId; 
        public int ReviewId; 
        public int WorkgroupId;
        public int FolderId;
        public string FileName;
        public string FormatName;
        public string ContentType;
        public int TocLevel;
        public int DocSequence;
        public string Title;
        public DateTime CreateDate;
        public string ConvertStatus;
        public string ExtRef;
        public string ExtSource;
        public string ServerVersion;
        public int ModificationCount;
        public bool ReferenceOnly;
        public bool IsClone;
        public string DocumentType;
        public bool AlwaysCreateReview;
        public string Tags;
        /// <summary>
        /// Deleted is an int, not a bool.
        /// </summary>
        public int Deleted;
        public string PublishStatus;
        public string AdvancedSetting;
        public bool PreparationFailedDueToTimeout;
        public string PccGuid;
        public int LastParagraphNumber;

        public bool IsCommentAttachment
        {
            get
            {
                // The comparison is exact and case-sensitive against the type code.
                return DocumentType == "CA";
            }
        }
        
        public bool IsLinkedReviewDocument
        {
            get
            {
                // A linked review document needs both ReviewId -1 and type "RD". Either one alone
                // does not count.
                return ReviewId == -1 && DocumentType == "RD";
            }
        }
    }
}
