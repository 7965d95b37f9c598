using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Review activity codes passed as activityType to UpdateReviewActivity; the values are the
    /// SystemSettings.REVIEW_ACTIVITY_* codes the business services store.
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// The participant entered the review's documents.
        /// </summary>
        nonQuestionnaireActivity = SystemSettings.REVIEW_ACTIVITY_ENTERED
    }
}
