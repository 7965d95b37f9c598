/*
 * Exposes comment likes through BSManager: every method first validates the caller's login
 * context, then passes its arguments unchanged to the comment manager and returns that manager's
 * result, so validation failures stop the call before any like is read or saved.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using log4net;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices 
{
    public partial class BSManager
    {
        #region CommentLike

        public int SaveCommentLike(LoginContext loginContext, CommentLikeDTO commentLikeDto)
        {
            ValidateLoginContext(loginContext, true);
            return _commentMgr.SaveCommentLike(loginContext, commentLikeDto);
        }

        public CommentLikeDTO GetCommentLike(LoginContext loginContext, int commentLikeId)
        {
            ValidateLoginContext(loginContext, true);
            return _commentMgr.GetCommentLike(loginContext, commentLikeId);
        }

        /// <summary>
        /// Looks up one like by the pair of comment and subject, rather than by the like's own id.
        /// </summary>
        public CommentLikeDTO GetCommentLikeBySubject(LoginContext loginContext, int commentId, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            return _commentMgr.GetCommentLikeBySubject(loginContext, commentId, subjectId);
        }
        
        /// <summary>
        /// Lists the likes of one comment, returned as an array.
        /// </summary>
        public CommentLikeDTO[] ListCommentLikes(LoginContext loginContext, int commentId)
        {
            ValidateLoginContext(loginContext, true);
            return _commentMgr.ListCommentLikes(loginContext, commentId);
        }

        #endregion
    }
}
