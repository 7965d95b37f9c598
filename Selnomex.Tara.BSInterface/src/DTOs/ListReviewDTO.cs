using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Filter for listing reviews in a folder. SortBy and ReviewType follow the codes noted beside
    /// them.
    /// </summary>
    [Serializable]
    public class ListReviewDTO
    {
        public int WorkgroupId;         // Workgroup associated to folder being listed
        public int FolderId;            // FolderId being listed
        public string[] Status;         // Review Status
        public string Title;            // Review Title
        public int OwnerId;             // Owner of the review
        public bool IncludeOwnerDto;    // Flag whether to include OwnerDto of Review or not
        public bool IncludeDocumentFormatName;// Include DocumentFormatName for Documents
        public int SortBy;              // 0 = None, 1 = Title 2 = UpdateDate, 3= CreateDate, 4 = Status
        public bool SortDescending;     // false = Ascending, true = Descending
        public string ReviewType;       // Null (exclude Template), Template (filter Template), All (include Template)
        public int ParentReviewId;      // Filter by Parent Review
        public bool IncludeDeletedReviews;
        public bool DeletedReviewsOnly;
        // member for task
        //For Taskgroup
        public bool IsTaskgroup;
        /// <summary>
        /// Zero means the review is not a sub-review, matching ReviewDTO.IsSubReview.
        /// </summary>
        public int SubReviewParentId;
    }
}
