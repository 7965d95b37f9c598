/*
 * Declares two checks on a review for a login: one for cloning it as a review, one as a template.
 */
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewValidator
    {
        bool AllowDoCloneReview(LoginContext loginContext, int reviewId);
        
        bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId);
    }
}
