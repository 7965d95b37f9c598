/*
 * Builds and checks the data behind a document review screen and leaves the review-type details to
 * subclasses. Initialize has to run first, because nearly every member goes through LoginContext,
 * BSManager or AppManager. EnterReview calls GetReviewModel. That method asks the subclass for the
 * model, then combines the strategy's find/replace and find/redact switches with the model's
 * permissions into reviewParams.ConfigModel, and adds the user settings read from subject-level
 * configuration. The Validate* methods return normally when input is acceptable and otherwise
 * throw, mostly TaraUserException. Several virtual members are empty defaults that subclasses may
 * override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.SystemSettings;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using FindReplaceRedactCommentModel = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels.FindReplaceRedactCommentModel; 
using Selnomex.Tara.BusinessServices.FileFormats.PDF;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
    /// <summary>
    /// Subclasses supply the view name, the concrete ReviewModel and how a document map becomes
    /// navigation entries; everything else here is shared behaviour that can be overridden.
    /// </summary>
    public abstract class ReviewStrategy : IReviewStrategy
    {
        /// <summary>
        /// Set only through Initialize, so it stays null until that call.
        /// </summary>
        public LoginContext LoginContext { get; private set; }
        public BSInterface.BSInterface BSManager { get; private set; }
        public AppManager AppManager { get; private set; }
        public string RootUrl { get; private set; }
        /// <summary>
        /// Holds the parameters from the most recent GetReviewModel call, so subclass code running
        /// after that call can read them without having them passed in.
        /// </summary>
        protected ReviewParams ReviewParams;

        /// <summary>
        /// Only a strategy-level switch: CreateFindReplaceConfig also requires AllowProposeChange
        /// before the feature is enabled in the config.
        /// </summary>
        public virtual bool AllowFindReplace => true;
        /// <summary>
        /// Because this base value is false, AllowFindRedact in the config stays false unless a
        /// subclass overrides this property.
        /// </summary>
        public virtual bool AllowFindRedact => false;

        /// <summary>
        /// Must be called before any other member that uses the services, since the properties have
        /// private setters and no other place assigns them.
        /// </summary>
        public void Initialize(LoginContext loginContext, BSInterface.BSInterface bsManager, AppManager appManager, string rootUrl)
        {
            this.LoginContext = loginContext;
            this.BSManager = bsManager;
            this.AppManager = appManager;
            this.RootUrl = rootUrl;
        }

        protected abstract string GetViewName();
        protected abstract ReviewModel CreateReviewModel(ReviewParams reviewParams, List<DocumentModel> lstDocumentModel);
        protected abstract void PopulateNavigationModels(DocumentMap documentMap, IList<NavigationModel> navigationModelList, IEnumerable<string> visibleParagraphIds);

        /// <summary>
        /// The factory receives the subclass's view name and the built model, so the controller
        /// decides how the ViewResult is actually made.
        /// </summary>
        public virtual ActionResult EnterReview(ReviewParams reviewParams, Func<string, object, ViewResult> viewResultFactory)
        {
            var reviewModel = this.GetReviewModel(reviewParams);
            return viewResultFactory.Invoke(this.GetViewName(), reviewModel);
        }

        /// <summary>
        /// The order matters: CreateReviewModel has to run before CreateStrategyConfig, because the
        /// config step reads reviewModel.AppliedPermissions. The result is written into
        /// reviewParams.ConfigModel, not into the returned model.
        /// </summary>
        public virtual ReviewModel GetReviewModel(ReviewParams reviewParams)
        {
            this.ReviewParams = reviewParams;
            var lstDocumentModel = Shared.Shared.CreateDocumentModel(reviewParams.DocumentDtos);
            var reviewModel = this.CreateReviewModel(reviewParams, lstDocumentModel);
            this.CreateStrategyConfig(reviewModel, reviewParams);
            reviewModel.ReviewTitle = reviewParams.ReviewDto.Title;
            reviewModel.OwnerId = reviewParams.ReviewDto.OwnerId;
            reviewModel.UserSettings = this.GetUserSettings();
            return reviewModel;
        }


        private void CreateStrategyConfig(ReviewModel reviewModel, ReviewParams reviewParams)
        {
            this.CreateFindReplaceConfig(reviewModel, reviewParams);
            this.CreateFindRedactConfig(reviewModel, reviewParams);
        }
        private void CreateFindReplaceConfig(ReviewModel reviewModel, ReviewParams reviewParams)
        {
            // Both conditions must hold. For example, a strategy with AllowFindReplace true but a
            // model whose AllowProposeChange is false ends with AllowFindReplace false.
            reviewParams.ConfigModel.AllowFindReplace = AllowFindReplace && reviewModel.AppliedPermissions.AllowProposeChange;
        }
        private void CreateFindRedactConfig(ReviewModel reviewModel, ReviewParams reviewParams)
        {
            // All three must be true: the strategy switch, the redaction button flag already
            // present in the config, and the propose-change permission.
            reviewParams.ConfigModel.AllowFindRedact =  AllowFindRedact
                && reviewParams.ConfigModel.AllowRedactionButton 
                && reviewModel.AppliedPermissions.AllowProposeChange;
        }

        /// <summary>
        /// Feedback documents are rejected with OperationNotSupported. The base check looks only at
        /// documentId and does not use reviewId.
        /// </summary>
        public virtual void ValidateDocumentForNewInterface(int reviewId, int documentId)
        {
            if (BSManager.IsFeedbackDocument(LoginContext, documentId))
            {
                throw new TaraUserException(TaraUserExceptionCode.OperationNotSupported, "IsFeedbackDocument");
            }
        }

        /// <summary>
        /// Each setting is read from the current subject's configuration by name. When that
        /// configuration is missing, the first option is selected and changing it is not allowed.
        /// </summary>
        public virtual UserSettingsModel GetUserSettings()
        {
            var userSettings = new UserSettingsModel();

            //navigation
            userSettings.DefaultNavigationMode = this.GetNavigationModeOptions().ToList();

            var configNavigation = BSManager.GetConfiguration(LoginContext, ObjectType.SUBJECT, LoginContext.SubjectId, "ReviewDefaultNavigation");
            // The lambda compares the option's Value with the configuration's StringParam1, so a
            // stored value that matches no option also falls back to the first option.
            this.SetUserSettingsSelectedValue(configNavigation, userSettings.DefaultNavigationMode, (i, c) => c != null && i.Value == c.StringParam1);
            userSettings.IsDefaultNavigationModeAllowChange = this.GetIsNavigationModeEnabled(configNavigation);

            //quickAccept
            userSettings.QuickAcceptMode = this.GetQuickAcceptModeOptions().ToList();
            var configQuickAcceptMode = BSManager.GetConfiguration(LoginContext, ObjectType.SUBJECT, LoginContext.SubjectId, "QuickAccept");
            this.SetUserSettingsSelectedValue(configQuickAcceptMode, userSettings.QuickAcceptMode, (i, c) => c != null && i.Value == c.StringParam1);
            userSettings.IsQuickAcceptModeAllowChange = this.GetIsQuickAcceptModeEnabled(configQuickAcceptMode);

            //displayActiveHeaderFooter
            var configActiveHeaderFooter = BSManager.GetConfiguration(LoginContext, ObjectType.SUBJECT, LoginContext.SubjectId, "DisplayHeaderFooter");
            // Header and footer display is on only when IntParam1 is exactly 1; a missing
            // configuration or any other value turns it off.
            userSettings.DisplayHeadersFooters = configActiveHeaderFooter != null && configActiveHeaderFooter.IntParam1 == 1;
            userSettings.IsDisplayHeadersFootersAllowChange = this.GetIsDisplayHeadersFootersEnabled(configActiveHeaderFooter);           

            return userSettings;
        }

        /// <summary>
        /// An empty or null selection list returns without marking anything.
        /// </summary>
        protected void SetUserSettingsSelectedValue(ConfigDTO configDTO, IEnumerable<SelectListItemModel> selections, Func<SelectListItemModel, ConfigDTO, bool> match)
        {
            if (selections == null || !selections.Any())
            {
                return;
            }

            // The match delegate receives configDTO even when it is null. The lambdas used here
            // check for null before reading StringParam1, so a null configuration falls back to
            // the first item.
            var selectedItem = selections.FirstOrDefault(x => match(x, configDTO)) ?? selections.First();
            // The flag is set on an element of the sequence passed in. The callers pass
            // materialized lists, so the flag persists; a lazily yielded sequence would create
            // fresh items on the next enumeration, and the flag would be lost.
            selectedItem.IsSelected = true;
        }

        /// <summary>
        /// The yield order decides the fallback: "contents" comes first, so it is selected when no
        /// configured value matches.
        /// </summary>
        protected virtual IEnumerable<SelectListItemModel> GetNavigationModeOptions()
        {
            yield return new SelectListItemModel() { Value = "contents", Text = Resources.ReviewMVC.Contents };
            yield return new SelectListItemModel() { Value = "comment", Text = Resources.ReviewMVC.Comments };
            yield return new SelectListItemModel() { Value = "mention", Text = Resources.ReviewMVC.Mentions };
        }

        /// <summary>
        /// The projection is deferred, so GetUserSettings calls ToList on it before items are
        /// marked selected.
        /// </summary>
        protected virtual IEnumerable<SelectListItemModel> GetQuickAcceptModeOptions()
        {
            return AppManager.QuickAcceptModeWithDesscription.Select(x => new SelectListItemModel()
            {
                Value = x.Value,
                Text = x.Text
            });
        }

        /// <summary>
        /// The three Get*Enabled methods share the same rule: changing a setting is allowed only
        /// when its configuration exists and has AllowChange set. They are separate so a subclass
        /// can override one of them alone.
        /// </summary>
        protected virtual bool GetIsNavigationModeEnabled(ConfigDTO configDTO)
        {
            return configDTO != null && configDTO.AllowChange;
        }

        protected virtual bool GetIsQuickAcceptModeEnabled(ConfigDTO configDTO)
        {
            return configDTO != null && configDTO.AllowChange;
        }
        protected virtual bool GetIsDisplayHeadersFootersEnabled(ConfigDTO configDTO)
        {
            return configDTO != null && configDTO.AllowChange;
        }

        /// <summary>
        /// Builds comment parameters, adds the review's subject ids, fetches paragraph comment
        /// details and converts them into per-paragraph CommentModel arrays.
        /// renderParams.DocumentId must have a value, because .Value throws
        /// InvalidOperationException otherwise.
        /// </summary>
        protected virtual List<CommentModel[][]> FetchComments(DocumentHtmlRenderingParamsDTO renderParams)
        {
            var commentParams = this.CreateCommentParameters(renderParams.ReviewId, renderParams.DocumentId.Value, renderParams.ModificationCount);
            BSManager.SetReviewSubjectIdsParameters(LoginContext, commentParams);

            var cdetails = BSManager.GetParagraphCommentDetails(LoginContext, commentParams, null);

            return Shared.Shared.CreateCommentModels(AppManager, LoginContext, renderParams.ReviewId, renderParams.DocumentId ?? 0,
                cdetails, renderParams.RootUrl, commentParams.EncodeParagraphText, commentParams.AllowRewriteImageUrl,true, false, true);
        }

        /// <summary>
        /// Only the comment text is checked here; ValidateCommentText applies the shared string and
        /// length rules.
        /// </summary>
        public virtual void ValidateComment(CommentModel commentModel)
        {
            ValidateCommentText(commentModel.CommentText);
        }

        /// <summary>
        /// A proposed change on a paragraph may be saved without comment text. In every other case,
        /// empty or whitespace-only text aborts with OperationCanceledException rather than a
        /// user-facing error.
        /// </summary>
        public virtual void ValidateSaveComment(Models.ReviewOnDemandDataModels.ActiveCommentModel commentModel, CommentDTO commentDTO)
        {
            if (!Utils.CommentUtils.IsGeneralComment(commentModel) && Utils.CommentUtils.IsProposedChange(commentModel, commentDTO))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(commentDTO.CommentText))
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Reconcile text is optional, so the checks run only when some text is present.
        /// </summary>
        public virtual void ValidateReconcileText(CommentModel commentModel)
        {
            if (!string.IsNullOrEmpty(commentModel.ReconcileText))
            {
                ValidateCommentText(commentModel.ReconcileText);
            }
        }
        /// <summary>
        /// The text must pass WebUtils.ValidateString first, then the length limit. For example,
        /// with a limit of 10, a 10-character text passes and an 11-character one throws. Length
        /// counts UTF-16 code units.
        /// </summary>
        private void ValidateCommentText(string commentText)
        {
            WebUtils.ValidateString(commentText, "Comment Text");
            var maxTextLength = AppManager.maxTextLength;

            if (commentText.Length > maxTextLength)
            {
                throw new TaraUserException(TaraUserExceptionCode.ArgumentError,
                    string.Concat(Resources.ShowMarkup.CustomResource11, maxTextLength, Resources.ShowMarkup.CustomResource12));
            }
        }

        /// <summary>
        /// The paragraph text fails when ValidateSpecialCharacter returns true, and this check runs
        /// before the length limit. The messages are built like the comment-text ones, with the
        /// limit inserted in the middle.
        /// </summary>
        public virtual void ValidateProposeChange(CommentModel commentModel)
        {
            var maxTextLength = AppManager.maxTextLength;

            if (WebUtils.ValidateSpecialCharacter(commentModel.ParagraphText, true))
            {
                throw new TaraUserException(TaraUserExceptionCode.ArgumentError, Resources.ShowMarkup.CustomResource10);
            }
            if (commentModel.ParagraphText.Length > maxTextLength)
            {
                throw new TaraUserException(TaraUserExceptionCode.ArgumentError,
                    string.Concat(Resources.ShowMarkup.CustomResource13, maxTextLength,
                        Resources.ShowMarkup.CustomResource12));
            }
        }

        /// <summary>
        /// The comment is reloaded from the business layer instead of trusting the client's copy.
        /// If it is gone or already has status "O", DataChanged is thrown so the client knows its
        /// view is outdated.
        /// </summary>
        public virtual void ValidateReopenComment(LoginContext loginContext, BSInterface.BSInterface bsManager, CommentDTO commentDTO)
        {
            var comment = bsManager.GetComment(loginContext, commentDTO.ObjectId);
            if (comment == null || comment.Status == "O")
            {
                throw new TaraUserException(TaraUserExceptionCode.DataChanged, Resources.ReviewMVC.DataIsOutdatedError);
            }
        }

        /// <summary>
        /// General comments are stored with ParagraphId "-1", and they skip the paragraph
        /// permission check entirely.
        /// </summary>
        public virtual void ValidateParagraphAttachmentZonePermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto)
        {
            if (commentDto != null && commentDto.ParagraphId == "-1")
            {
                return; //GeneralComments
            }
            if (paragraphHtmlDto == null
                || !paragraphHtmlDto.AllowComment)
            {
                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoZonePermissionMakeComment);
            }
        }

        /// <summary>
        /// Rules for ordinary paragraphs: statuses "A" and "R" need AllowAuthor. Type "C" needs
        /// AllowReply for a reply (ParentCommentId not 0) and AllowComment for a top-level comment.
        /// Type "P" needs AllowChange, or AllowAuthor for a new comment coming from a merge. Other
        /// types are not checked further.
        /// </summary>
        public virtual void ValidateParagraphZonePermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto)
        {
            if (commentDto != null && commentDto.ParagraphId == "-1")
            {
                return; //GeneralComments
            }
            if (paragraphHtmlDto == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoZonePermissionMakeComment);
            }
            if (commentDto.Status == "A" || commentDto.Status == "R")
            {
                if (!paragraphHtmlDto.AllowAuthor)
                {
                    throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoPermissionMakeComments);
                }
            }
            else
            {
                if (commentDto.CommentType == "C")
                {
                    var isCommentPermission = commentDto.ParentCommentId != 0 ? paragraphHtmlDto.AllowReply : paragraphHtmlDto.AllowComment;
                    if (!isCommentPermission)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoZonePermissionMakeComment);
                    }
                }
                if (commentDto.CommentType == "P")
                {
                    if (!paragraphHtmlDto.AllowChange &&
                        !(commentDto.IsNewCommentFromMerge && paragraphHtmlDto.AllowAuthor))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoZonePermissionMakeComment);
                    }
                    // A proposed change may carry accompanying text only if commenting is also
                    // allowed. For example, AllowChange true, AllowComment false and CommentText
                    // "x" is denied, while the same change with empty text passes.
                    if (paragraphHtmlDto.AllowChange
                       && !paragraphHtmlDto.AllowComment &&
                       !string.IsNullOrEmpty(commentDto.CommentText))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoZonePermissionMakeComment);
                    }
                }
            }
        }

        /// <summary>
        /// Used for author-level actions: any non-general comment needs a paragraph that grants
        /// AllowAuthor.
        /// </summary>
        public virtual void ValidateParagraphZoneAuthorPermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto)
        {
            if (commentDto != null && commentDto.ParagraphId == "-1")
            {
                return; //GeneralComments
            }
            if (paragraphHtmlDto == null || !paragraphHtmlDto.AllowAuthor)
            {
                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ReviewMVC.NoZonePermissionMakeComment);
            }
        }

        /// <summary>
        /// Normalizes client input so later code can read the text without null checks. An empty
        /// ParagraphId becomes "-1", which the zone-permission methods treat as a general comment.
        /// </summary>
        public virtual void FixCommentModel(CommentModel commentModel)
        {
            commentModel.CommentText = (commentModel.CommentText ?? "");
            commentModel.OriginalText = (commentModel.OriginalText);
            commentModel.ParagraphText = (commentModel.ParagraphText ?? "");
            commentModel.ParagraphId = string.IsNullOrEmpty(commentModel.ParagraphId) ? "-1" : commentModel.ParagraphId;
        }

        /// <summary>
        /// Line endings are normalized with HtmlUtils.NormalizeNewLineCharacters before the text is
        /// stored or compared.
        /// </summary>
        public virtual void FixCommentText(CommentModel commentModel)
        {
            commentModel.CommentText = HtmlUtils.NormalizeNewLineCharacters(commentModel.CommentText);
        }
        
        /// <summary>
        /// Empty by default; subclasses that need to rewrite proposed-change text, for example URLs
        /// through toRelativeUrl, override it.
        /// </summary>
        public virtual void FixProposeChangeText(DocumentDTO document, ParagraphHtmlDTO originalParagraph, ActiveCommentModel commentModel, Func<string, string> toRelativeUrl)
        {
            
        }

        /// <summary>
        /// Returns an empty list when the document's format and TOC level give no table of
        /// contents. Otherwise the TOC is parsed into a DocumentMap by the format's adapter, and
        /// PopulateNavigationModels fills the list in place.
        /// </summary>
        protected virtual IList<NavigationModel> FetchNavigation(int reviewId, int documentId, IEnumerable<string> visibleParagraphIds)
        {
            IList<NavigationModel> navigationModelList = new List<NavigationModel>();
            var doc = BSManager.GetDocument(LoginContext, documentId, reviewId);
            var ff = AppManager.FileFormatList.GetFormat(doc.FormatName);
            var isTocSupported = this.IsTocSupported(doc, ff);
            if (isTocSupported)
            {
                var xmlTOC = BSManager.GetTableOfContents(LoginContext, documentId, -1);
                var formatter = AppManager.GetFileFormatAdapter(ff.FormatName);
                DocumentMap map = formatter.GetDocumentMap(xmlTOC, false);
                PopulateNavigationModels(map, navigationModelList, visibleParagraphIds);
            }
            return navigationModelList;
        }

        /// <summary>
        /// Either condition is enough. For example, a format without document-map support still
        /// gets navigation if the document has a TocLevel other than 0.
        /// </summary>
        protected virtual bool IsTocSupported(DocumentDTO doc, FileFormatDTO fileFormat)
        {
            return fileFormat.SupportsDocumentMap || doc.TocLevel != 0;
        }

        /// <summary>
        /// Each overload first asks whether agree/disagree is allowed for the review. Only the
        /// five-argument overload also sets the review subject ids, so callers of the other two,
        /// like FetchComments, must call SetReviewSubjectIdsParameters themselves.
        /// </summary>
        public virtual ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount,
            string paragraphId)
        {
            var permittedForAgreeAndDisagree = BSManager.IsPermittedByConfiguration(LoginContext, ObjectType.REVIEW,
                reviewId, "AllowAgreeDisagree");
            return Shared.Shared.CreateCommentParameters(reviewId, documentId, modificationCount, LoginContext.SubjectId,
                permittedForAgreeAndDisagree, paragraphId);
        }

        public virtual ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount)
        {
            var permittedForAgreeAndDisagree = BSManager.IsPermittedByConfiguration(LoginContext, ObjectType.REVIEW,
                reviewId, "AllowAgreeDisagree");
            return Shared.Shared.CreateCommentParameters(reviewId, documentId, modificationCount, LoginContext.SubjectId,
                permittedForAgreeAndDisagree);
        }

        /// <summary>
        /// forceUpdateParagraphIds and filterByUpdateDate are passed straight to
        /// Shared.CreateCommentParameters.
        /// </summary>
        public virtual ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, string[] forceUpdateParagraphIds, DateTime? filterByUpdateDate)
        {
            var permittedForAgreeAndDisagree = BSManager.IsPermittedByConfiguration(LoginContext, ObjectType.REVIEW,
                reviewId, "AllowAgreeDisagree");
            var param = Shared.Shared.CreateCommentParameters(reviewId, documentId, modificationCount, LoginContext.SubjectId,
                permittedForAgreeAndDisagree,forceUpdateParagraphIds, filterByUpdateDate);

            BSManager.SetReviewSubjectIdsParameters(LoginContext, param);

            return param;
        }

        /// <summary>
        /// Overwrites TextParam1 on each returned setting with a resource prefix, a spacer and
        /// DateParam1 formatted for the current user. It changes the DTOs in place and returns
        /// them.
        /// </summary>
        protected virtual List<SettingsDTO> ListReviewActivityWithCultureText(int participantId)
        {
            var reviewActivitySettings = BSManager.ListReviewActivity(LoginContext, participantId).ToList();
            foreach (SettingsDTO settingsDto in reviewActivitySettings)
            {
                settingsDto.TextParam1 = Resources.DTOWrappers.CustomResource14 + Resources.Code.RSpacer + BSManager.FormatDateForDisplay(LoginContext, settingsDto.DateParam1, true);
            }
            return reviewActivitySettings;
        }

        public virtual List<ParticipantDTO> GetParticipantList(int reviewId)
        {
            var participants = BSManager.ListParticipants(LoginContext, reviewId, true).ToList();
            var review = BSManager.GetReview(LoginContext, reviewId);
            // For a sub-review (SubReviewParentId not 0), an extra participant with SubjectId -1
            // is appended after the real participants. Its subject comes from GetSubject with -1.
            if (review != null && review.SubReviewParentId != 0)
            {
                ParticipantDTO dummyParticipantDto = new ParticipantDTO
                {
                    SubjectDTO = BSManager.GetSubject(LoginContext, -1, false),
                    SubjectId = -1
                };
                participants.Add(dummyParticipantDto);
            }
            return participants;
        }

        /// <summary>
        /// Empty hook; subclasses override it to adjust find-and-replace or redact comment models.
        /// </summary>
        public virtual void UpdateFindAndProposeCommentModel(FindReplaceRedactCommentModel findReplaceCommentModel)
        {

        }

        /// <summary>
        /// The base returns an empty comment data object rather than null, so callers need no null
        /// check.
        /// </summary>
        public virtual ModernPdfCommentData GenerateReplaceTextCommentData(ModernPdfPage page, FindReplaceRedactCommentModel commentModel, string selectedText, List<Line> selectionLines)
        {
            return new ModernPdfCommentData();
        }


        /// <summary>
        /// Same empty default as GenerateReplaceTextCommentData, here for redaction comments.
        /// </summary>
        public virtual ModernPdfCommentData GenerateRedactionCommentData(ModernPdfPage page, FindReplaceRedactCommentModel commentModel, string selectedText, List<Line> selectionLines)
        {
            return new ModernPdfCommentData();
        }

        /// <summary>
        /// The base returns null, so callers must handle a missing original paragraph unless a
        /// subclass supplies one.
        /// </summary>
        public virtual ParagraphHtmlDTO GetOriginalParagraph(ActiveCommentModel commentModel)
        {
            return null;
        }
    }
}
