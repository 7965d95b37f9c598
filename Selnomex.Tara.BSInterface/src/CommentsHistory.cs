/*
 * Declares history lookups for comments: by a document and paragraph, by one comment, or for a
 * whole document. It also defines the string codes that name history entry kinds.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
	#region CommentsHistory

	#region CommentsHistory Service

	public class CommentsHistory
    {
        public interface Methods
        {
            CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext,
                                                    Int32 documentId,
                                                    String paragraphId);

            /// <summary>
            /// The overloads differ in argument count, so a call with a context and one id always
            /// resolves to this comment-id form.
            /// </summary>
            CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext, Int32 commentId);
            CommentHistoryDTO[] ListCommentHistoryForDocument(LoginContext loginContext, Int32 documentId);
        }

        public const String STATUS_COMMENT_HISTORY_CREATE = "CREATE";

        public const String STATUS_COMMENT_HISTORY_EDIT = "EDIT";

        public const String STATUS_COMMENT_HISTORY_SETSTATUS = "SETSTATUS";

        public const String STATUS_COMMENT_HISTORY_REPLY = "REPLY";

        public const String STATUS_COMMENT_HISTORY_DELETEREPLY = "DELETEREPLY";
    }
    #endregion    

	#endregion
}
