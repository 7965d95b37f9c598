/*
 * Static helpers for the review pages that turn business-service results into view models and into
 * render or comment-query parameters. CreateConfigModel builds the configuration that
 * CreateReviewModel then takes in. CreateReviewModel combines review, document, participant and
 * permission DTOs with service checks for licence, zones and configuration, and its overload adds
 * rendered HTML, resolved header/footer sections and zones. The comment helpers turn paragraph
 * comment DTOs into paragraph, thread and comment arrays, then resolve mention placeholders across
 * the whole set. The proposed-change helpers compare tracked comment ids with the latest ones to
 * choose which paragraphs to render again.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.CommentCategory;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models;
using ReviewSharedDataModels = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Xml;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared
{
    /// <summary>
    /// Holds only static members and no state. Every method works on its arguments and the
    /// business-service interface passed in, so calls can be made in any order except where one
    /// method's output feeds another, as the config model feeds CreateReviewModel.
    /// </summary>
    public class Shared
    {
        #region ** ConstructClassicInterface **
        /// <summary>
        /// Builds the app-relative address of the classic page. An exitMode of exactly "quit"
        /// (case-sensitive) selects the loaddocumentandquit action; any other value, null included,
        /// gives loaddocument. A null documentId formats as nothing, so documentid= is left blank,
        /// and switchToClassic is written as lowercase "true" or "false". Example: (5, 9, "v1",
        /// true, "quit") gives
        /// ~/Main/Default.aspx?action=loaddocumentandquit&amp;reviewid=5&amp;documentid=9&amp;switchToClassic=true&amp;vid=v1.
        /// </summary>
        public static string ConstructClassicInterface(int reviewId, int? documentId, string vid, bool switchToClassic, string exitMode)
        {
            var action = "loaddocument";
            if (exitMode == "quit")
            {
                action = "loaddocumentandquit";
            }

            return string.Format("~/Main/Default.aspx?action={0}&reviewid={1}&documentid={2}&switchToClassic={3}&vid={4}",
                action, reviewId, documentId, switchToClassic.ToString().ToLower(), vid);
        }

        /// <summary>
        /// A missing review is treated the same as a deleted one: null and Deleted equal to 1 both
        /// return true, and any other Deleted value returns false.
        /// </summary>
        public static bool IsReviewInRecycleBin(ReviewDTO reviewDto)
        {
            if (reviewDto == null || reviewDto.Deleted == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the exact, case-sensitive name "NavigationPanel" is recognised; every other setting
        /// type, null included, returns false.
        /// </summary>
        public static bool IsSettingForNewInterface(string settingType)
        {
            var newDptModeSettingsTypes = new List<string>();
            newDptModeSettingsTypes.Add("NavigationPanel");
            return newDptModeSettingsTypes.Where(s => s == settingType).Count() > 0;
        }

        /// <summary>
        /// Keys of the map are comment ids held as strings. Keys that don't parse as int are
        /// skipped, and the paragraph-id values are ignored. Example: {"12":"p3","x":"p4"} yields
        /// [12].
        /// </summary>
        public static IEnumerable<int> GetAllCommentIds(Dictionary<string, string> currentCommentIdsWithParagraphIds)
        {
            List<int> allCommentIds = new List<int>();
            foreach (string key in currentCommentIdsWithParagraphIds.Keys)
            {
                int intKey;
                if (int.TryParse(key, out intKey))
                {
                    allCommentIds.Add(intKey);
                }
            }

            return allCommentIds;
        }

        /// <summary>
        /// Returns the paragraph id of every given comment that carries a proposed change, in input
        /// order and with repeats kept. The result is a lazy query, so it is evaluated again each
        /// time it is enumerated.
        /// </summary>
        public static IEnumerable<string> GetUpdatedProposeChangeParagraphId(ReviewSharedDataModels.CommentModel[] arrCommentModel)
        {
            return from c in arrCommentModel
                   where c.HasProposedChange
                   select c.ParagraphId;
        }

        /// <summary>
        /// Finds the paragraphs whose proposed-change comments are gone. The numeric keys of the
        /// current map are compared with latestCommentIds, and each id reported as deleted is
        /// mapped back to its paragraph. The lookup uses the id's plain int text, so keys must be
        /// written that way ("42", not "042") or the dictionary indexer throws. Example: current
        /// {"4":"p1","6":"p2"} and latest [6] give ["p1"].
        /// </summary>
        public static IEnumerable<string> GetDeletedProposeChangeParagraphId(Dictionary<string, string> currentProposedChangeIdsWithParagraphIds, int[] latestCommentIds)
        {
            #region -- Work Out the proposed changes that are removed, find out the remaining prop changes --
            List<int> currentProCommentIds = new List<int>();
            foreach (string key in currentProposedChangeIdsWithParagraphIds.Keys)
            {
                int intKey;
                if (int.TryParse(key, out intKey))
                {
                    currentProCommentIds.Add(intKey);
                }
            }

            // Find out the current comments that no longer exists after checking with the latest updated ids
            IEnumerableUtils.IEnumerableDifference<int> commentIdCompareResult = IEnumerableUtils.GetDifferences(currentProCommentIds, latestCommentIds);

            List<string> deletedProposedChangePara = new List<string>();
            foreach (int deleteItem in commentIdCompareResult.DeletedItems)
            {
                deletedProposedChangePara.Add(currentProposedChangeIdsWithParagraphIds[deleteItem.ToString()]);
            }

            return deletedProposedChangePara;
            #endregion
        }

        /// <summary>
        /// Gathers every paragraph whose proposed-change rendering may be stale. These are the
        /// paragraphs of updated comments carrying a proposed change, the paragraphs whose tracked
        /// proposed-change comments vanished from latestCommentIds, and the tracked paragraphs that
        /// paragraphCommentDTOs now report as having no comments. The three sets are merged without
        /// duplicates. Example: an update in p1, comment 4 (in p2) gone, and tracked p3 now empty
        /// give [p1, p2, p3].
        /// </summary>
        public static List<string> GetUpdateAndDeleteProposeChangeParagraphId(int[] latestCommentIds, ParagraphCommentDetailsDTO[] paragraphCommentDTOs, ReviewSharedDataModels.CommentModel[] updatedComments, Dictionary<string, string> currentProposedChangeIdsWithParagraphIds)
        {
            #region -- Obtain the updated Paragraph Ids --
            var updatedPara = GetUpdatedProposeChangeParagraphId(updatedComments);
            #endregion

            #region -- Obtain the deleted comments Paragraph Ids --
            IEnumerable<string> deletedProposedChangePara = GetDeletedProposeChangeParagraphId(currentProposedChangeIdsWithParagraphIds, latestCommentIds);
            #endregion

            #region -- Remove all the para ids which have no existing comments. e.g comments were merged --
            // A paragraph counts as empty only when it is listed with an empty Comments
            // collection; paragraphs absent from paragraphCommentDTOs are not counted.
            string[] noCommentsParagraphIds = (from p in paragraphCommentDTOs
                                               where !p.Comments.Any()
                                               select p.ParagraphId).ToArray();

            // Selects tracked paragraph ids, not comment ids, because the result names paragraphs
            // to render. A paragraph tracked under several comments appears once per comment here,
            // and the union below removes the repeats.
            var leftOverProposeParaId = from pp in currentProposedChangeIdsWithParagraphIds
                                        where noCommentsParagraphIds.Contains(pp.Value)
                                        select pp.Value;
            #endregion

            var combinedParaIds = updatedPara.Union(deletedProposedChangePara).Union(leftOverProposeParaId).Distinct();
            return combinedParaIds.ToList<string>();
        }

        /// <summary>
        /// Extends the deleted ids with every tracked comment whose paragraph is now reported
        /// empty, so those comments are reported as deleted too. Non-numeric keys are skipped.
        /// Example: deleted [5] and tracked {"7":"p2","8":"p3"}, with p2 empty, give [5, 7].
        /// </summary>
        public static int[] RefineDeletedCommentIds(int[] deletedCommentIds, Dictionary<string, string> currentCommentIdsWithParagraphIds, ParagraphCommentDetailsDTO[] paragraphCommentDTOs)
        {
            string[] noCommentsParagraphIds = (from p in paragraphCommentDTOs
                                               where !p.Comments.Any()
                                               select p.ParagraphId).ToArray();
            var leftOverCommentIds = from cp in currentCommentIdsWithParagraphIds
                                     where noCommentsParagraphIds.Contains(cp.Value)
                                     let id = int.TryParse(cp.Key, out var parsedId) ? parsedId : (int?)null
                                     where id.HasValue
                                     select id.Value;
            // Union keeps first-seen order and drops repeats, so the explicitly deleted ids come
            // first and the added ones follow.
            return deletedCommentIds.Union(leftOverCommentIds).Distinct().ToArray();

        }
        #endregion

        #region ** GetUpdatedParagraphModel **
        /// <summary>
        /// Single-paragraph form of GetUpdatedParagraphModels. Returns null when the service sends
        /// back no paragraph content. trackedChangeMode defaults to "O" and is passed through
        /// unchanged.
        /// </summary>
        public static ParagraphHtmlDTO GetUpdatedParagraphModel(BSInterface.BSInterface BSManager, LoginContext loginContext, string rootUrl, int reviewId, int documentId, string paragraphId, int[] selectedCommentIdsForTrackChangeRendering, FilterModel filter, string trackedChangeMode = "O")
        {
            return GetUpdatedParagraphModels(BSManager, loginContext, rootUrl, reviewId, documentId,
                new List<string> { paragraphId }, selectedCommentIdsForTrackChangeRendering, filter, trackedChangeMode).FirstOrDefault();
        }

        /// <summary>
        /// Renders only the listed paragraphs: it builds render parameters with no start/end range,
        /// no document skeleton and no start or end ids, then asks the documents service for HTML.
        /// A null list passes null specific ids, so StartParagraphId and EndParagraphId are set
        /// instead, both to null.
        /// </summary>
        public static ParagraphHtmlDTO[] GetUpdatedParagraphModels(BSInterface.BSInterface BSManager, LoginContext loginContext, string rootUrl, int reviewId, int documentId,
            List<string> updatedParagraphIds, int[] selectedCommentIdsForTrackChangeRendering, FilterModel filter, string trackedChangeMode = "O")
        {
            var renderParams = CreateRenderParameters(reviewId, documentId, null, null,
                updatedParagraphIds == null ? null : updatedParagraphIds.ToArray(), false, rootUrl, trackedChangeMode,
                selectedCommentIdsForTrackChangeRendering, filter);
            var newContent = BSManager.Documents().GetDocumentContentsAsHtml(loginContext, renderParams);
            return newContent.ParagraphContents.ToArray();
        }
        #endregion

        #region ** CreateRenderParameters **

        /// <summary>
        /// Fills a rendering request. Specific paragraph ids take precedence: when they are given,
        /// startParaId and endParaId are ignored. A null filter leaves every filter field at its
        /// default. The filter's subject ids go into exactly one of ReplySubjectIds or SubjectIds,
        /// chosen by IncludeSubjectReplies, and become an empty array when IsSubjectNull is set.
        /// Example: IsSubjectNull false, SubjectIds [3] and IncludeSubjectReplies true set
        /// ReplySubjectIds to [3] and leave SubjectIds untouched.
        /// </summary>
        public static DocumentHtmlRenderingParamsDTO CreateRenderParameters(int reviewId, int? docId,
            string startParaId, string endParaId, string[] specificParagraphIdsToRender,
            bool isGenerateDocumentSkeleton, string rootUrl, string trackedChangeMode, int[] selectedCommentIdsForTrackChangeRendering,
            FilterModel filter)
        {
            var renderParams = new DocumentHtmlRenderingParamsDTO();
            renderParams.ReviewId = reviewId;
            renderParams.DocumentId = docId;
            if (specificParagraphIdsToRender == null)
            {
                renderParams.StartParagraphId = startParaId;
                renderParams.EndParagraphId = endParaId;
            }
            else
            {
                renderParams.SpecificParagraphIdsToRender = specificParagraphIdsToRender;
            }
            renderParams.ModificationCount = 0; // Force load the latest document
            renderParams.GenerateDocumentSkeleton = isGenerateDocumentSkeleton;
            renderParams.RootUrl = rootUrl;
            renderParams.TrackedChangeMode = trackedChangeMode;
            renderParams.SelectedCommentIdsForTrackChangeRendering = selectedCommentIdsForTrackChangeRendering;
            if (filter != null)
            {
                renderParams.CommentCategories = filter.CommentCategory;
                renderParams.IsCommentCategoryNull = filter.IsCommentCategoryNull;
                renderParams.CommentTypes = filter.CommentType;
                renderParams.Status = filter.Status;
                renderParams.IsStatusNull = filter.IsStatusNull;
                renderParams.ExcludeGeneralComments = filter.ExcludeGeneralComments;
                renderParams.GeneralCommentsOnly = filter.GeneralCommentsOnly;
                renderParams.UpdateDate = filter.UpdateDate;

                renderParams.IsSubjectNull = filter.IsSubjectNull;
                var subjectIds = renderParams.IsSubjectNull ? new int[0] : filter.SubjectIds;
                if (filter.IncludeSubjectReplies)
                    renderParams.ReplySubjectIds = subjectIds;
                else
                    renderParams.SubjectIds = subjectIds;
            }
            return renderParams;
        }
        #endregion

        #region ** CreateSectionModel **
        /// <summary>
        /// Turns section DTOs into section models with resolved headers and footers. Sections are
        /// processed from the highest SectionId down, and the same sorted list is handed to the
        /// header/footer search, so the nearest earlier section is found first. Each section gets a
        /// model even when it has no header or footer, section 1 is added if missing, and the
        /// result is returned in ascending SectionId order. Empty input yields only a section-1
        /// model.
        /// </summary>
        public static List<ReviewSharedDataModels.DocumentSectionModel> CreateSectionModel(IEnumerable<DocumentSectionDTO> lstDocumentSectionDTO)
        {
            var lstDocumentSectionModel = new List<ReviewSharedDataModels.DocumentSectionModel>();

            // ToList fixes the sorted order once, so every search call below walks the same
            // descending list.
            var sections = lstDocumentSectionDTO.OrderByDescending(s => s.SectionId).ToList();
            foreach (DocumentSectionDTO section in sections)
            {
                // The six calls cover each pairing of the first code (H or F) with the second (F,
                // O or E). A pairing with no match in this section or an earlier one adds nothing.
                SetHeaderAndFooter(lstDocumentSectionModel, sections, section, "H", "F");
                SetHeaderAndFooter(lstDocumentSectionModel, sections, section, "H", "O");
                SetHeaderAndFooter(lstDocumentSectionModel, sections, section, "H", "E");

                SetHeaderAndFooter(lstDocumentSectionModel, sections, section, "F", "F");
                SetHeaderAndFooter(lstDocumentSectionModel, sections, section, "F", "O");
                SetHeaderAndFooter(lstDocumentSectionModel, sections, section, "F", "E");

                // Runs after the header/footer calls so that a section with none of them still
                // gets a model; a model that already exists is left as it is.
                SetSectionParagraphs(lstDocumentSectionModel, section);
            }
            // This is also what gives empty input its single model, because no section model has
            // been created by then.
            AddGeneralCommentToFirstSection(lstDocumentSectionModel);
            return lstDocumentSectionModel.OrderBy(s => s.SectionId).ToList();
        }

        /// <summary>
        /// Ensures a model with SectionId 1 exists, creating one with IsFirstHeaderFooterEnabled
        /// false when it is missing; an existing model is not changed.
        /// </summary>
        private static void AddGeneralCommentToFirstSection(List<DocumentSectionModel> lstDocumentSectionModel)
        {
            var f = lstDocumentSectionModel.FirstOrDefault(s => s.SectionId == 1);
            if (f == null)
            {
                DocumentSectionModel firstDocumentSectionModel = new DocumentSectionModel()
                {
                    SectionId = 1,
                    IsFirstHeaderFooterEnabled = false
                };
                lstDocumentSectionModel.Add(firstDocumentSectionModel);
            }
        }

        /// <summary>
        /// Looks up the model for this section and adds a new one, built from the DTO's SectionId
        /// and IsFirstHFDifferent, only when none exists, so repeated calls never create
        /// duplicates.
        /// </summary>
        public static void SetSectionParagraphs(List<DocumentSectionModel> lstDocumentSectionModel, DocumentSectionDTO section)
        {
            bool isSectionExists = true;
            DocumentSectionModel sectionModel = lstDocumentSectionModel.FirstOrDefault(s => s.SectionId == section.SectionId);
            CheckIfDocumentSectionModelExist(section, ref isSectionExists, ref sectionModel);
            AddSectionModelToDocumentSectionModelList(lstDocumentSectionModel, isSectionExists, sectionModel);
        }

        // Headers and footers are inherited based on
        // 1. The same type (Header or footer)
        // 2. The same position (First Page, Odd Pages or Even Pages)
        // 3. When the header or footer of the section doesn't exist, search next section                
        public static void SetHeaderAndFooter(List<DocumentSectionModel> lstDocumentSectionModel, List<DocumentSectionDTO> sections, DocumentSectionDTO section, string position, string type)
        {
            // Resolves the entry from this section or from the closest earlier one. The returned
            // DTO's SectionId then decides below whether the model inherits its content or owns
            // it.
            DocumentHeaderFooterDTO headerFooter = SearchNextAvailableHeaderFooter(sections, section, position, type);
            if (headerFooter != null)
            {
                bool isSectionExists = true;
                // The model may already exist from an earlier call for the same section. The ref
                // helper reuses it, or creates one that is added to the list only after the
                // header/footer has been attached.
                DocumentSectionModel sectionModel = lstDocumentSectionModel.FirstOrDefault(s => s.SectionId == section.SectionId);
                CheckIfDocumentSectionModelExist(section, ref isSectionExists, ref sectionModel);
                HeaderFooterModel headerFooterModel = new HeaderFooterModel(sectionModel) { HFPosition = position, HFType = type };
                // An entry taken from an earlier section is marked inherited and points at that
                // entry's KeyId instead of copying its paragraph content; an entry from this
                // section keeps its own paragraph content. Example: for section 3 with no odd-page
                // entry, the one from section 2 is found, so IsInherit is true and ParentKeyId is
                // its KeyId. HtmlContent is copied in both cases.
                if (headerFooter.SectionId < section.SectionId)
                {
                    headerFooterModel.IsInherit = true;
                    headerFooterModel.ParentKeyId = headerFooter.KeyId;
                }
                else
                {
                    headerFooterModel.IsInherit = false;
                    headerFooterModel.ParagraphContent = headerFooter.ParagraphContents;
                }
                headerFooterModel.Contents = headerFooter.HtmlContent;
                sectionModel.HeaderFooters.Add(headerFooterModel);
                AddSectionModelToDocumentSectionModelList(lstDocumentSectionModel, isSectionExists, sectionModel);
            }
        }

        /// <summary>
        /// Scans the sections in the order given, which is descending SectionId when called from
        /// CreateSectionModel. It returns the first header/footer with matching position and type
        /// whose own SectionId does not exceed the target's, and null when nothing matches.
        /// Example: for target 3 and list [4, 3, 2], where only sections 4 and 2 hold a matching
        /// entry, an entry with SectionId 4 is excluded and the one with SectionId 2 is returned.
        /// </summary>
        public static DocumentHeaderFooterDTO SearchNextAvailableHeaderFooter(List<DocumentSectionDTO> sections, DocumentSectionDTO section, string position, string type)
        {
            foreach (DocumentSectionDTO s in sections)
            {
                DocumentHeaderFooterDTO headerFooter = s.HeaderFooters.FirstOrDefault(hf =>
                        hf.HFPosition == position
                        && hf.HFType == type
                        && hf.SectionId <= section.SectionId);
                if (headerFooter != null)
                {
                    return headerFooter;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the model only when CheckIfDocumentSectionModelExist had to create it. A model
        /// found by the lookup is already in the list and must not be added a second time.
        /// </summary>
        private static void AddSectionModelToDocumentSectionModelList(List<DocumentSectionModel> lstDocumentSectionModel, bool isSectionExists, DocumentSectionModel sectionModel)
        {
            if (!isSectionExists)
            {
                lstDocumentSectionModel.Add(sectionModel);
            }
        }

        /// <summary>
        /// Leaves the found model and the flag alone when a model was found. Otherwise it sets the
        /// flag to false and creates the model from the DTO. Callers start with isSectionExists
        /// true, so the flag is false only after a creation.
        /// </summary>
        private static void CheckIfDocumentSectionModelExist(DocumentSectionDTO section, ref bool isSectionExists, ref DocumentSectionModel sectionModel)
        {
            if (sectionModel == null)
            {
                isSectionExists = false;
                sectionModel = new DocumentSectionModel()
                {
                    SectionId = section.SectionId,
                    IsFirstHeaderFooterEnabled = section.IsFirstHFDifferent
                };
            }
        }
        #endregion

        #region ** CreateReviewModel **
        /// <summary>
        /// Builds the main page model. lstDocumentModel must contain the document whose id is
        /// renderParams.DocumentId, because its reference, feedback and PDF flags are read below.
        /// reviewDto, subjectDTO and participantPermissionDTO must be non-null, while
        /// participantDTO may be null. Later steps and the helper methods read values already set
        /// on reviewModel, such as ReviewId, IsOwner, IsOfflineMode and Status, so the assignments
        /// should keep their order.
        /// </summary>
        public static ReviewSharedDataModels.ReviewModel CreateReviewModel(ReviewDTO reviewDto,
            bool debugMode,
            string mode,
            string exitMode,
            bool switchToNewUI,
            LoginContext loginContext,
            DocumentHtmlRenderingParamsDTO renderParams,
            SubjectDTO subjectDTO,
            ParticipantDTO participantDTO,
            ParticipantPermissionDTO participantPermissionDTO,
            List<ReviewSharedDataModels.DocumentModel> lstDocumentModel,
            ConfigModel configModel,
            List<CommentModel[][]> commentModels,
            List<ParticipantDTO> lstParticipant,
            XmlDocument participantColors,
            List<SettingsDTO> lstReviewActivity,
            string vid,
            string language,
            BSInterface.BSInterface BSManager,
            AppManager appManager)
        {
            ReviewSharedDataModels.ReviewModel reviewModel = new ReviewSharedDataModels.ReviewModel();
            reviewModel.NotificationMessages = new List<NotificationMessageModel>();
            reviewModel.DebugMode = debugMode;
            reviewModel.Config = configModel;
            // Copies the caller's list, so adding to or removing from either list later does not
            // affect the other; the DocumentModel items themselves are shared.
            reviewModel.AllDocuments = new List<DocumentModel>(lstDocumentModel);
            reviewModel.CurrentActiveDocument = new ActiveDocumentModel();
            reviewModel.CurrentActiveDocument.Document = reviewModel.AllDocuments.FirstOrDefault(d => d.DocumentId == renderParams.DocumentId);
            reviewModel.CurrentActiveDocument.Comments = commentModels;

            SubjectModel Subject = new SubjectModel();
            Subject.SubjectId = subjectDTO.ObjectId;
            Subject.FullName = subjectDTO.FullName;
            reviewModel.Subject = Subject;
            reviewModel.ReviewId = renderParams.ReviewId;
            reviewModel.Status = reviewDto.Status;
            reviewModel.VId = vid;
            reviewModel.Mode = mode;
            reviewModel.CloseOnExit = StringUtils.EqualsForInvariantCulture(exitMode, "quit");
            reviewModel.SwitchToNewUI = switchToNewUI;
            reviewModel.IsReferenceMode = StringUtils.EqualsForInvariantCulture(mode, "reference");
            reviewModel.IsOwner = participantPermissionDTO.IsOwner;
            // Wrapped in Lazy so the sub-review check, which can make two service calls, runs only
            // when both reference checks on the next line are false. The notification choice
            // further down reuses its result without calling the services again.
            var isSubReviewOwnerReadonlyMode = new Lazy<bool>(() => IsSubReviewOwnerReadOnlyMode(loginContext, BSManager, reviewModel));

            // Read-only applies in reference mode, for a reference document, or when
            // IsSubReviewOwnerReadOnlyMode holds. This flag feeds allowEditDocument below, which
            // gates most of the edit permissions.
            reviewModel.IsReadonlyMode = reviewModel.IsReferenceMode || reviewModel.CurrentActiveDocument.Document.IsReferenceDocument || isSubReviewOwnerReadonlyMode.Value;
            reviewModel.ReferenceModeName = "reference";
            // A null participant gives 0.
            reviewModel.CurrentParticipantId = participantDTO == null ? 0 : participantDTO.ObjectId;
            reviewModel.LoadingMessage = Resources.ReviewMVC.LoadingDocumentPleaseWait;
            reviewModel.IsOfflineMode = BSManager.ServerInfo().IsInOfflineMode();
            // Offline, both the subscription and the OEM checks are false without calling the
            // licence service, because && stops at the offline test.
            reviewModel.IsSubscriptionMode = !reviewModel.IsOfflineMode && BSManager.LicenseFiles().IsSubscriptionMode();
            reviewModel.IsOEMMode = !reviewModel.IsOfflineMode && BSManager.LicenseFiles().ServerMode() == "oem";
            // A new Guid is made on every model build, so two loads of the same review get
            // different values.
            reviewModel.ReviewGuid = Guid.NewGuid();
            reviewModel.AllowPublishSubReview = BSManager.Reviews().AllowPublishSubReview(loginContext, reviewModel.ReviewId);
            reviewModel.LinkedReviewId = BSManager.Reviews().GetLinkedReviewId(loginContext, reviewModel.ReviewId);
            reviewModel.ComparisonDocumentId = BSManager.Reviews().GetComparisonDocumentId(loginContext, reviewModel.CurrentActiveDocumentId);
            // Zone editing is refused on supported tablet devices even when the review service
            // allows it.
            reviewModel.AllowDoZone = BSManager.Reviews().AllowDoZone(loginContext, renderParams.ReviewId, reviewModel.CurrentActiveDocumentId) && !appManager.IsUserOnSupportedTabletDevice();
            reviewModel.AllowShowZone = BSManager.Reviews().AllowShowZone(loginContext, renderParams.ReviewId, reviewModel.CurrentActiveDocumentId);
            //Go to zone mode is similar as edit zone mode and should be accessible even when counter-party mode is false
            reviewModel.AllowGoToZoneMode = reviewModel.AllowDoZone || 
                (reviewDto.IsTemplate && BSManager.Reviews().AllowZoneByReviewAndDocument(loginContext, renderParams.ReviewId, reviewModel.CurrentActiveDocumentId));
            // Need to hide counter-party details (but show close button)
            reviewModel.SimplifyZoneBalloon = !participantPermissionDTO.IsOwner && !reviewDto.IsTemplate;
            // Template reviews hide every zone balloon, whatever the owner status.
            reviewModel.HideAllZoneBalloonInReviewMode = reviewDto.IsTemplate;

            // Zone roles are listed only when the user may edit zones, and they are sorted by
            // ascending flag count. Otherwise the set is empty, which also leaves every
            // participant with an empty list of valid zone roles below.
            var reviewZoneRoleSet = !reviewModel.AllowDoZone
                ? Enumerable.Empty<PermissionSet>()
                : appManager.PermissionSets.ListReviewZoneRoles(loginContext).OrderBy(r => r.Flags.Count);
            reviewModel.ReviewZoneRoles = reviewZoneRoleSet.Select(r => r.Title).ToList();
            // The value is -1 online; offline it is taken from server configuration, as
            // GetLastOnlineCommentId shows.
            reviewModel.LastOnlineCommentId = GetLastOnlineCommentId(appManager, reviewModel);

            // Both checks apply the tablet rule. allowDoZone makes the same service call as
            // AllowDoZone above, using reviewModel.ReviewId, which holds the same id as
            // renderParams.ReviewId.
            var allowZoneActions = BSManager.Reviews().AllowZoneActions(loginContext, reviewModel.ReviewId, reviewModel.CurrentActiveDocumentId) && !appManager.IsUserOnSupportedTabletDevice();
            var allowDoZone = BSManager.Reviews().AllowDoZone(loginContext, reviewModel.ReviewId, reviewModel.CurrentActiveDocumentId) && !appManager.IsUserOnSupportedTabletDevice();
            // True when the review's Status is anything other than "C", or when the user is the
            // author. It gates every zone action permission below together with allowZoneActions.
            var isReviewFinalised = reviewDto.Status != "C" || participantPermissionDTO.IsAuthor;
            // Every edit-type permission below is forced off in read-only mode, whatever the
            // participant's own permissions.
            var allowEditDocument = !reviewModel.IsReadonlyMode;

            // Edit roles of the current subject on this review and document. They go to
            // AllowDownloadOriginalDocument, where any role naming a zone role without do-review
            // permission blocks the download.
            var extendedEditRoleDtos = BSManager.Edits().ListExtendedEditRoles(loginContext, new ListExtendedEditRoleDTO()
            {
                ReviewId = reviewModel.ReviewId,
                DocumentId = reviewModel.CurrentActiveDocumentId,
                SubjectId = loginContext.SubjectId
            });

            // Each flag combines the participant's permission with mode rules. Offline mode
            // changes reopen, merge, revise, withdraw, author accept and author close through the
            // helpers below. Example: online, not read-only and participant AllowComment true
            // gives AllowComment true; in read-only mode the same participant gets false.
            var applyPermission = new AppliedPermissionModel();
            applyPermission.AllowChanges = allowEditDocument && participantPermissionDTO.AllowChanges;
            applyPermission.AllowReply = allowEditDocument && participantPermissionDTO.AllowReply;
            applyPermission.AllowComment = allowEditDocument && participantPermissionDTO.AllowComment;
            applyPermission.AllowProposeChange = allowEditDocument && participantPermissionDTO.AllowProposeChange;
            applyPermission.AllowAuthorAccept = AllowAuthorAccept(reviewModel, participantPermissionDTO, allowEditDocument);
            applyPermission.AllowAuthorClose = AllowAuthorClose(reviewModel, participantPermissionDTO, allowEditDocument);
            applyPermission.AllowDelete = allowEditDocument && participantPermissionDTO.AllowDelete;
            applyPermission.AllowReopen = AllowReopen(reviewModel, participantPermissionDTO, allowEditDocument);
            applyPermission.AllowMerge = AllowMerge(reviewModel);
            applyPermission.AllowRevise = AllowRevise(reviewModel, participantPermissionDTO);
            applyPermission.AllowWithdraw = AllowWithdraw(reviewModel, participantPermissionDTO);
            applyPermission.AllowGeneralComment = participantPermissionDTO.AllowGeneralComment;
            applyPermission.AllowReviewProperties = participantPermissionDTO.AllowReviewProperties;
            applyPermission.AllowViewReport = participantPermissionDTO.AllowViewReport;
            // The participant's view permission alone is not enough: AllowDownloadOriginalDocument
            // also checks offline mode, tablet use, the document type and zone roles. Downloading
            // with comments relies on the participant permission only.
            applyPermission.AllowViewOriginalDocument = participantPermissionDTO.AllowViewOriginalDocument &&
                AllowDownloadOriginalDocument(appManager, reviewModel, reviewModel.AllowShowZone, participantDTO, BSManager.ServerInfo().IsInOfflineMode(), appManager.IsUserOnSupportedTabletDevice(), extendedEditRoleDtos);
            applyPermission.AllowDownloadWithComments = participantPermissionDTO.AllowViewOriginalDocument;
            applyPermission.AllowCustomFiltering = participantPermissionDTO.AllowCustomFiltering;
            applyPermission.AllowUserSettings = participantPermissionDTO.AllowUserSettings;
            applyPermission.AllowDownload = participantPermissionDTO.AllowDownload;
            // Attachment rights take the already computed AllowComment as input, so this line must
            // stay after that assignment.
            applyPermission.AllowCommentAttachment = BSManager.Reviews().AllowCommentAttachment(loginContext, reviewModel.ReviewId, appManager.IsTabletModeAllowed(loginContext), applyPermission.AllowComment);
            applyPermission.AllowDeleteZones = allowDoZone;
            applyPermission.AllowEditZones = allowDoZone;
            // Each zone action needs zone actions allowed for this review and document off a
            // tablet, the status rule in isReviewFinalised, and the participant's matching
            // permission; all three must be true.
            applyPermission.AllowDownloadZones = allowZoneActions & isReviewFinalised && participantPermissionDTO.AllowDownloadZones;
            applyPermission.AllowUploadZones = allowZoneActions & isReviewFinalised && participantPermissionDTO.AllowUploadZones;
            applyPermission.AllowMakeReadOnlyZones = allowZoneActions & isReviewFinalised && participantPermissionDTO.AllowMakeReadOnlyZones;
            applyPermission.AllowCommmentsZones = allowZoneActions & isReviewFinalised && participantPermissionDTO.AllowCommmentsZones;
            applyPermission.AllowResetZones = allowZoneActions & isReviewFinalised && participantPermissionDTO.AllowResetZones;
            reviewModel.AppliedPermissions = applyPermission;
            reviewModel.IsAuthor = participantPermissionDTO.IsAuthor;

            // Exactly one source of notifications is used. The first is the reference-mode
            // warning; failing that, a viewer-only warning for the sub-review case; otherwise, the
            // participant's own permission messages converted to HTML with their cached flag. Both
            // fixed warnings are grouped as ReadonlyMode and pass true as the last argument.
            if (reviewModel.IsReferenceMode || reviewModel.CurrentActiveDocument.Document.IsReferenceDocument)
            {
                reviewModel.NotificationMessages.Add(new NotificationMessageModel(
                    NotificationMessageModel.Types.Warning,
                    Resources.ReviewMVC.ReferenceDocumentNotification,
                    NotificationGroups.ReadonlyMode.ToString(),
                    true
                    ));
            }
            else if (isSubReviewOwnerReadonlyMode.Value)
            {
                reviewModel.NotificationMessages.Add(new NotificationMessageModel(
                    NotificationMessageModel.Types.Warning,
                    Resources.ReviewMVC.ViewerOnlyNotification,
                    NotificationGroups.ReadonlyMode.ToString(),
                    true
                    ));
            }
            else
            {
                reviewModel.NotificationMessages.AddRange(participantPermissionDTO.NotificationMessages.Select(message => new NotificationMessageModel(
                    NotificationMessageModel.Types.Warning,
                    HtmlUtils.ConvertToHtmlFormat(message.Message),
                    NotificationGroups.ParticipantPermissions.ToString(),
                    message.IsCached
                )));
            }

            // Review roles are fetched even when the participant block below is skipped.
            var allReviewRoles = appManager.PermissionSets.ListReviewRoles(loginContext);
            // Participants, the default zone and the mention participants are built only when both
            // the participant list and the colour XML are supplied; otherwise they stay unset.
            if (lstParticipant != null && participantColors != null)
            {
                var listParticipantModel = CreateParticipantModels(appManager, lstParticipant, participantColors, allReviewRoles, reviewZoneRoleSet.ToList());
                reviewModel.Participants = listParticipantModel;
                var reviewZoneRoleSettingDto = BSManager.SystemSettings().GetSettings(loginContext, "Review", reviewModel.ReviewId, "ReviewZoneDefaultRole", false);
                // The default zone is built only when zones are visible. With an empty participant
                // list, CreateDefaultReviewZoneModel returns null anyway.
                reviewModel.DefaultReviewZone = reviewModel.AllowShowZone ? CreateDefaultReviewZoneModel(lstParticipant, reviewZoneRoleSettingDto) : null;
                reviewModel.MentionParticipants = CreateMentionParticipantModels(BSManager, loginContext, lstParticipant, commentModels);
            }

            if (lstReviewActivity != null)
            {
                // Each activity setting becomes a display row, with DateParam1 formatted as the
                // date and TextParam1 as the text. A null list leaves ReviewActivities unset.
                reviewModel.ReviewActivities = lstReviewActivity.Select((x) => new ReviewSharedDataModels.ReviewActivityModel() { DateTime = SharedUtils.FormatDateInternal(x.DateParam1), Text = x.TextParam1 }).ToList();
            }
            // Labels are localised resources, and the values are the status codes R, M, A and O.
            // Json.NET writes each pair as an object with Key and Value properties, so the page
            // receives an array such as [{"Key":label,"Value":"R"}, ...].
            KeyValuePair<string, string>[] participantFilterStatusOptions = 
                {   
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_StatusClosed, "R"),
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_StatusMerged, "M"),
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_StatusAccepted, "A"),
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_StatusOpen, "O")
                };
            reviewModel.CommentStatuses = JsonConvert.SerializeObject(participantFilterStatusOptions);

            KeyValuePair<string, string>[] participantFilterCommentTypeOptions = 
                {   
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_CommentTypeGeneral, "G"),
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_CommentTypeComment, "C"),
                    new KeyValuePair<string, string>(Resources.ReviewMVC.CustomFilter_CommentTypeProposedChange, "P")
                };
            // Serialised the same way as the status list, with the codes G, C and P.
            reviewModel.CommentTypes = JsonConvert.SerializeObject(participantFilterCommentTypeOptions);

            reviewModel.RegionalLanguage = language;
            reviewModel.LicenseText = BSManager.LicenseFiles().GetLicenseDisplayText(loginContext);
            reviewModel.ServerVersion = BSManager.ServerInfo().GetServerVersion();
            reviewModel.LoginContextId = loginContext.ContextId;
            // Seconds from now until the review's end date, measured with the server's local
            // clock. The value is negative once the end date has passed.
            reviewModel.DefaultDueDateTotalSeconds = (reviewDto.EndDate - DateTime.Now).TotalSeconds;
            // The configured value is multiplied by 1000 before it is stored, so a setting of 30
            // becomes 30000. Convert.ToInt32 gives 0 for a null value and throws for non-numeric
            // text.
            reviewModel.Config.CountDownTimerRefreshPeriodInSecond = (Convert.ToInt32(appManager.ServerConfig.GetConfig("Tara.Review.CountDownTimerRefreshPeriod"))) * 1000;

            // TA-11771
            if (BSManager.Configs().IsPermittedByConfiguration(loginContext, BSInterface.Configs.ObjectType.REVIEW, renderParams.ReviewId, "AllowReviewCountDownTimer") 
                    && !reviewModel.IsOfflineMode) reviewModel.Config.AllowCountDownTimer = true;
            else reviewModel.Config.AllowCountDownTimer = false;

            return reviewModel;
        }

        /// <summary>
        /// Decides whether the original file may be downloaded, checking in this order. Offline
        /// use, tablet use and feedback documents always refuse. Visible zones with no participant
        /// record allow. PDF documents allow. Otherwise the participant's zone role, if any, and
        /// every extended edit role that names a zone role must have do-review permission. Example:
        /// a non-PDF document where the participant's role has do-review but one edit role's zone
        /// role lacks it returns false.
        /// </summary>
        private static bool AllowDownloadOriginalDocument(AppManager appManager, ReviewModel reviewModel, bool allowShowZone, ParticipantDTO participantDTO, bool isInOfflineMode, bool isUserOnSupportedTabletDevice, ExtendedEditRoleDTO[] zones)
        {
            if (isInOfflineMode || isUserOnSupportedTabletDevice || reviewModel.CurrentActiveDocument.Document.IsFeedbackDocument)
            {
                return false;
            }
            if (allowShowZone && participantDTO == null) // TA-13530 Simplifying zone balloons - download file is always present in read-only mode
            {
                return true;
            }
            if (reviewModel.CurrentActiveDocument.Document.IsPDFFormat)
            {
                return true;
            }

            Selnomex.Tara.Shared.PermissionSet reviewRole = null;
            if (participantDTO != null && !string.IsNullOrWhiteSpace(participantDTO.ReviewZoneRole))
            {
                reviewRole = appManager.PermissionSets.GetReviewZoneRole(participantDTO.ReviewZoneRole);
            }

            // A participant without a zone role passes the first test. The second test fails as
            // soon as one edit role names a zone role without do-review permission.
            return (reviewRole == null || reviewRole.HasDoReviewPermission) && !zones.Any(z => !string.IsNullOrEmpty(z.ReviewZoneRole) && !appManager.PermissionSets.GetReviewZoneRole(z.ReviewZoneRole).HasDoReviewPermission);
        }

        /// <summary>
        /// Withdrawing is never allowed offline; online it follows the participant permission.
        /// </summary>
        private static bool AllowWithdraw(ReviewModel reviewModel, ParticipantPermissionDTO participantPermissionDto)
        {
            return reviewModel.IsOfflineMode ? false : participantPermissionDto.AllowWithdraw;
        }

        /// <summary>
        /// Offline, revising also requires review Status "C"; online only the participant
        /// permission counts.
        /// </summary>
        private static bool AllowRevise(ReviewModel reviewModel, ParticipantPermissionDTO participantPermissionDto)
        {
            return reviewModel.IsOfflineMode ? (participantPermissionDto.AllowRevise && reviewModel.Status == "C") : participantPermissionDto.AllowRevise;
        }

        /// <summary>
        /// Requires editing to be allowed and the participant permission, and is always false
        /// offline.
        /// </summary>
        private static bool AllowReopen(ReviewModel reviewModel, ParticipantPermissionDTO participantPermissionDto, bool allowEditDocument)
        {
            var allowReopen = allowEditDocument && participantPermissionDto.AllowReopen;
            return reviewModel.IsOfflineMode ? false : allowReopen;
        }

        /// <summary>
        /// Merging is allowed for everyone online, and offline only when the review Status is "C".
        /// No participant permission is consulted.
        /// </summary>
        private static bool AllowMerge(ReviewModel reviewModel)
        {
            return reviewModel.IsOfflineMode ? (reviewModel.Status == "C") : true;
        }

        /// <summary>
        /// In both modes, editing must be allowed and the participant must hold the permission.
        /// Offline, closing additionally needs review Status "C".
        /// </summary>
        private static bool AllowAuthorClose(ReviewModel reviewModel, ParticipantPermissionDTO participantPermissionDto, bool allowEditDocument)
        {
            var allowAuthorClose = allowEditDocument && participantPermissionDto.AllowAuthorClose;
            return reviewModel.IsOfflineMode ? (allowAuthorClose && reviewModel.Status == "C") : allowAuthorClose;
        }

        /// <summary>
        /// Same rule as AllowAuthorClose, applied to the accept permission.
        /// </summary>
        private static bool AllowAuthorAccept(ReviewModel reviewModel, ParticipantPermissionDTO participantPermissionDto, bool allowEditDocument)
        {
            var allowAuthorAccept = allowEditDocument && participantPermissionDto.AllowAuthorAccept;
            return reviewModel.IsOfflineMode ? (allowAuthorAccept && reviewModel.Status == "C") : allowAuthorAccept;
        }

        /// <summary>
        /// -1 means online. Offline, the configured next id is used, and int.Parse throws when that
        /// entry is missing or not numeric.
        /// </summary>
        private static int GetLastOnlineCommentId(AppManager appManager, ReviewModel reviewModel)
        {
            int lastOnlineCommentId = -1;
            if (reviewModel.IsOfflineMode)
            {
                lastOnlineCommentId = int.Parse(appManager.ServerConfig.GetConfig("Tara.Offline.Client.NextId"));
            }
            return lastOnlineCommentId;
        }

        private static bool IsSubReviewOwnerReadOnlyMode(LoginContext loginContext, BSInterface.BSInterface bsManager, ReviewModel reviewModel)
        {
            // IsOwner is assigned in CreateReviewModel before the Lazy above is read, so this
            // check sees the participant's owner flag.
            if (reviewModel.IsOwner) return false;
            // Returns true only for a non-owner, with this configuration enabled for the review,
            // who has at least one sub-review on it. Each check returns early, so the sub-review
            // count is requested only when the configuration permits.
            if (!bsManager.Configs().IsPermittedByConfiguration(loginContext, BSInterface.Configs.ObjectType.REVIEW, reviewModel.ReviewId, "SubReviewOwnerReadOnlyInMasterReview")) return false;
            if (bsManager.Participants().GetParticipantsSubReviewCountByReviewId(loginContext, loginContext.SubjectId, reviewModel.ReviewId, true) == 0) return false;

            return true;
        }
        /// <summary>
        /// Overload used when rendered HTML is available. It builds the base model, then adds the
        /// document header, skeleton, sections, paragraphs, hyperlinks and, when zones are visible,
        /// the zones. html must not be null; html.Sections may be null and is then treated as
        /// empty.
        /// </summary>
        public static ReviewModel CreateReviewModel(ReviewDTO reviewDto,
            bool debugMode,
            string mode,
            string exitMode,
            bool switchToNewUI,
            LoginContext loginContext,
            DocumentHtmlRenderingParamsDTO renderParams,
            SubjectDTO subjectDTO,
            ParticipantDTO participantDTO,
            ParticipantPermissionDTO ParticipantPermissionDTO,
            List<DocumentModel> lstDocumentModel,
            ConfigModel configModel,
            DocumentHtmlDTO html,
            List<CommentModel[][]> commentModels,
            List<ParticipantDTO> lstParticipant,
            XmlDocument participantColors,
            List<SettingsDTO> lstReviewActivity,
            string vid,
            string language,
            BSInterface.BSInterface BSManager,
            AppManager appManager)
        {
            var reviewModel = CreateReviewModel(reviewDto, debugMode, mode, exitMode, switchToNewUI, loginContext, renderParams, subjectDTO,
                participantDTO, ParticipantPermissionDTO, lstDocumentModel, configModel, commentModels,
                lstParticipant, participantColors, lstReviewActivity, vid, language, BSManager, appManager);

            // Incremental loading adds an info notice grouped as PartialLoading, passing false as
            // the last argument, unlike the read-only warnings.
            if (html.RequiresIncrementalLoading)
            {
                reviewModel.NotificationMessages.Add(new NotificationMessageModel(
                    NotificationMessageModel.Types.Info,
                    HtmlUtils.ConvertToHtmlFormat(Resources.ReviewMVC.IncrementalLoadingNotification),
                    nameof(NotificationGroups.PartialLoading),
                    false
                    ));

            }

            reviewModel.CurrentActiveDocument.DocumentHeader = html.DocumentHeader;
            reviewModel.CurrentActiveDocument.DocumentSkeleton = html.DocumentSkeleton;
            reviewModel.CurrentActiveDocument.HasAnyParagraphWithNativeChangesOrComments = html.HasAnyParagraphWithNativeChangesOrComments;
            reviewModel.CurrentActiveDocument.Sections = CreateSectionModel(html.Sections ?? Enumerable.Empty<DocumentSectionDTO>());
            reviewModel.CurrentActiveDocument.ParagraphContents = html.ParagraphContents;
            reviewModel.CurrentActiveDocument.Hyperlinks = html.Hyperlinks;
            reviewModel.CurrentActiveDocument.IsEvenOddHeaderFooterEnabled = html.IsEvenHFDifferent;
            if (reviewModel.AllowShowZone)
            {
                // Users who cannot edit zones but have a participant record get zones for their
                // own subject id; zone editors and users without a participant record pass 0.
                var editRoleSubjectId = !reviewModel.AllowDoZone && participantDTO != null ? subjectDTO.ObjectId : 0;
                // Get a list of all zones that will be applicable (OR the flags for all zones that effect a paragraph and icons appropriately)
                reviewModel.CurrentActiveDocument.Zones = BSManager.Edits().GetReviewZones(loginContext, reviewDto.ObjectId, reviewModel.CurrentActiveDocument.Document.DocumentId, reviewModel.CurrentActiveDocument.Document.ModificationCount, editRoleSubjectId, DateTime.MinValue).ToList();
                // When any zone lets this user edit in Word as a contributor and is not in the
                // CancelDigestMismatchReset state, the navigation panel opens on zones by default.
                // The == true comparison makes a null Zones list count as no match.
                if (reviewModel.CurrentActiveDocument.Zones?.Any(z => z.IsEditInWordEnabled && z.ZoneStatus != BSInterface.StatusCodes.ZoneStatus.CancelDigestMismatchReset && z.EditRoleDTOs.Any(e => e.SubjectId == loginContext.SubjectId && e.IsContributor)) == true)
                {
                    reviewModel.Config.NavigationPanel.DefaultNavigation = "zone";
                }
            }

            return reviewModel;
        }
        #endregion

        #region ** CreateConfigModel **
        /// <summary>
        /// Builds the review page configuration from user settings, review and subject
        /// configurations and server configuration; CreateServerConfigModel then adds server-wide
        /// values. PrioritizedMaxParagraph is fixed at 1000, and the truncation values come from
        /// Truncation.Default.
        /// </summary>
        public static ConfigModel CreateConfigModel(LoginContext LoginContext, AppManager appManager, BSInterface.BSInterface BSManager, DocumentHtmlRenderingParamsDTO renderParams)
        {
            int reviewId = renderParams.ReviewId;
            ConfigModel configModel = new ConfigModel();
            configModel.PrioritizedMaxParagraph = 1000;

            configModel.MaximumWordsBeforeTruncation = Truncation.Default.MaximumWordsBeforeTruncation;
            configModel.MinimunWordsForTruncation = Truncation.Default.MinimunWordsForTruncation;
            configModel.Ellipsis = Truncation.Default.Ellipsis;

            ReviewSharedDataModels.NavigationPanelModel NavigationPanel = new ReviewSharedDataModels.NavigationPanelModel();
            var NavigationUserSettings = BSManager.SystemSettings().GetSettings(LoginContext, "Subject", LoginContext.SubjectId, "NavigationPanel", false);
            // Without a saved user setting, the panel is 300 wide and "pinned".
            NavigationPanel.Size = NavigationUserSettings != null ? NavigationUserSettings.IntParam1 : 300;
            NavigationPanel.State = NavigationUserSettings != null ? NavigationUserSettings.StringParam1 : "pinned";
            var DefaultNavigation = BSManager.Configs().GetConfiguration(LoginContext, BSInterface.Configs.ObjectType.SUBJECT, LoginContext.SubjectId, "ReviewDefaultNavigation");
            // The configuration result is dereferenced directly, so the service must return a
            // value for ReviewDefaultNavigation.
            NavigationPanel.DefaultNavigation = DefaultNavigation.StringParam1;
            configModel.NavigationPanel = NavigationPanel;

            bool isClassicUISupportedFileFormat = BSManager.Reviews().IsClassicUISupportedFileFormats(LoginContext, renderParams.ReviewId, renderParams.DocumentId);
            bool isClassicUIAllowed;
            // The server configuration must contain this entry, since First throws otherwise. A
            // value that does not parse as a bool leaves the flag false. The classic interface
            // also needs a supported file format.
            bool.TryParse(BSManager.ServerInfo().GetServerConfig().First(x => x.EntryName == "Tara.Review.AllowClassicInterface").EntryValue, out isClassicUIAllowed);
            configModel.AllowClassicInterface = isClassicUIAllowed && isClassicUISupportedFileFormat;

            var CommentNumber = BSManager.Configs().GetConfiguration(LoginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "CommentNumber");
            configModel.CommentNumberEnabled = CommentNumber.IsIntParam1True;

            configModel.AgreeDisagreeEnabled = BSManager.Configs().IsPermittedByConfiguration(LoginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "AllowAgreeDisagree");
            string[] acceptReasons = BSManager.Configs().GetAcceptCommentReasons(LoginContext, reviewId);
            // Blank categories get an empty Value but keep their displayed text. The projection is
            // lazy and runs when the list is enumerated.
            configModel.AcceptCommentReasons = acceptReasons.Select(s => new SelectListItem { Value = (SharedUtils.IsBlankCategory(s)) ? "" : s, Text = s });
            string[] closeReasons = BSManager.Configs().GetCloseCommentReasons(LoginContext, reviewId);
            configModel.CloseCommentReasons = closeReasons.Select(s => new SelectListItem { Value = (SharedUtils.IsBlankCategory(s)) ? "" : s, Text = s });

            // One default reason is fetched per reason code: A, C, W, MC and M, paired by the
            // property names with accept, close, withdraw, merge changes and merge.
            configModel.DefaultAcceptCommentReason = BSManager.ServerInfo().ReviewDefaultReason(LoginContext, BSInterface.Configs.ReasonCode.A.ToString(), reviewId);
            configModel.DefaultCloseCommentReason = BSManager.ServerInfo().ReviewDefaultReason(LoginContext, BSInterface.Configs.ReasonCode.C.ToString(), reviewId);
            configModel.DefaultWithdrawCommentReason = BSManager.ServerInfo().ReviewDefaultReason(LoginContext, BSInterface.Configs.ReasonCode.W.ToString(), reviewId);
            configModel.DefaultMergeChangesReason = BSManager.ServerInfo().ReviewDefaultReason(LoginContext, BSInterface.Configs.ReasonCode.MC.ToString(), reviewId);
            configModel.DefaultMergeReason = BSManager.ServerInfo().ReviewDefaultReason(LoginContext, BSInterface.Configs.ReasonCode.M.ToString(), reviewId);
            int autoRefreshRate = BSManager.Configs().GetAutoRefreshRate(LoginContext);
            configModel.AutoRefreshRate = autoRefreshRate;
            // A rate of -1 disables auto refresh; any other value, 0 included, enables it.
            configModel.AutoRefreshEnabled = !(autoRefreshRate == -1);

            var mandatoryCategorization = BSManager.Configs().GetConfiguration(LoginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "MandatoryCategorization");
            configModel.MandatoryCategorization = mandatoryCategorization.IsIntParam1True;

            var pdfReviewConfigConfiguration = BSManager.Configs().GetConfiguration(LoginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "PdfReviewConfig");
            // The comma-separated list is lowercased and split without trimming, so entries must
            // have no surrounding spaces to match. Example: "Annotation,StickyNote" turns on the
            // annotation and sticky-note buttons and sets the proposed-change and redaction
            // buttons to false.
            var pdfReviewConfigTrimmed = pdfReviewConfigConfiguration.StringParam1.ToLower(System.Globalization.CultureInfo.InvariantCulture).Split(',');
            if (pdfReviewConfigTrimmed.Length > 0)
            {
                configModel.AllowAnnotationButton = pdfReviewConfigTrimmed.Contains("Annotation".ToLower(System.Globalization.CultureInfo.InvariantCulture));
                configModel.AllowProposedChangeButton = pdfReviewConfigTrimmed.Contains("ProposedChange".ToLower(System.Globalization.CultureInfo.InvariantCulture));
                configModel.AllowRedactionButton = pdfReviewConfigTrimmed.Contains("Redaction".ToLower(System.Globalization.CultureInfo.InvariantCulture));
                configModel.AllowStickyNoteButton = pdfReviewConfigTrimmed.Contains("StickyNote".ToLower(System.Globalization.CultureInfo.InvariantCulture));
            }

            var importPdfAnnotations = BSManager.Configs().GetConfiguration(LoginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "ImportPdfAnnotations");
            // A missing configuration allows the import link; otherwise any non-zero IntParam1
            // allows it.
            configModel.AllowImportPdfAnnotationsLink = importPdfAnnotations == null ? true : importPdfAnnotations.IntParam1 != 0;

            var CommentSubCategoryDelimiter = BSManager.Configs().GetConfiguration(LoginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "CommentSubCategoryDelimiter");
            var commentCategories = BSManager.Configs().GetCommentCategory(LoginContext, reviewId);
            // Categories are prepared first, so the optional "<Blank>" entry appears both in the
            // drop-down list and in the multi-level HTML built from the same array.
            commentCategories = PrepCommentCategories(configModel.MandatoryCategorization, commentCategories);
            configModel.CommentCategories = commentCategories.Select(s => new SelectListItem { Value = (SharedUtils.IsBlankCategory(s)) ? "" : s, Text = s });
            // The delimiter configuration is dereferenced, so it must exist. Its StringParam1 is
            // handed to the parser and is also exposed on the config model.
            var commentCategoryHtmlParser = new CommentCategoryParser(CommentSubCategoryDelimiter.StringParam1);
            configModel.MultiLevelCommentCategories = commentCategoryHtmlParser.ParseAsHtml(commentCategories);
            configModel.CommentSubCategoryDelimiter = CommentSubCategoryDelimiter.StringParam1;
            configModel.EnableFileFormatsForUpload = BSManager.Configs().GetEnableFileFormatsForUpload(LoginContext);


            configModel.CommentStatusCodes = BSInterface.StatusCodes.GetCommentStatusDescriptionList(true).Select(pair => pair);
            // Defaults used when the subject has no QuickAccept configuration: quick and
            // with-reason actions are shown for both accept and close, accepting defaults to no
            // reason, and closing defaults to a reason.
            configModel.ShowQuickAccept = true;
            configModel.ShowAcceptWithReason = true;
            configModel.DefaultAcceptsWithReason = false;
            configModel.ShowQuickClose = true;
            configModel.ShowCloseWithReason = true;
            configModel.DefaultClosesWithReason = true;
            var configDto = BSManager.Configs().GetConfiguration(LoginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.SUBJECT, LoginContext.SubjectId, "QuickAccept");
            // StringParam1 is read as "On", "Off" or another value, and AllowOverride forces every
            // Show flag true. Without override, "On" shows only quick accept and quick close, with
            // no reason by default. "Off" shows only the with-reason actions and defaults both to
            // a reason. Any other value shows quick accept and both with-reason actions, hides
            // quick close, and defaults to a reason only for closing.
            if (configDto != null)
            {
                configModel.ShowQuickAccept = configDto.AllowOverride || configDto.StringParam1 != "Off";
                configModel.ShowAcceptWithReason = configDto.AllowOverride || configDto.StringParam1 != "On";
                configModel.DefaultAcceptsWithReason = configDto.StringParam1 == "Off";
                configModel.ShowQuickClose = configDto.AllowOverride || configDto.StringParam1 == "On";
                configModel.ShowCloseWithReason = configDto.AllowOverride || configDto.StringParam1 != "On";
                configModel.DefaultClosesWithReason = configDto.StringParam1 != "On";
            }
            var HelpURL = BSManager.ServerInfo().GetServerConfig().FirstOrDefault(x => x.EntryName == "HelpURL");
            // Every "../" is removed and "~/" is prefixed, turning a value such as "../a/b" into
            // "~/a/b". A missing entry gives an empty string. CreateServerConfigModel recomputes
            // the same value afterwards.
            configModel.HelpURL = (HelpURL != null) ? "~/" + HelpURL.EntryValue.Replace("../", "") : string.Empty;
            configModel.OptionalHelpURL = LoginContext.UserTypeRuntimePermission.Help_Url;

            // Returns the same instance it was given, with the server-wide values added.
            configModel = CreateServerConfigModel(appManager, BSManager, configModel);
            configModel.AllowToggleAddParagraph = BSManager.Configs().IsPermittedByConfiguration(LoginContext, BSInterface.Configs.ObjectType.WORKGROUP, LoginContext.WorkgroupId, "Beta.AddParagraph");
            return configModel;
        }

        /// <summary>
        /// Adds server-wide values to the given model and returns that same model. HelpURL is
        /// derived here exactly as in CreateConfigModel.
        /// </summary>
        public static ConfigModel CreateServerConfigModel(AppManager appManager, BSInterface.BSInterface BSManager, ConfigModel configModel)
        {
            var HelpURL = BSManager.ServerInfo().GetServerConfig().FirstOrDefault(x => x.EntryName == "HelpURL");
            configModel.HelpURL = (HelpURL != null) ? "~/" + HelpURL.EntryValue.Replace("../", "") : string.Empty;
            configModel.MaxUploadFileSizeLimitBytes = appManager.getMaxRequestLength();
            configModel.InlineEditorMaxParagraphThreshold = appManager.GetInlineEditorParagraphThreshold();
            configModel.RenderMaxPageThreshold = appManager.GetRenderMaxPageThreshold();
            configModel.ServerVersion = BSManager.ServerInfo().GetServerVersion();
            configModel.EnableTelemetry = appManager.EnableTelemetry;
            configModel.JalroroApplicationId = appManager.JalroroApplicationId;
            configModel.JalroroOrgId = appManager.JalroroOrgId;

            return configModel;
        }

        /// <summary>
        /// Puts "&lt;Blank&gt;" at the front when categorisation is mandatory, the list is
        /// non-empty and GetBlankCategory returns null or empty; otherwise the array is returned
        /// unchanged. Example: mandatory with ["A","B"] gives ["&lt;Blank&gt;","A","B"], and an
        /// empty array stays empty.
        /// </summary>
        public static string[] PrepCommentCategories(bool isMandatoryCategorization, string[] commentCategories)
        {
            if (isMandatoryCategorization && commentCategories.Length > 0)
            {
                var blank = SharedUtils.GetBlankCategory(commentCategories);
                if (string.IsNullOrEmpty(blank))
                {
                    // A new array is built, so the caller's array is left unmodified.
                    var newCommentCategories = new string[commentCategories.Length + 1];
                    newCommentCategories[0] = "<Blank>";
                    Array.Copy(commentCategories, 0, newCommentCategories, 1, commentCategories.Length);
                    commentCategories = newCommentCategories;
                }
            }

            return commentCategories;
        }
        #endregion

        #region ** CreateDocumentModel **
        /// <summary>
        /// Maps document DTOs to models. The feedback flag needs DocumentType exactly "FB", and the
        /// PDF flag needs FormatName exactly "PDF"; both comparisons are case-sensitive.
        /// </summary>
        public static List<DocumentModel> CreateDocumentModel(IEnumerable<DocumentDTO> lstDocumentDTO)
        {
            return lstDocumentDTO.Select(x => new DocumentModel()
            {
                DocumentId = x.ObjectId,
                DocumentName = x.Title,
                FileFormatName = x.FormatName,
                IsReferenceDocument = x.ReferenceOnly,
                IsFeedbackDocument = x.DocumentType == "FB",
                IsPDFFormat = x.FormatName == "PDF",
                FileName = x.FileName,
                PccGuid = x.PccGuid,
                ModificationCount = x.ModificationCount
            }).ToList();
        }
        #endregion

        #region ** CreateCommentParameters **
        /// <summary>
        /// Parameters for listing a document's comments with subject details and partial-selection
        /// updates but without original text. Like counts are requested only when agree/disagree is
        /// enabled. UpdateDate is set only when a date is given, so otherwise it keeps the DTO's
        /// default.
        /// </summary>
        public static ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, int loginContextSubjectId, bool isAgreeDisagreeEnabled, string[] forceUpdateParagraphIds = null, DateTime? filterByUpdateDate = null)
        {
            var listCommentParamsDTO = new ListCommentParamsDTO()
            {
                ReviewId = reviewId,
                DocumentId = documentId,
                ModificationCount = modificationCount,
                IncludeSubjectDto = true,
                UpdatePartialSelection = true,
                IncludeOriginalTextForComments = false,
                IncludeCommentLikeCount = isAgreeDisagreeEnabled,
                LoginContextSubjectId = loginContextSubjectId,
                ForceUpdateParagraphIds = forceUpdateParagraphIds
            };
            if (filterByUpdateDate.HasValue)
            {
                listCommentParamsDTO.UpdateDate = filterByUpdateDate.Value;
            }
            return listCommentParamsDTO;
        }

        /// <summary>
        /// Same as the overload above but restricted to one paragraph id, with no forced paragraph
        /// ids and no date filter.
        /// </summary>
        public static ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, int loginContextSubjectId, bool isAgreeDisagreeEnabled, string paragraphId)
        {
            var listCommentParamsDTO = new ListCommentParamsDTO()
            {
                ReviewId = reviewId,
                DocumentId = documentId,
                ModificationCount = modificationCount,
                ParagraphId = paragraphId,
                IncludeSubjectDto = true,
                UpdatePartialSelection = true,
                IncludeOriginalTextForComments = false,
                LoginContextSubjectId = loginContextSubjectId,
                IncludeCommentLikeCount = isAgreeDisagreeEnabled
            };
            return listCommentParamsDTO;
        }
        #endregion

        #region ** CreateCommentModel **

        /// <returns>List of comments ordered by parent comment's paragraph id, then grouped reply-tos into their threads</returns>
        public static CommentModel[] CreateCommentModelsAsArray(AppManager appManager, LoginContext loginContext,
                                                                int reviewId, int documentId,
                                                                ParagraphCommentDetailsDTO[] paragraphCommentDTOs,
                                                                string rootUrl,
                                                                bool encodeParagraphText = false,
                                                                bool allowRewriteImageUrl = true, bool encodeCommentText = true,
                                                                bool includeEditorText = false, bool transformMarkupText = true)
        {
            // Flattens paragraph, then thread, then comment, keeping each order, so a thread's
            // head comes before its replies. Example: [[[1,2]],[[3]]] gives [1,2,3].
            var ccs = CreateCommentModels(appManager, loginContext, reviewId, documentId, paragraphCommentDTOs, rootUrl, encodeParagraphText, allowRewriteImageUrl, encodeCommentText, includeEditorText, transformMarkupText);
            return (from paragraph in ccs
                    from thread in paragraph
                    from c in thread
                    select c).ToArray();
        }

        /// <summary>
        /// Builds one thread array per paragraph, reading the reopen configuration, the
        /// propose-change mode and the colour map once for all paragraphs. A documentId of 0 or
        /// less skips the propose-change call and treats the mode as false. Mention placeholders
        /// are resolved only after every paragraph is built, so all mention ids are analysed
        /// together.
        /// </summary>
        public static List<CommentModel[][]> CreateCommentModels(AppManager appManager, LoginContext loginContext,
            int reviewId, int documentId, ParagraphCommentDetailsDTO[] paragraphCommentDTOs, string rootUrl, 
            bool encodeParagraphText = false, bool allowRewriteImageUrl = true, bool encodeCommentText = true, bool includeEditorText = false, bool transformMarkupText = true)
        {
            bool allowReopen = appManager.BSInterface.Configs().IsPermittedByConfiguration(loginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "ReOpenComment");
            bool treatEachProposeChangeUniquely = documentId > 0 && appManager.BSInterface.Reviews().TreatEachProposeChangeUnique(loginContext, documentId);
            XmlDocument colorMap = appManager.BSInterface.Reviews().FillParticipantsColor(reviewId);

            var comments = paragraphCommentDTOs
                .Select(commentByPara =>
                    CreateCommentModels(allowReopen, treatEachProposeChangeUniquely, colorMap,
                        appManager, loginContext, commentByPara, rootUrl,
                        encodeParagraphText, allowRewriteImageUrl,
                        encodeCommentText, includeEditorText, transformMarkupText)).ToList();
            ReplaceMentionText(appManager.BSInterface, loginContext, comments);
            return comments;
        }

        private static void ReplaceMentionText(
            BSInterface.BSInterface bsInterface,
            LoginContext loginContext,
            IEnumerable<CommentModel[][]> commentResult)
        {
            // Works on one flat list holding every comment from every paragraph and thread.
            List<CommentModel> commentList = Selnomex.Tara.Common.Utils.FlattenProperty<CommentModel, CommentModel>(commentResult, c => c).ToList();
            var formatter = new MentionRenderer<string>(new MentionParser(), new CommentBalloonMentionFormatter());
            // Only head comments (ParentCommentId 0) carry the mention ids of their whole thread,
            // so analysing them covers the replies too. The callback looks up the subjects by id.
            formatter.Analyze(commentList
                .Where(c => c.ParentCommentId == 0)
                .SelectMany(x => x.MentionSubjectIdDictionary)
                .Distinct(),
                (int[] x) => bsInterface.Subjects().ListSubjectsByIds(loginContext, x));

            // Every comment, replies included, gets RenderedCommentText from its CommentText,
            // replacing the copy set in CreateCommentModel.
            foreach (CommentModel comment in commentList)
            {
                comment.RenderedCommentText = formatter.RenderText(comment.CommentText);
            }
        }

        /// <summary>
        /// Builds one paragraph's threads, skipping empty ones. Threads are handled in the order
        /// given, and the accepted/closed flags record only proposed-change heads of earlier
        /// threads, so a later thread's reopen right depends on that order. Example: two
        /// proposed-change threads, both with Status "A", in non-unique mode: the first head may be
        /// reopened, the second may not.
        /// </summary>
        private static CommentModel[][] CreateCommentModels(bool allowReopen, bool treatEachProposeChangeUniquely, XmlDocument colorMap,
            AppManager appManager, LoginContext loginContext, ParagraphCommentDetailsDTO paragraphCommentDTO, string rootUrl,
            bool encodeParagraphText = false,
            bool allowRewriteImageUrl = true, bool encodeCommentText = true, bool includeEditorText = false, bool transformMarkupText = true)
        {
            bool hasAcceptedProposeChangeDetected = false;
            bool hasClosedProposeChangeDetected = false;

            var comments = new List<CommentModel[]>();
            // ReSharper disable LoopCanBeConvertedToQuery
            foreach (var commentThread in paragraphCommentDTO.Comments)
            {
                CommentDTO rootThreadComment = commentThread.FirstOrDefault();
                if (rootThreadComment == null)
                {
                    continue;
                }

                var mentionSubjectIdList = new List<KeyValuePair<string, int>>();
                var mentionParser = new MentionParser();

                CommentModel headComment = null;
                var commentThreadModels = new List<CommentModel>();
                foreach (var c in commentThread)
                {
                    CommentModel commentModel;
                    // Only the thread's first comment is treated as the head. It alone can be
                    // reopened, and for a proposed change ("P") with transformation on it gets the
                    // markup text, with CRLF turned into <br />.
                    if (ReferenceEquals(c, rootThreadComment))
                    {
                        bool canReopen = allowReopen && CanReopenHeadComment(c, treatEachProposeChangeUniquely,
                            hasAcceptedProposeChangeDetected, hasClosedProposeChangeDetected);
                        string partialParagraphMarkupText = transformMarkupText && c.CommentType == "P" ?
                            appManager.BSInterface.Comments().TransformMarkUpText(loginContext, c.XmlDiff, colorMap, null, false, false).Replace("\r\n", "<br />") : null;
                        commentModel = CreateCommentModel(
                            appManager, loginContext, c, rootUrl, canReopen, encodeParagraphText, allowRewriteImageUrl,
                             encodeCommentText, includeEditorText, partialParagraphMarkupText);
                        headComment = commentModel;
                    }
                    else
                    {
                        // Replies are never reopenable and get no markup text.
                        commentModel = CreateCommentModel(
                            appManager, loginContext, c, rootUrl, false, encodeParagraphText, allowRewriteImageUrl,
                            encodeCommentText, includeEditorText);
                    }
                    // Placeholders from every comment in the thread are collected so that the head
                    // can hold them all.
                    mentionSubjectIdList.AddRange(mentionParser.ParsePlaceholders(commentModel.CommentText));
                    commentThreadModels.Add(commentModel);
                }
                // Avoid duplicate mention ids
                headComment.MentionSubjectIdDictionary =
                    mentionSubjectIdList.Distinct().ToList();

                comments.Add(commentThreadModels.ToArray());
                // The flags are updated only after the thread is added, so a head's own status
                // never affects its own reopen check.
                if (rootThreadComment.CommentType == "P")
                {
                    if (rootThreadComment.Status == "A")
                    {
                        hasAcceptedProposeChangeDetected = true;
                    }
                    else if (rootThreadComment.Status == "R" || rootThreadComment.Status == "W")
                    {
                        hasClosedProposeChangeDetected = true;
                    }
                }
            }
            // ReSharper restore LoopCanBeConvertedToQuery

            return comments.ToArray();
        }

        /// <summary>
        /// A head can be reopened only with Status "A", "R" or "W". Non-proposed-change heads then
        /// always can, and proposed changes can too when each is treated uniquely. Otherwise,
        /// Status "A" needs no earlier accepted or closed proposed change in the paragraph, and "R"
        /// or "W" needs no earlier accepted one. Example: Status "R" after an earlier "W" proposed
        /// change returns true.
        /// </summary>
        private static bool CanReopenHeadComment(CommentDTO commentDTO, bool treatEachProposeChangeUniquely, bool hasAcceptedProposeChangeDetected, bool hasClosedProposeChangeDetected)
        {
            bool isClosedOrMerged = commentDTO.Status == "A";
            bool isAcceptedOrWithdrawn = commentDTO.Status == "R" || commentDTO.Status == "W";

            if (!isClosedOrMerged && !isAcceptedOrWithdrawn)
            {
                return false;
            }

            // We only perform this additional validation check if the head comment is a proposed change
            if (commentDTO.CommentType != "P") return true;

            if (treatEachProposeChangeUniquely)
            {
                return true;
            }

            if (isClosedOrMerged)
            {                
                return (!hasAcceptedProposeChangeDetected && !hasClosedProposeChangeDetected);
            }
            return !hasAcceptedProposeChangeDetected;
        }

        /// <summary>
        /// Copies a comment DTO into a view model. The text steps run in a fixed order: image URLs
        /// are rewritten, HTML is encoded if asked, EditorText is captured, and whitespace is
        /// normalised last, so EditorText is not normalised. Null or whitespace-only texts are
        /// never encoded.
        /// </summary>
        public static CommentModel CreateCommentModel(AppManager appManager, LoginContext loginContext, CommentDTO commentDTO,
            string rootUrl, bool canReopen = false, bool encodeParagraphText = false,
            bool allowRewriteImageUrl = true, bool encodeCommentText = true, bool includeEditorText = false, string paragraphMarkupText = null)
        {
            CommentModel commentModel = new CommentModel();
            commentModel.CommentId = commentDTO.ObjectId;
            commentModel.ParentCommentId = commentDTO.ParentCommentId;
            commentModel.DocumentId = commentDTO.DocumentId;
            commentModel.ReviewId = commentDTO.ReviewId;
            commentModel.ParagraphId = commentDTO.ParagraphId;
            commentModel.SubjectId = commentDTO.SubjectId;
            commentModel.ReconcileSubjectId = commentDTO.ReconcileSubjectId;
            commentModel.ThreadCommentId = commentDTO.ThreadCommentId;
            commentModel.CommentNumber = commentDTO.CommentNumber;
            if (commentDTO.SubjectDTO != null)
            {
                commentModel.SubjectFullName = commentDTO.SubjectDTO.FullName;
            }
            if (commentDTO.ReconcileSubjectDTO != null)
            {
                commentModel.ReconcileSubjectFullName = commentDTO.ReconcileSubjectDTO.FullName;
            }
            if (encodeCommentText)
            {
                // Null or whitespace-only text is kept as it is; other text is HTML-encoded unless
                // encodeCommentText is false.
                commentModel.CommentText = string.IsNullOrWhiteSpace(commentDTO.CommentText) ? commentDTO.CommentText : HtmlUtils.ConvertToHtmlFormat(commentDTO.CommentText);
            }
            else
            {
                commentModel.CommentText = commentDTO.CommentText;
            }
            // Starts as the plain text. ReplaceMentionText overwrites it when comments are built
            // through CreateCommentModels.
            commentModel.RenderedCommentText = commentModel.CommentText;
            commentModel.CommentType = commentDTO.CommentType;
            commentModel.Status = commentDTO.Status;
            string paragraph = commentDTO.ParagraphText;
            string originalText = commentDTO.OriginalText;

            if (allowRewriteImageUrl)
            {
                paragraph = HtmlUtils.RewriteImageUrl(paragraph, rootUrl);
                paragraphMarkupText = HtmlUtils.RewriteImageUrl(paragraphMarkupText, rootUrl);
                originalText = HtmlUtils.RewriteImageUrl(originalText, rootUrl);
            }
            if (encodeParagraphText)
            {
                // Encode HTML tags to avoid HTML tag injection
                paragraph = string.IsNullOrWhiteSpace(paragraph) ? paragraph : HtmlUtils.ConvertToHtmlFormat(paragraph);
                paragraphMarkupText = string.IsNullOrWhiteSpace(paragraphMarkupText) ? paragraphMarkupText : HtmlUtils.ConvertToHtmlFormat(paragraphMarkupText);
                originalText = string.IsNullOrWhiteSpace(originalText) ? originalText : HtmlUtils.ConvertToHtmlFormat(originalText);
            }
            if (includeEditorText)
            {
                commentModel.EditorText = paragraph;
            }

            // TA-13529 - Normalize whitespace after transforming URL and encoding HTML to clean up tags left by server markup generation
            paragraph = HtmlUtils.NormalizeWhiteSpace(paragraph);
            paragraphMarkupText = HtmlUtils.NormalizeWhiteSpace(paragraphMarkupText);
            originalText = HtmlUtils.NormalizeWhiteSpace(originalText);
            commentModel.ParagraphText = paragraph;
            commentModel.ParagraphMarkupText = paragraphMarkupText;
            commentModel.OriginalText = originalText;

            commentModel.ReconcileText = commentDTO.ReconcileText;
            commentModel.CategoryText = commentDTO.CategoryText ?? String.Empty;
            commentModel.ReviewerCategoryText = commentDTO.ReviewerCategoryText ?? String.Empty;

            commentModel.AttachDocumentId = commentDTO.AttachDocumentId;
            commentModel.AttachFileName = commentDTO.AttachFileName;
            commentModel.TotalAgree = commentDTO.TotalAgree;
            commentModel.TotalDisagree = commentDTO.TotalDisagree;
            commentModel.CurrentUserRating = commentDTO.CurrentUserRating;
            // "L" marks an agree rating and "D" a disagree rating; any other value leaves both
            // flags false.
            commentModel.IsUserRatingAgree = commentDTO.CurrentUserRating == "L";
            commentModel.IsUserRatingDisagree = commentDTO.CurrentUserRating == "D";
            int selectionStart, selectionlength;
            // IsPartialSelection holds the parse result for Location, while the start and length
            // are taken from the out values either way.
            commentModel.IsPartialSelection = Utils.TryParsePartialSelectionFromLocation(commentDTO.Location, out selectionStart, out selectionlength);
            commentModel.SelectionStartIndex = selectionStart;
            commentModel.SelectionLength = selectionlength;

            int effectiveSelectionStart, effectiveSelectionlength;
            Utils.TryParsePartialSelectionFromLocation(commentDTO.EffectiveLocation, out effectiveSelectionStart, out effectiveSelectionlength);
            commentModel.EffectiveSelectionStartIndex = effectiveSelectionStart;
            commentModel.EffectiveSelectionLength = effectiveSelectionlength;

            // The last-update date is shown only when it differs from the creation date. Both
            // dates are formatted for display, and the raw update date is also kept.
            commentModel.ShowLastUpdateDate = commentDTO.CreateDate != commentDTO.UpdateDate;
            commentModel.CreateDate = appManager.FormatDateForDisplay(loginContext, commentDTO.CreateDate, true);
            commentModel.UpdateDate = appManager.FormatDateForDisplay(loginContext, commentDTO.UpdateDate, true);
            commentModel.UnformattedUpdateDate = commentDTO.UpdateDate;
            commentModel.CanReopen = canReopen;
            commentModel.Location = commentDTO.Location;
            commentModel.CommentData = commentDTO.CommentData;
            commentModel.SubReviewCommentId = commentDTO.SubReviewCommentId;
            commentModel.MergedCommentId = commentDTO.MergedCommentId;
            commentModel.CommentSequence = commentDTO.CommentSequence;
            commentModel.PublishToMaster = commentDTO.PublishToMaster;
            commentModel.Depth = commentDTO.Depth;
            commentModel.IsSensitiveInfoErased = commentDTO.IsSensitiveInfoErased;
            return commentModel;
        }

        /// <summary>
        /// Adds the subject's colour inline to hilightI and hilightD spans. Only spans written
        /// exactly as &lt;span class="hilightI"&gt; or &lt;span class="hilightD"&gt; are changed,
        /// and their class is rewritten in single quotes. Example: colour #ff0000 turns &lt;span
        /// class="hilightI"&gt; into &lt;span class='hilightI' style='color:#ff0000'&gt;. A null
        /// markup string throws.
        /// </summary>
        public static string InsertParticipantColour(BSInterface.BSInterface BSManager, int subjectId, string paragraphTextMarkup, XmlDocument colorMap)
        {
            string colouring = BSManager.Reviews().GetParticipantsColor(subjectId, colorMap);
            string openSpan = "<span class='hilightI' style='color:" + colouring + "'>";
            string newparagraphTextMarkup = paragraphTextMarkup.Replace("<span class=\"hilightI\">", openSpan);
            openSpan = "<span class='hilightD' style='color:" + colouring + "'>";
            newparagraphTextMarkup = newparagraphTextMarkup.Replace("<span class=\"hilightD\">", openSpan);
            return newparagraphTextMarkup;
        }

        /// <summary>
        /// Packs one refresh result. The four arrays are copied into new lists, so they must be
        /// non-null, because the List&lt;T&gt; constructor throws on null; the other values are
        /// stored as given.
        /// </summary>
        public static AutoRefreshResultModel CreateAutoRefreshModel(
            string refreshDateTime, int modificationCount,
            ParagraphHtmlDTO[] updatedParagraphs, ParagraphHtmlDTO[] updatedParagraphsWithAccepted,
            CommentModel[] newAndUpdatedComments, int[] deletedCommentIds,
            List<ParticipantModel> participantModels, EditDTO defaultReviewZone, List<EditDTO> zones, bool triggerContentChangeMessage,
            ParagraphZonePermissionDTO defaultZoneParagraphPermission, List<ParagraphZonePermissionDTO> zoneParagraphPermissionSets)
        {
            var autoRefreshResultModel = new AutoRefreshResultModel();
            autoRefreshResultModel.RefreshDateTime = refreshDateTime;
            autoRefreshResultModel.LatestModificationCount = modificationCount;
            autoRefreshResultModel.UpdatedParagraphs = new List<ParagraphHtmlDTO>(updatedParagraphs);
            autoRefreshResultModel.UpdateParagaraphsWithAccepted = new List<ParagraphHtmlDTO>(updatedParagraphsWithAccepted);
            autoRefreshResultModel.NewAndUpdatedComments = new List<CommentModel>(newAndUpdatedComments);
            autoRefreshResultModel.DeletedCommentIds = new List<int>(deletedCommentIds);
            autoRefreshResultModel.Participants = participantModels;
            autoRefreshResultModel.DefaultReviewZone = defaultReviewZone;
            autoRefreshResultModel.Zones = zones;
            autoRefreshResultModel.TriggerContentChangeMessage = triggerContentChangeMessage;
            autoRefreshResultModel.DefaultZoneParagraphPermission = defaultZoneParagraphPermission;
            autoRefreshResultModel.ZoneParagraphPermissionSets = zoneParagraphPermissionSets;
            return autoRefreshResultModel;
        }
        #endregion

        #region ** CreateParticipantModels **
        /// <summary>
        /// Keeps the sets whose flags are a subset of the filter's flags. A null filter keeps all
        /// of them, and a null input yields null.
        /// </summary>
        private static IEnumerable<PermissionSet> FilterPermissionSets(PermissionSet filterPermissionSet, IEnumerable<PermissionSet> permissionSets)
        {
            return permissionSets?.Where(p => filterPermissionSet == null || p.Flags.IsSubsetOf(filterPermissionSet.Flags));
        }

        /// <summary>
        /// Builds participant models keyed by subject id, so a duplicate subject id makes
        /// ToDictionary throw. A review role that is not found gives CanContribute and
        /// CanDefineEditZone false. Valid zone roles are the zone roles whose flags fit inside the
        /// participant's review role; all zone roles qualify when that role is not listed or no
        /// review roles are given, and the list is null when no zone roles are given. The result is
        /// sorted by name, ignoring case.
        /// </summary>
        public static List<ParticipantModel> CreateParticipantModels(AppManager appManager, List<ParticipantDTO> lstParticipant, XmlDocument participantColors, List<PermissionSet> reviewRoles = null, List<PermissionSet> reviewZoneRoles = null)
        {
            var lstParticipantModel = lstParticipant.Select(x => new ParticipantModel
            {
                ParticipantId = x.ObjectId,
                ParticipantName = x.SubjectDTO.FullName,
                MailAddress = x.SubjectDTO.MailAddress,
                SubjectId = x.SubjectDTO.ObjectId,
                CanContribute = appManager.PermissionSets.GetReviewRole(x.Role)?.ContainsFlag("CONTRIBUTE") ?? false,
                CanDefineEditZone = appManager.PermissionSets.GetReviewRole(x.Role)?.ContainsFlag("DEFINEEDITZONE") ?? false,
                ValidReviewZoneRoles = FilterPermissionSets(
                        reviewRoles?.FirstOrDefault(r => r.Title == x.Role),
                        reviewZoneRoles
                    )?.Select(p => p.Title)?.ToList()
            }).ToDictionary(p => p.SubjectId);

            // Colours come from colors/color nodes with subjectId and colorCode attributes. A
            // colour for a subject not in the list is ignored, and a missing or non-numeric
            // subjectId throws.
            foreach (XmlNode colorNode in participantColors.SelectNodes("colors/color"))
            {
                int subjectId = int.Parse(colorNode.Attributes["subjectId"].Value);
                string colourCode = colorNode.Attributes["colorCode"].Value;

                if (lstParticipantModel.ContainsKey(subjectId))
                {
                    ParticipantModel participantModel = lstParticipantModel[subjectId];
                    participantModel.Color = colourCode;
                }
            }

            return lstParticipantModel.Values.OrderBy(x => x.ParticipantName, StringComparer.InvariantCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Builds the default zone listing every participant with its zone role, and returns null
        /// when there are no participants. Without a saved setting, the default role is "Inherit".
        /// </summary>
        public static EditDTO CreateDefaultReviewZoneModel(List<ParticipantDTO> participants, SettingsDTO defaultReviewZoneRoleSetting)
        {
            var editRoles = participants.Select(p => new EditRoleDTO()
            {
                SubjectName = p.SubjectDTO.FullName,
                SubjectId = p.SubjectId,
                ReviewZoneRole = p.ReviewZoneRole ?? "", // Null values not allowed to be passed to Javascript, so use ""
            }).ToList();
            return !editRoles.Any() ? null : new EditDTO()
            {
                Title = Resources.ReviewMVC.DefaultZone,
                EditRoleDTOs = editRoles,
                DefaultRoleForZone = defaultReviewZoneRoleSetting?.StringParam1 ?? "Inherit",
            };
        }

        /// <summary>
        /// Adds to the participants any subject mentioned in a head comment who is not a
        /// participant, fetched by id from the subjects service.
        /// </summary>
        public static List<MentionParticipantModel> CreateMentionParticipantModels(BSInterface.BSInterface bsInterface, LoginContext loginContext, List<ParticipantDTO> ParticipantDTOs, List<CommentModel[][]> commentModels)
        {
            var lstComment = Selnomex.Tara.Common.Utils.FlattenProperty<CommentModel, CommentModel>(commentModels, c => c).ToList();
            IEnumerable<int> lstMentionSubjectIds = lstComment.Where(c => c.ParentCommentId == 0).SelectMany(x => x.MentionSubjectIds).Distinct();
            var otherSubjectIds = lstMentionSubjectIds.Except(ParticipantDTOs.Select(p => p.SubjectId));
            var otherSubjects = bsInterface.Subjects().ListSubjectsByIds(loginContext, otherSubjectIds.ToArray());

            return CreateMentionParticipantModel(ParticipantDTOs, otherSubjects);
        }

        public static List<MentionParticipantModel> CreateMentionParticipantModel(List<ParticipantDTO> ParticipantDTOs, IEnumerable<SubjectDTO> mentionedSubjects)
        {
            // Participants with SubjectId -1 are left out. The remaining participants are
            // searchable, while the extra mentioned subjects are added as not searchable.
            List<MentionParticipantModel> mentionParticipants = ParticipantDTOs.Where(p => p.SubjectId != -1)
                .Select(participant => new MentionParticipantModel()
                {
                    FullName = participant.SubjectDTO.FullName,
                    SubjectId = participant.SubjectId,
                    MailAddress = participant.SubjectDTO.MailAddress,
                    IsSearchable = true
                }).ToList();

            mentionParticipants.AddRange(mentionedSubjects.Select(subject => new MentionParticipantModel()
            {
                FullName = subject.FullName,
                SubjectId = subject.ObjectId,
                MailAddress = subject.MailAddress,
                IsSearchable = false
            }));

            return mentionParticipants;
        }

        #endregion

        #region ** CreateFilterProposedChange **
        /// <summary>
        /// Filter for proposed changes and comments with Status "A". It has no category or subject
        /// restriction, IncludeSubjectReplies is false, and UpdateDate is DateTime.MinValue.
        /// </summary>
        public static FilterModel CreateFilterProposedChange()
        {
            FilterModel filter = new FilterModel();
            filter.CommentType = new string[] { "P", "C" };
            filter.Status = new string[] { "A" };
            filter.CommentCategory = null;
            filter.IncludeSubjectReplies = false;
            filter.SubjectIds = null;
            filter.UpdateDate = DateTime.MinValue;
            return filter;
        }

        #endregion
    }
}
