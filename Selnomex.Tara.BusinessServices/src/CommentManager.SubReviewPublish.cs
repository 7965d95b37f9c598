/*
 * Copies a sub-review's accepted comments and proposed changes into its parent (master) review
 * inside one database transaction, then records on each sub-review comment whether it was
 * published (1) or needs no publishing (2). PublishSubReview walks each sub-review document that
 * still exists in the master and keeps only the most recently updated accepted proposed change per
 * paragraph. ConcatenateCommentTexts and ConcatenateProposedChangesCommentText fold the texts of
 * the other accepted changes on that paragraph into that change. Plain comments become new master
 * comments, and replies are linked to the master copies of their parent and thread head through an
 * id map that fills as comments are stored. AutoUpdateCommentMergeProcess and
 * ReloadStringAsInnerXml are text helpers that merge paragraph changes and normalise rich-text
 * XML.
 */
using DocumentFormat.OpenXml.Packaging;
using Jalroro.Zalverio.Common;
using log4net.Util;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.XmlDiff;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text;
using System.Xml;

namespace Selnomex.Tara.BusinessServices
{
	public partial class CommentManager : ICommentManager
	{
        /// <summary>
        /// Merging a sub-review into its master review is publishing it; see PublishSubReview.
        /// </summary>
        public string MergeSubReviewToMaster(LoginContext loginContext, int subReviewId)
        {
            return PublishSubReview(loginContext, subReviewId);
        }

