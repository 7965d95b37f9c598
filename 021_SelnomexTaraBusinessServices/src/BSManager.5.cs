using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.Enums;
using log4net;
using Selnomex.Tara.Query;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.QueryParameterDTOs;
using Selnomex.Tara.Data;
using Selnomex.Tara.BusinessServices.Comments;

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

        public CommentLikeDTO GetCommentLikeBySubject(LoginContext loginContext, int commentId, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            return _commentMgr.GetCommentLikeBySubject(loginContext, commentId, subjectId);
        }
        
        public CommentLikeDTO[] ListCommentLikes(LoginContext loginContext, int commentId)
        {
            ValidateLoginContext(loginContext, true);
            return _commentMgr.ListCommentLikes(loginContext, commentId);
        }

        #endregion
    }
}
