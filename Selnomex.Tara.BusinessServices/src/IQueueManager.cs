/*
 * Declares email queueing and queue deletion. Every member runs inside a caller-supplied
 * RdbTransaction.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices
{
	/// <summary>
	/// Unlike the other managers here, this does not extend IBusinessManager.
	/// </summary>
	public interface IQueueManager
	{
        void QueueSendReviewEmail(RdbTransaction trans, int reviewId, int documentId, string paragraphId, int commentId, int senderSubjectId, int participantId, int recipientSubjectId, string emailType, int reminderDays, string subjectLine, string textParam);
        void QueueSendEditTypeEmail(RdbTransaction trans, int senderSubjectId, int recipientSubjectId, int reviewId, int editId, string emailTypeEdit);
        void DeleteEditQueue(RdbTransaction trans, int editVersionId, int editId);		
	}
}
