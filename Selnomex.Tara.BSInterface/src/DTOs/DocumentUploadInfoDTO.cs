/*
 * Carries the settings for uploading a document into a review: the target ids, how the document is
 * prepared, and its Word protection options.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class DocumentUploadInfoDTO
    {
        /// <summary>
        /// Guid starts as an empty string rather than null, so readers can test its length without
        /// first checking for null.
        /// </summary>
        public DocumentUploadInfoDTO()
        {
            Guid = string.Empty;
        }
        public string Guid { get; set; }
        public int ReviewId { get; set; }
        public int WorkgroupId { get; set; }
        public int ReviewTypeId { get; set; }
        public bool IsAdvancedDocumentPreparation { get; set; }
        public bool IsTreatedAsPlainText { get; set; }
        public bool IsUploadAsReferenceDocument { get; set; }
        public bool IsSubReview { get; set; }
        public bool RestrictWordFormatting { get; set; }
        public bool RestrictWordEditingToTrackChanges { get; set; }
        public bool HasOpenSpaceDocumentProtectionSettings { get; set; }
    }
}
