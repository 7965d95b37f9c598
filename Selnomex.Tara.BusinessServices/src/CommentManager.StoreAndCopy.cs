/*
 * Saves one comment or reply inside a caller's transaction, and copies a review's comments into
 * another review. StoreComment locks the paragraph's comment rows and sorts the call into new,
 * reply or update. It then checks the review status and the participant's rights, applies status
 * changes, and runs conflict merges when a proposed change is accepted or reopened. Next it writes
 * the comment, any conflicting comments it auto-closes and the thread head, then syncs
 * sub-reviews, queues watch and mention notifications and optionally records history. The
 * CopyReviewComments overloads all end in one method, which filters comments by paragraph range,
 * gives each a new id, remaps thread and parent links and renumbers top-level comments in the
 * target review.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Authorization;

using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;

using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;
using Selnomex.Tara.BusinessServices.Mention;

namespace Selnomex.Tara.BusinessServices
{
    public partial class CommentManager : ICommentManager 
    {
       /// <summary>
       /// Store a comment.
       /// </summary>
        public virtual int StoreComment(RdbTransaction trans, LoginContext loginContext, CommentDTO dto, bool closeConflictingChanges = true, bool useLatestText = false, int? storeAsSubjectId = null)
        {            
            // The review document must exist for this review and document pair; if it does not,
            // the save is refused with DocumentReplaced, and the message carries the document id
            // and the caller's subject id.
            ReviewManager reviewMgr = _bsMgr.ReviewManager;
            ReviewDocument reviewDocument = reviewMgr.GetReviewDocument(trans, dto.ReviewId, dto.DocumentId);

            if (reviewDocument == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DocumentReplaced, 
                    App_GlobalResources.BSResource.UnableToSaveCommentDueToDocumentDeleted,
                    string.Format(App_GlobalResources.BSResource.UnableToSaveCommentDueToDocumentDeleted_AdditionalInfo,
                        dto.DocumentId, loginContext.SubjectId));
            }

            // Lock on the paragraph. Even if we're not sure we want this lock.
            LockComments(trans, dto.ReviewId, dto.DocumentId, dto.ParagraphId);

            // isClosing is set only for updates. It is reused later to choose the AUTHOR
            // permission, so a plain edit of an open comment never needs author rights.
            bool isClosing = false;
            Comment comment;
            CommentHistory commentHistory;
            DateTime now;
            
            SaveMode saveMode;
            Comment existingHead;
            bool isReopen;
            bool needInsertCategory;
            bool convertedToNbsp;
            String strWordEntityForNbsp;
            string oldStatus;
            Review review;
         

            bool withdrawingUserIsAuthor;
            string requiredPermission;
            Dictionary<Comment, bool> otherAffectedComments;
            DateTime oneSecondEarlier;

            // A positive ObjectId means an existing comment. A close or reopen is only accepted if
            // the paragraph and original text the client saw still match the stored comment.
            if (dto.ObjectId > 0)
            {
                // Get the comment so we can check before updating.
                Comment existingComment = GetComment(trans, dto.ObjectId);
                if (existingComment == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, App_GlobalResources.BSResource.BSResource109);
                }

                // Example: stored status is open and the DTO asks for accepted or closed, so
                // isClosing is true. Stored accepted and DTO open gives isReopening instead.
                isClosing = IsOpen(existingComment.Status) && (IsAccepted(dto.Status) || IsClosed(dto.Status));
                bool isReopening = IsOpen(dto.Status) && (IsAccepted(existingComment.Status) || IsClosed(existingComment.Status));
                
                if (isClosing || isReopening)
                {
                    // If they're not equal, take the latest text or reject the outdated data.
                    if (!Utils.StringsAreEqual(dto.OriginalText, existingComment.OriginalText, false) || !Utils.StringsAreEqual(dto.ParagraphText, existingComment.ParagraphText, false))
                    { 
                        // With useLatestText the stored texts replace the client's copy, so the
                        // transition goes ahead on current data instead of failing with
                        // DataIsOutdated.
                        if (useLatestText)
                        {
                            dto.OriginalText = existingComment.OriginalText;
                            dto.ParagraphText = existingComment.ParagraphText;
                        }
                        else
                        {
                            throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, App_GlobalResources.BSResource.DataIsOutdatedError);
                        }
                    }
                }
            }
            
            
            

            // This single timestamp feeds CreateDate, UpdateDate and the thread head's UpdateDate,
            // so every row written by one save carries the same time.
            now = System.DateTime.Now;

            isReopen = false;
            convertedToNbsp = false;
            strWordEntityForNbsp = string.Empty;
            oldStatus = string.Empty;            

           

            // A category wrapped in angle brackets is cleared before saving. For example "<x>"
            // becomes empty, while "x" or a lone "<" is kept, because a one-character string fails
            // the closing-bracket test.
            if (!string.IsNullOrEmpty(dto.CategoryText) && dto.CategoryText.Substring(0, 1) == "<" && dto.CategoryText.Substring(dto.CategoryText.Length - 1, 1) == ">")
            {
                dto.CategoryText = string.Empty;
            }

            if (!string.IsNullOrEmpty(dto.ReviewerCategoryText) && dto.ReviewerCategoryText.Substring(0, 1) == "<" && dto.ReviewerCategoryText.Substring(dto.ReviewerCategoryText.Length - 1, 1) == ">")
            {
                dto.ReviewerCategoryText = string.Empty;
            }

            // Only proposed changes ("P") with non-blank paragraph text look up the document's
            // format and its replacement entity for non-breaking spaces. Comment-type "C" entries
            // with original text only fetch the entity.
            if (dto.ParagraphText != null)
            {                
                if (dto.ParagraphText.Trim() != "" && dto.CommentType.Equals("P"))
                {
                    DocumentDTO existingDocumentDTO = (DocumentDTO)_bsMgr.ReviewManager.GetDocument(trans, dto.DocumentId).GetDto();
                    FileFormatDTO FormatDTO = _bsMgr.FileFormatManager.FileFormatList.GetFormat(existingDocumentDTO.FormatName);
                    strWordEntityForNbsp = _bsMgr.GetNBSPReplacementEntity(loginContext, existingDocumentDTO);
                    /*convert nbsp to a working entity before saving the paragraph to DB*/
                    if (FormatDTO.SupportsRichTextEditing)
                    {
                        // convertedToNbsp is later passed to the reopen and accept merge helpers,
                        // so it tells them the paragraph text was prepared for a rich-text format.
                        convertedToNbsp = true;
                        dto.ParagraphText = HtmlUtils.RemoveComment(dto.ParagraphText);//Remove the comment tag because we don't allow deletion with nbsp.
                    }
                }
            }
            else if (dto.CommentType != null && dto.CommentType.Equals("C") && dto.OriginalText != null)
            {
                DocumentDTO existingDocumentDTO = (DocumentDTO)_bsMgr.ReviewManager.GetDocument(trans, dto.DocumentId).GetDto();
                strWordEntityForNbsp = _bsMgr.GetNBSPReplacementEntity(loginContext, existingDocumentDTO);                
            }            

            // ObjectId 0 creates a comment. A non-zero ParentCommentId makes it a reply, and
            // anything else makes it a new thread head.
            if (dto.ObjectId == 0)
            {
                // Not saving, creating one.
                comment = (Comment)_businessObjectMgr.CreateBusinessObject(typeof(Comment));                
               

                if (dto.ParentCommentId != 0)
                {
                    /* if this is to reply to comment */
                    saveMode = SaveMode.REPLY;                   

                    Comment parentComment = GetComment(trans, dto.ParentCommentId);
                    
                    if (parentComment == null)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, App_GlobalResources.BSResource.BSResource115);
                    }

                    // For a reply the caller gets the parent's DTO back in OtherAffectedComment.
                    // otherAffectedComments is filled only on the update path, so this array is
                    // not replaced later for replies.
                    dto.OtherAffectedComment = new CommentDTO[1];
                    dto.OtherAffectedComment[0] = (CommentDTO)parentComment.GetDto();
                    // A reply takes its document, review, paragraph and thread from the parent,
                    // not from the DTO, and is always stored as type "C".
                    comment.DocumentId = parentComment.DocumentId;
                    comment.ReviewId = parentComment.ReviewId;
                    comment.ParagraphId = parentComment.ParagraphId;
                    comment.ParentCommentId = dto.ParentCommentId;
                    comment.ThreadCommentId = parentComment.ThreadCommentId;
                    comment.CommentType = "C";
                    // The thread head, not the direct parent, is checked, so replying anywhere in
                    // a closed thread follows the head's state.
                    existingHead = GetHeadComment(trans, parentComment);
                    CheckThreadOpen(existingHead);
                }
                else
                {
                    /* it is for new comment */
                    saveMode = SaveMode.NEW;                    

                    comment.DocumentId = dto.DocumentId;
                    comment.ReviewId = dto.ReviewId;
                    comment.ParagraphId = dto.ParagraphId;
                    comment.ParentCommentId = 0;
                    comment.ThreadCommentId = comment.ObjectId;
                    comment.CommentType = dto.CommentType;
                    comment.CategoryText = dto.CategoryText;
                    comment.ReviewerCategoryText = dto.CategoryText;
                    comment.AttachDocumentId = dto.AttachDocumentId;
                    comment.AttachFileName = dto.AttachFileName;
                    comment.CommentSequence = dto.CommentSequence;

                    // A new comment is its own thread head, so the head-date update after the save
                    // is skipped for it.
                    existingHead = comment;

                    comment.CommentNumber = _businessObjectMgr.BSManager.DataStore.LastCommentNumber(comment.ReviewId);
                }

                comment.Location = dto.Location;
                // storeAsSubjectId changes only the recorded author. The permission checks below
                // still use the logged-in subject.
                comment.SubjectId = storeAsSubjectId ?? loginContext.SubjectId; /* User saving the comment. */
                comment.Status = "O"; /* Reply begins in Open State */
                comment.CommentText = dto.CommentText;
                // Paragraph and original text pass through the non-breaking-space conversion with
                // the entity found above; when that entity is empty it is passed through as is.
                comment.ParagraphText = HtmlUtils.TinyMCENbspConversion(dto.ParagraphText, strWordEntityForNbsp, true); ;
                comment.CategoryText = dto.CategoryText;
                comment.OriginalText = HtmlUtils.TinyMCENbspConversion(dto.OriginalText, strWordEntityForNbsp, true);
                comment.CommentData = dto.CommentData;
               
                comment.CreateDate = now; /* Use the same now for CreatDate, So the create date and history would be the same.*/
                comment.CommentSequence = dto.CommentSequence;
                comment.SubReviewCommentId = dto.SubReviewCommentId;
                comment.MergedCommentId = dto.MergedCommentId;                
            }
            else
            {
                /* it is updating existing comment */
                saveMode = SaveMode.UPDATE;

                // Update path. oldStatus keeps the stored status from before this call; later
                // guards and merges compare it with the requested one.
                comment = GetComment(trans, dto.ObjectId);
                oldStatus = comment.Status;
                // An accountability share is an update that only turns PublishToMaster from 0 to
                // 1. It skips the reopen detection and the thread-open check.
                bool isAccountabilityShare = comment.PublishToMaster == 0 && dto.PublishToMaster == 1;
                existingHead = GetHeadComment(trans, comment);
                

                /* Comment(s) re-opening routine overrides all other things */
                if (comment.Status != "O")
                {
                    // A closed or accepted comment counts as a reopen only when its texts are
                    // unchanged and the review's configuration grants ReOpenComment. Any text edit
                    // keeps it a normal update, which then needs an open thread.
                    if (Utils.StringsAreEqual(comment.CommentText, dto.CommentText, false) &&
                            Utils.StringsAreEqual(comment.ParagraphText, dto.ParagraphText, false) &&
                            Utils.StringsAreEqual(comment.ReconcileText, dto.ReconcileText, false) &&
                            Utils.StringsAreEqual(comment.ParagraphText, dto.ParagraphText, false))
                    {

                        /* Current user has permission to re open? */
                        if (isAccountabilityShare)
                        {
                            // do nothing if this is a request to share comment to master
                        }
                        else 
                        {
                            bool permittedToReopenComment = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, dto.ReviewId, "ReOpenComment");
                            if (permittedToReopenComment)
                            {
                                isReopen = true;
                            }
                        }
                    }
                }

                // Reopens and shares are exempt because they target comments in threads that may
                // already be closed.
                if (!isReopen && !isAccountabilityShare)
                {
                    CheckThreadOpen(existingHead);
                }
                
            }

            review = _reviewMgr.GetReview(trans, comment.ReviewId);

            // When the document treats each proposed change as unique, no conflict merge is run on
            // accept or reopen.
            needInsertCategory = reviewMgr.TreatEachProposeChangeUnique(trans, comment.DocumentId);
            
            // Withdrawal by the comment's own author is kept out of the AUTHOR requirement even
            // though it closes the comment.
            withdrawingUserIsAuthor = isWithdrawed(dto.Status) && loginContext.SubjectId == comment.SubjectId;

            // Review Process - check the comment operation against who can comment in this review process
            if (review.Status.Equals("P") || review.Status.Equals("O"))
            {
                if ((!withdrawingUserIsAuthor && isClosing) || (dto.ObjectId == 0 && dto.IsNewCommentFromMerge && dto.CommentType == "P"))
                {
                    // set to AUTHOR if:
                    // 1 - this is to accept or close an open comment, unless its author withdraws it OR
                    // 2 - if isNewCommentFromMerge is true and new comment is propose change ("resolve differences" function)

                    requiredPermission = "AUTHOR";
                }
                else if (comment.ParentCommentId != 0)
                {
                    requiredPermission = "REPLY";                    
                }
                else if (comment.CommentType == "C" || comment.CommentType == "B" || comment.CommentType == "R")
                {
                    requiredPermission = "COMMENT";
                }
                else
                {
                    requiredPermission = "CHANGE";
                }
            }
            else if (!review.Status.Equals("T"))
            {
                requiredPermission = "AUTHOR";
            }
            else
            {
                throw new TaraUserException(TaraUserExceptionCode.NoChangeAfterOnTarget, App_GlobalResources.BSResource.BSResource116);
            }

            // The right is checked for the logged-in subject in this review; a failure names the
            // subject and review id in the extra message.
            if (!_reviewMgr.HasParticipantRight(trans, loginContext, review, 0, loginContext.SubjectId, 0, requiredPermission))
            {
                throw new TaraUserException(TaraUserExceptionCode.AuthorizationFailure, App_GlobalResources.BSResource.BSResource117,
                    App_GlobalResources.BSResource.BSResource118 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource114 + review.ObjectId);
            }



            otherAffectedComments = new Dictionary<Comment, bool>();

            if (saveMode == SaveMode.UPDATE)
            {
                // An update also needs at least one of these: owning the review, owning the
                // comment, or a participant role with AUTHOR or with the right chosen above.
                // Without any of them it fails with AuthorizationFailure.
                var isReviewOwner = review.OwnerId == loginContext.SubjectId;
                var isCommentOwner = comment.SubjectId == loginContext.SubjectId;
                var userHasAuthorRight = false;
                var userHasReportedToAuthorRight = false;
                var headComments = GetHeadComments(trans , comment);
                var commentAuthor = _bsMgr.GetParticipant(loginContext , review.ObjectId,  loginContext.SubjectId, true);
               

                if (commentAuthor != null)
                {
                    userHasAuthorRight = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", commentAuthor.Role, "AUTHOR");                    
                    userHasReportedToAuthorRight = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", commentAuthor.Role, requiredPermission);                    
                }
            
                if (!isReviewOwner && !isCommentOwner && !userHasAuthorRight && !userHasReportedToAuthorRight)
                {
                    throw new TaraUserException(TaraUserExceptionCode.AuthorizationFailure, App_GlobalResources.BSResource.BSResource325);
                }

                // Content fields change only for the comment's owner; other callers' text
                // differences are dropped without an error.
                if (isCommentOwner)
                {
                    // only comment owner can modify
                    if (!Utils.StringsAreEqual(comment.CommentText, dto.CommentText, false) ||
                            !Utils.StringsAreEqual(comment.ParagraphText, dto.ParagraphText, false) ||
                            !Utils.StringsAreEqual(SharedUtils.NVL(comment.ReviewerCategoryText, ""), SharedUtils.NVL(dto.ReviewerCategoryText, ""), false) ||
                            !Utils.StringsAreEqual(comment.CommentData, dto.CommentData, false) ||
                            !Utils.StringsAreEqual(comment.ParagraphId, dto.ParagraphId, false))
                    {

                        // An owner cannot edit a comment that has replies, unless the new status
                        // is "A" or the comment is linked to a sub-review comment.
                        if (CommentHasReplies(trans, comment) && dto.Status != "A")
                        {
                            if (comment.SubReviewCommentId == 0)
                            {
                                //The comment can't be updated if it has at least one reply.
                                throw new TaraUserException(TaraUserExceptionCode.AuthorizationFailure, App_GlobalResources.BSResource.BSResource119);
                            }
                        }

                        comment.CommentText = dto.CommentText;
                        comment.ParagraphText = HtmlUtils.TinyMCENbspConversion(dto.ParagraphText, strWordEntityForNbsp, true);
                        comment.CategoryText = dto.CategoryText;
                        comment.CommentData = dto.CommentData;
                        comment.ParagraphId = dto.ParagraphId;
                        comment.ReviewerCategoryText = dto.ReviewerCategoryText;
                        
                    }
                }

                // Status changes apply only to top-level comments, so a different status on a
                // reply is ignored.
                if (comment.ParentCommentId == 0 && !comment.Status.Equals(dto.Status))
                {
                    bool hasProperPermission;

                    // Rules for a status change: the comment's owner with author rights may make
                    // any change. An author-role participant who is not the owner may set "O", or
                    // make changes that neither leave nor enter "W". The owner without author
                    // rights may only switch between "O" and "W". For example, a non-owner author
                    // going from "O" to "W" is refused, while going from "W" to "O" is allowed.
                    if (userHasAuthorRight)
                    {
                        if (isCommentOwner)
                        {
                            hasProperPermission = true;
                        }
                        else
                        {
                            hasProperPermission = (dto.Status == "O" || (dto.Status != "W" && comment.Status != "W"));
                        }
                    }
                    else
                    {
                        if (isCommentOwner)
                        {
                            hasProperPermission = (dto.Status == "O" && comment.Status == "W") || (dto.Status == "W" && comment.Status == "O");
                        }
                        else
                        {
                            hasProperPermission = false;
                        }
                    }

                    if (!hasProperPermission)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.AuthorizationFailure, string.Format(App_GlobalResources.BSResource.BSResource120, StatusCodes.GetCommentStatusDescription(comment.Status), StatusCodes.GetCommentStatusDescription(dto.Status)));
                    }

                    comment.Status = dto.Status;

                    // On reopen the comment goes back to its state before acceptance: reconcile
                    // text is cleared and the category is restored from the reviewer's category.
                    if (isReopen)
                    {
                        /* We rebuild (it might has not) the ReconcileText if the comment was not accepted*/
                        /* Reopen the comment means that we restore it to the point before the comment was accepted. */
                        if (IsOpen(comment.Status))
                        {
                            // Lets check the status of the comment at first load time, because it might has already been reopen 

                            if (IsOpen(oldStatus))
                            { 
                                throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, App_GlobalResources.BSResource.DataIsOutdatedError);                               
                            }

                            comment.ReconcileText = null;
                            comment.CategoryText = dto.ReviewerCategoryText;

                            // Conflicting comments may be closed so that the reopen can go ahead;
                            // if the merge reports it cannot, the reopen is refused with
                            // UnableToReopenDueToConflict.
                            if (!needInsertCategory)
                            {
                                // Try to close any conflict comments instead of giving up reopening.                            
                                bool canReopen = PerformNonConflictingMergeForReopen(comment, oldStatus, headComments, otherAffectedComments, convertedToNbsp, strWordEntityForNbsp);

                                if (!canReopen)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.UnableToReopenDueToConflict, App_GlobalResources.BSResource.UnableToReopenDueToConflict);
                                }
                            }                            
                        }
                    }
                    else
                    {
                        // For a non-reopen status change, reconcile text and both categories are
                        // taken from the DTO.
                        comment.ReconcileText = dto.ReconcileText;
                        comment.CategoryText = dto.CategoryText;
                        comment.ReviewerCategoryText = dto.ReviewerCategoryText;
                    }
                }

                // find out if it is already closed/accepted by someone else earlier, so that it won't be closed/accepted this time if it is the case
                if (dto.CommentSequence == comment.CommentSequence && (IsAccepted(comment.Status) || IsClosed(comment.Status)))
                {
                    if (IsAccepted(oldStatus) || IsClosed(oldStatus))
                    {                        
                        throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, App_GlobalResources.BSResource.DataIsOutdatedError);                       
                    }
                }

                // If we are accepting one change, then we close all the conflicting change.
                if (IsAccepted(comment.Status) && IsProposeChange(comment))
                {
                    if (needInsertCategory)
                    {
                        // do nothing
                    }
                    else
                    {                            
                        Result<int[]> updateResult = PerformNonConflictingMergeForAccept(comment, oldStatus, headComments, otherAffectedComments, convertedToNbsp, strWordEntityForNbsp);

                        if (updateResult.Success)
                        {
                            // successful means the comment could be accepted without any modification that could affect other comments                            
                        }
                        else if (closeConflictingChanges)
                        {                                                
                                // With closeConflictingChanges, every head comment whose id is in
                                // the merge result is flagged true, meaning it is auto-closed
                                // below. An entry the merge already added is overwritten to true
                                // rather than duplicated.
                                foreach (Comment headComment in headComments)
                                {
                                    if (updateResult.Entity.Contains(headComment.ObjectId))
                                    {
                                        if (otherAffectedComments.ContainsKey(headComment))
                                        {
                                            otherAffectedComments[headComment] = true;
                                        }
                                        else
                                        {
                                            otherAffectedComments.Add(headComment, true);
                                        }
                                    }
                                }                                                           
                        }
                        else
                        {
                            /* If the attempt fails due to conflict, the offline review's paragraphs will be locked. This is to reduce clients out-of-synch */

                            if (_bsMgr.IsInOfflineMode())
                            {
                                // In offline mode the paragraph rows are locked again in this
                                // transaction before the accept is refused with
                                // UnableToAcceptDueToConflict.
                                LockComments(trans, dto.ReviewId, dto.DocumentId, dto.ParagraphId);
                            }

                            throw new TaraUserException(TaraUserExceptionCode.UnableToAcceptDueToConflict, App_GlobalResources.BSResource.UnableToAcceptDueToConflict);
                        }                        
                    }
                }

                // These fields are taken from the DTO on every update, whoever the caller is; the
                // caller is recorded as the reconciling subject.
                comment.CommentSequence = dto.CommentSequence;
                comment.ReconcileSubjectId = loginContext.SubjectId;                
                comment.PublishToMaster = dto.PublishToMaster;
                comment.SubReviewCommentId = dto.SubReviewCommentId;
                comment.MergedCommentId = dto.MergedCommentId;    
            }

            // An empty paragraph id stops the save with a TaraException whose message carries the
            // comment id, document id, save mode and login context.
            if (string.IsNullOrEmpty(comment.ParagraphId))
            {
               string message = string.Format("Error: comment has empty paragraph Id. Comment id {0}, document id {1}, saveMode {2}, loginContext {3} ", comment.ObjectId, comment.DocumentId, saveMode, loginContext.ToString());
               throw new TaraException(message);
            }

            // Auto-closed conflicting comments get an UpdateDate one second before the accepted
            // comment, so ordering by update time puts the closures first.
            oneSecondEarlier = now.AddSeconds(-1);

            comment.UpdateDate = now;            

            try
            {
                int i = 0;
                // dto.OtherAffectedComment is replaced only when comments were affected, and it is
                // filled in dictionary order using index i.
                if (otherAffectedComments.Count > 0)
                {
                    dto.OtherAffectedComment = new CommentDTO[otherAffectedComments.Count];
                }

                foreach (KeyValuePair<Comment, bool> itemKeyValue in otherAffectedComments)
                {
                    Comment otherComment = itemKeyValue.Key;
                    bool shouldAutoClose = itemKeyValue.Value;

                    // True means close as conflicting: status "R" with a fixed reconcile text and
                    // the sub-review and merge links cleared. False entries are saved as they are.
                    if (shouldAutoClose)
                    {
                        // The sub-review id is read before it is zeroed, so the closure can still
                        // be passed on to that sub-review. If the linked comment is not found, -1
                        // is passed as its review id.
                        int otherCommentSubReviewCommentId = otherComment.SubReviewCommentId;
                        otherComment.Status = "R";
                        otherComment.UpdateDate = oneSecondEarlier;
                        otherComment.ReconcileText = "Closed: Another change was accepted which conflicts with this one";
                        otherComment.ReconcileSubjectId = loginContext.SubjectId;
                        otherComment.SubReviewCommentId = 0;
                        otherComment.MergedCommentId = 0;
                        otherComment.UpdateInDb(trans);

                        if (otherCommentSubReviewCommentId != 0)
                        {
                            int subAffectedCommentReviewId = -1;
                            Comment subAffectedComment = GetComment(trans, otherCommentSubReviewCommentId);
                            if (subAffectedComment != null)
                            {
                                subAffectedCommentReviewId = subAffectedComment.ReviewId;
                            }

                            MergeMasterChangeToSubReview(trans, loginContext, (CommentDTO)otherComment.GetDto(), true, subAffectedCommentReviewId);
                        }
                    }
                    else
                    {                        
                        otherComment.UpdateInDb(trans);
                    }
                         
                    dto.OtherAffectedComment[i] = (CommentDTO)otherComment.GetDto();
                    i++;
                }




                // The attachment is taken from the DTO when it names a positive document id and a
                // non-blank file name, or when both id and name differ from the stored ones. A
                // reopen never changes the attachment.
                if ((dto.AttachDocumentId != 0 && dto.AttachFileName != null && dto.AttachDocumentId > 0 && dto.AttachFileName.Trim() != "" &&!isReopen)
                    || (comment.AttachDocumentId != dto.AttachDocumentId && comment.AttachFileName != dto.AttachFileName && !isReopen))
                {
                    comment.AttachDocumentId = dto.AttachDocumentId;
                    comment.AttachFileName = dto.AttachFileName;
                }

                comment.UpdateInDb(trans);

                // Replies and updates bump the thread head's UpdateDate to the same timestamp.
                // This is skipped when the saved comment is the head itself.
                if (saveMode == SaveMode.REPLY || saveMode == SaveMode.UPDATE)
                {
                    if (existingHead.ObjectId != comment.ObjectId)
                    {
                        // Update the header only if this comment update is not updating the header.
                        existingHead.UpdateDate = now;
                        existingHead.UpdateInDb(trans);
                    }
                }

                // Close the subreview if the action is accept or close
                if (IsProposeChange(comment) && ((IsAccepted(comment.Status) || IsClosed(comment.Status)) || isReopen))
                {
                    
                    bool isNormalClose = (comment.SubReviewCommentId == 0 && IsClosed(comment.Status)) || (isReopen && comment.SubReviewCommentId == 0 && IsClosed(oldStatus));                    
                    
                    int subAffectedCommentReviewId = -1;                    
                    bool isSubReviewClose = (comment.SubReviewCommentId != 0 && IsClosed(comment.Status));

                    if (isSubReviewClose)
                    {
                        Comment subAffectedComment = GetComment(trans, comment.SubReviewCommentId);
                        if (subAffectedComment != null)
                        {
                            subAffectedCommentReviewId = subAffectedComment.ReviewId;
                        }
                    }
                    

                    if (!isNormalClose)
                    {                        
                        // Example: an accepted change passes false here, while a closed change
                        // linked to a sub-review, or any reopen, passes true. The sub-review
                        // comment's review id, when looked up, is passed along and otherwise stays
                        // -1.
                        bool commentIsToBeReopened = isReopen || IsClosed(comment.Status);
                        MergeMasterChangeToSubReview(trans, loginContext, dto, commentIsToBeReopened, subAffectedCommentReviewId);
                    }

                    if (isSubReviewClose)
                    {
                        // After a sub-review close the comment is read back and its sub-review
                        // link is cleared in a separate write.
                        Comment updatedComment = GetComment(trans, comment.ObjectId);
                        updatedComment.SubReviewCommentId = 0;
                        updatedComment.UpdateInDb(trans);
                    }

                }

                // Watches run for every save path; mentions run only for the cases checked in
                // CheckForMentions.
                CheckForWatches(trans, comment, existingHead, review, loginContext.SubjectId);

                CheckForMentions(trans, review, comment, saveMode, isReopen);

                // History is written only when the workgroup's configuration enables
                // CommentHistory. The action is CREATE, REPLY, EDIT for an update left open, or
                // SETSTATUS for the other listed statuses.
                if (_bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.WORKGROUP, loginContext.WorkgroupDTO.ObjectId, "CommentHistory"))
                {
                    commentHistory = (CommentHistory)_businessObjectMgr.CreateBusinessObject(typeof(CommentHistory));
                    commentHistory.CommentId = comment.ObjectId;

                    if (saveMode == SaveMode.NEW)
                    {
                        commentHistory.CommentAction = "CREATE";
                    }
                    else if (saveMode == SaveMode.REPLY)
                    {
                        commentHistory.CommentAction = "REPLY";
                    }
                    else if (saveMode == SaveMode.UPDATE && comment.Status.Equals("O"))
                    {
                        commentHistory.CommentAction = "EDIT";
                    }
                    else if (saveMode == SaveMode.UPDATE && (comment.Status.Equals("O") || comment.Status.Equals("A") || comment.Status.Equals("R") || comment.Status.Equals("W") || comment.Status.Equals("M")))
                    {
                        commentHistory.CommentAction = "SETSTATUS";
                    }

                    commentHistory.SubjectId = loginContext.SubjectId;
                    SaveCommentHistory(trans, commentHistory);
                }

                // For a new comment this is the id given when the business object was created.
                return comment.ObjectId;
            }
            finally
            {
                // This runs on every exit from the try block, including when an exception is
                // thrown after some rows were already written.
                _rdbMgr.DoShortestSleepToEnsureTimeStampUniqueness();
            }
        }

        

        /// <summary>
        /// Mention notifications are queued only online, outside reviews in status "N", for open
        /// comments and for comments not linked to a sub-review.
        /// </summary>
        private void CheckForMentions(RdbTransaction trans, Review review, Comment comment, SaveMode saveMode, bool isReopen)
        {
            if (_bsMgr.IsInOfflineMode())
            {
                // don't send out notification for online comment in offline review

                return;
            }

            if (review.Status == "N")
            {
                return;
            }

            if (!IsOpen(comment.Status))
            {
                return;
            }

            if(comment.SubReviewCommentId != 0)
            {
                // this is a comment in a peer review. don't send notification as the comment will be reported to master review too
                return;
            }

            
            // New comments, replies and plain updates queue a notification, but a reopen does not
            // notify again.
            if (saveMode == SaveMode.NEW || saveMode == SaveMode.REPLY || (saveMode == SaveMode.UPDATE && !isReopen))
            {
                MentionNotifier notifier = new MentionNotifier(_bsMgr.UserManager, _bsMgr.CommentManager, _bsMgr.QueueManager);
                notifier.QueueNotification(trans, (CommentDTO)comment.GetDto());
            }            
        }

        /// <summary>
        /// Queues mention notifications for every comment in each document of the review, one batch
        /// per document, using the given transaction.
        /// </summary>
        public void CheckForMentionsOnReviewStarting(RdbTransaction trans, LoginContext loginContext, Review review)
        {
            IList<Document> documentList = _reviewMgr.ListDocuments(trans, review.ObjectId, true, true);

            foreach (Document doc in documentList)
            {
                IList<Comment> commentList = ListComments(trans, new ListCommentParamsDTO() { DocumentId = doc.ObjectId, ReviewId = review.ObjectId });
                IList<CommentDTO> commentDtoList = BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(commentList);

                MentionNotifier notifier = new MentionNotifier(_bsMgr.UserManager, _bsMgr.CommentManager, _bsMgr.QueueManager);
                notifier.QueueNotification(trans, commentDtoList);
            }
        }

        /// <summary>
        /// Setting ReviewId to itself changes no data, but the database locks every comment row of
        /// that paragraph until the transaction ends, so concurrent saves on the paragraph run one
        /// after another. The return value is the affected row count.
        /// </summary>
        private int LockComments(RdbTransaction trans, int reviewId, int documentId, string paragraphId)
        {
            string sql =
                string.Format("UPDATE T_{0} SET {1}={1} WHERE {1}={2} AND {3}={4} AND {5}={6}",
                    "Comment", "ReviewId", reviewId,
                    "DocumentId", documentId,
                    "ParagraphId", _rdbMgr.AddQuotes(paragraphId));

            return _rdbMgr.UpdateRows(trans, sql);
        }        

        /// <summary>
        /// Runs the copy in its own transaction: it commits only if the copy succeeds, and always
        /// closes the transaction.
        /// </summary>
        public virtual void CopyReviewComments(LoginContext loginContext, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId, WordExtractFilter extractFilter)
        {
            RdbTransaction trans = null;
            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);

                CopyReviewComments(trans, param, toReviewId, toSubReview, documentId, extractFilter);

                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Overload for callers that do not need the last comment number.
        /// </summary>
        public virtual void CopyReviewComments(RdbTransaction trans, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId, WordExtractFilter extractFilter)
        {
            int toReviewLastCommentNumber;
            CopyReviewComments(trans, param, toReviewId, toSubReview, out toReviewLastCommentNumber, documentId, extractFilter);
        }
        
        /// <summary>
        /// A documentId of 0 keeps each copied comment's own document id.
        /// </summary>
        public void CopyReviewComments(RdbTransaction trans, ListCommentParamsDTO param, int toReviewId, bool toSubReview, out int toReviewLastCommentNumber, WordExtractFilter extractFilter)
        {
            CopyReviewComments(trans, param, toReviewId, toSubReview, out toReviewLastCommentNumber, 0, extractFilter);
        }

        /// <summary>
        /// Only comments whose paragraph id is in the extract filter's range are copied.
        /// </summary>
        private IEnumerable<Comment> FilterComments(RdbTransaction trans, ListCommentParamsDTO param, WordExtractFilter extractFilter)
        {
            var allComments = ListComments(trans, param);
            return allComments.Where(c => extractFilter.IsParagraphIdInRange(c.ParagraphId));
        }

        public virtual void CopyReviewComments(RdbTransaction trans, ListCommentParamsDTO param, int toReviewId, bool toSubReview, out int toReviewLastCommentNumber, int documentId, WordExtractFilter extractFilter)
        {
            IEnumerable<Comment> comments = FilterComments(trans, param, extractFilter);
            Dictionary<int, int> commentIdMap = new Dictionary<int,int>();
            DateTime now = DateTime.Now;
            Review toReview = _bsMgr.ReviewManager.GetReview(trans, toReviewId);

            // Top-level comments are numbered on from the target review's last number. For
            // example, a last number of 10 and three top-level comments give 11, 12 and 13, and 13
            // is returned in the out parameter.
            toReviewLastCommentNumber = toReview.LastCommentNumber;

            // New ids are given to all comments first, so the second pass can remap thread and
            // parent links even when a parent comes later. Every thread head and parent must be in
            // the filtered set, otherwise the dictionary lookup throws KeyNotFoundException.
            foreach(Comment comment in comments)
            {
                int originalId = comment.ObjectId;
                comment.AllocateNewObjectId();
                commentIdMap[originalId] = comment.ObjectId;
            }

            foreach (Comment comment in comments)
            {
                bool isReply = false;

                comment.ReviewId = toReviewId;
                comment.ThreadCommentId = commentIdMap[comment.ThreadCommentId];
                
                if (comment.ParentCommentId != 0)
                {
                    isReply = true;
                    comment.ParentCommentId = commentIdMap[comment.ParentCommentId];
                }

                // In a sub-review copy, replies are not written, and top-level comments keep their
                // position and paragraph data but lose author, texts, categories and attachment.
                if (toSubReview)
                {
                    if (isReply)
                    {
                        continue;
                    }
                    else
                    {
                        comment.SubjectId = -1;
                        comment.ReconcileSubjectId = -1;
                        comment.CommentText = string.Empty;                        
                        comment.ReconcileText = string.Empty;
                        comment.CategoryText = string.Empty;
                        comment.ReviewerCategoryText = string.Empty;
                        comment.CommentNumber = 
                            _businessObjectMgr.BSManager.DataStore.LastCommentNumber(toReviewId);

                        if (comment.AttachDocumentId != 0 || comment.AttachFileName != null)
                        {
                            comment.AttachDocumentId = 0;
                            comment.AttachFileName = string.Empty;
                        }
                        comment.PublishToMaster = 3;//comment will be removed after the review is finished

                    }
                }

                if (documentId != 0)
                {
                    comment.DocumentId = documentId;
                }

                // allocation of reply comments' comment numbers are ignored
                if (!isReply)
                {
                    toReviewLastCommentNumber = toReviewLastCommentNumber + 1;
                    comment.CommentNumber = toReviewLastCommentNumber; 
                }
				
                // Each copy is written with its new id and target review, so the source comments
                // stay as they were.
                comment.UpdateInDb(trans);                
            }


            // Likes are copied through the old-to-new id map from the source review named in the
            // parameters.
            CopyReviewLike(trans, commentIdMap, param.ReviewId);
        }
    }
}
