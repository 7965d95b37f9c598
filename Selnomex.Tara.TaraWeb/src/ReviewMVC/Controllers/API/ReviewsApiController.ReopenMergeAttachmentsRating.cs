/*
 * Web API actions for the review comment endpoints: reopening a comment, merging proposed changes,
 * uploading and deleting comment attachments, rating comments and listing who rated them, plus
 * four accept/close-all entry points. Every action except the four accept/close-all entry points
 * calls PerformAntiCSRFValidation at the start of its try block, before any lookup. Most actions
 * resolve a login context from the posted model, change a comment through BSManager, reload it,
 * and rebuild the client result with CreateSaveCommentResultModel. Failures are caught and
 * returned as a result model with success false and a message, not as an HTTP error.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using Resources;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Http;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public partial class ReviewsApiController : BaseApiController
    {
        /// <summary>
        /// Reopens a comment. The strategy is picked from the comment's document and checks both
        /// the reopen and the paragraph zone permission. The comment is then saved with status "O",
        /// and the third SaveComment argument is true. The response is built from a fresh reload,
        /// so it shows what was stored.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<SaveCommentResultModel> ReopenComment(ActiveCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(commentModel.LoginContextId);
                var comment = GetSingleCommentDto(loginContext, commentModel.CommentId);
                var document = BSManager.Documents.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
                // The strategy is chosen from a ReviewParams that holds only this one document;
                // the first two arguments are null.
                var reviewParams = new ReviewParams(null, null, new[] { document });
                IReviewStrategy reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
                reviewStrategy.ValidateReopenComment(loginContext, BSManager, comment);
                reviewStrategy.ValidateParagraphZoneAuthorPermission(comment, GetParagraphOriginalContent(commentModel));
                // Any non-zero PublishToMaster value stops the reopen with a user error before
                // anything is saved.
                if (comment.PublishToMaster != 0)
                {
                    throw new TaraUserException(TaraUserExceptionCode.CommentOperationNotAllowed, Resources.ShowMarkup.ExMsg12);
                }
                comment.Status = "O";
                // The stored category text is reset to the reviewer's category text before the
                // save.
                comment.CategoryText = comment.ReviewerCategoryText;
                var commentId = BSManager.Comments.SaveComment(loginContext, comment, true);
                // The reload uses the id that SaveComment returns, not the id that was posted.
                var reopenedComment = this.GetSingleCommentDto(loginContext, commentId);
                var success = reopenedComment != null;
                var resultModel = CreateSaveCommentResultModel(loginContext, success, reopenedComment.ReviewId, reopenedComment.DocumentId, reopenedComment.ParagraphId,
                    reopenedComment.ObjectId, commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters, null);
                
                return Json(resultModel);
            }
            catch (TaraUserException exp)
            {
                // The same failure model is built and passed to HandleTaraUserException before it
                // is returned, so that handler can act on it.
                var resultModel = new SaveCommentResultModel(false, null, null, null, null, false, null, null, GetUserErrorMessage(exp));
                HandleTaraUserException(resultModel, exp);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
            // A request that trips ASP.NET request validation gets a fixed resource message
            // instead of the exception text.
            return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null, Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (System.Exception exp)
            {
                // Other exceptions go through HandleException, and only the resulting error id
                // reaches the client, inside the UnexpectedError format string.
                ErrorInfo errorInfo = HandleException(exp);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null, string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }
    
        /// <summary>
        /// Handles each entry of MergedCommentIds in list order. A positive id closes that existing
        /// proposed change with the reconcile text. Zero or a negative id saves the posted model as
        /// a new comment of type "P". With ids [12, 15, 0], comments 12 and 15 are closed and one
        /// new comment is created. The response is the result of the last save of a new comment, so
        /// it serializes as null when the list is null or holds only positive ids.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<SaveCommentResultModel> MergeProposedChange(MergeCommentModel mergeCommentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(mergeCommentModel.LoginContextId);
                var document = this.BSManager.Documents.GetDocument(loginContext, mergeCommentModel.DocumentId, mergeCommentModel.ReviewId);
                var reviewParams = new ReviewParams(null, null, new[] { document });
                IReviewStrategy reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);                
                // Initialize receives the login context, managers and application root URL before
                // the strategy's validation methods run.
                reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));
                reviewStrategy.ValidateParagraphZoneAuthorPermission(null, GetParagraphOriginalContent(mergeCommentModel));
                SaveCommentResultModel returnResultModel = null;
                if (mergeCommentModel.MergedCommentIds != null)
                {
                    foreach (int mergeCommentId in mergeCommentModel.MergedCommentIds)
                    {
                        if (mergeCommentId > 0)
                        {
                            // Reconcile text validation runs once per positive id, each time
                            // before that comment is closed, so a failure partway leaves the
                            // earlier comments already closed.
                            reviewStrategy.ValidateReconcileText(mergeCommentModel);
                            this.PerformCloseMergedProposedChange(loginContext, mergeCommentId, mergeCommentModel.ReconcileText);
                        }
                        else
                        {
                            // These flags are set on the posted model itself, so the new comment
                            // takes type "P" and is marked as created by a merge.
                            mergeCommentModel.CommentType = "P";
                            mergeCommentModel.IsNewCommentFromMerge = true;
                            returnResultModel = PerformSaveComment(mergeCommentModel, loginContext);
                        }
                    }
                }
                return Json(returnResultModel);
            }
            catch (TaraUserException exp)
            {
                var resultModel = new SaveCommentResultModel(false, null, null, null, null, false, null, null, GetUserErrorMessage(exp));
                HandleTaraUserException(resultModel, exp);
                return Json(resultModel);
            }
            catch (HttpRequestValidationException)
            {
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null, Resources.ShowMarkup.JavascriptMsg3));
            }
            catch (System.Exception exp)
            {
                ErrorInfo errorInfo = HandleException(exp);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null, string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        /// <summary>
        /// Closes one merged comment by setting status "M" and storing the reconcile text, then
        /// saving with false as the third SaveComment argument. Returns whether the saved comment
        /// could be reloaded by the returned id.
        /// </summary>
        private bool PerformCloseMergedProposedChange(LoginContext loginContext, int mergeCommentId, string reconcileText)
        {
            var comment = GetSingleCommentDto(loginContext, mergeCommentId);
            comment.Status = "M";
            comment.ReconcileText = reconcileText;
            var commentId = BSManager.Comments.SaveComment(loginContext, comment, false);
            var savedComment = GetSingleCommentDto(loginContext, commentId);
            return savedComment != null;
        }

        /// <summary>
        /// Stores one uploaded file in a newly created temporary directory and returns only that
        /// directory's name, the file name and the content type. No comment is changed here. The
        /// extension check uses FindLoginContext(null), not a posted login context id.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<CommentAttachmentModel> UploadCommentAttachmentToTempFolder(int reviewId, bool isCommentAttachment = true)
        {
            try
            {
                PerformAntiCSRFValidation();

                HttpRequest request = System.Web.HttpContext.Current.Request;

                // With no file in the request, the result is a failure with a fixed English
                // message; nothing is created on disk.
                if (request.Files.Count == 0)
                {
                    return Json(new CommentAttachmentModel(false, null, "Attachment not found."));
                }

                // Only the first posted file is used; any further files are ignored.
                HttpPostedFile attachment = request.Files[0];

                bool isFileFormatEnabledForUpload = BSManager.Configs.IsFileFormatEnabledForUpload(FindLoginContext(null), attachment.FileName);
                if (!isFileFormatEnabledForUpload)
                {
                    return Json(new CommentAttachmentModel(false, null, Resources.ReviewMVC.AttachmentFileFormatDeclined));
                }

                // The directory must exist before the copy writes into it.
                string attachmentDir = PrepareAttachmentTempDirectory();
                CopyAttachmentToTempFolder(attachment, attachmentDir);

                return Json(new CommentAttachmentModel(true, null, null)
                {
                    ReviewId = reviewId,
                    FileName = Path.GetFileName(attachment.FileName),
                    ContentType = attachment.ContentType,
                    AttachmentTempDir = Path.GetFileName(attachmentDir)
                });
            }
            catch (System.Exception exp)
            {
                // Any exception is logged at debug level, and its full ToString text is returned
                // as the message.
                Log.Debug(exp);
                return Json(new CommentAttachmentModel(false, null, exp.ToString()));
            }
        }

        [HttpPost]
        public System.Web.Http.Results.JsonResult<SaveCommentResultModel> DeleteCommentAttachment(ActiveCommentModel commentModel)
        {
            // The login context is resolved outside the try block so the catch can use it to build
            // its result, and exceptions thrown by this lookup propagate.
            var loginContext = FindLoginContext(commentModel.LoginContextId);
            try
            {
                PerformAntiCSRFValidation();

                var comment = BSManager.Comments.GetComment(loginContext, commentModel.CommentId);
                if (comment == null)
                {
                    return Json(CreateSaveCommentResultModel(loginContext, false, 0, 0, null, null, null, null, "Comment not found"));
                }

                // An AttachDocumentId of zero or less counts as having no attachment, and the
                // comment is left unchanged.
                if (!(comment.AttachDocumentId > 0))
                {
                    return Json(CreateSaveCommentResultModel(loginContext, false, 0, 0, null, null, null, null, "Comment has no attachment"));
                }

                // The attached document is deleted first. Then the comment's id and file name are
                // cleared and saved, so the comment no longer points at the deleted document.
                BSManager.Documents.DeleteDocument(loginContext, comment.AttachDocumentId);

                comment.AttachDocumentId = 0;
                comment.AttachFileName = string.Empty;

                BSManager.Comments.SaveComment(loginContext, comment, closeConflictingChanges: true);

                // The reload uses the posted comment id; if it returns null, the call reports
                // failure even though the delete and the save have already run.
                CommentDTO commentDTO = GetSingleCommentDto(loginContext, commentModel.CommentId);

                if (commentDTO != null)
                {
                    return Json(CreateSaveCommentResultModel(loginContext, true, commentDTO.ReviewId, commentDTO.DocumentId,
                        commentDTO.ParagraphId,
                        commentDTO.ObjectId,
                        commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters, null));
                }
                else
                {
                    return Json(CreateSaveCommentResultModel(loginContext, false, 0, 0, null, null, null, null, "Comment not found"));
                }
            }
            catch (System.Exception exp)
            {
                Log.Debug(exp);
                return Json(CreateSaveCommentResultModel(loginContext, false, 0, 0, null, null, null, null, exp.ToString()));
            }
        }

        /// <summary>
        /// Builds a temporary path from the server with the prefix "attachment", turns forward
        /// slashes into backslashes, and creates it as a directory rather than a file.
        /// </summary>
        private string PrepareAttachmentTempDirectory()
        {

            string attachmentDir = BSManager.ServerInfo.GetTempFilename("attachment", null).Replace("/", "\\");
            _ioHelper.CreateDirectory(attachmentDir);
            return attachmentDir;
        }

        private void CopyAttachmentToTempFolder(HttpPostedFile attachment, string tempDir)
        {
            // The original client file name is kept in filename.txt, because the stored copy below
            // gets a fixed name.
            using (var writer = new StreamWriter(Path.Combine(tempDir, "filename.txt")))
            {
                writer.WriteLine(attachment.FileName);
            }

            string attachmentExt = Path.GetExtension(attachment.FileName);
            // Only the extension of the upload is kept: "report.pdf" is stored as
            // "attachment.pdf", and a name without an extension is stored as just "attachment".
            _ioHelper.CopyFile(attachment.InputStream, Path.Combine(tempDir, "attachment" + attachmentExt));
        }

        /// <summary>
        /// Records the current user's rating of a comment. Any existing rating by this subject is
        /// looked up, and the request maps to "L" when IsUserRatingAgree is true and "D" otherwise.
        /// GetNewCommentRating combines the two, and the result is saved before the comment is
        /// reloaded for the response.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<SaveCommentResultModel> RateComment(ActiveCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(commentModel.LoginContextId);
                var aCommentLike = BSManager.CommentsLike.GetCommentLikeBySubject(loginContext, commentModel.CommentId, loginContext.SubjectId);
                var rating = commentModel.IsUserRatingAgree ? "L" : "D";

                var newRating = GetNewCommentRating(aCommentLike, rating);

                var commentLikeDto = new CommentLikeDTO()
                {
                    ObjectId = aCommentLike != null ? aCommentLike.ObjectId : 0,
                    CommentId = commentModel.CommentId,
                    Likes = newRating,
                    SubjectId = loginContext.SubjectId
                };
                BSManager.CommentsLike.SaveCommentLike(loginContext, commentLikeDto);

                var resultModel = GetAndConvertCommentToSaveResultModel(commentModel, loginContext);

                return Json(resultModel);
            }
            catch (TaraUserException exp)
            {
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null, exp.UserMessage));
            }
            catch (System.Exception exp)
            {
                ErrorInfo errorInfo = HandleException(exp);
                return Json(new SaveCommentResultModel(false, null, null, null, null, false, null, null, string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        /// <summary>
        /// Reloads the comment by the posted id and wraps it in a result model; success is true
        /// only when the reload returns a comment.
        /// </summary>
        private SaveCommentResultModel GetAndConvertCommentToSaveResultModel(ActiveCommentModel commentModel, LoginContext loginContext)
        {
            CommentDTO comment = GetSingleCommentDto(loginContext, commentModel.CommentId);
            bool success = comment != null;
            return CreateSaveCommentResultModel(loginContext, success, comment.ReviewId, comment.DocumentId, comment.ParagraphId,
                comment.ObjectId,
                commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters, null);
        }

        /// <summary>
        /// Toggles a rating. With no earlier record, the requested value is returned as is.
        /// Requesting the value already stored returns "N": stored "L" plus request "L" gives "N",
        /// and stored "D" plus request "D" gives "N". Any other pairing returns the requested
        /// value, so stored "L" plus request "D" gives "D".
        /// </summary>
        private string GetNewCommentRating(CommentLikeDTO commentLikeDto, string currentUserRating)
        {
            if (commentLikeDto == null)
            {
                return currentUserRating;
            }

            if (currentUserRating.Equals("L"))
            {
                switch (commentLikeDto.Likes)
                {
                    case "L":
                        return "N";
                    default:
                        return "L";
                }
            }

            // Any request other than "L" is handled as "D" from here on.
            switch (commentLikeDto.Likes)
            {
                case "D":
                    return "N";
            }

            return "D";
        }

        /// <summary>
        /// Loads the comment together with its agree and disagree lists and returns every listed
        /// user with their side.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<CommentRatingResultModel> GetCommentRating(ActiveCommentModel commentModel)
        {
            try
            {
                PerformAntiCSRFValidation();

                var loginContext = FindLoginContext(commentModel.LoginContextId);
                CommentDTO comment = BSManager.Comments.GetCommentWithCommentLikes(loginContext, commentModel.CommentId);
                var commentRatingModel = new CommentRatingResultModel(true, null, null);
                commentRatingModel.Users = this.GetRatingUsers(comment);

                return Json(commentRatingModel);
            }
            catch (TaraUserException exp)
            {
                return Json(new CommentRatingResultModel(false, null, exp.UserMessage));
            }
            catch (System.Exception exp)
            {
                ErrorInfo errorInfo = HandleException(exp);
                return Json(new CommentRatingResultModel(false, null, string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)));
            }
        }

        /// <summary>
        /// Maps the agree list to entries with Agree set to true and the disagree list to entries
        /// with Agree set to false, joins them with Union, and sorts them.
        /// </summary>
        private RatingUser[] GetRatingUsers(CommentDTO comment)
        {
            var likes = comment.AgreeList.Select(s => new RatingUser()
            {
                User = s,
                Agree = true
            });

            likes = likes.Union(comment.DisagreeList.Select(s => new RatingUser()
            {
                User = s,
                Agree = false
            }));

            // Sorting by FullName mixes agreeing and disagreeing users into one alphabetical list.
            return likes.OrderBy(ru => ru.User.FullName).ToArray();
        }

        #region " Review Edit "

        /// <summary>
        /// Status "R" is passed with performAcceptClose false, while CloseAll passes the same
        /// status with true.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<AcceptCloseAllResultModel> GetCloseAll(AcceptCommentModel commentModel)
        {
            // reject all case
            commentModel.Status = "R";
            var resultModel = PerformAcceptCloseAll(commentModel, performAcceptClose: false);
            return Json(resultModel);
        }

        /// <summary>
        /// Status "A" is passed with performAcceptClose false, while AcceptAll passes the same
        /// status with true.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<AcceptCloseAllResultModel> GetAcceptAll(AcceptCommentModel commentModel)
        {
            // accept all case
            commentModel.Status = "A";
            var resultModel = PerformAcceptCloseAll(commentModel, performAcceptClose: false);
            return Json(resultModel);
        }

        /// <summary>
        /// Overwrites any posted status with "R" and calls the shared helper with
        /// performAcceptClose true.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<AcceptCloseAllResultModel> CloseAll(AcceptCommentModel commentModel)
        {
            // reject all case
            commentModel.Status = "R";
            var resultModel = PerformAcceptCloseAll(commentModel, performAcceptClose: true);
            return Json(resultModel);
        }

        /// <summary>
        /// Overwrites any posted status with "A" and calls the shared helper with
        /// performAcceptClose true.
        /// </summary>
        [HttpPost]
        public System.Web.Http.Results.JsonResult<AcceptCloseAllResultModel> AcceptAll(AcceptCommentModel commentModel)
        {
            // accept all case
            commentModel.Status = "A";
            var resultModel = PerformAcceptCloseAll(commentModel, performAcceptClose: true);
            return Json(resultModel);
        }

        #endregion
    }
}
