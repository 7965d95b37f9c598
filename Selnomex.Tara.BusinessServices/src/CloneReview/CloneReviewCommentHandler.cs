/*
 * Copies the comments on one document of the source review onto the matching document of a newly
 * cloned review, by building a comment query for the old document and handing it to the comment
 * manager.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public class CloneReviewCommentHandler : ICloneReviewCommentHandler
    {
        private readonly ICommentManager _commentManager;
        
        public CloneReviewCommentHandler(ICommentManager commentManager)
        {
            _commentManager = commentManager;
        }

        public void Clone(LoginContext loginContext, int newReviewId, int oldDocumentId, int newDocumentId, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            var getListCommentParamsDto = new ListCommentParamsDTO
            {
                ReviewId = cloneReviewParamsDto.ReviewId,
                DisableSortingForGeneralComments = true,
                IncludeCommentLikeList = true,
                IncludeCommentLikeCount = true,
            };

            getListCommentParamsDto.DocumentId = oldDocumentId;

            // The query's ReviewId is the source review and its DocumentId is the old document,
            // while newReviewId and newDocumentId say where the copies go.
            _commentManager.CopyReviewComments(loginContext, 
                getListCommentParamsDto, 
                newReviewId, 
                false, 
                newDocumentId, 
                WordExtractFilter.NoFilter);
        }
    }
}
