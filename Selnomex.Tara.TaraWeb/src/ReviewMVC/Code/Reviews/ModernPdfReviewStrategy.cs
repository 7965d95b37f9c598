/*
 * Review strategy for PDF documents in the newer review UI. It adjusts comment-list parameters so
 * paragraph text is encoded and image URL rewriting is off, and it turns several base-class
 * paragraph permission checks into no-ops. It also builds the page model and fills the contents
 * panel from PDF bookmarks through the injected helper. Find-and-replace and find-and-redact hits
 * become proposed-change comments that carry serialized annotation JSON.
 * UpdateFindAndProposeCommentModel loads the hit pages first, then works out each hit's text and
 * line rectangles and passes them to the replace or redact builder. Both builders finish by
 * calling SetLineGroups.
 */
using Newtonsoft.Json;
using Selnomex.Tara.BusinessServices.FileFormats.PDF;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.Pdf;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews.Utils;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
	public class ModernPdfReviewStrategy : ReviewStrategy
	{
		/// <summary>
		/// Prefixes for generated annotation uids. A uid is the prefix plus a GUID with its hyphens
		/// removed, for example "FRp_" followed by 32 hex digits.
		/// </summary>
		private const string PrefixFindReplaceAnnotation = "FRp_";
		private const string PrefixFindRedactAnnotation = "FRd_";
		/// <summary>
		/// Turns PDF bookmarks into contents-panel entries in PopulateNavigationModels.
		/// </summary>
		private readonly IPdfBookmarkHelper _bookmarkHelper;

		public ModernPdfReviewStrategy(IPdfBookmarkHelper bookmarkHelper)
		{
			_bookmarkHelper = bookmarkHelper;
		}

		public override bool AllowFindRedact => true;

		public override ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount)
		{
			ListCommentParamsDTO listCommentParamsDto = base.CreateCommentParameters(reviewId, documentId, modificationCount);
			// Set after the base call so it overrides whatever the base produced.
			listCommentParamsDto.EncodeParagraphText = true;

			return listCommentParamsDto;
		}

		public override void ValidateDocumentForNewInterface(int reviewId, int documentId)
		{
			// Allow Modern PDF to support the changes to preview and generated in the Original format
		}

		public override void ValidateSaveComment(ActiveCommentModel commentModel, CommentDTO commentDTO)
		{
			base.ValidateSaveComment(commentModel, commentDTO);

			// Saving a proposed change is refused as outdated when its DTO status is "A" and it
			// already has a stored object id.
			if (CommentUtils.IsProposedChange(commentModel, commentDTO) && commentDTO.Status == "A" && commentDTO.ObjectId > 0)
				throw new TaraUserException(TaraUserExceptionCode.CommentOutdated, Resources.ReviewMVC.DataIsOutdatedError);
		}

		public override void ValidateParagraphAttachmentZonePermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto)
		{
			// Allow Modern PDF to add attachment
		}

		/// <summary>
		/// This and the next override replace the base checks with empty bodies, so they never
		/// throw for this strategy.
		/// </summary>
		public override void ValidateParagraphZonePermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto)
		{
			// Allow Modern PDF to HF/BF
		}

		public override void ValidateParagraphZoneAuthorPermission(CommentDTO commentDto, ParagraphHtmlDTO paragraphHtmlDto)
		{
			// Allow Modern PDF to HF/BF
		}

		public override void FixCommentModel(CommentModel commentModel)
		{
			base.FixCommentModel(commentModel);
			// A proposed change whose original text is null or whitespace is normalised to an
			// empty string. For example, "  " becomes "".
			if (commentModel.CommentType == BSInterface.Comments.COMMENT_TYPE_PROPOSED_CHANGE &&
				string.IsNullOrWhiteSpace(commentModel.OriginalText))
			{
				commentModel.OriginalText = string.Empty;
			}
		}

		public override ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, string paragraphId)
		{
			ListCommentParamsDTO listCommentParamsDto = base.CreateCommentParameters(reviewId, documentId, modificationCount, paragraphId);
			// The id is split on ';' and only the first segment is kept, as both start and end of
			// a one-paragraph range, while ParagraphId is cleared. For example, "a;b;c" gives
			// start = end = "a".
			if (!string.IsNullOrWhiteSpace(paragraphId))
			{
				var paragraphIdArray = paragraphId.Split(';');
				if (paragraphIdArray.Length > 0)
				{
					listCommentParamsDto.ParagraphId = null;
					listCommentParamsDto.ListEditDTO = new ListEditDTO
					{
						StartParagraphId = paragraphIdArray[0],
						EndParagraphId = paragraphIdArray[0]
					};
				}
			}
			// These two flags are applied whether or not a paragraph id was given.
			listCommentParamsDto.EncodeParagraphText = true;
			listCommentParamsDto.AllowRewriteImageUrl = false;

			return listCommentParamsDto;
		}

		public override ListCommentParamsDTO CreateCommentParameters(int reviewId, int documentId, int modificationCount, string[] forceUpdateParagraphIds, DateTime? filterByUpdateDate = null)
		{
			ListCommentParamsDTO listCommentParamsDto = base.CreateCommentParameters(reviewId, documentId, modificationCount, forceUpdateParagraphIds, filterByUpdateDate);
			listCommentParamsDto.EncodeParagraphText = true;
			listCommentParamsDto.AllowRewriteImageUrl = false;

			return listCommentParamsDto;
		}

		/// <summary>
		/// Gathers subject, participant, permissions, comments, navigation for the active document,
		/// HTML content, participants, colours and activities, then hands them all to the shared
		/// model factory.
		/// </summary>
		protected override ReviewModel CreateReviewModel(ReviewParams reviewParams, List<DocumentModel> lstDocumentModel)
		{
			var subject = BSManager.Subjects.GetSubject(LoginContext, LoginContext.SubjectId);
			var participant = BSManager.Participants.GetParticipant(LoginContext, reviewParams.RenderParams.ReviewId, LoginContext.SubjectId, false);
			var participantPermission = BSManager.Authorization.GetParticipantPermission(LoginContext, reviewParams.RenderParams.ReviewId);

			// This must run before FetchComments and GetDocumentContentsAsHtml, because both read
			// RenderParams. It writes into the caller's RenderParams. First() throws if
			// DocumentDtos is empty.
			if (!reviewParams.RenderParams.DocumentId.HasValue)
				reviewParams.RenderParams.DocumentId = reviewParams.DocumentDtos.First().ObjectId;

			var comments = this.FetchComments(reviewParams.RenderParams);

			//Activate first document
			var firstDocumentModel = lstDocumentModel.FirstOrDefault(i => i.DocumentId == reviewParams.RenderParams.DocumentId.Value);
			// Passes an empty set of visible paragraph ids.
			firstDocumentModel.Navigations = FetchNavigation(reviewParams.RenderParams.ReviewId, reviewParams.RenderParams.DocumentId.Value, Enumerable.Empty<string>());

			var docText = BSManager.Documents.GetDocumentContentsAsHtml(LoginContext, reviewParams.RenderParams);

			var participants = GetParticipantList(reviewParams.RenderParams.ReviewId);
			var colors = BSManager.Reviews.FillParticipantsColor(reviewParams.RenderParams.ReviewId);
			// With no participant record, activities are listed for id 0.
			var activities = ListReviewActivityWithCultureText(participant == null ? 0 : participant.ObjectId);

			return TaraWeb.ReviewMVC.Code.Shared.Shared.CreateReviewModel(
				reviewParams.ReviewDto,
				reviewParams.DebugMode,
				reviewParams.Mode,
				reviewParams.ExitMode,
				reviewParams.SwitchToNewUI,
				LoginContext,
				reviewParams.RenderParams,
				subject,
				participant,
				participantPermission,
				lstDocumentModel,
				reviewParams.ConfigModel,
				docText,
				comments,
				participants,
				colors,
				activities,
				reviewParams.VId,
				reviewParams.RegionalLanguage,
				BSManager,
				AppManager);
		}

		protected override string GetViewName() => "IcsPdf";

		/// <summary>
		/// A table of contents is offered only when the document's TocLevel is nonzero.
		/// </summary>
		protected override bool IsTocSupported(DocumentDTO doc, FileFormatDTO fileFormat) => doc.TocLevel != 0;

		protected override void PopulateNavigationModels(DocumentMap documentMap, IList<NavigationModel> navigationModelList, IEnumerable<string> visibleParagraphIds)
		{
			// Only page-image document maps produce entries. Any other map type leaves the list
			// untouched.
			var pdfDocMap = documentMap as PdfAsImageListDocumentMap;
			if (pdfDocMap == null)
				return;

			var pages = pdfDocMap.Pages.OfType<PdfAsImageListDocumentMap.PageDTO>();
			// The helper's output is appended in the order it is yielded.
			var bookmarks = _bookmarkHelper.MapBookmarksToNavigationModel(pdfDocMap.Bookmarks, pages);
			foreach (var bookmark in bookmarks)
				navigationModelList.Add(bookmark);
		}

		/// <summary>
		/// Header and footer display is off whatever the configuration says.
		/// </summary>
		protected override bool GetIsDisplayHeadersFootersEnabled(ConfigDTO configDTO) => false;

		/// <summary>
		/// Offers three navigation modes, and bookmarks appear under the "contents" value. The
		/// items are yielded lazily.
		/// </summary>
		protected override IEnumerable<SelectListItemModel> GetNavigationModeOptions()
		{
			yield return new SelectListItemModel()
			{
				Value = "contents",
				Text = Resources.ReviewMVC.Bookmarks
			};
			yield return new SelectListItemModel()
			{
				Value = "comment",
				Text = Resources.ReviewMVC.Comments
			};
			yield return new SelectListItemModel()
			{
				Value = "mention",
				Text = Resources.ReviewMVC.Mentions
			};
		}

		public override void UpdateFindAndProposeCommentModel(FindReplaceRedactCommentModel findReplaceCommentModel)
		{
			var serializerSettings = ModernPdfUtility.GetDefaultModernPdfDataJsonSerializerSettings();
			var reader = new ModernPdfTextReader(BSManager);
			// Every page referenced by a hit is loaded up front, then looked up by page id inside
			// the loop.
			var pdfPages = reader.LoadPages(findReplaceCommentModel.DocumentId, findReplaceCommentModel.ReplaceRedactResultDatas.Select(x => x.PageId).ToArray());

			foreach (var data in findReplaceCommentModel.ReplaceRedactResultDatas)
			{
				ModernPdfPage targetPage = pdfPages[data.PageId];
				// The selection end is inclusive. StartIndex 10 with Length 5 covers indices 10 to
				// 14.
				var selection = new TextSelection(data.StartIndex, data.StartIndex + data.Length - 1);
				var selectedText = selection.GetText(targetPage.Text);
				var lines = new PdfTextSelectionFinder(targetPage.Rectangles).GetLines(selection);
				// If ActionMode is neither Replace nor Redact, this empty object is what gets
				// serialized.
				var pdfCommentData = new ModernPdfCommentData();
				switch (findReplaceCommentModel.ActionMode)
				{
					case FindReplaceRedactCommentModel.ActionModes.Replace:
						pdfCommentData = GenerateReplaceTextCommentData(targetPage, data, selectedText, lines);
						break;
					case FindReplaceRedactCommentModel.ActionModes.Redact:
						pdfCommentData = GenerateRedactionCommentData(targetPage, data, selectedText, lines);
						break;
				}

				//Update information For FindReplaceRedactCommentModel
				data.OriginalText = selectedText;
				// Every hit, whether replace or redact, is stored as a proposed change, with the
				// replacement text as its paragraph text. Each hit object is changed in place.
				data.ParagraphText = data.ReplaceText;
				data.CommentType = BSInterface.Comments.COMMENT_TYPE_PROPOSED_CHANGE;
				// Uses the Modern PDF serializer settings from the top of the loop.
				string commentData = JsonConvert.SerializeObject(pdfCommentData, serializerSettings);
				data.CommentData = commentData;
			}
		}

		/// <summary>
		/// Builds a strikethrough annotation marked "ReplaceTextAnnotation". It uses the
		/// participant's colour, opacity 255, thickness 2 and the page size, and covers the hit's
		/// start index and length.
		/// </summary>
		public override ModernPdfCommentData GenerateReplaceTextCommentData(ModernPdfPage page, FindReplaceRedactCommentModel commentModel, string selectedText,
		  List<Line> selectionLines)
		{
			ModernPdfCommentData pdfCommentData = new ModernPdfCommentData
			{
				uid = $"{PrefixFindReplaceAnnotation}{Guid.NewGuid()}".Replace("-", string.Empty),
				interactionMode = InteractionMode.Full.ToString(),
				type = "StrikethroughAnnotation",
				data = new Data
				{
					CustomMarkType = "ReplaceTextAnnotation"
				},
				pageNumber = page.Number,
				opacity = 255,
				thickness = 2,
				pageData = new MediaBox
				{
					width = page.Width,
					height = page.Height
				},
				color = commentModel.ParticipantColor,
				startIndex = commentModel.StartIndex,
				textLength = commentModel.Length,
				selectedText = selectedText
			};
			// Must run after the initializer, because SetLineGroups copies pageData, pageNumber,
			// startIndex and textLength from pdfCommentData. Run earlier, it would copy default
			// values.
			SetLineGroups(selectionLines, pdfCommentData);

			return pdfCommentData;
		}

		/// <summary>
		/// Builds a text-selection redaction with black fill and border of thickness 1. It has no
		/// participant colour or custom mark data.
		/// </summary>
		public override ModernPdfCommentData GenerateRedactionCommentData(ModernPdfPage page, FindReplaceRedactCommentModel commentModel, string selectedText, List<Line> selectionLines)
		{
			ModernPdfCommentData pdfCommentData = new ModernPdfCommentData
			{
				uid = $"{PrefixFindRedactAnnotation}{Guid.NewGuid()}".Replace("-", string.Empty),
				interactionMode = InteractionMode.Full.ToString(),
				type = "TextSelectionRedaction",
				pageNumber = page.Number,
				pageData = new MediaBox
				{
					width = page.Width,
					height = page.Height
				},
				fillColor = "#000000",
				borderColor = "#000000",
				borderThickness = 1,
				startIndex = commentModel.StartIndex,
				textLength = commentModel.Length,
				selectedText = selectedText

			};
			SetLineGroups(selectionLines, pdfCommentData);

			return pdfCommentData;
		}

		/// <summary>
		/// Replaces any existing lineGroups with a single group that repeats the annotation's page
		/// and range and holds all selected lines.
		/// </summary>
		private static void SetLineGroups(List<Line> selectionLines, ModernPdfCommentData pdfCommentData)
		{
			pdfCommentData.lineGroups = new List<LineGroup>
			{
				new LineGroup
				{
					pageData = pdfCommentData.pageData,
					pageNumber = pdfCommentData.pageNumber,
					startIndex = pdfCommentData.startIndex,
					textLength = pdfCommentData.textLength,
					lines = selectionLines
				}
			};
		}
	}
}
