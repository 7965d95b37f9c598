/*
 * Clones a review in a fixed sequence: permission, license and workgroup checks, then the new
 * review row, then sub-handlers for owner, configuration, settings, documents and participants.
 * Each handler takes the new review id, so CloneReviewData must run before any of them. The result
 * carries that id and the names of participants that could not be copied. When a step throws a
 * TaraUserException with code CloneReviewNotComplete, the partly built review is deleted and the
 * exception passed on.
 */
using System;
using System.Collections.Generic;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public class CloneReviewHandler : ICloneReviewHandler
    {
        private readonly IWorkgroupManager _workgroupManager;
        private readonly RdbManager _rdbManager;
        private readonly IReviewManager _reviewManager;
        private readonly IConfigManager _configManager;
        private readonly ILicenseFileManager _licenseFileManager;
        private readonly ICloneReviewTitleHandler _cloneReviewTitle;
        private readonly ICloneReviewConfigurationHandler _cloneReviewConfiguration;
        private readonly ICloneReviewSettingHandler _cloneReviewSetting;
        private readonly ICloneReviewParticipantHandler _cloneReviewParticipant;
        private readonly ICloneReviewDocumentHandler _cloneDocument;
        private readonly IReviewMetricsManager _reviewMetricsMetricsManager;
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Builds the default sub-handlers from the shared managers and chains to the injecting
        /// constructor. Of its arguments, commentManager, renderManager, zoneManager,
        /// fileFormatManager, fileStore, runtime, ioHelper and fileUtils are used only to build the
        /// document handler, and settingsManager only to build the setting handler.
        /// </summary>
        public CloneReviewHandler(RdbManager rdbManager, ICommentManager commentManager, IReviewManager reviewManager,
            Rendering.IRenderManager renderManager, IConfigManager configManager, ISettingsManager settingsManager,
            Zones.IZoneManager zoneManager, ILicenseFileManager licenseFileManager,
            FileFormats.IFileFormatManager fileFormatManager, IWorkgroupManager workgroupManager, FileStorage.IFileStore fileStore,
            IBusinessServiceRuntime runtime, IIoHelper ioHelper, IFileUtils fileUtils, IReviewMetricsManager reviewMetricsMetricsManager)
            : this(rdbManager, reviewManager, configManager, licenseFileManager, workgroupManager,
                    new CloneReviewTitleHandler(reviewManager),
                    new CloneReviewConfigurationHandler(configManager),
                    new CloneReviewSettingHandler(settingsManager),
                    new CloneReviewParticipantHandler(reviewManager, rdbManager, configManager),
                    new CloneReviewDocumentHandler(commentManager, fileStore, reviewManager,
                        renderManager, zoneManager, fileFormatManager, rdbManager, runtime, ioHelper, fileUtils),
                        reviewMetricsMetricsManager
                  )
        { }

        public CloneReviewHandler(RdbManager rdbManager, IReviewManager reviewManager,
            IConfigManager configManager, ILicenseFileManager licenseFileManager,
            IWorkgroupManager workgroupManager, ICloneReviewTitleHandler cloneReviewTitle,
            ICloneReviewConfigurationHandler cloneReviewConfiguration,
            ICloneReviewSettingHandler cloneReviewSetting,
            ICloneReviewParticipantHandler cloneReviewParticipant,
            ICloneReviewDocumentHandler cloneDocument,
            IReviewMetricsManager reviewMetricsMetricsManager)
        {
            _rdbManager = rdbManager;
            _reviewManager = reviewManager;
            _configManager = configManager;
            _licenseFileManager = licenseFileManager;
            _workgroupManager = workgroupManager;
            _cloneReviewTitle = cloneReviewTitle;
            _cloneReviewConfiguration = cloneReviewConfiguration;
            _cloneReviewSetting = cloneReviewSetting;
            _cloneReviewParticipant = cloneReviewParticipant;
            _cloneDocument = cloneDocument;
            _reviewMetricsMetricsManager = reviewMetricsMetricsManager;
        }

        /// <summary>
        /// Returns a successful CloneResult with the new review id and the uncloned participant
        /// names, which are null when every selected participant was copied. No result with a false
        /// flag is built here, so failures reach the caller as exceptions.
        /// </summary>
        public CloneResult<int, IReadOnlyList<string>> Clone(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            Log.InfoFormat("Clone Review Begin [ReviewId: {0}][CloneReviewType: {1}][IncludeComment: {2}][IncludeParticipant: {3}][IsResetReviewStatus: {4}][ReviewTitle: {5}]",
                cloneReviewParamsDto.ReviewId,
                cloneReviewParamsDto.CloneReviewType,
                cloneReviewParamsDto.IncludeComment,
                cloneReviewParamsDto.IncludeParticipant,
                cloneReviewParamsDto.IsResetReviewStatus,
                cloneReviewParamsDto.ReviewTitle
            );

            // Starts at 0 so the delete in the catch block always has a value. The setting and
            // participant handlers, which raise CloneReviewNotComplete, run after CloneReviewData
            // has set this id.
            var newReviewId = 0;

            try
            {
                Log.DebugFormat("Clone Review - Validate [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                // The checks run before anything is written, so a refusal leaves no partial review
                // behind.
                Validate(loginContext, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - CheckCanOwnerConsumeLicense [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                CheckCanOwnerConsumeLicense(loginContext, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - CheckCanCreateReviewInCurrentWorkgroup [WorkgroupId: {0}]", loginContext.WorkgroupId);
                CheckCanCreateReviewInCurrentWorkgroup(loginContext);

                Log.DebugFormat("Clone Review - Data [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                // Writes the new review row and commits it in its own transaction; every later
                // step uses the returned id.
                newReviewId = CloneReviewData(loginContext, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - SaveReviewMetricsSnapshot for new review [ReviewId: {0}]", newReviewId);
                // The settings clone later skips the ReviewHasReviewMetricsSnapshot entry, so the
                // source review's entry is not copied onto the review snapshotted here.
                _reviewMetricsMetricsManager.SaveReviewMetricsSnapshot(loginContext, loginContext.WorkgroupId, newReviewId);

                Log.DebugFormat("Clone Review - CloneOwner [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                // Adds the caller as an owner participant before the other handlers run; the full
                // participant copy comes last.
                _cloneReviewParticipant.CloneOwner(loginContext, newReviewId, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - Configuration [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                _cloneReviewConfiguration.Clone(loginContext, newReviewId, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - Setting [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                _cloneReviewSetting.Clone(loginContext, newReviewId, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - Document [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                _cloneDocument.Clone(loginContext, newReviewId, cloneReviewParamsDto);

                Log.DebugFormat("Clone Review - Participant [ReviewId: {0}]", cloneReviewParamsDto.ReviewId);
                // Participants refused with MaxUserLimitReached do not stop the clone; their names
                // come back here, or null when there were none.
                List<string> unclonedParticipants = _cloneReviewParticipant.Clone(loginContext, newReviewId, cloneReviewParamsDto);

                return new CloneResult<int, IReadOnlyList<string>>(true, newReviewId, unclonedParticipants, "");
            }
            catch (TaraUserException ex) when (ex.ExceptionCode == TaraUserExceptionCode.CloneReviewNotComplete)
            {
                // Only the CloneReviewNotComplete code leads here. The new review is deleted
                // before the same exception is rethrown, while other exceptions propagate without
                // this delete.
                _reviewManager.DeleteReview(loginContext, newReviewId);
                throw;
            }
            finally
            {
                // This runs on success and on failure alike, so every begin entry gets a matching
                // end entry.
                Log.InfoFormat("Clone Review End [Reviewid: {0}][CloneReviewType: {1}][IncludeComment: {2}][IncludeParticipant: {3}][IsResetReviewStatus: {4}][ReviewTitle: {5}]",
                    cloneReviewParamsDto.ReviewId,
                    cloneReviewParamsDto.CloneReviewType,
                    cloneReviewParamsDto.IncludeComment,
                    cloneReviewParamsDto.IncludeParticipant,
                    cloneReviewParamsDto.IsResetReviewStatus,
                    cloneReviewParamsDto.ReviewTitle
                );
            }
        }

        /// <summary>
        /// Throws CloneReviewNotAuthorized when the review manager does not allow the caller to
        /// clone the source review.
        /// </summary>
        private void Validate(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            if (!_reviewManager.AllowDoCloneReview(loginContext, cloneReviewParamsDto.ReviewId))
            {
                throw new TaraUserException(TaraUserExceptionCode.CloneReviewNotAuthorized, "No permission to clone review", $"Review ID = {cloneReviewParamsDto.ReviewId}");
            }
        }

        private void CheckCanCreateReviewInCurrentWorkgroup(LoginContext loginContext)
        {
            // The CreateReviewOnlyInTaskgroups flag is read on the root workgroup, not the current
            // one. When the flag is off, no workgroup lookup happens.
            if (_configManager.IsPermittedByConfiguration(null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "CreateReviewOnlyInTaskgroups"))
            {
                WorkgroupDTO currentWorkgroup = _workgroupManager.GetWorkgroup(loginContext, loginContext.WorkgroupId);
                // A workgroup that cannot be found fails the same way as one that is not a
                // taskgroup.
                if (currentWorkgroup == null || !currentWorkgroup.IsTaskgroup)
                {
                    throw new TaraUserException(TaraUserExceptionCode.TaskgroupRestrictionForCreateReview, App_GlobalResources.BSResource.ErrorMessage_OnlyAllowToCreateReviewInTaskGroup,
                        $"Config:{"CreateReviewOnlyInTaskgroups"};WorkgroupId:{loginContext.WorkgroupId}");
                }
            }
        }

        private void CheckCanOwnerConsumeLicense(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            //If the license type is not active, bypass the license checking.
            if (loginContext.LicenseFileDTO.SelleTraLicenseType == "Active")
            {
                // The owner's role comes from the OwnerDefaultRole configuration of the current
                // workgroup. The license check uses that role together with the requested review
                // type.
                string ownerDefaultRole = _configManager.GetConfiguration(null, loginContext, ObjectType.WORKGROUP, loginContext.WorkgroupId, "OwnerDefaultRole").StringParam1;
                _licenseFileManager.CheckCanUserConsumeLicense(null, loginContext.LicenseFileDTO.ObjectId, loginContext.SubjectId, ownerDefaultRole, cloneReviewParamsDto.ReviewType);
            }
        }

        /// <summary>
        /// Turns a loaded copy of the source review into the new review: it gets a new id, a
        /// generated title, the caller as owner, the requested type and reset dates. The method
        /// then saves the review and commits.
        /// </summary>
        private int CloneReviewData(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            RdbTransaction rdbTransaction = _rdbManager.GetTransaction(loginContext);

            var review = _reviewManager.GetReview(rdbTransaction, cloneReviewParamsDto.ReviewId);
            // From here the object carries a new id, and that id is what the method returns after
            // saving.
            review.AllocateNewObjectId();
            // The title comes from CloneReviewTitleHandler, which starts from the source review's
            // title and adds a counter until the title is unique.
            review.Title = _cloneReviewTitle.CloneTitle(loginContext, cloneReviewParamsDto.ReviewId);
            review.OwnerId = loginContext.SubjectId;

            // With IsResetReviewStatus the status becomes "N"; otherwise the source review's
            // status is kept.
            review.Status = cloneReviewParamsDto.IsResetReviewStatus ? "N" : review.Status;
            review.ReviewType = cloneReviewParamsDto.ReviewType;

            var defaultReviewDurationConfig = _configManager.GetConfiguration(rdbTransaction, loginContext, ObjectType.REVIEWTYPE, review.ReviewTypeId, "DefaultReviewDuration");
            // A missing DefaultReviewDuration configuration falls back to 1 day.
            var defaultReviewDuration = defaultReviewDurationConfig?.IntParam1 ?? 1;
            review.StartDate = DateTime.MinValue;
            // With a duration of 5 read on day D, the end is day D+5 at 23:45. The start, close,
            // complete and update dates are cleared to DateTime.MinValue.
            review.EndDate = DateTime.Today.AddDays(defaultReviewDuration).AddHours(23).AddMinutes(45);
            review.CloseDate = DateTime.MinValue;
            review.CompleteDate = DateTime.MinValue;
            review.UpdateDate = DateTime.MinValue;
            review.UpdateInDb(rdbTransaction);

            // The commit happens before any sub-handler runs, so the new review stays stored
            // whatever the later steps do, unless the catch block in Clone deletes it.
            _rdbManager.CommitTransaction(rdbTransaction);

            return review.ObjectId;
        }
    }
}
