/*
 * Wraps a rating comment, a comment of type "R" on one paragraph, whose chosen option name is
 * stored in the comment's ParagraphText and matched back to a FeedbackOptionDTO from the
 * paragraph's feedback type. Objects come from the public constructor (unsaved), from Populate by
 * id, or from the list methods, which wrap comment DTOs returned by the business-service manager.
 * Save refuses error-status objects and duplicates before writing. Accept, Reject, Ignore and
 * Reopen re-read the stored comment and set its status to "A", "R", "I" or "O", recording who
 * reconciled it. Accept also rejects the paragraph's other open items, while Reopen on an accepted
 * item reopens rejected ones.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;

namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects {
    public class RatingFeedback : FeedbackBaseBusinessObject, iBusinessObjectEvent<RatingFeedback> {
        // Fields
        protected FeedbackOptionDTO _selectedOption;

        // Properties
        [XmlAttribute]
        public FeedbackOptionDTO SelectedOption {
            get {
                return _selectedOption;
            }
            set {
                // Setting the option only changes this object; it reaches storage through Save,
                // which writes its Name.
                _selectedOption = value;
            }
        }

        /// <summary>
        /// Default constructor do not call directly
        /// </summary>
        protected RatingFeedback() : base() {
            _selectedOption = null;

            OnCreate?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Create));
        }

        /// <summary>
        /// Construct default constructor
        /// </summary>
        public RatingFeedback(LoginContext loginContext, int reviewId, int documentId, string paragraphId, string feedbackType) : this() {
            // Default properies setting
            _loginContext = loginContext;
            _subjectDTO = loginContext.SubjectDTO;
            _reviewId = reviewId;
            _documentId = documentId;
            _paragraphId = paragraphId;
            // New unsaved objects keep ObjectId 0, which Save uses to build a fresh CommentDTO
            // instead of reloading one.
            _status = BusinessObjectStatus.New;
            _subjectDTO = loginContext.SubjectDTO;

            _feedbackType = feedbackType;
        }

        /// <summary>
        /// List internal constructor
        /// </summary>
        private RatingFeedback(LoginContext loginContext, CommentDTO comment) : this() {
            // Comments of any other type give an object with id 0 and Error status, which Save,
            // Accept, Reject, Ignore and Reopen all refuse with InvalidOperationException.
            if (comment.CommentType == "R") {
                _objectId = comment.ObjectId;
                _loginContext = loginContext;
                _status = BusinessObjectStatus.Exist;
                _reviewId = comment.ReviewId;
                _documentId = comment.DocumentId;
                _paragraphId = comment.ParagraphId;
                _subjectDTO = comment.SubjectDTO;
                _reconcileSubjectDTO = comment.ReconcileSubjectDTO;
                _createDateTime = comment.CreateDate;
                _updateDateTime = comment.UpdateDate;
                _sequenceNumber = comment.CommentSequence;
                _reconcileStatus = comment.Status; // To avoid template method
                _feedbackType = comment.CategoryText;

                FeedbackTypeDTO feedbackType = _bsMgr.Feedback.GetFeedbackType(_loginContext, comment.DocumentId, comment.ParagraphId);
                // The option is found by name among the paragraph's ratings. No match leaves it
                // null, and more than one option with that name makes SingleOrDefault throw.
                _selectedOption = feedbackType.Ratings.SingleOrDefault((R) => R.Name == comment.ParagraphText);

                // The subject is fetched by id only when the comment carries no SubjectDTO and a
                // positive SubjectId.
                if (_subjectDTO == null && comment.SubjectId > 0) {
                    _subjectDTO = _bsMgr.Subjects.GetSubject(loginContext, comment.SubjectId, false);
                }
            }
            else {
                _objectId = 0;
                _loginContext = loginContext;
                _status = BusinessObjectStatus.Error;
            }
        }

        /// <summary>
        /// Populate constructor
        /// </summary>
        protected RatingFeedback(LoginContext loginContext, int objectId) : this() {
            // Same mapping as the list constructor, but the comment is first fetched by id, so a
            // failed lookup throws out of the constructor; Populate catches that.
            var comment =
                 _bsMgr.Comments.GetComment(loginContext, objectId);

            if (comment.CommentType == "R") {
                _objectId = comment.ObjectId;
                _loginContext = loginContext;
                _status = BusinessObjectStatus.Exist;
                _reviewId = comment.ReviewId;
                _documentId = comment.DocumentId;
                _paragraphId = comment.ParagraphId;
                _subjectDTO = comment.SubjectDTO;
                _reconcileSubjectDTO = comment.ReconcileSubjectDTO;
                _createDateTime = comment.CreateDate;
                _updateDateTime = comment.UpdateDate;
                _sequenceNumber = comment.CommentSequence;
                _reconcileStatus = comment.Status; // To avoid template method
                _feedbackType = comment.CategoryText;

                FeedbackTypeDTO feedbackType = _bsMgr.Feedback.GetFeedbackType(_loginContext, comment.DocumentId, comment.ParagraphId);
                _selectedOption = feedbackType.Ratings.SingleOrDefault((R) => R.Name == comment.ParagraphText);

                if (_subjectDTO == null && comment.SubjectId > 0) {
                    _subjectDTO = _bsMgr.Subjects.GetSubject(loginContext, comment.SubjectId, false);
                }
            }
            else {
                _objectId = 0;
                _loginContext = loginContext;
                _status = BusinessObjectStatus.Error;
            }
        }

        /// <summary>
        /// Check whether the business object is already exists
        /// </summary>
        public static bool IsExists(RatingFeedback ratingFeedback) {
            // True when another rating on the same review, document and paragraph by the same
            // subject still has status "O". For example, if subject 7 holds open rating 12, a new
            // rating by subject 7 (id 0) matches 12, but editing 12 itself does not, because
            // siblings exclude the object's own id.
            foreach (RatingFeedback ratingFeedbackA in ratingFeedback.GetSiblingRatingFeedback()) {
                if (ratingFeedbackA.SubjectDTO.ObjectId == ratingFeedback.SubjectDTO.ObjectId &&
                    ratingFeedbackA.ReconcileStatus == "O") {

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieve a Rating Feedback from database
        /// </summary>
        public static RatingFeedback Populate(LoginContext loginContext, int objectId) {
            try {
                // Any failure while loading is logged and replaced by a placeholder rather than
                // thrown to the caller.
                return new RatingFeedback(loginContext, objectId);
            }
            catch (Exception ex) {
                _log.Error(string.Format("The Rating Feedback with objectId {0} is not exists.", objectId), ex);

                var ratingFeedback = new RatingFeedback(loginContext, 0, 0, string.Empty, string.Empty);

                // Delete with id 0 sets Error status. It also clears the message list, so the
                // not-found message must be added after it.
                ratingFeedback.Delete();

                ratingFeedback._businessRuleErrorMsg.Add(Resources.RatingFeedback.err_NoLongerExists);

                return ratingFeedback;
            }
        }

        /// <summary>
        /// Preload of all rating feedback in the document
        /// </summary>
        public static List<RatingFeedback> GetAllInDocument(LoginContext loginContext, int documentId) {
            var listParam = new ListCommentParamsDTO();
            listParam.DocumentId = documentId;
            // The service is asked for "R" comments only, and the loop checks the type again
            // before wrapping each item.
            listParam.CommentTypes = new string[] { "R" };

            var comments = new List<RatingFeedback>();

            foreach (var item in _bsMgr.Comments.ListComments(loginContext, listParam)) {
                if (item.CommentType == "R") {
                    var feedback = new RatingFeedback(loginContext, item);
                    comments.Add(feedback);
                }
            }

            return comments;
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        public static List<RatingFeedback> GetAllInDocumentByParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId) {
            var comments = new List<RatingFeedback>();

            // Results come from the paragraph's feedback result list; only type "R" items are
            // wrapped, so other entries are dropped.
            foreach (var item in _bsMgr.Feedback.GetFeedbackResultList(loginContext, reviewId, documentId, paragraphId)) {
                if (item.CommentType == "R") {
                    var feedback = new RatingFeedback(loginContext, item);
                    comments.Add(feedback);
                }
            }

            return comments;
        }

        public static List<RatingFeedback> GetAllInParagraphForSubject(LoginContext loginContext, int reviewId, int documentId, string paragraphId, SubjectDTO subject) {
            var comments = new List<RatingFeedback>();

            foreach (var item in GetAllInDocumentByParagraph(loginContext, reviewId, documentId, paragraphId)) {
                // Each item's SubjectDTO must be set; items are matched to the subject by ObjectId
                // alone.
                if (item.SubjectDTO.ObjectId == subject.ObjectId) {
                    comments.Add(item);
                }
            }

            return comments;
        }

        /// <summary>
        /// Check whether a feedback can be given
        /// </summary>
        public static bool CanFeedback(LoginContext loginContext, int reviewId, int documentId, string paragraphId) {
            return _bsMgr.Feedback.CanFeedback(loginContext, reviewId, documentId, paragraphId);
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        public override void Save() {
            // Checks run in this order: error status first, then the duplicate rule, which queries
            // the paragraph's siblings.
            if (_status == BusinessObjectStatus.Error) {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }

            if (IsExists(this)) {
                _log.Error("Save method is called for object that have the same title or display name.");
                throw new InvalidOperationException("Save method is called for object that have the same title or display name.");
            }

            var commentDTO = new CommentDTO();

            if (_objectId > 0) {
                // Existing comments are reloaded so stored fields not set below keep their current
                // values.
                commentDTO = _bsMgr.Comments.GetComment(_loginContext, _objectId);
            }

            commentDTO.ObjectId = _objectId;
            commentDTO.ReviewId = _reviewId;
            commentDTO.DocumentId = _documentId;
            commentDTO.ParagraphId = _paragraphId;
            // Both _subjectDTO and _selectedOption must be non-null here; CanSave reports a
            // missing selection before a Save is attempted.
            commentDTO.SubjectId = _subjectDTO.ObjectId;
            commentDTO.CommentType = "R";
            commentDTO.ParagraphText = _selectedOption.Name;
            commentDTO.CategoryText = _feedbackType;

            // The id returned by the service replaces _objectId, so a new rating gets its stored
            // id here.
            _objectId = _bsMgr.Comments.SaveComment(_loginContext, commentDTO, true);

            _status = BusinessObjectStatus.Exist;

            OnSave?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        public override void Delete() {
            // Earlier messages are dropped, so after Delete the list holds only this call's
            // outcome.
            _businessRuleErrorMsg.Clear();

            if (_objectId > 0) {
                // The stored copy is read again so the status check uses current data rather than
                // this object's cached status.
                var ratingFeedback = Populate(_loginContext, _objectId);

                if (ratingFeedback.ReconcileStatus != "O") {
                    // Deletion is refused once the rating is no longer "O": this object is
                    // overwritten with the stored values and an error message is added instead.
                    ratingFeedback.CopyTo(this);
                    _businessRuleErrorMsg.Add(Resources.RatingFeedback.err_NoEditToClosedFeedback);
                }
                else {
                    _bsMgr.Comments.DeleteComment(_loginContext, _objectId);

                    _objectId = 0;
                    // After removal the id is reset to 0 and status set to Dirty, so a later Save
                    // starts from a new CommentDTO.
                    _status = BusinessObjectStatus.Dirty;

                    OnDelete?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Delete));
                }
            }
            else {
                // Deleting an object that was never stored only marks it as Error.
                _status = BusinessObjectStatus.Error;
            }
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        public void Accept() {
            if (_status == BusinessObjectStatus.Error) {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }

            if (_objectId == 0) {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }

            // The stored status decides. Only an "O" comment is changed; any other status is
            // copied into this object unchanged, and OnSave is still raised.
            var commentDTO = _bsMgr.Comments.GetComment(_loginContext, _objectId);

            if (commentDTO.Status == "O") {
                commentDTO.ReconcileSubjectId = _loginContext.SubjectId;
                commentDTO.Status = "A";

                _objectId = _bsMgr.Comments.SaveComment(_loginContext, commentDTO, true);

                _reconcileSubjectDTO = _loginContext.SubjectDTO;

                // Runs after this comment is saved as "A", when it is no longer "O", and rejects
                // the paragraph's other open items.
                _bsMgr.Feedback.RejectAllOpenItem(_loginContext, _reviewId, _documentId, _paragraphId);
            }

            _reconcileStatus = commentDTO.Status;
            _status = BusinessObjectStatus.Exist;

            OnSave?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        public void Reject() {
            if (_status == BusinessObjectStatus.Error) {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }

            if (_objectId == 0) {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }

            var commentDTO = _bsMgr.Comments.GetComment(_loginContext, _objectId);

            // Unlike Accept, rejecting one rating leaves the paragraph's other items as they are.
            if (commentDTO.Status == "O") {
                commentDTO.ReconcileSubjectId = _loginContext.SubjectId;
                commentDTO.Status = "R";

                _objectId = _bsMgr.Comments.SaveComment(_loginContext, commentDTO, true);

                _reconcileSubjectDTO = _loginContext.SubjectDTO;
            }

            _reconcileStatus = commentDTO.Status;
            _status = BusinessObjectStatus.Exist;

            OnSave?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        public void Ignore() {
            if (_status == BusinessObjectStatus.Error) {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }

            if (_objectId == 0) {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }

            var commentDTO = _bsMgr.Comments.GetComment(_loginContext, _objectId);

            // Same flow as Reject, storing status "I".
            if (commentDTO.Status == "O") {
                commentDTO.ReconcileSubjectId = _loginContext.SubjectId;
                commentDTO.Status = "I";

                _objectId = _bsMgr.Comments.SaveComment(_loginContext, commentDTO, true);

                _reconcileSubjectDTO = _loginContext.SubjectDTO;
            }

            _reconcileStatus = commentDTO.Status;
            _status = BusinessObjectStatus.Exist;

            OnSave?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
        }

        /// <summary>
        /// Wrapper over bs manager
        /// </summary>
        public void Reopen() {
            if (_status == BusinessObjectStatus.Error) {
                _log.Error("Save method is called for object that have error status.");
                throw new InvalidOperationException("Save method is called for object that have error status.");
            }

            if (_objectId == 0) {
                _log.Error("Reconcile method is called for object that not exists.");
                throw new InvalidOperationException("Reconcile method is called for object that not exists.");
            }

            var commentDTO = _bsMgr.Comments.GetComment(_loginContext, _objectId);

            // An accepted rating had its siblings rejected by Accept, so they are reopened before
            // this one returns to "O".
            if (commentDTO.Status == "A") {
                _bsMgr.Feedback.OpenAllRejectItem(_loginContext, _reviewId, _documentId, _paragraphId);
            }

            // Reopen applies to any stored status and clears the reconciling subject by storing 0
            // and nulling the local copy.
            commentDTO.ReconcileSubjectId = 0;
            commentDTO.Status = "O";

            _objectId = _bsMgr.Comments.SaveComment(_loginContext, commentDTO, true);

            _reconcileSubjectDTO = null;
            _reconcileStatus = commentDTO.Status;
            _status = BusinessObjectStatus.Exist;

            OnSave?.Invoke(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
        }

        public void CopyTo(RatingFeedback newRatingFeedback) {
            // Only the base class copy runs here; this method adds nothing for _selectedOption.
            base.CopyTo(newRatingFeedback);
        }

        public override bool CanSave() {
            // The base result is discarded. Whatever messages the list holds afterwards decide the
            // outcome, together with the rules below.
            base.CanSave();

            // Duplicate entry
            if (IsExists(this)) {
                _businessRuleErrorMsg.Add(Resources.RatingFeedback.err_DuplicateEntry);
            }

            // Can not be empty
            if (SelectedOption == null || SelectedOption.Name == string.Empty) {
                _businessRuleErrorMsg.Add(Resources.RatingFeedback.err_RatingSelectionIsMissing);
            }

            // Any accepted sibling on the paragraph blocks saving, and one message is added for
            // each accepted sibling.
            foreach (RatingFeedback sibling in GetSiblingRatingFeedback()) {
                if (sibling.ReconcileStatus == "A") {
                    _businessRuleErrorMsg.Add(Resources.RatingFeedback.err_NoEditToClosedFeedback);
                }
            }

            return (_businessRuleErrorMsg.Count == 0);
        }

        public List<RatingFeedback> GetSiblingRatingFeedback() {
            var siblings = new List<RatingFeedback>();

            // Each call queries the service again. An unsaved object (id 0) gets every rating on
            // the paragraph, since stored ids are never 0.
            foreach (var item in GetAllInDocumentByParagraph(_loginContext, _reviewId, _documentId, _paragraphId)) {
                if (item.ObjectId != _objectId) {
                    siblings.Add(item);
                }
            }

            return siblings;
        }

        #region Events

        /// <summary>
        /// OnDelete is raised only when the stored comment was actually removed; OnSave is raised
        /// by Save and by each status change.
        /// </summary>
        public event BusinessObjectEvent<RatingFeedback> OnDelete;
        public event BusinessObjectEvent<RatingFeedback> OnChange;
        public event BusinessObjectEvent<RatingFeedback> OnCreate;
        public event BusinessObjectEvent<RatingFeedback> OnSave;
        public event BusinessObjectEvent<RatingFeedback> OnRestore;

        #endregion
    }
}
