/*
 * Saving, closing and attaching comments on review paragraphs all follow one pattern: load the
 * document, pick and initialise a review strategy for it, run the strategy's fix and validation
 * steps, then persist through BSManager. Any missing document, comment or paragraph raises a
 * DataOutdated TaraUserException. After each save the stored comment is read back and rendered
 * into a result model. Attachment uploads write an attachment id and file name onto the
 * ActiveCommentModel, and CreateSaveCommentDto later copies them into the saved CommentDTO.
 * Proposed changes are checked against freshly rebuilt paragraph text so that a stale edit is
 * rejected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Http.ModelBinding;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Paragraphs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Subjects;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews.Utils;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public partial class ReviewsApiController : BaseApiController
    {
        /// <summary>
        /// Builds the editor view of one paragraph: cleaned paragraph HTML, the document's last
        /// paragraph number, a flag for proposed changes, and the comment being edited. With
        /// isBasedOnProposeChangeOnly set, no running ids are injected, so the text can be compared
        /// directly with stored texts in CreateSaveCommentDto.
        /// </summary>
        private ParagraphCommentModel GetParagraphComment(ActiveCommentModel commentModel, bool isBasedOnProposeChangeOnly)
        {
            var applicationUrl = ToRelativeUrl("~/");
            // The login context id comes from the model, so every lookup below runs under that
            // session.
            var loginContext = FindLoginContext(commentModel.LoginContextId);
            var document = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);

            // Execute
            var listCommentParams = CreateCommentParameters(loginContext, document, commentModel.ReviewId, commentModel.DocumentId, commentModel.ParagraphId, isBasedOnProposeChangeOnly);
            // Each returned entry carries nested lists of comments, which are flattened next to
            // collect proposed changes ("P") whose status is "A" or "O".
            var paragraphComments = BSManager.GetParagraphCommentDetails(loginContext, listCommentParams, null);

            // Get latest propose change date from comment data
            var proposeChangeComments = paragraphComments
                    .SelectMany(c => c.Comments)
                    .SelectMany(l => l)
                    .Where(d => d.CommentType == "P" && (d.Status == "A" || d.Status == "O"))
                    .ToArray();

            // Get paragraph text
            var paragraphDto = paragraphComments.First();
            // First() throws if the query returned no entries; only the first entry's text and
            // ProposedChanges count are used.
            var paragraphHtml = paragraphDto.ParagraphText;
            if (!isBasedOnProposeChangeOnly)
            {
                paragraphHtml = HtmlUtils.InjectRunningId(paragraphHtml);
            }
            var replacementEntity = BSManager.GetNBSPReplacementEntity(loginContext, document);
            // For an added paragraph the text is blanked to whitespace before the conversions
            // below, so only its markup shape is kept.
            if(commentModel.IsAddParagraph)
            {
                paragraphHtml = HtmlUtils.ReplaceParagraphTextWithWhiteSpace(paragraphHtml);
            }

            // Conversion order for paragraph text: nbsp replacement, image URL rewrite, then
            // whitespace normalisation, all after any running ids were injected.
            paragraphHtml = HtmlUtils.TinyMCENbspConversion(paragraphHtml, replacementEntity, false);
            paragraphHtml = HtmlUtils.RewriteImageUrl(paragraphHtml, applicationUrl);
            paragraphHtml = HtmlUtils.NormalizeWhiteSpace(paragraphHtml);

            var rs = new ParagraphCommentModel();
            rs.ParagraphText = paragraphHtml;

            // Get last paragraph number
            rs.LastParagraphNumber = document.LastParagraphNumber;
            // True when the first entry reports at least one proposed change, e.g. ProposedChanges
            // = 2 gives true and 0 gives false.
            rs.IsContainAcceptedProposeChanges = paragraphDto.ProposedChanges > 0;

            // Latest created date
            if (proposeChangeComments.Any())
            {
                // Guarded by Any() because Max on an empty sequence throws; the date is the newest
                // UpdateDate among the filtered proposed changes.
                rs.LatestProposeChangeDate = proposeChangeComments.Max(u => u.UpdateDate);
            }

            // Look up the comment the user is currently editing
            var commentModels = Code.Shared.Shared.CreateCommentModelsAsArray(AppManager, loginContext, commentModel.ReviewId, commentModel.DocumentId, paragraphComments, 
                                                                              applicationUrl, false /*Doesn't really matter since we are searching directly on raw database*/, 
                                                                              true /*Doesn't really matter since we are searching directly on raw database*/, false, true, true);

            // Null when no rendered model has this CommentId; Comment is then returned as null and
            // no editor text is processed.
            var comment = commentModels.FirstOrDefault(c => c.CommentId == commentModel.CommentId);
            rs.Comment = comment;
            if (comment != null)
            {
                // Editor text is normalised first and running ids are injected last, the reverse
                // of the paragraph text above.
                comment.EditorText = HtmlUtils.TinyMCENbspConversion(comment.EditorText, replacementEntity, false);
                comment.EditorText = HtmlUtils.NormalizeWhiteSpace(comment.EditorText);
                if (!isBasedOnProposeChangeOnly)
                {
                    comment.EditorText = HtmlUtils.InjectRunningId(comment.EditorText);
                }
            }
            
            return rs;
        }

        /// <summary>
        /// Order matters: the original paragraph is read before the Fix* calls change the model,
        /// and validation runs on the fixed model. The DTO is built only after validation, and the
        /// permission and save checks run on that DTO.
        /// </summary>
        private CommentDTO PerformSaveCommentToDb(IReviewStrategy reviewStrategy, ActiveCommentModel commentModel, DocumentDTO document, LoginContext loginContext)
        {
            var originalParagraph = reviewStrategy.GetOriginalParagraph(commentModel);
            reviewStrategy.FixCommentModel(commentModel);
            reviewStrategy.FixCommentText(commentModel);
            reviewStrategy.FixProposeChangeText(document, originalParagraph, commentModel, ToRelativeUrl);

            reviewStrategy.ValidateComment(commentModel);
            reviewStrategy.ValidateProposeChange(commentModel);
            var commentDto = CreateSaveCommentDto(loginContext, commentModel);

            // Security
            reviewStrategy.ValidateParagraphZonePermission(commentDto, GetParagraphOriginalContent(commentModel));
            reviewStrategy.ValidateSaveComment(commentModel, commentDto);

            // Save
            var commentId = BSManager.SaveComment(loginContext, commentDto, true);
            // The saved row is read back through GetSingleCommentDto, so a missing row throws
            // DataOutdated and the result carries its SubjectDTO when one is found.
            return GetSingleCommentDto(loginContext, commentId);
        }

        private SaveCommentResultModel PerformSaveComment(IReviewStrategy reviewStrategy, DocumentDTO document, ActiveCommentModel commentModel, LoginContext loginContext)
        {
            var dbComment = PerformSaveCommentToDb(reviewStrategy, commentModel, document, loginContext);

            // Render
            var hightlightFound = dbComment != null;
            // The result is rendered from the stored comment's ids rather than the request's,
            // together with the caller's track-change selection and filters.
            return CreateSaveCommentResultModel(loginContext, hightlightFound, dbComment.ReviewId, dbComment.DocumentId, dbComment.ParagraphId, dbComment.ObjectId,
                                                commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters, null);
        }

        /// <summary>
        /// Entry point for a single save; the strategy is chosen from ReviewParams holding only
        /// this document.
        /// </summary>
        private SaveCommentResultModel PerformSaveComment(ActiveCommentModel commentModel, LoginContext loginContext)
        {
            var document = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
            if (document == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }

            var reviewParams = new ReviewParams(null, null, new [] { document });
            var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));
            return PerformSaveComment(reviewStrategy, document, commentModel, loginContext);
        }

        /// <summary>
        /// Saves the comments of one batch in order with a shared strategy, then renders only the
        /// ones that were stored. The remaining models are returned, and an error text is included
        /// only when the batch stopped early.
        /// </summary>
        private SaveBatchCommentResultModel PerformSaveBatchComment(SaveBatchCommentModel batchComment)
        {
            int acceptedCount = 0;
            int addedCount = 0;
            var applicationUrl = ToRelativeUrl("~");

            // Validation
            var loginContext = FindLoginContext(batchComment.LoginContextId);

            // Captured before any save and set one second back, then passed to
            // CreateCommentParameters together with the saved paragraph ids.
            var batchStartDate = DateTime.Now.AddSeconds(-1);
            var document = BSManager.GetDocument(loginContext, batchComment.DocumentId, batchComment.ReviewId);
            if (document == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }

            var reviewParams = new ReviewParams(null, null, new[] { document });
            var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));

            // Perform save batch
            bool batchIsCompleted = true;
            ActiveCommentModel unsavedCommentModel = new ActiveCommentModel();
            List<ActiveCommentModel> unsavedCommentModels = new List<ActiveCommentModel>();
            // Select is lazy, so TakeWhile stops calling PerformSaveCommentToDb at the first null
            // result. An exception thrown mid-batch leaves the earlier comments saved and aborts
            // the whole method.
            var saveCommentDtos = batchComment.SaveCommentModels.Select(x => PerformSaveCommentToDb(reviewStrategy, x, document, loginContext)).TakeWhile(x => x != null).ToArray();
            if (saveCommentDtos.Length < batchComment.SaveCommentModels.Count)
            {
                // The batch didn't process fully
                batchIsCompleted = false;
                // With 5 models and 2 saved, index 2 becomes unsavedCommentModel and indices 3 and
                // 4 become unsavedCommentModels.
                unsavedCommentModel = batchComment.SaveCommentModels[saveCommentDtos.Length];
                unsavedCommentModels = batchComment.SaveCommentModels.Skip(saveCommentDtos.Length + 1).ToList();
            }

            // Render the saved comments
            var savedParagraphIds = saveCommentDtos.Select(x => x.ParagraphId).ToArray();
            // A paragraph id repeats when several saved comments belong to the same paragraph.
            var savedParagraphCommentParams = reviewStrategy.CreateCommentParameters(batchComment.ReviewId, batchComment.DocumentId, document.ModificationCount, savedParagraphIds, batchStartDate);
            var savedParagraphComments = BSManager.GetParagraphCommentDetails(loginContext, savedParagraphCommentParams, null);
            
            var savedCommentModels = Code.Shared.Shared.CreateCommentModelsAsArray(AppManager, loginContext, batchComment.ReviewId, batchComment.DocumentId, 
                                                                                   savedParagraphComments, applicationUrl, savedParagraphCommentParams.EncodeParagraphText, 
                                                                                   savedParagraphCommentParams.AllowRewriteImageUrl,
                                                                                   true /*Doesn't really matter since we are searching directly on raw database*/, false, true);

            // Currently, we do not support showing a newly saved comment. Therefore, here we only collect the comments that 
            // exists in the database. Furthermore, it is useful to collect them so that we can support showing multiple 
            // new comments.
            var savedCommentIds = saveCommentDtos.Select(comment => comment.ObjectId).ToList();
            // Only rendered comments whose ids match saved ObjectIds are returned; the others on
            // those paragraphs are dropped.
            var savedReturnedCommentModels = savedCommentModels.Where(comment => savedCommentIds.Contains(comment.CommentId)).ToArray();
            
            // Return the result
            return new SaveBatchCommentResultModel(batchIsCompleted, savedReturnedCommentModels, addedCount, acceptedCount, unsavedCommentModel, unsavedCommentModels.ToArray(),
                                                   !batchIsCompleted ? Resources.ReviewMVC.SaveBatchCommentError : null);
        }

        /// <summary>
        /// Uploads a staged attachment and records its id and name on the model. It must run before
        /// CreateSaveCommentDto for the attachment to reach the saved comment.
        /// </summary>
        private void PerformSaveCommentAttachment(ActiveCommentModel commentModel, LoginContext loginContext)
        {
            // A null CommentAttachment, a blank temp dir or a blank file name skips the upload
            // without error.
            if (string.IsNullOrWhiteSpace(commentModel.CommentAttachment?.AttachmentTempDir)
                || string.IsNullOrWhiteSpace(commentModel.CommentAttachment.FileName))
            {
                return;
            }

            var document = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
            if (document == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }
            var reviewParams = new ReviewParams(null, null, new[] { document });
            var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));

            // The permission check needs only the paragraph id, so a minimal DTO carrying just
            // that is built.
            var comment = new CommentDTO
            {
                ParagraphId = commentModel.ParagraphId
            };
            reviewStrategy.ValidateParagraphAttachmentZonePermission(comment, GetParagraphOriginalContent(commentModel));

            // Truncate filename
            var attachFileName = FileUtils.TruncateFileName(commentModel.CommentAttachment.FileName, 128);

            // Establish file path to be uploaded
            var filePath = System.IO.Path.Combine(commentModel.CommentAttachment.AttachmentTempDir, attachFileName);

            // Perform document upload
            commentModel.AttachDocumentId = BSManager.SaveCommentAttachment(loginContext, filePath, commentModel.CommentAttachment.ContentType);
            commentModel.AttachFileName = attachFileName;
        }

        /// <summary>
        /// Sets a new status on an existing comment, together with reconcile text and category,
        /// then saves and renders it. closeConflictingChanges is forwarded to SaveComment.
        /// </summary>
        private SaveCommentResultModel PerformCloseComment(ActiveCommentModel commentModel, string status, bool closeConflictingChanges = false)
        {
            var loginContext = FindLoginContext(commentModel.LoginContextId);

            // Validation
            var document = BSManager.GetDocument(loginContext, commentModel.DocumentId, commentModel.ReviewId);
            if (document == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }
            var reviewParams = new ReviewParams(null, null, new [] {document});
            var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParams);
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));

            reviewStrategy.ValidateReconcileText(commentModel);

            var comment = GetSingleCommentDto(loginContext, commentModel.CommentId);
            // The stored paragraph id is copied onto the model before the model is passed to
            // GetParagraphOriginalContent below.
            commentModel.ParagraphId = comment.ParagraphId;
            comment.Status = status;
            comment.ReconcileText = commentModel.ReconcileText;
            // Must come before the next line: the reviewer's previous category is kept in
            // ReviewerCategoryText before CategoryText is overwritten.
            comment.ReviewerCategoryText = comment.CategoryText;
            comment.CategoryText = SharedUtils.NVL(commentModel.CategoryText, "");
            reviewStrategy.ValidateParagraphZonePermission(comment, GetParagraphOriginalContent(commentModel));
            var commentId = BSManager.SaveComment(loginContext, comment, closeConflictingChanges);

            // Perform render
            var dbComment = GetSingleCommentDto(loginContext, commentId);
            bool hightlightFound = (dbComment != null);
            return CreateSaveCommentResultModel(loginContext, hightlightFound, dbComment.ReviewId, dbComment.DocumentId, dbComment.ParagraphId, dbComment.ObjectId,
                                                commentModel.SelectedCommentIdsForTrackChangeRendering, commentModel.Filters, null);
        }

        /// <summary>
        /// Loads a comment or throws DataOutdated; SubjectDTO is set only when the subject is
        /// found.
        /// </summary>
        private CommentDTO GetSingleCommentDto(LoginContext loginContext, int commentId)
        {
            var comment = BSManager.GetComment(loginContext, commentId);
            if (comment == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }
            var subjectDto = BSManager.GetSubject(loginContext, comment.SubjectId);
            if (subjectDto != null)
            {
                comment.SubjectDTO = subjectDto;
            }
            return comment;
        }

        private ParagraphDTO GetSingleParagraphDto(LoginContext loginContext, int paragraphObjectId)
        {
            // Lookup by paragraph object id; a missing paragraph throws DataOutdated.
            var paragraph = BSManager.GetParagraph(loginContext, paragraphObjectId);
            if (paragraph == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }
            return paragraph;
        }

        private ParagraphDTO GetSingleParagraphDto(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            // Lookup by review, document and paragraph id; same DataOutdated rule.
            var paragraph = BSManager.GetParagraph(loginContext, reviewId, documentId, paragraphId);
            if (paragraph == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
            }
            return paragraph;
        }
        
        private bool IsNewParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            // Returns HasParagraph's answer unchanged, so the result is true exactly when
            // BSManager reports the paragraph.
            return BSManager.HasParagraph(loginContext, reviewId, documentId, paragraphId);
        }
        
        /// <summary>
        /// Builds the DTO for SaveComment from the model. It decides whether the comment is plain
        /// ("C") or a proposed change ("P"), and rejects a proposed change when the paragraph no
        /// longer matches.
        /// </summary>
        private CommentDTO CreateSaveCommentDto(LoginContext loginContext, ActiveCommentModel commentModel)
        {
            var applicationUrl = ToRelativeUrl("~/");

            // Wrap up SaveComment Stored Procedure Parameters
            CommentDTO commentDto;
            // A positive CommentId edits the stored comment, keeping its stored location and
            // parent; otherwise a new DTO is built with a location from the selection.
            if (commentModel.CommentId > 0)
            {
                commentDto = GetSingleCommentDto(loginContext, commentModel.CommentId);
            }
            else
            {
                commentDto = new CommentDTO
                {
                    DocumentId = commentModel.DocumentId,
                    ReviewId = commentModel.ReviewId,
                    ParagraphId = commentModel.ParagraphId,
                    ParentCommentId = commentModel.ParentCommentId,
                    Location = Utils.CreateLocationFromPartialSelection(commentModel.IsPartialSelection, 
                                                                        commentModel.SelectionStartIndex, 
                                                                        commentModel.SelectionLength)
                };
            }
            // These fields are overwritten on both paths, so an edited comment takes the current
            // login subject.
            commentDto.SubjectId = loginContext.SubjectId;
            commentDto.CommentText = commentModel.CommentText;
            commentDto.OriginalText = commentModel.OriginalText;
            commentDto.CategoryText = SharedUtils.NVL(commentModel.CategoryText, "");
            commentDto.ReviewerCategoryText = commentDto.CategoryText;
            commentDto.CommentData = commentModel.CommentData;
            commentDto.AttachDocumentId = commentModel.AttachDocumentId;
            commentDto.AttachFileName = commentModel.AttachFileName;

            bool isGeneralComment = CommentUtils.IsGeneralComment(commentModel);
            // Evaluated after the fields above are copied, since it also receives the DTO.
            bool isProposedChange = CommentUtils.IsProposedChange(commentModel, commentDto);

            // Figure out comment type (based on the mode that user is in and what user do).
            if (isGeneralComment || !isProposedChange)
            {
                // A general comment is always type "C", even when it would otherwise count as a
                // proposed change.
                commentDto.CommentType = "C";
            }
            else
            {
                commentDto.CommentType = "P";
                commentDto.ParagraphText = commentModel.ParagraphText;
                commentDto.IsNewCommentFromMerge = commentModel.IsNewCommentFromMerge;
                
                // With LatestAcceptedText set, the paragraph is rebuilt without running ids and
                // compared with the client's view.
                if (commentModel.LatestAcceptedText != null)
                {
                    var paragraphCommentModel = GetParagraphComment(commentModel, true);
                    var paragraphText = paragraphCommentModel.ParagraphText;
                    var imageIgnoredOrigText = HtmlUtils.RewriteImageUrl(commentModel.OriginalText, applicationUrl);
                    var isNewParagraph = IsNewParagraph(loginContext, commentDto.ReviewId, commentDto.DocumentId, commentDto.ParagraphId);
                    // With isNewParagraph true, an empty ParagraphText fails. Otherwise the
                    // rebuilt text must equal either LatestAcceptedText or the image-rewritten
                    // OriginalText, and matching either one passes.
                    if ((isNewParagraph && String.IsNullOrEmpty(commentModel.ParagraphText)) 
                        || (!isNewParagraph && (paragraphText != commentModel.LatestAcceptedText && paragraphText != imageIgnoredOrigText)))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.DataOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
                    }
                }
            }

            return commentDto;
        }
    }
}
