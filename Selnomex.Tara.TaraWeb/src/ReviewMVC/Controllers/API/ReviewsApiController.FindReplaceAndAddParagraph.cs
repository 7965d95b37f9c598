/*
 * Handles bulk accept/close or reconcile-only of filtered comments, find-and-replace or redact
 * proposals, paragraph text lookups and adding new paragraphs for a review document. Each entry
 * point runs the anti-CSRF check, resolves a login context from the request model and works
 * through BSManager. FindReplace and FindRedact only set an action mode and share
 * PerformFindReplaceOrRedact, which saves one comment per result item and can then accept it.
 * AddParagraph validates the request, inserts the paragraph, then updates the three cached
 * document structures under the document's modification count and renders the new paragraph.
 * FindReplace, FindRedact and AddParagraph turn exceptions into failure result models carrying a
 * user message instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    /// <summary>
    /// API Controller for Review Features
    /// </summary>
    public partial class ReviewsApiController : BaseApiController
    {
        /// <summary>
        /// Perform accept/close of all filtered comments, or reconcile only
        /// </summary>
        private AcceptCloseAllResultModel PerformAcceptCloseAll(AcceptCommentModel commentModel, bool performAcceptClose)
        {
            // Runs the anti-CSRF check before any review, document or comment data is loaded or
            // changed.
            PerformAntiCSRFValidation();
            string relativePath = ToRelativeUrl("~");
            // Taken before AcceptCloseAll runs and moved back one second, so the cut-off later
            // passed to CreateCommentParameters falls before the accept call.
            var dateAccepted = DateTime.Now.AddSeconds(-1);
            var loginContext = FindLoginContext(commentModel.LoginContextId);
            var review = BSManager.GetReview(loginContext, commentModel.ReviewId);
            var document = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
            // Unlike PerformFindReplaceOrRedact, the review itself is passed here, so strategy
            // selection can take the review into account as well as the document.
            var reviewParams = new ReviewParams(null, null, new[] { document }, review);
            var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            // The strategy must be initialized before CreateCommentParameters is called on it
            // further down.
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));
            // Reset filter to show all documents instead of document only.
            commentModel.Filters.IsCommentCategoryNull = false;
            // The filter reset above changes the caller's model, so it applies both to these
            // rendering parameters and to the Filters later passed to GetUpdatedParagraphModels.
            var documentRenderingParam = CreateDocumentRenderingParam(commentModel, document);
            // Example: with Filters.SubjectIds = {7} and IncludeSubjectReplies set, the parameters
            // end with SubjectIds null and ReplySubjectIds {7}.
            if (commentModel.Filters.IncludeSubjectReplies)
            {
                documentRenderingParam.SubjectIds = null; // Do not filter on original comment subject id/s
                documentRenderingParam.ReplySubjectIds = commentModel.Filters.SubjectIds; // Only filter on reply subject
            }
            //Added to set new category text for reconcile
            var reconcileCommentDto = new CommentDTO();
            // This DTO is not a stored comment; it only carries the reconcile text, status and
            // optional category that AcceptCloseAll applies to each matching comment.
            reconcileCommentDto.ReconcileText = commentModel.ReconcileText;
            reconcileCommentDto.Status = commentModel.Status;
            // When the category is unchanged, CategoryText stays unset on the DTO sent to
            // AcceptCloseAll.
            if (commentModel.CategoryChanged)
            {
                reconcileCommentDto.CategoryText = commentModel.CategoryText;
            }
            // The same call serves both modes; performAcceptClose tells the service whether to
            // accept/close or only reconcile, and the counts are copied into the result either
            // way.
            var acceptCloseAllResult = BSManager.AcceptCloseAll(loginContext, documentRenderingParam, reconcileCommentDto, performAcceptClose);
            AcceptCloseAllResultModel result = new AcceptCloseAllResultModel()
            {
                AcceptedClosedCount = acceptCloseAllResult.AcceptedClosedCount,
                ConflictingCount = acceptCloseAllResult.ConflictingCount,
                ErrorCount = acceptCloseAllResult.ErrorCount
            };
            // Reconcile-only returns just the three counts; UpdatedComments and both paragraph
            // lists stay unset.
            if (performAcceptClose == false) // Processed as Reconcile Only
            {
                return result;
            }
            // Fetch All Comments by Paragraphs affected with Accepted Comment
            var paragraphCommentParametersAccept = reviewStrategy.CreateCommentParameters(commentModel.ReviewId, commentModel.DocumentId, document.ModificationCount, acceptCloseAllResult.AffectedParagraphIds, dateAccepted);
            var commentDetailsByParagraphAccept = BSManager.GetParagraphCommentDetails(loginContext, paragraphCommentParametersAccept, null);
            // Rebuilds comment models for every comment on the affected paragraphs, not only the
            // accepted ones, so the client can replace them in place.
            result.UpdatedComments = Code.Shared.Shared.CreateCommentModelsAsArray(AppManager, loginContext, commentModel.ReviewId, commentModel.DocumentId, commentDetailsByParagraphAccept, relativePath, paragraphCommentParametersAccept.EncodeParagraphText, paragraphCommentParametersAccept.AllowRewriteImageUrl, true, false);

            // The affected paragraphs are rendered twice: here with the request's own filters, and
            // below with the proposed-change filter for the accepted view; both use the same
            // selected comment ids for track-change rendering.
            result.UpdatedParagraphs = Code.Shared.Shared.GetUpdatedParagraphModels(BSManager, loginContext, relativePath,
                commentModel.ReviewId, commentModel.DocumentId, acceptCloseAllResult.AffectedParagraphIds.ToList(),
                commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters,
                "O");



            //Render with track change as ACCEPTED.
            var filter = Code.Shared.Shared.CreateFilterProposedChange();
            // Same paragraphs and arguments as the rendering above except the filter, which comes
            // from CreateFilterProposedChange.
            result.UpdateParagaraphsWithAccepted = Code.Shared.Shared.GetUpdatedParagraphModels(BSManager, loginContext, relativePath,
            commentModel.ReviewId, commentModel.DocumentId, acceptCloseAllResult.AffectedParagraphIds.ToList(),
            commentModel.SelectedCommentIdsForTrackChangeRendering,
            filter, "O");
            return result;
        }

        /// <summary>
        /// Loads one comment by id and returns it as a CommentModel; no exception handling here, so
        /// failures reach the framework. The relative path is "~/" here but "~" elsewhere in this
        /// class.
        /// </summary>
        [System.Web.Http.HttpPost]
        public System.Web.Http.Results.JsonResult<CommentModel> GetReply(ActiveCommentModel commentModel)
        {
            PerformAntiCSRFValidation();
            var relativePath = ToRelativeUrl("~/");
            var loginContext = FindLoginContext(commentModel.LoginContextId);
            var commentDto = GetSingleCommentDto(loginContext, commentModel.CommentId);
            var commentDetailsModel = Code.Shared.Shared.CreateCommentModel(AppManager, loginContext, commentDto, relativePath, false, false, false, false, false);
            return Json(commentDetailsModel);
        }

        /// <summary>
        /// Catch order matters: request validation and user exceptions get their own messages, and
        /// only the final catch logs through HandleException and reports the error id.
        /// </summary>
        [System.Web.Http.HttpPost]
        public System.Web.Http.Results.JsonResult<FindReplaceRedactResultModel> FindReplace(FindReplaceRedactCommentModel findReplaceCommentModel)
        {
            try
            {
                // Setting the action mode is the only difference from FindRedact; both share
                // PerformFindReplaceOrRedact.
                findReplaceCommentModel.ActionMode = FindReplaceRedactCommentModel.ActionModes.Replace;
                var findReplaceResult = PerformFindReplaceOrRedact(findReplaceCommentModel);
                return Json(findReplaceResult);
            }
            catch (HttpRequestValidationException)
            {
                // Failure results carry zero counts and an empty model array, so the client always
                // gets the same shape.
                var result = new FindReplaceRedactResultModel(false, 0, 0, 0, new SaveCommentResultModel[0], null, Resources.ShowMarkup.JavascriptMsg3);
                return Json(result);
            }
            catch (TaraUserException ex)
            {
                var result = new FindReplaceRedactResultModel(false, 0, 0, 0, new SaveCommentResultModel[0], null, ex.UserMessage);
                return Json(result);
            }
            catch (Exception ex)
            {
                ErrorInfo einfo = HandleException(ex);
                var result = new FindReplaceRedactResultModel(false, 0, 0, 0, new SaveCommentResultModel[0], null, string.Format(Resources.ReviewMVC.UnexpectedError, einfo.ErrorId));
                return Json(result);
            }
        }

        /// <summary>
        /// Find and perform replace or redact operation
        /// </summary>
        private FindReplaceRedactResultModel PerformFindReplaceOrRedact(FindReplaceRedactCommentModel findReplaceCommentModel)
        {
            PerformAntiCSRFValidation();
            LoginContext loginContext = FindLoginContext(findReplaceCommentModel.LoginContextId);
            DocumentDTO documentDto = BSManager.GetDocument(loginContext, findReplaceCommentModel.DocumentId, findReplaceCommentModel.ReviewId);
            // A missing document is reported as outdated data, which the calling action turns into
            // the exception's UserMessage.
            if (documentDto == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.ModifiedContents, Resources.ReviewMVC.DataIsOutdatedError);
            }
            ReviewParams reviewParams = new ReviewParams(null, null, new[] { documentDto });
            IReviewStrategy reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));
            // The shared comment text is validated once, before any item is saved, so a rejection
            // here aborts the whole batch instead of counting as skipped items.
            reviewStrategy.ValidateComment(new CommentModel { CommentText = findReplaceCommentModel.CommentText });
            int affectedCommentsCount = 0;
            int skippedCommentsCount = 0;
            int acceptedCount = 0;
            var models = new List<SaveCommentResultModel>();
            // Called before the loop, so whatever it changes on the model is seen by every item
            // processed below.
            reviewStrategy.UpdateFindAndProposeCommentModel(findReplaceCommentModel);

            // Each item inherits the document, review, category and comment text from the request.
            // Outdated items and items whose processing throws are counted as skipped, and the
            // loop continues with the next item.
            foreach (FindReplaceRedactCommentModel itemModel in findReplaceCommentModel.ReplaceRedactResultDatas)
            {
                try
                {
                    itemModel.DocumentId = findReplaceCommentModel.DocumentId;
                    itemModel.ReviewId = findReplaceCommentModel.ReviewId;
                    itemModel.CategoryText = findReplaceCommentModel.CategoryText;
                    itemModel.CommentText = findReplaceCommentModel.CommentText;

                    if (itemModel.IsOutdated)
                    {
                        skippedCommentsCount++;
                        continue;
                    }
                    var resultModel = PerformSaveComment(reviewStrategy, documentDto, itemModel, loginContext);

                    // An item whose save returns no SavedCommentId is neither counted nor added to
                    // the models.
                    if (resultModel.SavedCommentId != null)
                    {
                        affectedCommentsCount++;
                        // Example with IsAccepted set and items A (outdated), B (saved, accept
                        // succeeds), C (saved, accept returns null): skipped 1, accepted 1,
                        // affected 1, and models hold B's accept result and C's save result.
                        if (findReplaceCommentModel.IsAccepted)
                        {
                            // The accept needs the id of the comment just saved and the reconcile
                            // text from the request.
                            itemModel.CommentId = resultModel.SavedCommentId.Value;
                            itemModel.ReconcileText = findReplaceCommentModel.ReconcileText;
                            var acceptResultModel = PerformAcceptFindReplace(itemModel);
                            if (acceptResultModel != null)
                            {
                                models.Add(acceptResultModel);
                                acceptedCount++;
                                // Undoes the increment above, so a comment counts as either
                                // affected or accepted, never both.
                                affectedCommentsCount--;
                            }
                            else
                            {
                                models.Add(resultModel);
                            }
                        }
                        else
                        {
                            models.Add(resultModel);
                        }
                    }
                }
                catch (Exception)
                {
                    skippedCommentsCount++;
                }
            }
            // Success is reported as true even when every item was skipped.
            return new FindReplaceRedactResultModel(true, affectedCommentsCount, skippedCommentsCount, acceptedCount, models.ToArray());
        }

        /// <summary>
        /// Perform accept operation of Find & Replace Comment. Skip exceptions, in case of error will just leave the Comment Proposed.
        /// </summary>
        private SaveCommentResultModel PerformAcceptFindReplace(ActiveCommentModel findReplaceCommentModel)
        {
            try
            {
                // Closes the comment with status "A"; any exception becomes null, so the caller
                // keeps the saved comment as proposed and adds the save result instead.
                return PerformCloseComment(findReplaceCommentModel, "A", false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Get Paragraph Text for paragraph selection in CSV highlight mode
        /// </summary>
        /// <param name="commentModel"></param>
        [System.Web.Http.HttpPost]
        public List<FindReplaceRedactCommentModel> GetMultipleParagraphsText(FindReplaceRedactCommentModel commentModel)
        {
            // Example: ParagraphIds {p1, p2} yields two entries in that order; an empty list
            // yields an empty result.
            PerformAntiCSRFValidation();
            var paragraphs = new List<FindReplaceRedactCommentModel>();
            foreach (var paragraphId in commentModel.ParagraphIds) //multiple
            {
                // GetParagraphComment and IsParagraphContentOutdated read the single ParagraphId
                // from the model, so it is overwritten on each pass; afterwards the model holds
                // the last id.
                commentModel.ParagraphId = paragraphId; //single
                var paragraphCommentModel = GetParagraphComment(commentModel, false);
                paragraphs.Add(new FindReplaceRedactCommentModel
                {
                    ParagraphId = paragraphId,
                    ParagraphText = paragraphCommentModel.ParagraphText,
                    IsOutdated = IsParagraphContentOutdated(commentModel)
                });
            }
            return paragraphs;
        }

        [System.Web.Http.HttpPost]
        public System.Web.Http.Results.JsonResult<FindReplaceRedactResultModel> FindRedact(FindReplaceRedactCommentModel findRedactCommentModel)
        {
            try
            {
                // Same flow and error mapping as FindReplace, differing only in the Redact action
                // mode.
                findRedactCommentModel.ActionMode = FindReplaceRedactCommentModel.ActionModes.Redact;
                var findRedactResult = PerformFindReplaceOrRedact(findRedactCommentModel);
                return Json(findRedactResult);
            }
            catch (HttpRequestValidationException)
            {
                var result = new FindReplaceRedactResultModel(false, 0, 0, 0, new SaveCommentResultModel[0], null, Resources.ShowMarkup.JavascriptMsg3);
                return Json(result);
            }
            catch (TaraUserException ex)
            {
                var result = new FindReplaceRedactResultModel(false, 0, 0, 0, new SaveCommentResultModel[0], null, ex.UserMessage);
                return Json(result);
            }
            catch (Exception ex)
            {
                ErrorInfo einfo = HandleException(ex);
                var result = new FindReplaceRedactResultModel(false, 0, 0, 0, new SaveCommentResultModel[0], null, string.Format(Resources.ReviewMVC.UnexpectedError, einfo.ErrorId));
                return Json(result);
            }
        }

        /// <summary>
        /// Steps run in order: anti-CSRF check, model validation, login context, then the insert.
        /// Validation failures surface as ArgumentException and are answered with their message.
        /// </summary>
        [System.Web.Http.HttpPost]
        public System.Web.Http.Results.JsonResult<AddParagraphResultModel> AddParagraph(AddParagraphModel addParagraphModel)
        {
            try
            {
                PerformAntiCSRFValidation();
                ValidateAddParagraphModel(addParagraphModel);

                var loginContext = FindLoginContext(addParagraphModel.LoginContextId);

                AddParagraphResultModel result = PerformAddParagraph(loginContext, addParagraphModel);
                return Json(result);
            }
            catch (OperationCanceledException)
            {
                // warning message being handled in client
                var result = CreateAddParagraphResultModel(true, addParagraphModel.ParagraphId, null, null, null, null);
                // A cancelled operation is still answered as success, carrying the requested
                // ParagraphId, so the client can show its own warning.
                return Json(result);
            }
            catch (TaraUserException ex)
            {
                var result = new AddParagraphResultModel(false, null, null, null, GetUserErrorMessage(ex));
                // The result is built with the user error message first, then passed with the
                // exception to HandleTaraUserException.
                HandleTaraUserException(result, ex);
                return Json(result);
            }
            catch (HttpRequestValidationException)
            {
                return Json(new AddParagraphResultModel(false, null, null, null, Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (ArgumentException ex)
            {
                // Catches ArgumentException and its subclasses, including the messages thrown by
                // ValidateAddParagraphModel.
                return Json(new AddParagraphResultModel(false, null, null, null, ex.Message));
            }
            catch (Exception ex)
            {
                ErrorInfo einfo = HandleException(ex);
                return Json(new AddParagraphResultModel(false, null, null, null, string.Format(Resources.ReviewMVC.UnexpectedError, einfo.ErrorId)));
            }
        }

        /// <summary>
        /// This function will check if the model data passed are valid
        /// for other manipulation.
        /// </summary>
        /// <param name="addParagraphModel"></param>
        private void ValidateAddParagraphModel(AddParagraphModel addParagraphModel)
        {
            // Only zero ids are rejected; negative ids pass. ParagraphId is not checked, because
            // an empty value makes CreateAddParagraphDto start a new DTO.
            if (addParagraphModel.ReviewId == 0)
            {
                throw new ArgumentException("Invalid review id.");
            }

            if (addParagraphModel.DocumentId == 0)
            {
                throw new ArgumentException("Invalid document id.");
            }

            if (string.IsNullOrEmpty(addParagraphModel.ParentParagraphId))
            {
                throw new ArgumentException("ParentParagraphId is null or empty.");
            }

            if (string.IsNullOrEmpty(addParagraphModel.SourceParagraphId))
            {
                throw new ArgumentException("SourceParagraphId is null or empty.");
            }
        }

        private Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels.AddParagraphResultModel PerformAddParagraph(Selnomex.Tara.BSInterface.LoginContext loginContext, Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels.AddParagraphModel addParagraphModel)
        {
            Selnomex.Tara.BSInterface.DTOs.DocumentDTO documentDto = BSManager.GetDocument(loginContext, addParagraphModel.DocumentId, addParagraphModel.ReviewId);
            // A missing document is reported as outdated data; otherwise its ModificationCount
            // keys the cache updates after the insert.
            if (documentDto == null)
            {
                throw new Selnomex.Tara.Common.TaraUserException(Selnomex.Tara.Common.TaraUserExceptionCode.ModifiedContents, Resources.ReviewMVC.DataIsOutdatedError);
            }

            return PerformAddParagraphToDb(loginContext, addParagraphModel, documentDto.ModificationCount);
        }

        private Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels.AddParagraphResultModel PerformAddParagraphToDb(Selnomex.Tara.BSInterface.LoginContext loginContext, Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels.AddParagraphModel addParagraphModel, int modificationCount)
        {
            var paragraphDto = CreateAddParagraphDto(loginContext, addParagraphModel);
            var isAddBefore = addParagraphModel.IsAddBefore;
            // The DTO is passed to the service, then re-read by its ObjectId; success means that
            // read returned a paragraph.
            BSManager.AddParagraph(loginContext, paragraphDto, isAddBefore);
            var addedParagraphDto = GetSingleParagraphDto(loginContext, paragraphDto.ObjectId);

            bool isAddParagraphSucceed = addedParagraphDto != null;
            DocumentHtmlDTO documentHtml = null;
            // The caches are touched only when the re-read succeeded, so a failed insert leaves
            // them as they were.
            if (isAddParagraphSucceed)
            {
                // Update the document structures after adding paragraph
                DocumentCacheManager.Instance.UpdateDocumentStructure<WordDocumentStructure>(addedParagraphDto.ReviewId,
                    addedParagraphDto.DocumentId, modificationCount,
                    (documentStructure) => documentStructure.AddParagraph(addedParagraphDto.ParagraphId, addedParagraphDto.ParentParagraphId, addedParagraphDto.ParagraphViewHtml, addedParagraphDto.Position));

                DocumentCacheManager.Instance.UpdateParagraphContentsStructure<WordParagraphContentsStructure>(addedParagraphDto.ReviewId,
                    addedParagraphDto.DocumentId, modificationCount,
                    paragraphContentStructure => paragraphContentStructure.AddParagraphContent(addedParagraphDto.ParagraphId, addedParagraphDto.ParentParagraphId, addedParagraphDto.ParagraphEditHtml, addedParagraphDto.Position));

                DocumentCacheManager.Instance.UpdateDocumentMap<WordDocumentMap>(addedParagraphDto.ReviewId,
                    addedParagraphDto.DocumentId, modificationCount,
                    (documentMap) => documentMap.AddParagraph(addedParagraphDto.ParagraphId, addedParagraphDto.ParentParagraphId, addedParagraphDto.Position));

                //Added for initial add of paragraph single paragraph
                documentHtml = BSManager.GetDocumentContentsAsHtml(loginContext, new DocumentHtmlRenderingParamsDTO { ReviewId = addedParagraphDto.ReviewId, DocumentId = addedParagraphDto.DocumentId, SpecificParagraphIdsToRender = new[] { addedParagraphDto.ParagraphId } });
            }
            // On failure the ?. operators give null ids and documentHtml stays null, with the
            // success flag false.
            return CreateAddParagraphResultModel(isAddParagraphSucceed, addedParagraphDto?.ParagraphId, addedParagraphDto?.ObjectId, addedParagraphDto, null, documentHtml);
        }

        private Selnomex.Tara.BSInterface.DTOs.ParagraphDTO CreateAddParagraphDto(Selnomex.Tara.BSInterface.LoginContext loginContext, Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels.AddParagraphModel addParagraphModel)
        {
            // Starts from a new DTO holding only the document and review ids.
            Selnomex.Tara.BSInterface.DTOs.ParagraphDTO paragraphDto = new Selnomex.Tara.BSInterface.DTOs.ParagraphDTO()
            {
                DocumentId = addParagraphModel.DocumentId,
                ReviewId = addParagraphModel.ReviewId
            };

            // With a ParagraphId given, the loaded paragraph replaces the new DTO entirely, so its
            // own document and review ids are kept instead of the model's.
            if (!string.IsNullOrEmpty(addParagraphModel.ParagraphId))
            {
                paragraphDto = GetSingleParagraphDto(loginContext, addParagraphModel.ReviewId, addParagraphModel.DocumentId, addParagraphModel.ParagraphId);
            }

            // Parent, source and type always come from the request, overwriting whatever the
            // loaded paragraph held.
            paragraphDto.ParentParagraphId = addParagraphModel.ParentParagraphId;
            paragraphDto.SourceParagraphId = addParagraphModel.SourceParagraphId;
            paragraphDto.ParagraphType = addParagraphModel.ParagraphType;

            return paragraphDto;
        }
    }
}
