/*
 * Declares the step that copies configuration into the review identified by newReviewId, driven by
 * the clone parameters.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewConfigurationHandler
    {
        void Clone(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto);
    }
}
