/*
 * Builds the JSON results that the reviews API returns after a comment is saved or a paragraph is
 * added, and assembles the comment-listing and document-rendering parameters those results need.
 * It also serves two endpoints: publishing a sub-review and keyword search within a review. Find
 * and FindCount share the same keyword validation and both call ContextSearchAsync, which hands
 * the search to the business-service layer. ParseMatches turns each returned row's comment,
 * reconcile and paragraph text into matches tagged "C", "R" and "P", and ParseDetailFindResult
 * flattens the rows into one entry per match. Each endpoint catches its own exceptions and returns
 * them as a Result carrying a message.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.Find;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;


namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    using Shared = Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;

    public partial class ReviewsApiController : BaseApiController
    {
        /// <summary>
        /// On failure this returns a model with null paragraph content, no conflicting ids,
        /// hasChanges false and an empty comment array, so only success and message are meaningful.
        /// On success it reloads the paragraph's comments and renders the paragraph twice: once
        /// with the caller's filter, or an empty FilterModel when filterData is null, and once with
        /// the proposed-change filter.
        /// </summary>
        private SaveCommentResultModel CreateSaveCommentResultModel(LoginContext loginContext, bool success, int reviewId, int documentId, string paragraphId, int? updatedCommentId, int[] selectedCommentIdsForTrackChangeRendering, FilterModel filterData = null, string message = null)
        {
            // The same relative base URL is passed to both comment-model creation and paragraph
            // rendering.
            var relativeBaseRefresh = ToRelativeUrl("~/");

            int[] conflictingHeadCommentIds = null;
            bool hasChanges = false;
            string paragraphModel = null;
            string proposeParagraphModel = null;
            // Starting with an empty array rather than null means the client gets an array even
            // when success is false.
            CommentModel[] commentModels = new CommentModel[0];

            if (success)
            {
                // Passing false keeps every comment type instead of narrowing the list to proposed
                // changes ("P").
                ListCommentParamsDTO parameters = CreateCommentParameters(loginContext, reviewId, documentId, paragraphId, false);
                ParagraphCommentDetailsDTO[] paragraphCommentDetails = BSManager.Comments.GetParagraphCommentDetails(loginContext, parameters, null);
                
                commentModels = Shared.Shared.CreateCommentModelsAsArray(AppManager, loginContext, reviewId, documentId, paragraphCommentDetails, relativeBaseRefresh, parameters.EncodeParagraphText, parameters.AllowRewriteImageUrl, true, false, true);

                FilterModel filterModel = new FilterModel();
                if (filterData != null)
                {
                    // A clone is passed to the rendering call, so filterData itself never becomes
                    // the filter object used for rendering.
                    filterModel = (FilterModel)filterData.Clone();
                }
                ParagraphHtmlDTO paragraphHtmlDto = Shared.Shared.GetUpdatedParagraphModel(BSManager, loginContext, relativeBaseRefresh, reviewId, documentId, paragraphId, selectedCommentIdsForTrackChangeRendering, filterModel, "O");
                // A null DTO leaves paragraphModel, conflictingHeadCommentIds and hasChanges at
                // their defaults.
                if (paragraphHtmlDto != null)
                {
                    paragraphModel = paragraphHtmlDto.ParagraphContent;
                    conflictingHeadCommentIds = paragraphHtmlDto.ConflictingHeadCommentIds;
                    hasChanges = paragraphHtmlDto.HasNativeChangesOrComments;
                }

                // Only the rendered content is taken from this second rendering. Conflicts and
                // hasChanges always come from the filtered rendering above.
                FilterModel proposeFilterData = Shared.Shared.CreateFilterProposedChange();
                ParagraphHtmlDTO paragraphHtmlDtoFromProposedChange = Shared.Shared.GetUpdatedParagraphModel(BSManager, loginContext, relativeBaseRefresh, reviewId, documentId, paragraphId, selectedCommentIdsForTrackChangeRendering, proposeFilterData, "O");
                if (paragraphHtmlDtoFromProposedChange != null)
                {
                    proposeParagraphModel = paragraphHtmlDtoFromProposedChange.ParagraphContent;
                }
            }

            return new SaveCommentResultModel(success, paragraphId, paragraphModel, proposeParagraphModel, conflictingHeadCommentIds, hasChanges, updatedCommentId, commentModels, message);
        }

        /// <summary>
        /// The optional paragraph DTO becomes a list that is empty when none is given. The HTML
        /// passed on is the first paragraph content of docHtml, or null when docHtml, its
        /// ParagraphContents, or that sequence is empty.
        /// </summary>
        private AddParagraphResultModel CreateAddParagraphResultModel(bool success, string addedParagraphId, int? addedParagraphObjectId, ParagraphDTO addedParagraphDto = null, string message = null, DocumentHtmlDTO docHtml = null)
        {
            var paragraphdtos = new List<ParagraphDTO>();
            if (addedParagraphDto != null)
            {
                paragraphdtos.Add(addedParagraphDto);
            }
            return new AddParagraphResultModel(success, addedParagraphId, addedParagraphObjectId, paragraphdtos, message, docHtml?.ParagraphContents?.FirstOrDefault());
        }

        /// <summary>
        /// Loads the document and delegates. Callers that already hold the DocumentDTO use the
        /// other overload, which skips this lookup.
        /// </summary>
        private ListCommentParamsDTO CreateCommentParameters(LoginContext loginContext, int reviewId, int documentId, string paragraphId, bool isBasedOnProposeChangeOnly)
        {
            DocumentDTO document = BSManager.Documents.GetDocument(loginContext, documentId, reviewId);
            return CreateCommentParameters(loginContext, document, reviewId, documentId, paragraphId, isBasedOnProposeChangeOnly);
        }

        /// <summary>
        /// The review strategy is chosen from a ReviewParams that holds only this one document. It
        /// is initialized with the login, both managers and the base URL before it is asked for
        /// parameters. document must be non-null, because its ModificationCount is read directly.
        /// </summary>
        private ListCommentParamsDTO CreateCommentParameters(LoginContext loginContext, DocumentDTO document, int reviewId, int documentId, string paragraphId, bool isBasedOnProposeChangeOnly)
        {
            var reviewParam = new ReviewParams(null, null, new[] { document });
            var reviewStrategy = ReviewStrategiesManager.SelectStrategy(reviewParam);
            reviewStrategy.Initialize(loginContext, BSManager, AppManager, ToRelativeUrl("~"));
            var parameters = reviewStrategy.CreateCommentParameters(reviewId, documentId, document.ModificationCount, paragraphId);

            // The document's count is written again after the strategy returns, whatever the
            // strategy put in the parameters.
            parameters.ModificationCount = document.ModificationCount;
            if (isBasedOnProposeChangeOnly)
            {
                // Replaces any comment types the strategy set, so only proposed-change comments
                // are listed.
                parameters.CommentTypes = new[] { "P" };
            }

            // Subject ids are filled in last, after the comment types are final.
            BSManager.Reviews.SetReviewSubjectIdsParameters(loginContext, parameters);

            return parameters;
        }

        /// <summary>
        /// Copies the accept request's filters into rendering parameters. A null Status, or one
        /// that contains "O", collapses to just "O": ["O","C"] becomes ["O"], while ["C"] stays
        /// ["C"]. commentModel.Filters must be non-null.
        /// </summary>
        private DocumentHtmlRenderingParamsDTO CreateDocumentRenderingParam(AcceptCommentModel commentModel, DocumentDTO document)
        {
            string[] status = commentModel.Filters.Status;
            if (commentModel.Filters.Status == null || commentModel.Filters.Status.Contains("O"))
            {
                status = new[] { "O" };
            }
            
            return new DocumentHtmlRenderingParamsDTO
            {
                DocumentId = commentModel.DocumentId,
                ReviewId = commentModel.ReviewId,
                ModificationCount = document.ModificationCount,
                CommentTypes = commentModel.Filters.CommentType,
                IsStatusNull = commentModel.Filters.IsStatusNull,
                Status = status,
                IsCommentCategoryNull = commentModel.Filters.IsCommentCategoryNull,
                CommentCategories = commentModel.Filters.CommentCategory,
                SubjectIds = commentModel.Filters.SubjectIds,
                ExcludeGeneralComments = commentModel.Filters.ExcludeGeneralComments,
                GeneralCommentsOnly = commentModel.Filters.GeneralCommentsOnly,
                UpdateDate = commentModel.Filters.UpdateDate
            };
        }

        /// <summary>
        /// The service returns a colon-separated string whose first part is a count and whose
        /// remaining parts are returned as DeletedDocuments. "3:a:b" gives success true,
        /// PublishedCount 3, ResultCode 3 and DeletedDocuments ["a","b"]. "0" gives success false,
        /// ResultCode 0 and DeletedDocuments null. An unparsable first part gives ResultCode
        /// int.MinValue. A negative count is kept in ResultCode, but PublishedCount becomes 0.
        /// </summary>
        [HttpPost]
        public JsonResult<PublishSubReviewResultModel> PublishSubReview(int reviewId)
        {
            try
            {
                // CSRF validation runs before the login lookup or any service call.
                PerformAntiCSRFValidation();
                LoginContext loginContext = FindLoginContext(null);
                var resultString = BSManager.Comments.PublishSubReview(loginContext, reviewId);

                var resultArray = resultString.Split(':');
                int publishedCount;
                var success = int.TryParse(resultArray[0], out publishedCount);
                return Json<PublishSubReviewResultModel>(new PublishSubReviewResultModel(success && publishedCount > 0, resultString)
                {
                    PublishedCount = publishedCount > 0 ? publishedCount : 0,
                    ResultCode = success ? publishedCount : int.MinValue,
                    DeletedDocuments = resultArray.Length > 1 ? resultArray.Skip(1).ToArray() : null
                });
            }
            catch (Exception ex)
            {
                // Any failure, including a null result string reaching Split, is logged at debug
                // level and returned with the full exception text.
                Log.Debug(ex);
                return Json<PublishSubReviewResultModel>(new PublishSubReviewResultModel(false, null, ex.ToString()));
            }
        }
        
        /// <summary>
        /// Searches one document and returns every match, ordered and flattened for the client.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult<Result<FindResult>>> Find(FindParameters findParams)
        {
            try
            {
                // Trimming and asterisk cleanup are used only to validate the keyword.
                // ContextSearchAsync still sends the untrimmed findParams.Text. A null Text throws
                // here and ends up in the general catch.
                string keyword = findParams.Text.Trim();
                keyword = KeywordModifier.RemoveExtraAsterisk(keyword);
                var validateKeyword = KeywordModifier.ReplacePunctuation(keyword, " ");
                
                // "", "*" and, for non-regex searches, text made only of punctuation (for example
                // "...", which becomes spaces) are rejected. This is reported as success true with
                // no data and the message key "PleaseEnterAKeyword", not as an error.
                if (keyword == string.Empty || keyword == "*" || (validateKeyword.Trim() == string.Empty && !findParams.IsRegularExpression))
                {
                    return Json<Result<FindResult>>(new Result<FindResult>(true, null, "PleaseEnterAKeyword"));
                }

                LoginContext loginContext = FindLoginContext(findParams.LoginContextId);
                DocumentDTO document = BSManager.Documents.GetDocument(loginContext, findParams.DocumentId, findParams.ReviewId);
                // A missing document becomes a DataIsOutdated user exception, which the
                // TaraUserException catch below turns into the user message.
                if (document == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, Resources.ReviewMVC.DataIsOutdatedError);
                }

                var searchResultList = await ContextSearchAsync(loginContext, findParams);

                // ParagraphId "-1" is mapped to the empty string, so those rows sort ahead of
                // every other paragraph id. Ties are ordered by comment number, then comment id.
                // The ids are compared as strings.
                var orderedResult = searchResultList.OrderBy(x => x.ParagraphId == "-1" ? "" : x.ParagraphId)
                                                    .ThenBy(x => x.CommentNumber)
                                                    .ThenBy(x => x.CommentId);

                // Each row gets CommentInfo only when CommentId is positive, and a null
                // CommentType becomes "". Matches are refined, which renders mentions, and ToArray
                // forces that rendering while the row is projected.
                FindResult findResult = new FindResult
                {
                    Parameters = findParams,
                    ReviewId = findParams.ReviewId,
                    DocumentId = findParams.DocumentId,
                    FindResultDate = DateTime.Now,
                    Details = ParseDetailFindResult(orderedResult.Select(x =>
                        new DetailFindResult
                        {
                            DocumentId = x.DocumentId,
                            DocumentPart = x.DocumentPart,
                            SectionId = x.SectionId,
                            ParagraphId = x.ParagraphId,
                            Matches = ParseMatches(loginContext, x.Paragraph, x.Comment, x.ReconcileText, refineMatches: true).ToArray(),
                            CommentInfo = x.CommentId > 0 ? new DetailFindResult.Comment
                            {
                                CommentType = x.CommentType ?? "",
                                HeadCommentId = x.HeadCommentId,
                                CommentId = x.CommentId,
                                CommentNumber = x.CommentNumber,
                                Status = x.Status
                            } : null,
                            StartIndex = x.StartIndex,
                            Length = x.Length,
                            PageId = x.PageId
                        }))
                };
                
                return Json<Result<FindResult>>(new Result<FindResult>(true, findResult, null));
            }
            catch (ArgumentException ex)
            {
                // Any ArgumentException, such as an invalid regular expression pattern, is
                // reported with success true and a message that starts with
                // "RegularExpressionError|", followed by the localized text and the exception
                // message.
                Log.Debug(ex);
                return Json<Result<FindResult>>(new Result<FindResult>(true, null, "RegularExpressionError|" + Resources.ReviewMVC.RegularExpressionError + ": " + ex.Message));
            }
            catch (TaraUserException ex)
            {
                // User exceptions return only their UserMessage. Other exceptions below return the
                // full exception text.
                Log.Debug(ex);
                return Json<Result<FindResult>>(new Result<FindResult>(false, null, ex.UserMessage));
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
                return Json<Result<FindResult>>(new Result<FindResult>(false, null, ex.ToString()));
            }
        }

        /// <summary>
        /// Counts matches in every other prepared document of the review, including reference-only
        /// documents, and keys the counts by document ObjectId. The active document gets no entry.
        /// A document the user may not open in the new interface gets -1 without being searched.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult<Result<Dictionary<int, int>>>> FindCount(FindParameters findParams)
        {
            try
            {
                string keyword = findParams.Text.Trim();
                keyword = KeywordModifier.RemoveExtraAsterisk(keyword);
                var validateKeyword = KeywordModifier.ReplacePunctuation(keyword, " ");

                if (keyword == string.Empty || keyword == "*" || (validateKeyword.Trim() == string.Empty && !findParams.IsRegularExpression))
                {
                    return Json<Result<Dictionary<int, int>>>(new Result<Dictionary<int, int>>(true, null, "PleaseEnterAKeyword"));
                }

                var dictionaryFindCount = new Dictionary<int, int>();

                LoginContext loginContext = FindLoginContext(findParams.LoginContextId);
                var documentDtos = BSManager.Documents.ListReviewDocuments(loginContext, findParams.ReviewId, includeReferenceOnly: true, includeNonPrepared: false).Select(rd => rd.DocumentDTO).ToArray();

                int activeDocumentId = findParams.DocumentId;
                foreach (var documentDto in documentDtos)
                {
                    if (activeDocumentId == documentDto.ObjectId)
                    {
                        continue;
                    }

                    bool allowedToEnterNewInterface = BSManager.Reviews.AllowedToEnterNewInterface(loginContext, findParams.ReviewId, documentDto.ObjectId, true);

                    // ContextSearchAsync reads the document id from findParams, so the shared
                    // object is changed before each search. When the loop ends,
                    // findParams.DocumentId holds the last document processed, not the active one.
                    findParams.DocumentId = documentDto.ObjectId;
                    if (allowedToEnterNewInterface)
                    {
                        var searchResultList = await ContextSearchAsync(loginContext, findParams);

                        // Matches are parsed without refinement, so mentions are not rendered.
                        // These entries have no CommentInfo, so IsFindResultExists always returns
                        // false for them, and the count equals the total number of matches. For
                        // example, two rows with 3 and 2 matches count 5.
                        var findCount = ParseDetailFindResult(searchResultList.Select(x =>
                            new DetailFindResult
                            {
                                Matches = ParseMatches(loginContext, x.Paragraph, x.Comment, x.ReconcileText, false).ToArray()
                            })).Count;

                        dictionaryFindCount.Add(documentDto.ObjectId, findCount);
                    }
                    else
                    {
                        dictionaryFindCount.Add(documentDto.ObjectId, -1);
                    }
                }
                return Json<Result<Dictionary<int, int>>>(new Result<Dictionary<int, int>>(true, dictionaryFindCount, null));
            }
            catch (ArgumentException ex)
            {
                Log.Debug(ex);
                return Json<Result<Dictionary<int, int>>>(new Result<Dictionary<int, int>>(true, null, "RegularExpressionError|" + Resources.ReviewMVC.RegularExpressionError + ": " + ex.Message));
            }
            catch (TaraUserException ex)
            {
                Log.Debug(ex);
                return Json<Result<Dictionary<int, int>>>(new Result<Dictionary<int, int>>(false, null, ex.UserMessage));
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
                return Json<Result<Dictionary<int, int>>>(new Result<Dictionary<int, int>>(false, null, ex.ToString()));
            }
        }
        
        /// <summary>
        /// Forwards the search to the business-service layer with an empty DocMarkUpParamsDTO and
        /// the raw, untrimmed text.
        /// </summary>
        private async Task<IReadOnlyList<ContextSearchDTO>> ContextSearchAsync(LoginContext loginContext, FindParameters findParams)
        {
            return await BSManager.Reviews.ContextSearchAsync(
                        loginContext,
                        new DocMarkUpParamsDTO(),
                        findParams.ReviewId,
                        findParams.DocumentId,
                        findParams.Text,
                        findParams.IncludesCommentOpenChanges,
                        findParams.IsCaseSensitive,
                        findParams.IsAccentSensitive,
                        findParams.IsRegularExpression,
                        findParams.BreakMatches
            );
        }

        /// <summary>
        /// Produces one entry per match, each copying the row's location and comment fields, with
        /// MatchDetails set to that single match. A row with 3 matches yields 3 entries. An entry
        /// is skipped when IsFindResultExists finds an equal entry already added. Input order is
        /// kept, and Matches is left unset on the outputs.
        /// </summary>
        private IReadOnlyList<DetailFindResult> ParseDetailFindResult(IEnumerable<DetailFindResult> detailFindResult)
        {
            var parsedDetailsFindResult = new List<DetailFindResult>();

            foreach (var dto in detailFindResult)
            {
                dto.Matches.Select(match => new DetailFindResult
                {
                    DocumentId = dto.DocumentId,
                    DocumentPart = dto.DocumentPart,
                    SectionId = dto.SectionId,
                    ParagraphId = dto.ParagraphId,
                    MatchDetails = match,
                    CommentInfo = dto.CommentInfo,
                    StartIndex = dto.StartIndex,
                    Length = dto.Length,
                    PageId = dto.PageId
                }).ForEach(result =>
                {
                    if (!IsFindResultExists(result, parsedDetailsFindResult))
                    {
                        parsedDetailsFindResult.Add(result);
                    }
                });
            }

            return parsedDetailsFindResult;
        }

        /// <summary>
        /// Matches are concatenated in a fixed order: comment, then reconcile, then paragraph. With
        /// refineMatches set, comment matches go through RenderMentions. That is a lazy iterator,
        /// so mention rendering and subject lookups happen only when the result is enumerated.
        /// </summary>
        private IEnumerable<DetailFindResult.Match> ParseMatches(LoginContext loginContext, string paragraphTextMatch, string commentTextMatch, string reconcileTextMatch, bool refineMatches)
        {
            var commentMatches = ParseMatches(commentTextMatch, "C", refineMatches);

            if (refineMatches)
            {
                commentMatches = RenderMentions(loginContext, commentMatches);
            }

            return commentMatches
                .Concat(ParseMatches(reconcileTextMatch, "R", refineMatches))
                .Concat(ParseMatches(paragraphTextMatch, "P", refineMatches));
        }

        /// <summary>
        /// Paragraph matches and matches without comment info are never treated as duplicates. Any
        /// other match is a duplicate when an earlier entry has the same comment id, source type,
        /// text and start index. Each check scans the whole list, so the cost grows with the square
        /// of the match count.
        /// </summary>
        private bool IsFindResultExists(DetailFindResult detailFindResult, List<DetailFindResult> findResults)
        {
            if (detailFindResult.CommentInfo == null || detailFindResult.MatchDetails.SourceType == "P")
            {
                return false;
            }

            return findResults.Any(x => x.CommentInfo != null
                                        && x.CommentInfo.CommentId == detailFindResult.CommentInfo.CommentId
                                        && x.MatchDetails.SourceType == detailFindResult.MatchDetails.SourceType
                                        && x.MatchDetails.Text == detailFindResult.MatchDetails.Text
                                        && x.MatchDetails.StartIndex == detailFindResult.MatchDetails.StartIndex);
        }

        /// <summary>
        /// One renderer is reused for every match. Only Text is replaced by the rendered form.
        /// StartIndex and Length are copied unchanged from the original match, so they still
        /// describe the text before rendering.
        /// </summary>
        private IEnumerable<DetailFindResult.Match> RenderMentions(LoginContext loginContext, IEnumerable<DetailFindResult.Match> commentMatches)
        {
            IMentionRenderer<string> mentionsRenderer = new MentionRenderer<string>(new MentionParser(), new CommentBalloonMentionFormatter());
            
            foreach (var match in commentMatches)
            {
                // Analyze receives the match text and a callback that resolves subject ids through
                // ListSubjectsByIds. It is called before RenderText renders that same text.
                mentionsRenderer.Analyze(match.Text, (int[] x) => BSManager.Subjects.ListSubjectsByIds(loginContext, x));

                var mention = new DetailFindResult.Match
                {
                    SourceType = match.SourceType,
                    Text = mentionsRenderer.RenderText(match.Text),
                    StartIndex = match.StartIndex,
                    Length = match.Length
                };

                yield return mention;
            }
        }
    }
}
