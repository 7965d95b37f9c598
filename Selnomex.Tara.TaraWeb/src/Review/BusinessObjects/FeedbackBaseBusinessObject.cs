/*
 * Holds the location and status data shared by feedback items: document, review, paragraph,
 * subject, timestamps, reconcile status and type. The protected constructor sets defaults, and the
 * public one chains to it before storing the login context and marking the object New. CanSave
 * checks that the item points at a document, a review and a paragraph. It fills the inherited
 * error list, which is cleared on each call, so the list only holds the results of the latest
 * check. The interface events accept subscriptions but keep none of them.
 */
namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects {
	using System;
	using System.Xml.Serialization;
	using static Selnomex.Tara.BSInterface.Comments;
	using Selnomex.Tara.BSInterface.DTOs;
	using static Selnomex.Tara.BSInterface.Subjects;
	using Selnomex.Tara.BSInterface;
    using Resources;

	public abstract class FeedbackBaseBusinessObject : BusinessObject<FeedbackBaseBusinessObject>, iBusinessObjectEvent<FeedbackBaseBusinessObject> {
		protected int _documentId;
		protected int _reviewId;
		protected string _paragraphId;
		/// <summary>
		/// These two have getters only, so outside the constructor only derived classes can assign
		/// them.
		/// </summary>
		protected SubjectDTO _subjectDTO;
		protected SubjectDTO _reconcileSubjectDTO;

		protected LoginContext _loginContext;

		protected int _sequenceNumber;
		protected DateTime _createDateTime;
		protected DateTime _updateDateTime;
		protected string _reconcileStatus;
		protected string _feedbackType;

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
		public SubjectDTO SubjectDTO {
			get { return _subjectDTO; }
		}

		[XmlAttribute]
		public SubjectDTO ReconcileSubjectDTO {
			get { return _reconcileSubjectDTO; }
		}

		[XmlAttribute]
		public int SequenceNumber {
			get { return _sequenceNumber; }
			set { _sequenceNumber = value; }
		}

		[XmlAttribute]
		public DateTime CreateDateTime {
			get { return _createDateTime; }
			set { _createDateTime = value; }
		}

		[XmlAttribute]
		public DateTime UpdateDateTime {
			get { return _updateDateTime; }
			set { _updateDateTime = value; }
		}

		[XmlAttribute]
		public string ReconcileStatus {
			get { return _reconcileStatus; }
			set { _reconcileStatus = value; }
		}

		[XmlAttribute]
		public string FeedbackType {
			get { return _feedbackType; }
			set { _feedbackType = value; }
		}

		#endregion

		#region Constructor and Populate

		/// <summary>
		/// ParagraphId starts as an empty string rather than null, because CanSave reads its
		/// Length; a new object then fails that check instead of throwing.
		/// </summary>
		protected FeedbackBaseBusinessObject() {
			_documentId = 0;
			_reviewId = 0;
			_paragraphId = String.Empty;
			_subjectDTO = null;
			_reconcileSubjectDTO = null;
			_loginContext = null;
			_sequenceNumber = 0;
			_createDateTime = DateTime.MinValue;
			_updateDateTime = DateTime.MinValue;
			_reconcileStatus = "O";//In the feedback list, when ReplyLayer for a bullet feedback was null, ReconcileStatus showed Null, so the default is assigned "O"
		}

		/// <summary>
		/// Chaining to the protected constructor first gives every field a default before the login
		/// context and the New status are set.
		/// </summary>
		public FeedbackBaseBusinessObject(LoginContext loginContext) : this() {
			_loginContext = loginContext;
			_status = BusinessObjectStatus.New;
		}

		#endregion
		
		#region Business Rules

		/// <summary>
		/// Only the three location ids are copied; the subject, timestamps, sequence number,
		/// reconcile status and feedback type on the target keep their own values.
		/// </summary>
		public override void CopyTo(FeedbackBaseBusinessObject feedbackBaseBusinessObject) {
			feedbackBaseBusinessObject.DocumentId = _documentId;
			feedbackBaseBusinessObject.ReviewId = _reviewId;
			feedbackBaseBusinessObject.ParagraphId = _paragraphId;
		}

		/// <summary>
		/// Every failed rule adds a message, not just the first. For example, DocumentId 5,
		/// ReviewId 0 and ParagraphId "" give two messages and a false result.
		/// </summary>
		public virtual bool CanSave() {
			_businessRuleErrorMsg.Clear();

			if (_documentId <= 0) {
				_businessRuleErrorMsg.Add(Resources.FeedbackBaseBusinessObject.err_FeedbackMustBeInExistedDocument);
			}
			if (_reviewId <= 0) {
				_businessRuleErrorMsg.Add(Resources.FeedbackBaseBusinessObject.err_FeedbackMustBeInExistedReview);
			}
			if (_paragraphId.Length <= 0) {
				_businessRuleErrorMsg.Add(Resources.FeedbackBaseBusinessObject.err_FeedbackMustBeInExistedParagraph);
			}

			return _businessRuleErrorMsg.Count == 0;
		}

		#endregion

		#region iBusinessObjectEvent<FeedbackBaseBusinessObject> Members

		/// <summary>
		/// The accessors are empty, so a handler subscribed through the interface is dropped and is
		/// never called.
		/// </summary>
		event BusinessObjectEvent<FeedbackBaseBusinessObject> iBusinessObjectEvent<FeedbackBaseBusinessObject>.OnDelete {
			add { }
			remove { }
		}

		event BusinessObjectEvent<FeedbackBaseBusinessObject> iBusinessObjectEvent<FeedbackBaseBusinessObject>.OnCreate {
			add { }
			remove { }
		}

		event BusinessObjectEvent<FeedbackBaseBusinessObject> iBusinessObjectEvent<FeedbackBaseBusinessObject>.OnSave {
			add { }
			remove { }
		}

		#endregion
	}
}
