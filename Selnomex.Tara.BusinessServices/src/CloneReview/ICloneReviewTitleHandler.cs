/*
 * Declares how the title for a clone of the given review is produced.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewTitleHandler
    {
        string CloneTitle(LoginContext loginContext, int reviewId);
    }
}
