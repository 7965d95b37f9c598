/*
 * Represents a subject's participation in a review. Stored fields are read and written by name
 * through the base class, while Subject, Review, Watch and StatusSequence live only in instance
 * fields and reach callers through GetDto. Deletion can be refused by a per-review configuration
 * check combined with existing comments. Otherwise it removes the participant's queue entries and
 * then the record, all in one transaction. The Subteams field is a semicolon-separated string that
 * GetDto splits into a list.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Participant : BusinessObject
    {
        public const string TABLE_NAME = "Participant";
        /// <summary>
        /// Passed where a participant id is taken, when the right is checked for the review as a
        /// whole rather than for one participant's zone.
        /// </summary>
        public const int NO_REVIEW_ZONE = 0;

        /// <summary>
        /// These fields are never loaded from the record, so they stay null, false or zero until a
        /// caller assigns them through the matching properties.
        /// </summary>
        private Subject _subject;
        private Review _review;
        private bool _Watch;
        private int _StatusSequence;


        public Participant()
            : base()
        {
            _dtoType = typeof(ParticipantDTO);
            _recordType = "Participant";
        }

        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            // Passes deletingReview as false, so the comment check applies to an ordinary removal.
            DeleteFromDb(trans, false, loginContext);
        }

        /// <summary>
        /// When deletingReview is true, the configuration and comment check is skipped entirely and
        /// deletion goes straight to the queue and record removal.
        /// </summary>
        public void DeleteFromDb(RdbTransaction trans, bool deletingReview, LoginContext loginContext)
        {
            // A caller that passes a transaction keeps ownership of it. Otherwise one is opened
            // here, committed only if all steps succeed, and closed in finally.
            bool doClose = (trans == null);
            RdbManager rdbMgr = _businessObjectMgr.BSManager.RdbManager;
            try
            {
                if (doClose)
                    trans = rdbMgr.GetTransaction(loginContext);

                if (!deletingReview)
                {
                    // Asks whether the configuration setting "DeleteParticipantWithComments"
                    // permits the action for this review. When it does, existing comments do not
                    // block the delete.
                    bool allowed = _businessObjectMgr.BSManager.ConfigManager.IsPermittedByConfiguration(null, loginContext, ObjectType.REVIEW, ReviewId, "DeleteParticipantWithComments");
                    if (!allowed)
                    {
                        // Lists this subject's comments in this review. Even one comment throws a
                        // ConstraintViolation before anything has been deleted.
                        IList<Comment> comments = _businessObjectMgr.BSManager.CommentManager.ListCommentsByParticipant(trans, SubjectId, ReviewId);
                        if (comments.Count > 0)
                        {
                            throw new TaraUserException(TaraUserExceptionCode.ConstraintViolation, BSResource.BSResource14);  // "Cannot remove participant until comments from this participant have been deleted."
                        }
                    }
                }

                // The participant's queue entries are removed before the participant record,
                // within the same transaction.
                _businessObjectMgr.BSManager.QueueManager.DeleteParticipant(trans, this.ObjectId, ReviewId);

                base.DeleteFromDb(trans, loginContext);

                if (doClose)
                    rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                if (doClose)
                    rdbMgr.CloseTransaction(trans);
            }
        }

        public override Object GetDto()
        {
            ParticipantDTO participantDTO = (ParticipantDTO)base.GetDto();

            // The subject and review DTOs are filled only when those objects were assigned.
            // Otherwise these DTO fields keep whatever base.GetDto produced.
            if (_subject != null)
                participantDTO.SubjectDTO = (SubjectDTO)_subject.GetDto();

            if (_review != null)
                participantDTO.ReviewDTO = (ReviewDTO)_review.GetDto();

            participantDTO.Watch = _Watch;
            participantDTO.StatusSequence = _StatusSequence;

            // SubteamList is never null. For example, Subteams "A;B" gives ["A","B"], and null or
            // whitespace gives an empty list. Split keeps empty entries, so "A;;B" gives
            // ["A","","B"].
            participantDTO.SubteamList = new List<string>();
            if (!String.IsNullOrWhiteSpace(this.Subteams))
                participantDTO.SubteamList.AddRange(this.Subteams.Split(';'));


            return participantDTO;

        }

        #region Properties

        public virtual int ReviewId
        {
            get
            {
                return getIntProperty("ReviewId");
            }
            set
            {
                setProperty("ReviewId", value);
            }
        }

        public virtual int SubjectId
        {
            get
            {
                return getIntProperty("SubjectId");
            }
            set
            {
                setProperty("SubjectId", value);
            }
        }

        public string Role
        {
            get
            {
                return getProperty("Role");
            }
            set
            {
                setProperty("Role", value);
            }
        }

        public string Status
        {
            get
            {
                return getProperty("Status");
            }
            set
            {
                setProperty("Status", value);
            }
        }

        public string Description
        {
            get
            {
                return getProperty("Description");
            }
            set
            {
                setProperty("Description", value);
            }
        }

        public string Summary
        {
            get
            {
                return getProperty("Summary");
            }
            set
            {
                setProperty("Summary", value);
            }
        }


        public DateTime UpdateDate
        {
            get
            {
                return getDateTimeProperty("UpdateDate");
            }
            set
            {
                setProperty("UpdateDate", value);
            }
        }

        public int ReviewTime
        {
            get
            {
                return getIntProperty("ReviewTime");
            }
            set
            {
                setProperty("ReviewTime", value);
            }
        }
        public string ReviewZoneRole
        {
            get
            {
                return getProperty("ReviewZoneRole");
            }
            set
            {
                setProperty("ReviewZoneRole", value);
            }
        }

        public int DelegatedBy
        {
            get
            {
                return getIntProperty("DelegatedBy");
            }

            set
            {
                setProperty("DelegatedBy", value);
            }
        }

        /// <summary>
        /// The property named Subteams maps to the stored field "Subteam".
        /// </summary>
        public string Subteams
        {
            get
            {
                return getProperty("Subteam");
            }

            set
            {
                setProperty("Subteam", value);
            }
        }

        public string Capacity
        {
            get
            {
                return getProperty("Capacity");
            }

            set
            {
                setProperty("Capacity", value);
            }

        }

        public string Opinion
        {
            get
            {
                return getProperty("Opinion");
            }

            set
            {
                setProperty("Opinion", value);
            }

        }


        /// <summary>
        /// The Review and Subject setters only hold the references; they do not change ReviewId or
        /// SubjectId.
        /// </summary>
        public Review Review
        {
            get
            {
                return _review;
            }
            set
            {
                _review = value;
            }
        }

        public Subject Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }

        /// <summary>
        /// Watch and StatusSequence are not persisted by this class; they are only copied into the
        /// DTO.
        /// </summary>
        public bool Watch
        {
            get
            {
                return _Watch;
            }
            set
            {
                _Watch = value;
            }
        }

        public Int32 StatusSequence
        {
            get
            {
                return _StatusSequence;
            }
            set
            {
                _StatusSequence = value;
            }
        }

        /// <summary>
        /// Property for Manager Delegation
        /// </summary>
        public bool ManagerDelegator
        {
            get
            {
                return getBoolProperty("ManagerDelegator");
            }
            set
            {
                setProperty("ManagerDelegator", value);
            }
        }

        #endregion Properties
    }
}