        /// <summary>
        /// Returns "-1" when the master review is missing or has status C or T, and "-2" when
        /// storing a master comment throws a TaraException. Otherwise it returns the number of
        /// comments published across all documents, followed by ":"-separated file names of
        /// sub-review documents absent from the master. Early returns skip CommitTransaction, so
        /// only the finally block closes the transaction. Example: 3 published comments and missing
        /// documents a.docx and b.docx give "3:a.docx:b.docx".
        /// </summary>
        public string PublishSubReview(LoginContext loginContext, int subReviewId)
        {
            // Counts only comments actually stored in the master, summed over every document;
            // replies and proposed changes marked 2 are not counted.
            int publishCommentCount = 0;
            // Declared before the try so the finally block can reach it on every exit path,
            // including the early "-1" and "-2" returns.
            RdbTransaction trans = null;
            
            StringBuilder failedPublishString = new StringBuilder();

            try
            {
                log.Debug("Sub-review::START Publish.");

                // All reads, master writes and PublishToMaster updates below share this one
                // transaction and are committed together once every document has been handled.
                trans = _rdbMgr.GetTransaction(loginContext);

                Review subReview = _reviewMgr.GetReview(trans, subReviewId);
                // The master is the review named by the sub-review's SubReviewParentId, which is
                // also the ReviewId given to every comment published below.
                Review masterReview = _reviewMgr.GetReview(trans, subReview.SubReviewParentId);
                if (masterReview == null || masterReview.Status == "C" || masterReview.Status == "T")
                {
                    log.Debug("Sub-review::Master review is closed, completed or deleted.");
                    return "-1";
                }

                IList<ReviewDocument> lstReviewDocument = _reviewMgr.ListReviewDocuments(trans, subReviewId, false, false);

                // ShowSubreviewCommentOriginallyBy is passed to CommentApplyOriginally for every
                // published text, and PublishReplyToSubReviewComment decides whether replies can
                // be published at all; both are read once per call for the sub-review.
                bool showSubreviewCommentOriginallyBy = _bsMgr.ConfigManager.IsPermittedByConfiguration(trans, null, BSInterface.Configs.ObjectType.REVIEW, subReviewId, "ShowSubreviewCommentOriginallyBy");
                bool publishReplyToSubReviewComment = _bsMgr.ConfigManager.IsPermittedByConfiguration(trans, null, BSInterface.Configs.ObjectType.REVIEW, subReviewId, "PublishReplyToSubReviewComment");
                log.Debug(String.Format("Sub-review::CONFIG_PUBLISH_REPLY_TO_SUB_REVIEW_COMMENT: {0}"
                    , publishReplyToSubReviewComment.ToString()));

                log.Debug("Sub-review::Foreach Review Documents");
                foreach (ReviewDocument subReviewDoc in lstReviewDocument)
                {
                    log.Debug(String.Format("Sub-review:: START ReviewDocument doc id: {0}, name: {1}"
                        , subReviewDoc.Document.ObjectId
                        , subReviewDoc.Document.FileName));

                    // Matched by DocumentId within the master review; null means the document is
                    // not in the master, which routes to the else branch that records its file
                    // name instead of publishing.
                    ReviewDocument masterReviewDoc = _reviewMgr.GetReviewDocument(trans, subReview.SubReviewParentId, subReviewDoc.DocumentId);
                    if (masterReviewDoc != null)
                    {
                        log.Debug("Sub-review:: List all the Accepted Comments and PC for publish");
                        // Only accepted ("A") comments whose PublishToMaster is 0 or 4 are listed,
                        // so comments already marked 1 or 2 by an earlier call are left out and
                        // are not copied again.
                        ListCommentParamsDTO param = new ListCommentParamsDTO();
                        param.ReviewId = subReviewId;
                        param.DocumentId = subReviewDoc.DocumentId;
                        param.ShowTrackChange = true;
                        param.Status = new string[] { "A" };
                        param.PublishToMaster = new int[] { 0, 4 };
                        IList<Comment> comments = this.ListComments(trans, param);
                        log.Debug(String.Format("Sub-review:: All comments: {0}", comments.Count));

                        if (comments != null && comments.Count > 0)
                        {
                            // Copied into one array so the ordering, the per-paragraph winner
                            // query and the Contains test below all work on the same set of
                            // Comment instances.
                            Comment[] dcComments = new Comment[comments.Count];
                            comments.CopyTo(dcComments, 0);

                            // Order comments for processing
                            var orderedComments = dcComments
                                .OrderBy(c => c.ParagraphId)
                                .ThenBy(c => c.ThreadCommentId) // enforce ordering within grouping of ParagraphId so threaded comments on master have non-null linkages to parent comments
                                .ThenBy(c => c.ParentCommentId);

                            // orderedComments is a deferred LINQ query, so this debug enumeration
                            // sorts the array once and the processing loop below sorts it again.
                            if (log.IsDebugEnabled)
                            {
                                foreach (Comment c in orderedComments)
                                {
                                    string printO = String.Format("id:{0}, P2M:{1}, DocId:{2}, RevId:{3}, ParaId:{4}, Status:{5}, CommentType:{6}, AttachId:{7}"
                                        , c.ObjectId
                                        , c.PublishToMaster
                                        , c.DocumentId
                                        , c.ReviewId
                                        , c.ParagraphId
                                        , c.Status
                                        , c.CommentType
                                        , c.AttachDocumentId);
                                    log.Debug("Sub-review::  " + printO);
                                }
                            }

                            // Get latestly update P of each paragraph for merging calculation
                            IEnumerable<Comment> cmtLatestP = dcComments
                                .Where(c => c.CommentType == "P")
                                .OrderByDescending(c => c.UpdateDate)
                                .GroupBy(c => c.ParagraphId)
                                .Select(grp => grp.First());

                            // cmtLatestP keeps one proposed change per paragraph: it sorts newest
                            // UpdateDate first, GroupBy keeps that order inside each group, and
                            // First takes the most recently updated. dic maps that comment's
                            // ObjectId to at most one attachment, the highest AttachDocumentId
                            // among all accepted proposed changes on the same paragraph, which may
                            // belong to an older change. Example: change 11 (updated last, no
                            // attachment) and change 12 (attachment 55) on one paragraph give
                            // dic[11] = {55: its file name}.
                            Dictionary<int, Dictionary<int, string>> dic = new Dictionary<int, Dictionary<int, string>>();
                            // Get latest attachment among all proposed changes for each comment
                            foreach (Comment cmt in cmtLatestP)
                            {
                                // First cannot throw here because cmt itself is a proposed change
                                // on this paragraph.
                                Comment cmtLatestPA = dcComments
                                    .Where(c => c.CommentType == "P")
                                    .Where(c => c.ParagraphId == cmt.ParagraphId)
                                    .OrderByDescending(c => c.AttachDocumentId)
                                    .First();
                                Dictionary<int, string> dicAtt = new Dictionary<int, string>();
                                // AttachDocumentId 0 means no attachment, so the inner map stays
                                // empty and attachDocumentIdNew later stays 0.
                                if (cmtLatestPA.AttachDocumentId != 0)
                                {
                                    dicAtt.Add(cmtLatestPA.AttachDocumentId, cmtLatestPA.AttachFileName);
                                }
                                // Each paragraph group yields a different comment, so the keys
                                // added here are distinct.
                                dic.Add(cmt.ObjectId, dicAtt);
                            }

                            // Handle rejected proposed change
                            IList allRejectedProposedChanges = new ArrayList();
                            // Map the new comment id obtain after storing comment with StoreComment()
                            Dictionary<int, int> commentIdMap = new Dictionary<int, int>(); // [SubReview/pending Comment.ObjectId, AllReview/accepted Comment.ObjectId]

                            // Process each comment
                            foreach (Comment cmt in orderedComments)
                            {
                                log.Debug("Sub-review:: START Process comment: id: " + cmt.ObjectId);

                                // Per-comment state is reset on each iteration.
                                // deleteAttachDocumentId ends up holding the id returned by
                                // GenerateAttachmentForMasterReview, and attachDocumentId holds
                                // the attachment of the sub comment behind a matching open master
                                // change.
                                int deleteAttachDocumentId = 0;
                                string deleteAttachFileName = String.Empty;
                                int attachDocumentId = 0;
                                string commentToDeleteText = String.Empty;
                                bool isLatestProposedChange = false;
                                // Set only by ResolveOriginalTextToPublish for the winning
                                // proposed change or by the comment branch; when neither sets it,
                                // nothing is stored for this comment.
                                bool publishToMaster = false;
                                Comment parentComment = null;
                                Comment commentToDelete = null;

                                // To determine if it is a proposed change
                                if (cmt.CommentType == "P")
                                {
                                    log.Debug("Sub-review::  START Find related master open comment.");

                                    // Query master open proposed changes on the same paragraph
                                    ListCommentParamsDTO param2 = new ListCommentParamsDTO();
                                    // Looks in the master for open ("O") proposed changes on the
                                    // same document and paragraph that are attributed to the
                                    // sub-review owner, the SubjectId that published changes
                                    // receive below.
                                    param2.ReviewId = masterReview.ObjectId;
                                    param2.DocumentId = subReviewDoc.DocumentId;
                                    param2.ParagraphId = cmt.ParagraphId;
                                    param2.SubjectIds = new int[] { subReview.OwnerId };
                                    param2.ShowTrackChange = true;
                                    param2.CommentTypes = new string[] { "P" };
                                    param2.Status = new string[] { "O" };
                                    IList<Comment> listMasterCmt = this.ListComments(trans, param2);
                                    if (listMasterCmt.Count > 0)
                                    {
                                        foreach (Comment mCmt in listMasterCmt)
                                        {
                                            // A positive SubReviewCommentId links a master comment
                                            // to its sub-review source. That source is loaded to
                                            // confirm it belongs to this sub-review and not to
                                            // another sub-review of the same master.
                                            if (mCmt.SubReviewCommentId > 0)
                                            {
                                                Comment subCmt = this.GetComment(trans, mCmt.SubReviewCommentId);
                                                if (subCmt != null)
                                                {
                                                    int reviewId = subCmt.ReviewId;
                                                    if (reviewId == subReviewId)
                                                    {
                                                        // If several open master changes match, the last one
                                                        // in list order wins. Its text is placed first in
                                                        // the combined text, and attachDocumentId lets a
                                                        // newer attachment be detected below.
                                                        commentToDelete = mCmt;
                                                        commentToDeleteText = commentToDelete.CommentText;
                                                        attachDocumentId = subCmt.AttachDocumentId;
                                                        log.Debug(String.Format("Sub-review::  END Find related master open comment. Match found. Master open comment: id: {0}, CommentText: {1}, AttachDocumentIdReference: {2}", commentToDelete.ObjectId, commentToDeleteText, attachDocumentId));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (commentToDelete == null)
                                        log.Debug("Sub-review::  END Find related master open comment. No match found.");
                                }

                                CommentDTO commentToMaster = new CommentDTO();
                                // With a match, the DTO starts as a copy of the open master
                                // comment, keeping its ObjectId and other fields, and the
                                // assignments below overwrite it. Only the comment branch resets
                                // ObjectId to 0, and comments never reach a match because the
                                // lookup runs only for proposed changes.
                                if (commentToDelete != null)
                                {
                                    commentToMaster = (CommentDTO)commentToDelete.GetDto();
                                }

                                if (cmt.CommentType == "P")
                                {
                                    log.Debug("Sub-review::  CommentType Proposed change.");
                                    // Non-winning proposed changes are only collected here and
                                    // marked 2 after the loop. Until then they still have
                                    // PublishToMaster 0 or 4, so
                                    // ConcatenateProposedChangesCommentText includes their text in
                                    // the winner's master comment.
                                    if (cmtLatestP.Contains(cmt))
                                    {
                                        isLatestProposedChange = true;
                                        log.Debug("Sub-review::  isLatestProposedChange.");
                                    }
                                    else
                                    {
                                        allRejectedProposedChanges.Add(cmt);
                                        log.Debug("Sub-review::  Not isLatestProposedChange. Proceed with next comment.");
                                    }
                                }

                                if (isLatestProposedChange)
                                {
                                    log.Debug("Sub-review::   START Process proposed change.");

                                    // Get attachment info if this proposed change.
                                    int attachDocumentIdNew = 0;
                                    string attachFileNameNew = String.Empty;
                                    if (dic.ContainsKey(cmt.ObjectId))
                                    {
                                        // The inner map holds at most one pair, so this loop only
                                        // reads that pair when present.
                                        foreach (KeyValuePair<int, string> pair in dic[cmt.ObjectId])
                                        {
                                            attachDocumentIdNew = pair.Key;
                                            attachFileNameNew = pair.Value;
                                        }
                                    }
                                    // A master copy of the attachment is made only when the
                                    // paragraph's highest attachment id exceeds the one behind the
                                    // matched open master change. Example: the master change
                                    // references 40 and the paragraph's highest is 55, so 55 is
                                    // copied; if both are 55, no copy is made and the DTO keeps
                                    // its existing attachment fields. With no match,
                                    // attachDocumentId is 0, so any attachment is copied.
                                    if (attachDocumentIdNew > attachDocumentId)
                                    {
                                        deleteAttachDocumentId = GenerateAttachmentForMasterReview(trans, loginContext, cmt.ReviewId, attachDocumentIdNew, attachFileNameNew);
                                        deleteAttachFileName = attachFileNameNew;
                                        log.Debug(String.Format("Sub-review::    Proposed change has latest attachment: New AttachDocumentId: {0}, AttachFileName: {1}"
                                            , deleteAttachDocumentId
                                            , deleteAttachFileName));
                                    }

                                    // Merged comments (SubjectId -1) take their category by
                                    // following MergedCommentId links. Each linked comment whose
                                    // SubjectId is not -1 overwrites the category, so the last
                                    // such comment along the chain wins. parentComment ends as the
                                    // last comment loaded, or null if a link points to a comment
                                    // GetComment does not return, and ConcatenateCommentTexts then
                                    // uses it as the text source.
                                    if (cmt.SubjectId == -1)
                                    {
                                        int prevId = cmt.MergedCommentId;

                                        while (prevId > 0)
                                        {
                                            parentComment = GetComment(trans, prevId);
                                            if (parentComment != null)
                                            {
                                                if (parentComment.SubjectId != -1)
                                                {
                                                    commentToMaster.CategoryText = parentComment.CategoryText;
                                                    commentToMaster.ReviewerCategoryText = parentComment.CategoryText;
                                                }
                                                prevId = parentComment.MergedCommentId;
                                            }
                                            else
                                                prevId = 0;
                                        }
                                    }
                                    else
                                    {
                                        commentToMaster.CategoryText = cmt.CategoryText;
                                        commentToMaster.ReviewerCategoryText = cmt.CategoryText;
                                    }
                                    log.Debug("Sub-review::    commentToMaster.CategoryText: " + commentToMaster.CategoryText);

                                    commentToMaster.ReviewId = subReview.SubReviewParentId;
                                    commentToMaster.SubjectId = subReview.OwnerId;    // comments should be auto qualified by OWNER of its SUB-review participants
                                    commentToMaster.DocumentId = cmt.DocumentId;
                                    commentToMaster.ParagraphId = cmt.ParagraphId;
                                    commentToMaster.CommentType = cmt.CommentType;
                                    commentToMaster.ParagraphText = cmt.ParagraphText;

                                    // Recording the source id lets the open-change lookup above
                                    // find this master comment again on a later publish of the
                                    // same paragraph.
                                    commentToMaster.SubReviewCommentId = cmt.ObjectId;
                                    commentToMaster.CommentData = cmt.CommentData;
                                    // The combined text is the matched open master change's text,
                                    // then the other accepted unpublished changes on the
                                    // paragraph, then this change's own text, separated by blank
                                    // lines.
                                    string str = ConcatenateCommentTexts(
                                        trans,
                                        loginContext,
                                        showSubreviewCommentOriginallyBy,
                                        subReviewId,
                                        subReviewDoc.DocumentId,
                                        commentToDeleteText,
                                        cmt,
                                        parentComment,
                                        "\r\n\r\n");

                                    commentToMaster.CommentText = str;
                                    // Only a freshly copied attachment replaces the DTO's
                                    // attachment; otherwise whatever the DTO already carries is
                                    // kept.
                                    if (deleteAttachDocumentId > 0)
                                    {
                                        commentToMaster.AttachDocumentId = deleteAttachDocumentId;
                                        commentToMaster.AttachFileName = deleteAttachFileName;
                                    }

                                    log.Debug(String.Format("Sub-review::    comment.AttachDocumentId: {0}, comment.AttachFileName: {1}, commentToMaster.AttachDocumentId: {2}, commentToMaster.AttachFileName: {3}, commentToMaster.CommentText: {4}"
                                        , cmt.AttachDocumentId.ToString(), cmt.AttachFileName, commentToMaster.AttachDocumentId, commentToMaster.AttachFileName, str));

                                    // Receives the DTO by ref, and its out parameter alone decides
                                    // whether this proposed change is stored in the master.
                                    ResolveOriginalTextToPublish(trans, loginContext, subReviewDoc.DocumentId, ref commentToMaster,
                                        out publishToMaster,
                                        subReview.ObjectId,
                                        subReview.SubReviewParentId,
                                        cmt.ObjectId,
                                        cmt.ParagraphId,
                                        deleteAttachDocumentId,
                                        deleteAttachFileName,
                                        "\r\n\r\n");

                                    log.Debug("Sub-review::   END Process proposed change.");
                                }

                                if (cmt.CommentType == "C")
                                {
                                    log.Debug("Sub-review::  CommentType Comment.");
                                    log.Debug("Sub-review::   START Process comment.");

                                    log.Debug("Sub-review::    comment.ParentCommentId: " + cmt.ParentCommentId);

                                    commentToMaster.ObjectId = 0;   // set 0 to create a new comment


                                    // Top-level comments are always published. Replies are
                                    // published only when the configuration allows it, the head
                                    // of their thread is not a proposed change, and their parent and
                                    // thread head were published in this run. Everything else is
                                    // marked 2 and skipped.
                                    bool isAComment = cmt.ParentCommentId == 0;
                                    bool isHeadCommentAProposedChange =  HeadCommentIsAProposedChange(trans, cmt)  ;

                                    // commentIdMap is created anew for each document and fills
                                    // only as comments are stored in this pass. A reply whose
                                    // parent or thread head was published by an earlier call, or
                                    // was not published at all, therefore fails this test and is
                                    // marked 2.
                                    bool canPublishReplyComment = publishReplyToSubReviewComment && (isHeadCommentAProposedChange == false) && (cmt.ParentCommentId != 0)
                                        && commentIdMap.ContainsKey(cmt.ParentCommentId) && commentIdMap.ContainsKey(cmt.ThreadCommentId);

                                    log.Debug(String.Format("Sub-review::    isAComment: {0}, canPublishReplyComment: {1}", isAComment, canPublishReplyComment));

                                    if (isAComment || canPublishReplyComment)
                                    {
                                        commentToMaster.ReviewId = subReview.SubReviewParentId;
                                        commentToMaster.SubjectId = subReview.OwnerId; // comments should be auto qualified by OWNER of its SUB-review participants
                                        commentToMaster.DocumentId = cmt.DocumentId;
                                        commentToMaster.ParagraphId = cmt.ParagraphId;
                                        commentToMaster.CommentType = cmt.CommentType;
                                        commentToMaster.CategoryText = cmt.CategoryText;
                                        commentToMaster.ReviewerCategoryText = cmt.ReviewerCategoryText;
                                        commentToMaster.CommentText = CommentApplyOriginally(loginContext, showSubreviewCommentOriginallyBy, cmt);

                                        commentToMaster.SubReviewCommentId = cmt.ObjectId;
                                        commentToMaster.CommentData = cmt.CommentData;
                                        commentToMaster.OriginalText = cmt.OriginalText;
                                        commentToMaster.Location = cmt.Location;

                                        // An attachment on a published comment is copied into the
                                        // master through GenerateAttachmentForMasterReview, and
                                        // the master comment points at the returned id instead of
                                        // the sub-review one.
                                        if (cmt.AttachDocumentId > 0)
                                        {
                                            deleteAttachDocumentId = GenerateAttachmentForMasterReview(trans, loginContext, cmt.ReviewId, cmt.AttachDocumentId, cmt.AttachFileName);
                                            commentToMaster.AttachDocumentId = deleteAttachDocumentId;
                                            commentToMaster.AttachFileName = cmt.AttachFileName;
                                            log.Debug(String.Format("Sub-review::    Comment has attachment: New AttachDocumentId: {0}, AttachFileName: {1}", commentToMaster.AttachDocumentId, commentToMaster.AttachFileName));
                                        }
                                        // Replies are re-pointed at the master ids of their parent
                                        // and thread head; both keys are present because
                                        // canPublishReplyComment required them.
                                        if (canPublishReplyComment)
                                        {
                                            // Set comment to master for hierarchy
                                            commentToMaster.ParentCommentId = commentIdMap[cmt.ParentCommentId];
                                            commentToMaster.ThreadCommentId = commentIdMap[cmt.ThreadCommentId];
                                        }

                                        publishToMaster = true;
                                        log.Debug("Sub-review::    Allow comment to publish.");
                                    }
                                    else
                                    {
                                        // Saved at once, so the PublishToMaster {0, 4} filter
                                        // skips this comment in later publish calls.
                                        cmt.PublishToMaster = 2;
                                        cmt.UpdateInDb(trans);
                                        log.Debug("Sub-review::    Comments.SUB_REVIEW_PUBLISHED_NOT_REQUIRED.");
                                    }

                                    log.Debug("Sub-review::   END Process comment.");
                                }

                                log.Debug("Sub-review::  publishToMaster: " + publishToMaster.ToString());
                                if (publishToMaster)
                                {
                                    try
                                    {
                                        log.Debug("Sub-review::  START Publish comment to Master review");
                                        // The new id goes into commentIdMap so replies later in
                                        // the same document can link to it. Each sub comment
                                        // passes through the loop once, so the Add does not meet a
                                        // duplicate key.
                                        int newId = StoreComment(trans, loginContext, commentToMaster, true, false);
                                        //hierachy set once [SubReview/pending Comment.ObjectId, AllReview/accepted Comment.ObjectId]
                                        commentIdMap.Add(cmt.ObjectId, newId);

                                        // The sub-review comment is reloaded inside the
                                        // transaction, and PublishToMaster 1 is saved on that
                                        // fresh copy rather than on cmt.
                                        Comment comment = GetComment(trans, cmt.ObjectId);
                                        comment.PublishToMaster = 1;
                                        comment.UpdateInDb(trans);
                                        publishCommentCount++;
                                        log.Debug("Sub-review::  END Publish comment to Master review. New comment: Id: " + newId);
                                    }
                                    catch (TaraException taraEx)
                                    {
                                        // Returning "-2" here leaves CommitTransaction unreached,
                                        // so nothing done in this call is committed. Exception
                                        // types other than TaraException propagate to the caller
                                        // after finally runs.
                                        log.Error(taraEx.Message);
                                        log.Debug("Sub-review::  EXCEPTION Publish comment to Master review.");
                                        return "-2";//return fail to create comment -2
                                    }
                                    
                                }

                                log.Debug("Sub-review:: END Process comment: id: " + cmt.ObjectId);
                            }

                            // Runs only after every comment of the document is processed, so
                            // superseded changes stay visible to the text concatenation until this
                            // point.
                            foreach (Comment cmt in allRejectedProposedChanges)
                            {
                                cmt.PublishToMaster = 2;
                                cmt.UpdateInDb(trans);

                                log.Debug("Sub-review:: SUB_REVIEW_PUBLISHED_NOT_REQUIRED for comment: id:" + cmt.ObjectId);
                            }
                        }
                    }
                    else
                    {
                        // trace documents not in master
                        // documents maybe is deleted on master or comments without belonging to any documents
                        log.Debug("Sub-review:: END ReviewDocument. Document no longer exist in master review.");

                        // The separator goes only between names, so two missing documents give
                        // "a.docx:b.docx".
                        if (failedPublishString.Length != 0)
                            failedPublishString.Append(":");
                        failedPublishString.Append(subReviewDoc.Document.FileName);
                    }
                }

                // The single commit covers every document. CloseTransaction is called here and
                // again by the finally block.
                _rdbMgr.CommitTransaction(trans);
                _rdbMgr.CloseTransaction(trans);

                string result = "";
                // With 4 published comments and one missing a.docx, the result is "4:a.docx"; with
                // no missing documents it is just "4".
                if(failedPublishString.ToString().Length>0)
                    result = publishCommentCount.ToString() + ":" + failedPublishString.ToString();
                else
                    result = publishCommentCount.ToString();

                log.Debug(String.Format("Sub-review::STOP Publish. Publish status: {0}", result));
                return result;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// The returned dictionary always holds one entry: the key is the MergeModule error code (0
        /// on success) and the value is the merged text, or an empty string on conflict. The first
        /// merge applies masterParagraphText onto masterOriginalText, and a conflict there is only
        /// logged; the second merge then adds subReviewParagraphText to the same module.
        /// </summary>
        private Dictionary<int, string> AutoUpdateCommentMergeProcess(string masterOriginalText, string masterParagraphText, string subReviewParagraphText, bool supportRichText)
        {
            log.Debug(String.Format("Sub-review::      START AutoUpdateCommentMergeProcess: master input1: [ {0} ], master input2: [ {1} ], subReviewParagraphText: [ {2} ], supportRichText: [ {3} ]"
                , masterOriginalText
                , masterParagraphText
                , subReviewParagraphText
                , supportRichText));

            Dictionary<int, string> dict = new Dictionary<int, string>();

            // Process master merge first
            XmlNode masterOriginalTextXmlNode = MergeModule.StringToXmlNode(masterOriginalText, supportRichText);
            MergeModule mm = new MergeModule(masterOriginalTextXmlNode);
            int mergeErrorCode = MergeModule.MergeChanges(mm, masterParagraphText, -1, supportRichText);
            if (mergeErrorCode != 0)
            {
                log.Debug("Sub-review::      ERROR AutoUpdateCommentMergeProcess: CONFLICT!");
            }

            // Perform merge between Master O and subreview paragraph text
            mergeErrorCode = MergeModule.MergeChanges(mm, subReviewParagraphText, -1, supportRichText);
            if (mergeErrorCode != 0)
            {
                log.Debug("Sub-review::      STOP AutoUpdateCommentMergeProcess: Merge conflict!");
                dict.Add(mergeErrorCode, String.Empty);
                return dict;
            }

            // A null merge result gives an empty string; otherwise the merged markup goes through
            // RenderManager.TransformMarkUpText with both flags true.
            string result = mm.Result == null ? String.Empty : _bsMgr.RenderManager.TransformMarkUpText(mm.Result, true, true);
            dict.Add(mergeErrorCode, result);
            log.Debug("Sub-review::      STOP AutoUpdateCommentMergeProcess: Merge successful! Result: [ " + result + " ]");
            return dict;
        }
        
        /// <summary>
        /// Plain-text input (supportRichText false) comes back untouched. Rich text is parsed
        /// without preserving whitespace and returned as InnerXml, which normalises the markup.
        /// Null or empty input yields an empty string, and a parse failure not handled below
        /// returns the original input.
        /// </summary>
        private string ReloadStringAsInnerXml(string input, bool supportRichText)
        {
            if (!supportRichText)
            {
                return input;
            }
            XmlDocument tmpOutMd = new XmlDocument();
            tmpOutMd.PreserveWhitespace = false;
            try
            {
                if (!String.IsNullOrEmpty(input))
                {
                    tmpOutMd.LoadXml(input);
                    return tmpOutMd.InnerXml;
                }
                else
                {
                    return String.Empty;
                }
            }
            catch (XmlException xe)
            {
                // There are multiple root elements.
                // At present, assume this is commments returning multiple paragrapgs
                // Wrap the strings into a proper root element and call the function again
                if (xe.Message.StartsWith("There are multiple root elements."))
                {
                    // Fragments such as "<p>a</p><p>b</p>" have two roots. Wrapping them in <root>
                    // lets them parse, and returning the root's InnerXml gives the fragments back
                    // without the wrapper. Input starting with anything else falls through and is
                    // returned unchanged.
                    if (input.StartsWith("<div") || input.StartsWith("<p"))
                    {
                        tmpOutMd.LoadXml("<root>" + input + "</root>");
                        return tmpOutMd.DocumentElement.InnerXml;
                    }

                }
                // Trace a "missing root element" error - but don't do anything else
                else if (xe.Message.StartsWith("Root element is missing."))
                {
                    // Only logged; execution falls through and returns the input unchanged.
                    log.Error("Sub-review:: ReloadStringAsInnerXml: " + "Possibly comment only or changes with null or empty string value in merge", xe);
                }
                else
                {
                    log.Error(xe);
                }
            }

            return input;
        }

        /// <summary>
        /// The pieces are collected in three steps: other accepted unpublished proposed changes on
        /// the paragraph, then this comment's own text, then the open master change's text inserted
        /// at index 0. They are joined with constNEXTLINE. Example: master text "M", other changes
        /// "A" and "B", current "C" with "\r\n\r\n" give "M\r\n\r\nA\r\n\r\nB\r\n\r\nC". With no
        /// pieces the result is an empty string.
        /// </summary>
        private string ConcatenateCommentTexts(RdbTransaction trans, LoginContext loginContext, bool allowCommentOriginalBy, int subReviewId, int curDocumentId, string masterOpenChangeComment, Comment curComment, Comment oldComment, string constNEXTLINE)
        {
            string resultCommentText = String.Empty;
            List<string> concatComments = new List<string>();

            // Runs first so the other changes' texts come before the current comment's text in the
            // list.
            ConcatenateProposedChangesCommentText(trans, loginContext, allowCommentOriginalBy, subReviewId, curDocumentId, curComment.ObjectId, curComment.ParagraphId, concatComments);

            if (!String.IsNullOrEmpty(curComment.CommentText))
            {
                log.Debug("Sub-review::    START Comment text ApplyOrigin process.");
                string newCommentText;

                // For a merged comment (SubjectId -1) with a resolved chain comment, the text and
                // originally-by attribution come from oldComment, even though the emptiness check
                // above used the current comment's own text.
                if (curComment.SubjectId == -1 && oldComment != null)
                {
                    newCommentText = CommentApplyOriginally(loginContext, allowCommentOriginalBy, oldComment);
                    log.Debug("Sub-review::     Process from oldComment: id: " + oldComment.ObjectId);
                }
                else
                {
                    newCommentText = CommentApplyOriginally(loginContext, allowCommentOriginalBy, curComment);
                    log.Debug("Sub-review::     Process from comment: id: " + curComment.ObjectId);
                }

                // Attachment details are appended only when the comment has an attachment and its
                // SubReviewCommentId is 0.
                if (curComment.AttachDocumentId > 0 && curComment.SubReviewCommentId == 0)
                {
                    newCommentText = AmendAttachmentInfo(newCommentText, curComment.AttachFileName);
                    log.Debug("Sub-review::     Process with attachment details. comment.AttachDocumentId: " + curComment.AttachFileName);
                }
                concatComments.Add(newCommentText);
                log.Debug("Sub-review::    END Comment text ApplyOrigin process. newCommentText: " + newCommentText);
            }

            if (!String.IsNullOrEmpty(masterOpenChangeComment))
            {
                // Inserted at the front after the other pieces are in place, so the existing
                // master text always leads the combined comment.
                concatComments.Insert(0, masterOpenChangeComment);
                log.Debug("Sub-review::    concatComment with masterOpenChangeComment.");
            }

            log.Debug("Sub-review::    concatComments: Count: " + concatComments.Count);

            foreach (string strComment in concatComments)
            {
                // The first piece starts the text without a leading separator; each later piece is
                // prefixed with constNEXTLINE.
                if (String.IsNullOrEmpty(resultCommentText))
                {
                    resultCommentText = strComment;
                }
                else
                {
                    resultCommentText = resultCommentText + constNEXTLINE + strComment;
                }
            }

            return resultCommentText;
        }

        /// <summary>
        /// Appends to the caller's list instead of returning a new one. It uses the same status and
        /// PublishToMaster filters as the main listing in PublishSubReview, narrowed to proposed
        /// changes on one paragraph, so it finds accepted changes not yet published, including the
        /// ones the caller marks 2 afterwards. Texts are added in the order ListComments returns
        /// them.
        /// </summary>
        private void ConcatenateProposedChangesCommentText(RdbTransaction trans, LoginContext loginContext, bool allowCommentOriginalBy, int subReviewId, int curDocumentId, int curCommentId, string curParagraphId, List<string> concatComments)
        {
            log.Debug("Sub-review::    START Comment text concatenation process.");
            ListCommentParamsDTO param = new ListCommentParamsDTO();
            param.ReviewId = subReviewId;
            param.DocumentId = curDocumentId;
            param.ParagraphId = curParagraphId;
            param.ShowTrackChange = true;
            param.CommentTypes = new string[] { "P" };
            param.Status = new string[] { "A" };
            param.PublishToMaster = new int[] { 0, 4 };
            IList<Comment> lstAcceptedChangeComment = this.ListComments(trans, param);
            log.Debug("Sub-review::     Find newly accepted proposed changes (not yet publish). Count: " + lstAcceptedChangeComment.Count);
            // In ordered comments, put all newly approved changes into concatComments in order
            foreach (Comment acceptedComment in lstAcceptedChangeComment)
            {
                // Skips the comment being published, whose text the caller adds itself, and skips
                // replies (non-zero ParentCommentId), so only top-level proposed changes
                // contribute text.
                if (acceptedComment.ObjectId != curCommentId && acceptedComment.ParentCommentId == 0)
                {
                    if (!String.IsNullOrEmpty(acceptedComment.CommentText))
                    {
                        string newCommentText = CommentApplyOriginally(loginContext, allowCommentOriginalBy, acceptedComment);
                        // Attachment details are appended only when the change has an attachment
                        // and its SubReviewCommentId is 0; otherwise the attributed text is added
                        // as is.
                        if (acceptedComment.AttachDocumentId > 0)
                        {
                            if (acceptedComment.SubReviewCommentId > 0)
                            {
                                concatComments.Add(newCommentText);
                            }
                            else
                            {
                                concatComments.Add(AmendAttachmentInfo(newCommentText, acceptedComment.AttachFileName));
                            }
                        }
                        else
                        {
                            concatComments.Add(newCommentText);
                        }
                    }
                }
            }
            log.Debug("Sub-review::    END Comment text concatenation process. Concatenated comment texts: Count: " + concatComments.Count);
        }
    }
}
