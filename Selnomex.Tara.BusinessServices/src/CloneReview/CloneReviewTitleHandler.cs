/*
 * Builds a unique title for a cloned review by having the review manager transform the source
 * title with a prefix and a counter, retrying until no review has that title.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public class CloneReviewTitleHandler : ICloneReviewTitleHandler
    {
        private readonly IReviewManager _reviewManager;
        private const string ReviewTitlePrefix = "Clone of ";

        public CloneReviewTitleHandler(IReviewManager reviewManager)
        {
            _reviewManager = reviewManager;
        }

        public string CloneTitle(LoginContext loginContext, int reviewId)
        {
            int numAttempts = 0;
            var newTitle = string.Empty;
            var review = _reviewManager.GetReview(loginContext, reviewId);
            // Templates keep their title without the "Clone of " prefix.
            var titlePrefix = review.IsTemplate ? "" : ReviewTitlePrefix;
            do
            {

                // The first try has no counter; later tries append " 1", " 2" and so on.
                var numAttemptParam = (numAttempts == 0) ? "" : $" {numAttempts}";

                newTitle = _reviewManager.TransformTitle(review.Title, titlePrefix, numAttemptParam);
                numAttempts++;

            } while (!_reviewManager.IsReviewTitleUnique(loginContext, 0, newTitle));

            return newTitle;
        }
    }
}
