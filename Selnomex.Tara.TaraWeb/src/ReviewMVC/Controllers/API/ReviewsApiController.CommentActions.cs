/*
 * Handles the comment actions of the reviews API: saving a batch, deleting, revising, accepting,
 * closing and withdrawing comments. Every endpoint first runs PerformAntiCSRFValidation and then
 * either works inline against BSManager or hands off to PerformSaveBatchComment or
 * PerformCloseComment. No exception escapes an endpoint: each failure becomes a result model with
 * success false and a user-facing message. Accept, close and withdraw differ only in the reason
 * code passed to PerformCloseComment ("A", "R" or "W"). Revise may close the original comment with
 * code "R" and then always saves a new comment cloned from the request.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using BSInterface = Selnomex.Tara.BSInterface;
using BusinessServices = Selnomex.Tara.BusinessServices;
using Shared = Selnomex.Tara.Shared;


namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    /// <summary>
    /// Provides API services for reviews.
    /// </summary>
    public partial class ReviewsApiController : BaseApiController
    {
        #region SaveBatchComment

        /// <summary>
        /// Batchs the save comment.
        /// </summary>
        /// <param name="commentModels">The comment models.</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult<SaveBatchCommentResultModel> SaveBatchComment(SaveBatchCommentModel commentModels)
        {
            // This endpoint has no separate TaraUserException branch, so such exceptions reach the
            // general Exception handler and get the unexpected-error message rather than
            // GetUserErrorMessage.
            try
            {
                // Validation runs before any data is touched; whatever it throws is turned into a
                // failed result by the catch blocks below.
                PerformAntiCSRFValidation();

                var resultModel = PerformSaveBatchComment(commentModels);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                // ASP.NET raises HttpRequestValidationException when posted text fails request
                // validation. The failure result uses empty arrays, zero counts and a blank
                // ActiveCommentModel rather than nulls.
                return Json(new SaveBatchCommentResultModel(false, new CommentModel[] { }, addedCount: 0, acceptedCount: 0,
                                                            errorComment: new ActiveCommentModel(), skippedComments: new ActiveCommentModel[] { },
                                                            message: Resources.ReviewMVC.InvalidTextInputMessage));
            }
            catch (Exception ex)
            {
                // The ErrorId returned by HandleException is formatted into the UnexpectedError
                // text shown to the user.
                var errorInfo = HandleException(ex);
                return Json(new SaveBatchCommentResultModel(success: false, savedComments: new CommentModel[] { },
                                                            addedCount: 0, acceptedCount: 0, errorComment: new ActiveCommentModel(),
                                                            skippedComments: new ActiveCommentModel[] { },
                                                            message: string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        #endregion


        /// <summary>
        /// Starts from the exception's UserMessage and replaces it with DataIsOutdatedError for
        /// four codes: DocumentNotFound, CommentNotFound, ParentCommentNotFound and
        /// ParentCommentDoesNotBelongToDocument. Every other code keeps its own message. For
        /// example, a CommentNotFound exception yields DataIsOutdatedError, whatever UserMessage it
        /// carried.
        /// </summary>
        private static string GetUserErrorMessage(Selnomex.Tara.Common.TaraUserException ex)
        {
            var userErrorMessage = ex.UserMessage;
            if (ex.ExceptionCode == Common.TaraUserExceptionCode.DocumentNotFound ||
                ex.ExceptionCode == Common.TaraUserExceptionCode.CommentNotFound ||
                ex.ExceptionCode == Common.TaraUserExceptionCode.ParentCommentNotFound)
            {
                userErrorMessage = Resources.ReviewMVC.DataIsOutdatedError;
            }

            // This fourth code is checked separately but gives the same result as the three above.
            if (ex.ExceptionCode == Common.TaraUserExceptionCode.ParentCommentDoesNotBelongToDocument)
            {
                userErrorMessage = Resources.ReviewMVC.DataIsOutdatedError;
            }

            return userErrorMessage;
        }
        
        #region DeleteComment

        /// <summary>
        /// Deletes the comment.
        /// </summary>
        /// <param name="commentModel">The comment model.</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult<SaveCommentResultModel> DeleteComment(ActiveCommentModel commentModel)
        {
            // Deletes the comment and, when that leaves its paragraph with no comments, removes
            // the paragraph from the cached document structures.
            try
            {
                PerformAntiCSRFValidation();

                // The login context is looked up from the id the client sent, and every later
                // BSManager call uses it.
                var loginContext = FindLoginContext(commentModel.LoginContextId);

                // The document is read with both DocumentId and ReviewId. A null result is thrown
                // as DocumentNotFound, which GetUserErrorMessage maps to the outdated-data
                // message.
                var document = ((BSInterface.Documents.Methods)BSManager).GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
                if (document == null)
                {
                    throw new Selnomex.Tara.Common.TaraUserException(Common.TaraUserExceptionCode.DocumentNotFound, Resources.ReviewMVC.DataIsOutdatedError, null);
                }

                // The review strategy is picked from the document alone. Initialize must run
                // before any strategy method is called.
                var reviewParams = new ReviewParams(null, null, documentDtos: new[] { document });
                var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
                reviewStrategy.Initialize(loginContext, BSManager, AppManager, rootUrl: ToRelativeUrl("~"));

                // The paragraph zone permission is checked before anything is deleted, so a
                // failing check leaves the comment in place.
                var saveCommentDto = CreateSaveCommentDto(loginContext, commentModel);
                reviewStrategy.ValidateParagraphZonePermission(saveCommentDto, GetParagraphOriginalContent(commentModel));

                // Whether the paragraph exists is read before the comment is deleted, because the
                // cache cleanup below depends on that earlier state.
                var previousParagraphEntity = ((BSInterface.Paragraphs.Methods)BSManager).HasParagraph(loginContext, commentModel.ReviewId,
                                                                                commentModel.DocumentId, commentModel.ParagraphId);
                ((BSInterface.Comments.Methods)BSManager).DeleteComment(loginContext, commentModel.CommentId);

                // The cleanup runs only if the paragraph existed and no comments remain on it
                // after the delete. Example: a paragraph with one comment drops to zero, so the
                // three caches are updated; with two comments, one remains and the caches are left
                // as they are.
                if (previousParagraphEntity && !((BSInterface.Comments.Methods)BSManager).ListComments(loginContext, new BSInterface.DTOs.ListCommentParamsDTO()
                {
                    ReviewId = commentModel.ReviewId,
                    DocumentId = commentModel.DocumentId,
                    ParagraphId = commentModel.ParagraphId
                }).Any())
                {
                    // Each cache update is keyed by review, document and the document's
                    // ModificationCount, and it removes the paragraph through a callback on the
                    // cached Word-specific object.
                    BusinessServices.DocumentRendering.Cache.DocumentCacheManager.Instance.UpdateDocumentStructure<BusinessServices.DocumentRendering.DocumentStructure.MsWord.WordDocumentStructure>(
                        commentModel.ReviewId, commentModel.DocumentId, document.ModificationCount,
                        (documentStructure) => documentStructure.DeleteParagraph(commentModel.ParagraphId));

                    // The paragraph's cached contents are removed in the same way as its structure
                    // entry.
                    BusinessServices.DocumentRendering.Cache.DocumentCacheManager.Instance.UpdateParagraphContentsStructure<BusinessServices.DocumentRendering.DocumentStructure.MsWord.WordParagraphContentsStructure>(
                        commentModel.ReviewId, commentModel.DocumentId, document.ModificationCount,
                        (paragraphContentStructure) => paragraphContentStructure.DeleteParagraphContent(commentModel.ParagraphId));

                    // The paragraph is also removed from the cached Word document map, so all
                    // three caches leave it out.
                    BusinessServices.DocumentRendering.Cache.DocumentCacheManager.Instance.UpdateDocumentMap<Shared.FileFormats.MSWord.WordDocumentMap>(
                        commentModel.ReviewId, commentModel.DocumentId, document.ModificationCount,
                        (documentMap) => documentMap.DeleteParagraph(commentModel.ParagraphId));
                }

                // The result is rebuilt for the affected paragraph, passing through the client's
                // selected comment ids for track-change rendering and its filters. A null is given
                // in the fifth position.
                var resultModel = CreateSaveCommentResultModel(loginContext, true, commentModel.ReviewId, commentModel.DocumentId, commentModel.ParagraphId, null,
                                                               commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters);
                return Json(resultModel);
            }
            catch (Common.TaraUserException ex)
            {
                // The failed result carries the mapped message and is then handed to
                // HandleTaraUserException together with the exception.
                var resultModel = new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                             GetUserErrorMessage(ex));
                HandleTaraUserException(resultModel, ex);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                // Request-validation failures use the JavascriptMsg3 text rather than the
                // ReviewMVC messages.
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception ex)
            {
                var errorInfo = HandleException(ex);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        #endregion

        #region ReviseComment

        /// <summary>
        /// Revises the comment.
        /// </summary>
        /// <param name="commentModel">The comment model.</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult<SaveCommentResultModel> ReviseComment(ActiveCommentModel commentModel)
        {
            // Creates a revised copy of an existing comment. When the user holds author permission
            // on both the review and the paragraph, it first closes the original with code "R".
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(commentModel.LoginContextId);

                // The stored comment supplies the CommentType, OriginalText and CategoryText used
                // below, in place of the values the client sent.
                var commentDto = GetSingleCommentDto(loginContext, commentModel.CommentId);
                var document = ((BSInterface.Documents.Methods)BSManager).GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);

                var reviewParams = new ReviewParams(null, null, documentDtos: new[] { document });
                var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
                reviewStrategy.Initialize(loginContext, BSManager, AppManager, rootUrl: ToRelativeUrl("~"));

                // The original paragraph is read before the revised model is changed, and
                // FixProposeChangeText uses it.
                var previousParagraph = reviewStrategy.GetOriginalParagraph(commentModel);

                // The revision is built on a clone so the caller's commentModel keeps its
                // CommentId for closing the original below. CommentId is set to 0 on the clone
                // only.
                var revisedCommentModel = (commentModel.Clone() as ActiveCommentModel);
                revisedCommentModel.CommentId = 0;
                revisedCommentModel.CommentType = commentDto.CommentType;
                // Running ids are injected into the stored original text for the fix and
                // validation steps. The text is replaced again after validation.
                revisedCommentModel.OriginalText = Shared.HtmlUtils.InjectRunningId(commentDto.OriginalText);

                // The fix steps run in this order and before validation, so validation sees the
                // adjusted model and texts. A validation exception stops the request before
                // anything is closed or saved.
                reviewStrategy.FixCommentModel(revisedCommentModel);
                reviewStrategy.FixCommentText(revisedCommentModel);
                reviewStrategy.FixProposeChangeText(document, previousParagraph, revisedCommentModel, ToRelativeUrl);

                reviewStrategy.ValidateComment(revisedCommentModel);
                reviewStrategy.ValidateProposeChange(revisedCommentModel);

                // After validation, OriginalText is rebuilt from the stored text with the
                // document's nbsp replacement entity. This discards the running-id version used
                // above.
                string nbspReplacementEntity = ((BSInterface.Documents.Methods)BSManager).GetNBSPReplacementEntity(loginContext, document);
                revisedCommentModel.OriginalText = Shared.HtmlUtils.TinyMCENbspConversion(commentDto.OriginalText, nbspReplacementEntity, false);

                // Only Role is used, in the permission check, so the review DTO is not fetched.
                var participantDto = ((BSInterface.Participants.Methods)BSManager).GetParticipant(loginContext, commentDto.ReviewId, loginContext.SubjectId, false);
                // Author permission is checked on the participant's review role against the
                // "AUTHOR" requirement.
                bool hasAuthorPermission = ((BSInterface.Authorization.Methods)BSManager).HasRequiredPermission(loginContext, "Review", participantDto.Role, "AUTHOR");
                // A missing paragraph content, or one with AllowAuthor unset, counts as no
                // paragraph permission.
                bool paragraphAuthorPermission = GetParagraphOriginalContent(commentModel)?.AllowAuthor ?? false;

                // Both the review-level and the paragraph-level permission are needed before the
                // original comment is closed.
                bool performClose = hasAuthorPermission && paragraphAuthorPermission;
                if (performClose)
                {
                    // Note: Cleanup the running id since it's not valid anymore when saved in the database.
                    commentModel.LatestAcceptedText = Shared.HtmlUtils.CleanupRunningId(commentModel.LatestAcceptedText);
                    // When the client sends its latest accepted text, it must equal the current
                    // paragraph text, built from propose-change comments only. Example: if another
                    // change was accepted meanwhile, the texts differ and DocumentNotFound is
                    // thrown, which is reported as outdated data.
                    if (commentModel.LatestAcceptedText != null)
                    {
                        var paragraphComment = GetParagraphComment(commentModel, isBasedOnProposeChangeOnly: true);
                        var paragraphText = paragraphComment.ParagraphText;
                        if (paragraphText != commentModel.LatestAcceptedText)
                        {
                            throw new Common.TaraUserException(Common.TaraUserExceptionCode.DocumentNotFound, Resources.ReviewMVC.DataIsOutdatedError, null);
                        }
                    }

                    // The accepted text is cleared on the revision, so only the original
                    // commentModel carries it into the close.
                    revisedCommentModel.LatestAcceptedText = null;

                    // The close reason is the review's default for reason code R (revise), so the caller
                    // does not supply one.
                    var reason = ((BSInterface.ServerInfo.Methods)BSManager).ReviewDefaultReason(loginContext, BSInterface.Configs.ReasonCode.R.ToString(), commentModel.ReviewId);
                    // The close uses the review's default reason for code R and the stored
                    // comment's category, not values from the client.
                    commentModel.ReconcileText = reason;
                    commentModel.CategoryText = commentDto.CategoryText;
                    // The original is closed before the revision is saved, with conflicting
                    // changes not closed.
                    PerformCloseComment(commentModel, "R", false);
                }

                // Attachment fields are cleared on the revision before
                // PerformSaveCommentAttachment runs for it with the same login context.
                revisedCommentModel.AttachDocumentId = 0;
                revisedCommentModel.AttachFileName = null;
                PerformSaveCommentAttachment(revisedCommentModel, loginContext);

                // The revision is saved last, and its result is what the client receives.
                var resultModel = PerformSaveComment(revisedCommentModel, loginContext);

                return Json(resultModel);
            }
            catch (Common.TaraUserException ex)
            {
                var resultModel = new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                             GetUserErrorMessage(ex));
                HandleTaraUserException(resultModel, ex);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception ex)
            {
                var errorInfo = HandleException(ex);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        #endregion

        #region AcceptComment

        /// <summary>
        /// Accepts the comment.
        /// </summary>
        /// <param name="commentModel">The comment model.</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult<AcceptCommentResultModel> AcceptComment(AcceptCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                // Accepting is a close with reason code "A". Only this endpoint passes the
                // client's CloseConflictingChanges flag; the close result is then wrapped in an
                // AcceptCommentResultModel.
                var saveCommentResult = PerformCloseComment(commentModel, "A", commentModel.CloseConflictingChanges);
                return Json(new AcceptCommentResultModel(saveCommentResult));
            }
            catch (Common.TaraUserException ex)
            {
                // The failure shape matches the other endpoints: the same nine arguments, with the
                // mapped user message last.
                var resultModel = new AcceptCommentResultModel(false, null, null, null, null, false, null, null,
                                                               GetUserErrorMessage(ex));
                HandleTaraUserException(resultModel, ex);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                return Json(new AcceptCommentResultModel(false, null, null, null, null, false, null, null,
                                                         Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception ex)
            {
                var errorInfo = HandleException(ex);
                return Json(new AcceptCommentResultModel(false, null, null, null, null, false, null, null,
                                                         string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        #endregion

        #region CloseComment

        /// <summary>
        /// Closes the comment.
        /// </summary>
        /// <param name="commentModel">The comment model.</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult<SaveCommentResultModel> CloseComment(ActiveCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                // Closing uses reason code "R", the same code ReviseComment uses, and never closes
                // conflicting changes.
                var resultModel = PerformCloseComment(commentModel, "R", false);
                return Json(resultModel);
            }
            catch (Common.TaraUserException ex)
            {
                var resultModel = new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                             GetUserErrorMessage(ex));
                HandleTaraUserException(resultModel, ex);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                         Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (Exception ex)
            {
                var errorInfo = HandleException(ex);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        #endregion

        #region WithdrawComment

        /// <summary>
        /// Withdraws the comment.
        /// </summary>
        /// <param name="commentModel">The comment model.</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult<SaveCommentResultModel> WithdrawComment(ActiveCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                // Withdrawing uses reason code "W" and never closes conflicting changes.
                var resultModel = PerformCloseComment(commentModel, "W", false);
                return Json(resultModel);
            }
            catch (Common.TaraUserException ex)
            {
                // Tara user errors are mapped and passed to HandleTaraUserException exactly as in
                // the other endpoints.
                var resultModel = new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                             GetUserErrorMessage(ex));
                HandleTaraUserException(resultModel, ex);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       Resources.ShowMarkup.JavascriptMsg3));
            }

            catch (Exception ex)
            {
                // Any other exception is logged through HandleException, and its ErrorId is
                // formatted into the message.
                var errorInfo = HandleException(ex);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null,
                                                       string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        #endregion
    }
}
