/*
 * Decides whether a review title may be used by listing reviews with that title through the review
 * manager and checking the first match against the configured review id. The query DTO lives as
 * long as the validator, and each call overwrites its Title, so calls on one instance share that
 * object.
 */
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices
{
    public class ReviewValidatorSettings
    {
        /// <summary>
        /// Id compared with the first listed review, so a title already held by this review passes.
        /// </summary>
        public int ReviewId;
    }

    public class ReviewValidator
    {
        private readonly BSInterface.LoginContext _loginContext;
        private readonly ReviewManager _reviewManager;
        private readonly ReviewValidatorSettings _reviewValidatorSettings;
        private readonly ListReviewDTO _listReviewDto;

        /// <summary>
        /// The default query includes deleted reviews, so titles of deleted reviews still count as
        /// taken.
        /// </summary>
        public ReviewValidator(BSInterface.LoginContext loginContext,
            ReviewManager reviewManager,
            ReviewValidatorSettings reviewValidatorSettings):this(loginContext,
                                                                 reviewManager,
                                                                 reviewValidatorSettings,
                                                                 new ListReviewDTO()
                                                                     {
                                                                         ParentReviewId = -1,
                                                                         IncludeDeletedReviews = true
                                                                     })
        {
        }

        public ReviewValidator(BSInterface.LoginContext loginContext,
            ReviewManager reviewManager,
            ReviewValidatorSettings reviewValidatorSettings,
            ListReviewDTO listReviewDto)
        {
            _loginContext = loginContext;
            _reviewManager = reviewManager;
            _reviewValidatorSettings = reviewValidatorSettings;
            _listReviewDto = listReviewDto;
        }

        public bool ValidateTitle(string title)
        {
            _listReviewDto.Title = title;
            var reviewList = _reviewManager.ListReviews(_loginContext, _listReviewDto);
            if (!reviewList.Any())
                return true;

            // Only the first result is checked: with ReviewId 5, a list whose first entry has
            // ObjectId 5 passes and one starting with 7 fails.
            return reviewList[0].ObjectId == _reviewValidatorSettings.ReviewId;
        }
    }
}
