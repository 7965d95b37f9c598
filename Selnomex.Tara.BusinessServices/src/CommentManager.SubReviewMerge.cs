/*
 * Pushes a changed paragraph comment from a master review down into its sub-reviews, and through
 * recursion into their sub-reviews. The public MergeMasterChangeToSubReview wraps the work in one
 * transaction. The inner overload visits each child sub-review that holds the document and checks
 * its auto-update setting. It then walks the accepted and open head paragraph comments on that
 * paragraph, calling ProcessCommentForSubReview to write new comments and withdrawing or rewriting
 * the old ones. One SubReviewMergeParameters object per sub-review carries the conflict flags from
 * ProcessCommentForSubReview back to that loop. CopyReviewLike separately re-points comment likes
 * to mapped comment ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Jalroro.Zalverio.Common.Pdf;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
namespace Selnomex.Tara.BusinessServices
{
    public partial class CommentManager : ICommentManager
    {
        /// <summary>
        /// For each like in the review whose comment id is a key in commentIdMap, the like gets a
        /// fresh object id and the mapped comment id before it is written in trans; likes on
        /// unmapped comments are skipped. Example: with map {10→55}, a like on comment 10 is
        /// written under a new id pointing at 55, and a like on comment 11 is untouched.
        /// </summary>
        private void CopyReviewLike(RdbTransaction trans, IReadOnlyDictionary<int, int> commentIdMap, int reviewId)
        {
            BusinessObjects.CommentLike[] cls = ListAllCommentLikes(trans, reviewId, null);
            foreach (BusinessObjects.CommentLike cl in cls)
            {
                // The ContainsKey guard keeps the indexer below from throwing KeyNotFoundException
                // for likes on comments that are not in the map.
                if (commentIdMap.ContainsKey(cl.CommentId))
                {
                    int newHigherLevelCommentId = commentIdMap[cl.CommentId];
                    // The new object id is allocated before UpdateInDb, so the write targets that
                    // new id rather than the id the like was read with.
                    cl.AllocateNewObjectId();
                    cl.CommentId = newHigherLevelCommentId;
                    cl.UpdateInDb(trans);
                }
            }
        }

        /// <summary>
        /// Restore new Document Version is managed within a new transaction in CommitNewDocumentVersion, thus DO need new transaction here
        /// OK to open 2 different transactions at this part, if open 1 transaction, then normal review can't read newly committed document until transaction commit (whole restore process complete)
        /// </summary>
        public void MergeMasterChangeToSubReview(LoginContext loginContext, CommentDTO commentDto, bool reverseMerge)
        {
            /// Restore new Document Version is managed within a new transaction in commit new document version

            RdbTransaction trans = null;
            try
            {
                // The transaction is closed in finally, so it is released even when the merge
                // throws; in that case CommitTransaction is skipped.
                trans = _rdbMgr.GetTransaction(loginContext);
                // Passing -1 as the specific sub-review id means every matching sub-review is
                // merged.
                MergeMasterChangeToSubReview(trans, loginContext, commentDto, reverseMerge, -1);
                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Runs inside the caller's trans and never commits. A specificSubReviewId of -1 merges
        /// into every sub-review; any other value limits the merge to that one and also marks the
        /// run as closing a specific sub-review comment. Only the top-level call uses reverseMerge;
        /// the recursive calls into deeper sub-reviews always pass false and -1.
        /// </summary>
        public void MergeMasterChangeToSubReview(RdbTransaction trans, LoginContext loginContext, CommentDTO masterCommentDto, bool reverseMerge, int specificSubReviewId)
        {
            log.Debug(string.Format("Sub-review::START MergeMasterChangeToSubReview: Master reviewId: {0}, Master commentId: {1}, SubReviewCommentId: {2}",
                masterCommentDto.ReviewId, masterCommentDto.ObjectId, masterCommentDto.SubReviewCommentId));

            // oldTime stamps new accepted comments and is the base for back-dating withdrawn ones.
            // newTime, one second later, stamps the replacement open comments so they sort above
            // the accepted comment created in the same run.
            DateTime oldTime = DateTime.Now;
            DateTime newTime = oldTime.AddSeconds(1);

            /// + get sub review list
            ListReviewDTO filter = new ListReviewDTO();
            // Only direct children of the master comment's review with status P, O or C are
            // listed; deeper levels are reached through the recursive calls below.
            filter.SubReviewParentId = masterCommentDto.ReviewId;
            filter.Status = new string[] { "P", "O", "C" };
            IList<Review> masterSubReviews = this._bsMgr.ReviewManager.ListReviews(trans, 0, filter);

            /// + loop each sub review
            foreach (Review subReview in masterSubReviews)
            {
                int subReviewId = subReview.ObjectId;

                log.Debug(string.Format("Sub-review:: BEGIN merge for sub-reviewId: {0}, Master reviewId: {1}",
                    subReviewId, masterCommentDto.ReviewId));

                // The document lookup passes a null transaction rather than trans; a sub-review
                // without this document is skipped.
                ReviewDocument subReviewDocument = this._bsMgr.ReviewManager.GetReviewDocument((RdbTransaction)null, subReviewId, masterCommentDto.DocumentId);
                if(subReviewDocument == null)
                {
                    log.Debug("Sub-review:: Document not found: documentId: " + masterCommentDto.DocumentId);
                    continue;
                }

                // This filter runs after the document check, so a missing document is logged even
                // for sub-reviews that were not requested.
                if (specificSubReviewId != -1 && specificSubReviewId != subReviewId)
                {
                    log.Debug("Sub-review:: Merge not required for sub-reviewId: " + subReviewId);
                    continue;
                }

                /// <- special point, only if allow auto update
                bool bAllowMerge = this._bsMgr.ConfigManager.IsPermittedByConfiguration(trans, null, BSInterface.Configs.ObjectType.REVIEW, subReviewId, "AutoUpdateChangesFromMasterReview");
                log.Debug("Sub-review:: CONFIG_AUTO_UPDATE_CHANGES_FROM_MASTER_REVIEW: " + bAllowMerge);

                // The auto-update setting is read per sub-review. When it is off, nothing in that
                // sub-review changes and its own sub-reviews are not visited.
                if (bAllowMerge)
                {
                    bool bSupportRichText = false;

                    /// Filters for comment retrieving
                    ListCommentParamsDTO comParam = new ListCommentParamsDTO();
                    // Selects head comments of type P in the sub-review on the master comment's
                    // document and paragraph, with status O or A and no general comments; these
                    // are the comments that get replaced or withdrawn.
                    comParam.ReviewId = subReviewId;
                    comParam.DocumentId = masterCommentDto.DocumentId;
                    comParam.ParagraphId = masterCommentDto.ParagraphId;
                    comParam.ExcludeGeneralComments = true;
                    comParam.HeadCommentsOnly = true;
                    comParam.CommentTypes = new string[] { "P" };
                    comParam.Status = new string[] { "O", "A" };
                    comParam.IncludeSubjectDto = false;
                    comParam.IncludeOriginalTextForComments = false;

                    // GetDto is called directly on the GetDocument result, so the null check below
                    // only covers a null DTO.
                    DocumentDTO d = (DocumentDTO)this._bsMgr.ReviewManager.GetDocument(trans, masterCommentDto.DocumentId).GetDto();
                    if (d != null)
                    {
                        comParam.ModificationCount = d.ModificationCount;
                        FileFormatDTO fmt = this._bsMgr.FileFormatManager.GetFormat(d.FormatName);
                        // Rich-text handling needs both format support and a document server
                        // version comparing at or above 3.5.0; for example 3.4.9 gives false and
                        // 3.5.0 gives true. When false, merged text is HTML-decoded in
                        // ProcessCommentForSubReview.
                        bSupportRichText = fmt.SupportsRichTextEditing && Utils.CompareVersionStrings(d.ServerVersion, "3.5.0") >= 0;
                    }

                    IList<Comment> subReviewComments = this.ListComments(trans, comParam);

                    // The same bMergeFilter instance is passed to every ProcessCommentForSubReview
                    // call for this sub-review; that method sets MergeConflict and
                    // PublishedMergeConflict on it, and the loop reads them back.
                    SubReviewMergeParameters bMergeFilter = new SubReviewMergeParameters();
                    bMergeFilter.ModificationCount = (d == null) ? 0 : d.ModificationCount;
                    bMergeFilter.SupportRichText = bSupportRichText;
                    bMergeFilter.ReverseMerge = reverseMerge;
                    bMergeFilter.MergeConflict = false;
                    bMergeFilter.PublishedMergeConflict = false;
                    bMergeFilter.CloseSpecificSubReviewComment = (specificSubReviewId != -1);

                    // With no accepted or open comment on the paragraph, the master comment is
                    // copied in with subComment null, so there is nothing to withdraw.
                    if (subReviewComments.Count == 0)
                    {
                        log.Debug("Sub-review:: No comments in sub-review");
                        log.Debug("Sub-review:: AutoUpdateCommentMode.COPY_ACCEPTED: Master commentId: " + masterCommentDto.ObjectId);
                        Comment newSubComment = this.ProcessCommentForSubReview(trans, masterCommentDto, null, subReviewId, oldTime, null, AutoUpdateCommentMode.COPY_ACCEPTED, bMergeFilter);

                        log.Debug("Sub-review:: BEGIN merge for sub's sub-review[1]");
                        // The new comment is checked for watches and then acts as the master for
                        // the next level. Its ReviewId is this sub-review, so the recursive call
                        // lists this sub-review's own children, using the forward direction and no
                        // specific sub-review.
                        this.CheckForWatches(trans, newSubComment, newSubComment, subReview, loginContext.SubjectId);
                        CommentDTO newSubCommentDto = (CommentDTO)newSubComment.GetDto();
                        this.MergeMasterChangeToSubReview(trans, loginContext, newSubCommentDto, false, -1);
                        log.Debug("Sub-review:: END merge for sub's sub-review[1]");
                    }
                    else
                    {
                        bool bNewSubCommentInserted = false;
                        Comment newSubComment = null;
                        // Withdrawn comments are back-dated from oldTime by this counter, which
                        // starts at the comment count and drops by one per comment. Example with
                        // three comments: they get oldTime-3s, -2s and -1s, which keeps their
                        // sorted order and keeps them older than the new comments.
                        int commentTimeIncrementSeconds = subReviewComments.Count;

                        log.Debug("Sub-review:: Comments count in sub-review: " + commentTimeIncrementSeconds);

                        // When closing a specific sub-review the counter starts one higher,
                        // because the new accepted comment is then stamped oldTime-1s. With three
                        // comments the back-dates become -4s, -3s and -2s, all still below it.
                        if (bMergeFilter.CloseSpecificSubReviewComment)
                        {
                            /// add 1 sec
                            commentTimeIncrementSeconds = commentTimeIncrementSeconds + 1;
                        }

                        /// sort comments by status and updateDate (most recent comments on top)
                        int nAcceptedComments = subReviewComments.Cast<Comment>().Count(c => c.Status == "A");
                        // Status sorts A before O, so accepted comments are handled first, newest
                        // first. This lets the first accepted comment produce the new comment
                        // before the open comments use its text as their original.
                        IEnumerable<Comment> comments = subReviewComments.Cast<Comment>().OrderBy(c => c.Status).ThenByDescending(c => c.UpdateDate);

                        foreach (Comment subReviewComment in comments)
                        {
                            // PublishedMergeConflict is set when ProcessCommentForSubReview
                            // decides on no action; every remaining comment, open ones included,
                            // is then left untouched.
                            if (bMergeFilter.PublishedMergeConflict)
                            {
                                break;
                            }

                            // The flag is reset per comment so that a conflict from one comment
                            // does not withdraw the next one.
                            bMergeFilter.MergeConflict = false;

                            log.Debug(string.Format("Sub-review:: BEGIN merge for sub-review comment: commentId: {0}, Status: {1}, OriginalText: [ {2} ], ParagraphText: [ {3} ]",
                                subReviewComment.ObjectId, subReviewComment.Status, subReviewComment.OriginalText, subReviewComment.ParagraphText));

                            if (subReviewComment.Status.Equals("A"))
                            {
                                log.Debug("Sub-review::  AutoUpdateCommentMode.REPLACE_ACCEPTED");

                                // Only the first (newest) accepted comment is merged. Later
                                // accepted comments skip this step, and since MergeConflict was
                                // reset they are only written back by UpdateInDb below, with
                                // nothing changed here.
                                if (!bNewSubCommentInserted)
                                {
                                    log.Debug("Sub-review::   START REPLACE_ACCEPTED");
                                    /// REPLACE_ACCEPTED ::
                                    newSubComment = this.ProcessCommentForSubReview(trans, masterCommentDto, subReviewComment, subReviewId, oldTime, null, AutoUpdateCommentMode.REPLACE_ACCEPTED, bMergeFilter);

                                    // A null result means ProcessCommentForSubReview chose no
                                    // action. It also set PublishedMergeConflict in that case, so
                                    // the loop stops on its next pass.
                                    bNewSubCommentInserted = (newSubComment != null);
                                }

                                if (bNewSubCommentInserted)
                                {
                                    log.Debug(string.Format("Sub-review::   REPLACE_ACCEPTED: new accepted comment: commentId: {0}, PublishToMaster: {1} ",
                                        newSubComment.ObjectId, newSubComment.PublishToMaster));

                                    /// see if conflict happened, withdraw the comment if needed to
                                    if (bMergeFilter.MergeConflict)
                                    {
                                        // A conflict that still produced a new comment
                                        // (PublishToMaster 3) withdraws the old accepted comment,
                                        // back-dated so it sorts below the new one.
                                        subReviewComment.UpdateDate = oldTime.AddSeconds(-commentTimeIncrementSeconds);
                                        subReviewComment.Status = "W";
                                        subReviewComment.ReconcileSubjectId = -1;
                                        subReviewComment.ReconcileText = string.Empty;
                                        log.Debug("Sub-review::   REPLACE_ACCEPTED: new accepted comment conflicted with current comment. Comment WITHDRAWN");
                                    }

                                    subReviewComment.UpdateInDb(trans);
                                }

                                log.Debug("Sub-review::   END REPLACE_ACCEPTED");
                            }
                            else if (subReviewComment.Status.Equals("O"))
                            {
                                log.Debug("Sub-review::  AutoUpdateCommentMode.COPY_ACCEPTED AutoUpdateCommentMode.REPLACE_OPEN");

                                // The master comment is copied only when the paragraph had no
                                // accepted comment at all. If accepted comments exist, they were
                                // handled first and either inserted a comment or stopped the loop,
                                // so this step is skipped for them.
                                if (!bNewSubCommentInserted && nAcceptedComments == 0)
                                {
                                    log.Debug("Sub-review::   START COPY_ACCEPTED");
                                    /// COPY_ACCEPTED ::
                                    newSubComment = this.ProcessCommentForSubReview(trans, masterCommentDto, subReviewComment, subReviewId, oldTime, null, AutoUpdateCommentMode.COPY_ACCEPTED, bMergeFilter);

                                    bNewSubCommentInserted = (newSubComment != null);
                                }

                                string acceptedText = null;
                                if (bNewSubCommentInserted)
                                {
                                    log.Debug(string.Format("Sub-review::   COPY_ACCEPTED: new accepted comment: commentId: {0}, PublishToMaster: {1} ",
                                        newSubComment.ObjectId, newSubComment.PublishToMaster));
                                    // The new accepted comment's paragraph text becomes the
                                    // original text of the replacement open comment. A null value
                                    // leaves that comment's original text as it was loaded.
                                    acceptedText = newSubComment.ParagraphText;
                                }

                                // The replacement open comment is stamped newTime and its result
                                // is not checked. Even when the merge fails and nothing is
                                // inserted, the open comment is still withdrawn below.
                                log.Debug("Sub-review::   START REPLACE_OPEN");
                                /// REPLACE_OPEN ::
                                this.ProcessCommentForSubReview(trans, masterCommentDto, subReviewComment, subReviewId, newTime, acceptedText, AutoUpdateCommentMode.REPLACE_OPEN, bMergeFilter);

                                /// withdraw the comment if needed to
                                subReviewComment.UpdateDate = oldTime.AddSeconds(-commentTimeIncrementSeconds);
                                // Every open comment reaching this point is withdrawn: its status
                                // becomes W, its reconcile subject -1 and its reconcile text
                                // empty, with the back-dated time set just above.
                                subReviewComment.Status = "W";
                                subReviewComment.ReconcileSubjectId = -1;
                                subReviewComment.ReconcileText = string.Empty;
                                subReviewComment.UpdateInDb(trans);
                                log.Debug("Sub-review::   REPLACE_OPEN: Comment WITHDRAWN");

                                log.Debug("Sub-review::   END COPY_ACCEPTED REPLACE_OPEN");
                            }

                            // Decrementing after each comment gives the next, older-sorted comment
                            // a later back-date, for example 3, then 2, then 1 seconds before
                            // oldTime.
                            commentTimeIncrementSeconds--;
                            log.Debug(string.Format("Sub-review:: END merge for commentId: {0}", subReviewComment.ObjectId));
                        }

                        // Recursion into deeper sub-reviews happens once per sub-review, after all
                        // of its comments are handled, and only when a new accepted comment was
                        // written.
                        if (bNewSubCommentInserted)
                        {
                            log.Debug("Sub-review:: BEGIN merge for sub's sub-review[2]");
                            this.CheckForWatches(trans, newSubComment, newSubComment, subReview, loginContext.SubjectId);
                            CommentDTO newSubCommentDto = (CommentDTO)newSubComment.GetDto();
                            this.MergeMasterChangeToSubReview(trans, loginContext, newSubCommentDto, false, -1);
                            log.Debug("Sub-review:: END merge for sub's sub-review[2]");
                        }
                    }
                }
                else
                {
                    log.Debug("Sub-review:: No auto-update performed for reviewId: " + subReviewId);
                }

                log.Debug(string.Format("Sub-review:: END merge for sub-reviewId: {0}, Master reviewId: {1}",
                    subReviewId, masterCommentDto.ReviewId));
            }

            log.Debug("Sub-review::STOP MergeMasterChangeToSubReview: Master reviewId: " + masterCommentDto.ReviewId);
        }

        /// <summary>
        /// Builds one new comment in toReviewId, writes it and returns it, or returns null when a
        /// REPLACE mode decides on no action. updateTime must hold a DateTime because it is cast
        /// directly. mergeFilter is both input (rich text, reverse, specific close) and output
        /// (conflict flags). subComment may be null only in COPY_ACCEPTED; the REPLACE modes read
        /// it without a check.
        /// </summary>
        private Comment ProcessCommentForSubReview(RdbTransaction trans, CommentDTO masterCommentDto, Comment subComment, int toReviewId,
            object updateTime, string newAcceptedText, AutoUpdateCommentMode mode, SubReviewMergeParameters mergeFilter)
        {
            log.Debug("Sub-review::    START ProcessCommentForSubReview");

            Dictionary<int, string> mergeOutput;
            DateTime creationAndUpdateTime = (DateTime)updateTime;

            // The template is the master comment, except in REPLACE_OPEN, where it is the open
            // sub-review comment being replaced, so that comment's status and other fields carry
            // over.
            int newCommentOriginatorId = masterCommentDto.ObjectId;
            if (mode == AutoUpdateCommentMode.REPLACE_OPEN)
            {
                newCommentOriginatorId = subComment.ObjectId;
            }

            // The loaded comment is edited in memory and only written after AllocateNewObjectId at
            // the end.
            Comment newSubComment = this.GetComment(trans, newCommentOriginatorId);

            switch (mode)
            {
                //==============================================================================================================================
                case AutoUpdateCommentMode.COPY_ACCEPTED:
                    log.Debug("Sub-review::     ProcessCommentForSubReview: COPY_ACCEPTED");

                    // Reviewer-specific fields are cleared and PublishToMaster is set to 2; the
                    // status and texts stay as they were in the master comment.
                    newSubComment.SubjectId = -1;
                    newSubComment.ReconcileSubjectId = -1;
                    newSubComment.CommentText = string.Empty;
                    newSubComment.CategoryText = string.Empty;
                    newSubComment.ReviewerCategoryText = string.Empty;
                    newSubComment.PublishToMaster = 2;
                    newSubComment.CreateDate = creationAndUpdateTime;
                    newSubComment.UpdateDate = creationAndUpdateTime;

                    // When the sub-review had no comment and the master lacks an original text,
                    // that text is taken from the first paragraph comment detail of the master
                    // review for this paragraph. An empty list would throw at list[0].
                    if (subComment == null && newSubComment.OriginalText == null)
                    {
                        log.Debug("Sub-review::     ProcessCommentForSubReview: COPY_ACCEPTED: Special case");
                        ListCommentParamsDTO comParam1 = new ListCommentParamsDTO();
                        comParam1.ReviewId = masterCommentDto.ReviewId;
                        comParam1.DocumentId = masterCommentDto.DocumentId;
                        comParam1.ParagraphId = masterCommentDto.ParagraphId;
                        comParam1.IncludeSubjectDto = true;
                        comParam1.IncludeOriginalTextForComments = true;
                        comParam1.ModificationCount = mergeFilter.ModificationCount;

                        List<ParagraphCommentDetails> list = this.GetParagraphCommentDetailsAsList(trans, comParam1, null, string.Empty, false);
                        string newOriginalText = list[0].OriginalText;
                        newSubComment.OriginalText = newOriginalText;
                    }

                    break;

                //==============================================================================================================================
                case AutoUpdateCommentMode.REPLACE_ACCEPTED:
                    // On reverse merge the master's paragraph text is passed before its original
                    // text, the opposite of the forward call below.
                    if (mergeFilter.ReverseMerge)
                    {
                        log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_ACCEPTED: Reverse merge");

                        // With a specific close and all three texts empty, merging is skipped. The
                        // empty dictionary has no key 0, so the conflict path below runs.
                        if (mergeFilter.CloseSpecificSubReviewComment && 
                            string.IsNullOrEmpty(masterCommentDto.OriginalText) && 
                            string.IsNullOrEmpty(subComment.ParagraphText) &&
                            string.IsNullOrEmpty(masterCommentDto.ParagraphText))
                        {
                            /// There are no text to merge when closing specific sub-review
                            mergeOutput = new Dictionary<int, string>();
                        }
                        else
                        {
                            mergeOutput = this.AutoUpdateCommentMergeProcess(masterCommentDto.ParagraphText, masterCommentDto.OriginalText, subComment.ParagraphText, mergeFilter.SupportRichText);
                        }

                        // Status A is set only on reverse merge; a forward merge keeps the master
                        // comment's status.
                        newSubComment.Status = "A";
                    }
                    else
                    {
                        /// This will happened only when close a specific sub review
                        if (Utils.StringsAreEqual(masterCommentDto.ParagraphText, subComment.ParagraphText, false) && masterCommentDto.SubReviewCommentId == subComment.ObjectId)
                        {
                            // A forward merge stops when the master's paragraph text already
                            // matches this accepted comment and the master records this comment as
                            // its sub-review comment. Both flags are set, so the caller neither
                            // withdraws the comment nor continues the loop.
                            log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_ACCEPTED: No Action [1]");
                            mergeFilter.MergeConflict = true;
                            mergeFilter.PublishedMergeConflict = true;
                            return null;
                        }

                        log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_ACCEPTED: Merge");
                        mergeOutput = this.AutoUpdateCommentMergeProcess(masterCommentDto.OriginalText, masterCommentDto.ParagraphText, subComment.ParagraphText, mergeFilter.SupportRichText);
                    }

                    // Key 0 in the merge output is used as the merged text; without it the
                    // conflict path runs.
                    if (mergeOutput.ContainsKey(0))
                    {
                        // The merged text is converted to TinyMCE format. For documents without
                        // rich-text support it is then HTML-decoded, so entities become plain
                        // characters.
                        string newOriginalText = HtmlUtils.ConvertToTinyMCEFormat(mergeOutput[0]);
                        if (!mergeFilter.SupportRichText)
                        {
                            newOriginalText = HttpUtility.HtmlDecode(newOriginalText);
                        }

                        newSubComment.ParagraphText = newOriginalText;
                        // The sub-review's previous accepted text becomes the original text of the
                        // new comment.
                        newSubComment.OriginalText = subComment.ParagraphText;

                        // PublishToMaster becomes 2 when the merged text equals the master text it
                        // was merged toward, compared after ReloadStringAsInnerXml: the original
                        // text on reverse merge, the paragraph text forward. Otherwise it becomes
                        // 4.
                        if (mergeFilter.ReverseMerge)
                        {
                            newSubComment.PublishToMaster = 2;

                            if (!Utils.StringsAreEqual(newSubComment.ParagraphText, this.ReloadStringAsInnerXml(masterCommentDto.OriginalText, mergeFilter.SupportRichText), false))
                            {
                                newSubComment.PublishToMaster = 4;
                            }
                        }
                        else
                        {
                            newSubComment.PublishToMaster = 4;
                            if (Utils.StringsAreEqual(newSubComment.ParagraphText, this.ReloadStringAsInnerXml(masterCommentDto.ParagraphText, mergeFilter.SupportRichText), false))
                            {
                                newSubComment.PublishToMaster = 2;
                            }
                        }

                        // MergedCommentId records the sub-review comment this merge was based on.
                        newSubComment.MergedCommentId = subComment.ObjectId;
                    }
                    else
                    {
                        // On conflict the new comment is still written with PublishToMaster 3,
                        // unless the check below finds that nothing needs doing.
                        mergeFilter.MergeConflict = true;
                        newSubComment.PublishToMaster = 3;
                        /// This merge conflict happened only when reverse merge
                        /// When merge conflict occurs whilst closing a sub-review, the latest accepted comment in sub-review will be selected and updated in master review 
                        /// However, when saving changes to word, this wrong perception of merge at master review side will produce some errors
                        /// So we are checking whether the conflicted master comment is the outcome of the latest accepted sub-review comment or not to minimise unexpected errors
                        if (masterCommentDto.SubReviewCommentId == subComment.ObjectId ||
                            (mergeFilter.ReverseMerge &&
                             masterCommentDto.SubReviewCommentId != 0 && /// means existing perception of merge to subreview exists in master comment
                             Utils.StringsAreEqual(this.ReloadStringAsInnerXml(newSubComment.OriginalText, mergeFilter.SupportRichText), this.ReloadStringAsInnerXml(subComment.ParagraphText, mergeFilter.SupportRichText), false) &&
                             Utils.StringsAreEqual(this.ReloadStringAsInnerXml(newSubComment.ParagraphText, mergeFilter.SupportRichText), this.ReloadStringAsInnerXml(subComment.OriginalText, mergeFilter.SupportRichText), false)))
                        {
                            // newSubComment still holds the master comment's own texts here, so
                            // the second condition tests whether the master comment equals the sub
                            // comment with its two texts swapped. Either match sets
                            // PublishedMergeConflict and returns null, which stops the caller's
                            // loop.
                            log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_ACCEPTED: No Action [2]");
                            mergeFilter.PublishedMergeConflict = true;
                            return null;
                        }

                        // On reverse merge the conflicted comment takes the master comment's
                        // original text as its paragraph text and the sub comment's paragraph text
                        // as its original. Forward conflicts keep the master comment's texts.
                        if (mergeFilter.ReverseMerge)
                        {
                            newSubComment.ParagraphText = newSubComment.OriginalText;
                            newSubComment.OriginalText = subComment.ParagraphText;
                        }
                    }

                    // Reviewer fields are cleared on every path that reaches this point, whether
                    // merged or conflicted.
                    newSubComment.SubjectId = -1;
                    newSubComment.ReconcileSubjectId = -1;
                    newSubComment.CommentText = string.Empty;
                    newSubComment.CategoryText = string.Empty;
                    newSubComment.ReviewerCategoryText = string.Empty;

                    /// at this time, the new added accepted comment should display on top of the list
                    /// to do that, new comment update time must be the most recent
                    if(mergeFilter.ReverseMerge && mergeFilter.CloseSpecificSubReviewComment)
                    {
                        /// accepted comment in specific sub-review will have additional 1 sec than other comments
                        newSubComment.CreateDate = creationAndUpdateTime.AddSeconds(-1);
                        // Example: with oldTime at 10:00:00 the comment is stamped 09:59:59, while
                        // the comments withdrawn in that run start at 09:59:58 or earlier.
                        newSubComment.UpdateDate = creationAndUpdateTime.AddSeconds(-1);
                    }
                    else
                    {
                        newSubComment.CreateDate = creationAndUpdateTime;
                        newSubComment.UpdateDate = creationAndUpdateTime;
                    }

                    break;

                //==============================================================================================================================
                case AutoUpdateCommentMode.REPLACE_OPEN:
                    // REPLACE_OPEN uses the same argument orders as REPLACE_ACCEPTED for reverse
                    // and forward merges.
                    if (mergeFilter.ReverseMerge)
                    {
                        log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_OPEN: Reverse merge");
                        mergeOutput = this.AutoUpdateCommentMergeProcess(masterCommentDto.ParagraphText, masterCommentDto.OriginalText, subComment.ParagraphText, mergeFilter.SupportRichText);
                    }
                    else
                    {
                        log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_OPEN: Merge");
                        mergeOutput = this.AutoUpdateCommentMergeProcess(masterCommentDto.OriginalText, masterCommentDto.ParagraphText, subComment.ParagraphText, mergeFilter.SupportRichText);
                    }

                    if (mergeOutput.ContainsKey(0))
                    {
                        string newParagraphText = HtmlUtils.ConvertToTinyMCEFormat(mergeOutput[0]);
                        if (!mergeFilter.SupportRichText)
                        {
                            newParagraphText = HttpUtility.HtmlDecode(newParagraphText);
                        }
                        newSubComment.ParagraphText = newParagraphText;

                        // newAcceptedText is null when no accepted comment was inserted in this
                        // run, and the open comment's original text is then kept.
                        if (newAcceptedText != null)
                        {
                            newSubComment.OriginalText = newAcceptedText;
                        }
                    }
                    else
                    {
                        // Returning null means no replacement open comment is written; the caller
                        // withdraws the old open comment anyway.
                        log.Debug("Sub-review::     ProcessCommentForSubReview: REPLACE_OPEN: No Action [1]");
                        mergeFilter.MergeConflict = true;
                        return null;
                    }

                    // Replacement open comments get PublishToMaster 0 and the later newTime stamp,
                    // so they sort above the new accepted comment.
                    newSubComment.PublishToMaster = 0;
                    newSubComment.CreateDate = creationAndUpdateTime;
                    newSubComment.UpdateDate = creationAndUpdateTime;
                    break;
            }
            
            // This tail applies to every mode: the comment gets a new object id, heads its own
            // thread and moves to the target review.
            newSubComment.AllocateNewObjectId();
            newSubComment.ThreadCommentId = newSubComment.ObjectId;
            newSubComment.ReviewId = toReviewId;
            newSubComment.ReconcileText = string.Empty;
            // The comment number is taken from LastCommentNumber for the target review.
            newSubComment.CommentNumber = this._businessObjectMgr.BSManager.DataStore.LastCommentNumber(toReviewId);
            newSubComment.AttachDocumentId = 0;
            newSubComment.AttachFileName = string.Empty;
            // SubReviewCommentId is reset to 0, the value that the reverse no-action check above
            // treats as having no recorded sub-review comment.
            newSubComment.SubReviewCommentId = 0;

            // The write happens only after the new id and the target review are set, so the
            // template comment keeps its own id and review.
            newSubComment.UpdateInDb(trans);

            log.Debug(string.Format("Sub-review::     ProcessCommentForSubReview: newSubComment: commentId: {0}, reviewId: {1}, Status: {2}, PublishToMaster: {3}, OriginalText: [ {4} ], ParagraphText: [ {5} ]",
                newSubComment.ObjectId, newSubComment.ReviewId, newSubComment.Status, newSubComment.PublishToMaster, newSubComment.OriginalText, newSubComment.ParagraphText));
            log.Debug("Sub-review::    END ProcessCommentForSubReview");

            return newSubComment;
        }
    }
}
