/*
 * Declares participant cloning in two steps: CloneOwner returns nothing, while Clone copies
 * participants into the new review and returns a List of strings.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewParticipantHandler
    {
        void CloneOwner(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto);
        
        List<string> Clone(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto);
    }
}
