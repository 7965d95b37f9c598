/*
 * Serves the web review pages. Index turns away recycled reviews, sends users to the classic
 * interface when the new one is not allowed, marks the caller's participation in progress, records
 * activity, and then builds rendering and configuration parameters for a strategy that
 * ReviewStrategiesManager chooses to produce the view. ParagraphDetails and MergeChanges render
 * light page shells with server configuration. Load returns paragraph HTML as JSON, and Refresh
 * answers the client's polling with changed comments, paragraphs, participants and review zones.
 * The private helpers compare the zone roles and paragraph ids the client reports with the
 * server's, to decide whether the client must re-render content.
 */
using static Selnomex.Tara.BSInterface.Cultures;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Participants;
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using static Selnomex.Tara.BSInterface.Comments;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Edits;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.BSInterface.SystemConnector;
using BaseController = Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.BaseController;
using ModelReview = Selnomex.Tara.BSInterface.DTOs.ReviewDTO;
using ModelDocument = Selnomex.Tara.BSInterface.DTOs.DocumentDTO;
using ModelParticipant = Selnomex.Tara.BSInterface.DTOs.ParticipantDTO;
using ModelSettings = Selnomex.Tara.BSInterface.DTOs.SettingsDTO;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using PermissionSet = Selnomex.Tara.Shared.PermissionSet;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers
{
	using Shared = Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared.Shared;

	public class ReviewsController : BaseController
	{
		/// <summary>
		/// Injected through the Dependency attribute. Index and Refresh both ask it for the
		/// strategy that fits the review and its documents, so it must be set before either action
		/// runs.
		/// </summary>
		[Dependency]
		public IReviewStrategiesManager ReviewStrategiesManager 
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// The session filter runs before the review security filter because of their Order values.
		/// Output caching is disabled, so every visit reaches this code again, including the
		/// participant status and activity updates.
		/// </summary>
		[SessionExpireFilter(Order = 0)]
		[ReviewSecurityFilter(Order = 1)]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult Index([ReviewSecurityId] int id, int? docId, string vid, bool? debugMode, string mode, bool? switchToNewUi)
		{
			var model = BSManager.Reviews.GetReview(LoginContext, id);
			// A review in the recycle bin is treated as nonexistent: the user is sent to the
			// generic REVIEW_DOES_NOT_EXIST error page.
			bool inRecycleBin = Shared.IsReviewInRecycleBin(model);
			if (inRecycleBin)
			{
				string errorRedirectUrl = AppManager.Logging.GetErrorRedirectUrl(ErrorType.REVIEW_DOES_NOT_EXIST);
				return Redirect(errorRedirectUrl);
			}

			// Read from the raw request rather than bound as a parameter. The same value goes both
			// into the classic-interface URL and to the strategy.
			string exitMode = Request["exitmode"];

			// A missing flag means the new interface is wanted. From here on switchToNewUi.Value
			// is never null.
			switchToNewUi = switchToNewUi ?? true;
			bool allowNewInterface = BSManager.Reviews.AllowedToEnterNewInterface(LoginContext, id, docId, switchToNewUi);
			if (!allowNewInterface)
			{
				// The classic URL gets the negated flag, so with the default of true the classic
				// page is told false.
				string urlToRedirect = ToRelativeUrl(Shared.ConstructClassicInterface(id, docId, vid, !switchToNewUi.Value, exitMode));
				return Redirect(urlToRedirect);
			}

			// Runs on every entry that reaches the new interface, whatever switch parameters the
			// request carries.
			SetParticipantToInProgress(model, mode);
			// Activity is recorded only on a plain entry. A request carrying either switch
			// parameter is an interface switch and writes no activity.
			if (string.IsNullOrWhiteSpace(Request["switchToClassic"])
				&& string.IsNullOrWhiteSpace(Request["switchToNewUi"]))
			{
				ParticipantDTO participant = BSManager.Participants.GetParticipant(LoginContext, id, LoginContext.SubjectId, true);
				var isReviewTemplate = model.IsTemplate;
				// Templates get no activity update. Neither do callers with no participant record,
				// meaning null or ObjectId 0.
				if (!isReviewTemplate && participant != null && participant.ObjectId != 0)
				{
					// OLC-12519 Update review activity except during open/close review (is_olc_plugin = 1)
					bool isOlcPlugin = Utils.ParseOptionalBool(Request["olcplugin"], defaultValue: false);
					if (!isOlcPlugin)
					{
						// TCW-4553 Error Message "Conversion from type 'DBNull' to type 'Integer' is not valid."
						// Value of last_activity_dt in db is null. Use DateTime.Now to fix DBNull issue for last_activity_dt
						BSManager.SystemSettings.UpdateReviewActivity(LoginContext, participant.ObjectId, 1, DateTime.Now);
					}
				}
			}

			var type = Request.QueryString["tcm"];
			// Takes the tcm query value in upper case, or O when it is absent. For example, tcm=x
			// yields X.
			string trackChangesMode = type?.ToUpper() ?? "O";

			string relativeUrl = ToRelativeUrl("~");
			// Captured once and sent to the client in the config as LastRefreshDateTime, in the
			// global date format.
			DateTime now = DateTime.Now;

			// A per-review configuration decides whether documents locked by rejection need a
			// permission check. The result is passed to the document listing.
			bool checkPermissionForLockedByReject = BSManager.Configs.IsPermittedByConfiguration(LoginContext, ObjectType.REVIEW, id, CONFIG_REVIEW_FAILED_DOCUMENT);

			List<ReviewDocumentDTO> reviewDocs = BSManager.Documents.ListReviewDocuments(LoginContext, id, true, checkPermissionForLockedByReject).ToList();
			// Only the document DTOs go to the strategy; the review-document wrappers are dropped.
			var docs = reviewDocs.Select(rd => rd.DocumentDTO).ToArray();
			// The third argument is the start paragraph. It is null here, whereas Load passes the
			// paragraph id the client asked for.
			DocumentHtmlRenderingParamsDTO documentRenderingParameter = Shared.CreateRenderParameters(id, docId, null, null, null, true, relativeUrl, trackChangesMode, null, null);
			ConfigModel configModel = Shared.CreateConfigModel(LoginContext, AppManager, BSManager, documentRenderingParameter);
			configModel.LastRefreshDateTime = DateTimeUtils.ToGlobalFormat(now);

			var reviewParams = new ReviewParams(documentRenderingParameter, configModel, docs, model)
							{
								VId = vid,
								DebugMode = debugMode ?? false,
								Mode = mode,
								SwitchToNewUI = switchToNewUi.Value,
								ExitMode = exitMode,
								RegionalLanguage = BSManager.Cultures.GetCulture().CultureName
							};
			// Initialize must run before EnterReview because it hands the strategy the login
			// context, both managers and the base URL. EnterReview receives the View method, so
			// the strategy decides which view and model are rendered.
			IReviewStrategy reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
			reviewStrategy.Initialize(LoginContext, BSManager, AppManager, ToRelativeUrl("~"));

			return reviewStrategy.EnterReview(reviewParams, View);
		}

		/// <summary>
		/// Builds the paragraph-details page from server config, culture, offline state and the
		/// review's comment-number and agree/disagree settings.
		/// </summary>
		[ReviewSecurityFilter]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult ParagraphDetails([ReviewSecurityId] int id, bool? debugMode)
		{
			ConfigModel commentConfigs = new ConfigModel();
			// The empty model is passed in and replaced by the returned one, so the returned
			// object is what the page receives.
			commentConfigs = Shared.CreateServerConfigModel(AppManager, BSManager, commentConfigs);

			ParagraphDetailsModel paragraphDetailsModel = new ParagraphDetailsModel
															{
																LoadingMessage = Resources.ReviewMVC.LoadingPagePleaseWait,
																DebugMode = debugMode ?? false,
																IsOfflineMode = BSManager.ServerInfo.IsInOfflineMode(),
																RegionalLanguage = BSManager.Cultures.GetCulture().CultureName,
																Config = commentConfigs
															};

			ConfigDTO commentNumberConfig = BSManager.Configs.GetConfiguration(LoginContext, ObjectType.REVIEW, id, "CommentNumber");
			// Comment numbering counts as enabled when the first integer parameter of the review's
			// CommentNumber configuration is true.
			paragraphDetailsModel.CommentNumberEnabled = commentNumberConfig.IsIntParam1True;
			paragraphDetailsModel.AgreeDisagreeEnabled = BSManager.Configs.IsPermittedByConfiguration(LoginContext, ObjectType.REVIEW, id, "AllowAgreeDisagree");
			// Offers only the comment status descriptions marked for display.
			paragraphDetailsModel.CommentStatusCodes = StatusCodes.GetCommentStatusDescriptionList(toDisplayOnly: true).Select(pair => pair);

			return View(paragraphDetailsModel);
		}

		/// <summary>
		/// Renders the merge-changes page shell with the loading message, culture and server
		/// config. The review id is checked by the security filter through its ReviewSecurityId
		/// attribute.
		/// </summary>
		[ReviewSecurityFilter]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult MergeChanges([ReviewSecurityId] int id, bool? debugMode)
		{
			ConfigModel commentConfigs = new ConfigModel();
			commentConfigs = Shared.CreateServerConfigModel(AppManager, BSManager, commentConfigs);

			var layoutModel = new LayoutModel
            {
                LoadingMessage = Resources.ReviewMVC.LoadingPagePleaseWait,
                RegionalLanguage = BSManager.Cultures.GetCulture().CultureName,
                Config = commentConfigs
            };

			return View(layoutModel);
		}

		/// <summary>
		/// Returns the rendered paragraphs of one document, beginning at startParagraphId, as a
		/// JSON array that may be fetched with GET.
		/// </summary>
		[ReviewSecurityFilter]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult Load([ReviewSecurityId] string reviewId, string documentid, string startParagraphId)
		{
			try
			{
				// Any missing or empty argument produces a null result rather than an error
				// object.
				if (string.IsNullOrEmpty(reviewId) || string.IsNullOrEmpty(documentid) || string.IsNullOrEmpty(startParagraphId))
				{
					return null;
				}

				// A non-numeric id makes int.Parse throw FormatException here. The general catch
				// turns that into the UnexpectedError message with an error id.
				int reviewIdAsNumber = int.Parse(reviewId);
				int documentIdAsNumber = int.Parse(documentid);
				// Track-changes mode is fixed at O here, unlike Index, which reads it from the
				// query.
				DocumentHtmlRenderingParamsDTO documentRenderingParameter = Shared.CreateRenderParameters(reviewIdAsNumber, documentIdAsNumber, startParagraphId, null, null, false, ToRelativeUrl("~"), "O", null, null);
				DocumentHtmlDTO documentHtmlDto = BSManager.Documents.GetDocumentContentsAsHtml(LoginContext, documentRenderingParameter);
				return Json(documentHtmlDto.ParagraphContents.ToArray(), JsonRequestBehavior.AllowGet);
			}
			catch (TaraUserException e)
			{
				// User-level errors keep their own message, and the failure result carries no
				// paragraphs.
				return Json(new GeneralSaveResultModel<ParagraphHtmlDTO[]>(false, null, e.UserMessage));
			} 
			catch (Exception e)
			{
				// HandleException returns an ErrorInfo whose ErrorId is inserted into the generic
				// UnexpectedError text shown to the user.
				ErrorInfo info = HandleException(e);
				return Json(new GeneralSaveResultModel<ParagraphHtmlDTO[]>(false, null, String.Format(Resources.ReviewMVC.UnexpectedError, info.ErrorId)));
			}
		}

		/// <summary>
		/// Polling endpoint. From what the client says it currently shows, builds the changes
		/// needed to bring it up to date, then keeps the external session alive.
		/// </summary>
		[ReviewSecurityFilter]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult Refresh(AutoRefreshModel autoRefreshModel)
		{
			try
			{
				// Null maps and a null time from the client are normalised so the comparisons
				// below can run. A missing last-refresh time becomes DateTime.MinValue, the
				// earliest representable time.
				autoRefreshModel.CurrentProposedChangeIdsWithParagraphIds = autoRefreshModel.CurrentProposedChangeIdsWithParagraphIds ?? new Dictionary<string, string>();
				autoRefreshModel.LastRefreshedDateTime = autoRefreshModel.LastRefreshedDateTime ?? DateTime.MinValue;
				autoRefreshModel.CurrentCommentIdsWithParagraphIds = autoRefreshModel.CurrentCommentIdsWithParagraphIds ?? new Dictionary<string, string>();

				string relativeUrl = ToRelativeUrl("~");
				// The refresh time returned to the client is set one second before now. When the
				// client sends it back, the next poll's window overlaps this one by a second.
				string now = DateTimeUtils.ToGlobalFormat(DateTime.Now.AddSeconds(-1));
				ReviewDTO review = BSManager.Reviews.GetReview(LoginContext, autoRefreshModel.ReviewId);
				ModelDocument doc = BSManager.Documents.GetDocument(LoginContext, autoRefreshModel.DocumentId, autoRefreshModel.ReviewId);
				// Only the review and the single polled document feed strategy selection; the
				// render and config parameters are null here.
				var reviewParams = new ReviewParams(null, null, new[] { doc }, review);
				IReviewStrategy reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
				reviewStrategy.Initialize(LoginContext, BSManager, AppManager, ToRelativeUrl("~"));
				// If validation throws, the catch blocks below turn the failure into a JSON
				// failure result before any data is gathered.
				reviewStrategy.ValidateDocumentForNewInterface(autoRefreshModel.ReviewId, autoRefreshModel.DocumentId);

				var commentIdsInDatabase = BSManager.Comments.ListCommentIds(LoginContext, autoRefreshModel.DocumentId, autoRefreshModel.ReviewId);

				var clientCommentIds = Shared.GetAllCommentIds(autoRefreshModel.CurrentCommentIdsWithParagraphIds);
				var commentIdDifferences = IEnumerableUtils.GetDifferences(clientCommentIds, commentIdsInDatabase);
				var deletedCommentIds = commentIdDifferences.DeletedItems;
				var deletedCommentIdsAsString = deletedCommentIds.Select(id => id.ToString()).ToArray();
				// Ids that GetDifferences reports as deleted are matched back to the client's
				// comment map to find their paragraphs. For example, deleted id 7 with client
				// entry "7":"p2" collects p2.
				var commentParagraphIds = autoRefreshModel.CurrentCommentIdsWithParagraphIds.Where(p => deletedCommentIdsAsString.Contains(p.Key)).Select(p => p.Value).ToArray();

                // The comment query combines those paragraphs with the document's current
                // modification count and the client's last refresh time.
                ListCommentParamsDTO listCommentParams = reviewStrategy.CreateCommentParameters(autoRefreshModel.ReviewId,
				                                                                                autoRefreshModel.DocumentId,
				                                                                                doc.ModificationCount,
				                                                                                commentParagraphIds,
				                                                                                autoRefreshModel.LastRefreshedDateTime);

				ParagraphCommentDetailsDTO[] paraDetails = BSManager.Comments.GetParagraphCommentDetails(LoginContext, listCommentParams, null);
				
                var commentModels = Shared.CreateCommentModelsAsArray
					                                       (AppManager,
					                                        LoginContext,
					                                        autoRefreshModel.ReviewId,
					                                        autoRefreshModel.DocumentId,
					                                        paraDetails,
					                                        relativeUrl,
					                                        listCommentParams.EncodeParagraphText,
					                                        listCommentParams.AllowRewriteImageUrl,
                                                            true,
															false,
                                                            true
															);

				// Paragraphs to re-render for proposed changes are derived from the database
				// comment ids, the fresh details, the new comment models and the client's
				// proposed-change map.
				List<string> proposeChangeParagraphIds = Shared.GetUpdateAndDeleteProposeChangeParagraphId(commentIdsInDatabase, paraDetails, commentModels, autoRefreshModel.CurrentProposedChangeIdsWithParagraphIds);

				// The same paragraphs are rendered twice: here with the client's own filter for
				// the content it shows, and again below with the proposed-change filter to work
				// out colours and decoration.
				ParagraphHtmlDTO[] updatedParagraphModels = Shared.GetUpdatedParagraphModels(BSManager,
				                                                                             LoginContext,
				                                                                             relativeUrl,
				                                                                             autoRefreshModel.ReviewId,
				                                                                             autoRefreshModel.DocumentId,
				                                                                             proposeChangeParagraphIds,
				                                                                             autoRefreshModel.SelectedCommentIdsForTrackChangeRendering,
				                                                                             autoRefreshModel.Filter,
				                                                                             "O");
				// Refined only after the fresh paragraph details are known, because it checks the
				// deleted ids against them and the client's map.
				deletedCommentIds = Shared.RefineDeletedCommentIds(deletedCommentIds, autoRefreshModel.CurrentCommentIdsWithParagraphIds, paraDetails);

				#region Determine paragraph's colors and decoration.

				var filterModelForVisibleParagraphStyling = Shared.CreateFilterProposedChange();
				ParagraphHtmlDTO[] visibleUpdatedParagraphModel = Shared.GetUpdatedParagraphModels(BSManager,
																								   LoginContext,
																								   relativeUrl,
																								   autoRefreshModel.ReviewId,
																								   autoRefreshModel.DocumentId,
																								   proposeChangeParagraphIds,
																								   autoRefreshModel.SelectedCommentIdsForTrackChangeRendering,
																								   filterModelForVisibleParagraphStyling,
																								   "O");

				#endregion

				#region Review Zones

				List<ParticipantDTO> participants = reviewStrategy.GetParticipantList(autoRefreshModel.ReviewId);
				var colors = BSManager.Reviews.FillParticipantsColor(autoRefreshModel.ReviewId);

				var reviewRoles = AppManager.PermissionSets.ListReviewRoles(LoginContext);
				// Zone editing is refused on supported tablet devices even when the review allows
				// it. In that case the zone role list is empty.
				var allowDoZones = BSManager.Reviews.AllowDoZone(LoginContext, autoRefreshModel.ReviewId, autoRefreshModel.DocumentId) && !AppManager.IsUserOnSupportedTabletDevice();
				// Zone roles are ordered by their number of flags, fewest first.
				IEnumerable<PermissionSet> reviewZoneRoles = allowDoZones
															 ? AppManager.PermissionSets.ListReviewZoneRoles(LoginContext).OrderBy(r => r.Flags.Count)
															 : Enumerable.Empty<PermissionSet>();
				var participantModels = Shared.CreateParticipantModels(AppManager, participants, colors, reviewRoles, reviewZoneRoles.ToList());

				SettingsDTO reviewZoneDefaultRoleSetting = BSManager.SystemSettings.GetSettings(LoginContext, "Review", autoRefreshModel.ReviewId, "ReviewZoneDefaultRole", false);
				var allowShowZones = BSManager.Reviews.AllowShowZone(LoginContext, autoRefreshModel.ReviewId, autoRefreshModel.DocumentId);
				// A default zone model is built only when zones may be shown; otherwise the client
				// receives null.
				EditDTO reviewZone = allowShowZones
												 ? Shared.CreateDefaultReviewZoneModel(participants, reviewZoneDefaultRoleSetting)
												 : null;

				// Zone queries below use subject id 0 when the caller may edit zones, and the
				// caller's own id otherwise.
				int subjectId = allowDoZones ? 0 : LoginContext.SubjectId;

				#endregion

				#region Review Zone Changed.

				bool reviewZoneStyleChanged = false;
				bool hasDefaultZoneRoleChanged = false;
				// Zone state is compared only when zones are shown. A style change means any zones
				// returned for the client's last refresh time, any of the client's zone ids
				// reported deleted, or a change in the caller's zone role.
				if (allowShowZones)
				{
					bool hasNewReviewZone = BSManager.Edits.GetReviewZones(LoginContext, autoRefreshModel.ReviewId, autoRefreshModel.DocumentId, doc.ModificationCount, subjectId, Convert.ToDateTime(autoRefreshModel.LastRefreshedDateTime)).Any();
					var hasReviewZoneDeleted = BSManager.Edits.HasDeletedZones(LoginContext, autoRefreshModel.ReviewId, autoRefreshModel.DocumentId, autoRefreshModel.CurrentZoneIds);
					var participant = participants.Find(x => x.SubjectId == LoginContext.SubjectId);
					hasDefaultZoneRoleChanged = HasDefaultZoneRoleChanged(participant, autoRefreshModel.ZoneRoles);

					reviewZoneStyleChanged = hasNewReviewZone || hasReviewZoneDeleted || hasDefaultZoneRoleChanged;
				}

				ParagraphZonePermissionDTO defaultZoneParagraphPermission = null;
				List<EditDTO> reviewZones = null;
				List<ParagraphZonePermissionDTO> zoneParagraphPermissionSets = null;
				bool shouldTriggerContentChange = false;
				// On a style change, the full zone list is reloaded from DateTime.MinValue along
				// with the default and per-paragraph permissions. Otherwise the three lists stay
				// null and no content change is triggered.
				if (reviewZoneStyleChanged)
				{
					reviewZones = BSManager.Edits.GetReviewZones(LoginContext, autoRefreshModel.ReviewId, autoRefreshModel.DocumentId, doc.ModificationCount, subjectId, DateTime.MinValue).ToList();
					defaultZoneParagraphPermission = BSManager.Edits.GetDefaultParagraphZonePermission(LoginContext, LoginContext.SubjectId, autoRefreshModel.ReviewId);
					zoneParagraphPermissionSets = BSManager.Edits.GetParagraphZonePermissions(LoginContext, LoginContext.SubjectId, autoRefreshModel.ReviewId, autoRefreshModel.DocumentId, doc.ModificationCount).ToList();
					shouldTriggerContentChange = TriggerContentChange(autoRefreshModel, hasDefaultZoneRoleChanged, defaultZoneParagraphPermission, zoneParagraphPermissionSets);
				}

				#endregion

				var result = Shared.CreateAutoRefreshModel(now,
				                                           doc.ModificationCount,
				                                           updatedParagraphModels,
				                                           visibleUpdatedParagraphModel,
				                                           commentModels,
				                                           deletedCommentIds,
				                                           participantModels,
				                                           reviewZone,
				                                           reviewZones,
				                                           shouldTriggerContentChange,
														   defaultZoneParagraphPermission,
														   zoneParagraphPermissionSets);
				
				// Reached only when the refresh succeeds, so a failing poll does not keep the
				// external session alive.
				BSManager.SystemConnector.KeepAliveExternalSession(LoginContext); //refresh external session
				
				return Json(result);
			}
			catch (TaraUserException e)
			{
				// Same error shape as Load, typed for an auto-refresh result.
				return Json(new GeneralSaveResultModel<AutoRefreshResultModel>(false, null, e.UserMessage));
			}
			catch (Exception e)
			{
				ErrorInfo info = HandleException(e);
				return Json(new GeneralSaveResultModel<AutoRefreshResultModel>(false, null, String.Format(Resources.ReviewMVC.UnexpectedError, info.ErrorId)));
			}
		}

		/// <summary>
		/// Tells the client to reload content when paragraph visibility changed, in three cases.
		/// First, the default permission is absent or allows viewing and the hidden paragraph ids
		/// differ from the client's. Second, the default zone role changed and either the default
		/// permission hides, or the caller's role in the client's map is a hidden role. Third, the
		/// default permission hides and the visible zone paragraphs differ from the client's.
		/// </summary>
		private bool TriggerContentChange(AutoRefreshModel autoRefreshModel,
										  bool hasDefaultZoneRoleChanged,
										  ParagraphZonePermissionDTO defaultZoneParagraphPermission,
										  List<ParagraphZonePermissionDTO> zoneParagraphPermissionSets)
		{
			if ((defaultZoneParagraphPermission == null || defaultZoneParagraphPermission.AllowView)
				&& HasDifferentParagraphIds(autoRefreshModel.HiddenParagraphIds, zoneParagraphPermissionSets, p => !p.AllowView))
			{
				return true;
			}

			bool isDefaultZoneRoleHidden = defaultZoneParagraphPermission != null && !defaultZoneParagraphPermission.AllowView;
			if (hasDefaultZoneRoleChanged)
			{
				if (isDefaultZoneRoleHidden || (autoRefreshModel.ZoneRoles != null && IsHiddenZoneRole(GetZoneRoleBySubjectId(LoginContext.SubjectId, autoRefreshModel.ZoneRoles))))
				{
					return true;
				}
			}

			if (isDefaultZoneRoleHidden && HasDifferentParagraphIds(autoRefreshModel.VisibleZoneParagraphIds, zoneParagraphPermissionSets, p => p.AllowView))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Compares as sets, so order and duplicates do not matter, and a null client list counts
		/// as empty. For example, client [p1,p2] against matches p2,p1,p1 gives false, while client
		/// null against one match gives true.
		/// </summary>
		private static bool HasDifferentParagraphIds(string[] oldParagraphIds, List<ParagraphZonePermissionDTO> zoneParagraphPermissionSets, System.Func<ParagraphZonePermissionDTO, bool> criteria)
		{
			var zoneParagraphIds = new List<string>();
			foreach (var paragraphZonePermissionDTO in zoneParagraphPermissionSets)
			{
				if (criteria(paragraphZonePermissionDTO))
				{
					zoneParagraphIds.Add(paragraphZonePermissionDTO.ParagraphId);
				}
			}

			var oldParagraphIdHashSet = new HashSet<string>(oldParagraphIds ?? new string[] { });
			return !oldParagraphIdHashSet.SetEquals(zoneParagraphIds);
		}

		/// <summary>
		/// For only existing participants.
		/// </summary>
		private static bool HasDefaultZoneRoleChanged(ParticipantDTO participant, IReadOnlyDictionary<string, string> zoneRoles)
		{
			// A caller with no participant record never reports a change.
			if (participant == null)
			{
				return false;
			}

			// When the client sent no zone roles, any zone role on the participant counts as a
			// change.
			if (zoneRoles == null)
			{
				return participant.ReviewZoneRole != null;
			}

			// Keys are subject ids as decimal strings. A server null equals a client empty string,
			// so null against "" is no change, while "Editor" against "" is a change.
			var foundIt = zoneRoles.TryGetValue(participant.SubjectId.ToString(), out var oldZoneRole);
			if (foundIt)
			{
				var newZoneRoleText = participant.ReviewZoneRole ?? ""; // convert nulls into empty string.
				return newZoneRoleText != oldZoneRole;
			}

			//  Found a new participant
			return true;
		}

		/// <summary>
		/// Returns null when the subject id is not a key, and IsHiddenZoneRole treats null as not
		/// hidden.
		/// </summary>
		private string GetZoneRoleBySubjectId(int subjectId, IReadOnlyDictionary<string, string> zoneRoles)
		{
			var zoneRole = zoneRoles.TryGetValue(subjectId.ToString(), out var role);
			if (zoneRole)
			{
				return role;
			}
			return null;
		}

		private bool IsHiddenZoneRole(string zoneRole)
		{
			// A role is hidden when it is non-empty and its zone permission set lacks do-review
			// permission. A null or empty role never counts as hidden.
			return !string.IsNullOrEmpty(zoneRole) && !AppManager.PermissionSets.GetReviewZoneRole(zoneRole).HasDoReviewPermission;
		}

		/// <summary>
		/// Finds the caller's participant record and the Review permission set whose Title equals
		/// its Role, then saves status P when AllowParticipantStatusToInProgress agrees.
		/// </summary>
		private void SetParticipantToInProgress(ReviewDTO review, string mode)
		{
			ParticipantDTO participantDto = BSManager.Participants.GetParticipant(LoginContext, review.ObjectId, LoginContext.SubjectId, true);
			PermissionSetDTO permissionSet = participantDto != null ?
				BSManager.Authorization.ListPermissionSets("Review").FirstOrDefault(p => participantDto.Role == p.Title) :
				null;
			if (participantDto != null && AllowParticipantStatusToInProgress(review, mode, participantDto, permissionSet))
			{
				participantDto.Status = "P";
                BSManager.Participants.SaveParticipant(LoginContext, participantDto);
			}
		}

		/// <summary>
		/// True only for a saved participant (ObjectId not 0) whose status is not already P, C or F
		/// and who is not the review owner. The review's status must not be T, and the role must
		/// map to a permission set that is not internal.
		/// </summary>
		public bool AllowParticipantStatusToInProgress(ReviewDTO review, string mode, ParticipantDTO participant, PermissionSetDTO permissionSet)
		{
			return participant != null &&
				participant.ObjectId != 0 &&
				!participant.Status.Equals("P") &&
				!participant.Status.Equals("C") &&
				!participant.Status.Equals("F") &&
				participant.SubjectId != review.OwnerId &&
				!review.Status.Equals("T") &&
				permissionSet != null && !permissionSet.Internal;
		}
	}
}
