/*
 * IReviewStrategiesManager picks the per-format review strategy from the review request. Once
 * initialized with the login context, services and root URL, the strategy handles entering the
 * review, building its model, setting up comment queries, and checking and correcting comments.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
    /// <summary>
    /// How one document format is shown and commented on in the new review interface. A strategy
    /// comes from IReviewStrategiesManager.SelectStrategy and needs Initialize before any other
    /// member.
    /// </summary>
    public interface IReviewStrategy
    {
        void Initialize(LoginContext loginContext, BSInterface.BSInterface bsManager, AppManager appManager, string rootUrl);

        /// <summary>
        /// The view factory passed in builds the ViewResult, so the strategy needs no controller of
        /// its own.
        /// </summary>
        ActionResult EnterReview(ReviewParams reviewParams, Func<string, object, ViewResult> viewResultFactory);
        ReviewModel GetReviewModel(ReviewParams reviewParams);
        void ValidateDocumentForNewInterface(int reviewId, int documentId);
        List<ParticipantDTO> GetParticipantList(int reviewId);

        /// <summary>
        /// The overloads build the comment query for one document at a modification count. One
        /// narrows it to a paragraph; another adds paragraph ids to force and an optional update
        /// date.
        /// </summary>
        ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount);
        ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, string paragraphId);
        ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, string[] forceUpdateParagraphIds, DateTime? filterByUpdateDate);

        /// <summary>
        /// Each Validate member checks a comment, or an action on one, for this format. The zone
        /// members take the comment and the paragraph it is on.
        /// </summary>
        void ValidateComment(CommentModel commentModel);
        void ValidateSaveComment(ActiveCommentModel commentModel, CommentDTO commentDTO);
        void ValidateReconcileText(CommentModel commentModel);
        void ValidateProposeChange(CommentModel commentModel);
        void ValidateReopenComment(LoginContext loginContext, BSInterface.BSInterface bsManager, CommentDTO commentDTO);
        void ValidateParagraphAttachmentZonePermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto);
        void ValidateParagraphZonePermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto);
        void ValidateParagraphZoneAuthorPermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto);

        /// <summary>
        /// The Fix members return nothing and adjust the model they are given. FixProposeChangeText
        /// also takes the original paragraph and a URL resolver.
        /// </summary>
        void FixCommentModel(CommentModel commentModel);
        void FixCommentText(CommentModel commentModel);
        void FixProposeChangeText(DocumentDTO document, ParagraphHtmlDTO originalParagraph, ActiveCommentModel commentModel, Func<string, string> toRelativeUrl);
        ParagraphHtmlDTO GetOriginalParagraph(ActiveCommentModel commentModel);

        void UpdateFindAndProposeCommentModel(FindReplaceRedactCommentModel findReplaceCommentModel);
    }

    /// <summary>
    /// Chooses the review strategy for the current document of a review request.
    /// </summary>
    public interface IReviewStrategiesManager
    {
        IReviewStrategy SelectStrategy(ReviewParams reviewParams);
    }
}
