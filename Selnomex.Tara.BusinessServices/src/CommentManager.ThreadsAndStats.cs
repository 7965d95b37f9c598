/*
 * Builds per-paragraph comment views for a review document, moves partial-selection comment
 * locations onto the paragraph text they are shown against, and counts comments grouped by chosen
 * columns. ListCommentsByThreadAsList groups comments from ListComments by paragraph and then into
 * reply trees. BuildParagraphCommentDetails turns that three-level list into
 * ParagraphCommentDetails, fetching paragraph text through a format-specific
 * IParagraphTextProvider and applying proposed-change threads in history order.
 * UpdateLocationForPartialSelection works on such details, picking a base text per paragraph and
 * diffing it against each comment's stored OriginalText to shift selection offsets. The
 * GetCommentStats overloads narrow the requested subject ids to those the participant may see,
 * then issue one grouped COUNT query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Bidirectional;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using static Selnomex.Tara.Shared.HtmlUtils;
using Selnomex.Tara.Shared.XmlDiff;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices
{
    public partial class CommentManager : ICommentManager
    {
        /// <summary>
        /// Runs paragraphs in parallel, so the captured bidiMarkerMod and wordAdapter are used from
        /// several threads at once, while computedOffsets is local to each paragraph. Only thread
        /// roots of type "C" whose Location parses as a partial selection are handled: their
        /// EffectiveLocation is rewritten and, for download copies, the selection is also rendered
        /// for Word.
        /// </summary>
        internal void UpdateLocationForPartialSelection(List<ParagraphCommentDetails> paragraphDetailsList, int documentId,
            IParagraphTextProvider paragraphTextProvider, PartialSelectionMode mode, bool isDownloadCopy)
        {
            BidirectionalMarkerModifier bidiMarkerMod = new BidirectionalMarkerModifier();
            MSWordAdapter wordAdapter = CreateWordAdapter();
            Parallel.ForEach<ParagraphCommentDetails>(paragraphDetailsList, paragraph =>
            {
                if (paragraph.Comments.Any())
                {
                    Dictionary<string, Shared.HtmlUtils.TrackChangeTagOffsets> computedOffsets =
                        new Dictionary<string, Shared.HtmlUtils.TrackChangeTagOffsets>();
                    BaseParagraphTextResult baseParagraphText =
                        GetBaseParagraphTextBaseOnSelectionMode(paragraph, documentId, paragraphTextProvider, mode);
                    // A null base text becomes empty, so the equality test against OriginalText
                    // below compares strings and not nulls.
                    string currentParagraphText = baseParagraphText.BaseParagraphText ?? string.Empty;
                    // Tag-free, div-wrapped form of the base text, computed once per paragraph and
                    // used as the diff target when the base has no pending propose changes.
                    string expectedCurrentParagraphText = GetStrippedText(currentParagraphText);

                    foreach (IList<BusinessObjects.Comment> comments in paragraph.Comments)
                    {
                        // Only the first comment of each thread, its root, is examined; replies
                        // are not updated here.
                        Comment comment = comments.First();
                        // Only comments on current pieces that effects a new modification for MS Word requires partial selection location update.
                        if (comment.CommentType.Equals("C"))
                        {
                            int commentStart, commentLength;
                            // Comments whose Location does not parse as a partial selection are
                            // skipped and keep their current EffectiveLocation.
                            if (Utils.TryParsePartialSelectionFromLocation(comment.Location, out commentStart, out commentLength))
                            {
                                string originalText = comment.OriginalText ?? string.Empty;
                                // When the comment was made on exactly the current base text, the
                                // stored start and length still hold, so no diff is needed.
                                if (originalText == currentParagraphText)
                                {
                                    TagOffset newOffset = HtmlUtils.SafeCreateTagOffsets(commentStart, commentLength);
                                    // isDownloadCopy is also passed as changeEffectiveLocation, so
                                    // with unchanged text EffectiveLocation is only rewritten for
                                    // download copies.
                                    ApplyOffsetForDownloadWord(wordAdapter, comment, currentParagraphText, bidiMarkerMod,
                                        newOffset, isDownloadCopy, isDownloadCopy);
                                }
                                else
                                {
                                    // Diff results are cached by OriginalText, so several threads
                                    // made on the same earlier text share one merge run per
                                    // paragraph.
                                    if (!computedOffsets.ContainsKey(originalText))
                                    {
                                        string xmlAS;
                                        string xmlBS;
                                        // With pending propose changes both sides keep their
                                        // markup; otherwise both sides are compared as
                                        // tag-stripped, div-wrapped text.
                                        if (baseParagraphText.HasProposeChanges)
                                        {
                                            xmlAS = originalText;
                                            xmlBS = currentParagraphText;
                                        }
                                        else
                                        {
                                            string originalStrippedText = GetStrippedText(originalText);
                                            xmlAS = originalStrippedText;
                                            xmlBS = expectedCurrentParagraphText;
                                        }
                                        //Edit+Annotation
                                        XmlNode ootXNode = MergeModule.StringToXmlNode(xmlAS, true);
                                        MergeModule mm = new MergeModule(ootXNode);
                                        // comment.ObjectId is passed to the merge;
                                        // ExtractTrackChangeOffsets then reads the offset mapping
                                        // from mm.Result.
                                        MergeModule.MergeChanges(mm, xmlBS, comment.ObjectId, true);
                                        TrackChangeTagOffsets newOffsets = HtmlUtils.ExtractTrackChangeOffsets(mm.Result);
                                        computedOffsets.Add(originalText, newOffsets);
                                    }
                                    TrackChangeTagOffsets sourceOffsets = computedOffsets[originalText];
                                    // Maps the comment's old start and length through the cached
                                    // offsets to a position in the base text.
                                    TagOffset newOffset = HtmlUtils.ApplyOffsets(sourceOffsets, commentStart, commentLength);
                                    // changeEffectiveLocation is always true here, because the
                                    // stored location refers to different text than the base.
                                    ApplyOffsetForDownloadWord(wordAdapter, comment, currentParagraphText, bidiMarkerMod,
                                        newOffset, isDownloadCopy, true);
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The Word rendering step runs only for download copies, and the bidi marker step runs
        /// before EffectiveLocation is built from newOffset.
        /// </summary>
        private void ApplyOffsetForDownloadWord(MSWordAdapter wordAdapter, Comment comment,
            string paragraphCurrentText, BidirectionalMarkerModifier bidiMarkerMod, TagOffset newOffset, bool isDownloadCopy,
            bool changeEffectiveLocation)
        {
            if (isDownloadCopy)
            {
                // Renders the range starting at newOffset.Start with newOffset.Length characters
                // of the paragraph text, for this comment's ObjectId and SubjectId.
                string taggedText = wordAdapter.ToWord.RenderPartialSelection(paragraphCurrentText, comment.ObjectId,
                    newOffset.Start, newOffset.Length, comment.SubjectId, true);
                bidiMarkerMod.ApplyOffsetForWord(taggedText, newOffset);
            }
            if (changeEffectiveLocation)
            {
                comment.EffectiveLocation = Utils.CreateLocationFromPartialSelection(true, newOffset.Start, newOffset.Length);
            }
        }

        /// <summary>
        /// Builds a new MSWordAdapter initialised with the "MSWord" format on each call;
        /// UpdateLocationForPartialSelection makes one per call, and the cache factory lambda in
        /// BuildParagraphCommentDetails also calls this.
        /// </summary>
        private MSWordAdapter CreateWordAdapter()
        {
            FileFormatDTO wordFormat = _bsMgr.FileFormatManager.GetFormat("MSWord");
            MSWordAdapter wordAdapter = new MSWordAdapter();
            wordAdapter.Init(_bsMgr, wordFormat);
            return wordAdapter;
        }

        /// <summary>
        /// Removes all tags and wraps what remains in one div element, giving both sides of the
        /// plain-text comparison the same root shape.
        /// </summary>
        private string GetStrippedText(string text)
        {
            return string.Format("<div>{0}</div>", HtmlUtils.StripAllTags(text));
        }

        /// <summary>
        /// Scans the root comment of every thread. An accepted propose change ends the scan at once
        /// for UseLatestAcceptedText, returning the paragraph's CurrentText, and for
        /// UseLatestOriginalText, returning that comment's OriginalText. For any other mode, the
        /// last accepted comment's OriginalText is remembered. Any propose change that is not
        /// closed sets hasProposeChanges.
        /// </summary>
        private BaseParagraphTextResult GetBaseParagraphTextBaseOnSelectionMode(ParagraphCommentDetails paragraph, int documentId,
            IParagraphTextProvider paragraphTextProvider, PartialSelectionMode mode)
        {
            //Get base paragraph text and apply propose changes procedure based on PartialSelectionMode:
            string possibleBaseOriginalText = null;
            //Note  : cannot use DB check to (accepted/backmarked) due to pending accept that need latest original beaceuase propose changes will only update once documet refresh, so use sampling for now.
            bool hasProposeChanges = false;
            foreach (IList<Comment> comments in paragraph.Comments)
            {
                Comment comment = comments.FirstOrDefault();
                if (comment != null && IsProposeChange(comment))
                {
                    if (IsAccepted(comment.Status))
                    {
                        if (mode == PartialSelectionMode.UseLatestAcceptedText)
                        {
                            return new BaseParagraphTextResult(paragraph.CurrentText, hasProposeChanges: true);
                        }
                        else if (mode == PartialSelectionMode.UseLatestOriginalText)
                        {
                            return new BaseParagraphTextResult(comment.OriginalText, hasProposeChanges: true);
                        }
                        possibleBaseOriginalText = comment.OriginalText;
                    }

                    if (!IsClosed(comment.Status))
                    {
                        hasProposeChanges = true;
                    }
                }
            }

            // Unless mode is UseUnmodifiedOriginalText, a remembered accepted OriginalText wins.
            // With open proposals, UseLatestAcceptedText falls back to paragraph.OriginalText.
            // Example: UseLatestAcceptedText with one open, unaccepted proposal returns
            // paragraph.OriginalText flagged as having propose changes.
            if (mode != PartialSelectionMode.UseUnmodifiedOriginalText)
            {
                if (possibleBaseOriginalText != null)
                {
                    return new BaseParagraphTextResult(possibleBaseOriginalText, hasProposeChanges: true);
                }
                else if (hasProposeChanges && mode == PartialSelectionMode.UseLatestAcceptedText)
                {
                    return new BaseParagraphTextResult(paragraph.OriginalText, hasProposeChanges: true);
                }
            }
            // All remaining cases, including UseUnmodifiedOriginalText and paragraphs without
            // propose changes, read the text from the provider and report no propose changes.
            string latestOriginalText = paragraphTextProvider.GetParagraphText(documentId, paragraph.ParagraphId);
            return new BaseParagraphTextResult(latestOriginalText, hasProposeChanges: false);
        }

        /// <summary>
        /// Flags the listing parameters as restricted when the participant is limited by subteam
        /// rules in this review, and as owner when that subject also owns the review; nothing
        /// changes when the DTO is null or the review is not found.
        /// </summary>
        private void RestrictIndependentReview(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            if (listBookmarkParamsDto != null)
            {
                Review review = _reviewMgr.GetReview((RdbTransaction)null, listBookmarkParamsDto.ReviewId);
                if (review != null)
                {
                    // Takes the first requested subject id, or the login subject when SubjectIds
                    // is null or empty. The nullable projection makes FirstOrDefault return null
                    // on an empty array: [7, 9] gives 7, and [] gives the login subject.
                    int subjectId = listBookmarkParamsDto.SubjectIds?.Select(id => (int?)id).FirstOrDefault() ?? loginContext.SubjectId;
                    Participant participant = _bsMgr.ParticipantManager.GetParticipant(null, review.ObjectId, subjectId);
                    bool isRestricted = PermissionUtils.RestrictParticipantsBySubteam(_bsMgr, participant, review);
                    // Assigned whether true or false, while the owner flag below is only ever set
                    // to true here.
                    listBookmarkParamsDto.IndependentReviewOrSubteams = isRestricted;
                    if (isRestricted && review.OwnerId == subjectId)
                    {
                        listBookmarkParamsDto.IndependentReviewOrSubteamsOwner = true;
                    }
                }
            }
        }


        /// <summary>
        /// Collects each comment's Subject keyed by SubjectId across all paragraphs and threads; a
        /// repeated id overwrites the same key, so each id appears once.
        /// </summary>
        public Hashtable GetAllSubjects(List<ParagraphCommentDetails> allComments)
        {
            Hashtable subjects = new Hashtable();
            foreach (ParagraphCommentDetails commentDet in allComments)
            {
                foreach (List<Comment> commentThread in commentDet.Comments)
                {
                    foreach (Comment comment in commentThread)
                    {
                        subjects[comment.SubjectId] = comment.Subject;
                    }
                }
            }
            return subjects;
        }

        /// <summary>
        /// Same walk as GetAllSubjects, but keyed by ReconcileSubjectId and skipping comments whose
        /// ReconcileSubject is null.
        /// </summary>
        public Hashtable GetAllReconcileSubjects(List<ParagraphCommentDetails> allComments)
        {
            Hashtable subjects = new Hashtable();
            foreach (ParagraphCommentDetails commentDet in allComments)
            {
                foreach (List<Comment> commentThread in commentDet.Comments)
                {
                    foreach (Comment comment in commentThread)
                    {
                        if (comment.ReconcileSubject != null)
                        {
                            subjects[comment.ReconcileSubjectId] = comment.ReconcileSubject;
                        }
                    }
                }
            }
            return subjects;
        }

        /// <summary>
        /// Reuses the document-level listing and returns only its first paragraph's threads, or an
        /// empty array when that listing is empty.
        /// </summary>
        public CommentDTO[][] ListCommentsByThreadForParagraph(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
        {
            CommentDTO[][][] commentsForDocument = ListCommentsByThreadForDocument(loginContext, listCommentParamsDto);
            if (commentsForDocument.Length == 0)
            {
                return new CommentDTO[0][];
            }
            return commentsForDocument[0];
        }

        /// <summary>
        /// Lists every comment by one subject on any document of the review, joining T_Document and
        /// matching its ObjectId to the comment's DocumentId.
        /// </summary>
        public IList<BusinessObjects.Comment> ListCommentsByParticipant(RdbTransaction trans, int subjectId, int reviewId)
        {
            StringBuilder whereClause = new StringBuilder();

            // Both ids are ints appended as numbers: reviewId 12 and subjectId 5 give
            // "d.ReviewId=12 AND c.DocumentId=d.ObjectId AND c.SubjectId=5".
            whereClause.Append("d.").Append("ReviewId").Append("=").Append(reviewId).Append(" AND ")
                .Append("c.").Append("DocumentId").Append("=").Append("d.").Append("ObjectId")
                .Append(" AND ").Append("c.").Append("SubjectId").Append("=").Append(subjectId);

            IList<DataRecord> recs = _dataStore.GetRecordList(trans, "Comment", "c", "T_Document d", whereClause.ToString(), null);
            return _businessObjectMgr.RecordListToObjectList<Comment>(recs);
        }

        /// <summary>
        ///     Lists comments coded by paragraphId, grouped by paragraph and then by thread.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="param"></param>
        /// <param name="allAffectedParagraphIds"></param>
        public List<List<List<Comment>>> ListCommentsByThreadAsList(RdbTransaction trans, ListCommentParamsDTO param, HashSet<string> allAffectedParagraphIds)
        {
            List<List<List<Comment>>> returnlist = new List<List<List<Comment>>>();
            // The order of this result drives the output: paragraphs appear in the order their
            // first comment is seen.
            IList<Comment> allComments = ListComments(trans, param);
            List<List<Comment>> commentsByParagraph = new List<List<Comment>>();
            Dictionary<string, List<Comment>> commentByParaMap = new Dictionary<string, List<Comment>>();
            foreach (Comment comment in allComments)
            {
                List<Comment> commentsForParagraph;
                if (commentByParaMap.ContainsKey(comment.ParagraphId))
                {
                    commentsForParagraph = commentByParaMap[comment.ParagraphId];
                }
                else
                {
                    commentsForParagraph = new List<Comment>();
                    commentByParaMap[comment.ParagraphId] = commentsForParagraph;
                    // The same list object sits in the map and in commentsByParagraph, so later
                    // Adds through the map show up in the ordered list.
                    commentsByParagraph.Add(commentsForParagraph);
                }
                commentsForParagraph.Add(comment);
            }
            foreach (List<Comment> commentLoop in commentsByParagraph)
            {
                List<Comment> commentThreads = new List<Comment>();
                Dictionary<int, Comment> idToComment = new Dictionary<int, Comment>();
                foreach (Comment comment in commentLoop)
                {
                    idToComment[comment.ObjectId] = comment;
                    // ParentCommentId 0 marks a thread root; any other value attaches the comment
                    // to its parent's Children.
                    if (comment.ParentCommentId == 0)
                    {
                        commentThreads.Add(comment);
                    }
                    else
                    {
                        // Requires each reply's parent to have appeared earlier in the same
                        // paragraph's list; otherwise this lookup throws KeyNotFoundException.
                        idToComment[comment.ParentCommentId].Children.Add(comment);
                    }
                }

                // Sorting with the update-date comparer and then reversing yields roots in the
                // opposite order to that comparer.
                commentThreads.Sort(new SortCommentByUpdateDate());
                commentThreads.Reverse();
                List<List<Comment>> commentsByThread =
                    new List<List<Comment>>(commentThreads.Count);
                foreach (Comment comment in commentThreads)
                {
                    List<Comment> flattenedComments = new List<Comment>();
                    // Flatten turns the root and its Children tree into one list starting at depth
                    // 0, so each inner list holds one whole thread.
                    Flatten(flattenedComments, 0, comment);
                    commentsByThread.Add(flattenedComments);
                }

                returnlist.Add(commentsByThread);
            }
            return returnlist;
        }

        private List<ParagraphCommentDetails> BuildParagraphCommentDetails(
            List<List<List<Comment>>> allComments,
            bool canGetParagraphText,
            string formatName,
            CommentFilter filter,
            ListCommentParamsDTO listCommentParamsDTO,
            XmlDocument xmlDocument,
            bool supportRichText)
        {
            // Same as the full overload with isForFeedbackConstruction false, so only "P" root
            // threads are applied.
            return BuildParagraphCommentDetails(allComments, canGetParagraphText, formatName, filter, listCommentParamsDTO, xmlDocument, supportRichText, false);
        }

        /// <summary>
        /// Exact, case-sensitive match against seven Word format names; any other value, including
        /// null, is not Word.
        /// </summary>
        private bool IsWord(string formatName)
        {
            return (
                formatName == "MSWord"
                || formatName == "MSWordDocx"
                || formatName == "MSWordRtf"
                || formatName == "MSWordDocm"
                || formatName == "MSWordDot"
                || formatName == "MSWordDotm"
                || formatName == "MSWordDotx"
            );
        }

        /// <summary>
        /// Exact match against eight Excel format names; BuildParagraphCommentDetails only asks
        /// this when the format is not Word.
        /// </summary>
        private bool IsExcel(string formatName)
        {
            return (
                formatName == "MSExcel"
                || formatName == "MSExcelXlsx"
                || formatName == "MSExcelXlsm"
                || formatName == "MSExcelXltm"
                || formatName == "MSExcelXltx"
                || formatName == "MSExcelXlam"
                || formatName == "MSExcelXlsb"
                || formatName == "MSExcelXlt"
            );
        }

        /// <summary>
        /// Turns grouped comments into one ParagraphCommentDetails per paragraph, setting its text
        /// and applying proposed-change threads in history order. Word paragraphs missing from the
        /// document map are left out of the result but are still processed.
        /// </summary>
        private List<ParagraphCommentDetails> BuildParagraphCommentDetails(
            List<List<List<Comment>>> allComments,
            bool canGetParagraphText,
            string formatName,
            CommentFilter filter,
            ListCommentParamsDTO listCommentParamsDTO,
            XmlDocument xmlDocument,
            bool supportRichText,
            bool isForFeedbackConstruction)
        {
            log.Debug("BuildParagraphCommentDetails");
            int reviewId = listCommentParamsDTO.ReviewId;
            int documentId = listCommentParamsDTO.DocumentId;
            int modificationCount = listCommentParamsDTO.ModificationCount;
            // Default server version; for Word it is replaced by the version stored on the
            // document.
            string serverVersion = _bsMgr.SERVER_VERSION;

            // Holds the OriginalText of the first propose-change comment found in the current
            // thread; it is consumed and reset after each thread that sets it.
            string originalText = "";

            // to know ms word or not starts
            bool isWord = this.IsWord(formatName);

            // to know spreadsheet or not
            bool isExcel = isWord == false && this.IsExcel(formatName);

            // MS Word should be the only format provided by the plugin - all other formats can retrieve the original text of
            // paragraphs from the current paragraph texts
            BSFileFormatAdapter adapter = _bsMgr.FileFormatManager.GetFileFormatAdapter(formatName);
            IParagraphTextProvider paragraphTextProvider;
            WordDocumentMap wordMap = null;
            if (isWord)
            {
                // allComments[0][0][0] is the first comment of the first thread of the first
                // paragraph, and its DocumentId replaces the requested one for the map and text
                // lookups. With no comments, wordMap stays null, and the paragraph loop below
                // never runs.
                if (allComments.Count > 0)
                {
                    Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, allComments[0][0][0].DocumentId);
                    documentId = doc.ObjectId;
                    serverVersion = doc.ServerVersion;
                    wordMap = DocumentCacheManager.Instance.GetDocumentMap(reviewId, documentId,
                        modificationCount,
                        () => ((MSWordAdapter)adapter).CreateWordDocumentMap(reviewId, documentId, modificationCount));
                }

                // Cached by review, document and modification count; the lambda builds the
                // structure through a new Word adapter when the cache needs one.
                var paragraphContentsStructure =
                DocumentCacheManager.Instance
                    .GetParagraphContentsStructure(reviewId, documentId, modificationCount,
                        () => CreateWordAdapter()
                          .CreateWordParagraphContentsStructure(reviewId, documentId, modificationCount));
                paragraphTextProvider = new WordParagraphTextProvider(paragraphContentsStructure);
            }
            else
            {
                // For other formats the adapter itself is used as the provider; the "as" cast
                // yields null if it does not implement IParagraphTextProvider.
                paragraphTextProvider = adapter as IParagraphTextProvider;
            }

            List<ParagraphCommentDetails> allCommentDetails = new List<ParagraphCommentDetails>();
            foreach (List<List<Comment>> commentsForParagraph in allComments)
            {
                // Set by the first thread whose root has a real paragraph id, then reused by later
                // threads. It stays null, and is retried on the next thread, when the Word branch
                // skips the fetch because a propose change supplied originalText.
                string currentDocumentText = null;
                ParagraphCommentDetails details = new ParagraphCommentDetails(commentsForParagraph[0][0].ParagraphId, commentsForParagraph, filter);
                log.Debug("BuildParagraphCommentDetails paragraphId=" + details.ParagraphId);
                // Paragraph id "-1" is never looked up in the Word map and is always kept; other
                // Word paragraphs are kept only when the map finds them.
                if ((details.ParagraphId != "-1") && isWord)
                {
                    var paraDTO = wordMap.FindParagraph(details.ParagraphId);
                    if (null != paraDTO)
                    {
                        allCommentDetails.Add(details);
                    }
                }
                else
                {
                    allCommentDetails.Add(details);
                }
                // Threads are applied in history order, and each change records the paragraph's
                // current text before applying, so the order decides what each change builds on.
                var threads = GetThreadsInHistoryOrder(commentsForParagraph);
                foreach (List<Comment> thread in threads)
                {
                    Comment root = thread[0];
                    // Searches the whole thread for the first propose-change comment on this
                    // paragraph that carries OriginalText.
                    if (originalText.Trim() == "")
                    {
                        for (int i = 0; i < thread.Count; i++)
                        {
                            Comment firstPropIt = thread[i];
                            if (!string.IsNullOrEmpty(firstPropIt.OriginalText) &&
                                details.ParagraphId == firstPropIt.ParagraphId && IsProposeChange(firstPropIt))
                            {
                                originalText = firstPropIt.OriginalText;
                                break;
                            }
                        }
                    }
                    if (currentDocumentText == null && !root.ParagraphId.Equals("-1")) // workaround fix for Word
                    {
                        if (canGetParagraphText)
                        {
                            // A propose-change root with stored OriginalText supplies the
                            // paragraph text directly, without a provider call.
                            if (!string.IsNullOrEmpty(root.OriginalText) && IsProposeChange(root))
                            {
                                currentDocumentText = root.OriginalText;
                            }
                            else
                            {
                                if (isWord)
                                {
                                    // When the thread gave an originalText, no Word fetch happens;
                                    // details.OriginalText is then set from originalText below.
                                    if (string.IsNullOrWhiteSpace(originalText))
                                    {
                                        // without this change commentlistfeedback/styles fails
                                        if (listCommentParamsDTO.IncludeOriginalTextForComments)
                                            currentDocumentText = paragraphTextProvider.GetParagraphText(root.DocumentId, listCommentParamsDTO.ModificationCount, root.ParagraphId, serverVersion);
                                        else
                                        {
                                            if (root.CommentType == "P" || root.CommentType == "R"
                                                || root.CommentType == "B")
                                            {
                                                currentDocumentText = paragraphTextProvider.GetParagraphText(root.DocumentId, listCommentParamsDTO.ModificationCount, root.ParagraphId, serverVersion);
                                            }
                                            else
                                            {
                                                bool canGetOriginalText = false;
                                                currentDocumentText = "";
                                                foreach (List<Comment> allCommentsThreadLoop in commentsForParagraph)
                                                {
                                                    List<Comment> allCommentThread = allCommentsThreadLoop;
                                                    foreach (Comment taraComment in allCommentThread)
                                                    {
                                                        if (taraComment.CommentType == "P")
                                                        {
                                                            canGetOriginalText = true;
                                                            currentDocumentText = paragraphTextProvider.GetParagraphText(root.DocumentId, listCommentParamsDTO.ModificationCount, root.ParagraphId, serverVersion);
                                                            break;
                                                        }
                                                    }
                                                    if (canGetOriginalText)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (!canGetOriginalText)
                                                    currentDocumentText = paragraphTextProvider.GetParagraphText(root.DocumentId, listCommentParamsDTO.ModificationCount, root.ParagraphId, serverVersion);
                                            }
                                        }
                                    }
                                }
                                else if (isExcel)
                                {
                                    // xmlDocument is passed by ref, so a document the provider
                                    // loads or replaces stays in the parameter for later
                                    // paragraphs in this call.
                                    currentDocumentText = paragraphTextProvider.GetParagraphText(root.DocumentId,
                                        root.ParagraphId, ref xmlDocument);
                                }
                                else
                                {
                                    currentDocumentText =
                                        paragraphTextProvider.GetParagraphText(root.DocumentId, root.ParagraphId);
                                }
                            }
                            // HTMLText and OriginalText start from the same fetched text;
                            // OriginalText may be overwritten below.
                            details.HTMLText = currentDocumentText;
                        }
                        else
                        {
                            // When paragraph text cannot be fetched, the root comment's stored
                            // OriginalText is used as the paragraph text.
                            currentDocumentText = root.OriginalText;
                            details.HTMLText = currentDocumentText;
                        }
                        details.OriginalText = currentDocumentText;
                    }

                    // A propose change's OriginalText takes precedence over the fetched text, and
                    // is then cleared so it applies to this thread only.
                    if (originalText.Trim() != "")
                    {
                        details.OriginalText = originalText;
                        originalText = "";
                    }
                    if (root.CommentType.Equals("P"))
                    {
                        // Records the paragraph text as it is before ApplyChange runs for this
                        // thread.
                        root.PreviousText = details.CurrentText;
                        details.ApplyChange(thread, supportRichText);
                    }
                    else if ((root.CommentType.Equals("R") ||
                              root.CommentType.Equals("B")) && isForFeedbackConstruction)
                    {
                        if (isForFeedbackConstruction)
                        {
                            // Requests "B" and "R" comments with status "O" or "A" on this
                            // paragraph, limited to the caller's subject ids, as the content for
                            // the feedback output.
                            ListCommentParamsDTO listInsertionParamsDTO = new ListCommentParamsDTO();
                            listInsertionParamsDTO.DocumentId = root.DocumentId;
                            listInsertionParamsDTO.ParagraphId = root.ParagraphId;
                            listInsertionParamsDTO.IncludeSubjectDto = true;
                            listInsertionParamsDTO.CommentTypes = new string[] { "B", "R" };
                            listInsertionParamsDTO.Status = new string[] { "O", "A" };
                            listInsertionParamsDTO.SubjectIds = listCommentParamsDTO.SubjectIds;// if it is proposal of a group(Team) then consider backmark of team members othewise only user
                            listInsertionParamsDTO.ReviewId = listCommentParamsDTO.ReviewId;
                            // Both an HTML and a WordML rendering of that content are built and
                            // passed, with the feedback type and the fetched paragraph text, to
                            // ApplyChangeFeedback.
                            var contentForInsertion = _bsMgr.FeedbackManager.GetHtmlOutputForWordDownload(null, listInsertionParamsDTO);
                            var contentForInsertionXML = _bsMgr.FeedbackManager.GetWordMLOutputForDownload(null, listInsertionParamsDTO);
                            root.PreviousText = details.CurrentText;
                            var feedbackType = _bsMgr.FeedbackManager.GetFeedbackType(root.DocumentId, root.ParagraphId);
                            details.ApplyChangeFeedback(feedbackType, thread, supportRichText, contentForInsertion, currentDocumentText, contentForInsertionXML);
                        }
                        else
                        {
                            root.PreviousText = details.CurrentText;
                            details.ApplyChange(thread, supportRichText);
                        }
                    }
                }
            }
            return allCommentDetails;
        }

        /// <summary>
        /// Resolves the review and the caller's participant record, then hands off to the
        /// participant overload, which narrows the subject ids.
        /// </summary>
        public CommentStatsDTO[] GetCommentStats(LoginContext loginContext, CommentStatsParamsDTO param)
        {
            Review review = _reviewMgr.GetReview((RdbTransaction)null, param.ListCommentParamsDTO.ReviewId);
            Participant participant = _bsMgr.ParticipantManager.GetParticipant(null,
                param.ListCommentParamsDTO.ReviewId, loginContext.SubjectId);

            return GetCommentStats(participant, review, param);
        }

        public CommentStatsDTO[] GetCommentStats(Participant participant, Review review, CommentStatsParamsDTO param)
        {
            IEnumerable<int> participantSubjectIds = _reviewMgr.ListPermissibleParticipantSubjectIds(participant,
                review, false);

            // Narrows the requested subject ids against those this participant may see; param is
            // changed in place, so the caller's DTO carries the narrowed ids afterwards.
            IEnumerable<int> subjectIds = Utils.RestrictList((IEnumerable<int>)param.ListCommentParamsDTO.SubjectIds,
                participantSubjectIds);
            // A null result clears the subject filter instead of setting an empty array.
            param.ListCommentParamsDTO.SubjectIds = subjectIds == null ? null : subjectIds.ToArray();
            return GetCommentStats(param);
        }

        /// <summary>
        /// Builds one grouped COUNT query over T_Comment (alias cRet) from the listing filters and
        /// GroupBy flags, then reads one CommentStatsDTO per group.
        /// </summary>
        public CommentStatsDTO[] GetCommentStats(CommentStatsParamsDTO param)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder groupByClause = new StringBuilder();
            // Each flag appends ", column", so the SELECT and GROUP BY lists have the same columns
            // in the same order as the reads below.
            if (param.GroupByReviewId)
            {
                groupByClause.Append(", doc.ReviewId");
            }
            if (param.GroupByDocumentId)
            {
                groupByClause.Append(", cRet.DocumentId");
            }
            if (param.GroupByParagraphId)
            {
                groupByClause.Append(", cRet.ParagraphId");
            }
            if (param.GroupByStatus)
            {
                groupByClause.Append(", cRet.Status");
            }
            if (param.GroupBySubjectId)
            {
                groupByClause.Append(", cRet.Subjectid");
            }
            if (param.GroupByCommentType)
            {
                groupByClause.Append(", cRet.CommentType");
            }
            string fromClause;
            string whereClause;
            // fromClause may come back null, in which case no extra tables are added to FROM.
            BuildListCommentStrings(param.ListCommentParamsDTO, out fromClause, out whereClause);

            sb.Append("SELECT COUNT(*)").Append(groupByClause).Append(" FROM T_Comment cRet ");
            if (fromClause != null)
            {
                sb.Append(", ").Append(fromClause);
            }

            sb.Append(" WHERE ").Append(whereClause);
            if (groupByClause.Length != 0)
            {
                // Skips the leading comma: ", cRet.DocumentId, cRet.Status" becomes "
                // cRet.DocumentId, cRet.Status". With no flags there is no GROUP BY, and the query
                // returns a single total row.
                sb.Append(" GROUP BY").Append(groupByClause.ToString(1, groupByClause.Length - 1));
            }

            ArrayList al = new ArrayList();
            RdbSelect select = _rdbMgr.GetSelect(sb.ToString());
            try
            {
                while (select.Reader.Read())
                {
                    CommentStatsDTO dto = new CommentStatsDTO();
                    dto.Count = select.Reader.GetInt32(0);
                    // Column 0 is the count, and grouped columns follow from index 1 in the order
                    // they were appended, so these checks must stay in the same order as above.
                    int colNo = 1;
                    if (param.GroupByReviewId)
                    {
                        dto.ReviewId = select.Reader.GetInt32(colNo++);
                    }
                    if (param.GroupByDocumentId)
                    {
                        dto.DocumentId = select.Reader.GetInt32(colNo++);
                    }
                    if (param.GroupByParagraphId)
                    {
                        dto.ParagraphId = _rdbMgr.FetchStringValue(select.Reader, colNo++);
                        // The request's document and review ids are copied in, which also
                        // overwrites a DocumentId just read from the row.
                        dto.DocumentId = param.ListCommentParamsDTO.DocumentId;
                        dto.ReviewId = param.ListCommentParamsDTO.ReviewId;
                    }
                    if (param.GroupByStatus)
                    {
                        dto.Status = _rdbMgr.FetchStringValue(select.Reader, colNo++);
                    }
                    if (param.GroupBySubjectId)
                    {
                        dto.SubjectId = select.Reader.GetInt32(colNo++);
                    }
                    if (param.GroupByCommentType)
                    {
                        dto.CommentType = _rdbMgr.FetchStringValue(select.Reader, colNo++);
                    }
                    // Zero-count groups are dropped; without grouping, no matches gives one row
                    // with 0, and nothing is added.
                    if (dto.Count != 0)
                    {
                        al.Add(dto);
                    }
                }
                CommentStatsDTO[] dtoList = (CommentStatsDTO[])al.ToArray(typeof(CommentStatsDTO));
                // The returned array can be shorter than the rows read, since zero counts and
                // whatever ExcludeCommentNotInMap removes are left out.
                return ExcludeCommentNotInMap(dtoList, param);
            }
            finally
            {
                // Closes the select whether reading succeeds or throws, including after the return
                // above.
                _rdbMgr.CloseSelect(select);
            }
        }
    }
}
