/*
 * Represents one top-level bullet feedback item, stored as a comment of type "B" on a paragraph of
 * a reviewed document, and moves it between CommentDTO records and this object through _bsMgr. New
 * items come from the public constructor; existing ones come from Populate or the list methods,
 * which copy a CommentDTO onto the fields, and a record of any other type yields an object in
 * Error status. Save writes the fields back, Accept, Reject, Withdraw and Reopen change only the
 * reconcile status, and SequenceUp and SequenceDown swap order with a neighbour found by
 * GetSiblingBulletFeedback. Updates to an existing record start from a fresh read of the stored
 * comment, so stored fields this class does not hold are kept. The status and order methods throw
 * InvalidOperationException on an object in Error status or with ObjectId 0, and Save throws on
 * Error status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using log4net;

using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Comments;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Feedback;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects
{
    public class BulletFeedback : FeedbackBaseBusinessObject, iBusinessObjectEvent<BulletFeedback>
    {
        #region Protected fields
        protected string _bulletText;
        /// <summary>
        /// Taken from CommentNumber when loaded; it has no setter and Save does not write it, so it
        /// only mirrors the stored record.
        /// </summary>
        protected int _feedbackNumber;
        /// <summary>
        /// Sent as ReconcileText by Accept, Reject and Withdraw; when loaded, a missing value
        /// becomes String.Empty through Utils.ParseOptionalString.
        /// </summary>
        protected string _reconcileText;
        #endregion
        #region Getter and Setter
        [XmlAttribute]
        public string BulletText
        {
            get { return _bulletText; }
            set { _bulletText = value; }
        }
        [XmlAttribute]
        public int FeedbackNumber
        {
            get { return _feedbackNumber; }
        }
        [XmlAttribute]
        public string ReconcileText
        {
            get { return _reconcileText; }
            set { _reconcileText = value; }
        }
        [XmlAttribute]
        public List<FeedbackReply> Replies
        {
            get
            {
                // Built afresh on every read with two service calls: the stored parent comment is
                // fetched by _objectId, and each of its child comments becomes a FeedbackReply
                // that is given this bullet's current _reconcileStatus.
                List<FeedbackReply> ret = new List<FeedbackReply>();
                CommentDTO parentComment = _bsMgr.GetComment(_loginContext, _objectId);
                foreach (CommentDTO comment in _bsMgr.ListChildComments(_loginContext, parentComment))
                {
                    FeedbackReply reply = new FeedbackReply(_loginContext, comment);
                    reply.ReconcileStatus = _reconcileStatus;
                    ret.Add(reply);
                }
                return ret;
            }
        }
        #endregion
        #region Constructors and Factory methods
        protected BulletFeedback()
        {
            // Empty strings rather than null, so the String.Empty check in CanSave treats an unset
            // bullet text as empty.
            this._bulletText = String.Empty;
            this._reconcileText = String.Empty;

            if (OnCreate != null)
                OnCreate(this, new BusinessObjectEventArgs(BusinessObjectOperation.Create));
        }

        /// <summary>
        /// Starts a new, unsaved bullet in status New, with the author taken from the login
        /// context; ObjectId and sequence number are not set here, so Save stores it and asks the
        /// service for a sequence number while it is still 0.
        /// </summary>
        public BulletFeedback(LoginContext loginContext, int reviewId, int documentId, string paragraphId, string feedbackType)
            : this()
        {
            this._loginContext = loginContext;
            this._subjectDTO = loginContext.SubjectDTO;
            this._reviewId = reviewId;
            this._documentId = documentId;
            this._paragraphId = paragraphId;
        
            this._status = BusinessObjectStatus.New;
            this._subjectDTO = loginContext.SubjectDTO;
            this._feedbackType = feedbackType;
        }
        
        /// <summary>
        /// Maps an already loaded CommentDTO, which lets the list methods build items without a
        /// GetComment call each. Only type "B" is mapped; any other type gives ObjectId 0 and
        /// status Error, so the status and order methods throw on the result.
        /// </summary>
        private BulletFeedback(LoginContext loginContext, CommentDTO comment)
            : this()
        {
            if (comment.CommentType == "B")
            {
                this._objectId = comment.ObjectId;
                this._loginContext = loginContext;
                this._status = BusinessObjectStatus.Exist;
                this._reviewId = comment.ReviewId;
                this._documentId = comment.DocumentId;
                this._paragraphId = comment.ParagraphId;
                this._subjectDTO = comment.SubjectDTO;
                this._reconcileSubjectDTO = comment.ReconcileSubjectDTO;
                this._createDateTime = comment.CreateDate;
                this._updateDateTime = comment.UpdateDate;
                this._sequenceNumber = comment.CommentSequence;
                this._reconcileStatus = comment.Status;
                this._feedbackType = comment.CategoryText;
                this._bulletText = comment.ParagraphText;
                this._feedbackNumber = comment.CommentNumber;
                this._reconcileText = Utils.ParseOptionalString(comment.ReconcileText, String.Empty);

                // When the DTO carries only a SubjectId, the author is fetched separately; with
                // SubjectId 0 and no SubjectDTO the author stays null.
                if (this._subjectDTO == null && comment.SubjectId > 0)
                {
                    this._subjectDTO = _bsMgr.GetSubject(loginContext, comment.SubjectId, false);
                }
            }
            else
            {
                this._objectId = 0;
                this._loginContext = loginContext;
                this._status = BusinessObjectStatus.Error;
            }
        }

        /// <summary>
        /// Loads the record by id and then maps it the same way as the DTO constructor; an
        /// exception from GetComment is not caught here, and Populate handles it.
        /// </summary>
        protected BulletFeedback(LoginContext loginContext, int objectId)
            : this()
        {
            CommentDTO comment = _bsMgr.GetComment(loginContext, objectId);
            if (comment.CommentType == "B")
            {
                this._objectId = comment.ObjectId;
                this._loginContext = loginContext;
                this._status = BusinessObjectStatus.Exist;
                this._reviewId = comment.ReviewId;
                this._documentId = comment.DocumentId;
                this._paragraphId = comment.ParagraphId;
                this._subjectDTO = comment.SubjectDTO;
                this._reconcileSubjectDTO = comment.ReconcileSubjectDTO;
                this._createDateTime = comment.CreateDate;
                this._updateDateTime = comment.UpdateDate;
                this._sequenceNumber = comment.CommentSequence;
                this._reconcileStatus = comment.Status;
                this._feedbackType = comment.CategoryText;
                this._bulletText = comment.ParagraphText;
                this._feedbackNumber = comment.CommentNumber;
                this._reconcileText = Utils.ParseOptionalString(comment.ReconcileText, String.Empty);

                if (this._subjectDTO == null && comment.SubjectId > 0)
                {
                    this._subjectDTO = _bsMgr.GetSubject(loginContext, comment.SubjectId, false);
                }
            }
            else
            {
                this._objectId = 0;
                this._loginContext = loginContext;
                this._status = BusinessObjectStatus.Error;
            }
        }
        #endregion
        #region Static Methods
        public static Boolean IsExists (BulletFeedback bulletFeedback)
        {
            return false;
        }

        /// <summary>
        /// Loads one bullet by id. If loading throws, the error is logged and a placeholder object
        /// is returned in place of the exception, so callers have to check its status or messages
        /// instead of catching.
        /// </summary>
        public static BulletFeedback Populate(LoginContext loginContext, int objectId)
        {
            try
            {
                return new BulletFeedback(loginContext, objectId);
            }
            catch (Exception ex)
            {
                _log.Error(String.Format("The Bullet Feedback with objectId {0} is not exists.", objectId), ex);
                // Create a dummy (invalid) record.
                BulletFeedback bullet = new BulletFeedback(loginContext, 0, 0, String.Empty, String.Empty);
                    // Delete clears the message list, so the message has to be added after this
                    // call; for an object whose ObjectId is 0, Delete sets status Error, which
                    // makes Save and the status methods throw.
                    bullet.Delete();
                bullet._businessRuleErrorMsg.Add(Resources.BulletFeedback.err_NoLongerExists);
                return bullet;
            }
        }


        ///<summary>
        ///Get all feedback created in the document.
        ///</summary>
        public static List<BulletFeedback> GetAllInDocument(LoginContext loginContext, int documentId)
        {
            // The service is asked for type "B" only, and the loop still skips any other type that
            // comes back.
            ListCommentParamsDTO param = new ListCommentParamsDTO();
                                 param.DocumentId = documentId;
                                 param.CommentTypes = new String[]{"B"};
            List<BulletFeedback> ret = new List<BulletFeedback>();
            foreach (CommentDTO comment in _bsMgr.ListComments(loginContext, param))
            {
                if (comment.CommentType == "B")
                {
                    BulletFeedback _BulletFeedback = new BulletFeedback(loginContext, comment);
                    ret.Add(_BulletFeedback);
                }
            }
            return ret;
        }

        ///<summary>
        ///Get all feedback created in the paragraph of a document.
        ///</summary>
        public static List<BulletFeedback> GetAllInDocumentByParagraph(LoginContext loginContext, int reivewId, int documentId, String paragraphId)
        {
            List<BulletFeedback> ret = new List<BulletFeedback>();

            List<CommentDTO> comments = _bsMgr.GetFeedbackResultList(loginContext, reivewId, documentId, paragraphId);
            // Only top-level comments (ParentCommentId 0) become bullets; child comments are
            // reached through Replies.
            foreach (CommentDTO comment in comments.Where(c => c.ParentCommentId == 0))
            {
                if (comment.CommentType == "B")
                {
                    BulletFeedback bullet = new BulletFeedback(loginContext, comment);
                    ret.Add(bullet);
                }
            }
            return ret;
        }

        ///<summary>
        ///Get all feedback created in the paragraph of a document made by specified subject.
        ///</summary>
        public static List<BulletFeedback> GetAllInParagraphForSubject(LoginContext loginContext, int reviewId, int documentId, String paragraphId, SubjectDTO subject)
        {
            List<BulletFeedback> ret = new List<BulletFeedback>();

            foreach (BulletFeedback bullet in GetAllInDocumentByParagraph(loginContext, reviewId, documentId, paragraphId))
            {
                // Compares by ObjectId, so a separate SubjectDTO instance for the same subject
                // still matches.
                if (bullet.SubjectDTO.ObjectId == subject.ObjectId)
                {
                    ret.Add(bullet);
                }
            }
            return ret;
        }

        ///<summary>
        ///Can the feedback be added ?
        ///</summary>
        public static Boolean CanFeedback(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            // The decision rests wholly with _bsMgr; Save does not call this check itself.
            return _bsMgr.CanFeedback(loginContext, reviewId, documentId, paragraphId);
        }
        #endregion
        #region Instance Methods
        /// <summary>
        /// Inserts or updates the stored comment. For an existing record the stored DTO is loaded
        /// first, so fields not set below, such as Status and ReconcileText, keep their stored
        /// values; for a new one a blank DTO is filled.
        /// </summary>
        public override void Save()
        {
            // Should not be called if object have error.
            if (_status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (IsExists(this))
            {
                _log.Error("Save method is called for object that have the same title or display name.");
                throw new InvalidOperationException("Save method is called for object that have the same title or display name.");
            }
            else
            {
                // Create a CommentDTO to save
                CommentDTO comment = new CommentDTO();
                if (_objectId > 0)
                {
                    comment = _bsMgr.GetComment(_loginContext, _objectId);
                }
                    comment.ObjectId      = _objectId;
                    comment.ReviewId      = _reviewId;
                    comment.DocumentId    = _documentId;
                comment.ParagraphId   = _paragraphId;
                // Needs _subjectDTO to be set. The stored author is the subject this object holds,
                // which for a loaded bullet is the original author rather than the current user.
                comment.SubjectId     = _subjectDTO.ObjectId;
                comment.CommentType   = "B";
                comment.ParagraphText              = _bulletText;
                comment.CategoryText  = _feedbackType;
                // A sequence of 0 means none has been assigned yet, and the service supplies the
                // latest number for this review, document and paragraph.
                if (_sequenceNumber == 0)
                {
                    comment.CommentSequence = _bsMgr.GetLatestSequenceNumber(_loginContext, _reviewId, _documentId, _paragraphId);
                }
                else
                {
                    comment.CommentSequence = _sequenceNumber;
                }

                // Save the comment.
                _objectId = _bsMgr.SaveComment(_loginContext, comment, true);
                // Keeps the number actually used, so a later Save reuses it instead of asking the
                // service again.
                _sequenceNumber = comment.CommentSequence;

                // Set the Status
                _status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Deletes only while the bullet is open ("O"). The record is re-read through Populate, so
        /// the check uses the stored status rather than this object's copy.
        /// </summary>
        public override void Delete()
        {
            this._businessRuleErrorMsg.Clear();

            if (_objectId > 0)
            {
                BulletFeedback bullet = Populate(_loginContext, _objectId);
                if (bullet.ReconcileStatus != "O")
                {
                    // On a closed bullet the stored values are copied onto this object and the
                    // message explains why nothing was deleted; the record stays.
                    bullet.CopyTo(this);
                    this._businessRuleErrorMsg.Add(Resources.BulletFeedback.err_NoEditToClosedFeedback);
                }
                else
                {
                    _bsMgr.DeleteComment(_loginContext, _objectId);
                    this._objectId      = 0;
                    // After deletion ObjectId is 0 and status Dirty, so a later Save would store
                    // the bullet again as a new record.
                    this._status        = BusinessObjectStatus.Dirty;

                    if (OnDelete != null)
                        OnDelete(this, new BusinessObjectEventArgs(BusinessObjectOperation.Delete));
                }
            }
            else // Expects _objectId == 0
            {
                // Nothing stored to delete; the Error status then blocks Save and the status and
                // order methods.
                this._status        = BusinessObjectStatus.Error;
            }
        }

        /// <summary>
        /// Closes an open bullet as accepted ("A") and records the current user as reconciler along
        /// with _reconcileText. If the stored status is no longer "O", nothing is written, but the
        /// local status is refreshed from the stored one and OnSave is still raised. Example: a
        /// bullet already withdrawn elsewhere stays "W", and this object now shows "W" too.
        /// </summary>
        public void Accept()
        {
            if (this._status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (this._objectId == 0)
            {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }
            else
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, _objectId);
                if (comment.Status == "O")
                {
                    comment.ReconcileSubjectId = _loginContext.SubjectId;
                    comment.Status             = "A";
                    comment.ReconcileText = _reconcileText;

                    _objectId = _bsMgr.SaveComment(_loginContext, comment, true);
                    _reconcileSubjectDTO = this._loginContext.SubjectDTO;
                }

                _reconcileStatus = comment.Status;
                this._status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Same flow as Accept but with status "R": only an open bullet changes, and otherwise the
        /// local status just follows the stored one.
        /// </summary>
        public void Reject()
        {
            if (this._status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (this._objectId == 0)
            {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }
            else
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, _objectId);
                if (comment.Status == "O")
                {
                    comment.ReconcileSubjectId = _loginContext.SubjectId;
                    comment.Status             = "R";
                    comment.ReconcileText = _reconcileText;

                    _objectId = _bsMgr.SaveComment(_loginContext, comment, true);
                    _reconcileSubjectDTO = this._loginContext.SubjectDTO;
                }
                _reconcileStatus = comment.Status;
                this._status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Sets the status back to "O" whatever it was before and clears the reconciler id, with no
        /// check on the current status. ReconcileText is left untouched, so the stored text
        /// remains.
        /// </summary>
        public void Reopen()
        {
            if (this._status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (this._objectId == 0)
            {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }
            else
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, _objectId);
                    comment.ReconcileSubjectId = 0;
                    comment.Status             = "O";

                _objectId = _bsMgr.SaveComment(_loginContext, comment , true);
                _reconcileSubjectDTO = null;
                _reconcileStatus = comment.Status;
                this._status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Same flow as Accept but with status "W": only an open bullet is withdrawn, and otherwise
        /// the local status follows the stored one.
        /// </summary>
        public void Withdraw()
        {
            if (this._status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (this._objectId == 0)
            {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }
            else
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, _objectId);
                if (comment.Status == "O")
                {
                    comment.ReconcileSubjectId = _loginContext.SubjectId;
                    comment.Status             = "W";
                    comment.ReconcileText = _reconcileText;

                    _objectId = _bsMgr.SaveComment(_loginContext, comment, true);
                    _reconcileSubjectDTO = this._loginContext.SubjectDTO;
                }
                _reconcileStatus = comment.Status;
                this._status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Swaps position with the nearest sibling that has a lower positive sequence number.
        /// Example: this bullet is 5 and the siblings are 2, 4 and 7; descending order gives 7, 4,
        /// 2, and the first below 5 is 4, so the sibling is saved with 5 and this bullet with 4.
        /// With no such sibling the stored sequence is written back unchanged.
        /// </summary>
        public void SequenceDown()
        {
            if (this._status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (this._objectId == 0)
            {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }
            else
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, _objectId);

                // With no number assigned the latest one is used, and the search below then cannot
                // match, because no sequence is both below 0 and above 0, so the bullet simply
                // takes that latest number.
                if (_sequenceNumber == 0)
                {
                    comment.CommentSequence = _bsMgr.GetLatestSequenceNumber(_loginContext, _reviewId, _documentId, _paragraphId);
                }

                BulletFeedback bull = GetSiblingBulletFeedback()
                                    .OrderByDescending  (b  => b.SequenceNumber)
                                    .FirstOrDefault     (b  => b.SequenceNumber < this._sequenceNumber && b.SequenceNumber > 0);
                if ( bull != null )
                {
                    comment.CommentSequence = bull.SequenceNumber;
                    // The sibling is saved first with this bullet's old number, so both records
                    // share that number until this bullet is saved below.
                    bull.SequenceNumber = _sequenceNumber ;
                    bull.Save();
                }

                _objectId = _bsMgr.SaveComment(_loginContext, comment, true);
                _sequenceNumber = comment.CommentSequence;
                _reconcileSubjectDTO = null;
                _reconcileStatus = comment.Status;
                this._status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Mirror of SequenceDown that swaps with the nearest sibling holding a higher sequence
        /// number. Example: this bullet is 5 and the siblings are 2, 4 and 7; ascending order finds
        /// 7 first, so the sibling takes 5 and this bullet takes 7. A bullet with the highest
        /// number keeps it.
        /// </summary>
        public void SequenceUp()
        {
            if (this._status == BusinessObjectStatus.Error)
            {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }
            else if (this._objectId == 0)
            {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }
            else
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, _objectId);

                // With no number assigned, every positive sibling matches below, so the lowest one
                // is picked. Example: siblings 2 and 4 mean this bullet takes 2, and the sibling
                // is saved with 0, so its Save asks GetLatestSequenceNumber for a new number.
                if (_sequenceNumber == 0)
                {
                    comment.CommentSequence = _bsMgr.GetLatestSequenceNumber(_loginContext, _reviewId, _documentId, _paragraphId);
                }

                BulletFeedback bull = GetSiblingBulletFeedback()
                                    .OrderBy    (b => b.SequenceNumber)
                                    .FirstOrDefault
                                                (b => b.SequenceNumber > this._sequenceNumber && b.SequenceNumber > 0);
                if ( bull != null )
                {
                    comment.CommentSequence = bull.SequenceNumber ;
                    bull.SequenceNumber = _sequenceNumber ;
                    bull.Save ();
                }

                _objectId = _bsMgr.SaveComment(_loginContext, comment, true);
                _sequenceNumber = comment.CommentSequence;
                _reconcileSubjectDTO = null;
                _reconcileStatus = comment.Status;
                this._status = BusinessObjectStatus.Exist;
                if (OnSave != null)
                    OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
            }
        }

        /// <summary>
        /// Delegates to base.CopyTo; Delete uses it to reset this object from the stored record.
        /// </summary>
        public void CopyTo(BulletFeedback newBulletFeedback)
        {
            base.CopyTo(newBulletFeedback);
        }

        /// <summary>
        /// The result depends only on the size of _businessRuleErrorMsg after these checks. The
        /// list is not cleared here, so messages already in it, from base.CanSave or from an
        /// earlier call, also make the result false. A bullet whose status is anything other than
        /// "O" counts as closed and cannot be edited.
        /// </summary>
        public override Boolean CanSave()
        {
            base.CanSave();
            if (IsExists(this))
            {
                _businessRuleErrorMsg.Add(Resources.BulletFeedback.err_DuplicateEntry);
            }
            if (_bulletText == String.Empty)
            {
                _businessRuleErrorMsg.Add(Resources.BulletFeedback.err_bulletTextCannotBeEmpty);
            }
            if (_reconcileStatus != "O")
            {
                _businessRuleErrorMsg.Add(Resources.BulletFeedback.err_NoEditToClosedFeedback);
            }

            return _businessRuleErrorMsg.Count == 0;
        }

        /// <summary>
        /// Returns the other top-level bullets in the same review, document and paragraph, matched
        /// by ObjectId; for an unsaved object with ObjectId 0 the list holds all of them. Each call
        /// reloads them from the service.
        /// </summary>
        public List<BulletFeedback> GetSiblingBulletFeedback()
        {
            List<BulletFeedback> ret = new List<BulletFeedback>();

            foreach (BulletFeedback bullet in BulletFeedback.GetAllInDocumentByParagraph(_loginContext, _reviewId, _documentId, _paragraphId))
            {
                if (bullet.ObjectId != this._objectId)
                {
                    ret.Add(bullet);
                }
            }
            return ret;
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised only after a stored record has actually been deleted.
        /// </summary>
        public event BusinessObjectEvent <BulletFeedback> OnDelete;
        public event BusinessObjectEvent <BulletFeedback> OnCreate;
        /// <summary>
        /// Raised by Save and by every status or order change, including Accept, Reject and
        /// Withdraw calls that found the bullet already closed and wrote nothing.
        /// </summary>
        public event BusinessObjectEvent <BulletFeedback> OnSave;
        #endregion
    }
}
