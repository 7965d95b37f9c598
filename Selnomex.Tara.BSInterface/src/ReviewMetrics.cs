using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// Manages configurable review metrics questions.
    /// </summary>
    public class ReviewMetrics
    {
        /// <summary>
        /// All members take a LoginContext; entries are scoped either to a workgroup or to a
        /// review.
        /// </summary>
        public interface Methods
        {
            /// <summary>
            /// Returns a list of review metrics question entries for a workgroup.
            /// </summary>
            IReadOnlyList<ReviewMetricsDTO> ListReviewMetrics(LoginContext loginContext, int workgroupId);

            /// <summary>
            /// Returns a review metrics question entry.
            /// </summary>
            ReviewMetricsDTO GetReviewMetrics(LoginContext loginContext, int objectId);

            /// <summary>
            /// Saves adds or updates a review metrics question entry.
            /// </summary>
            int SaveReviewMetrics(LoginContext loginContext, ReviewMetricsDTO reviewMetricsDto);

            /// <summary>
            /// Deletes a review metrics question entry.
            /// </summary>
            void DeleteReviewMetrics(LoginContext loginContext, int objectId);

            /// <summary>
            /// Saves a snapshot of the workgroup's metric questions for a review.
            /// </summary>
            void SaveReviewMetricsSnapshot(LoginContext loginContext, int workgroupId, int reviewId);

            /// <summary>
            /// Returns a list of review metrics values for a review.
            /// </summary>
            IReadOnlyList<ReviewMetricsValueDTO> ListReviewMetricsValues(LoginContext loginContext, int reviewId);

            /// <summary>
            /// Saves metrics values for review metrics questions.
            /// </summary>
            void SaveReviewMetricsValues(LoginContext loginContext,
                IReadOnlyList<ReviewMetricsValueDTO> reviewMetricsValues);

            /// <summary>
            /// Checks the metrics values of the given review, not the workgroup's questions.
            /// </summary>
            bool HasEmptyMandatoryReviewMetrics(LoginContext loginContext, int reviewId);
        }
    }
}
