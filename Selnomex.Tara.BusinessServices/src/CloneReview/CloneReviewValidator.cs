/*
 * Answers two yes/no questions about a review id for the current user: may it be cloned as a
 * review, and may it be cloned as a template. Each public method loads the review once and runs a
 * chain of checks that returns false at the first failure, so later checks, several of which call
 * other managers, run only when the earlier ones pass. The two chains share the deleted,
 * main-review, workgroup-author and document-server checks. They differ in which review-flow flag
 * they read, the DisableReviewEdit check and the template rule.
 */
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    /// <summary>
    /// Decides whether a review or template may be cloned by the current user.
    /// </summary>
    public class CloneReviewValidator : ICloneReviewValidator
    {
        private readonly IReviewManager _reviewManager;
        private readonly IAuthorizationManager _authorizationManager;
        private readonly ReviewFlows.Methods _reviewFlowManager;
        /// <summary>
        /// Used only for the DisableReviewEdit configuration lookup.
        /// </summary>
        private readonly BSManager _bsMgr;

        public CloneReviewValidator(IReviewManager reviewManager,
            IAuthorizationManager authorizationManager,
            ReviewFlows.Methods reviewFlowManager,
            BSManager bsManager)
        {
            _reviewManager = reviewManager;
            _authorizationManager = authorizationManager;
            _reviewFlowManager = reviewFlowManager;
            _bsMgr = bsManager;
            
        }

        /// <summary>
        /// All checks must pass: not deleted, a main review, the flow allows cloning, editing not
        /// disabled, the right access, workgroup author, and no obsolete document server version.
        /// </summary>
        public bool AllowDoCloneReview(LoginContext loginContext, int reviewId)
        {
            // The id must resolve to a review, because the result is dereferenced without a null
            // check.
            ReviewDTO review = _reviewManager.GetReview(loginContext, reviewId);

            if (review.Deleted == 1)
                return false;
            if (!IsMainReview(review))
                return false;
            if (!IsReviewFlowAllowDoCloneReview(review))
                return false;
            // A review whose configuration permits DisableReviewEdit is refused even if every
            // other check would pass.
            if (_bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId, "DisableReviewEdit"))
                return false;
            // Templates need the right to view template data; other reviews need the DOREVIEW
            // right.
            if (review.ReviewType == "Template")
            {
                // For templates the DOREVIEW participant right is not checked in this method.
                if (!_reviewManager.CanViewTemplateData(loginContext, reviewId))
                    return false;
            }
            else
            {
                if (!_reviewManager.HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, "DOREVIEW"))
                    return false;
            }
            if (!IsAuthorForWorkgroup(loginContext, review.WorkgroupId))
                return false;
            if (_reviewManager.IsReviewWithObsoleteDocumentServerVersion(loginContext, reviewId))
                return false;
            return true;
        }

        /// <summary>
        /// Runs the same chain as AllowDoCloneReview but reads the flow's AllowDoCloneTemplate flag
        /// and skips the DisableReviewEdit check. It requires the DOREVIEW right whatever the
        /// review type.
        /// </summary>
        public bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId)
        {
            ReviewDTO review = _reviewManager.GetReview(loginContext, reviewId);

            if (review.Deleted == 1)
                return false;
            if (!IsMainReview(review))
                return false;
            if (!IsReviewFlowAllowDoCloneTemplate(review))
                return false;
            if (!_reviewManager.HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, "DOREVIEW"))
                return false;
            if (!IsAuthorForWorkgroup(loginContext, review.WorkgroupId))
                return false;
            if (_reviewManager.IsReviewWithObsoleteDocumentServerVersion(loginContext, reviewId))
                return false;
            return true;
        }

        private bool IsReviewFlowAllowDoCloneReview(ReviewDTO review)
        {
            // Looked up by the review's ReviewFlow value on each call; nothing is cached between
            // the two flag readers.
            var reviewFlow = _reviewFlowManager.GetReviewFlow(review.ReviewFlow);
            return reviewFlow.AllowDoCloneReview;
        }

        private bool IsReviewFlowAllowDoCloneTemplate(ReviewDTO review)
        {
            var reviewFlow = _reviewFlowManager.GetReviewFlow(review.ReviewFlow);
            return reviewFlow.AllowDoCloneTemplate;
        }

        /// <summary>
        /// A main review has no parent (-1) and no sub-review parent (0); sub-reviews cannot be
        /// cloned.
        /// </summary>
        private bool IsMainReview(ReviewDTO review)
        {
            return review.ParentReviewId == Review.NO_PARENT &&
                   review.SubReviewParentId == Reviews.NOT_SUB_REVIEW;
        }

        private bool IsAuthorForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            // Checks the review's own workgroup, not the login context's current workgroup.
            return _authorizationManager.IsAuthorForWorkgroup(loginContext, workgroupId);
        }
    }
}
