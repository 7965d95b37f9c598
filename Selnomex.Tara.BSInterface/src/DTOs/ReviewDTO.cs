using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Review record. Zero in the id fields means the link is not set.
    /// </summary>
    [Serializable]
    public class ReviewDTO
    {
        /// <summary>
        /// Status type and review status codes, the same as in StatusCodes.
        /// </summary>
        public const string OBJECT_TYPE    = StatusCodes.STATUS_TYPE_REVIEW;
        public const string STATUS_NEW     = StatusCodes.STATUS_REVIEW_NOT_STARTED;
        public const string STATUS_ONHOLD  = StatusCodes.STATUS_REVIEW_ON_HOLD;
        public const string STATUS_STARTED = StatusCodes.STATUS_REVIEW_STARTING;

        public int ObjectId;
        public int OwnerId;             //Owner of the Review
        public SubjectDTO OwnerSubjectDTO;
        public int WorkgroupId;         //Workgroup to which Review belongs
        public int FolderId;            //Folder to which Review belongs
        public int ParentReviewId;      //Used for a cloned review, each clone review's parent is the review that cloned it.
        public int LastCommentNumber;   //Last comment number used in the review. 
        public bool IsCompound;         //Review Document is Compound (not support for round-trip editing)
        public int SubReviewParentId;   //Parent Review if this is a sub-review, else 0.
        public int Duration;            //Not used
        public string Title;            //Title of the review
        public string Description;      //Description about the review
        public DateTime StartDate;      
        public DateTime EndDate;
        public DateTime CloseDate;
        public DateTime CompleteDate;
        public DateTime UpdateDate;
        public string Status;
        public bool Independent;        //Independent to which Workgroup
        public bool IsPublic;           //Public available to which Subject
        public DateTime CreateDate;
        public string ReviewType;       //Type of Review: Compose, Template, Issue/Request, Ballot, Structured
        public string DocumentFormatName;
        /// <summary>
        /// Exact, case-sensitive match on ReviewType.
        /// </summary>
        public bool IsTemplate
        {
            get
            {
                return this.ReviewType == "Template";
            }
        }
        /// <summary>
        /// True for any non-zero parent id, so zero must stay the marker for a review that is not a
        /// sub-review.
        /// </summary>
        public bool IsSubReview
        {
            get
            {
                return this.SubReviewParentId != 0;
            }
        }
        public int StatusSequence;  //members for tasklist
        /// <summary>
        /// Held as an int, not a bool, so it can carry values beyond 0 and 1.
        /// </summary>
        public int Deleted;
        public int ReviewTypeId;
        public string ReviewFlow;
    }
}
