/*
 * Declares the step that copies document zones from an old document ID to a new document ID within
 * a cloned review.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewDocumentZoneHandler
    {
        void Clone(LoginContext loginContext, int newReviewId, int oldDocumentId, int newDocumentId, CloneReviewParamsDTO cloneReviewParamsDto);
    }
}
