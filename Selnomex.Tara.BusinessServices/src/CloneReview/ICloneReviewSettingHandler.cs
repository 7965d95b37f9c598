/*
 * Declares the step that copies review settings into the review identified by newReviewId.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewSettingHandler
    {
        void Clone(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto);
    }
}
