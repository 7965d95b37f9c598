/*
 * Serializable filter for listing a subject's review participations. It holds status filters,
 * flags to include related DTOs, options for deleted reviews and a sort choice.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ListParticipantParamsDTO
    {
        /// <summary>
        /// Values for SortBy. Any other value leaves the list unordered.
        /// </summary>
        public enum SortByColumn
        {
            None = 0,
            /// <summary>
            /// Each value is taken from a Participants constant, so these members and those
            /// constants always hold the same numbers.
            /// </summary>
            ParticipantStatus = Participants.SORT_BY_PARTICIPANT_STATUS,
            ReviewStatus = Participants.SORT_BY_REVIEW_STATUS,
            EndDate = Participants.SORT_BY_END_DATE,
            Title = Participants.SORT_BY_REVIEW_TITLE
        }

        public int SubjectId;
        public int WorkgroupId;    //for master only
        public string[] Status;
        public string[] ReviewStatus;
        public bool IncludeReviewDto;
        public bool IncludeOwnerDto;
        public bool IncludeDocumentFormatName;
        /// <summary>
        /// A plain int rather than SortByColumn, so callers cast the enum value. A new instance
        /// holds 0, which is None.
        /// </summary>
        public int SortBy;
        public bool SortDescending;
        public string ReviewType;
        public bool ExcludeReviewsWhereOwner;
        public bool IncludeDeletedReviews;
        public bool DeletedReviewsOnly;
        public string ReviewTitle;
    }
}
