/*
 * Declares the step that copies comments from an old document to its matching document in a cloned
 * review.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewCommentHandler
    {
        void Clone(LoginContext loginContext, int newReviewId, int oldDocumentId, int newDocumentId, CloneReviewParamsDTO cloneReviewParamsDto);
    }
}
