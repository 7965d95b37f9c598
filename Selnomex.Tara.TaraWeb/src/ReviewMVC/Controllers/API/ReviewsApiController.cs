/*
 * Serves the review screen's JSON endpoints: it loads a review model, paragraph and comment data,
 * merges proposed-change comments into paragraph text, builds diff markup and saves comments. Each
 * public action first runs the anti-CSRF check, then resolves a login context and delegates to
 * BSManager, AppManager and the Shared helpers. Both merge endpoints feed
 * GetMergeProposedChangeDataImpl, which merges comments through a MergeModule and then calls
 * GetDiffMergeImp to render the difference between the original and merged text. GetDiffMerge
 * calls GetDiffMergeImp directly. Before either side is merged or compared, the non-breaking-space
 * entity is looked up from the document's metadata and both texts are converted with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.XmlDiff;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using Resources;
using Bsi = Selnomex.Tara.BSInterface;
using CommentModel = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels.CommentModel;
using ReviewModel = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels.ReviewModel;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    using Shared = Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared.Shared;

    public partial class ReviewsApiController : BaseApiController
    {
        private const bool IsRichText = true;

        /// <summary>
        /// Set by the dependency injection container; GetReviewData reads it, so it must be
        /// assigned before any request reaches that action.
        /// </summary>
        [Dependency]
        public IReviewStrategiesManager ReviewStrategiesManager { get; set; }

        [HttpGet]
        public JsonResult<ReviewModel> GetReviewData(int reviewId, int documentId)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(null);

            ReviewDTO review = BSManager.GetReview(loginContext, reviewId);
            // The permission result is passed as includeNonPrepared, so the configuration check
            // decides whether documents that are not yet prepared appear in the list.
            bool hidePermanentErrorDocuments = BSManager.IsPermittedByConfiguration(loginContext, Bsi.Configs.ObjectType.REVIEW, reviewId, "ReviewFailedDocument");
            IEnumerable<ReviewDocumentDTO> reviewDocuments = BSManager.ListReviewDocuments(loginContext, reviewId, includeReferenceOnly: true,
                includeNonPrepared: hidePermanentErrorDocuments).ToList();
            // Only the DocumentDTO of each review document is kept; these are the documents the
            // selected strategy renders.
            var renderableDocuments = (from rd in reviewDocuments select rd.DocumentDTO).ToArray();
            string relativeToUrl = ToRelativeUrl("~");
            var renderParameters = Shared.CreateRenderParameters(reviewId, documentId, null, null, null, true, relativeToUrl, "O", null, null);
            var configModel = Shared.CreateConfigModel(loginContext, AppManager, BSManager, renderParameters);
            // Stamps the model with the server's local time in the global format, which the client
            // receives as the moment of this load.
            configModel.LastRefreshDateTime = DateTimeUtils.ToGlobalFormat(DateTime.Now);

            var reviewParams = new ReviewParams(renderParameters, configModel, renderableDocuments, review);
            // The strategy is chosen from the combined parameters and must be initialized with the
            // context and managers before GetReviewModel is called on it.
            IReviewStrategy reviewModelStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            reviewModelStrategy.Initialize(loginContext, BSManager, AppManager, relativeToUrl);
            ReviewModel model = reviewModelStrategy.GetReviewModel(reviewParams);

            return Json(model);
        }

        [HttpPost]
        public JsonResult<ParagraphCommentModel> GetParagraphComment(ActiveCommentModel commentModel)
        {
            PerformAntiCSRFValidation();

            ParagraphCommentModel model = GetParagraphComment(commentModel, false);
            // A positive CommentId that yields no comment means the comment was removed or changed
            // since the client loaded it, so the client is told its data is outdated rather than
            // sent an empty model.
            if (commentModel.CommentId > 0 && model.Comment == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.FieldDataOutdated, Resources.ReviewMVC.DataIsOutdatedError);
            }
            return Json(model);
        }

        [HttpPost]
        public List<ParagraphModel> GetParagraphsData(ActiveCommentModel commentModel)
        {
            PerformAntiCSRFValidation();

            string[] allaffectedParagraphIds = commentModel.Filters.AffectedParagraphIds;

            // With no affected paragraph ids, nothing is fetched and the caller receives null
            // instead of an empty list.
            if (allaffectedParagraphIds != null && allaffectedParagraphIds.Length > 0)
            {
                var loginContext = FindLoginContext(commentModel.LoginContextId);
                string relativeToUrl = ToRelativeUrl("~/");
                var filterProposedChange = Shared.CreateFilterProposedChange();
                // The first fetch uses the client's own filters and gives the paragraphs as
                // currently shown.
                var currentParas = Shared.GetUpdatedParagraphModels(BSManager, loginContext, relativeToUrl, commentModel.ReviewId,
                    commentModel.DocumentId, allaffectedParagraphIds.ToList(), commentModel.SelectedCommentIdsForTrackChangeRendering,
                    commentModel.Filters);

                // The second fetch uses the proposed-change filter from Shared, giving the same
                // paragraphs in the form whose content becomes LatestAcceptedText.
                var acceptedParas = Shared.GetUpdatedParagraphModels(BSManager, loginContext, relativeToUrl, commentModel.ReviewId,
                    commentModel.DocumentId, allaffectedParagraphIds.ToList(), commentModel.SelectedCommentIdsForTrackChangeRendering,
                    filterProposedChange);

                // An inner join on ParagraphId, so a paragraph missing from either fetch is
                // dropped from the result; for example, ids A and B in the current list but only A
                // in the accepted list give one merged model.
                var mergedParagraphModels = (from currentPara in currentParas
                                         join acceptedPara in acceptedParas
                                             on currentPara.ParagraphId equals acceptedPara.ParagraphId
                                         select new ParagraphModel
                                         {
                                             ReviewId = commentModel.ReviewId,
                                             DocumentId = commentModel.DocumentId,
                                             ParagraphId = currentPara.ParagraphId,
                                             CurrentParagraph = currentPara,
                        LatestAcceptedText = acceptedPara == null ? null : acceptedPara.ParagraphContent,
                                         }).ToList();

                var documentMetaData = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
                // Every merged paragraph gets a display id formatted by the adapter for the
                // document's format name, so one document lookup serves the whole list.
                foreach (var paragraph in mergedParagraphModels)
                {
                    paragraph.CurrentParagraph.ParagraphIdDisplayText =
                        AppManager.GetFileFormatAdapter(documentMetaData.FormatName).FormatParagraphId(paragraph.CurrentParagraph.ParagraphId);
                }
                return mergedParagraphModels;
            }
            return null;
        }

        [HttpPost]
        public int[] GetConflictingHeadCommentIdsData(ActiveCommentModel commentModel)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(commentModel.LoginContextId);
            string relativeToUrl = ToRelativeUrl("~/");
            var currentParagraph = Shared.GetUpdatedParagraphModel(BSManager, loginContext, relativeToUrl, commentModel.ReviewId,
                commentModel.DocumentId, commentModel.ParagraphId, commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters);
            // Returns null when the paragraph can't be loaded, otherwise the head comment ids it
            // reports as conflicting.
            if (currentParagraph != null)
            {
                return currentParagraph.ConflictingHeadCommentIds;
            }
            return null;
        }

        [HttpPost]
        public List<ParagraphModel> GetSelectedCommentParagraphData(ActiveCommentModel commentModel)
        {
            PerformAntiCSRFValidation();
            // Returns the same data as GetParagraphsData; the anti-CSRF check runs again inside
            // that call.
            return GetParagraphsData(commentModel);
        }

        [HttpPost]
        public ParagraphHtmlDTO GetParagraphOriginalContent(ActiveCommentModel commentModel)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(commentModel.LoginContextId);
            string relativeToUrl = ToRelativeUrl("~/");
            // Requests the paragraph with tracked-change mode "N" instead of the default mode used
            // by the other paragraph fetches.
            var currentParagraph = Shared.GetUpdatedParagraphModel(BSManager, loginContext, relativeToUrl, commentModel.ReviewId,
                commentModel.DocumentId, commentModel.ParagraphId, commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters,
                trackedChangeMode: "N");

            // The display id is set only when the paragraph exists; a missing paragraph is
            // returned as null.
            if (currentParagraph != null)
            {
                var documentMetaData = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
                currentParagraph.ParagraphIdDisplayText =
                    AppManager.GetFileFormatAdapter(documentMetaData.FormatName).FormatParagraphId(commentModel.ParagraphId);
            }

            return currentParagraph;
        }

        [HttpPost]
        public string GetParagraphIdDisplayText(ParagraphInfoModel paragraphInfoModel)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(null);
            var documentMetaData = BSManager.GetDocument(loginContext, paragraphInfoModel.DocumentId, paragraphInfoModel.ReviewId);
            return AppManager.GetFileFormatAdapter(documentMetaData.FormatName).FormatParagraphId(paragraphInfoModel.ParagraphId);
        }

        [HttpPost]
        public MergeProposedChangeModel GetInitialMergeProposedChangeData(ActiveParagraphModel paragraphModel)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(paragraphModel.LoginContextId);
            string relativeToUrl = ToRelativeUrl("~/");
            ListCommentParamsDTO commentParams = CreateCommentParameters(loginContext, paragraphModel.ReviewId, paragraphModel.DocumentId,
                paragraphModel.ParagraphId, true);

            ParagraphCommentDetailsDTO[] rows = BSManager.GetParagraphCommentDetails(loginContext, commentParams, null);
            // Only the first detail row's paragraph text is used as the merge base; indexing
            // requires at least one row, and an empty array throws IndexOutOfRangeException.
            string paragraphText = rows[0].ParagraphText;

            CommentModel[] comments = Shared.CreateCommentModelsAsArray(AppManager, loginContext, paragraphModel.ReviewId, paragraphModel.DocumentId,
                rows, relativeToUrl, commentParams.EncodeParagraphText, commentParams.AllowRewriteImageUrl, true, true, true);

            var documentMetaData = BSManager.GetDocument(loginContext, paragraphModel.DocumentId, paragraphModel.ReviewId);
            string currentNbspReplacementEntity = BSManager.GetNBSPReplacementEntity(loginContext, documentMetaData);
            // Passes null for the comments to test, so every loaded comment is a merge candidate
            // and conflicts come only from merges that fail.
            MergeProposedChangeModel mergeProposedChangeModel = GetMergeProposedChangeDataImpl(loginContext, paragraphModel.ReviewId, paragraphText, comments, null, currentNbspReplacementEntity);
            mergeProposedChangeModel.Paragraph = new ParagraphModel()
            {
                ReviewId = paragraphModel.ReviewId,
                DocumentId = paragraphModel.DocumentId,
                ParagraphId = paragraphModel.ParagraphId
            };

            // Loaded with no selected comments and no filters, so the client sees the paragraph
            // without any comment rendering applied.
            mergeProposedChangeModel.Paragraph.CurrentParagraph = Shared.GetUpdatedParagraphModel(BSManager, loginContext, relativeToUrl, paragraphModel.ReviewId,
                paragraphModel.DocumentId, paragraphModel.ParagraphId, null, null);
            mergeProposedChangeModel.Paragraph.Comments = comments;
            return mergeProposedChangeModel;
        }

        [HttpPost]
        public MergeProposedChangeModel GetMergeProposedChangeData(ActiveMergeProposedChangeRequestModel mergeProposedChangeRequestModel)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(mergeProposedChangeRequestModel.LoginContextId);

            var commentsToMerge = new List<CommentModel>();
            var commentsToTestMerge = new List<CommentModel>();

            var documentMetaData = BSManager.GetDocument(loginContext, mergeProposedChangeRequestModel.DocumentId, mergeProposedChangeRequestModel.ReviewId);
            string currentNbspReplacementEntity = BSManager.GetNBSPReplacementEntity(loginContext, documentMetaData);

            // Missing arrays are replaced with empty ones so the loop and the Contains checks
            // below never see null.
            mergeProposedChangeRequestModel.Comments = mergeProposedChangeRequestModel.Comments == null ? new CommentModel[] { } : mergeProposedChangeRequestModel.Comments;
            mergeProposedChangeRequestModel.CommentIdsToMerge = mergeProposedChangeRequestModel.CommentIdsToMerge == null ? new int[] { } : mergeProposedChangeRequestModel.CommentIdsToMerge;
            // Splits the client's comments by the id list: for example, comments 5, 7 and 9 with
            // CommentIdsToMerge {7} merge comment 7 and only test 5 and 9 for conflicts.
            foreach (var comment in mergeProposedChangeRequestModel.Comments)
            {
                if (mergeProposedChangeRequestModel.CommentIdsToMerge.Contains(comment.CommentId))
                {
                    commentsToMerge.Add(comment);
                }
                else
                {
                    commentsToTestMerge.Add(comment);
                }
            }

            string originalText = mergeProposedChangeRequestModel.LatestAcceptedText;

            // HACK: Fix patch text.
            originalText = HtmlUtils.UnencodedNbspConversion(originalText, " ");
            // Converts the client's accepted text the same way GetDiffMergeImp converts its
            // original, so the merge base uses the document's non-breaking-space entity.
            originalText = HtmlUtils.TinyMCENbspConversion(originalText, currentNbspReplacementEntity, true);
            return GetMergeProposedChangeDataImpl(loginContext, mergeProposedChangeRequestModel.ReviewId, originalText,
                commentsToMerge.ToArray(), commentsToTestMerge.ToArray(), currentNbspReplacementEntity);
        }

        private MergeProposedChangeModel GetMergeProposedChangeDataImpl(Bsi.LoginContext loginContext, int reviewId, string originalText, CommentModel[] commentsToMerge, CommentModel[] commentsToTestMerge, string currentNbspReplacementEntity)
        {
            string relativeToUrl = ToRelativeUrl("~/");

            commentsToMerge = commentsToMerge ?? new CommentModel[0];
            commentsToTestMerge = commentsToTestMerge ?? new CommentModel[0];

            // Image URLs are rewritten relative to the application root before parsing; the
            // rewritten text is also the original used for the diff and the model.
            originalText = HtmlUtils.RewriteImageUrl(originalText, relativeToUrl);

            XmlNode originalDoc = MergeModule.StringToXmlNode(originalText, true);
            // One MergeModule holds the state for the whole request: each successful merge changes
            // its Result, and later conflict tests run against that same module.
            var mergeModule = new MergeModule(originalDoc);

            // first merge changes in all selected comments
            var mergedCommentIds = new List<int>();
            var conflictingCommentIds = new List<int[]>();
            foreach (var comment in commentsToMerge)
            {
                // Only comments of type "P" with status "O" are merged; any other comment is
                // skipped and appears in neither the merged nor the conflicting list.
                if (comment.CommentType == "P" && comment.Status == "O")
                {
                    int res = MergeModule.MergeChanges(mergeModule, comment.EditorText, comment.CommentId, true);
                    // A result of 0 means the change was merged; any other value is stored with
                    // the comment id, so comment 12 returning 3 adds the pair [12, 3].
                    if (res == 0)
                    {
                        mergedCommentIds.Add(comment.CommentId);
                    }
                    else
                    {
                        conflictingCommentIds.Add(new[] { comment.CommentId, res });
                    }
                }
            }

            // With no merge result, the inline text is empty; otherwise the module's XML is
            // transformed back into markup.
            string resultText = mergeModule.Result == null ? string.Empty : BSManager.TransformMarkUpText(loginContext, mergeModule.Result, true);

            // The diff is computed from the transformed result before running ids are injected and
            // whitespace is normalized, so those later steps don't appear as changes.
            string latestDiffMerge = GetDiffMergeImp(loginContext, reviewId, originalText, resultText, currentNbspReplacementEntity);

            resultText = HtmlUtils.InjectRunningId(resultText);
            // The conversion runs with the flag set to false here, the reverse of the true setting
            // used before merging, and it is applied to both texts returned to the editor.
            resultText = HtmlUtils.TinyMCENbspConversion(resultText, currentNbspReplacementEntity, false);
            resultText = HtmlUtils.NormalizeWhiteSpace(resultText);

            originalText = HtmlUtils.TinyMCENbspConversion(originalText, currentNbspReplacementEntity, false);
            originalText = HtmlUtils.NormalizeWhiteSpace(originalText);


            // Comments that were not chosen are only tested against the already merged state; only
            // a positive result is recorded as a conflict pair.
            foreach (CommentModel comment in commentsToTestMerge)
            {
                int mergeResult = MergeModule.IsConflictingWith(mergeModule, comment.EditorText, comment.CommentId, true);
                if (mergeResult > 0)
                {
                    conflictingCommentIds.Add(new[] { comment.CommentId, mergeResult });
                }
            }

            var model = new MergeProposedChangeModel();
            model.OriginalText = originalText;
            model.InlineEditorText = resultText;
            // ResultText holds the diff markup, while InlineEditorText holds the merged text
            // prepared for the editor.
            model.ResultText = latestDiffMerge;
            model.MergedCommentIds = mergedCommentIds;
            model.ConflictingCommentIds = conflictingCommentIds;

            return model;
        }

        [HttpPost]
        public string GetDiffMerge(ActiveDiffMergeModel diffMergeModel)
        {
            PerformAntiCSRFValidation();

            var loginContext = FindLoginContext(diffMergeModel.LoginContextId);
            var documentMetaData = BSManager.GetDocument(loginContext, diffMergeModel.DocumentId, diffMergeModel.ReviewId);
            string currentNbspReplacementEntity = BSManager.GetNBSPReplacementEntity(loginContext, documentMetaData);
            string relativeToUrl = ToRelativeUrl("~/");
            // Only the original text has its image URLs rewritten here; the updated text is passed
            // through as the client sent it.
            string originalText = HtmlUtils.RewriteImageUrl(diffMergeModel.OriginalText, relativeToUrl);
            return GetDiffMergeImp(loginContext, diffMergeModel.ReviewId, originalText, diffMergeModel.UpdatedText, currentNbspReplacementEntity);
        }

        private string GetDiffMergeImp(Bsi.LoginContext loginContext, int reviewId, string originalText, string updatedText, string currentNbspReplacementEntity)
        {
            // Participant colours for the review are loaded so the rendered diff can mark each
            // author's changes.
            var reviewColor = BSManager.FillParticipantsColor(reviewId);

            // Null texts are treated as empty so the string helpers below always get a value.
            updatedText = updatedText ?? "";
            originalText = originalText ?? "";

            // Newlines are removed from both sides first so line breaks alone don't show up as
            // differences.
            updatedText = HtmlUtils.RemoveNewLineFromString(updatedText);
            originalText = HtmlUtils.RemoveNewLineFromString(originalText);

            // Wrap paragraph contents with a root-div, since the tinyMCE editor
            // has some problems working with pure paragraph content.
            updatedText = HtmlUtils.EnsureRootDivExists(updatedText);

            // hack to fix wrong structure of the paragraph result from the blue part
            updatedText = HtmlUtils.FixParagraphsStructure(updatedText, currentNbspReplacementEntity);

            // The updated text is brought into the editor's format before non-editable content and
            // bookmarks are restored from the original.
            updatedText = HtmlUtils.ConvertToTinyMCEFormat(updatedText);
            // The original gets running ids injected here so that FixNonEditableContent can line
            // up elements between the two texts.
            updatedText = HtmlUtils.FixNonEditableContent(updatedText, HtmlUtils.InjectRunningId(originalText));
            updatedText = HtmlUtils.FixBookmarks(updatedText, originalText);

            updatedText = HtmlUtils.UnencodedNbspConversion(updatedText, " ");
            // The same nbsp conversions are applied to both texts so that the merge compares them
            // using one entity.
            updatedText = HtmlUtils.TinyMCENbspConversion(updatedText, currentNbspReplacementEntity, true);

            // HACK: Fix patch text.
            originalText = HtmlUtils.UnencodedNbspConversion(originalText, " ");
            originalText = HtmlUtils.TinyMCENbspConversion(originalText, currentNbspReplacementEntity, true);

            // Running ids are stripped from the updated text before merging, and the current
            // subject id is passed as the author of the change.
            XmlNode mergedCommentSet = MergeModule.MergeChanges(
                originalText,
                HtmlUtils.CleanupRunningId(updatedText),
                loginContext.SubjectId,
                true);

            // A null merge result gives an empty string; otherwise the markup is rendered with the
            // participant colours and CRLF pairs become HTML line breaks.
            string diffMergeString = mergedCommentSet == null
                ? string.Empty
                : BSManager.TransformMarkUpText(
                    loginContext,
                    mergedCommentSet,
                    reviewColor,
                    string.Empty,
                    false,
                    false,
                    false,
                    false).Replace("\r\n", "<br />");
            diffMergeString = HtmlUtils.NormalizeWhiteSpace(diffMergeString);

            return diffMergeString;
        }

        [HttpPost]
        public JsonResult<SaveCommentResultModel> SaveComment(ActiveCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(commentModel.LoginContextId);
                // The attachment is saved before the comment itself, so a failure in the
                // attachment step stops the comment from being saved.
                PerformSaveCommentAttachment(commentModel, loginContext);

                SaveCommentResultModel result = PerformSaveComment(commentModel, loginContext);
                return Json(result);
            }
            catch (OperationCanceledException)
            {
                // A cancelled operation is reported as a success with no updated comment id, and
                // the result is rebuilt from the request's review, document and paragraph ids.
                var loginContext = FindLoginContext(commentModel.LoginContextId);
                SaveCommentResultModel result = CreateSaveCommentResultModel(loginContext, success: true, reviewId: commentModel.ReviewId, documentId: commentModel.DocumentId,
                    paragraphId: commentModel.ParagraphId, updatedCommentId: null, selectedCommentIdsForTrackChangeRendering: commentModel.SelectedCommentIdsForTrackChangeRendering);
                return Json(result);
            }
            catch (TaraUserException tex)
            {
                // A user exception becomes a failed result carrying its user-facing message, which
                // HandleTaraUserException may then adjust.
                var result = new SaveCommentResultModel(success: false, null, null, null, null, false, null, null, GetUserErrorMessage(tex));
                HandleTaraUserException(result, tex);
                return Json(result);
            }
            catch (HttpRequestValidationException)
            {
                // Input rejected by ASP.NET request validation gets a fixed resource message
                // instead of the exception text.
                return Json(new SaveCommentResultModel(success: false, null, null, null, null, false, null, null, Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception ex)
            {
                // Any other exception is handed to HandleException, and only its error id reaches
                // the client inside the generic error message.
                ErrorInfo errorInfo = HandleException(ex);
                return Json(new SaveCommentResultModel(success: false, null, null, null, null, false, null, null, string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }
    }
}
