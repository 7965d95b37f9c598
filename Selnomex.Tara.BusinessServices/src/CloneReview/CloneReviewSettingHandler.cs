/*
 * Copies every review-level setting of the source review onto the new review, saving one setting
 * at a time. Any TaraUserException is turned into CloneReviewNotComplete so the orchestrator
 * deletes the new review.
 */
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public class CloneReviewSettingHandler : ICloneReviewSettingHandler
    {
        private readonly ISettingsManager _settingsManager;
        
        public CloneReviewSettingHandler(ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
        }
        
        public void Clone(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            try
            {
                var settingDto = GetDefaultSettingDto(cloneReviewParamsDto.ReviewId);
                var settings = _settingsManager.ListSettings(loginContext, settingDto, 0, -1);
                // The ReviewHasReviewMetricsSnapshot entry is left out; the orchestrator saves a
                // metrics snapshot for the new review before this step.
                foreach (var setting in settings.Where(s => s.EntryName != "ReviewHasReviewMetricsSnapshot"))
                {
                    // The listed setting objects are changed in place: the id is cleared and the
                    // reference moves to the new review before saving.
                    setting.ObjectId = 0;
                    setting.RefObjectId = newReviewId;

                    _settingsManager.SaveSettings(loginContext, new []{setting}, false);
                }
            }
            catch (TaraUserException)
            {
                throw new TaraUserException(TaraUserExceptionCode.CloneReviewNotComplete, "Clone review process is not complete", $"Review ID = {newReviewId}");
            }
        }

        /// <summary>
        /// Query template that selects settings whose reference is the given review.
        /// </summary>
        private static SettingsDTO GetDefaultSettingDto(int oldReviewId) => new SettingsDTO
        {
            ObjectId = 0,
            RefObjectType = "Review",
            RefObjectId = oldReviewId
        };
    }
}
