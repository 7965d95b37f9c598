/*
 * Declares the contract for comments, comment likes, bookmarks and comment history. Most
 * operations come as paired overloads: one takes a LoginContext and returns DTOs or DTO arrays,
 * and the other takes an open RdbTransaction and returns business objects such as Comment and
 * Bookmark. Merge operations return Result wrappers. Several methods hand back secondary results
 * through out parameters or a caller-owned Dictionary<Comment, bool> rather than through the
 * return value.
 */
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using ICSharpCode.SharpZipLib.Zip;

using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.BusinessObjects;

using Selnomex.Tara.BusinessServices.FileFormats;
using ICommentManager = Selnomex.Tara.BusinessServices.ICommentManager;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Extends IBusinessManager, so every implementation must also satisfy that contract.
    /// </summary>
    public interface ICommentManager : IBusinessManager
    {
        /// <summary>
        /// This overload returns a CommentDTO array, while the next one, given the same
        /// ListCommentParamsDTO, returns Comment objects as an IList. The two differ only by return
        /// type and first parameter.
        /// </summary>
        CommentDTO[] ListComments(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);
        IList<Comment> ListComments(RdbTransaction trans, ListCommentParamsDTO param);
        CommentLikeDTO[] ListCommentLikes(LoginContext loginContext, int commentId);
        IList<CommentLike> ListCommentLikes(RdbTransaction trans, int commentId);
        /// <summary>
        /// The three overloads share the params DTO and the CommentStatsDTO[] result. They differ
        /// only in their leading arguments: none, a LoginContext, or a Participant and Review pair.
        /// </summary>
        CommentStatsDTO[] GetCommentStats(BSInterface.DTOs.CommentStatsParamsDTO param);
        CommentStatsDTO[] GetCommentStats(LoginContext loginContext, BSInterface.DTOs.CommentStatsParamsDTO param);
        CommentStatsDTO[] GetCommentStats(Participant participant, Review review, BSInterface.DTOs.CommentStatsParamsDTO param);
        /// <summary>
        /// C# binds optional values at the call site from the declared type. Calls through this
        /// interface that omit documentId therefore pass null, whatever default the implementation
        /// declares.
        /// </summary>
        CommentLike[] ListAllCommentLikes(RdbTransaction trans, int reviewId, int? documentId = null);
        BookmarkDTO[] ListBookmarks(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto);
        IList<Bookmark> ListBookmarks(RdbTransaction trans, ListBookmarkParamsDTO param);
        BookmarkDTO[] ListBookmarkHistory(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto);
        IList<Bookmark> ListBookmarkHistory(RdbTransaction trans, ListBookmarkParamsDTO param);
        BookmarkDTO GetBookmark(LoginContext loginContext, int bookmarkId);
        Bookmark GetBookmark(RdbTransaction trans, int bookmarkId);
        int SaveBookmark(LoginContext loginContext, BookmarkDTO dto);
        void DeleteBookmark(LoginContext loginContext, int bookmarkId);
        /// <summary>
        /// There are four overloads. Only the LoginContext one opens without a transaction. The two
        /// with out toReviewLastCommentNumber must assign it before returning, and the last of them
        /// takes no documentId.
        /// </summary>
        void CopyReviewComments(LoginContext loginContext, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId, WordExtractFilter extractFilter);
        void CopyReviewComments(RdbTransaction trans, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId, WordExtractFilter extractFilter);
        void CopyReviewComments(RdbTransaction trans, ListCommentParamsDTO param,
    int toReviewId, bool toSubReview, out int toReviewLastCommentNumber, int documentId, WordExtractFilter extractFilter);
        void CopyReviewComments(RdbTransaction trans, ListCommentParamsDTO param,
           int toReviewId, bool toSubReview, out int toReviewLastCommentNumber, WordExtractFilter extractFilter);
        CommentDTO GetComment(LoginContext loginContext, int commentId);
        CommentDTO GetCommentByAttachDocumentIdAndReviewId(LoginContext loginContext, int attachDocumentId, int reviewId);
        CommentDTO GetCommentWithCommentLikes(LoginContext loginContext, int commentId);
        /// <summary>
        /// The overloads differ only by the RdbTransaction argument, and both return a single
        /// Comment.
        /// </summary>
        Comment GetHeadComment(Comment comment);
        Comment GetHeadComment(RdbTransaction trans, Comment comment);
        CommentHistoryDTO GetCommentHistory(LoginContext loginContext, int commentHistoryId);
        CommentHistory GetCommentHistory(RdbTransaction trans, int commentHistoryId);
        int[] ListCommentIds(LoginContext loginContext, int documentId, int reviewId);
        /// <summary>
        /// Returns a two-level jagged array, and the document variant below adds a third level.
        /// </summary>
        CommentDTO[][] ListCommentsByThreadForParagraph(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);
        CommentDTO[][][] ListCommentsByThreadForDocument(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);
        /// <summary>
        /// The commentId and documentId-plus-paragraphId lookups exist in both transaction form
        /// (List&lt;CommentHistory&gt;) and LoginContext form (arrays). The ListCommentHistory
        /// overload that takes a ListCommentParamsDTO exists only in transaction form.
        /// </summary>
        List<CommentHistory> ListCommentHistory(RdbTransaction trans, int commentId);
        List<CommentHistory> ListCommentHistory(RdbTransaction trans, int documentId, string paragraphId);
        CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext, int commentId);
        CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext, int documentId, string paragraphId);
        CommentHistoryDTO[] ListCommentHistoryForDocument(LoginContext loginContext, int documentId);
        List<CommentHistory> ListCommentHistory(RdbTransaction trans, ListCommentParamsDTO param);
        /// <summary>
        /// Takes neither transaction nor context and returns its two string results through out
        /// parameters, which the implementation must assign on every return path.
        /// </summary>
        void BuildListCommentStrings(ListCommentParamsDTO param, out string from, out string where);
        void BuildListBookmarkStrings(ListBookmarkParamsDTO param, out string from, out string where);
        CommentDTO[] ListPermissibleComments(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);
        CommentDTO[] ListChildComments(CommentDTO commentDTO);
        bool CommentHasReplies(Comment comment);
        bool CommentHasReplies(RdbTransaction trans, Comment comment);
        int SaveCommentLike(LoginContext loginContext, CommentLikeDTO dto);
        /// <summary>
        /// Call sites omitting the flags get closeConflictingChanges = true and useLatestText =
        /// false from these declarations. StoreComment also defaults storeAsSubjectId to null, and
        /// it needs both a transaction and a LoginContext.
        /// </summary>
        int SaveComment(LoginContext loginContext, CommentDTO dto, bool closeConflictingChanges = true, bool useLatestText = false);
        int StoreComment(RdbTransaction trans, LoginContext loginContext, CommentDTO dto, bool closeConflictingChanges = true, bool useLatestText = false, int? storeAsSubjectId = null);
        IList<Comment> ListCommentsByParticipant(RdbTransaction trans, int subjectId, int reviewId);
        void MergeMasterChangeToSubReview(LoginContext loginContext, CommentDTO commentDto, bool reverseMerge);
        void MergeMasterChangeToSubReview(RdbTransaction trans, LoginContext loginContext, CommentDTO masterCommentDto, bool reverseMerge, int specificSubReviewId); // Used when accepting a master change specifically from a subreview; the subreview id is needed to handle this case.
        CommentLike GetCommentLikeBySubject(RdbTransaction trans, int commentId, int subjectId);
        CommentLikeDTO GetCommentLikeBySubject(LoginContext loginContext, int commentId, int subjectId);
        CommentLike GetCommentLike(RdbTransaction trans, int commentLikeId);
        CommentLikeDTO GetCommentLike(LoginContext loginContext, int commentLikeId);
        /// <summary>
        /// Overload resolution picks this bool-returning SaveComment whenever a
        /// List&lt;CommentDTO&gt; is passed. The single-DTO form returns an int.
        /// </summary>
        bool SaveComment(LoginContext loginContext, List<CommentDTO> lstCommentDTO);
        /// <summary>
        /// Takes the same List&lt;CommentDTO&gt; shape as the batch SaveComment above, but returns
        /// an OfflineReviewCommentSyncError.
        /// </summary>
        OfflineReviewCommentSyncError ValidateComment(LoginContext loginContext, List<CommentDTO> lstCommentDto);
        void DeleteComment(LoginContext loginContext, int commentId);
        ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto, string originalText);
        ParagraphCommentDetailsDTO[] GetParagraphCommentDetailsForOfflineReview(ListCommentParamsDTO listCommentParamsDto, string originalText);
        /// <summary>
        /// The AsList variants return CommentManager.ParagraphCommentDetails, a type nested in the
        /// concrete CommentManager class, so this interface cannot compile without that class. Only
        /// the first overload accepts a transaction, and the last two differ by the
        /// isForFeedbackFinalConstruction flag.
        /// </summary>
        List<CommentManager.ParagraphCommentDetails> GetParagraphCommentDetailsAsList(RdbTransaction trans, ListCommentParamsDTO listCommentParamsDto, HashSet<string> allAffectedParagraphIds, string originalText, bool isForFeedbackFinalConstruction);
        List<CommentManager.ParagraphCommentDetails> GetParagraphCommentDetailsAsList(ListCommentParamsDTO listCommentParamsDto, HashSet<string> allAffectedParagraphIds, string originalText);
        List<CommentManager.ParagraphCommentDetails> GetParagraphCommentDetailsAsList(ListCommentParamsDTO listCommentParamsDto, HashSet<string> allAffectedParagraphIds, string originalText, bool isForFeedbackFinalConstruction);
        /// <summary>
        /// PartialSelection positions can get out of sync when there are multiple changes to track.
        /// We need to replay the change history from ReviewHead in order to determine correct locations for partial selections for each comment.
        /// </summary>
        void UpdateLocationForPartialSelectionByReplayingHistory(List<CommentManager.ParagraphCommentDetails> paragraphDetailsList); 
        /// <summary>
        /// Shares its parameter list and AcceptCloseAllDTO result with AcceptCloseAll below.
        /// </summary>
        AcceptCloseAllDTO GetCountForAcceptCloseAll(LoginContext loginContext, DocumentHtmlRenderingParamsDTO documentRenderingParam, CommentDTO referenceCommentDto);
        AcceptCloseAllDTO AcceptCloseAll(LoginContext loginContext, DocumentHtmlRenderingParamsDTO documentRenderingParam, CommentDTO referenceCommentDto);
        CommentDTO GetMostTopCommentDTOFromReplies(LoginContext loginContext, int commentId);
        /// <summary>
        /// Returns a non-generic Hashtable, so callers must cast its keys and values.
        /// </summary>
        Hashtable MapToList(int documentId, int modificationCount);
        void CheckForMentionsOnReviewStarting(RdbTransaction trans, LoginContext loginContext, Review review);
        string MergeSubReviewToMaster(LoginContext loginContext, int subReviewId);
        /// <summary>
        /// Mirrors the three-level nesting of ListCommentsByThreadForDocument, but with Comment
        /// objects and an extra set of paragraph id strings.
        /// </summary>
        List<List<List<Comment>>> ListCommentsByThreadAsList(RdbTransaction trans, ListCommentParamsDTO param, HashSet<string> allAffectedParagraphIds);
        /// <summary>
        /// Supports a multi-thread merge instead of merging two texts against the base for each comment.
        /// </summary>
        Result<string> MergeChanges(string baseText, string[] textsToMerge, bool isRichText, string currentNBSPReplacementEntity);
        /// <summary>
        /// The three merge methods share headComments, commentsToUpdate, isRichText and the NBSP
        /// entity string. Because the dictionary is a reference type, entries the implementation
        /// adds are visible to the caller after the call. The reopen variant returns bool instead
        /// of Result&lt;int[]&gt;.
        /// </summary>
        Result<int[]> PerformNonConflictingMerge(int commentId, string newAcceptedText, BusinessObjects.Comment[] headComments, Dictionary<Comment, bool> commentsToUpdate, bool isRichText, string currentNBSPReplacementEntity);
        Result<int[]> PerformNonConflictingMergeForAccept(Comment commentToAccept, string originalCommentStatus, BusinessObjects.Comment[] headComments, Dictionary<Comment, bool> commentsToUpdate, bool isRichText, string currentNBSPReplacementEntity);
        bool PerformNonConflictingMergeForReopen(Comment commentToReopen, string originalCommentStatus, BusinessObjects.Comment[] headComments, Dictionary<Comment, bool> commentsToUpdate, bool isRichText, string currentNBSPReplacementEntity);
        /// <summary>
        /// Functions to merge changes from subreview back to master.
        /// So all the following changes on the subreview will be re-mapped to the new master comment instead of the 
        /// cloned master copy.
        /// </summary>
        string PublishSubReview(LoginContext loginContext, int subReviewId);
        #region All Backend Use Only Functions

        /// <summary>
        /// Get all subjects from the supplied comments.
        /// </summary>
        /// <returns>[subjectid, username]</returns>
        Hashtable GetAllSubjects(List<CommentManager.ParagraphCommentDetails> allComments);

        /// <summary>
        /// Reco version of GetAllSubjects
        /// </summary>
        Hashtable GetAllReconcileSubjects(List<CommentManager.ParagraphCommentDetails> allComments);
        #endregion
    }
}
