/*
 * Serializable record of one document, holding its review, workgroup, folder, file format,
 * conversion and publishing data, plus two computed checks on DocumentType. Fields without a
 * constant below, such as ObjectId, ReferenceOnly, IsClone, PreparationFailedDueToTimeout and
 * LastParagraphNumber, have no listed stored name.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class DocumentDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE          = "Document";
        public const string REVIEW_ID            = "ReviewId";
        public const string WORKGROUP_ID         = "WorkgroupId";
        public const string FOLDER_ID            = "FolderId";
        public const string FILE_NAME            = "FileName";
        public const string FORMAT_NAME          = "FormatName";
        public const string CONTENT_TYPE         = "ContentType";
        public const string TOC_LEVEL            = "TocLevel";
        public const string DOC_SEQUENCE         = "DocSequence";
        public const string TITLE                = "Title";
        public const string CREATE_DATE          = "CreateDate";
        public const string CONVERT_STATUS       = "ConvertStatus";
        public const string EXT_REF              = "ExtRef";
        public const string EXT_SOURCE           = "ExtSource";
        public const string SERVER_VERSION       = "ServerVersion";
        public const string MODIFICATION_COUNT   = "ModificationCount";
        public const string DOCUMENT_TYPE        = "DocumentType";
        public const string ALWAYS_CREATE_REVIEW = "AlwaysCreateReview";
        public const string TAGS                 = "Tags";
        public const string DELETED              = "Deleted";
        public const string PUBLISH_STATUS       = "PublishStatus";
        public const string ADVANCED_SETTING     = "AdvancedSetting";
        public const string PCC_GUID             = "PccGuid";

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
        /// Held as an int rather than a bool; the shown code gives its values no meaning.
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
                // Ordinal, case-sensitive test, so "ca" or a null DocumentType gives false.
                return DocumentType == "CA";
            }
        }
        
        public bool IsLinkedReviewDocument
        {
            get
            {
                // Both tests must hold: ReviewId -1 with DocumentType "RD" gives true, while
                // ReviewId 5 with "RD", or -1 with "CA", gives false.
                return ReviewId == -1 && DocumentType == "RD";
            }
        }
    }
}
