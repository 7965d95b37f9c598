/*
 * Copies review-scoped configuration from the source review to the new review. The entries listed
 * for ObjectType.REVIEW and the source id are each re-pointed at the new id and saved through the
 * same config manager. It runs after the new review row and its owner exist. Only
 * TaraUserException is translated; other exceptions pass through unchanged.
 */
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    /// <summary>
    /// Copies every review-level configuration of the source review onto the new review.
    /// </summary>
    public class CloneReviewConfigurationHandler : ICloneReviewConfigurationHandler
    {
        private readonly IConfigManager _configManager;
        
        public CloneReviewConfigurationHandler(IConfigManager configManager)
        {
            _configManager = configManager;
        }

        public void Clone(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            try
            {
                ConfigDTO[] configs = _configManager.GetListOfConfiguration(loginContext, ObjectType.REVIEW, cloneReviewParamsDto.ReviewId);
                foreach (var config in configs)
                {
                    // Object id 0 makes each save create a new entry, leaving the source review's
                    // configuration untouched.
                    config.ObjectId = 0;
                    config.RefObjectId = newReviewId;
                    config.RequestedRefObjectId = 0;
                    config.RequestedRefObjectType = null;
                    // Saves one entry per call, so a failure midway leaves the earlier copies
                    // already stored.
                    _configManager.SetSingleConfiguration(loginContext, config);
                }
            }
            catch (TaraUserException)
            {
                // CloneReviewNotComplete is the code CloneReviewHandler catches to delete the new
                // review and rethrow.
                throw new TaraUserException(TaraUserExceptionCode.CloneReviewNotComplete, "Clone review process is not complete", $"Review ID = {newReviewId}");
            }
        }
    }
}
