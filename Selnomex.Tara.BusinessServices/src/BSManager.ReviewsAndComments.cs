using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.BusinessServices.Rdb;


namespace Selnomex.Tara.BusinessServices
{
	public partial class BSManager : BSInterface.BSInterface,
		BSInterface.Authentication.Methods,
		BSInterface.ServerInfo.Methods,
		BSInterface.StatusCodes.Methods,
		BSInterface.Subjects.Methods,
		BSInterface.Workgroups.Methods,
		BSInterface.Authorization.Methods,
		BSInterface.Reviews.Methods,
		BSInterface.Documents.Methods,
		BSInterface.Participants.Methods,
		BSInterface.Delegate.Methods,
		BSInterface.DistLists.Methods,
		BSInterface.Feedback.Methods,
		BSInterface.Comments.Methods,
		BSInterface.Folders.Methods,
		BSInterface.TrustedClients.Methods,
		BSInterface.EmailQueues.Methods,
		BSInterface.SystemSettings.Methods,
		BSInterface.UserTypes.Methods,
		BSInterface.Subscription.Methods,
		BSInterface.SystemConnector.Methods,
		BSInterface.Reports.Methods, BSInterface.Configs.Methods,
		BSInterface.CommentsHistory.Methods,
		BSInterface.CommentsLike.Methods,
		BSInterface.Edits.Methods,
		BSInterface.EditVersions.Methods,
		BSInterface.Bookmarks.Methods,
		BSInterface.Cultures.Methods,
		BSInterface.BSResources.Methods,
		BSInterface.Events.Events,
		BSInterface.Archive.Methods,
		BSInterface.LogFileManagement.Methods,
		BSInterface.OpenSpaces.Methods,
		BSInterface.ReviewTypes.Methods,
		BSInterface.ControlSets.Methods,
		BSInterface.LicenseFiles.Methods,
		BSInterface.ReviewFlows.Methods,
		BSInterface.ReviewMetrics.Methods,
		BSInterface.Paragraphs.Methods,
		IBusinessServiceRuntime
	{
		#region Participant Methods
		/// <summary>
		/// Returns a <c>ParticipantDTO</c> object for a participant.
		/// Since this is another revision, <paramref name="includeReviewDto"/> is included to 
		/// indicate whether we should return the Review DTO object that the participant is under.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="participantId">The ID of the participant to retrieve.</param>
		/// <param name="includeReviewDto">Whether we want to include the Review DTO object in the DTO.</param>
		/// <returns>A ParticipantDTO object.</returns>
		public virtual ParticipantDTO GetParticipant(LoginContext loginContext, int participantId, bool includeReviewDto)
		{
			ValidateLoginContext(loginContext, true, true);
			return ParticipantManager.GetParticipant(loginContext, participantId, includeReviewDto);
		}
		public virtual ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto)
		{
			ValidateLoginContext(loginContext, true, true);
			return _reviewMgr.GetParticipant(loginContext, reviewId, subjectId, includeReviewDto);
		}
		#endregion

