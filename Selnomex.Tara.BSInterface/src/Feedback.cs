/*
 * Declares the paragraph feedback contract: reading a paragraph's feedback type and options,
 * listing results and paragraphs, checking permission and sequence numbers, and switching items in
 * bulk between open and rejected states.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
	public class Feedback
	{
		#region constructor
		public Feedback()
		{
		}
		#endregion

		public interface Methods
		{
			/// <summary>
			/// Type, options and the paragraph listing are keyed by document and paragraph only;
			/// results, permission, sequence number and the two bulk calls also need the review id.
			/// </summary>
			FeedbackTypeDTO GetFeedbackType(LoginContext loginContext, int documentId, string paragraphId);
			List<FeedbackOptionDTO> GetFeedbackOptionList(LoginContext loginContext, int documentId, string paragraphId);
			List<CommentDTO> GetFeedbackResultList(LoginContext loginContext, int reviewId, int documentId, string paragraphId);
			List<FeedbackParagraphDTO> GetFeedbackParagraphListing(LoginContext loginContext, int documentId);
			bool CanFeedback(LoginContext loginContext, int reviewId, int documentId, string paragraphId);
			int GetLatestSequenceNumber(LoginContext loginContext, int reviewId, int documentId, string paragraphId);
			void RejectAllOpenItem(LoginContext loginContext, int reviewId, int documentId, string paragraphId);
			void OpenAllRejectItem(LoginContext loginContext, int reviewId, int documentId, string paragraphId);
		}
	}
}
