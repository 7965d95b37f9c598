/*
 * Serves the review page's zone (edit range) requests: finding the zone around a paragraph,
 * listing a document's zones, saving, publishing a contributor upload, deleting and resetting.
 * Each endpoint checks the anti-CSRF token first, resolves the caller's login context, and then
 * works through BSManager services. Most endpoints finish by rebuilding a ZonesResultModel from
 * the current zone list plus the default-zone role built from participants and the
 * "ReviewZoneDefaultRole" setting. Failures become an unsuccessful model through three catch
 * blocks: user exceptions, request-validation rejections, and anything else logged under an error
 * id.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.BusinessServices.Find;
using Selnomex.Tara.Common;
using static Selnomex.Tara.Common.ExceptionCode;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.Find;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
	public partial class ReviewsApiController : BaseApiController
	{
		/// <summary>
		/// Turns comment-matcher hits into find-result matches, stamping each with the given
		/// sourceType; the Select is lazy, so parsing runs when the caller enumerates the result.
		/// </summary>
		private static IEnumerable<DetailFindResult.Match> ParseMatches(string text, string sourceType, bool refineMatches)
		{
			// When refineMatches is false, null is passed instead of Truncation.Default.
			return CommentMatcher.ParseMatches(text, refineMatches ? Truncation.Default : null)
				.Select(m => new DetailFindResult.Match
				{
					SourceType = sourceType,
					Text = m.Text,
					Length = m.Length,
					StartIndex = m.StartIndex,
					MatchedText = m.MatchedText
				});
		}

		/// <summary>
		/// Reports whether stored find results no longer fit the paragraph: either a change was
		/// proposed after the find ran, or the paragraph's original content can no longer be
		/// loaded.
		/// </summary>
		private bool IsParagraphContentOutdated(FindReplaceRedactCommentModel commentModel)
		{
			var paragraphComment = GetParagraphComment(commentModel, false);
			// Example: a proposal dated after FindResultDate means the matches were computed on
			// older text, so the method returns true without loading content.
			if (paragraphComment.LatestProposeChangeDate != null && paragraphComment.LatestProposeChangeDate > commentModel.FindResultDate)
			{
				return true;
			}

			// Reached only when no newer proposal exists; a missing original also counts as
			// outdated.
			var paragraphContentDto = GetParagraphOriginalContent(commentModel);
			if (paragraphContentDto == null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns an Edit zone's data
		/// </summary>
		/// <param name="reviewId"></param>
		/// <param name="documentId"></param>
		/// <param name="paragraphId"></param>
		/// <returns></returns>
		[HttpPost]
		public EditDTO GetZoneInfo(int reviewId, int documentId, string paragraphId)
		{
			// There is no try/catch here, so any exception from validation or the services goes
			// straight to the caller.
			PerformAntiCSRFValidation();

			var loginContext = FindLoginContext(null);

			var zone = new EditDTO();
			var doc = this.BSManager.Documents.GetDocument(loginContext, documentId, reviewId);
			// The range lookup is keyed on the document's current ModificationCount.
			var smartEdit = this.BSManager.Edits.GetSmartEditRange(loginContext, documentId, doc.ModificationCount, paragraphId, false);

			// With no smart range, the zone is just the requested paragraph: start, end and the
			// single list entry are all paragraphId.
			if (smartEdit == null)
			{
				zone.StartParagraphId = paragraphId;
				zone.EndParagraphId = paragraphId;
				zone.ParagraphIds = new List<string> { paragraphId };
			}
			else
			{
				// The returned DTO is reused, and ParagraphIds holds only the boundaries. Example:
				// range P3..P7 gives [P3, P7], while P3..P3 gives [P3].
				zone = smartEdit;
				zone.ParagraphIds = new List<string> { smartEdit.StartParagraphId };
				if (smartEdit.StartParagraphId != smartEdit.EndParagraphId)
				{
					zone.ParagraphIds.Add(smartEdit.EndParagraphId);
				}
				zone.ZoneRangeType = smartEdit.Title;
			}

			zone.Description = string.Empty;
			zone.Title = this.BSManager.Documents.GetZoneTitleText(loginContext, documentId, zone.StartParagraphId);
			zone.DocumentId = documentId;
			// Display ids come from the adapter for the document's format; start and end are
			// formatted separately.
			zone.DisplayStartParagraphId = AppManager.GetFileFormatAdapter(doc.FormatName).FormatParagraphId(zone.StartParagraphId);
			zone.DisplayEndParagraphId = AppManager.GetFileFormatAdapter(doc.FormatName).FormatParagraphId(zone.EndParagraphId);
			return zone;
		}

		/// <summary>
		/// Returns a list of all Edit zones for a document
		/// </summary>
		/// <param name="reviewId"></param>
		/// <param name="documentId"></param>
		/// <returns></returns>
		[HttpPost]
		public JsonResult<ZonesResultModel> GetUpdatedZones(int reviewId, int documentId, int editId)
		{
			try
			{
				PerformAntiCSRFValidation();

				var loginContext = FindLoginContext(null);
				var doc = this.BSManager.Documents.GetDocument(loginContext, documentId, reviewId);
				// A missing document is reported as outdated data rather than as an unexpected
				// error.
				if (doc == null)
				{
					throw new TaraUserException(TaraUserExceptionCode.ReviewDataOutdated, Resources.ReviewMVC.DataIsOutdatedError);
				}

				// The subject passed to GetReviewZones is 0 when the caller may do zones and is
				// not on a supported tablet; otherwise it is the caller's own SubjectId. The same
				// rule is repeated in SaveZone and PublishContributorUpload.
				int sourceSubjectId = this.BSManager.Reviews.AllowDoZone(loginContext, reviewId, documentId) && !AppManager.IsUserOnSupportedTabletDevice() ? 0 : loginContext.SubjectId;
				var zones = this.BSManager.Edits.GetReviewZones(loginContext, reviewId, documentId, doc.ModificationCount, sourceSubjectId, DateTime.MinValue).ToList();

				var model = new ZonesResultModel(success: true, entity: zones);

				var participants = this.BSManager.Participants.ListParticipants(loginContext, reviewId, true);
				var settingsDto = this.BSManager.SystemSettings.GetSettings(loginContext, "Review", reviewId, "ReviewZoneDefaultRole", false);
				model.DefaultReviewZone = Code.Shared.Shared.CreateDefaultReviewZoneModel(participants.ToList(), settingsDto);

				var relativeUrl = ToRelativeUrl("~/");
				// The edit is looked up only among the zones just loaded; if editId matches none,
				// null paragraph ids are passed on.
				var edit = zones.FirstOrDefault(z => z.ObjectId == editId);
				model.UpdatedParagraphs = Code.Shared.Shared.GetUpdatedParagraphModels(
					this.BSManager,
					loginContext,
					relativeUrl,
					reviewId,
					documentId,
					edit?.ParagraphIds,
					new int[0],
					null,
					"O");

				return Json(model);
			}
			catch (TaraUserException tue)
			{
				// User exceptions give their own message, and HandleTaraUserException may adjust
				// the model further.
				var model = new ZonesResultModel(success: false, entity: null, message: GetUserErrorMessage(tue));
				HandleTaraUserException(model, tue);
				return Json(model);
			}
			catch (HttpRequestValidationException)
			{
				// Request validation rejected the posted input, so a fixed message is returned.
				return Json(new ZonesResultModel(success: false, entity: null, message: Resources.ShowMarkup.JavascriptMsg3));
			}
			catch (Exception ex)
			{
				// Unexpected errors go to HandleException, and its ErrorId is placed in the
				// user-facing message.
				var errorInfo = HandleException(ex);
				return Json(new ZonesResultModel(success: false, entity: null, message: string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
			}
		}

		/// <summary>
		/// Saves a new zone for a document
		/// </summary>
		/// <param name="zone"></param>
		/// <returns></returns>
		[HttpPost]
		public JsonResult<ZonesResultModel> SaveZone(EditDTO zone)
		{
			try
			{
				// Do validation
				PerformAntiCSRFValidation();

				var loginContext = FindLoginContext(null);
				var review = this.BSManager.Reviews.GetReview(loginContext, zone.ReviewId);

				// This stays -1 when the default zone is saved, so the client receives -1 as
				// EditId in that case.
				int newEditId = -1;

				// Both checks run before anything is written.
				ValidateZoneOwnerPermission(loginContext, zone);
				ValidateZone(loginContext, zone);

				// The default-zone id does not save an edit record; it updates participant roles
				// and the review's default-role setting instead.
				if (zone.ObjectId == Edits.DEFAULT_ZONE_ID)
				{
					SaveDefaultZone(loginContext, zone);
				}
				else
				{
					newEditId = this.BSManager.Edits.SaveZoneAndRoles(loginContext, zone);
				}
				
				int comparisonSubjectId = this.BSManager.Reviews.AllowDoZone(loginContext, zone.ReviewId, zone.DocumentId) && !AppManager.IsUserOnSupportedTabletDevice() ? 0 : loginContext.SubjectId;
				var doc = this.BSManager.Documents.GetDocument(loginContext, zone.DocumentId, zone.ReviewId);
				var zones = this.BSManager.Edits.GetReviewZones(loginContext, zone.ReviewId, zone.DocumentId, doc.ModificationCount, comparisonSubjectId, DateTime.MinValue).ToList();

				var model = new ZonesResultModel(success: true, entity: zones);

				var participants = this.BSManager.Participants.ListParticipants(loginContext, zone.ReviewId, true);
				var settingsDto = this.BSManager.SystemSettings.GetSettings(loginContext, "Review", zone.ReviewId, "ReviewZoneDefaultRole", false);
				model.DefaultReviewZone = Code.Shared.Shared.CreateDefaultReviewZoneModel(participants.ToList(), settingsDto);
				// Holds the id returned by SaveZoneAndRoles, or -1 for the default zone.
				model.EditId = newEditId;

				return Json(model);
			}
			catch (TaraUserException tue)
			{
				var model = new ZonesResultModel(success: false, entity: null, message: GetUserErrorMessage(tue));
				HandleTaraUserException(model, tue);
				return Json(model);
			}
			catch (HttpRequestValidationException)
			{
				return Json(new ZonesResultModel(success: false, entity: null, message: Resources.ShowMarkup.JavascriptMsg3));
			}
			catch (Exception ex)
			{
				var errorInfo = HandleException(ex);
				return Json(new ZonesResultModel(success: false, entity: null, message: string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
			}
		}

		[HttpPost]
		public JsonResult<ZonesResultModel> PublishContributorUpload(ZoneContributorUploadModel uploadModel)
		{
			try
			{
				PerformAntiCSRFValidation();

				var loginContext = FindLoginContext(null);

				// A zone that no longer exists is reported as already deleted.
				var zone = this.BSManager.Edits.GetEdit(loginContext, uploadModel.ZoneId);
				if (zone == null)
				{
					throw new TaraUserException(TaraUserExceptionCode.ReviewZoneRecordNotFound, Resources.ReviewMVC.RecordAlreadyDeleted);
				}

				// Not allowed from reviewer app.
				if (AppManager.IsUserOnSupportedTabletDevice())
				{
					// Uploads from the tablet app are rejected, and the caller sees the
					// outdated-data error.
					throw new TaraUserException(TaraUserExceptionCode.ReviewDataOutdated, Resources.ReviewMVC.DataIsOutdatedError);
				}

				// SaveWordML returns a string result, which is read as an error code below.
				var error = this.BSManager.EditVersions.SaveWordML(loginContext, uploadModel.DocumentId.ToString(), uploadModel.ZoneId.ToString(), uploadModel.FileName, uploadModel.UploadTempFolder, uploadModel.UploadStatus);
				// VerifyUploadZoneStatus runs only when the string parses as a
				// PublishZoneValidationErrorCode; Enum.TryParse accepts a member name or a numeric
				// string, and any other result lets publishing continue.
				if (Enum.TryParse(error, out PublishZoneValidationErrorCode errorCode))
				{
					VerifyUploadZoneStatus(errorCode);
				}

				int comparisonSubjectId = this.BSManager.Reviews.AllowDoZone(loginContext, uploadModel.ReviewId, uploadModel.DocumentId) && !AppManager.IsUserOnSupportedTabletDevice() ? 0 : loginContext.SubjectId;
				var doc = this.BSManager.Documents.GetDocument(loginContext, uploadModel.DocumentId, uploadModel.ReviewId);
				var zones = this.BSManager.Edits.GetReviewZones(loginContext, uploadModel.ReviewId, uploadModel.DocumentId, doc.ModificationCount, comparisonSubjectId, DateTime.MinValue).ToList();
				var model = new ZonesResultModel(success: true, entity: zones);

				var participants = this.BSManager.Participants.ListParticipants(loginContext, uploadModel.ReviewId, true);
				var settingsDto = this.BSManager.SystemSettings.GetSettings(loginContext, "Review", uploadModel.ReviewId, "ReviewZoneDefaultRole", false);
				model.DefaultReviewZone = Code.Shared.Shared.CreateDefaultReviewZoneModel(participants.ToList(), settingsDto);

				return Json(model);
			}
			catch (TaraUserException tue)
			{
				var model = new ZonesResultModel(success: false, entity: null, message: GetUserErrorMessage(tue));
				HandleTaraUserException(model, tue);
				return Json(model);
			}
			catch (HttpRequestValidationException)
			{
				return Json(new ZonesResultModel(success: false, entity: null, message: Resources.ShowMarkup.JavascriptMsg3));
			}
			catch (Exception ex)
			{
				var errorInfo = HandleException(ex);
				return Json(new ZonesResultModel(success: false, entity: null, message: string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
			}
		}

		/// <summary>
		/// Stores the default zone by writing a role onto every listed participant and, optionally,
		/// the review's default role.
		/// </summary>
		public void SaveDefaultZone(LoginContext loginContext, EditDTO zone)
		{
			// For every participant, save the role that was set for them.
			var participants = this.BSManager.Participants.ListParticipants(loginContext, zone.ReviewId, false);
			// Every participant is saved, including those with no matching role DTO, so their role
			// is cleared.
			foreach (var participant in participants)
			{
				// Find a DTO for this participant.
				participant.ReviewZoneRole = zone.EditRoleDTOs.FirstOrDefault(r => r.SubjectId == participant.SubjectId)?.ReviewZoneRole;

				// An empty role is turned into null, so "no role" is always stored as null.
				if (string.IsNullOrEmpty(participant.ReviewZoneRole))
				{
					participant.ReviewZoneRole = null;
				}

				this.BSManager.Participants.SaveParticipant(loginContext, participant);
			}

			// Save the appropriate settings.
			if (!String.IsNullOrWhiteSpace(zone.DefaultRoleForZone))
			{
				var settingsDto = this.BSManager.SystemSettings.GetSettings(loginContext, "Review", zone.ReviewId, "ReviewZoneDefaultRole", true);

				// Only StringParam1 is changed, and the rest of the loaded settings DTO is saved
				// back as it was.
				settingsDto.StringParam1 = zone.DefaultRoleForZone;

				this.BSManager.SystemSettings.SaveSettings(loginContext, settingsDto);
			}
		}

		[HttpPost]
		public JsonResult<ZonesResultModel> DeleteZone(int editId)
		{
			try
			{
				// Do validation
				PerformAntiCSRFValidation();

				var loginContext = FindLoginContext(null);

				var zone = this.BSManager.Edits.GetEdit(loginContext, editId);
				// A zone that has already been removed is reported with a not-found code.
				if (zone == null)
				{
					throw new TaraUserException(TaraUserExceptionCode.ReviewZoneRecordNotFound, Resources.ReviewMVC.RecordAlreadyDeleted);
				}

				var review = this.BSManager.Reviews.GetReview(loginContext, zone.ReviewId);
				ValidateZoneOwnerPermission(loginContext, zone);
				// A completed zone goes through CompleteEdit instead of deletion, and the
				// delete-permission check applies only to zones that are not completed.
				if (zone.ZoneStatus == ZoneStatus.Completed)
				{
					this.BSManager.Edits.CompleteEdit(loginContext, zone.ObjectId);
				}
				else
				{
					ValidateDeleteZonePermission(zone);
					this.BSManager.Edits.DeleteEdit(loginContext, zone.ObjectId);
				}

				// The reply is rebuilt from the zone's review and document after the change.
				var model = GetZonesResultModel(loginContext, zone);

				return Json(model);
			}
			catch (TaraUserException tue)
			{
				var model = new ZonesResultModel(success: false, entity: null, message: GetUserErrorMessage(tue));
				HandleTaraUserException(model, tue);
				return Json(model);
			}
			catch (HttpRequestValidationException)
			{
				return Json(new ZonesResultModel(success: false, entity: null, message: Resources.ShowMarkup.JavascriptMsg3));
			}
			catch (Exception ex)
			{
				var errorInfo = HandleException(ex);
				return Json(new ZonesResultModel(success: false, entity: null, message: string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
			}
		}

		[HttpPost]
		public JsonResult<ZonesResultModel> ResetZone(int editId)
		{
			try
			{
				// Do validation
				PerformAntiCSRFValidation();

				var loginContext = FindLoginContext(null);
				var zone = this.BSManager.Edits.GetEdit(loginContext, editId);
				if (zone == null)
				{
					// Unlike DeleteZone, a missing zone here is reported as outdated data.
					throw new TaraUserException(TaraUserExceptionCode.ReviewDataOutdated, Resources.ReviewMVC.DataIsOutdatedError);
				}

				// The participant may be null; the null-conditional operators then pass a null
				// role and ReviewDTO into the permission check.
				var participant = this.BSManager.Participants.GetParticipant(loginContext, zone.ReviewId, loginContext.SubjectId, true);
				var participantPermission = AppManager.PermissionSets.GetReviewRole(participant?.Role);
				ValidateResetZonePermission(loginContext, participant?.ReviewDTO, zone, participantPermission);

				// The reset runs only after the permission check has been called, and the same
				// zone is then used to rebuild the result.
				this.BSManager.Edits.ResetEditZone(loginContext, zone.ObjectId);

				var model = GetZonesResultModel(loginContext, zone);

				return Json(model);
			}
			catch (TaraUserException tue)
			{
				var model = new ZonesResultModel(success: false, entity: null, message: GetUserErrorMessage(tue));
				HandleTaraUserException(model, tue);
				return Json(model);
			}
			catch (HttpRequestValidationException)
			{
				return Json(new ZonesResultModel(success: false, entity: null, message: Resources.ShowMarkup.JavascriptMsg3));
			}
			catch (Exception ex)
			{
				var errorInfo = HandleException(ex);
				return Json(new ZonesResultModel(success: false, entity: null, message: string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
			}
		}
	}
}
