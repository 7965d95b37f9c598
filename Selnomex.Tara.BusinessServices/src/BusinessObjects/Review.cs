/*
 * Wraps one review record: most properties read and write named fields of the underlying data
 * record, while the owner subject, document format name and status sequence live only in memory
 * and are added to the DTO by GetDto. DeleteFromDb is the main path. It archives first when
 * licensed, then deletes child reviews of a multiphase flow, detaches and completes nested
 * sub-reviews, and removes queue entries, document links, comments, participants, zones, metrics
 * values and finally the review row. It then records a deletion event and queues emails and
 * external inbox updates. A null transaction means the method opens, commits and closes its own;
 * otherwise it works inside the caller's transaction. The remaining helpers complete sub-review
 * trees, detect changed fields, map status letters to a sequence and build unique sub-review
 * titles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.ReviewFlow;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Every record-backed property passes its field name as a string to getXxxProperty or
    /// setProperty, so a renamed field must be changed in both accessors.
    /// </summary>
    public class Review : BusinessObject
    {
        public const string TABLE_NAME = "Review";
        /// <summary>
        /// ParentReviewId of a review that is not a sub-review.
        /// </summary>
        public const int NO_PARENT = Reviews.NO_REVIEW;

        /// <summary>
        /// One logger for the class, named after the declaring type found by reflection.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Not stored in the record; GetDto converts it only when it has been set.
		/// </summary>
		private Subject _ownerSubject;
        private string _documentFormatName;
        /// <summary>
        /// Held in memory and set by UpdateStatusSequenceFromStatus; GetDto copies it into the DTO.
        /// </summary>
        private int _StatusSequence;
        /// <summary>
        /// GetUniqueSubReviewTitle appends this marker to the base title, and returns it alone when
        /// the base title is blank.
        /// </summary>
        private const string constSubReview = "[Sub-review]";
        /// <summary>
        /// Attempt cap for GetUniqueSubReviewTitle: one attempt without a number, then numbers 1 to
        /// 9999.
        /// </summary>
        private const int reviewTitleGenerateMaxRetry = 10000;

        #region constructor

        public Review()
		{
            _dtoType = typeof(ReviewDTO);
            _recordType = "Review";	
		}

		/// <summary>
		/// Builds a review bound to the manager and to an existing record through init; the
		/// in-memory extras stay unset until assigned.
		/// </summary>
		public static Review FromDataRecord(IBusinessObjectManager businessObjectManager, DataRecord record)
		{
			Review item = new Review();
			item.init(businessObjectManager, record);
			return item;
		}

        #endregion

        #region implementation

        /// <summary>
        /// Starts from the base DTO built from the record, then adds the in-memory fields and the
        /// compound flag.
        /// </summary>
        public override object GetDto()
        {
            ReviewDTO item = (ReviewDTO)base.GetDto();
            if(_ownerSubject != null)
            {
                item.OwnerSubjectDTO = (SubjectDTO)_ownerSubject.GetDto();
            }
            item.DocumentFormatName = _documentFormatName;
            item.StatusSequence = _StatusSequence;
            // A flow manager is created with a null argument only to look up the flow by name;
            // IsCompound equals that flow's IsMultiphase.
            ReviewFlowManager reviewFlowManager = new ReviewFlowManager(null);
            item.IsCompound = reviewFlowManager.GetReviewFlow(item.ReviewFlow).IsMultiphase;
            return item;
        }

        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            // A null transaction from the caller means this call owns the transaction: it opens,
            // commits and closes it.
            bool needCommit = trans == null;
            RdbManager rdbManager = _businessObjectMgr.BSManager.RdbManager;
            ReviewManager reviewManager = _businessObjectMgr.BSManager.ReviewManager;
            var reviewFlow = this._businessObjectMgr.BSManager.GetReviewFlow(this.ReviewFlow);
            var reviewMetricsManager = this._businessObjectMgr.BSManager.ReviewMetricsManager;

            // Archiving runs before the try block and before any transaction is opened, so an
            // exception thrown here stops the delete before any row is touched.
            if (_businessObjectMgr.BSManager.IsArchiveFeatureLicensedForReview(loginContext, ObjectId))
            {               
                // A single-phase review is archived only when it has no parent. For a multiphase
                // review, the code below archives each child and each pending-deletion child, but
                // not the master itself.
                if (!reviewFlow.IsMultiphase && ParentReviewId==-1)
                {
                    _businessObjectMgr.BSManager.ArchiveManager.PerformArchiving(loginContext, ObjectId);
                }

                if (reviewFlow.IsMultiphase)
                {
                    var reviews = reviewManager.ListChildReviews(null, ObjectId);
                    foreach (Review review in reviews)
                    {
                        _businessObjectMgr.BSManager.ArchiveManager.PerformArchiving(loginContext, review.ObjectId);
                    }


                    // Also get pending deletion review
                    var deletedReviews = reviewManager.ListDeletedChildReviews(trans, ObjectId);
                    foreach (Review review in deletedReviews)
                    {
                        _businessObjectMgr.BSManager.ArchiveManager.PerformArchiving(loginContext, review.ObjectId);
                    }
                }
            }
            
            try
            {
                // get transaction
                if (needCommit)
                {                    
                    trans = rdbManager.GetTransaction(loginContext);                    
                }

              
                // Each child is deleted through its own DeleteFromDb with the same transaction, so
                // the child does not commit on its own and the whole tree commits or fails
                // together.
                if (reviewFlow.IsMultiphase)
                {
                    // Applies Multiphase Flow
                    var reviews = reviewManager.ListChildReviews(trans, ObjectId);
                    foreach (Review review in reviews)
                    {
                        // Delete Child Review
                        review.DeleteFromDb(trans, loginContext);
                    }

                    // deleted child
                    reviews = reviewManager.ListDeletedChildReviews(trans, ObjectId);
                    foreach (Review review in reviews)
                    {
                        // Delete Child Review
                        review.DeleteFromDb(trans, loginContext);
                    }
                }
                
                // List all nested reviews of this review
                var nestedReviews = reviewManager.ListSubReviews(trans, ObjectId);
                // Nested sub-reviews are detached, not deleted: each one loses its link to this
                // review, is forced to status "T" (keeping its existing CompleteDate if it was
                // already "T") and is saved.
                foreach (Review sub in nestedReviews)
                {
                    sub.SubReviewParentId = Reviews.NOT_SUB_REVIEW;                    
                    if (sub.Status != "T")
                    {
                        sub.Status = "T";
                        sub.CompleteDate = DateTime.Now;
                    }
                    sub.UpdateInDb(trans);

                    // refresh all documents.IsClone of the nested review
                    //  to false
                    foreach(var doc in reviewManager.ListReviewDocuments(
                        trans, sub.ObjectId, true, true))
                    {
                        // After this, those documents are no longer flagged as clones for the
                        // detached review.
                        doc.IsClone = false;
                        doc.UpdateInDb(trans);
                    }

                    // Completes every sub-review below the detached one, at any depth.
                    CompleteAllSubReviews(trans, sub.ObjectId);
                }

                _businessObjectMgr.BSManager.QueueManager.DeleteReview(trans, ObjectId);

                // Delete all ReviewDocument and all comments made
                IList<ReviewDocument> reviewDocuments = reviewManager.ListReviewDocuments(trans, ObjectId, true, true);
                foreach (ReviewDocument reviewDocument in reviewDocuments)
                {
                    // if review is Sub-Review or Document is cloned, hence, doesn't delete the document from Document Tabel
                    if (ParentReviewId != NO_PARENT || reviewDocument.IsClone)
                    {
                        ListCommentParamsDTO listCommentParamsDTO = new ListCommentParamsDTO();
                        listCommentParamsDTO.ReviewId = ObjectId;
                        listCommentParamsDTO.DocumentId = reviewDocument.Document.ObjectId;
                        IList<Comment> comments = _businessObjectMgr.BSManager.CommentManager.ListComments(trans, listCommentParamsDTO);
                        foreach (Comment comment in comments)
                        {
                            comment.DeleteFromDb(trans, loginContext);
                        }

                        reviewDocument.DeleteFromDb(trans, loginContext);
                    }
                    // master review, then start to check whether the document is belong to other review before delete
                    else
                    {
                        // The document's links are read before this link is deleted, so the list
                        // still includes it and a count above 1 means another review also uses the
                        // document.
                        IList<ReviewDocument> linkedReviewDocuments = reviewManager.ListReviewDocumentsForDocument(trans, reviewDocument.DocumentId);
                        if (linkedReviewDocuments.Count > 1)
                        {
                            // list this review document only, remove the review document only
                            reviewDocument.DeleteFromDb(trans, loginContext);

                            Document document = reviewManager.GetDocument(trans, reviewDocument.DocumentId);
                            // The Document row is pointed at the first other linked review found,
                            // then the loop stops. For example, with links in reviews 10 (this
                            // one) and 12, the link for 10 is deleted and document.ReviewId
                            // becomes 12.
                            var q = linkedReviewDocuments.Where(revDocument => revDocument.ReviewId != reviewDocument.ReviewId);
                            foreach (ReviewDocument reviewDocumentNext in q)
                            {
                                // set the review linked document of the document
                                document.ReviewId = reviewDocumentNext.ReviewId;
                                document.UpdateInDb(trans);
                                break;
                            }
                        }
                        // list only this review doc, hence, delete the doc
                        else
                        {
                            // No other review uses the document, so the Document row itself is
                            // deleted; this relies on the listed link having its Document loaded.
                            reviewDocument.Document.DeleteFromDb(trans, loginContext);
                        }
                    }
                }                

                // delete all Participants
                IList<Participant> participants = reviewManager.ListParticipants(trans, ObjectId, 0, false);
                foreach (Participant participant in participants)
                {
                    participant.DeleteFromDb(trans, true, loginContext);
                }

                //delete all zones
                ListEditDTO zoneParamsDTO = new ListEditDTO();
                zoneParamsDTO.ReviewId = ObjectId;
                _businessObjectMgr.BSManager.ZoneManager.DeleteZones(trans, zoneParamsDTO);

                // delete the review metrics value
                reviewMetricsManager.DeleteReviewMetricsValueByReviewId(trans, this.ObjectId);

                // delete self
                base.DeleteFromDb(trans, loginContext); 

                // The deletion event is attached to the transaction's context data, so trans must
                // be non-null here; the values are read from this object after its row is deleted.
                trans.ContextData.Add(new BusinessServices.Events.ReviewDeletedEventArgs() { ReviewId = ObjectId, ReviewTypeId = this.ReviewTypeId, ReviewFlow = this.ReviewFlow,LoginContext=loginContext});


                // Send notification to all nested review's owner
                if (nestedReviews.Count > 0)
                {
                    // nestedReviews is the list read before the detach step, so each former
                    // sub-review owner is mailed with the "MasterReviewDelete" template, this
                    // review's title and this review's id.
                    foreach (Review sub in nestedReviews)
                    {
                        ParticipantDTO participantDTO = _businessObjectMgr.BSManager.GetParticipant(loginContext, sub.ObjectId, sub.OwnerId, false);

                        // Send email to sub review owner
                        _businessObjectMgr.BSManager.QueueManager.QueueSendReviewEmail(trans, sub.ObjectId, 0, null, OwnerId,
                            participantDTO.ObjectId, participantDTO.SubjectId, "MasterReviewDelete", 0, Title, ObjectId.ToString());
                    }
                }

                // replicate DeleteFromDb to all external copies of the inbox
                log.Debug("Replicate DeleteFromDb in any external copies of the inbox, review: " + ObjectId.ToString());
                // Reads loginContext.SubjectExtSourceDTO.ExtSource, so the login context must
                // carry a subject external source.
                _businessObjectMgr.BSManager.NotifyExternalInboxUpdate(loginContext, trans, loginContext.SubjectExtSourceDTO.ExtSource,ObjectId);

                // commit
                if (needCommit)
                {
                    // Commits only a transaction this call opened; a caller's transaction is left
                    // to the caller.
                    rdbManager.CommitTransaction(trans);
                }
            }
            finally
            {
                if (needCommit)
                {
                    // Runs even when an exception is thrown, so an owned transaction is closed
                    // without having been committed.
                    rdbManager.CloseTransaction(trans);
                }
            }
        }

        /// <summary>
        /// Only an in-progress review ("P") whose EndDate has passed becomes overdue ("O"). For
        /// example, an EndDate of yesterday with status "P" is changed, while status "H" is left as
        /// it is. StatusSequence is not recomputed here.
        /// </summary>
        public void CheckForOverdue(RdbTransaction trans, BSManager bsManager)
        {
            if (EndDate < DateTime.Now && Status == "P")
            {
                Status = "O";
                UpdateInDb(trans);

                // replicate overdue to all external copies of the inbox
                log.Debug("Replicate the overdue change in any external copies of the inbox, review: " + ObjectId.ToString());
                // The status change is saved whatever this returns; the external inbox update is
                // queued only when the feature is enabled for any syscon.
                if (bsManager.IsExternalInboxEnabledForAnySyscon())
                {
                    bsManager.QueueManager.QueueExternalInboxUpdate(trans, ObjectId);
                    log.Debug("Review update to overdue for review: " + ObjectId.ToString() + " queued");
                }
            }
        }

        #endregion

        #region property
        public virtual int OwnerId
        {
            get
            {
                return getIntProperty("OwnerId");
            }
            set
            {
                setProperty("OwnerId", value);
            }
        }

        public bool Independent
        {
            get
            {
                return getBoolProperty("Independent");
            }
            set
            {
                setProperty("Independent", value);
            }
        }

        public int FolderId
        {
            get
            {
                return getIntProperty("FolderId");
            }
            set
            {
                setProperty("FolderId", value);
            }
        }

        public int WorkgroupId
        {
            get
            {
                return getIntProperty("WorkgroupId");
            }
            set
            {
                setProperty("WorkgroupId", value);
            }
        }

        /// <summary>
        /// DeleteFromDb compares this field with both NO_PARENT and -1 when choosing the archive
        /// and document deletion paths.
        /// </summary>
        public int ParentReviewId
        {
            get
            {
                return getIntProperty("ParentReviewId");
            }
            set
            {
                setProperty("ParentReviewId", value);
            }
        }

        /// <summary>
        /// Set to Reviews.NOT_SUB_REVIEW when a parent review is deleted and this review is
        /// detached from it.
        /// </summary>
        public virtual int SubReviewParentId
        {
            get
            {
                return getIntProperty("SubReviewParentId");
            }
            set
            {
                setProperty("SubReviewParentId", value);
            }
        }

        public string Title
        {
            get
            {
                return getProperty("Title");
            }
            set
            {
                setProperty("Title", value);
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

        public DateTime StartDate
        {
            get
            {
                return getDateTimeProperty("StartDate");
            }
            set
            {
                setProperty("StartDate", value);
            }
        }

        public int Duration
        {
            get
            {
                return getIntProperty("Duration");
            }
            set
            {
                setProperty("Duration", value);
            }
        }

        /// <summary>
        /// Compared with the local DateTime.Now in CheckForOverdue.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return getDateTimeProperty("EndDate");
            }
            set
            {
                setProperty("EndDate", value);
            }
        }

        /// <summary>
        /// Set to DateTime.Now when a review is forced to status "T" during detachment or
        /// sub-review completion.
        /// </summary>
        public DateTime CompleteDate
        {
            get
            {
                return getDateTimeProperty("CompleteDate");
            }
            set
            {
                setProperty("CompleteDate", value);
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

        public DateTime CloseDate
        {
            get
            {
                return getDateTimeProperty("CloseDate");
            }
            set
            {
                setProperty("CloseDate", value);
            }
        }

        /// <summary>
        /// The single-letter codes N, H, S, P, C, O and T are mapped to sequence numbers in
        /// UpdateStatusSequenceFromStatus; CheckForOverdue and the completion code compare against
        /// the letters directly.
        /// </summary>
        public virtual string Status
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

        /// <summary>
        /// In-memory only; GetDto adds its DTO when set.
        /// </summary>
        public Subject OwnerSubject
        {
            get
            {
                return _ownerSubject;
            }
            set
            {
                _ownerSubject = value;
            }
        }

        public virtual string ReviewType
        {
            get
            {
                return getProperty("ReviewType");
            }
            set
            {
                setProperty("ReviewType", value);
            }
        }

        public int LastCommentNumber
        {
            get
            {
                return getIntProperty("LastCommentNumber");
            }
            set
            {
                setProperty("LastCommentNumber", value);
            }
        }

        public string DocumentFormatName
        {
            get
            {
                return _documentFormatName;
            }
            set
            {
                _documentFormatName = value;
            }
        }

        /// <summary>
        /// Kept in a field, not the record; callers must call UpdateStatusSequenceFromStatus after
        /// changing Status to keep the two in step.
        /// </summary>
        public int StatusSequence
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

        public int Deleted
        {
            get
            {
                return getIntProperty("Deleted");
            }

            set
            {
                setProperty("Deleted", value);
            }
        }

        public int ReviewTypeId
        {
            get
            {
                return getIntProperty("ReviewTypeId");
            }
            set
            {
                setProperty("ReviewTypeId", value);
            }
        }

        /// <summary>
        /// The flow name is looked up to decide whether the review is multiphase, both in GetDto
        /// and in DeleteFromDb.
        /// </summary>
        public virtual string ReviewFlow
        {
            get
            {
                return getProperty("ReviewFlow");
            }
            set
            {
                setProperty("ReviewFlow", value);
            }
        }

        /// <summary>
        /// HasPropertyChanged skips this field, so changing it alone never counts as a change.
        /// </summary>
        public bool IsPublic
        {
            get
            {
                return getBoolProperty("IsPublic");
            }
            set
            {
                setProperty("IsPublic", value);
            }
        }
        public DateTime CreateDate
        {
            get
            {
                return getDateTimeProperty("CreateDate");
            }
            set
            {
                setProperty("CreateDate", value);
            }
        }

        #endregion

        #region action creators
        /// <summary>
        /// Depth-first walk of the sub-review tree. Reviews already at "T" are not rewritten, but
        /// their own sub-reviews are still visited. The recursion stops only where ListSubReviews
        /// returns nothing, so sub-review links must not form a loop.
        /// </summary>
        private void CompleteAllSubReviews(RdbTransaction trans, int reviewId)
        {
            ReviewManager reviewManager = _businessObjectMgr.BSManager.ReviewManager;
            IList<Review> reviews = reviewManager.ListSubReviews(trans, reviewId);
            foreach (Review review in reviews)
            {
                if (review.Status != "T")
                {
                    review.Status = "T";
                    review.CompleteDate = System.DateTime.Now;
                    review.UpdateInDb(trans);
                }
                CompleteAllSubReviews(trans, review.ObjectId);
            }
        }
        /// <summary>
        /// Entry point that completes the whole sub-review tree below this review within the given
        /// transaction.
        /// </summary>
        public void CompleteAllSubReviews(RdbTransaction trans)
        {
            CompleteAllSubReviews(trans, ObjectId);
        }

        /// <summary>
        /// Compares a clone of the current record with the given original. The result is true as
        /// soon as any field named in the original (other than IsPublic) is missing from the
        /// current record or holds a different value. Fields present only in the current record are
        /// not checked. For example, original Title "A" against current Title "B" gives true.
        /// </summary>
        public bool HasPropertyChanged(DataRecord originalDataRecord)
        {
            DataRecord updatedDataRecord = CloneDataRecord();
            /*
             Only the properties present in the original data record are checked.
             IsPublic is skipped.
             */
            return originalDataRecord.GetPropertyNames().ToList().Any(propertyName =>
                propertyName != "IsPublic"
                && (!updatedDataRecord.IsPropertyExist(propertyName)
                    || !AreValuesEqual(updatedDataRecord.GetUntypedProperty(propertyName),
                        originalDataRecord.GetUntypedProperty(propertyName))
                ));
        }

        /// <summary>
        /// The first argument picks the comparison. If it is a string, a non-string or null second
        /// value counts as "", so ("", null) is equal. If the first is null, only a null second
        /// value is equal, so (null, "") is not. Other values use Equals, so boxed values of
        /// different numeric types do not match.
        /// </summary>
        internal static bool AreValuesEqual(object obj1, object obj2)
        {
            string text = obj1 as string;
            if (text != null)
            {
                return text == (obj2 as string ?? "");
            }
            if (obj1 != null)
            {
                return obj1.Equals(obj2);
            }
            return obj2 == null;
        }

        /// <summary>
        /// An unknown or null status leaves StatusSequence unchanged.
        /// </summary>
        public void UpdateStatusSequenceFromStatus()
        {
            switch (this.Status)
            {
                case "N":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_NOT_STARTED;
                    break;
                case "H":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_ON_HOLD;
                    break;
                case "S":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_STARTING;
                    break;
                case "P":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_IN_PROGRESS;
                    break;
                case "C":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_CLOSED;
                    break;
                case "O":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_OVERDUE;
                    break;
                case "T":
                    this.StatusSequence = StatusCodes.STATUS_SEQ_REVIEW_COMPLETED;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Title.Trim() throws when Title is null. A blank trimmed title returns the bare marker
        /// without asking isReviewTitleInUsed. Otherwise each attempt passes (baseTitle, "",
        /// suffix) to transformTitle, with suffix " [Sub-review]", then " [Sub-review] 1", and so
        /// on up to 9999. The first title not in use is returned. With a transform that simply
        /// appends, a Title of "Spec " tries "Spec [Sub-review]" and then "Spec [Sub-review] 1".
        /// After 10000 titles in use it throws InvalidOperationException.
        /// </summary>
        public string GetUniqueSubReviewTitle(Func<string,bool> isReviewTitleInUsed, Func<string,string,string,string> transformTitle)
        {
            var baseTitle = this.Title.Trim();
            string title;
            int retry = 0;

            if (String.IsNullOrEmpty(baseTitle))
            {
                return constSubReview;
            }

            while (retry < reviewTitleGenerateMaxRetry)
            {
                var suffix = " "+Review.constSubReview + (retry > 0 ? (" " + retry.ToString()) : "");

                title = transformTitle(baseTitle, String.Empty, suffix);

                if (!isReviewTitleInUsed(title))
                {
                    return title;
                }
                retry++;
            }
            throw new InvalidOperationException(String.Format(
                "Exceeded maximum retry for generating unique sub-review title from ReviewId : {0}", this.ObjectId));
        }
        #endregion
    }
}
