/*
 * Serializable filter for listing bookmarks, holding review, document and paragraph ids, subject
 * ids, a PublicView value, a flag to include subject records, and flags that narrow or widen the
 * scope.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    #region ListBookmarkParams
    /// <summary>
    /// Combination of ParaIds and SubjectDTO is must.
    /// </summary>
    [Serializable]
    public class ListBookmarkParamsDTO
    {
        public int ReviewId;
        public int DocumentId;
        public string ParagraphId;

        public bool IncludeSubjectDto;
        public int[] SubjectIds;
        public int PublicView; // Look< BookmarkAccessMode >
        public bool GeneralBookmarksOnly;
        public bool AllBookmark;
        public bool IndependentReviewOrSubteams;
        public bool IndependentReviewOrSubteamsOwner;
    }
    #endregion
}
