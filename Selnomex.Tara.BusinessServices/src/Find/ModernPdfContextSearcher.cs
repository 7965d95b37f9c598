/*
 * Searches PDF documents in which each page is treated as one paragraph. GetParagraphTextReader
 * supplies a ModernPdfParagraphTextReader. BreakMatches then splits each page-level result into
 * one result per match, and the reader turns each match's character range into a position-based
 * paragraph id. The reply and accepted-change hooks pass comments through unchanged.
 * IsCommentFoundInSections checks a comment's page against the document's page count, which is
 * cached per document in this instance.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class ModernPdfContextSearcher : ContextSearcher
    {
        /// <summary>
        /// Truncation settings handed to CommentMatcher.ParseMatches each time a page result is
        /// split into matches.
        /// </summary>
        private readonly Truncation _truncation;
        /// <summary>
        /// Page counts keyed by document id. GetTotalPages fills this lazily, so ReviewManager is
        /// asked at most once per document for the lifetime of this searcher.
        /// </summary>
        private readonly Dictionary<int, int> _documentTotalPagesRegistry = new Dictionary<int, int>();

        /// <summary>
        /// Built with preserveTextStructure set to true, unlike the Word searcher, which passes
        /// false.
        /// </summary>
        protected override ITextNormalizer TextNormalizer { get; } = new PdfTextNormalizer(true);

        public ModernPdfContextSearcher(IReviewManager reviewManager, ICommentManager commentManager, ISettingsManager settingsManager)
            : base(reviewManager, commentManager, settingsManager)
        {
            // Ellipsis is set to an empty string, and both word limits are 10.
            _truncation = new Truncation
            {
                Ellipsis = "",
                MaximumWordsBeforeTruncation = 10,
                MinimunWordsForTruncation = 10
            };
        }

        protected override IParagraphTextReader GetParagraphTextReader(DocumentDTO documentDto)
        {
            return new ModernPdfParagraphTextReader(ReviewManager, documentDto);
        }

        /// <summary>
        /// With no reader, the page-level result is returned unchanged. With a reader, every match
        /// parsed from ParagraphForHighlightIndex becomes its own result: the page's metadata is
        /// copied, and the match text, offsets and a position-based ParagraphId are filled in. This
        /// is a lazy iterator, so nothing runs until the caller enumerates it.
        /// </summary>
        protected override IEnumerable<ContextSearchDTO> BreakMatches(ContextSearchDTO pageResult, CommentDTO commentDTO, IParagraphTextReader paragraphTextReader = null)
        {
            if (paragraphTextReader == null)
            {
                yield return pageResult;
            }
            else
            {
                var matches = CommentMatcher.ParseMatches(pageResult.ParagraphForHighlightIndex, _truncation);

                foreach (var singleMatch in matches)
                {
                    // At this point pageResult.ParagraphId is still the page id, so PageId strips
                    // the "P" from it ("P005" gives 5), while the new ParagraphId comes from the
                    // reader.
                    yield return new ContextSearchDTO
                    {
                        ParagraphId = paragraphTextReader.GetMatchParagraphId(pageResult.ParagraphId, singleMatch),
                        Paragraph = singleMatch.Text,
                        ParagraphForHighlightIndex = singleMatch.Text,
                        Status = pageResult.Status,
                        DocumentId = pageResult.DocumentId,
                        IsFeedbackDocument = pageResult.IsFeedbackDocument,
                        ContextType = pageResult.ContextType,
                        Comment = pageResult.Comment,
                        ReconcileText = pageResult.ReconcileText,
                        CommentType = pageResult.CommentType,
                        CommentId = pageResult.CommentId,
                        CommentNumber = pageResult.CommentNumber,
                        HeadCommentId = pageResult.HeadCommentId,
                        SectionId = pageResult.SectionId,
                        DocumentPart = pageResult.DocumentPart,
                        ContextSearchId = pageResult.ContextSearchId,
                        StartIndex = singleMatch.StartIndex,
                        Length = singleMatch.Length,
                        PageId = Convert.ToInt32(pageResult.ParagraphId.Replace("P", string.Empty))
                    };
                }
            }
        }

        /// <summary>
        /// PDF comments are not refined by accepted changes; each one is kept as it is.
        /// </summary>
        protected override void GetAcceptedChanges(CommentDTO commentDto, CommentDTO[] lstCommentDto, ICollection<CommentDTO> lstRefineCommentDto)
        {
            lstRefineCommentDto.Add(commentDto);
        }

        /// <summary>
        /// Replies are also kept as they are, with no thread lookup against the other comments.
        /// </summary>
        protected override void GetReplyComments(CommentDTO headCommentDto, CommentDTO commentDto, CommentDTO[] lstCommentDto, ICollection<CommentDTO> lstRefineCommentDto)
        {
            lstRefineCommentDto.Add(commentDto);
        }

        /// <summary>
        /// A ParagraphId of "-1" always counts as found. Any other id must parse to a page from 1
        /// up to the document's total. For example, in a 12-page document page 13 gives false, and
        /// so does any id that parses below 1.
        /// </summary>
        protected override bool IsCommentFoundInSections(SearchParams searchParams, CommentDTO commentDTO)
        {
            if (commentDTO.ParagraphId == "-1")
            {
                return true;
            }

            var pageNumber = PdfUtils.ParsePageNumberFromParagraphId(commentDTO.ParagraphId);
            if (pageNumber < 1)
            {
                return false;
            }

            return pageNumber <= GetTotalPages(searchParams.DocumentDto.ObjectId);
        }

        protected override bool HasNonParticipantPermission(SearchParams searchParams)
        {
            // PDF documents contain only one common zone anyway and so the rule with "in-zone" does not make much sense.
            return true;
        }

        /// <summary>
        /// The first call for a document asks ReviewManager for the page count and stores it; later
        /// calls read the cached value.
        /// </summary>
        private int GetTotalPages(int documentId)
        {
            if (!_documentTotalPagesRegistry.ContainsKey(documentId))
            {
                _documentTotalPagesRegistry.Add(documentId, ReviewManager.GetPdfTotalPages(documentId));
            }
            return _documentTotalPagesRegistry[documentId];
        }
    }
}
