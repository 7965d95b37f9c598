/*
 * Declares saving and reading likes on comments: one like at a time, all likes for a comment, or
 * the like of one subject on one comment. It also defines three one-letter reaction codes.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    #region Comments Like Services
    
    public class CommentsLike
    {
        public interface Methods
        {
            Int32 SaveCommentLike(LoginContext loginContext, CommentLikeDTO commentLikeDto);

            CommentLikeDTO GetCommentLike(LoginContext loginContext, Int32 commentLikeId);
            
            CommentLikeDTO[] ListCommentLikes(LoginContext loginContext, Int32 commentId);

            CommentLikeDTO GetCommentLikeBySubject(LoginContext loginContext, Int32 commentId, Int32 subjectId);
        }

        /// <summary>
        /// L, D and N are distinct one-letter strings, matched as exact text.
        /// </summary>
        public const String COMMENTLIKE_LIKE = "L";

        public const String COMMENTLIKE_DISLIKE = "D";

        public const String COMMENTLIKE_NEUTRAL = "N";        
    }
    #endregion        
}
