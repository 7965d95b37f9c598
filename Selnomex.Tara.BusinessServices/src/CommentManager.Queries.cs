/*
 * Builds and runs the queries that read comments, comment likes and bookmarks for a review or
 * document. BuildListCommentStrings and BuildListBookmarkStrings turn a parameter DTO into an
 * optional FROM fragment and a WHERE string. ListComments, ListBookmarks and ListBookmarkHistory
 * hand these to the data store under the fixed aliases cRet and bRet, and when subjects are
 * requested they reuse the same strings in a second query. Each record becomes a business object
 * through init against the shared business object manager. ListComments and ListBookmarks then
 * move items whose ParagraphId is "-1" ahead of the rest, and when like counts are asked for,
 * ListComments loads every like for the review or document in one query and groups them by
 * comment.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
#endregion

namespace Selnomex.Tara.BusinessServices
{
    public partial class CommentManager : ICommentManager
    {
        /// <summary>
        /// To get comment likes for comment
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="commentId">comment id</param>
        /// <returns>array comment like</returns>
        public CommentLikeDTO[] ListCommentLikes(LoginContext loginContext, int commentId)
        {
            // Reads outside any transaction by passing a null RdbTransaction; the cast picks the
            // transaction overload below rather than this one.
            IList<CommentLike> commentLikeList = ListCommentLikes((RdbTransaction)null, commentId);

            // Converts each CommentLike business object to its DTO and returns them as an array;
            // an empty record list gives an empty array.
            return BusinessObjectManager.BusinessObjectsToDtos<CommentLikeDTO>(commentLikeList).ToArray();
        }

        /// <summary>
        /// To use by DWF
        /// </summary>        
        public IList<CommentLike> ListCommentLikes(RdbTransaction trans, int commentId)
        {
            StringBuilder whereClause = new StringBuilder();
            // The filter is a plain equality on the like's comment id, for example commentId 5
            // yields the attribute name followed by "=5".
            whereClause.Append(CommentLike.CommentIdAttribute).Append("=").Append(commentId);

            // Reads only rows of the CommentLike object type that match the filter, inside the
            // given transaction, or outside one when trans is null.
            IList<DataRecord> records = _dataStore.GetRecordList(trans, "CommentLike", whereClause.ToString());

            return _businessObjectMgr.RecordListToObjectList<CommentLike>(records);
        }

        /// <summary>
        /// Loads every like whose comment belongs to the given review and, optionally, document, so
        /// callers can fetch all likes once instead of querying per comment.
        /// </summary>
        public CommentLike[] ListAllCommentLikes(RdbTransaction trans, int reviewId, int? documentId = null)
        {
            StringBuilder whereClause = new StringBuilder();

            // Joins each like (alias tcl) to its comment (alias tc) on the like's comment id
            // matching the comment's object id; the review and document filters below apply to the
            // comment side.
            whereClause.Append(" tcl." + CommentLike.CommentIdAttribute + " = tc." + Comment.ObjectIdAttribute + " ");
            // A reviewId of zero or below adds no review filter, so likes from every review can
            // match.
            if (reviewId > 0)
            {
                whereClause.Append(" AND tc." + Comment.ReviewIdAttribute).Append("=").Append(reviewId);
            }

            // A null documentId compares as false against 0, so both null and non-positive values
            // skip the document filter.
            if (documentId > 0)
            {
                whereClause.Append(" AND tc." + Comment.DocumentIdAttribute).Append("=").Append(documentId);
            }

            // The query is deferred; records are only read and wrapped when ToArray runs below.
            IEnumerable<CommentLike> ret = _dataStore.GetRecordList(trans, "CommentLike", "tcl", "T_Comment tc", whereClause.ToString(), null)
                     .Cast<DataRecord>()
                     .Select(rec => {
                         var commentLike = new CommentLike();
                         // Each record is wrapped directly with init instead of going through
                         // RecordListToObjectList.
                         commentLike.init(_businessObjectMgr, rec);
                         return commentLike;
                     });
            return ret.ToArray();
        }


        /// <summary>
        /// Get the most top level comment in a list of replies
        /// </summary>
        /// <returns>Most top comment</returns>
        public CommentDTO GetMostTopCommentDTOFromReplies(LoginContext loginContext, int commentId)
        {
            // The first lookup goes through _bsMgr, while the parent lookups in the loop use this
            // manager's own GetComment.
            CommentDTO repliedComment = _bsMgr.GetComment(loginContext, commentId);
            if (repliedComment == null)
            {
                return null;
            }
            // Walks up the chain of ParentCommentId values until a comment with no positive parent
            // is reached; for 30 replying to 20 replying to 10 (parent 0), starting at 30 returns
            // comment 10.
            while (repliedComment.ParentCommentId > 0)
            {
                repliedComment = GetComment(loginContext, repliedComment.ParentCommentId);
                // If any ancestor cannot be loaded, the whole walk returns null rather than the
                // highest comment found so far.
                if (repliedComment == null)
                {
                    return null;
                }
            }
            return repliedComment;
        }

        /// <summary>
        /// Adds the per-alias conditions for one comment table alias; with joinToHead it also adds
        /// that alias to the FROM list and ties it to cRet's thread.
        /// </summary>
        private void JoinOnComment(StringBuilder whereClause, StringBuilder fromClause, ListCommentParamsDTO param,
                string tableAlias, bool joinToHead)
        {
            // The paragraph filter is added for every alias this is called with, so with head or
            // reply joins the same paragraph must match on cRet and on the joined row.
            if (param.ParagraphId != null)
            {
                whereClause.Append(" AND ").Append(tableAlias).Append(".ParagraphId = ").Append(_rdbMgr.AddQuotes(param.ParagraphId));
            }

            if (joinToHead)
            {
                // Matching both DocumentId and ThreadCommentId pins the joined row to the same
                // thread of the same document as the returned comment cRet.
                whereClause.Append(" AND ").Append(tableAlias).Append(".DocumentId = cRet.DocumentId");
                whereClause.Append(" AND ").Append(tableAlias).Append(".ThreadCommentId = cRet.ThreadCommentId");
                // Each FROM entry starts with ", " so the caller can strip the first two
                // characters and get a clean list.
                fromClause.Append(", T_Comment ").Append(tableAlias);
            }
        }

        /// <summary>
        /// Turns the list parameters into a FROM fragment and a WHERE string for a query over
        /// T_Comment under alias cRet; every condition is appended with a leading " AND " that is
        /// cut off at the end.
        /// </summary>
        public void BuildListCommentStrings(ListCommentParamsDTO param, out string from, out string where)
        {
            bool joinReplies = false;
            bool joinHead = false;
            string headTableName;
            // With HeadCommentsOnly the returned comment is itself the head, so head filters
            // target cRet and no extra join is needed; otherwise head filters target a separate
            // alias cHead that is joined later.
            if (param.HeadCommentsOnly)
            {
                joinHead = true;
                headTableName = "cRet";
            }
            else
            {
                headTableName = "cHead";
            }

            StringBuilder whereClause = new StringBuilder();

            if (param.ListEditDTO != null)
            {
                // Paragraph ids are compared as quoted strings, so the range is lexical rather
                // than numeric.
                whereClause.Append(" AND cRet.ParagraphId >= ").Append(_rdbMgr.AddQuotes(param.ListEditDTO.StartParagraphId));

                // When start and end are equal, the upper bound becomes a prefix match, so a start
                // and end of "4" also takes in "4.1" or "40" under the lower bound.
                if (param.ListEditDTO.StartParagraphId == param.ListEditDTO.EndParagraphId)
                {
                    whereClause.Append(" AND cRet.ParagraphId like ").Append(_rdbMgr.AddQuotes(param.ListEditDTO.EndParagraphId+"%"));
                }
                else
                {
                    // Both checks are needed because an empty and a null OriginalEndParagraphId
                    // both mean no extra end paragraph is included.
                    if (param.ListEditDTO.OriginalEndParagraphId != string.Empty && param.ListEditDTO.OriginalEndParagraphId != null)
                      
                    {
                        // Keeps rows up to the end paragraph and also the original end paragraph
                        // even when it lies past that bound; the parentheses keep the OR from
                        // escaping the surrounding AND chain.
                        whereClause.Append(" AND (cRet.ParagraphId <= ").Append(_rdbMgr.AddQuotes(param.ListEditDTO.EndParagraphId))
                           .Append(" OR cRet.ParagraphId = ").Append(_rdbMgr.AddQuotes(param.ListEditDTO.OriginalEndParagraphId)).Append(")");
                    }  
                    else { 
                        whereClause.Append(" AND cRet.ParagraphId <= ").Append(_rdbMgr.AddQuotes(param.ListEditDTO.EndParagraphId));
                    }
                }
            }

            if (param.Status != null)
            {
                joinHead = true;
                whereClause.Append(" AND ").Append(headTableName).Append(".Status IN ")
                        .Append(_rdbMgr.MakeInClause(param.Status));
            }
            if (param.CommentCategories != null)
            {
                for (int i = 0; i < param.CommentCategories.Length; i++)
                {
                    // Entries longer than two characters that start with "<" and end with ">" are
                    // blanked in the caller's own array, so the caller sees the change after this
                    // call.
                    if (param.CommentCategories[i].Length > 2 && param.CommentCategories[i].Substring(0, 1)
                            == "<" && param.CommentCategories[i].Substring(param.CommentCategories[i].Length - 1, 1) == ">")
                    {
                        param.CommentCategories[i] = string.Empty;
                    }
                }
                string andClause = " AND ";
                // An empty entry means uncategorised comments are wanted, so the IN list gets an
                // opening parenthesis here and an OR on a null CategoryText after it; for a list
                // of "<x>" and "A" the result is "(head.CategoryText IN (...) OR head.CategoryText
                // IS NULL )".
                if (param.CommentCategories.Contains(string.Empty))
                {
                    andClause = " AND (";
                }

                whereClause.Append(andClause).Append(headTableName).Append(".CategoryText IN ")
                        .Append(_rdbMgr.MakeInClause(param.CommentCategories));
                if (param.CommentCategories.Contains(string.Empty))
                {
                    whereClause.Append(" OR ").Append(headTableName).Append(".CategoryText IS NULL ) ");
                }
            }
            if (param.ReplySubjectIds != null)
            {
                whereClause.Append(" AND ");
                // The offline filter is placed before the SubjectId condition and ends with its
                // own " AND ", so the two conditions join into one valid chain.
                if (param.OfflineCommentsOnly)
                {
                    // The configuration value must parse as an int; a missing or non-numeric value
                    // makes int.Parse throw and the whole query build fail.
                    int offlineCommentIndex = int.Parse(_bsMgr.GetConfig("Tara.Offline.Client.NextId"));
                    whereClause.Append(" cSubj." + Subject.ObjectIdAttribute + " > " + offlineCommentIndex + " AND ");
                }

                //return all comments in the left authorized subject
                joinReplies = true;
                whereClause.Append("cSubj");
                whereClause.Append(".SubjectId IN ")
                        .Append(_rdbMgr.MakeInClause(param.ReplySubjectIds));
                
            }
            if (param.SubjectIds != null)
            {
                whereClause.Append(" AND ");
                joinHead = true;
                whereClause.Append(headTableName);
                whereClause.Append(".SubjectId IN ")
                        .Append(_rdbMgr.MakeInClause(param.SubjectIds));                
            }
            // DateTime.MinValue means no date filter; any later date opens a parenthesised group
            // so the OR branches below stay inside one condition.
            if (param.UpdateDate > DateTime.MinValue)
            {
                joinHead = true;
                whereClause.Append(" AND (").Append(headTableName).Append(".UpdateDate > ").Append(_rdbMgr.AddQuotes(param.UpdateDate, true));
                if (param.UpdatePartialSelection)
                {
                    if (param.ForceUpdateParagraphIds != null && param.ForceUpdateParagraphIds.Any())
                    {
                        // Splits the forced paragraph ids into groups of at most 999 by index,
                        // each becoming its own OR ... IN (...) branch; 2500 ids give groups of
                        // 999, 999 and 502.
                        foreach (var paragraphGroup in param.ForceUpdateParagraphIds.Select((p, i) => new { ParagraphIndex = i, ParagraphId = p }).GroupBy(p => p.ParagraphIndex / 999))
                        {
                            var paragraphIds = string.Join(",", paragraphGroup.Select(p => _rdbMgr.AddQuotes(p.ParagraphId)));
                            whereClause.Append(" OR ").Append(headTableName).Append(".").Append(Comment.ParagraphIdAttribute);
                            whereClause.Append(" IN (").Append(paragraphIds).Append(") ");
                        }
                    }
                    // Also keeps head rows whose paragraph has any comment updated after the date,
                    // or any like on such a comment updated after it; the LEFT OUTER JOIN keeps
                    // comments that have no likes.
                    whereClause.Append(" OR (EXISTS (SELECT 1 FROM T_Comment tc LEFT OUTER JOIN T_CommentLike tcl ON tc.ObjectId = tcl.CommentId WHERE tc.ParagraphId =").Append(headTableName).Append(".").Append(Comment.ParagraphIdAttribute)
                        .Append(" AND (tc.UpdateDate > ").Append(_rdbMgr.AddQuotes(param.UpdateDate, true)).Append(" OR tcl.UpdateDate > ").Append(_rdbMgr.AddQuotes(param.UpdateDate, true)).Append(")))");
                }
                // Closes the group opened with the UpdateDate comparison, after any OR branches
                // were added.
                whereClause.Append(")");
            }
            if (param.CommentTypes != null)
            {
                joinHead = true;
                whereClause.Append(" AND ").Append(headTableName).Append(".CommentType IN ")
                        .Append(_rdbMgr.MakeInClause(param.CommentTypes));

                bool containGeneralComment = false;
                // Looks for the exact, case-sensitive type "C"; the general-comment restriction
                // below applies only when that type is requested.
                foreach (string type in param.CommentTypes)
                {
                    if (type.Equals("C"))
                    {
                        containGeneralComment = true;
                        break;
                    }
                }
                if (containGeneralComment)
                {
                    // Rows of other types pass unchanged, while "C" rows must have ParagraphId
                    // "-1" for GeneralCommentsOnly or anything else for ExcludeGeneralComments;
                    // when both flags are set, GeneralCommentsOnly wins.
                    if (param.GeneralCommentsOnly || param.ExcludeGeneralComments)
                    {
                        whereClause.Append(" AND ( ").Append(headTableName).Append(".CommentType <> ").Append(_rdbMgr.AddQuotes("C"))
                                .Append(" OR ").Append(headTableName).Append(".ParagraphId").Append(param.GeneralCommentsOnly ? " = " : " <> ")
                                .Append(_rdbMgr.AddQuotes("-1")).Append(" )");
                    }
                }
            }

            StringBuilder fromClause = new StringBuilder();

            // Document and review filters always apply to the returned comment cRet, never to the
            // head, and a value of 0 means no filter.
            if (param.DocumentId != 0)
            {
                whereClause.Append(" AND cRet.DocumentId = ")
                        .Append(param.DocumentId);
            }
            if (param.ReviewId != 0)
            {
                whereClause.Append(" AND cRet.ReviewId = ")
                        .Append(param.ReviewId);
            }
            if (param.PublishToMaster != null)
            {
                whereClause.Append(" AND ").Append(headTableName).Append(".PublishToMaster IN ")
                        .Append(_rdbMgr.MakeInClause(param.PublishToMaster));
            }

            // Applies the paragraph filter to cRet without adding it to FROM, since cRet is the
            // query's main table.
            JoinOnComment(whereClause, fromClause, param, "cRet", false);

            if (joinReplies) JoinOnComment(whereClause, fromClause, param, "cSubj", true);

            if (joinHead)
            {
                // Whichever alias holds the head must be a top-level comment; with
                // HeadCommentsOnly this limits the result to comments that have no parent.
                whereClause.Append(" AND ").Append(headTableName).Append(".ParentCommentId = 0");
                if (!param.HeadCommentsOnly)
                {
                    // Join to the head comment
                    JoinOnComment(whereClause, fromClause, param, "cHead", true);
                }
            }
            
            // Strips the leading ", " from the FROM list and the leading " AND " from the WHERE
            // string; a query with no joins gets a null FROM.
            from = fromClause.Length > 0 ? fromClause.ToString(2, fromClause.Length - 2) : null;
            where = whereClause.ToString(5, whereClause.Length - 5);
        }

        /// <summary>
        /// Builds the WHERE string for bookmarks under alias bRet; bookmarks never need extra
        /// tables, so FROM is always null.
        /// </summary>
        public void BuildListBookmarkStrings(ListBookmarkParamsDTO param, out string from, out string where)
        {
            StringBuilder whereClause = new StringBuilder();

            if (param.IndependentReviewOrSubteams)
            {
                // An owner sees public bookmarks plus those of the given subjects, while other
                // users in this mode see only their subjects' bookmarks, or all of them when
                // SubjectIds is null.
                if (param.IndependentReviewOrSubteamsOwner)
                {
                    whereClause.Append(" AND (bRet.PublicView = ").Append(1)
                            .Append(" OR bRet.SubjectId IN ").
                            Append(_rdbMgr.MakeInClause(param.SubjectIds))
                                    .Append(")");
                }
                else if (param.SubjectIds != null)
                {
                    whereClause.Append(" AND bRet.SubjectId IN ")
                            .Append(_rdbMgr.MakeInClause(param.SubjectIds));
                }
            }
            else
            {
                // Outside the independent mode the given subjects add to the public bookmarks;
                // with no subjects, only public ones are listed unless AllBookmark lifts the
                // visibility filter entirely.
                if (param.SubjectIds != null)
                {
                    whereClause.Append(" AND (bRet.PublicView = ").Append(1)
                            .Append(" OR bRet.SubjectId IN ").
                            Append(_rdbMgr.MakeInClause(param.SubjectIds))
                                    .Append(")");
                }
                else
                {
                    if (!param.AllBookmark)
                    {
                        whereClause.Append(" AND bRet.PublicView = ").Append(1);
                    }
                }
            }

            if (param.GeneralBookmarksOnly)
            {
                // Paragraph "-1" is the same marker ListBookmarks uses to move bookmarks to the
                // front.
                whereClause.Append(" AND bRet.ParagraphId = ").Append(_rdbMgr.AddQuotes("-1"));
            }

            if (param.DocumentId != 0)
            {
                whereClause.Append(" AND bRet.DocumentId = ")
                        .Append(param.DocumentId);
            }
            if (param.ReviewId != 0)
            {
                whereClause.Append(" AND bRet.ReviewId = ")
                        .Append(param.ReviewId);
            }
            if (param.ParagraphId != null)
            {
                whereClause.Append(" AND bRet.ParagraphId = ").Append(_rdbMgr.AddQuotes(param.ParagraphId));
            }

            from = null;
            where = whereClause.ToString(5, whereClause.Length - 5);
        }

        /// <summary>
        /// Lists bookmarks matching the parameters, optionally with their subjects attached, with
        /// paragraph "-1" bookmarks first.
        /// </summary>
        public IList<Bookmark> ListBookmarks(RdbTransaction trans, ListBookmarkParamsDTO param)
        {
            string from;
            string where;
            this.BuildListBookmarkStrings(param, out from, out where);

            OrderByElement[] order = null;
            // Ordering is only set when a document is given; without one the order is left to the
            // data store.
            if (param.DocumentId > 0)
            {
                Document document = _bsMgr.ReviewManager.GetDocument(trans, param.DocumentId);
                if (document == null)
                {
                    // An unknown document id returns null rather than an empty list, so callers
                    // must check for null.
                    return null;
                }
                string paragraphIdOrder = "bRet." + Bookmark.ParagraphIdAttribute;
                // For formats with numeric paragraph ids the column is converted to an integer for
                // sorting, so "10" sorts after "9" instead of before "2".
                if (_bsMgr.FileFormatManager.GetFormat(document.FormatName).NumericParagraphIds)
                {
                    paragraphIdOrder = _rdbMgr.ConvertStringToInt(paragraphIdOrder);
                }
                order = new OrderByElement[2];
                order[0] = new OrderByElement(paragraphIdOrder, OrderByElement.Direction.ASCENDING);
                // Bookmarks on the same paragraph are ordered by their update date.
                order[1] = new OrderByElement("bRet." + Bookmark.UpdateDateAttribute, OrderByElement.Direction.ASCENDING);
            }
            
            IList<DataRecord> list = _dataStore.GetRecordList(trans, "Bookmark", "bRet", from, where, order);
            IDictionary subjectList = null;

            if (param.IncludeSubjectDto)
            {
                string extendedFrom = "T_Bookmark bRet";
                if (!string.IsNullOrEmpty(from))
                {
                    extendedFrom = extendedFrom + ", " + from;
                }
                // Reuses the bookmark WHERE string in a join to T_Subject, so only the subjects of
                // the listed bookmarks are fetched, in one query.
                subjectList = _dataStore.GetRecordDict(trans, "Subject", "s", extendedFrom, where + " AND s." + Subject.ObjectIdAttribute + " = bRet." + Bookmark.SubjectIdAttribute, null);
            }
            List<Bookmark> masterBookmarkList = new List<Bookmark>();
            // index marks the last slot filled by a "-1" bookmark; each new one goes right after
            // it, so such bookmarks come first in their query order.
            int index = -1;
            foreach (DataRecord record in list)
            {
                Bookmark bookmark = new Bookmark();
                bookmark.init(_businessObjectMgr, record);
                if (subjectList != null)
                {
                    Subject subject = new Subject();
                    // Looks up the subject record by the bookmark's SubjectId in the dictionary
                    // returned above.
                    subject.init(_businessObjectMgr, (DataRecord)subjectList[bookmark.SubjectId]);
                    bookmark.Subject = subject;
                }
                if (bookmark.ParagraphId == "-1")
                {
                    ++index;
                    // For records P5, G1, P7, G2 where G marks paragraph "-1", the list ends as
                    // G1, G2, P5, P7.
                    masterBookmarkList.Insert(index, bookmark);
                }
                else
                {
                    masterBookmarkList.Add(bookmark);
                }
            }

            return masterBookmarkList;
        }

        /// <summary>
        /// This is used to get the bookmarks for Bookmark history
        /// </summary>        
        public IList<Bookmark> ListBookmarkHistory(RdbTransaction trans, ListBookmarkParamsDTO param)
        {
            string from;
            string where;
            this.BuildListBookmarkStrings(param, out from, out where);

            OrderByElement[] order = new OrderByElement[1];
            // History is sorted by ObjectId descending, so the most recently created bookmark
            // comes first.
            order[0] = new OrderByElement("bRet." + Bookmark.ObjectIdAttribute, OrderByElement.Direction.DESCENDING);

            IList<DataRecord> list = _dataStore.GetRecordList(trans, "Bookmark", "bRet", from, where, order);

            IDictionary subjectList = null;

            if (param.IncludeSubjectDto)
            {
                string extendedFrom = "T_Bookmark bRet";
                if (!string.IsNullOrEmpty(from))
                {
                    extendedFrom = extendedFrom + ", " + from;
                }
                subjectList = _dataStore.GetRecordDict(trans, "Subject", "s", extendedFrom, where + " AND s." + Subject.ObjectIdAttribute + " = bRet." + Bookmark.SubjectIdAttribute, null);
            }

            List<Bookmark> masterBookmarkList = new List<Bookmark>();

            foreach (DataRecord record in list)
            {
                Bookmark bookmark = new Bookmark();
                bookmark.init(_businessObjectMgr, record);
                if (subjectList != null)
                {
                    Subject subject = new Subject();
                    subject.init(_businessObjectMgr, (DataRecord)subjectList[bookmark.SubjectId]);
                    bookmark.Subject = subject;
                }
                string bookmarkIcon;
                // Paragraph "-1" bookmarks get the "BG" icon whatever their visibility.
                if (bookmark.ParagraphId.Equals("-1"))
                {
                    bookmarkIcon = "BG";
                }
                else if (bookmark.PublicView == 1)
                {
                    // public
                    if (param.SubjectIds != null && param.SubjectIds.Any() && bookmark.SubjectId == param.SubjectIds[0])
                        bookmarkIcon = "BPublic";
                    else
                        bookmarkIcon = "BG";
                }
                else
                {
                    // private
                    bookmarkIcon = "BPrivate";
                }
                bookmark.BookmarkIcon = bookmarkIcon;
                masterBookmarkList.Add(bookmark);
            }

            return masterBookmarkList;
        }

        /// <summary>
        /// Lists comments matching the parameters, optionally with author and reconcile subjects
        /// and like data attached, with paragraph "-1" comments first unless that is disabled.
        /// </summary>
        public virtual IList<Comment> ListComments(RdbTransaction trans, ListCommentParamsDTO param)
        {
            string from;
            string where;
            this.BuildListCommentStrings(param, out from, out where);

            OrderByElement[] order = null;
            if (param.DocumentId > 0)
            {
                Document document = _bsMgr.ReviewManager.GetDocument(trans, param.DocumentId);
                if (document == null)
                {
                    // An unknown document id returns null, not an empty list.
                    return null;
                }
                string paragraphIdOrder = "cRet." + Comment.ParagraphIdAttribute;
                if (_bsMgr.FileFormatManager.GetFormat(document.FormatName).NumericParagraphIds)
                {
                    paragraphIdOrder = _rdbMgr.ConvertStringToInt(paragraphIdOrder);
                }
                order = new OrderByElement[3];
                order[0] = new OrderByElement(paragraphIdOrder, OrderByElement.Direction.ASCENDING);
                order[1] = new OrderByElement("cRet." + Comment.CreateDateAttribute, OrderByElement.Direction.ASCENDING);
                // Sorting by paragraph, then creation date, then ObjectId gives a stable order
                // even when two comments share a creation time.
                order[2] = new OrderByElement("cRet." + Comment.ObjectIdAttribute, OrderByElement.Direction.ASCENDING);
            }

            IList<DataRecord> list = _dataStore.GetRecordList(trans, "Comment", "cRet", from, where, order);
            IDictionary subjectList = null;
            IDictionary reconcileSubjectList = null;

            if (param.IncludeSubjectDto)
            {
                string extendedFrom = "T_Comment cRet";
                if (!string.IsNullOrEmpty(from))
                {
                    extendedFrom = extendedFrom + ", " + from;
                }
                // Both subject queries reuse the comment WHERE string, so they fetch only the
                // authors and reconcile subjects of the comments being listed.
                subjectList = _dataStore.GetRecordDict(trans, "Subject", "s", extendedFrom, where + " AND s." + Subject.ObjectIdAttribute + " = cRet." + Comment.SubjectIdAttribute, null);
                reconcileSubjectList = _dataStore.GetRecordDict(trans, "Subject", "s", extendedFrom, where + " AND s." + Subject.ObjectIdAttribute + " = cRet." + Comment.ReconcileSubjectIdAttribute, null);
            }

            // Starts empty so the grouping below still yields an empty dictionary when like counts
            // are not requested.
            CommentLike[] commentLikesByDocumentId = new CommentLike[0]; // empty array
            var participantsBySubjectId = new Dictionary<int, ParticipantDTO>();

            if (param.IncludeCommentLikeCount)
            {
                commentLikesByDocumentId = ListAllCommentLikes(trans, param.ReviewId, param.DocumentId);
                // Participants are keyed by subject ObjectId; when a subject appears more than
                // once, the first entry is kept.
                participantsBySubjectId = _bsMgr.ReviewManager.ListParticipants(param.LoginContextSubjectId, param.ReviewId, true)
                    .GroupBy(p => p.SubjectDTO.ObjectId)
                    .ToDictionary(g => g.Key, g => g.First());

                // Adds the likers missing from the participant list to the same dictionary, which
                // PopulateCommentLikeProperties then receives.
                PopulateMissingSubjects(_bsMgr.ReviewManager, _bsMgr.UserManager, commentLikesByDocumentId, participantsBySubjectId, param);
            }

            // Groups the likes once by CommentId so each comment's likes can be found by key
            // instead of scanning the whole array.
            var commentLikesByCommentId = commentLikesByDocumentId.GroupBy(cl => cl.CommentId)
                .ToDictionary(g => g.Key, g => g.ToArray());

            var masterCommentList = new List<Comment>();
            int index = -1;

            foreach (DataRecord record in list)
            {
                var comment = new Comment();

                comment.init(_businessObjectMgr, record);

                if (subjectList != null)
                {
                    Subject subject = new Subject();
                    subject.init(_businessObjectMgr, (DataRecord)subjectList[comment.SubjectId]);
                    comment.Subject = subject;
                }
                // Only sets a reconcile subject when one was found for the comment's
                // ReconcileSubjectId; otherwise ReconcileSubject is left as init set it.
                if (reconcileSubjectList != null && reconcileSubjectList.Count > 0 && reconcileSubjectList[comment.ReconcileSubjectId] != null)
                {
                    Subject reconcileSubject = new Subject();
                    reconcileSubject.init(_businessObjectMgr, (DataRecord)reconcileSubjectList[comment.ReconcileSubjectId]);
                    comment.ReconcileSubject = reconcileSubject;
                }

                PopulateCommentLikeProperties(comment, commentLikesByCommentId, participantsBySubjectId, param);

                // With DisableSortingForGeneralComments set, comments keep the order of the query.
                if (comment.ParagraphId == "-1" && !param.DisableSortingForGeneralComments)
                {
                    // Same front-insertion scheme as ListBookmarks: paragraph "-1" comments come
                    // first in their query order, followed by the rest.
                    ++index;
                    // Add first
                    masterCommentList.Insert(index, comment);
                }
                else
                {
                    masterCommentList.Add(comment);
                }
            }

            return masterCommentList;
        }

        /// <summary>
        /// Fills the participant dictionary in place with subjects who liked a comment but are not
        /// listed as participants.
        /// </summary>
        internal static void PopulateMissingSubjects(IReviewManager reviewManager, IUserManager userManager, CommentLike[] commentLikesByDocumentId
            , Dictionary<int, ParticipantDTO> participantsBySubjectId, ListCommentParamsDTO param)
        {
            var permissibleParticipants = reviewManager.ListPermissibleParticipants(param.LoginContextSubjectId
                , param.ReviewId, true);

            // Missing subjects are only added when ListPermissibleParticipants returns null; when
            // it returns a list, the dictionary is left unchanged.
            var noPermissibleParticipants = permissibleParticipants == null;
            if (noPermissibleParticipants)
            {
                // Distinct keeps a subject with several likes from being loaded more than once.
                var missingSubjectIds = commentLikesByDocumentId
                    .Where(cl => !participantsBySubjectId.ContainsKey(cl.SubjectId))
                    .Select(cl => cl.SubjectId)
                    .Distinct()
                    .ToArray();

                foreach (int missingSubjectId in missingSubjectIds)
                {
                    // Loads each missing subject outside any transaction and converts it to a
                    // SubjectDTO.
                    var subject = (SubjectDTO)userManager.GetSubject((RdbTransaction)null, missingSubjectId, false).GetDto();
                    // The key check keeps Dictionary.Add from throwing should the loaded subject's
                    // ObjectId already be present.
                    if (!participantsBySubjectId.ContainsKey(subject.ObjectId))
                    {
                        // The created participant carries only the subject and its id; its other
                        // fields keep their defaults.
                        var participant = new ParticipantDTO { SubjectDTO = subject, SubjectId = subject.ObjectId };
                        participantsBySubjectId.Add(subject.ObjectId, participant);
                    }
                }
            }
        }
    }
}
