/*
 * Toggles a review zone (an edit) between read-only and allow-comments, and provides the
 * permission and consistency checks that zone operations run before changing anything. Each public
 * action checks the anti-CSRF token, loads the edit by id and looks up the caller's participant
 * record and review-role permission set. It then runs a validator that signals refusal by throwing
 * TaraUserException, persists the change and rebuilds a ZonesResultModel describing the document's
 * zones. Every failure is turned into a JSON ZonesResultModel with success false rather than
 * propagating. The validators share one order: computed zone status first, then who the caller is,
 * then the permission set and review status, then whether zone actions are allowed and the caller
 * is not on a supported tablet.
 */
using System;
using System.Linq;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public partial class ReviewsApiController
    {
        /// <summary>
        /// Changes the state of the zone to read only.
        /// </summary>
        /// <param name="editId">The edit id.</param>
        /// <returns></returns>
        public System.Web.Http.Results.JsonResult<Models.ReviewOnDemandDataModels.ZonesResultModel> SaveZoneAsReadOnly(int editId)
        {
            try
            {
                // Runs before the edit is loaded or anything is saved, so a request that fails
                // this check reads and changes nothing.
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(null);
                var zone = BSManager.Edits.GetEdit(loginContext, editId);
                // A missing edit is reported as outdated data; the exception is caught below and
                // returned as a failed result, not an HTTP error.
                if (zone == null)
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.DataIsOutdatedError);
                }

                // The caller's own SubjectId is used, and the null-conditional accesses let a
                // missing participant flow on as a null role and null review, which the validator
                // rejects.
                var participantDto = BSManager.Participants.GetParticipant(loginContext, zone.ReviewId, loginContext.SubjectId, true);
                var participantPermissionSet = AppManager.PermissionSets.GetReviewRole(participantDto?.Role);
                ValidateMakeReadOnlyPermission(loginContext, participantDto?.ReviewDTO, zone, participantPermissionSet);

                // Reached only when the validator returned without throwing, so the state change
                // is never saved for a refused request.
                BSManager.Edits.SaveZoneAsReadOnly(loginContext, editId);

                // Built from the edit loaded before the save, but the zone list inside it is
                // queried after the save, so it reflects the new state.
                var result = this.GetZonesResultModel(loginContext, zone);
                return Json(result);
            }
            catch (Common.TaraUserException e)
            {
                // Success false with no zones, carrying the user-facing message of the exception;
                // HandleTaraUserException then receives both before the result is serialized.
                var result = new Models.ReviewOnDemandDataModels.ZonesResultModel(false, 
                    null, GetUserErrorMessage(e));

                this.HandleTaraUserException(result, e);
                return Json(result);
            }
            catch (System.Web.HttpRequestValidationException)
            {
                // ASP.NET raises this for request content it considers dangerous; the client gets
                // a fixed resource message instead of the exception text.
                return Json(new Models.ReviewOnDemandDataModels.ZonesResultModel(false, null,
                    Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception e)
            {
                // Must stay the last catch: it absorbs every other exception, and the ErrorId from
                // HandleException is formatted into the message so the failure can be matched to
                // its logged record.
                var errorInfo = HandleException(e);
                return Json(new Models.ReviewOnDemandDataModels.ZonesResultModel(false, null,
                    string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        /// <summary>
        /// Changes the state of the zone to allow commenting.
        /// </summary>
        /// <param name="editId">The edit id.</param>
        /// <returns></returns>
        public System.Web.Http.Results.JsonResult<Models.ReviewOnDemandDataModels.ZonesResultModel> SaveZoneAsAllowComments(int editId)
        {
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(null);
                var zone = BSManager.Edits.GetEdit(loginContext, editId);
                if (zone == null)
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.DataIsOutdatedError);
                }

                var participantDto = BSManager.Participants.GetParticipant(loginContext, zone.ReviewId, loginContext.SubjectId, true);
                var participantPermissionSet = AppManager.PermissionSets.GetReviewRole(participantDto?.Role);
                // Unlike the read-only path, this validator requires the zone to be read-only
                // already, so the two actions only succeed in alternation.
                ValidateAllowCommentsPermission(loginContext, participantDto?.ReviewDTO, zone, participantPermissionSet);

                // The flow mirrors SaveZoneAsReadOnly step for step; only the validator and this
                // persisting call differ.
                BSManager.Edits.SaveZoneAsAllowComments(loginContext, editId);

                var result = this.GetZonesResultModel(loginContext, zone);
                return Json(result);
            }
            catch (Common.TaraUserException e)
            {
                var result = new Models.ReviewOnDemandDataModels.ZonesResultModel(false,
                    null, GetUserErrorMessage(e));

                this.HandleTaraUserException(result, e);
                return Json(result);
            }
            catch (System.Web.HttpRequestValidationException)
            {
                return Json(new Models.ReviewOnDemandDataModels.ZonesResultModel(false, null, Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception e)
            {
                var errorInfo = HandleException(e);
                return Json(new Models.ReviewOnDemandDataModels.ZonesResultModel(false, null,
                    string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        /// <summary>
        /// Assembles the success payload from the zone's ReviewId, DocumentId and ParagraphIds: the
        /// zone list, a default zone model for new zones and the updated paragraph models.
        /// </summary>
        private Models.ReviewOnDemandDataModels.ZonesResultModel GetZonesResultModel(Selnomex.Tara.BSInterface.LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.EditDTO zone)
        {
            // Chooses zero when the caller may create zones and is not on a supported tablet,
            // otherwise the caller's SubjectId; for example a permitted caller on a tablet gets
            // their own id. This is the same condition ValidateZoneOwnerPermission enforces.
            var subjectId = BSManager.Reviews.AllowDoZone(loginContext, zone.ReviewId, zone.DocumentId) &&
                            !AppManager.IsUserOnSupportedTabletDevice()
                ? default(int)
                : loginContext.SubjectId;
            // The document's ModificationCount is passed to GetReviewZones; if no document came
            // back, the dereference throws and the caller's general catch produces the
            // unexpected-error result.
            var documentDTO = BSManager.Documents.GetDocument(loginContext, zone.DocumentId, zone.ReviewId);
            var zones = BSManager.Edits.GetReviewZones(loginContext, zone.ReviewId, zone.DocumentId,
                documentDTO.ModificationCount, subjectId, DateTime.MinValue).ToList();
            
            // Loaded with subject DTOs because the default zone model is built from this list
            // together with the ReviewZoneDefaultRole setting.
            var participantDTOs =
                BSManager.Participants.ListParticipants(loginContext, zone.ReviewId, includeSubjectDto: true);
            
            //get default setting for new zones
            var defaultZoneRoleSettingInfo =
                BSManager.SystemSettings.GetSettings(loginContext, "Review", zone.ReviewId, "ReviewZoneDefaultRole", false);

            // Success true with an empty message; the default zone and updated paragraphs are
            // filled in afterwards.
            var zonesResultModel = new Models.ReviewOnDemandDataModels.ZonesResultModel(true, zones, string.Empty);

            //generate default zone role
            zonesResultModel.DefaultReviewZone = ReviewMVC.Code.Shared.Shared.CreateDefaultReviewZoneModel(
                participantDTOs.ToList(), defaultZoneRoleSettingInfo);

            //prepare updatedParagraphs
            string baseRelativeAppUrl = ToRelativeUrl("~/");
            // Covers only the paragraphs of this zone, with URLs built from the application root
            // resolved just above.
            zonesResultModel.UpdatedParagraphs =
                TaraWeb.ReviewMVC.Code.Shared.Shared.GetUpdatedParagraphModels(BSManager, loginContext,
                    baseRelativeAppUrl, zone.ReviewId, zone.DocumentId, zone.ParagraphIds, new int[0], null, "O");
            return zonesResultModel;
        }

        /// <summary>
        /// Validates the zone owner permission.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="zone">The zone.</param>
        public void ValidateZoneOwnerPermission(BSInterface.LoginContext loginContext,
            BSInterface.DTOs.EditDTO zone)
        {
            // Throws unless the caller is allowed to create zones in this document and is not on a
            // supported tablet.
            if (!BSManager.Reviews.AllowDoZone(loginContext, zone.ReviewId, zone.DocumentId) || AppManager.IsUserOnSupportedTabletDevice())
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid, 
                    Resources.ReviewMVC.DataIsOutdatedError);
            }
        }

        /// <summary>
        /// Turns a publish validation code into the matching exception; every branch throws,
        /// including unlisted codes, so call it only once a code is known to be a failure.
        /// </summary>
        private void VerifyUploadZoneStatus(
            Common.ExceptionCode.PublishZoneValidationErrorCode publishZoneStatusCode)
        {
            switch (publishZoneStatusCode)
            {
                // The only branch here that uses PermissionNotSufficient and a literal English
                // message instead of a resource string.
                case Common.ExceptionCode.PublishZoneValidationErrorCode.PublishErrorNotContributorWhoClaimedZone:
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.PermissionNotSufficient,
                        "User is not contributor who has claimed the zone");
                case Common.ExceptionCode.PublishZoneValidationErrorCode.PublishErrorZoneIsNotClaimed:
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.ActionIsConflicts);
                case Common.ExceptionCode.PublishZoneValidationErrorCode.PublishErrorParticipantIsNotInTheReview:
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.NotAParticipant);
                default:
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.DataIsOutdatedError);
            }
        }

        /// <summary>
        /// Validates the reset zone permission.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="participantPermissionSet">The participant permission set.</param>
        public void ValidateResetZonePermission(BSInterface.LoginContext loginContext,
            BSInterface.DTOs.ReviewDTO review,
            BSInterface.DTOs.EditDTO zone,
            Shared.PermissionSet participantPermissionSet)
        {
            // Resetting is allowed only while the status computed from the versions and the
            // edit-in-Word status is SharedForEditing.
            var zoneStatus = Shared.SharedUtils.GetZoneStatus(zone.EditVersionDTOs.ToArray(), zone.EditInWordStatus);
            if (zoneStatus != Selnomex.Tara.BSInterface.StatusCodes.ZoneStatus.SharedForEditing)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            // Allowed callers are the review owner or the subject recorded in
            // EditInWordDownloadedBy; anyone else is refused with PermissionNotSufficient.
            if (review.OwnerId != loginContext.SubjectId && zone.EditInWordDownloadedBy.SubjectId != loginContext.SubjectId)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.PermissionNotSufficient,
                    "User is neither review owner nor contributor who has claimed the zone");
            }

            // A missing permission set always fails; a set without author permission fails only
            // when the review status is "C". For example HasAuthorPermission false passes for any
            // other status.
            if (participantPermissionSet == null || 
                (!participantPermissionSet.HasAuthorPermission && review.Status == "C"))
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            // Even with every earlier check passing, the action is refused when zone actions are
            // disabled for this document or the caller is on a supported tablet.
            if (!BSManager.Reviews.AllowZoneActions(loginContext, zone.ReviewId, zone.DocumentId) || AppManager.IsUserOnSupportedTabletDevice())
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid, Resources.ReviewMVC.DataIsOutdatedError);
            }
        }

        /// <summary>
        /// Validates the make read only permission.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="participantPermissionSet">The participant permission set.</param>
        public void ValidateMakeReadOnlyPermission(BSInterface.LoginContext loginContext,
            BSInterface.DTOs.ReviewDTO review,
            BSInterface.DTOs.EditDTO zone,
            Shared.PermissionSet participantPermissionSet)
        {
            // Fetches comments of type "P" with status "O" or "A" across the whole document in
            // this review; they are matched against the zone's paragraphs below.
            var openProposedChangeComments = BSManager.Comments.ListComments(loginContext,
                new BSInterface.DTOs.ListCommentParamsDTO
                {
                    DocumentId = zone.DocumentId,
                    ReviewId = zone.ReviewId,
                    Status = new[] { "O", "A" },
                    CommentTypes = new[] { "P" }
                });
            // The throw inside the lambda ends the iteration at the first match. For example, with
            // zone paragraphs {p1, p2}, a matching comment on p2 blocks the change.
            openProposedChangeComments.ForEach(openProposedChangeComment =>
            {
                if (zone.ParagraphIds.Contains(openProposedChangeComment.ParagraphId))
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.DataIsOutdatedError);
                }
            });

            // Only a zone whose computed status is Available can be made read-only.
            var zoneStatus = Shared.SharedUtils.GetZoneStatus(zone.EditVersionDTOs.ToArray(), zone.EditInWordStatus);
            if (zoneStatus != Selnomex.Tara.BSInterface.StatusCodes.ZoneStatus.Available)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            // Comes from the participant record, so a caller who is not a participant in the
            // review is refused here.
            if (review == null)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            var isReviewOwner = loginContext.SubjectId == review.OwnerId;
            // Compares against the first version's uploader and that uploader's delegatee, so at
            // least one version must exist; the review owner passes regardless.
            if (loginContext.SubjectId != zone.EditVersionDTOs[0].UploadedBySubjectId && !isReviewOwner && loginContext.SubjectId != zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
            }

            // Also guarantees a non-null permission set for the HasContributePermission check at
            // the end of this method.
            if (participantPermissionSet == null || 
                (!participantPermissionSet.HasAuthorPermission && review.Status == "C"))
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            if (!BSManager.Reviews.AllowZoneActions(loginContext, zone.ReviewId, zone.DocumentId) || AppManager.IsUserOnSupportedTabletDevice())
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid, Resources.ReviewMVC.DataIsOutdatedError);
            }

            // Refuses a non-owner who holds a non-contributor role on this zone; a caller with no
            // role on the zone at all is not stopped by this check.
            if (zone.EditRoleDTOs.Where(editRoleDto => editRoleDto.SubjectId == loginContext.SubjectId).Any(editRole => !editRole.IsContributor) && !isReviewOwner)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
            }

            // Applies the review-level contribute permission, independent of any zone role; the
            // owner is exempt.
            if (!participantPermissionSet.HasContributePermission && !isReviewOwner)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
            }
        }

        /// <summary>
        /// Validates the allow comments permission.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="participantPermissionSet">The participant permission set.</param>
        public void ValidateAllowCommentsPermission(BSInterface.LoginContext loginContext,
            BSInterface.DTOs.ReviewDTO review,
            BSInterface.DTOs.EditDTO zone,
            Shared.PermissionSet participantPermissionSet)
        {
            // Only a zone currently in ReadOnly status can be reopened for comments.
            var zoneStatus = Shared.SharedUtils.GetZoneStatus(zone.EditVersionDTOs.ToArray(), zone.EditInWordStatus);
            if (zoneStatus != Selnomex.Tara.BSInterface.StatusCodes.ZoneStatus.ReadOnly)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            if (review == null)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            var isReviewOwner = loginContext.SubjectId == review.OwnerId;
            // The null check lets a zone with no recorded downloader be handled only by the owner,
            // rather than failing on the dereference.
            if (!isReviewOwner && (zone.EditInWordDownloadedBy == null || loginContext.SubjectId != zone.EditInWordDownloadedBy.SubjectId))
            {
                // Only the contributor who locked the zone or the review owner can perform this action
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
            }

            // Same author-permission rule as the other validators; "C" reviews need author
            // permission.
            if (participantPermissionSet == null || 
                (!participantPermissionSet.HasAuthorPermission && review.Status == "C"))
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            if (!BSManager.Reviews.AllowZoneActions(loginContext, zone.ReviewId, zone.DocumentId) || AppManager.IsUserOnSupportedTabletDevice())
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid, Resources.ReviewMVC.DataIsOutdatedError);
            }

            // A non-owner whose zone roles include any non-contributor role is refused, matching
            // the read-only validator.
            if (zone.EditRoleDTOs.Where(editRoleDto => editRoleDto.SubjectId == loginContext.SubjectId).Any(editRole => !editRole.IsContributor) && !isReviewOwner)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
            }

            if (!participantPermissionSet.HasContributePermission && !isReviewOwner)
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
            }
        }

        /// <summary>
        /// Deletion is checked only for zones with edit-in-Word enabled, which must be InLock; any
        /// other zone passes without checks.
        /// </summary>
        public void ValidateDeleteZonePermission(BSInterface.DTOs.EditDTO zone)
        {
            if (zone.IsEditInWordEnabled)
            {
                var zoneStatus = Shared.SharedUtils.GetZoneStatus(zone.EditVersionDTOs.ToArray(), zone.EditInWordStatus);
                if (zoneStatus != Selnomex.Tara.BSInterface.StatusCodes.ZoneStatus.InLock)
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                        Resources.ReviewMVC.DataIsOutdatedError);
                }
            }
        }

        /// <summary>
        /// Validates the zone.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="zone">The zone.</param>
        public void ValidateZone(BSInterface.LoginContext loginContext, 
            BSInterface.DTOs.EditDTO zone)
        {
            // A blank or whitespace-only title is refused before any other check or data access.
            if (string.IsNullOrWhiteSpace(zone.Title))
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ShowReviewZone.CustomResource22);
            }

            TaraWeb.Code.WebUtils.ValidateString(zone.Title, "Zone Title");
            if (!string.IsNullOrWhiteSpace(zone.Description))
            {
                // Description is optional, so it is validated only when it has content.
                TaraWeb.Code.WebUtils.ValidateString(zone.Description, "Zone Description");
            }
            
            // Uses the full participant list, without subject DTOs, as the reference set for the
            // zone's roles.
            var participantDTOs = BSManager.Participants.ListAllParticipants(loginContext, zone.ReviewId, includeSubjectDto: false);

            // Both projections are deferred queries and are re-enumerated by each Except call
            // below.
            var zoneSubjectIds = zone.EditRoleDTOs.Select(r => r.SubjectId);
            var participantSubjectIds = participantDTOs.Select(p => p.SubjectId);

            // Together with the next check this requires exactly the same set of subjects on both
            // sides; Except ignores duplicates. With participants {1,2,3}, roles {1,2,3,4} fail
            // here and roles {1,2} fail below.
            if (zoneSubjectIds.Except(participantSubjectIds).Any())
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            if (participantSubjectIds.Except(zoneSubjectIds).Any())
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.RequestContentIsInvalid,
                    Resources.ReviewMVC.DataIsOutdatedError);
            }

            var review = this.BSManager.Reviews.GetReview(loginContext, zone.ReviewId);

            // Every role except the review owner's must name a zone role; the owner may have a
            // blank one.
            if (zone.EditRoleDTOs.Exists(r => review.OwnerId != r.SubjectId && string.IsNullOrWhiteSpace(r.ReviewZoneRole)))
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                    Resources.ReviewMVC.EmptyZoneRole);
            }

            //changes for switch management Role to super contributor.
            if (review.OwnerId != loginContext.SubjectId)
            {
                // Only callers who are not the review owner go through this extra check.
                ValidateSuperContributorZonePermission(loginContext, zone);
            }

            //validate that the zone roles can be assosciated to the participant roles
            var participantRoleMapping = participantDTOs.ToDictionary(p => p.SubjectId, p => p.Role);
            // Building the role map from participants throws on a duplicate SubjectId, and the
            // subject checks above ensure every edit role's subject is a key in it.
            foreach (var editRole in zone.EditRoleDTOs)
            {
                var reviewZoneRole = AppManager.PermissionSets.GetReviewZoneRole(editRole.ReviewZoneRole);
                var reviewRole = AppManager.PermissionSets.GetReviewRole(participantRoleMapping[editRole.SubjectId]);
                // Each flag of the zone role must also be in the participant's review role; a zone
                // role name that resolves to null skips this check.
                if (reviewZoneRole != null && !reviewZoneRole.Flags.IsSubsetOf(reviewRole.Flags))
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                        Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
                }

                // Non-contributor roles need nothing beyond the flag subset check.
                if (!editRole.IsContributor)
                {
                    continue;
                }

                // A contributor role is refused when the participant's review role lacks
                // contribute permission, even if the flag subset check passed.
                if (!reviewRole.HasContributePermission)
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                        Resources.ReviewMVC.ParticipantRolePermissionInsufficientZoneRole);
                }
            }

            // The default zone skips the paragraph range and overlap checks.
            if (zone.ObjectId != BSInterface.Edits.DEFAULT_ZONE_ID)
            {
                // A negative comparison means the end paragraph comes before the start; a
                // single-paragraph zone compares equal and passes.
                if (Shared.HtmlUtils.CompareParagraphId(zone.EndParagraphId, zone.StartParagraphId) < 0)
                {
                    throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                        Resources.ShowReviewZone.CustomResource21);
                }

                // Lists the document's other edits that are not completed; excluding this zone's
                // ObjectId keeps it from being checked against itself.
                var listEditDto = new BSInterface.DTOs.ListEditDTO
                {
                    ReviewId = zone.ReviewId,
                    DocumentId = zone.DocumentId,
                    NotIncludeCompletedEdit = true,
                    ExcludeObjectId = zone.ObjectId
                };

                var zones = BSManager.Edits.ListEdits(loginContext, listEditDto);
                // When no list comes back, the range check is skipped and the zone is accepted.
                if (zones != null)
                {
                    // A false result is reported with the CustomResource24 message.
                    if(!BSManager.Edits.ValidateSmartEditRange(loginContext, zone.DocumentId, zone, zones))
                    {
                        throw new Common.TaraUserException(Common.TaraUserExceptionCode.ParticipantDoesNotHavePermission,
                        Resources.ShowReviewZone.CustomResource24);
                    }   
                }
            }
        }
    }
}
