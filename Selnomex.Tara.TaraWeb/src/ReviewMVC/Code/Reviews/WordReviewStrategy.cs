/*
 * Word-document review strategy. CreateReviewModel gathers the current subject, review,
 * participant, permissions, HTML content, comments, activities and navigation into one review
 * model. PopulateNavigationModels turns the Word TOC entries of visible paragraphs into a
 * parent-linked navigation tree. For proposed changes, the base validation runs first and is
 * followed by Word-specific HTML checks. FixProposeChangeText then runs the proposed and original
 * texts through an ordered chain of HtmlUtils transforms. Each override calls the base
 * implementation before its own steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews.Utils;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using HtmlUtils = Selnomex.Tara.Shared.HtmlUtils;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
	public class WordReviewStrategy : ReviewStrategy
	{
		protected override string GetViewName()
		{
			return string.Empty;
		}

		protected override ReviewModel CreateReviewModel(ReviewParams reviewParams, List<DocumentModel> lstDocumentModel)
		{
			SubjectDTO subjectDto = BSManager.Subjects.GetSubject(LoginContext, LoginContext.SubjectId);
			ReviewDTO reviewDTO = BSManager.Reviews.GetReview(LoginContext, reviewParams.RenderParams.ReviewId);
            // A template review's participant is fetched only for its owner; for anyone else
            // participantDto stays null.
            bool isReviewOwner = reviewDTO.OwnerId == LoginContext.SubjectId;
			//this needs to be retrieved to populate the TM.isParticipant / TM.isDirectParticipant
            ParticipantDTO participantDto = reviewDTO.IsTemplate && !isReviewOwner
                ? null : BSManager.Participants.GetParticipant(LoginContext, reviewParams.RenderParams.ReviewId, LoginContext.SubjectId, false);
			// for showing the participants color list
			var participantsDtoList = GetParticipantList(reviewParams.RenderParams.ReviewId);
			// for showing the participants color 
			var participants = BSManager.Reviews.FillParticipantsColor(reviewParams.RenderParams.ReviewId);
			// for showing permissions in current reviews
			var permissionDto = BSManager.Authorization.GetParticipantPermission(LoginContext, reviewParams.RenderParams.ReviewId);
			var htmlDoc = BSManager.Documents.GetDocumentContentsAsHtml(LoginContext, reviewParams.RenderParams);
			var commentsList = FetchComments(reviewParams.RenderParams);
			// Without a participant, activities are listed for object id 0.
			var activities = ListReviewActivityWithCultureText(participantDto != null ? participantDto.ObjectId : 0);
			// Matches only when a DocumentId was requested; otherwise documentModel is null and no
			// navigation is built.
			var documentModel = lstDocumentModel.FirstOrDefault(i => reviewParams.RenderParams.DocumentId.HasValue && i.DocumentId == reviewParams.RenderParams.DocumentId.Value);
			if (documentModel != null)
			{
				if (reviewParams.RenderParams.DocumentId.HasValue)
				{
					// Navigation is limited to the paragraph ids present in the rendered HTML,
					// which PopulateNavigationModels uses as its visible set.
					documentModel.Navigations = FetchNavigation(reviewParams.RenderParams.ReviewId, reviewParams.RenderParams.DocumentId.Value, htmlDoc.ParagraphContents.Select(p => p.ParagraphId));
				}
			}

			return Shared.Shared.CreateReviewModel(
				reviewParams.ReviewDto,
				reviewParams.DebugMode,
				reviewParams.Mode,
				reviewParams.ExitMode,
				reviewParams.SwitchToNewUI,
				LoginContext,
				reviewParams.RenderParams,
				subjectDto,
				participantDto,
				permissionDto,
				lstDocumentModel,
				reviewParams.ConfigModel,
				htmlDoc,
				commentsList,
				participantsDtoList,
				participants,
				activities,
				reviewParams.VId,
				reviewParams.RegionalLanguage,
				BSManager,
				AppManager
				);
		}

		/// <summary>
		/// Entries are taken in section and TOC order; NavigateId is the 1-based position in the
		/// list at insert time, and any entry above level 0 is linked to a preceding node. Example:
		/// visible levels 1, 2, 1 on an empty list add a dummy (id 1), then ids 2 (parent 1), 3
		/// (parent 2) and 4 (parent 1).
		/// </summary>
		protected override void PopulateNavigationModels(DocumentMap documentMap, IList<NavigationModel> navigationModelList, IEnumerable<string> visibleParagraphIds)
		{

			var wordDoc = ((WordDocumentMap)documentMap).WordDocDTO;

			// A null id list becomes an empty set, so no entries are added.
			var visibleParagraphIdsSet= new HashSet<string>(visibleParagraphIds ?? new string[] { }) ;
			foreach (var section in wordDoc.Sections)
			{
				foreach (var tocEntry in section.TocEntries)
				{
					if (visibleParagraphIdsSet.Contains(tocEntry.ParagraphId))
					{
						var navigationModel = new NavigationModel
						{
							Toc = tocEntry,
							NavigateId = navigationModelList.Count + 1
						};

						if (tocEntry.TocLevel > 0)
						{
							var parentNode = GetParentNode(navigationModelList, tocEntry.TocLevel);
							if (parentNode == null)
							{
								// GetParentNode returns null only for an empty list, so the dummy
								// root is added only before the first entry when that entry is
								// above level 0.
								parentNode = AddDummyTOCParentLevel(navigationModelList);
								// The dummy took the number computed above, so the entry's id is
								// recomputed to stay equal to its list position.
								navigationModel.NavigateId= navigationModelList.Count + 1;
							}

							navigationModel.ParentId = parentNode?.NavigateId;
							parentNode?.ChildToc.Add(navigationModel);

						}
						navigationModelList.Add(navigationModel);
					}
				}
			}
		}

		/// <summary>
		/// The placeholder is a level-0 TOC entry with no paragraph id, appended so deeper entries
		/// have a root to hang from.
		/// </summary>
		private NavigationModel AddDummyTOCParentLevel(IList<NavigationModel> navigationModelList)
		{
			 var tocEntry = new TocEntryDTO
			 {
				 TocLevel = 0
			 };



			 var navigationModel = new NavigationModel
			{
				Toc = tocEntry,
				NavigateId = navigationModelList.Count + 1
			};

			navigationModelList.Add(navigationModel);
			return navigationModel;

		}


		/// <summary>
		/// Scans backwards from the newest node and stops at the first whose level is lower than
		/// the given level. If none is lower, the loop ends on index 0 and that first node is
		/// returned; null comes back only for an empty list.
		/// </summary>
		private NavigationModel GetParentNode(IList<NavigationModel> navigationModelList, int level)
		{
			NavigationModel parentNode = null;
			var count = navigationModelList.Count;
			if (count > 0)
				{
					for (var i = count - 1; i >= 0; i--)
					{
						parentNode = navigationModelList[i];
                        if(parentNode.Toc != null && parentNode.Toc.TocLevel < level)
                            break;
					}
				}

			return parentNode;
		}

	    /// <summary>
	    /// Each check throws TaraUserException with the FootnoteEndNoteContent code; the messages
	    /// differ by check.
	    /// </summary>
	    public override void ValidateProposeChange(CommentModel commentModel)
		{

			base.ValidateProposeChange(commentModel);

			if (WebUtils.ValidateFootNotesOrEndNotesParagraph(commentModel.OriginalText, commentModel.ParagraphText))
			{
				throw new TaraUserException(TaraUserExceptionCode.FootnoteEndNoteContent, Resources.ShowMarkup.CustomResource10);
			}

			// The duplicate-image check reports with the same code and message as the footnote
			// check.
			if (WebUtils.ValidateDuplicateImages(commentModel.OriginalText, commentModel.ParagraphText))
			{
				throw new TaraUserException(TaraUserExceptionCode.FootnoteEndNoteContent, Resources.ShowMarkup.CustomResource10);
			}
			
			// validate Xml Document
			if (!WebUtils.IsValidXMLDocument(commentModel.ParagraphText))
			{
				throw new TaraUserException(TaraUserExceptionCode.FootnoteEndNoteContent, Resources.ShowMarkup.CustomResource7);
			}

			// The original text is optional; it is validated as XML only when present.
			if (commentModel.OriginalText != null && !WebUtils.IsValidXMLDocument(commentModel.OriginalText))
			{
				throw new TaraUserException(TaraUserExceptionCode.FootnoteEndNoteContent, Resources.ShowMarkup.CustomResource31);
			}
		}

		/// <summary>
		/// The order matters: the original text is normalized before FixNonEditableContent and
		/// FixBookmarks, which take it as the reference for the proposed text. Bidirectional info
		/// is restored before converting to the TinyMCE format.
		/// </summary>
		public override void FixProposeChangeText(DocumentDTO document, ParagraphHtmlDTO originalParagraph, ActiveCommentModel commentModel, Func<string, string> toRelativeUrl)
		{
			base.FixProposeChangeText(document, originalParagraph, commentModel, toRelativeUrl);

			// The application root's relative URL is used to turn image URLs back from their
			// rendered form.
			string relativeUrl = toRelativeUrl.Invoke("~/");
			// The document service supplies the entity that stands in for non-breaking spaces,
			// which the paragraph-structure fixes use.
			string nbspReplacementEntity = BSManager.Documents.GetNBSPReplacementEntity(LoginContext, document);

			commentModel.ParagraphText = HtmlUtils.RemoveNewLineFromString(commentModel.ParagraphText);
			commentModel.OriginalText = HtmlUtils.RemoveNewLineFromString(commentModel.OriginalText);

			commentModel.OriginalText = HtmlUtils.FixBookmarksForOriginalText(commentModel.OriginalText);
			commentModel.ParagraphText = HtmlUtils.EnsureRootDivExists(commentModel.ParagraphText);
				
			commentModel.ParagraphText = HtmlUtils.RevertImageUrl(commentModel.ParagraphText,relativeUrl);
			commentModel.ParagraphText = HtmlUtils.FixParagraphsStructure(commentModel.ParagraphText, nbspReplacementEntity);
			commentModel.ParagraphText = HtmlUtils.RemoveComment(commentModel.ParagraphText);
			commentModel.OriginalText = HtmlUtils.RevertImageUrl(commentModel.OriginalText, relativeUrl);
			commentModel.OriginalText = HtmlUtils.FixParagraphsStructure(commentModel.OriginalText, nbspReplacementEntity);
            // Only the original text gets encoded non-breaking spaces converted here, before it is
            // used as the reference for non-editable content.
            commentModel.OriginalText = HtmlUtils.EncodedNbspConversion(commentModel.OriginalText," ");
			commentModel.ParagraphText = HtmlUtils.FixNonEditableContent(commentModel.ParagraphText, commentModel.OriginalText);
			commentModel.ParagraphText = HtmlUtils.CleanupRunningId(commentModel.ParagraphText);
			if (commentModel.OriginalText != null)
			{
				commentModel.OriginalText = HtmlUtils.CleanupRunningId(commentModel.OriginalText);
			}
			if (commentModel.LatestAcceptedText != null)
			{
				commentModel.LatestAcceptedText = HtmlUtils.CleanupRunningId(commentModel.LatestAcceptedText);
			}

			commentModel.ParagraphText = HtmlUtils.FixBookmarks(commentModel.ParagraphText, commentModel.OriginalText);

			// When originalParagraph is null, a null reference content is passed for restoring
			// direction info.
			commentModel.ParagraphText = HtmlUtils.RestoreBidirectionalInfo(commentModel.ParagraphText, originalParagraph?.ParagraphContent);
			commentModel.ParagraphText = HtmlUtils.ConvertToTinyMCEFormat(commentModel.ParagraphText);
			commentModel.ParagraphText = HtmlUtils.UnencodedNbspConversion(commentModel.ParagraphText," ");
			commentModel.OriginalText = HtmlUtils.RemoveComment(commentModel.OriginalText);

			commentModel.OriginalText = HtmlUtils.RestoreBidirectionalInfo(commentModel.OriginalText, originalParagraph?.ParagraphContent);
			commentModel.OriginalText = HtmlUtils.ConvertToTinyMCEFormat(commentModel.OriginalText);
			commentModel.OriginalText = HtmlUtils.UnencodedNbspConversion(commentModel.OriginalText," ");
		}

		/// <summary>
		/// Re-fetches the paragraph through the shared helper, rendered with the comment's selected
		/// track-change comments and filters.
		/// </summary>
		public override ParagraphHtmlDTO GetOriginalParagraph(ActiveCommentModel commentModel)
		{
			return Shared.Shared.GetUpdatedParagraphModel(BSManager,
					LoginContext,
					RootUrl,
					commentModel.ReviewId,
					commentModel.DocumentId,
					commentModel.ParagraphId,
					commentModel.SelectedCommentIdsForTrackChangeRendering,
					commentModel.Filters, "N");
		}
	}
}
