/*
 * Helpers for CommentManager that sort and filter comment threads per paragraph and merge proposed
 * paragraph text changes. A CommentFilter built from ListCommentParamsDTO decides, from each
 * thread's head comment, whether the thread is kept, removed or stripped of its details.
 * ParagraphCommentDetails holds one paragraph's threads, applies accepted or feedback changes to
 * its current text, trims threads through Restrict and produces a DTO. The non-conflicting merge
 * methods rebase the other open proposed changes on a paragraph onto newly accepted text through
 * MergeChanges and collect the ids that fail to merge. WordParagraphTextProvider reads paragraph
 * text from an in-memory Word structure, and PopulateCommentLikeProperties fills agree and
 * disagree data on a comment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Diagnostics;

using System.Text.RegularExpressions;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.Shared.XmlDiff;
using System.Globalization;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.BusinessServices.DocumentRendering;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.ParagraphContentsStructure;

namespace Selnomex.Tara.BusinessServices
{
	public partial class CommentManager : ICommentManager
	{
        /// <summary>
        /// One logger shared by every part of CommentManager, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Orders comments oldest first by UpdateDate, for use wherever an IComparer&lt;Comment&gt;
        /// is needed.
        /// </summary>
        protected class SortCommentByUpdateDate : IComparer<Comment>
        {
            #region IComparer<Comment> Members

            public int Compare(Comment x, Comment y)
            {
                return x.UpdateDate.CompareTo(y.UpdateDate);
            }

            #endregion
        }

       
        /// <summary>
        /// State for one paragraph: its threads, each a list whose element 0 is the head comment,
        /// plus running text and counters. ApplyChange or ApplyChangeFeedback update the text and
        /// counters, Restrict trims the threads through the filter, and GetDto copies the result
        /// out.
        /// </summary>
        public class ParagraphCommentDetails
        {
            /// <summary>
            /// Ids are kept unique by AddConflictingHeadCommentId, so the DTO array holds no
            /// duplicates.
            /// </summary>
            private readonly List<int> _conflictingHeadCommentIds = new List<int>();
            private int _openChanges;
            private string _currentText;
            private string _htmlText;
            private int _proposedChanges;
            private string _originalText;

            /// <summary>
            /// The list is held by reference, so Restrict removes and erases threads in the
            /// caller's list too.
            /// </summary>
            private List<List<Comment>> _comments;
            private CommentFilter _filter;

            public ParagraphCommentDetails(string paragraphId, List<List<Comment>> comments, CommentFilter filter)
            {
                ParagraphId = paragraphId;
                _comments = comments;
                _filter = filter;
            }

            public bool IsConflict { get; private set; }
            public ReadOnlyCollection<int> ConflictingHeadCommentIds { get { return _conflictingHeadCommentIds.AsReadOnly(); } }

            public void AddConflictingHeadCommentId(int headCommentId)
            {
                // IsConflict is set only when a new id is added; once true it never goes back to
                // false.
                if (!_conflictingHeadCommentIds.Contains(headCommentId)) { IsConflict = true;  _conflictingHeadCommentIds.Add(headCommentId); }
            }

            public bool IsEdit { get; set; }
            public string ParagraphId { get; internal set; }

            public string OriginalText
            {
                get
                {
                    return _originalText;
                }
                set
                {
                    // Setting the original text also resets the current text, so it must happen
                    // before any ApplyChange calls that build on it.
                    _originalText = value;
                    _currentText = value;
                }
            }

            public string HTMLText
            {
                get
                {
                    return _htmlText;
                }
                set
                {
                    _htmlText = value;
                }
            }
            public int OpenChanges { get { return _openChanges; } }
            public int ProposedChanges { get { return _proposedChanges; } }
            public List<List<Comment>> Comments { get { return _comments; } }
            public string CurrentText { get { return _currentText; } }
            public bool HasRestrictedComments { get; internal set; }
            /// <summary>
            /// True only when some thread was filtered out and no remaining thread has a
            /// proposed-change head that is not closed (status other than R, W or M). A proposed
            /// change in status O or A therefore keeps this false.
            /// </summary>
            public bool ShouldRenderParagraphCurrentText
            {
                get
                {
                    return HasRestrictedComments && !Comments.Any(thread =>
                        {
                            var headComment = thread.First();
                            return IsProposeChange(headComment) && !IsClosed(headComment.Status);
                        });
                }
            }

            public void ApplyChange(List<Comment> thread, bool supportRichText)
            {
                // Despite the name, element 0 is the head comment of the thread.
                var tail = thread[0];

                log.Debug("ApplyChange: comment id " + tail.ObjectId);

                CommentFilter.RestrictionResult result;

                bool isWithinRestrictions = _filter.AllowsThrough(thread, out result);
                // Subject id 0 is passed for a thread the filter rejects, so the diff carries no
                // subject for it.
                int subjectIdForDiffMerge = isWithinRestrictions ? tail.SubjectId : 0;

                // The diff between the previous and new paragraph text is stored on the head
                // comment for every thread, whatever its status.
                tail.XmlDiff = MergeModule.MergeChanges(tail.PreviousText, tail.ParagraphText, subjectIdForDiffMerge, supportRichText);

                // An accepted comment's text becomes the paragraph's current and HTML text, so
                // threads applied later overwrite earlier ones; the caller's order decides which
                // accepted text wins.
                if (tail.Status == "A")
                {
                    string t = tail.ParagraphText; //Validate XMLTag while creating Additional doc
                    if (supportRichText) { t = MergeModule.ValidateRoot(tail.ParagraphText); }
                    _currentText = t;
                    _htmlText = t;                    
                    if (tail.CommentType == "P") { _proposedChanges++; }
                }
                else if (tail.Status == "O")
                {
                    // Open changes are counted only when the thread passes the filter, so hidden
                    // threads do not raise the open count.
                    if (isWithinRestrictions) { _openChanges++; }
                }
            }

            /// <summary>
            /// Appends feedback markup to the original paragraph text, stores both on the head
            /// comment and makes the combined text the current text.
            /// </summary>
            public void ApplyChangeFeedback(FeedbackTypeDTO feedbackTypeDTO, List<Comment> thread, bool supportRichText, 
                                            string feedbackHTMLString, string originalText, string feedbackWordMLString)
            {                
                var tail = thread[0];

                log.Debug("ApplyChangeFeedback: comment id " + tail.ObjectId);

                string feedbackMarkUp;
                // With no WordML given, the markup is built from the HTML string; otherwise the
                // WordML is used as it is.
                if (feedbackWordMLString == string.Empty)
                {
                    if (feedbackHTMLString.ToLower(CultureInfo.InvariantCulture).Contains("<table"))
                    {
                        // For a table, the line breaks are stripped before FeedbackManager
                        // converts the table markup for Word.
                        feedbackHTMLString = feedbackHTMLString.Replace("<br />", "");
                        feedbackMarkUp = FeedbackManager.ProcessTableMarkupForWord(feedbackHTMLString);
                    }
                    else
                    {
                        // Without a table, the last closing div of the original text is dropped
                        // and one is added after the feedback, so the feedback lands inside that
                        // last div. For example "<div>a</div>" plus "b" becomes "<div>a" and
                        // "b</div>".
                        Regex r = new Regex("</div>");
                        if (r.IsMatch(originalText))
                        {
                            int j = r.Matches(originalText).Count;
                            Match m = r.Matches(originalText)[j - 1];
                            int lastOccurrenceOfTxt = m.Index;
                            // Replacing at most one match, starting the search at the last match's
                            // index, removes only the final "</div>".
                            originalText = r.Replace(originalText, "", 1, lastOccurrenceOfTxt);
                        }

                        feedbackMarkUp = feedbackHTMLString + "</div>";
                    }
                }
                else
                {
                    feedbackMarkUp = feedbackWordMLString;
                }

                // This runs on both paths, so the original text is passed through
                // UseLastStyleOccurance before it is stored.
                originalText = FeedbackManager.UseLastStyleOccurance(originalText);

                tail.PreviousText = originalText;
                tail.ParagraphText = originalText + feedbackMarkUp;

                // Unlike ApplyChange, the subject id is always passed to the merge here, and the
                // root is always checked, whether or not rich text is on.
                tail.XmlDiff = MergeModule.MergeChanges(tail.PreviousText, tail.ParagraphText, tail.SubjectId, supportRichText);
                string t = MergeModule.ValidateRoot(tail.ParagraphText);
                _currentText = t;
                _htmlText = t;
            }

            /// <summary>
            /// Walks the threads from the end so that RemoveAt never shifts an index not yet
            /// visited. Rejected threads are either removed or erased by the filter's result, and
            /// either way HasRestrictedComments is set.
            /// </summary>
            public void Restrict(BusinessObjectManager businessObjectMgr)
            {
                for (int i = _comments.Count-1; i >= 0; i--)
                {
                    var thread = _comments[i];
                    CommentFilter.RestrictionResult result;
                    if (!_filter.AllowsThrough(thread, out result))
                    {
                        HasRestrictedComments = true;

                        if (result == CommentFilter.RestrictionResult.Remove)
                        {
                            _comments.RemoveAt(i);
                        }
                        else if (result == CommentFilter.RestrictionResult.Erase)
                        {
                            Erase(businessObjectMgr, thread);
                        }
                    }
                }
            }

            /// <summary>
            /// Copies the paragraph state into a DTO, turning each thread into its own CommentDTO
            /// array in the same order as the thread list.
            /// </summary>
            public ParagraphCommentDetailsDTO GetDto(BusinessObjectManager businessObjectMgr)
            {
                var dto = new ParagraphCommentDetailsDTO();
                dto.ParagraphId = ParagraphId;
                dto.OpenChanges = _openChanges;
                dto.ProposedChanges = _proposedChanges;
                dto.ParagraphText = CurrentText;
                dto.ParagraphHTMLText = HTMLText;
                dto.ConflictingHeadCommentIds = ConflictingHeadCommentIds.ToArray();
                dto.Comments = new CommentDTO[_comments.Count][];

                int i = 0;

                foreach (var thread in _comments)
                {
                    dto.Comments[i] = BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(thread).ToArray();
                    i++;
                }

                return dto;
            }

            /// <summary>
            /// Keeps the thread in place but cuts it down to its head comment, detaches and resets
            /// any subject or reconcile subject, and blanks the category and text fields.
            /// IsSensitiveInfoErased marks the head so consumers can tell it was stripped.
            /// </summary>
            private void Erase(BusinessObjectManager businessObjectMgr, List<Comment> thread)
            {
                var headComment = thread[0];
                // Clearing and re-adding keeps the same list instance that _comments points to.
                thread.Clear();
                thread.Add(headComment);

                if (headComment.Subject != null)
                {
                    headComment.SubjectId = 0;
                    Erase(businessObjectMgr, headComment.Subject);
                }

                if (headComment.ReconcileSubject != null)
                {
                    headComment.ReconcileSubjectId = 0;
                    Erase(businessObjectMgr, headComment.ReconcileSubject);
                }

                headComment.CategoryText = string.Empty;
                headComment.ReviewerCategoryText = string.Empty;
                headComment.CommentText = null;
                headComment.ReconcileText = null;
                headComment.IsSensitiveInfoErased = true;
            }

            private void Erase(BusinessObjectManager businessObjectMgr, Subject subject)
            {
                // Re-initialises the subject from a fresh DataRecord holding only its type name
                // and object id.
                subject.init(businessObjectMgr, new DataRecord("Subject", subject.ObjectId));
            }
        }

        /// <summary>
        /// Yields all threads except open proposed changes first, then the open proposed changes,
        /// each group in reverse of its order in the paragraph. The split runs lazily, on the first
        /// step of the enumeration.
        /// </summary>
        private IEnumerable<List<Comment>> GetThreadsInHistoryOrder(List<List<Comment>> paragraph)
        {
            var openChanges = new List<List<Comment>>();
            var otherChanges = new List<List<Comment>>();

            foreach (var thread in paragraph)
            {
                var headComment = thread.First();
                if (IsOpen(headComment.Status) && IsProposeChange(headComment))
                {
                    openChanges.Add(thread);
                }
                else
                {
                    otherChanges.Add(thread);
                }
            }

            foreach (var thread in otherChanges.AsEnumerable().Reverse()) { yield return thread; }
            foreach (var thread in openChanges.AsEnumerable().Reverse()) { yield return thread; }
        }

        /// <summary>
        /// Appends the comment and then its replies depth first, so a thread lists each parent
        /// before its children, with Depth one more per level. For example a root with child A that
        /// has reply B gives root 0, A 1, B 2.
        /// </summary>
        protected void Flatten(List<Comment> thread, int depth, Comment comment)
        {
            comment.Depth = depth;

            thread.Add(comment);

            foreach (Comment child in comment.Children) { Flatten(thread, depth + 1, child); }
        }

        /// <summary>
        /// Turns list parameters into a per-thread decision. A null set means no restriction on
        /// that field; a thread fails as soon as one check fails, and the result says whether to
        /// drop it or keep it stripped of its details.
        /// </summary>
        public class CommentFilter
        {
            /// <summary>
            /// Keep means the thread passes; Erase keeps only a stripped head comment; Remove drops
            /// the thread.
            /// </summary>
            public enum RestrictionResult { Keep, Erase, Remove }

            private readonly HashSet<string> _commentTypes;
            private readonly HashSet<string> _status;
            private readonly HashSet<string> _statusOriginal;
            private readonly HashSet<int> _subjectIds;
            private readonly HashSet<int> _replySubjectIds;
            private readonly HashSet<string> _commentCategories;
            private readonly DateTime _updateDate;
            private readonly bool _excludeGeneralComments;
            private readonly bool _generalCommentsOnly;

            public CommentFilter(ListCommentParamsDTO param)
            {
                if (param.CommentTypes != null)
                {
                    _commentTypes = new HashSet<string>(param.CommentTypes);
                }

                if (param.Status != null)
                {
                    _status = new HashSet<string>(param.Status);
                }

                if (param.OriginalStatus != null)
                {
                    _statusOriginal = new HashSet<string>(param.OriginalStatus);
                }

                if (param.SubjectIds != null) { _subjectIds = new HashSet<int>(param.SubjectIds); }

                if (param.ReplySubjectIds != null) { _replySubjectIds = new HashSet<int>(param.ReplySubjectIds); }

                // An entry that starts with "<" and ends with ">" is replaced by an empty string,
                // which later matches head comments with a null CategoryText. Note this writes
                // back into the caller's array. For example {"<x>", "Legal"} becomes {"",
                // "Legal"}.
                if (param.CommentCategories != null)
                {
                    for (int i = 0; i < param.CommentCategories.Length; i++)
                    {
                        if(param.CommentCategories[i].Length > 0)
                        {
                            if (param.CommentCategories[i].Substring(0, 1) == "<" && param.CommentCategories[i].Substring(param.CommentCategories[i].Length - 1, 1) == ">")
                            {
                                param.CommentCategories[i] = string.Empty;
                            }
                        }
                        
                    }
                    _commentCategories = new HashSet<string>(param.CommentCategories); ;
                }
                
                // With UpdateDate left at DateTime.MinValue, the date check in AllowsThrough
                // removes nothing.
                _updateDate = param.UpdateDate;
                _excludeGeneralComments = param.ExcludeGeneralComments;
                _generalCommentsOnly = param.GeneralCommentsOnly;
            }

            /// <summary>
            /// True when no restriction is set at all. The original-status set is not part of this
            /// test.
            /// </summary>
            public bool IsOpen
            {
                get
                {
                    return _commentTypes == null && _status == null && _subjectIds == null && _replySubjectIds == null && _commentCategories == null && _updateDate == DateTime.MinValue && !_excludeGeneralComments && !_generalCommentsOnly;
                }
            }

            /// <summary>
            /// Checks the head comment (element 0) in a fixed order: type, status, original status,
            /// category, reply subjects, subject, the ParagraphId flags, then update date. The
            /// first failing check sets the result and returns false.
            /// </summary>
            public bool AllowsThrough(List<Comment> thread, out RestrictionResult result)
            {
                var headComment = thread[0];
                
                // Each ?. comparison is false only when the set exists and lacks the value, so a
                // null set skips that check. The third test removes an accepted head of type "C"
                // when an original-status set is given without "A".
                if (_commentTypes?.Contains(headComment.CommentType) == false) { result = RestrictionResult.Remove; return false; }
                else if (_status?.Contains(headComment.Status) == false) { result = RestrictionResult.Remove; return false; }
                else if (_statusOriginal?.Contains("A") == false && headComment.Status.Contains("A") && headComment.CommentType == "C") { result = RestrictionResult.Remove; return false; }
                else
                {                    
                    #region Categories

                    if (_commentCategories != null)
                    {
                        // A null category passes only when the set holds an empty string, which
                        // the constructor makes from bracketed entries.
                        if (headComment.CategoryText == null)
                        {
                            if (!_commentCategories.Contains(String.Empty))
                            {
                                result = RestrictionResult.Remove; return false;
                            }
                        }
                        else
                        {
                            if (!_commentCategories.Contains(headComment.CategoryText))
                            {
                                result = RestrictionResult.Remove; return false;
                            }
                        }
                    }

                    #endregion

                    #region Reply SubjectIds (replying to subject ids)

                    // The thread passes this check if any comment in it, not just the head, has a
                    // subject id in the reply set.
                    if (this._replySubjectIds != null)
                    {
                        bool _continue = false;

                        foreach (var comment in thread)
                        {
                            if (this._replySubjectIds.Contains(comment.SubjectId))
                            {
                                _continue = true;
                                break;
                            }
                        }

                        // Subject-based rejections go through GetRestrictionResult, so an accepted
                        // proposed change is erased rather than removed.
                        if (!_continue) { result = GetRestrictionResult(headComment); return false; }
                    }

                    #endregion

                    #region Subject Ids

                    if (_subjectIds?.Contains(headComment.SubjectId) == false) { result = GetRestrictionResult(headComment); return false; }

                    #endregion

                    #region Exclude general comments

                    // Only heads of type "C" are checked. The exclude flag removes those whose
                    // ParagraphId is "-1"; GeneralCommentsOnly alone removes those with any other
                    // ParagraphId. If both flags are set, the exclude rule applies.
                    if ((_excludeGeneralComments || _generalCommentsOnly) && headComment.CommentType.Equals("C"))
                    {
                        if (_excludeGeneralComments == (headComment.ParagraphId.Equals("-1")))
                        {
                            result = RestrictionResult.Remove; return false;
                        }
                    }

                    #endregion

                    #region Update Date

                    // Heads last updated before the cutoff are removed; equal dates pass.
                    if (headComment.UpdateDate < _updateDate)
                    {
                        result = RestrictionResult.Remove; return false;
                    }

                    #endregion

                    result = RestrictionResult.Keep;
                    return true;
                }
            }

            /// <summary>
            /// An accepted proposed change stays in the list in erased form, so the paragraph's
            /// accepted text is still accounted for; any other rejected thread is removed.
            /// </summary>
            private RestrictionResult GetRestrictionResult(Comment headComment)
            {
                if (IsProposeChange(headComment) && IsAccepted(headComment.Status))
                {
                    return RestrictionResult.Erase;
                }
                else
                {
                    return RestrictionResult.Remove;
                }
            }

        }

		/// <summary>
		/// Plain settings passed around together for a sub-review merge.
		/// </summary>
		protected class SubReviewMergeParameters
		{
			public int ModificationCount { get; set;}
			public bool SupportRichText { get; set;}
			public bool ReverseMerge { get; set;}
			public bool MergeConflict { get; set;}
			public bool PublishedMergeConflict { get; set;}
			public bool CloseSpecificSubReviewComment { get; set;}
		}
        
        /// <summary>
        /// Pairs a base paragraph text with whether proposed changes were found while building it.
        /// </summary>
        private class BaseParagraphTextResult
        {
            public string BaseParagraphText { get; private set; }
            public bool HasProposeChanges { get; private set; }

            public BaseParagraphTextResult(string baseParagraphText, bool hasProposeChanges)
            {
                BaseParagraphText = baseParagraphText;
                HasProposeChanges = hasProposeChanges;
            }
        }

        /// <summary>
        /// Lists the head comments on the same document, paragraph and review as the given comment,
        /// newest first by UpdateDate.
        /// </summary>
        private Comment[] GetHeadComments(RdbTransaction trans, Comment comment)
        {
            var param = CreateListCommentParams(comment);

            var comments = ListComments(trans, param);            

            var commentsSortedByUpdateDate = new Comment[comments.Count];
            // The list is copied into an array first so the sort works on a separate array.
            comments.CopyTo(commentsSortedByUpdateDate, 0);
            return commentsSortedByUpdateDate.OrderByDescending(c => c.UpdateDate).ToArray();
        }

        private ListCommentParamsDTO CreateListCommentParams(Comment comment)
        {
            var param = new ListCommentParamsDTO();
            param.DocumentId = comment.DocumentId;
            param.ParagraphId = comment.ParagraphId;
            param.ReviewId = comment.ReviewId;
            param.HeadCommentsOnly = true;
            return param;
        }

        /// <summary>
        /// Comment type "P" marks a proposed change.
        /// </summary>
        internal static bool IsProposeChange(Comment comment)
        {
            return comment.CommentType == "P";
        }

        internal static bool IsOpen(string status)
        {
            return status == "O";
        }

        internal static bool IsAccepted(string status)
        {
            return status == "A";
        }

        /// <summary>
        /// Statuses R, W and M count as closed; O and A do not.
        /// </summary>
        internal static bool IsClosed(string status)
        {
            return status == "R" || status == "W" || status == "M";
        }

        internal static bool isWithdrawed(string status)
        {
            return status == "W";
        }

        /// <summary>
        /// Runs the merge only when a proposed change moves from open to accepted, using its text
        /// as the new base. In any other case it reports success with a null id array.
        /// </summary>
        public Result<int[]> PerformNonConflictingMergeForAccept(
            Comment commentToAccept, string originalCommentStatus,
            Comment[] headComments, Dictionary<Comment, bool> commentsToUpdate, bool isRichText, string currentNBSPReplacementEntity)
        {
            if (IsProposeChange(commentToAccept) && IsAccepted(commentToAccept.Status) && IsOpen(originalCommentStatus))
            {
                var newAcceptedText = commentToAccept.ParagraphText;
                return PerformNonConflictingMerge(commentToAccept.ObjectId, newAcceptedText, headComments, commentsToUpdate, isRichText, currentNBSPReplacementEntity);
            }
            return new Result<int[]>(true, null);
        }

        /// <summary>
        /// The reverse of the accept case: when an accepted proposed change goes back to open, its
        /// OriginalText becomes the text the other open changes are rebased onto. Only the success
        /// flag is returned.
        /// </summary>
        public bool PerformNonConflictingMergeForReopen(
            Comment commentToReopen, string originalCommentStatus,
            Comment[] headComments, Dictionary<Comment, bool> commentsToUpdate, bool isRichText, string currentNBSPReplacementEntity)
        {
            if (IsProposeChange(commentToReopen) && IsOpen(commentToReopen.Status) && IsAccepted(originalCommentStatus))
            {
                var newAcceptedText = commentToReopen.OriginalText;
                var result = PerformNonConflictingMerge(commentToReopen.ObjectId, newAcceptedText, headComments, commentsToUpdate, isRichText, currentNBSPReplacementEntity);
                return result.Success;
            }
            return true;
        }

        /// <summary>
        /// For every other open proposed change among the head comments, tries a three-way merge of
        /// its own edit and the newly accepted text over its original text. On success the comment
        /// is rebased and queued for update; on failure its id is collected and the overall result
        /// turns false, but the loop goes on.
        /// </summary>
        public Result<int[]> PerformNonConflictingMerge(
            int commentId, 
            string newAcceptedText, 
            Comment[] headComments, Dictionary<Comment, bool> commentsToUpdate, bool isRichText, string currentNBSPReplacementEntity)
        {
            bool success = true;
            var conflictingHeadCommentIds = new List<int>();

            foreach (var headComment in headComments)
            {
                if (IsOpen(headComment.Status))
                {
                    if (headComment.ObjectId == commentId) { continue; }

                    if (IsProposeChange(headComment))
                    {
                        Result<string> mergeResult;
                        // In offline mode no merge is tried and every candidate counts as a
                        // conflict.
                        if (_bsMgr.IsInOfflineMode())
                        {
                            mergeResult = new Result<string>(false, null);
                        }
                        else
                        {
                            mergeResult = MergeChanges(headComment.OriginalText, new[] { headComment.ParagraphText, newAcceptedText }, isRichText, currentNBSPReplacementEntity);
                        }

                        if (mergeResult.Success)
                        {
                            headComment.OriginalText = newAcceptedText;
                            headComment.ParagraphText = mergeResult.Entity;
                            // Dictionary.Add throws if the same comment is already queued.
                            commentsToUpdate.Add(headComment, false);
                        }
                        else
                        {
                            conflictingHeadCommentIds.Add(headComment.ObjectId);
                            success = false;
                        }
                    }
                }
            }

            return new Result<int[]>(success, conflictingHeadCommentIds.ToArray());
        }

        /// <summary>
        /// Applies each text in turn to one merge over the base text and stops at the first
        /// non-zero status with a failed result and no text. On success the merged XML is rendered
        /// back to markup.
        /// </summary>
        public Result<string> MergeChanges(string baseText, string[] textsToMerge, bool isRichText, string currentNBSPReplacementEntity)
        {
            XmlNode baseNode = MergeModule.StringToXmlNode(baseText, isRichText);
            MergeModule merge = new MergeModule(baseNode);

            // Each text gets its own non-zero update id, so a clash with an earlier text shows.
            int updateId = 0;
            foreach (var textToMerge in textsToMerge)
            {
				int mergeStatus = MergeModule.MergeChanges(merge, textToMerge, ++updateId, isRichText);

                bool success = mergeStatus == 0;

                if (!success)
                {
                    return new Result<string>(false, null);
                }
            }

            string mergedString = _bsMgr.RenderManager.TransformMarkUpText(merge.Result, true, true);

            // Rich text is returned as rendered markup; plain text is HTML-decoded first.
            if (isRichText)
            { return new Result<string>(true, mergedString); }
            else
            { return new Result<string>(true, HttpUtility.HtmlDecode(mergedString)); }
        }

        /// <summary>
        /// Serves paragraph text from an in-memory Word contents structure. The document id,
        /// modification count and server version arguments are ignored, and lookups go by paragraph
        /// id only.
        /// </summary>
        public class WordParagraphTextProvider : IParagraphTextProvider
        {
            #region Constructor
            public WordParagraphTextProvider(WordParagraphContentsStructure paragraphContentsStructure)
            {
                ParagraphContentsStructure = paragraphContentsStructure;
            }
            #endregion

            #region Public members

            public string GetParagraphText(int documentId, string paragraphId)
            {
                return GetSingleParagraphText(paragraphId);
            }

            public string GetParagraphText(int documentId, string paragraphId, ref XmlDocument xmlDocument)
            {
                return GetSingleParagraphText(paragraphId);
            }

            public string GetParagraphText(int documentId, int modificationCount, string paragraphId, string serverVersion)
            {
                return GetSingleParagraphText(paragraphId);
            }

            public Dictionary<string, string> GetParagraphText(int documentId, string[] paragraphIds)
            {
                return GetMultipleParagraphTexts(paragraphIds);
            }
            #endregion

            #region Private members

            /// <summary>
            /// Duplicate ids are looked up once; unknown ids map to null.
            /// </summary>
            private Dictionary<string, string> GetMultipleParagraphTexts(params string[] paragraphIds)
            {
                var paraTexts = new Dictionary<string, string>();

                foreach (string paragraphId in paragraphIds)
                {
                    if (!paraTexts.ContainsKey(paragraphId))
                    {
                        string paraText = GetSingleParagraphText(paragraphId);
                        paraTexts.Add(paragraphId, paraText);
                    }
                }

                return paraTexts;
            }

            /// <summary>
            /// Returns null when the id is not indexed, else the paragraph's rendering lines joined
            /// with no separator.
            /// </summary>
            private string GetSingleParagraphText(string paragraphId)
            {
                if (ParagraphContentsStructure.IndexedParagraphContentNodesByParagraphId.ContainsKey(paragraphId))
                {
                    WordTaraParagraphContent tsParagraph = ParagraphContentsStructure.IndexedParagraphContentNodesByParagraphId[paragraphId];

                    return string.Join(string.Empty, tsParagraph.GetLinesForRendering());
                }
                else
                {
                    return null;
                }
            }
            #endregion

            public WordParagraphContentsStructure ParagraphContentsStructure { get; private set; }
        }

        /// <summary>
        /// Adds agree and disagree counts and lists to the comment from its likes when
        /// IncludeCommentLikeCount is set. Only likers found in participantsBySubjectId are
        /// counted, and the lists are filled only when IncludeCommentLikeList is set. AgreeList and
        /// DisagreeList are always assigned, as empty arrays when nothing is included.
        /// </summary>
        internal static void PopulateCommentLikeProperties(Comment comment, Dictionary<int, CommentLike[]> commentLikesByCommentId, Dictionary<int, ParticipantDTO> participantsBySubjectId, ListCommentParamsDTO param)
        {
            var agreeList = new List<SubjectDTO>();
            var disagreeList = new List<SubjectDTO>();

            if (param.IncludeCommentLikeCount && commentLikesByCommentId.ContainsKey(comment.ObjectId))
            {
                var commentLikes = commentLikesByCommentId[comment.ObjectId];

                foreach (var commentLike in commentLikes)
                {
                    if (participantsBySubjectId.ContainsKey(commentLike.SubjectId))
                    {
                        // "L" and "D" match in any case; any other value is neither counted nor
                        // listed.
                        if (commentLike.Likes.Equals("L", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Counts are added to the comment's existing totals, not reset first.
                            comment.TotalAgree++;
                            if (param.IncludeCommentLikeList)
                            {
                                agreeList.Add(participantsBySubjectId[commentLike.SubjectId].SubjectDTO);
                            }
                        }
                        else if (commentLike.Likes.Equals("D", StringComparison.InvariantCultureIgnoreCase))
                        {
                            comment.TotalDisagree++;
                            if (param.IncludeCommentLikeList)
                            {
                                disagreeList.Add(participantsBySubjectId[commentLike.SubjectId].SubjectDTO);
                            }
                        }
                    }

                    // The current user's rating is taken even if that user is not among the
                    // participants.
                    if(commentLike.SubjectId==param.LoginContextSubjectId)
                    {
                        comment.CurrentUserRating=commentLike.Likes;
                    }
                }
            }

            comment.AgreeList = agreeList.ToArray();
            comment.DisagreeList = disagreeList.ToArray();
        }

	}
}