		#region Review Methods
		/// <summary>
		/// Returns a specified review.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>A ReviewDTO object.</returns>
		public virtual ReviewDTO GetReview(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true, true);
			return _reviewMgr.GetReview(loginContext, reviewId);
		}

		/// <summary>
		/// Sets the review subject ids parameters of a participant in a review, ready for rendering. 
		/// This ensures that the renderer can successfully distinguish the other participants, 
		/// and apply their comments in a document.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentParams">The CommentParams object</param>
		public virtual void SetReviewSubjectIdsParameters(LoginContext loginContext, ListCommentParamsDTO commentParams)
		{
			ValidateLoginContext(loginContext, true, true);
			_reviewMgr.SetReviewSubjectIdsParameters(loginContext, commentParams);
		}

		/// <summary>
		/// Sets the review subject ids parameters of a participant in a review, ready for rendering. 
		/// This ensures that the renderer can successfully distinguish the other participants, 
		/// and apply their comments in a document.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="renderParams">The rendering parameters object</param>
		public virtual void SetReviewSubjectIdsParameters(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
		{
			ValidateLoginContext(loginContext, true, true);
			_reviewMgr.SetReviewSubjectIdsParameters(loginContext, renderParams);
		}

		/// <summary>
		/// Build offline review DTO for translation. Build DTO for translation only (Translation engine and manager).
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="reviewId">The review id.</param>
		/// <returns>The constructed offline review DTO.</returns>
		public DownloadedReviewDTO GetFlightModeReviews(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true, true);
			return _reviewMgr.GetFlightModeReviews(loginContext, reviewId);
		}

		/// <summary>
		/// Returns a ReviewDTO object for Review Setting in Search SideBar to indicate whether to show or hide the setting.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">The ID of the review.</param>
		/// <param name="workgroupId">The ID of the workgroup.</param>
		/// <returns>A ReviewDTO object.</returns>
		public ReviewDTO GetSearchReview(LoginContext loginContext, int reviewId, int workgroupId)
		{
			ValidateLoginContext(loginContext, true, true);
			return _reviewMgr.GetSearchReview(loginContext, reviewId, workgroupId);
		}

		/// <summary>
		/// Lists the reviews that a subject is allowed to access.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="listReviewDto">A ListReviewDTO object.</param>
		/// <returns>An array of ReviewDTOs or an empty array if no reviews are found.</returns>
		public virtual ReviewDTO[] ListReviews(LoginContext loginContext, ListReviewDTO listReviewDto)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.ListReviews(loginContext, listReviewDto);
		}

		/// <summary>
		/// Returns all or non-deleted reviews under a given review.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <param name="includeDeleted">Whether to include deleted reviews</param>
		/// <returns>An array of ReviewDTOs or an empty array if no reviews are found.</returns>
		public virtual ReviewDTO[] ListChildReviews(LoginContext loginContext, int reviewId, bool includeDeleted)
		{
			ListReviewDTO listReviewDTO = new ListReviewDTO
			{
				ParentReviewId = reviewId,
				IncludeDeletedReviews = includeDeleted,
				IncludeDocumentFormatName = true
			};
			return this._reviewMgr.ListReviews(loginContext, listReviewDTO);
		}

		/// <summary>
		/// Lists the templates that a subject is allowed to access.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="listReviewDto">A ListReviewDTO object.</param>
		/// <returns>An array of ReviewDTOs or an empty array if no reviews are found.</returns>
		public virtual ReviewDTO[] ListTemplates(LoginContext loginContext, ListReviewDTO listReviewDto)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.ListTemplates(loginContext, listReviewDto);
		}

		/// <summary>
		/// Saves a participant.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="participantDto">Participant</param>
		/// <returns>An ID of the saved or updated participant.</returns>
		public virtual int SaveParticipant(LoginContext loginContext, ParticipantDTO participantDto)
		{
			return _reviewMgr.SaveParticipant(loginContext, participantDto);
		}

		/// <summary>
		/// Deletes a participant.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="participantId">The ID of the participant to delete.</param>
		public void DeleteParticipant(LoginContext loginContext, int participantId)
		{
			ValidateLoginContext(loginContext, true);
			_reviewMgr.DeleteParticipant(loginContext, participantId);
		}

		/// <summary>
		/// Gets the participants subreviews count.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="subjectId">A Subject ID.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <param name="excludeCompletedReview">The exclude completed review.</param>
		/// <returns>The participants subreviews count.</returns>
		public virtual int GetParticipantsSubReviewCountByReviewId(LoginContext loginContext, int subjectId, int reviewId,
			bool excludeCompletedReview)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.GetParticipantsSubReviewCountByReviewId(subjectId, reviewId, excludeCompletedReview);
		}

		#endregion

		#region Comment Methods

		/// <summary>
		/// Lists the history of a comment.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentId">A Comment ID.</param>
		/// <returns>An array of CommentHistoryDTO or an empty array if no comment history is found.</returns>
		public CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext, int commentId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListCommentHistory(loginContext, commentId);
		}

		/// <summary>
		/// Lists the history of a comment.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="documentId">The Document ID.</param>
		/// <param name="paragraphId">A Paragraph ID.</param>
		/// <returns>An array of CommentHistoryDTO or an empty array if no comment history is found.</returns>
		public CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext, int documentId, string paragraphId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListCommentHistory(loginContext, documentId, paragraphId);
		}

		/// <summary>
		/// Lists the history of a document.
		/// </summary>
		/// <param name="documentId">The Document ID.</param>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <returns>An array of CommentHistoryDTO or an empty array if no comment history is found.</returns>
		public CommentHistoryDTO[] ListCommentHistoryForDocument(LoginContext loginContext, int documentId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListCommentHistoryForDocument(loginContext, documentId);
		}

		/// <summary>
		/// Lists the comments of a document.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="listCommentParamsDto">A ListCommentParamsDTO, which supports paging.</param>
		/// <returns>An array of CommentDTOs or an empty array if no comments are found.</returns>
		public virtual CommentDTO[] ListComments(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListComments(loginContext, listCommentParamsDto);
		}

		/// <summary>
		/// Lists the comments of a document if a user has the permission to view them.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="listCommentParamsDto">A ListCommentParamsDTO, which supports paging.</param>
		/// <returns>An array of CommentDTOs or an empty array if no comments are found.</returns>
		public virtual CommentDTO[] ListPermissibleComments(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListPermissibleComments(loginContext, listCommentParamsDto);
		}

		/// <summary>
		/// Lists the comments of a document review.
		/// </summary>
		/// <param name="loginContext">LoginContext DTO</param>
		/// <param name="documentId">Integer value for documentId</param>
		/// <param name="reviewId">Integer value for reviewId</param>
		/// <returns></returns>
		public virtual int[] ListCommentIds(LoginContext loginContext, int documentId, int reviewId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListCommentIds(loginContext, documentId, reviewId);
		}

		/// <summary>
		/// List a affected comments by paragraph.(it is used in summary view)
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="listCommentParamsDto"></param>
		/// <returns></returns>
		public CommentDTO[][] ListCommentsByThreadForParagraph(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListCommentsByThreadForParagraph(loginContext, listCommentParamsDto);
		}

		/// <summary>
		/// List a affected comments by document.(it is used in summary view)
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="listCommentParamsDto"></param>
		/// <returns></returns>
		public CommentDTO[][][] ListCommentsByThreadForDocument(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListCommentsByThreadForDocument(loginContext, listCommentParamsDto);
		}

		/// <summary>
		/// Gets the paragraph comment details.
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="listCommentParamsDto">A list of comments.</param>
		/// <param name="originalText">Original Comment Text</param>
		/// <returns>Returns the paragraph comment details.</returns>
		public virtual ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto, string originalText)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.GetParagraphCommentDetails(loginContext, listCommentParamsDto, originalText);
		}

		public ParagraphCommentDetailsDTO[] GetParagraphCommentDetailsForOfflineReview(ListCommentParamsDTO listCommentParamsDto, string originalText)
		{
			return _commentMgr.GetParagraphCommentDetailsForOfflineReview(listCommentParamsDto, originalText);
		}

		/// <summary>
		/// Gets the comment stats.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentStatsParamsDto">Comment stats params DTO.</param>
		/// <returns>Comment stats.</returns>
		public virtual CommentStatsDTO[] GetCommentStats(LoginContext loginContext, CommentStatsParamsDTO commentStatsParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.GetCommentStats(loginContext, commentStatsParamsDto);
		}

		/// <summary>
		/// Add, update or remove a comment or its comment entries.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentDto">A CommentDTO object to be saved.</param>
		/// <param name="closeConflictingChanges">true - close conflicting changes, false - do not close (Inconsistency with comment count in review)</param>
		/// <returns>CommentID if added, otherwise 0 if updated or removed</returns>
		public virtual int SaveComment(LoginContext loginContext, CommentDTO commentDto, bool closeConflictingChanges = true)
		{
			ValidateLoginContext(loginContext, true);

			MentionValidator mentionValidator = new MentionValidator(_reviewMgr);
			mentionValidator.Validate(loginContext.SubjectId, commentDto);

			var permission = AllowParagraphEdit(loginContext, commentDto.ReviewId, commentDto.DocumentId, commentDto.ParagraphId);
			return permission.AllowEdit ? _commentMgr.SaveComment(loginContext, commentDto, closeConflictingChanges, false) : 0;
		}

	    public ParagraphPermission AllowParagraphEdit(LoginContext loginContext,
	        int reviewId, int documentId, string paragraphId)
		{
			if (!IsModernUISupportedFileFormats(loginContext, reviewId, documentId))
			{
				return new ParagraphPermission
				{
					AllowEdit = true,
					ReadOnly = false,
					HasDuplicateDataSource = false
				};
			}
			var param = new DocumentHtmlRenderingParamsDTO
			{
				ReviewId = reviewId,
				DocumentId = documentId,
				SpecificParagraphIdsToRender = new[] { paragraphId },
				GenerateDocumentSkeleton = false,
				GenerateDocumentHeader = false,
				RootUrl = _virtualPathHelper.ToAbsolute("~/"),
				TrackedChangeMode = "N"
			};
			var doc = _renderMgr.GetDocumentContentsAsHtml(loginContext, param);
			var paragraph = doc.ParagraphContents.FirstOrDefault();
			if (paragraph == null)
				return new ParagraphPermission
				{
					AllowEdit = true,
					ReadOnly = false,
					HasDuplicateDataSource = false
				};
			var allowEdit = (paragraph.CanEdit && !paragraph.HasDuplicateDataSource);
			return new ParagraphPermission
			{
				AllowEdit = allowEdit,
				ReadOnly = !paragraph.CanEdit,
				HasDuplicateDataSource = paragraph.HasDuplicateDataSource
			};
		}

		/// <summary>
		/// Add a list of comments.
		/// </summary>
		/// <param name="loginContext">Parameter loginContext</param>
		/// <param name="lstCommentDto">Parameter lstCommentDto</param>
		/// <returns>return boolean value</returns>
		public bool SaveComment(LoginContext loginContext, List<CommentDTO> lstCommentDto)
		{
			ValidateLoginContext(loginContext, true);
			
			MentionValidator mentionValidator = new MentionValidator(_reviewMgr);
			mentionValidator.Validate(loginContext.SubjectId, (IEnumerable<CommentDTO>)lstCommentDto);

			return _commentMgr.SaveComment(loginContext, lstCommentDto);
		}

		/// <summary>
		/// Accept or Close all Comments in the Document
		/// </summary>
		/// <param name="loginContext">LoginContext object</param>
		/// <param name="documentRenderingParam">Document rendering parameters</param>
		/// <param name="referenceCommentDto">Reference comment</param>
		/// <param name="performAcceptClose">Whether to perform the accept/close or only count the comments</param>
		/// <returns>the comments count</returns>
		public AcceptCloseAllDTO AcceptCloseAll(LoginContext loginContext, DocumentHtmlRenderingParamsDTO documentRenderingParam, CommentDTO referenceCommentDto, bool performAcceptClose)
		{
			ValidateLoginContext(loginContext, true);
			if (performAcceptClose)
			{
				return _commentMgr.AcceptCloseAll(loginContext, documentRenderingParam, referenceCommentDto);
			}
			else
			{
				return _commentMgr.GetCountForAcceptCloseAll(loginContext, documentRenderingParam, referenceCommentDto);
			}
		}

		/// <summary>
		/// Validating the Comments before sync
		/// </summary>
		/// <param name="loginContext">LoginContext object</param>
		/// <param name="lstCommentDto">List of comments</param>
		/// <returns></returns>
		public OfflineReviewCommentSyncError ValidateComment(LoginContext loginContext, List<CommentDTO> lstCommentDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ValidateComment(loginContext, lstCommentDto);
		}

		/// <summary>
		/// Copies comments from one review to another.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="param">The comment list parameters.</param>
		/// <param name="toReviewId">A Review ID of the review to copy comments to.</param>
		/// <param name="toSubReview">if the given reviewId is for a subreview</param>
		/// <param name="documentId">A Document ID.</param>
		public virtual void CopyReviewComments(LoginContext loginContext, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId = 0)
		{
			_commentMgr.CopyReviewComments(loginContext, param, toReviewId, toSubReview, documentId, FileFormats.MSWord.Import.Extractors.WordExtractFilter.NoFilter);
		}

		/// <summary>
		/// Merge a master comments change to subreview
		/// </summary>
		/// <param name="loginContext">login context</param>
		/// <param name="commentDto">comment change occured in master.</param>
		/// <param name="reverseMerge">Is this a reverse merge to subreview.</param>
		public void MergeMasterChangeToSubReview(LoginContext loginContext, CommentDTO commentDto, bool reverseMerge)
		{
			_commentMgr.MergeMasterChangeToSubReview(loginContext, commentDto, reverseMerge);
		}
		#endregion

		/// <summary>
		/// Checks if a subreview can be published.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>True if allowed, false otherwise.</returns>
		public bool AllowPublishSubReview(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.AllowPublishSubReview(loginContext, reviewId);
		}

		/// <summary>
		/// Checks if a capacity property is enabled for a review.
		/// Returns true if capacity is enabled. False otherwise.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <param name="targetParticipant">Participant</param>
		/// <returns>True if capacity is enabled. False otherwise.</returns>
		public virtual bool IsCapacityEnabledForParticipant(LoginContext loginContext, int reviewId, ParticipantDTO targetParticipant)
		{
			ValidateLoginContext(loginContext, true);

			return _reviewMgr.IsCapacityEnabledForParticipant(loginContext, reviewId, targetParticipant);
		}

		/// <summary>
		/// Checks if a capacity property is enabled for a review.
		/// Returns true if capacity is enabled. False otherwise.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>True if capacity is enabled. False otherwise.</returns>
		public virtual bool IsCapacityEnabled(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true);

			return _reviewMgr.IsCapacityEnabled(loginContext, reviewId);
		}

		/// <summary>
		/// Checks if a property opinion is enabled for a review.
		/// Returns true if review opinion is enabled. False otherwise.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>True if review opinion is enabled. False otherwise.</returns>
		public bool IsOpinionEnabled(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true);

			return _reviewMgr.IsOpinionEnabled(loginContext, reviewId);
		}

		/// <summary>
		/// Is user allowed to attach files.
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="reviewId">The review id.</param>
		/// <param name="isTabletModeAllowed">is tablet allowed flag</param>
		/// <param name="allowComment">is participant. comment flag</param>
		/// <returns>True if allow otherwise false.</returns>
		public virtual bool AllowCommentAttachment(LoginContext loginContext, int reviewId, bool isTabletModeAllowed, bool allowComment)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.AllowCommentAttachment(loginContext, reviewId, isTabletModeAllowed, allowComment);
		}

		/// <summary>
		/// Gets the total pages in a PDF document.
		/// </summary>
		/// <param name="documentId">A Document ID.</param>
		/// <returns>The tota pages in a PDF document.</returns>
		public virtual int GetPdfTotalPages(int documentId)
		{
			return _reviewMgr.GetPdfTotalPages(documentId);
		}

		/// <summary>
		/// Transform a title with new prefix and new suffix
		/// </summary>
		/// <param name="title">Old title</param>
		/// <param name="prefix">New prefix</param>
		/// <param name="suffix">New suffix</param>
		/// <returns>The transformed title</returns>
		public virtual string TransformTitle(string title, string prefix, string suffix)
		{
			return _reviewMgr.TransformTitle(title, prefix, suffix);
		}

		/// <summary>
		/// Gets the PDF page text JSON.
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="reviewId">The review id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <returns>The PDF page text JSON.</returns>
		public virtual Stream GetPdfPageTextJson(LoginContext loginContext, int reviewId, int documentId, int pageIndex)
		{
			ValidateLoginContext(loginContext, true);

			//To check the permission for doc view
			_reviewMgr.GetDocument(loginContext, documentId, reviewId);

			return _reviewMgr.GetPageTextJsonStream(documentId, pageIndex);
		}

		/// <summary>
		/// Publishes a subreview.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="subReviewId">The subreview to publish.</param>
		/// <returns>Summary</returns>
		public string PublishSubReview(LoginContext loginContext, int subReviewId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.PublishSubReview(loginContext, subReviewId);
		}

		/// <summary>
		/// Deletes a comment and its replys.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentId">A Comment ID.</param>
		public void DeleteComment(LoginContext loginContext, int commentId)
		{
			ValidateLoginContext(loginContext, true);
			_commentMgr.DeleteComment(loginContext, commentId);
		}

		/// <summary>
		/// Returns a comment.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentId">A Comment ID.</param>
		/// <returns>A CommentDTO object.</returns>
		public virtual CommentDTO GetComment(LoginContext loginContext, int commentId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.GetComment(loginContext, commentId);
		}

		/// <summary>
		/// Gets a comment and its comment likes.
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="commentId">The comment id.</param>
		/// <returns>The DTO of comment and its comment likes.</returns>
		public virtual CommentDTO GetCommentWithCommentLikes(LoginContext loginContext, int commentId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.GetCommentWithCommentLikes(loginContext, commentId);
		}

		/// <summary>
		/// List child comments from a comment DTO without any paging.
		/// </summary>
		/// <param name="commentDTO">The comment DTO</param>
		/// <returns>an array of child comments</returns>
		public CommentDTO[] ListChildComments(LoginContext loginContext, CommentDTO commentDTO)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListChildComments(commentDTO);
		}

		/// <summary>
		/// Gets a comment history item.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="commentHistoryId">A Comment History ID.</param>
		/// <returns>A CommentHistoryDTO object.</returns>
		public CommentHistoryDTO GetCommentHistory(LoginContext loginContext, int commentHistoryId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.GetCommentHistory(loginContext, commentHistoryId);
		}

		/// <summary>
		/// Retrieves all permission sets.
		/// </summary>
		/// <param name="permissionType">Can be either <b>Generic</b> or <b>Work</b></param>
		/// <returns>An array of PermissionSetDTOs or an empty array if no permission sets are found.</returns>
		public PermissionSetDTO[] ListPermissionSets(String permissionType)
		{
			return
				BusinessObjectManager.BusinessObjectsToDtos<PermissionSetDTO>(
					_authorizationManager.ListPermissionSets(permissionType)).ToArray();
		}

		/// <summary>
		/// Check if a subject has a right based on his participation in a review.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <param name="participantId">A review participant ID.</param>
		/// <param name="requiredPermission">, like [SENDTOSEND]</param>
		/// <returns>True or false.</returns>
		public virtual bool HasParticipantRight(LoginContext loginContext, int reviewId, int subjectId, int participantId, String requiredPermission)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.HasParticipantRight(loginContext, reviewId, subjectId, participantId, requiredPermission);
		}

		public bool HasParticipantRight(LoginContext loginContext, int reviewId, int documentId, int subjectId, int participantId, String requiredPermission)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.HasParticipantRight(null, loginContext, reviewId, documentId, subjectId, participantId, requiredPermission);
		}

		/// <summary>
		/// Checks if the current subject is allowed to enter a specified Review via
		/// a Review Template. This is used to validate the review for UI enhancement.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="review">A Review.</param>
		/// <returns>True if the subject can enter a review, false otherwise.</returns>
		public virtual bool CanEnterReview(LoginContext loginContext, Review review, int participantId)
		{
			ValidateLoginContext(loginContext, true);
			return review.ReviewType == "Template"
			   ? _reviewMgr.CanEnterTemplate(loginContext, review)
			   : _reviewMgr.HasParticipantRight(loginContext, review, loginContext.SubjectId, participantId, "DOREVIEW");
		}

		/// <summary>
		/// Checks if the current subject is allowed to enter a specified Review via
		/// a Review Template. This is used to validate the review for UI enhancement.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review.</param>
		/// <param name="participantId">A participant ID</param>
		/// <param name="documentId">A document ID</param>
		/// <returns>True if the subject can enter a review, false otherwise.</returns>
		public virtual bool CanEnterReview(LoginContext loginContext, int reviewId, int participantId, int documentId)
		{
			ValidateLoginContext(loginContext, true);
			var review = _reviewMgr.GetReview((RdbTransaction)null, reviewId);
			return review.ReviewType == "Template"
			   ? _reviewMgr.CanEnterTemplate(loginContext, review, documentId)
			   : _reviewMgr.HasParticipantRight(null, loginContext, reviewId, documentId, loginContext.SubjectId, participantId, "DOREVIEW");
		}

		/// <summary>
		/// Checks if the current subject is allowed to enter a specified Review via
		/// a Review Template. This is used to validate the review for UI enhancement.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review.</param>
		/// <returns>True if the subject can enter a review, false otherwise.</returns>
		public virtual bool CanEnterReview(LoginContext loginContext, int reviewId, int participantId)
		{
			ValidateLoginContext(loginContext, true);
			var review = _reviewMgr.GetReview((RdbTransaction)null, reviewId);
			return CanEnterReview(loginContext, review, participantId);
		}

		/// <summary>
		/// Checks if specified review can be entered by current user.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="review">A Review DTO object.</param>
		/// <returns>True if specified review can be entered by current user, otherwise false.</returns>
		public virtual bool CanEnterReview(LoginContext loginContext, ReviewDTO review)
		{
			ValidateLoginContext(loginContext, true);

			// For Template reviews, if it is being deleted-indicated by Deleted == 1,
			// it is not editable
			if (review.ReviewType == "Template" && review.Deleted == 1)
			{
				return false;
			}


			var documents = ListDocuments(loginContext, review.ObjectId, false, true);

			//Review doesn't has any document, no one can enter the review
			if (!documents.Any())
			{
				return false;
			}

			//SystemConfigurations Value = 'Y' means that the failed document can also be entered in review
			if (IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, review.ObjectId, "ReviewFailedDocument") &&
			   documents.Any(x => x.ConvertStatus == "F"))
			{
				return true;
			}

			return documents.Any(x => x.ConvertStatus == "C");
		}

		/// <summary>
		/// Determines whether [can view review data] [the specified login context].
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="reviewId">The review id.</param>
		/// <returns>
		///    <c>true</c> if [can view review data]; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool CanViewReviewData(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true);

			var review = _reviewMgr.GetReview((RdbTransaction)null, reviewId);
			return CanViewReviewData(loginContext, review);
		}

		/// <summary>
		/// Determines whether [can view review data] [the specified login context].
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="review">The review.</param>
		/// <returns>
		///    <c>true</c> if [can view review data]; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool CanViewReviewData(LoginContext loginContext, Review review)
		{
			ValidateLoginContext(loginContext, true);

			return review.ReviewType == "Template"
			   ? _reviewMgr.CanViewTemplateData(loginContext, review)
			   : _reviewMgr.HasTakeControlOfReviewRight(loginContext, review);
		}

		/// <summary>
		/// Checks if the current subject has the right to take control of a specified
		/// Review.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>True if the subject has the right to take control of a specified review.
		/// False otherwise.</returns>
		public bool HasTakeControlOfReviewRight(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.HasTakeControlOfReviewRight(loginContext, reviewId);
		}

		/// <summary>
		/// Identifies whether a participant is the owner of a review.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <param name="subjectId">A Subject ID.</param>
		/// <returns>True if the participant is the owner, false otherwise.</returns>
		public virtual bool IsReviewOwner(LoginContext loginContext, int reviewId, int subjectId)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.IsReviewOwner(reviewId, subjectId);
		}

		/// <summary>
		/// Returns whether a specified review is started.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>True or false.</returns>
		public virtual bool IsReviewStarted(LoginContext loginContext, int reviewId)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.IsReviewStarted(loginContext, reviewId);
		}

		/// <summary>
		/// Change the review owner.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <param name="newOwnerId">Id of the new owner.</param>
		/// <returns>msg</returns>
		public string ChangeReviewOwner(LoginContext loginContext, int reviewId, int newOwnerId)
		{
			ValidateLoginContext(loginContext, true);
			return _reviewMgr.ChangeReviewOwner(loginContext, reviewId, newOwnerId);
		}


		/// <summary>
		/// Returns whether the specifed review is MultiPhase review but not the first phase.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>boolean value</returns>
		public bool IsOtherThanPhase1InMultiPhase(LoginContext loginContext, int reviewId)
		{
			return _reviewMgr.IsOtherThanPhase1InMultiPhase(loginContext, reviewId);
		}

		/// <summary>
		/// Create a diff document and return the reference document ID of the diff document
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="oldDocumentId">The id of the original document.</param>
		/// <param name="newDocumentId">The id of the new document.</param>
		/// <returns>diff document ID</returns>
		public int CreateDiffDocument(LoginContext loginContext, int oldDocumentId, int newDocumentId)
		{
			return _reviewMgr.CreateDiffDocument(loginContext, oldDocumentId, newDocumentId);
		}

		/// <summary>
		/// Save the Autolink - review pair
		/// </summary>
		/// <param name="loginContext">LoginContext-Context of the object</param>
		/// <param name="reviewId">The review id</param>
		/// <param name="linkedReviewId">The Linked Review Id</param>
		public void SaveAutoLink(LoginContext loginContext, int reviewId, int linkedReviewId)
		{
			_reviewMgr.SaveAutoLink(loginContext, reviewId, linkedReviewId);
		}

		/// <summary>
		/// Get the linked Review ID for a specified Review ID.
		/// </summary>
		/// <param name="loginContext">A Login Context object.</param>
		/// <param name="reviewId">A Review ID.</param>
		/// <returns>The Linked Review Id.</returns>
		public int GetAutoLink(LoginContext loginContext, int reviewId)
		{
			return _reviewMgr.GetAutoLink(loginContext, reviewId);
		}

		/// <summary>
		/// Saves edited content of <c>Paragraph</c>.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="xdoc">An XmlDocument containing the edited content
		/// of a Paragraph (and Deletion).</param>
		/// <param name="status">The edit is real or simulated for validation purposes.</param>
		/// <returns>An ID of the updated document.</returns>
		public string SaveWordML(LoginContext loginContext, XmlDocument xdoc, string status)
		{
			return _editMgr.SaveWordML(loginContext, xdoc, status);
		}

		/// <summary>
		/// Saves edited content of <c>Paragraph</c>.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="documentId">Document ID</param>
		/// <param name="editId">Edit ID</param>
		/// <param name="fc">File content DTO</param>
		/// <param name="status">The edit is real or simulated for validation purposes.</param>
		/// <returns>An ID of the updated document.</returns>
		public string SaveWordML(LoginContext loginContext, string documentId, string editId, FileContentDTO fc, string status)
		{
			return _editMgr.SaveWordML(loginContext, documentId, editId, fc, status, false);
		}

		/// <summary>
		/// Saves edited content of <c>Paragraph</c>.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="documentId">Document ID</param>
		/// <param name="editId">Edit ID</param>
		/// <param name="fileName">File name</param>
		/// <param name="tempFolder">Temp folder</param>
		/// <param name="status">The edit is real or simulated for validation purposes.</param>
		/// <returns>An ID of the updated document.</returns>
		public string SaveWordML(LoginContext loginContext, string documentId, string editId, string fileName, string tempFolder, string status)
		{
			return _editMgr.SaveWordML(loginContext, documentId, editId, fileName, tempFolder, status);
		}

		/// <summary>
		/// For Each Participant get it's color and save it to the XmlDocument
		/// </summary>
		/// <param name="ReviewId">Review Id</param>
		/// <returns>XmlDocument</returns>
		public virtual XmlDocument FillParticipantsColor(int ReviewId)
		{
			return _reviewMgr.FillParticipantColor(ReviewId);
		}

		/// <summary>
		/// get the participant colour
		/// </summary>
		/// <param name="subjectId">subject Id</param>
		/// <param name="colorMap">colour map XML</param>
		/// <returns>Color</returns>
		public virtual string GetParticipantsColor(int subjectId, XmlDocument colorMap)
		{
			return _reviewMgr.GetParticipantColor(subjectId, colorMap);
		}


		/// <summary>
		/// Adds/updates a review bookmark.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="bookmarkDto">A BookmarkDTO object.</param>
		/// <returns>The assigned or existing bookmark id.</returns>
		public int SaveBookmark(LoginContext loginContext, BookmarkDTO bookmarkDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.SaveBookmark(loginContext, bookmarkDto);
		}

		/// <summary>
		/// Gets a review bookmark.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="bookmarkId">A Bookmark ID.</param>
		/// <returns>A BookmarkDTO object.</returns>
		public BookmarkDTO GetBookmark(LoginContext loginContext, int bookmarkId)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.GetBookmark(loginContext, bookmarkId);
		}

		/// <summary>
		/// Deletes a bookmark.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="bookmarkId">A Bookmark ID.</param>
		public void DeleteBookmark(LoginContext loginContext, int bookmarkId)
		{
			ValidateLoginContext(loginContext, true);
			_commentMgr.DeleteBookmark(loginContext, bookmarkId);
		}

		/// <summary>
		/// Lists bookmarks with paging support.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="listBookmarkParamsDto">List Bookmark params DTO.</param>
		/// <returns>Array of bookmark DTOs.</returns>
		public BookmarkDTO[] ListBookmarks(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListBookmarks(loginContext, listBookmarkParamsDto);
		}

		/// <summary>
		/// Lists bookmark history with paging support.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="listBookmarkParamsDto">List Bookmark params DTO.</param>
		/// <returns>Array of bookmark DTOs.</returns>
		public BookmarkDTO[] ListBookmarkHistory(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto)
		{
			ValidateLoginContext(loginContext, true);
			return _commentMgr.ListBookmarkHistory(loginContext, listBookmarkParamsDto);
		}

		/// <summary>
		/// Gets delegated by.
		/// </summary>
		/// <param name="loginContext">The login context.</param>
		/// <param name="delegatedBy">The delegated by.</param>
		/// <returns>Get Delegated By.</returns>
		public virtual string GetDelegatedByText(LoginContext loginContext, int delegatedBy)
		{
			return _delegationMgr.GetDelegatedByText(loginContext, delegatedBy);
		}

		/// <summary>
		/// Method to delete all review zone and review role.
		/// </summary>
		/// <param name="loginContext">A LoginContext object.</param>
		/// <param name="reviewId">A Review ID.</param>
		public void DeleteAllReviewZonesAndRole(LoginContext loginContext, int reviewId)
		{
			var listEditDto = new ListEditDTO
			{
				ReviewId = reviewId
			};
			ZoneManager.RemoveReviewZones(null, listEditDto);
		}
	}
}
