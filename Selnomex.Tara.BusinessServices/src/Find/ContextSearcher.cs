/*
 * Searches one document of a review for a keyword, first among the comments and proposed changes
 * returned by the comment manager and then in the paragraph text read from the document file.
 * ContextSearchAsync builds a single SearchParams object and hands it to the database pass, which
 * filters comments by participant, reply thread and section, and then to the file pass, which
 * skips any paragraph that has an accepted proposed change in the refined comment list. Both
 * passes go through AddSearchResult, which drops table-of-contents and hidden review-zone
 * paragraphs, runs a plain or regex matcher, and can split a hit into one result per match.
 * Subclasses supply the paragraph reader, the text normalizer and the section, zone and TOC data
 * through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.BusinessServices.Find
{
    public abstract class ContextSearcher
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ContextSearcher));
        public const string HighlightClass = @"keywordHighlight";

        protected readonly IReviewManager ReviewManager;

        protected readonly ICommentManager CommentManager;

        protected readonly ISettingsManager SettingsManager;

        /// <summary>
        /// Called once per file search, in PerformFileSearchAsync, which disposes the reader after
        /// reading paragraphs until ReadParagraph returns null.
        /// </summary>
        protected abstract IParagraphTextReader GetParagraphTextReader(DocumentDTO documentDto);

        /// <summary>
        /// Used to normalize the keyword when regular expressions are off, and handed to every
        /// matcher built in AddSearchResult.
        /// </summary>
        protected abstract ITextNormalizer TextNormalizer { get; }

        protected ContextSearcher(IReviewManager reviewManager, ICommentManager commentManager,
            ISettingsManager settingsManager)
        {
            ReviewManager = reviewManager;
            CommentManager = commentManager;
            SettingsManager = settingsManager;
        }

        /// <summary>
        /// Find a string in the comments and proposed changes on the database and in the content in the map1 xml
        /// </summary>
        public async Task<List<ContextSearchDTO>> ContextSearchAsync(
            LoginContext loginContext,
            DocMarkUpParamsDTO paramDto,
            int reviewId, DocumentDTO documentDto, string originalKeyword,
            bool chkIncludeCommentOpenChanges,
            bool chkCaseSensitive, bool chkAccentSensitive, bool chkRegularExpression,
            bool breakMatches)
        {
            using (Profiler.StartNewInfo(Log, $@"ContextSearch [ReviewId={reviewId}][DocumentId={documentDto?.ObjectId}][Keyword={originalKeyword}]"))
            {
                var searchParams = PrepareSearchParams(loginContext, paramDto,
                    reviewId, documentDto, originalKeyword, chkIncludeCommentOpenChanges,
                    chkCaseSensitive, chkAccentSensitive, chkRegularExpression,
                    breakMatches);

                // The database pass must run first because its out list of refined comments drives
                // the paragraph filter given to the file pass. The lambda is evaluated once for
                // each paragraph read, and each call scans the whole refined list.
                var dbSearchResultList = PerformDatabaseSearch(searchParams, out var commentDtos);
                var fileSearchResultList = await PerformFileSearchAsync(searchParams, dbSearchResultList, 
                    (paragraphId => commentDtos.Any(c => 
                        c.ParagraphId == paragraphId 
                        && c.CommentType == @"P" 
                        && c.Status == @"A")));

                // The database results come first, followed by the file results in the order the
                // reader returns paragraphs.
                return fileSearchResultList;
            }
        }

        /// <summary>
        /// The four hooks below do nothing by default. AddSearchResult and IsCommentFoundInSections
        /// read SectionDtos, TocParagraphIds and ReviewZoneParagraphIds from the search parameters,
        /// so a subclass sets them here.
        /// </summary>
        protected virtual void PrepareSearchParamsForSections(LoginContext loginContext, int reviewId,
            DocumentDTO documentDto, SearchParams searchParams)
        {
        }
        protected virtual void PrepareSearchParamsForReviewZone(int reviewId, SearchParams searchParams)
        {
        }
        protected virtual void PrepareSearchParamsForEditZone(SearchParams searchParams)
        {
        }
        protected virtual void PrepareSearchParamsForToc(SearchParams searchParams)
        {
        }

        protected virtual bool IsCommentFoundInSections(SearchParams searchParams, CommentDTO commentDTO)
        {
            // Comments on the dummy paragraph "-1" always pass. Any other comment passes only when
            // some non-null section lists its paragraph id, because a null section gives a null
            // comparison, which is false. With no sections at all, only "-1" comments survive.
            return commentDTO.ParagraphId == "-1"
                || searchParams.SectionDtos.Any(x => x?.ParagraphsId.IndexOf(commentDTO.ParagraphId) >= 0);
        }

        private SearchParams PrepareSearchParams(LoginContext loginContext, DocMarkUpParamsDTO paramDto, int reviewId, DocumentDTO documentDto, string originalKeyword, bool chkIncludeCommentOpenChanges, bool chkCaseSensitive, bool chkAccentSensitive, bool chkRegularExpression, bool breakMatches)
        {
            var searchParams = new SearchParams
            {
                LoginContext = loginContext,
                ReviewId = reviewId,
                DocumentId = documentDto.ObjectId,
                ListCommentParamsDto = paramDto?.ListCommentParamsDTO,
                OriginalKeyword = originalKeyword,
                IncludesCommentsAndOpenChanges = chkIncludeCommentOpenChanges,
                IsCaseSensitive = chkCaseSensitive,
                IsAccentSensitive = chkAccentSensitive,
                IsRegularExpression = chkRegularExpression,
                BreakMatches = breakMatches
            };

            // The review and the caller's participant record are loaded once here.
            // GetReviewZoneStatus later reads them for every candidate paragraph.
            searchParams.ReviewDto = ReviewManager.GetReview(searchParams.LoginContext, searchParams.ReviewId);
            searchParams.DocumentDto = documentDto;
            searchParams.CurrentParticipantDto =
                ReviewManager.GetParticipant(searchParams.LoginContext, searchParams.ReviewId,
                    searchParams.LoginContext.SubjectId, false);
            // In regular-expression mode the keyword is not normalized. EffectiveKeyword stays
            // empty and KeywordContainsNonEnglishChars is left unset.
            searchParams.EffectiveKeyword = "";
            if (!chkRegularExpression)
            {
                searchParams.EffectiveKeyword = TextNormalizer.NormalizeKeyword(
                    searchParams.OriginalKeyword, 
                    searchParams.IsCaseSensitive, 
                    searchParams.IsAccentSensitive, 
                    out var containsNonEnglishChars);
                searchParams.KeywordContainsNonEnglishChars = containsNonEnglishChars;
            }

            // The hooks run in a fixed order: sections, then edit zone, review zone and TOC. An
            // override that reads data set by an earlier hook depends on this order.
            PrepareSearchParamsForSections(loginContext, reviewId, documentDto, searchParams);
            PrepareSearchParamsForEditZone(searchParams);
            PrepareSearchParamsForReviewZone(reviewId, searchParams);
            PrepareSearchParamsForToc(searchParams);
            return searchParams;
        }

        /// <summary>
        /// The method retrieves all the accepted changes.
        /// </summary>
        /// <param name="commentDto">The accepted change for the paragraph.</param>
        /// <param name="lstCommentDto">All the comment/open changes retrieved.</param>
        /// <param name="lstRefineCommentDto">The returned accepted changes.</param>
        protected virtual void GetAcceptedChanges(CommentDTO commentDto, CommentDTO[] lstCommentDto, ICollection<CommentDTO> lstRefineCommentDto)
        {
            string examineParagraphId = commentDto.ParagraphId;

            // Keeps only the newest accepted proposal on the paragraph. For example, if two
            // accepted proposals on paragraph "12" were updated at t1 and then at a later t2, only
            // the t2 one is added. OrderByDescending is stable, so on equal dates the one earlier
            // in the array wins.
            var recentChangeComment = lstCommentDto
                .Where(c => c.ParagraphId == examineParagraphId && c.CommentType == "P" && c.Status == "A")
                .OrderByDescending(m => m.UpdateDate)
                .FirstOrDefault();

            if (recentChangeComment != null && recentChangeComment.ObjectId == commentDto.ObjectId)
            {
                lstRefineCommentDto.Add(commentDto);
            }
        }

        /// <summary>
        /// The method retrieves all the reply comments.
        /// </summary>
        /// <param name="headCommentDto">The comment is the first comment in the reply comment thread.</param>
        /// <param name="commentDto">The comment.</param>
        /// <param name="lstCommentDto">All the comment/open changes retrieved.</param>
        /// <param name="lstRefineCommentDto">The returned comments.</param>
        protected virtual void GetReplyComments(CommentDTO headCommentDto, CommentDTO commentDto,
            CommentDTO[] lstCommentDto, ICollection<CommentDTO> lstRefineCommentDto)
        {
            // A reply whose thread head is an accepted proposal is kept only when that head is the
            // newest accepted proposal on its paragraph, found in the same array. A head that is
            // missing from the array therefore drops the reply. Replies under any other kind of
            // head are always kept.
            if (headCommentDto.CommentType == "P" && headCommentDto.Status == "A")
            {
                var recentChangeComment = lstCommentDto
                    .Where(c => c.ParagraphId == headCommentDto.ParagraphId && c.CommentType == "P" &&
                                c.Status == "A")
                    .OrderByDescending(m => m.UpdateDate)
                    .FirstOrDefault();

                if (recentChangeComment != null && recentChangeComment.ObjectId == headCommentDto.ObjectId)
                {
                    lstRefineCommentDto.Add(commentDto);
                }
            }
            else
            {
                lstRefineCommentDto.Add(commentDto);
            }
        }

        private IEnumerable<ContextSearchDTO> PerformDatabaseSearch(SearchParams searchParams, out ICollection<CommentDTO> lstRefineCommentDTO)
        {
            using (Profiler.StartNew(
                Log,
                $@"Searching comment and proposed changes on database [ReviewId={searchParams.ReviewId}][DocumentId={searchParams.DocumentId}][Keyword={searchParams.OriginalKeyword}]"))
            {
                var lstContextSearchDTO = new List<ContextSearchDTO>();
                // This list is both the out parameter and the collection the two helpers append
                // to. The caller later uses it to decide which file paragraphs to skip.
                lstRefineCommentDTO = new List<CommentDTO>();

                var arrCommentDTO = GetComments(searchParams);
                
                var arrParticipantDto = ReviewManager.ListPermissibleParticipants(
                    searchParams.LoginContext,
                    searchParams.ReviewId, 
                    false);

                foreach (var commentDTO in arrCommentDTO)
                {
                    // When the permissible participant list is null, every author counts as a
                    // participant and nothing is filtered.
                    var isNotParticipantSubject = arrParticipantDto != null && arrParticipantDto.All(x => x.SubjectId != commentDTO.SubjectId);

                    if (commentDTO.CommentType == @"P" && commentDTO.Status == @"A")
                    {
                        // Accepted proposals by non-participants are kept with their texts
                        // blanked. They can no longer match on comment text, but they still keep
                        // the file pass away from that paragraph.
                        if (isNotParticipantSubject)
                        {
                            commentDTO.ReconcileText = string.Empty;
                            commentDTO.CommentText = string.Empty;
                        }
                        GetAcceptedChanges(commentDTO, arrCommentDTO, lstRefineCommentDTO);
                    }
                    else 
                    {
                        // Any other comment or open change by a non-participant is dropped
                        // entirely.
                        if (isNotParticipantSubject)
                            continue;

                        if (commentDTO.ParentCommentId > 0)
                        {
                            // A reply makes one manager call to fetch the top comment of its
                            // thread. Its id and type are stored on the reply before the
                            // keep-or-drop decision in GetReplyComments.
                            var parentCommentDTO = CommentManager.GetMostTopCommentDTOFromReplies(
                                    searchParams.LoginContext, commentDTO.ObjectId);
                            commentDTO.HeadCommentId = parentCommentDTO.ObjectId;
                            commentDTO.HeadCommentType = parentCommentDTO.CommentType;
                            GetReplyComments(parentCommentDTO, commentDTO, arrCommentDTO, lstRefineCommentDTO);
                        }
                        else
                            lstRefineCommentDTO.Add(commentDTO);
                    }
                }

                // The permission is computed once for all database results. The section filter is
                // applied only after refining, so the file-skip list still includes comments
                // outside the sections.
                var hasNonParticipantPermission = HasNonParticipantPermission(searchParams);

                foreach (var commentDto in lstRefineCommentDTO.Where(c => IsCommentFoundInSections(searchParams, c)))
                {
                    // Passing true tells the matcher that paragraph text from a comment may
                    // contain XML.
                    AddSearchResult(lstContextSearchDTO, searchParams, commentDto, true, hasNonParticipantPermission);
                }

                return lstContextSearchDTO;
            }
        }

        protected virtual bool HasNonParticipantPermission(SearchParams searchParams)
        {
            // The review is loaded by the document's own ReviewId with a null transaction. A
            // template review is checked through CanEnterTemplate. Any other review type needs the
            // DOREVIEW participant right for the caller's subject. Each search calls this method
            // twice, once per pass.
            var documentReview =
                ReviewManager.GetReview((RdbTransaction)null, searchParams.DocumentDto.ReviewId);
            return documentReview.ReviewType == @"Template"
                ? ReviewManager.CanEnterTemplate(searchParams.LoginContext, documentReview,
                    searchParams.DocumentDto.ObjectId)
                : ReviewManager.HasParticipantRight(
                    searchParams.LoginContext, searchParams.DocumentDto.ReviewId,
                    searchParams.LoginContext.SubjectId, 0, @"DOREVIEW");
        }

        private async Task<List<ContextSearchDTO>> PerformFileSearchAsync(SearchParams searchParams, IEnumerable<ContextSearchDTO> dbSearchResultList, Func<string, bool> hasAcceptedChangesInParagraph)
        {
            using (Profiler.StartNew(
                Log,
                $@"Searching original paragraph on map1 xml file [ReviewId={searchParams.ReviewId}][DocumentId={searchParams.DocumentId}][Keyword={searchParams.OriginalKeyword}]"))
            {
                using (var reader = GetParagraphTextReader(searchParams.DocumentDto))
                {
                    // Copies the database results so the file hits are appended after them.
                    var resultList = new List<ContextSearchDTO>(dbSearchResultList);

                    var hasNonParticipantPermission = HasNonParticipantPermission(searchParams);

                    for (var paragraphText = await reader.ReadParagraph(); paragraphText != null; paragraphText = await reader.ReadParagraph())
                    {
                        using (Profiler.StartNew(Log, $@"ParaID {paragraphText.Id} (All)"))
                        {
                            // The accepted proposal found in the database represents this
                            // paragraph, so its original file text is not searched.
                            if (hasAcceptedChangesInParagraph(paragraphText.Id))
                            {
                                continue;
                            }

                            var dummyCommentDTO = new CommentDTO
                            {
                                ParagraphId = paragraphText.Id,
                                ParagraphText = paragraphText.Text,
                                IsHeaderFooter = paragraphText.IsHeaderFooter,
                                CommentText = "",
                                ReconcileText = "",
                            };

                            // False marks the text as plain file text. The reader is passed on in
                            // case BreakMatches needs it.
                            AddSearchResult(resultList, searchParams, dummyCommentDTO, false, hasNonParticipantPermission, reader);
                        }
                    }

                    return resultList;
                }
            }
        }

        private CommentDTO[] GetComments(SearchParams searchParams)
        {
            var filter = searchParams.ListCommentParamsDto ?? new ListCommentParamsDTO();
            // Only accepted items are listed unless comments and open changes were requested, in
            // which case status "O" is added.
            filter.Status = searchParams.IncludesCommentsAndOpenChanges ? new[] { "O", "A" } : new[] { "A" };
            filter.DocumentId = searchParams.DocumentDto.ObjectId;
            filter.ReviewId = searchParams.ReviewId;
            filter.IncludeSubjectDto = true;
            filter.ModificationCount = searchParams.DocumentDto.ModificationCount;
            filter.OverrideSubjectIds = true;

            return CommentManager.ListComments(searchParams.LoginContext, filter);
        }

        private void AddSearchResult(ICollection<ContextSearchDTO> lstContextSearchDTO, SearchParams searchParams,
            CommentDTO commentDTO, bool paragraphTextContainsXml, bool hasNonParticipantPermission, IParagraphTextReader paragraphTextReader = null)
        {
            using (Profiler.StartNew(Log, $@"ParaID {commentDTO.ParagraphId} (EZ,RZ,TOC)"))
            {
                //Exclude the TOC results
                if (searchParams.TocParagraphIds.Any(p => p == commentDTO.ParagraphId))
                {
                    return;
                }

                // Exclude the Review Zone results if they are hidden
                // Always show results for the dummy paragraph '-1'
                if (commentDTO.ParagraphId != "-1")
                {
                    if (GetReviewZoneStatus(searchParams, commentDTO, hasNonParticipantPermission) == "Hidden")
                    {
                        return;
                    }
                }
            }

            using (Profiler.StartNew(Log, $@"ParaID {commentDTO.ParagraphId} (Searching)"))
            {
                // The matcher is created for each candidate. With regex on, the
                // RegexCommentMatcher subclass is used through the CommentMatcher type.
                var matcher = searchParams.IsRegularExpression
                    ? new RegexCommentMatcher(TextNormalizer) as CommentMatcher
                    : new CommentMatcher(TextNormalizer);

                var contextSearchDTO = matcher.Match(searchParams, commentDTO, paragraphTextContainsXml);
                // A null result means the keyword did not match this comment or paragraph.
                if (contextSearchDTO == null)
                {
                    return;
                }

                ApplySectionIdAndHeaderFooter(contextSearchDTO, searchParams.SectionDtos, commentDTO.ParagraphId);

                PopulateCommentNumber(searchParams.LoginContext, contextSearchDTO);

                // With BreakMatches off, the single result passes through unchanged.
                var matches = searchParams.BreakMatches
                    ? BreakMatches(contextSearchDTO, commentDTO, paragraphTextReader)
                    : NonBreakMatches(contextSearchDTO, commentDTO, paragraphTextReader);

                foreach (var match in matches)
                {
                    lstContextSearchDTO.Add(match);
                }
            }
        }

        protected IEnumerable<ContextSearchDTO> NonBreakMatches(ContextSearchDTO match, CommentDTO commentDTO, IParagraphTextReader paragraphTextReader = null)
        {
            yield return match;
        }

        protected virtual IEnumerable<ContextSearchDTO> BreakMatches(ContextSearchDTO match, CommentDTO commentDTO, IParagraphTextReader paragraphTextReader = null)
        {
            if (match == null)
            {
                yield break;
            }

            if (string.IsNullOrEmpty(match.Paragraph))
            {
                yield return match;
            }

            // Highlight offsets come from the cleaned highlight text, while the snippets come from
            // Paragraph. The two parsed lists are paired by position.
            var paragraphForHighlightIndex = RefineParagraphForHighlightIndex(match.ParagraphForHighlightIndex, commentDTO.IsHeaderFooter);

            var parsedParagraphForHighlightIndex = CommentMatcher.ParseMatches(paragraphForHighlightIndex, null);
            var parsedMatchedForHighlightIndex = parsedParagraphForHighlightIndex.ToList();

            var parsedMatches = CommentMatcher.ParseMatches(match.Paragraph, null);

            var position = 0;
            foreach (var singleMatch in parsedMatches.ToList())
            {
                // The nth snippet takes the nth highlight offset. When there are fewer highlight
                // entries than snippets, StartIndex and Length fall back to 0. For example, three
                // snippets and two offsets give the third result 0 and 0.
                yield return new ContextSearchDTO
                {
                    ParagraphId = match.ParagraphId,
                    Paragraph = singleMatch.Text,
                    ParagraphForHighlightIndex = match.ParagraphForHighlightIndex,
                    Status = match.Status,
                    DocumentId = match.DocumentId,
                    IsFeedbackDocument = match.IsFeedbackDocument,
                    ContextType = match.ContextType,
                    Comment = match.Comment,
                    ReconcileText = match.ReconcileText,
                    CommentType = match.CommentType,
                    CommentId = match.CommentId,
                    SubjectId = match.SubjectId,
                    CommentNumber = match.CommentNumber,
                    HeadCommentId = match.HeadCommentId,
                    SectionId = match.SectionId,
                    DocumentPart = match.DocumentPart,
                    ContextSearchId = match.ContextSearchId,
                    StartIndex = parsedMatchedForHighlightIndex.ElementAtOrDefault(position) != null ? parsedMatchedForHighlightIndex[position].StartIndex : 0,
                    Length = parsedMatchedForHighlightIndex.ElementAtOrDefault(position) != null ? parsedMatchedForHighlightIndex[position].Length : 0,
                    PageId = match.PageId
                };

                position++;
            }
        }

        private static string RefineParagraphForHighlightIndex(string paragraphForHighlightIndex, bool isHeaderFooter)
        {
            // Remove carriage return(CR) and line feed(LF) characters in the paragraphForHighlightIndex string. 
            // Otherwise, these characters will be considered in the start and end index calcuated by RegExMatch.
            paragraphForHighlightIndex = paragraphForHighlightIndex?.Replace("\r", "");
            // For example, "a\r\nb" becomes "ab", and a null input stays null.
            paragraphForHighlightIndex = paragraphForHighlightIndex?.Replace("\n", "");

            // additionally need to remove leading and trailing whitespace from header and footer strings to resolve Summary vs. Comments tab index differential.
            if (isHeaderFooter)
            {
                paragraphForHighlightIndex = paragraphForHighlightIndex?.Trim();
            }

            return paragraphForHighlightIndex;
        }

        private string GetReviewZoneStatus(SearchParams searchParams, CommentDTO commentDTO, bool hasNonParticipantPermission)
        {
            var strStatus = string.Empty;
            var isFoundParaStatus = false;

            foreach (var paragraph in searchParams.ReviewZoneParagraphIds)
            {
                // Entries are "id|status" strings and the id part must equal the paragraph id;
                // the first hit wins and index 1 of the split is taken as the status.
                var arrParaSplit = paragraph.Split('|');
                if (arrParaSplit[0] == commentDTO.ParagraphId)
                {
                    strStatus = arrParaSplit[1];
                    isFoundParaStatus = true;
                    break;
                }
            }

            // Simplified, this branch runs when no entry was found and either the caller does not
            // own the review or the review is a sub-review. An owner of a review that is not a
            // sub-review gets an empty status with no checks.
            if (!isFoundParaStatus &&
                (!(searchParams.ReviewDto.OwnerId != searchParams.LoginContext.SubjectId || searchParams.ReviewDto.SubReviewParentId == Reviews.NOT_SUB_REVIEW)
                    || !(searchParams.ReviewDto.OwnerId == searchParams.LoginContext.SubjectId)))
            {
                // The participant's review-zone role becomes the status. Only the value "Hidden"
                // causes AddSearchResult to drop the result.
                if (searchParams.CurrentParticipantDto?.ReviewZoneRole != null)
                {
                    strStatus = searchParams.CurrentParticipantDto.ReviewZoneRole;
                }
                else
                {
                    // A participant without a role gets an empty status. A caller who is not a
                    // participant and has no non-participant permission makes the whole search
                    // fail with a user exception.
                    if (searchParams.CurrentParticipantDto == null)
                    {
                        if (hasNonParticipantPermission == false)
                            throw new TaraUserException(TaraUserExceptionCode.NoUserPermission, BSResource.NoPermissionToAccessContextSearch, string.Empty);
                    }
                }
            }

            return strStatus;
        }

        private void PopulateCommentNumber(LoginContext loginContext, ContextSearchDTO contextSearchDTO)
        {
            // Only replies that still have comment number 0 are changed. They take the number of
            // their top comment and are reported as a Comment.
            if (contextSearchDTO.ContextType != ContextType.CommentReply || contextSearchDTO.CommentNumber != 0)
            {
                return;
            }

            var headCommentDto = CommentManager.GetMostTopCommentDTOFromReplies(loginContext, contextSearchDTO.CommentId);
            if (headCommentDto == null)
            {
                return;
            }

            contextSearchDTO.CommentNumber = headCommentDto.CommentNumber;
            contextSearchDTO.ContextType = ContextType.Comment;
        }

        private static void ApplySectionIdAndHeaderFooter(ContextSearchDTO contextSearchDTO,
            IEnumerable<SectionDTO> arrSectionDTO, string paragraphId)
        {
            // The break leaves only the inner loop. Within a section the first matching header or
            // footer wins, but a later section with a match overwrites the earlier values.
            // Paragraphs outside any header or footer keep their existing values.
            foreach (var sectionDTO in arrSectionDTO)
            {
                foreach (var header in sectionDTO.HeaderFooters.Where(x => x.ParagraphsId?.IndexOf(paragraphId) >= 0))
                {
                    contextSearchDTO.DocumentPart = header.HFPosition + header.HFType;
                    contextSearchDTO.SectionId = sectionDTO.SectionId;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One paragraph produced by the reader. Its Id is compared with comment paragraph ids, and
    /// IsHeaderFooter controls trimming of the highlight text.
    /// </summary>
    public class ParagraphText
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public bool IsHeaderFooter { get; set; }
    }
}
