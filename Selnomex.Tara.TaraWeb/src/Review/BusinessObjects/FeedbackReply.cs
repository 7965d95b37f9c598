/*
 * Models one reply in a feedback thread and keeps it in the comment store reached through _bsMgr,
 * using a second cast to look up subjects. A new reply is built from a parent feedback or reply:
 * it copies the parent's location, ObjectId and reconcile status, and takes its subject from the
 * login context. An existing reply is loaded from a CommentDTO or an id. Only comments with a
 * positive parent id become Exist; all others become Error. Save writes the reply as a comment and
 * keeps the id the store returns, and Delete removes it and resets the id. Reading Replies queries
 * the store again each time.
 */
namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects {
	using System;
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using static Selnomex.Tara.BSInterface.Comments;
	using Selnomex.Tara.BSInterface.DTOs;
	using static Selnomex.Tara.BSInterface.Subjects;
	using Selnomex.Tara.BSInterface;
	using CommentMethods = Selnomex.Tara.BSInterface.Comments.Methods;
	using SubjectMethods = Selnomex.Tara.BSInterface.Subjects.Methods;

	public class FeedbackReply : BusinessObject<FeedbackReply>, iBusinessObjectEvent<FeedbackReply> {
		protected int _documentId;
		protected int _reviewId;
		protected string _paragraphId;
		protected SubjectDTO _subjectDTO;
		protected LoginContext _loginContext;
		protected DateTime _updateDateTime;
		protected string _commentText;
		/// <summary>
		/// This holds the ObjectId of the feedback or reply being answered. When a comment is
		/// loaded, a positive ParentCommentId is what makes it count as a reply.
		/// </summary>
		protected int _parentObjectId;
		protected string _reconcileStatus;

		#region Attribute Getter/Setter

		[XmlAttribute]
		public int DocumentId {
			get { return _documentId; }
			set { _documentId = value; }
		}

		[XmlAttribute]
		public int ReviewId {
			get { return _reviewId; }
			set { _reviewId = value; }
		}

		[XmlAttribute]
		public string ParagraphId {
			get { return _paragraphId; }
			set { _paragraphId = value; }
		}

		[XmlAttribute]
		public int ParentObjectId {
			get { return _parentObjectId; }
			set { _parentObjectId = value; }
		}

		[XmlAttribute]
		public SubjectDTO SubjectDTO {
			get { return _subjectDTO; }
		}

		[XmlAttribute]
		public DateTime UpdateDateTime {
			get { return _updateDateTime; }
			set { _updateDateTime = value; }
		}

		[XmlAttribute]
		public string CommentText {
			get { return _commentText; }
			set { _commentText = value; }
		}

		[XmlAttribute]
		public List<FeedbackReply> Replies {
			// Each read makes two store calls and builds new objects, so the returned list is a
			// fresh snapshot. Adding to it or removing from it changes nothing in the store.
			get {
				List<FeedbackReply> replies = new List<FeedbackReply>();
				CommentDTO comment = ((CommentMethods)_bsMgr).GetComment(_loginContext, _objectId);
				foreach (CommentDTO reply in ((CommentMethods)_bsMgr).ListChildComments(_loginContext, comment)) {
					FeedbackReply feedbackReply = new FeedbackReply(_loginContext, reply);

					// Children take this reply's reconcile status in place of the one they loaded,
					// so the whole thread shows a single status.
					feedbackReply.ReconcileStatus = _reconcileStatus;
					replies.Add(feedbackReply);
				}
				return replies;
			}
		}

		[XmlAttribute]
		public string ReconcileStatus {
			get { return _reconcileStatus; }
			set { _reconcileStatus = value; }
		}

		#endregion

		#region Constructor and Populate

		/// <summary>
		/// Strings default to empty rather than null, so text and paragraph reads on an unpopulated
		/// object do not meet null.
		/// </summary>
		protected FeedbackReply() {
			_documentId = 0;
			_reviewId = 0;
			_paragraphId = String.Empty;
			_subjectDTO = null;
			_loginContext = null;
			_updateDateTime = DateTime.MinValue;
			_parentObjectId = 0;
			_reconcileStatus = String.Empty;
			_commentText = String.Empty;
        }

		/// <summary>
		/// create a new FeedbackReply
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="parent">Always pass the base Parent class, do not pass down any of its subclass</param>
		/// <param name="replyText"></param>
		public FeedbackReply(LoginContext loginContext, FeedbackBaseBusinessObject parent, string replyText) : this() {
			_loginContext = loginContext;
			_status = BusinessObjectStatus.New;

			_documentId = parent.DocumentId;
			_reviewId = parent.ReviewId;
			_paragraphId = parent.ParagraphId;
			_subjectDTO = loginContext.SubjectDTO;
			_parentObjectId = parent.ObjectId;
			_reconcileStatus = parent.ReconcileStatus;

			_commentText = replyText;
		}

		/// <summary>
		/// This matches the constructor above except that the parent is a reply, so the new reply
		/// is nested under that reply instead of under the feedback.
		/// </summary>
		public FeedbackReply(LoginContext loginContext, FeedbackReply parent, string replyText) : this() {
			_loginContext = loginContext;
			_status = BusinessObjectStatus.New;

			_documentId = parent.DocumentId;
			_reviewId = parent.ReviewId;
			_paragraphId = parent.ParagraphId;
			_subjectDTO = loginContext.SubjectDTO;
			_parentObjectId = parent.ObjectId;
			_reconcileStatus = parent.ReconcileStatus;

			_commentText = replyText;
		}

		/// <summary>
		/// Populate a FeedbackReply base on a the query result
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="comment"></param>
		public FeedbackReply(LoginContext loginContext, CommentDTO comment) : this() {
			// A comment whose ParentCommentId is 0 or less is not a reply. It gets ObjectId 0 and
			// Error status, and its other fields keep the defaults.
			if (comment.ParentCommentId > 0) {
				_objectId = comment.ObjectId;
				_loginContext = loginContext;
				_status = BusinessObjectStatus.Exist;

				_reviewId = comment.ReviewId;
				_documentId = comment.DocumentId;
				_paragraphId = comment.ParagraphId;
				_subjectDTO = comment.SubjectDTO;
				_updateDateTime = comment.UpdateDate;
				_commentText = comment.CommentText;
				_parentObjectId = comment.ParentCommentId;
				_reconcileStatus = comment.Status;

				// If the DTO carries no subject, it is fetched by id. A SubjectId of 0 or less
				// leaves it null, and Save needs it non-null because it reads
				// _subjectDTO.ObjectId.
				if (_subjectDTO == null && comment.SubjectId > 0) {
					_subjectDTO = ((SubjectMethods)_bsMgr).GetSubject(loginContext, comment.SubjectId, false);
				}
			} else {
				_objectId = 0;
				_loginContext = loginContext;
				_status = BusinessObjectStatus.Error;
			}
		}

		/// <summary>
		/// Populate a FeedbackReply base on a the query result
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="objectId"></param>
		public FeedbackReply(LoginContext loginContext, int objectId) : this() {
			// This lookup runs before _loginContext is set. If the store throws, the exception
			// leaves the constructor and Populate catches it.
			CommentDTO comment = ((CommentMethods)_bsMgr).GetComment(loginContext, objectId);
			// The acceptance rule is the same as in the CommentDTO constructor. A null result from
			// GetComment throws here, and Populate handles that.
			if (comment.ParentCommentId > 0) {
				_objectId = comment.ObjectId;
				_loginContext = loginContext;
				_status = BusinessObjectStatus.Exist;

				_reviewId = comment.ReviewId;
				_documentId = comment.DocumentId;
				_paragraphId = comment.ParagraphId;
				_subjectDTO = comment.SubjectDTO;
				_updateDateTime = comment.UpdateDate;
				_commentText = comment.CommentText;
				_parentObjectId = comment.ParentCommentId;
				_reconcileStatus = comment.Status;

				if (_subjectDTO == null && comment.SubjectId > 0) {
					_subjectDTO = ((SubjectMethods)_bsMgr).GetSubject(loginContext, comment.SubjectId, false);
				}
			} else {
				_objectId = 0;
				_loginContext = loginContext;
				_status = BusinessObjectStatus.Error;
			}
		}

		/// <summary>
		/// This hides the base Populate. The result is either an Exist reply or an Error object, so
		/// a caller should check the status before calling Save, which throws on Error.
		/// </summary>
		public new static FeedbackReply Populate(LoginContext loginContext, int objectId) {
			try {
				return new FeedbackReply(loginContext, objectId);
			} catch (Exception e) {
				_log.Error(String.Format("The Bullet Feedback with objectId {0} is not exists.", objectId), e);
				// The fallback builds an empty reply with ObjectId 0, without a store lookup.
				// Delete on an object with ObjectId 0 only sets the Error status, so the caller
				// gets an Error object instead of an exception.
				FeedbackReply error = new FeedbackReply();
				error._loginContext = loginContext;
				error.Delete();
				return error;
			}
		}

		#endregion

		#region Business Rules

		#endregion

		#region BusinessObject Members

		public override void Save() {
			if (_status == BusinessObjectStatus.Error) {
				_log.Error("Save method is called for object that have error status.");
				throw new InvalidOperationException("Save method is called for object that have error status.");
			}

			CommentDTO comment = new CommentDTO();
			// An existing reply is reloaded first, so stored fields this method does not set keep
			// their values; a new reply starts from an empty DTO.
			if (_objectId > 0) {
				comment = ((CommentMethods)_bsMgr).GetComment(_loginContext, _objectId);
			}
			comment.ObjectId = _objectId;
			comment.ReviewId = _reviewId;
			comment.DocumentId = _documentId;
			comment.ParagraphId = _paragraphId;
			comment.SubjectId = _subjectDTO.ObjectId;
			// Every reply is written with comment type "B". ReconcileStatus is not written by
			// Save.
			comment.CommentType = "B";
			comment.CommentText = _commentText;
			comment.ParentCommentId = _parentObjectId;

			// SaveComment returns the stored id, which is how a new reply gets its ObjectId. The
			// status is set before OnSave fires, so handlers see an Exist object.
			_objectId = ((CommentMethods)_bsMgr).SaveComment(_loginContext, comment, true);
			_status = BusinessObjectStatus.Exist;

			if (OnSave != null) {
				OnSave(this, new BusinessObjectEventArgs(BusinessObjectOperation.Save));
			}
		}

		/// <summary>
		/// Calling Delete a second time finds ObjectId 0 and only sets Error, so a repeated delete
		/// never reaches the store.
		/// </summary>
		public override void Delete() {
			_businessRuleErrorMsg.Clear();

			if (_objectId > 0) {
				((CommentMethods)_bsMgr).DeleteComment(_loginContext, _objectId);

				_objectId = 0; //Delete is performed instead of first save or create
				// With ObjectId 0 and Dirty status, a later Save writes the reply back as a new
				// comment.
				_status = BusinessObjectStatus.Dirty;

				if (OnDelete != null)
					OnDelete(this, new BusinessObjectEventArgs(BusinessObjectOperation.Delete));
			} else {
				_status = BusinessObjectStatus.Error;
			}
		}

		#endregion

		#region Events

		public event BusinessObjectEvent<FeedbackReply> OnDelete;
		public event BusinessObjectEvent<FeedbackReply> OnChange;
		public event BusinessObjectEvent<FeedbackReply> OnCreate;
		public event BusinessObjectEvent<FeedbackReply> OnSave;
		public event BusinessObjectEvent<FeedbackReply> OnRestore;

		#endregion Events
	}
}
