/*
 * Covers several comment tasks: publishing a sub-review's proposed change to its master review,
 * finding a comment's head comment, checking that a thread is open, sending watch emails, and
 * saving or listing bookmarks and comment likes. When a comment is published,
 * ResolveOriginalTextToPublish sets which original text and which comment go to the master.
 * CommentApplyOriginally and AmendAttachmentInfo build the comment text, and
 * GenerateAttachmentForMasterReview renders a document and saves it as a new attachment. The save
 * methods open a transaction from _rdbMgr, write, commit, and close it in a finally block.
 * SaveCommentLike also runs CheckForWatches inside that same transaction, so queued watch emails
 * and watch-setting updates commit together with the like.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DataAccess = Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

using log4net;
#endregion

namespace Selnomex.Tara.BusinessServices
{
    #region CommentManager class
    /// <summary>
    /// Manages comments.
    /// </summary>
    public partial class CommentManager : ICommentManager
    {
        #region Sub-review Publish handler: Process OriginalText

        /// <summary>
        /// Looks at the master review's newest accepted or outstanding proposed-change comment on
        /// the same paragraph to decide what the sub-review comment carries to the master. A latest
        /// accepted master comment supplies the original text. A latest outstanding one that was
        /// published from this sub-review replaces commentToMaster entirely. Any other outstanding
        /// one supplies only its original text. With no master comments, the earliest accepted
        /// proposed change in the sub-review supplies the original text. publishToMaster comes out
        /// true on every path.
        /// </summary>
        private void ResolveOriginalTextToPublish(RdbTransaction trans, LoginContext loginContext, int curDocumentId,
            ref Selnomex.Tara.BSInterface.DTOs.CommentDTO commentToMaster,
            out bool publishToMaster,
            int subReviewId, int subReviewParentId,
            int curCommentId, string curParagraphId, int attachmentId, string attachmentDoc,
            string constNEXTLINE)
        {
            log.Debug("Sub-review::    START Process original text.");


            // Selects master-review comments of type "P" with status "A" or "O" on
            // commentToMaster's paragraph in the current document. Track-change data is included
            // so the paragraph and original texts read below are populated.
            var listMasterCommentParamsDto = new ListCommentParamsDTO();
            listMasterCommentParamsDto.ReviewId = commentToMaster.ReviewId;
            listMasterCommentParamsDto.DocumentId = curDocumentId;
            listMasterCommentParamsDto.ParagraphId = commentToMaster.ParagraphId;
            listMasterCommentParamsDto.ShowTrackChange = true;
            listMasterCommentParamsDto.Status = new string[] { "A", "O" };
            listMasterCommentParamsDto.CommentTypes = new string[] { "P" };

            

            IList<Selnomex.Tara.BusinessServices.BusinessObjects.Comment> masterComments = ListComments(trans, listMasterCommentParamsDto);

            log.Debug("Sub-review::     masterComments.Count: " + masterComments.Count.ToString());
            // Any master comment means the master already has a proposed change on this paragraph,
            // so the master's state sets the baseline instead of the sub-review's history.
            if (masterComments.Count > 0)
            {
                // Master review can have multiple PC comments with 'Accepted' and 'Outstanding' status.
                var latestComments = from c in masterComments.Cast<Selnomex.Tara.BusinessServices.BusinessObjects.Comment>() orderby c.UpdateDate descending select c;
            
                // Get Master full PC text from latest PC
                var commentMasterPCFullText = latestComments.First();
                



                // Works on a CommentDTO copy of the master comment, because in the
                // previous-publish case this DTO itself is handed back through commentToMaster.
                var lastCommentInMaster = (Selnomex.Tara.BSInterface.DTOs.CommentDTO)commentMasterPCFullText.GetDto();
                // The IsDebugEnabled guard skips building the formatted string when debug logging
                // is off.
                if (log.IsDebugEnabled)
                {
                    if (lastCommentInMaster!=null)
                    {
                        string logstring = string.Format(@"Sub-review::      lastCommentInMaster: id:{0}, status:{1}, SubReviewCommentId:{2}", lastCommentInMaster.ObjectId, lastCommentInMaster.Status, lastCommentInMaster.SubReviewCommentId);
                        log.Debug(logstring);
                        
                    }
                }

                log.Debug(@"Sub-review::     lastCommentInMaster.Status = " + lastCommentInMaster.Status);
                // The master already accepted a change, so its accepted paragraph text becomes the
                // baseline the sub-review change is compared against.
                if ("A" == lastCommentInMaster.Status)
                {
                    commentToMaster.OriginalText = lastCommentInMaster.ParagraphText;
                    publishToMaster = true;
                }
                else
                {
                    bool isPreviousPublishComment = false;
                    // A positive SubReviewCommentId links the master comment back to a sub-review
                    // comment. The link only counts as "published from here" when that sub-review
                    // comment belongs to the current sub-review (subReviewId).
                    if (lastCommentInMaster.SubReviewCommentId > 0)
                    {
                        var subReviewCommentOfMaster = _bsMgr.GetComment(loginContext, lastCommentInMaster.SubReviewCommentId);
                        if (subReviewCommentOfMaster != null && subReviewCommentOfMaster.ReviewId == subReviewId)
                        {
                            isPreviousPublishComment = true;
                        }
                    }

                    log.Debug(@"Sub-review::     isPreviousPublishComment: " + isPreviousPublishComment.ToString());
                    // Republishing from the same sub-review updates the master's existing
                    // outstanding comment instead of adding a second one on the paragraph.
                    if (isPreviousPublishComment)
                    {
                        // Concat comment (if any) of the master with the latest outstanding PC text from the master
                        lastCommentInMaster.ReviewId = subReviewParentId;

                        // Merges the two comment texts without repeating them. Example: master "B"
                        // and sub-review "A" give "A" + constNEXTLINE + "B". A sub-review text
                        // "A\nB" that already contains "B" is used as is. An empty master text
                        // takes the sub-review text. A null sub-review text leaves a non-empty
                        // master text untouched.
                        if (string.IsNullOrEmpty(lastCommentInMaster.CommentText))
                            lastCommentInMaster.CommentText = commentToMaster.CommentText;
                        else
                        {
                            if (commentToMaster.CommentText != null && lastCommentInMaster.CommentText != null)
                            {
                                if (!commentToMaster.CommentText.Contains(lastCommentInMaster.CommentText))
                                    lastCommentInMaster.CommentText = commentToMaster.CommentText + constNEXTLINE + lastCommentInMaster.CommentText;
                                else
                                    lastCommentInMaster.CommentText = commentToMaster.CommentText;
                            }
                        }

                        // Category and paragraph text come from the sub-review comment.
                        // SubReviewCommentId is re-pointed at curCommentId, so a later publish
                        // from this sub-review still finds the link checked above.
                        lastCommentInMaster.CategoryText = commentToMaster.CategoryText;
                        lastCommentInMaster.ReviewerCategoryText = commentToMaster.CategoryText;
                        lastCommentInMaster.ParagraphText = commentToMaster.ParagraphText;
                        lastCommentInMaster.SubReviewCommentId = curCommentId;
                        // Through the ref parameter, the caller's commentToMaster now refers to
                        // the master's DTO, including its ObjectId.
                        commentToMaster = lastCommentInMaster;

                        // Check for linked attachment in the sub-review covered
                        if (attachmentId > 0)
                        {
                            // Attachment fields are overwritten only for a positive attachmentId;
                            // otherwise the master comment keeps whatever attachment it already
                            // had.
                            commentToMaster.AttachDocumentId = attachmentId;
                            commentToMaster.AttachFileName = attachmentDoc;
                        }

                    }
                    else
                    {
                        // The outstanding master change came from somewhere else, so the new
                        // comment keeps the same original text as that change and only that field
                        // is touched.
                        commentToMaster.OriginalText = lastCommentInMaster.OriginalText;
                    }

                    publishToMaster = true;

                }
            }
            else
            {
                // Master review has no change on the particular comment/paragraph. Determine again the original text from 
                // the last accepted comment in the sub-review.
                log.Debug("Sub-review::     No changes in master review. Determine original text from previous accepted PC from current sub-review.");
                // Find all previous (if having) Proposed-Change (Accepted) comment              
                var listSubReviewCommentParamsDto = new ListCommentParamsDTO();
                // Fallback query: accepted head comments of type "P" on the current paragraph
                // inside the sub-review itself.
                listSubReviewCommentParamsDto.ReviewId = subReviewId;
                listSubReviewCommentParamsDto.DocumentId = curDocumentId;
                listSubReviewCommentParamsDto.ParagraphId = curParagraphId;
                listSubReviewCommentParamsDto.HeadCommentsOnly = true;
                listSubReviewCommentParamsDto.ShowTrackChange = true;
                listSubReviewCommentParamsDto.CommentTypes = new string[] { "P" };
                listSubReviewCommentParamsDto.Status = new string[] { "A" };

                IList<Selnomex.Tara.BusinessServices.BusinessObjects.Comment> previousAcceptedPC = ListComments(trans, listSubReviewCommentParamsDto);


                log.Debug("Sub-review::     previousAcceptedPC.Count: " + previousAcceptedPC.Count);
                //modify the original text with previous pc comment
                commentToMaster.OriginalText = previousAcceptedPC.Count == 0 ? string.Empty : (from c in (previousAcceptedPC.Cast<Selnomex.Tara.BusinessServices.BusinessObjects.Comment>()) orderby c.UpdateDate select c).First().OriginalText;

                publishToMaster = true;
            }
            log.Debug("Sub-review::    END Process original text. commentToMaster.OriginalText: " + commentToMaster.OriginalText);
        }

        /// <summary>
        /// With permission, the text is prefixed with the comment author's name formatted through
        /// BSResource329, unless it already starts with BSResource331; the start check also keeps
        /// an already-prefixed text from being prefixed twice. A null text becomes just the prefix
        /// and a space. Without permission, CommentText is returned unchanged, null included.
        /// </summary>
        private string CommentApplyOriginally(LoginContext loginContext, bool permission, Selnomex.Tara.BusinessServices.BusinessObjects.Comment comment)
        {
            log.Debug("Sub-review::     CommentApplyOriginally permission: " + permission.ToString());

            if (permission)
            {
                string strAcceptedComment = BSResource.BSResource331.ToString();
                if (!String.IsNullOrEmpty(comment.CommentText) && comment.CommentText.StartsWith(strAcceptedComment))
                {
                    return comment.CommentText;
                }
                else
                {
                    // The subject is looked up by the comment's SubjectId, not by the logged-in
                    // subject, so the prefix names the comment's author.
                    Selnomex.Tara.BSInterface.DTOs.SubjectDTO dto = _bsMgr.GetSubject(loginContext, comment.SubjectId);
                    string SubjectPrefix = string.Format(BSResource.BSResource329, dto.FullName);
                    string originalComment = string.IsNullOrEmpty(comment.CommentText) ? String.Empty : comment.CommentText;
                    return SubjectPrefix + " " + originalComment;
                }
            }
            else
            {
                return comment.CommentText;
            }

        }

        /// <summary>
        /// Example: "Fix typo" with "spec.docx" gives "Fix typo (" + BSResource.AttachedDocument +
        /// ":spec.docx)".
        /// </summary>
        private string AmendAttachmentInfo(string originalComment, string attachmentDoc)
        {
            return String.Format("{0} ({1}:{2})", originalComment, BSResource.AttachedDocument, attachmentDoc);
        }

        /// <summary>
        /// Renders the attached document in its original format with markup, editing, bookmarks and
        /// paragraph ids turned off, then saves the rendered bytes as a new comment attachment and
        /// returns its id. Any exception is logged and turned into a return value of 0, so 0 is the
        /// only failure signal a caller gets.
        /// </summary>
        private int GenerateAttachmentForMasterReview(RdbTransaction trans, LoginContext loginContext,
                    int reviewId, int attachDocumentId, string attachFileName)
        {
            log.Debug("Sub-review::      Process GenerateAttachmentForMasterReview.");

            try
            {
                //Resize and Convert Document to HTML
                DocMarkUpParamsDTO docOptions = new DocMarkUpParamsDTO
                {
                    
                };
                // These options give a plain, read-only rendering with page borders and the
                // editing toolbar off, so the saved attachment shows only document content.
                docOptions.IsTabletModeAllowed = false;
                docOptions.DocumentId = attachDocumentId;
                docOptions.ReviewId = reviewId;
                docOptions.OrigFormat = true;
                docOptions.ShowMarkup = false;
                docOptions.ShowEdit = false;
                docOptions.ShowBookmark = false;
                docOptions.ShowEditDownload = false;
                docOptions.EditId = 0;
                docOptions.IncludeParagraphIds = false;
                docOptions.ReconReport = false;
                docOptions.SavedEditZone = false;
                docOptions.EditVersion = 0;
                docOptions.IsInOfflineMode = _bsMgr.IsInOfflineMode();
                docOptions.ModificationCount = 0;
                docOptions.Vid = String.Empty;
                docOptions.HighlightParagraph = false;
                docOptions.InlineEditing = "ToolbarOff";
                docOptions.ShowPageBorders = true;
                docOptions.ListCommentParamsDTO = null;
                // The whole rendered output is buffered in memory, and ToArray below copies it
                // into the file content.
                System.IO.MemoryStream contents = new System.IO.MemoryStream();
                _bsMgr.GetDocumentContents(loginContext, docOptions, contents);

                // Save the file to sub-review as attachment which linked to DP
                Selnomex.Tara.BusinessServices.BusinessObjects.Document masterDocs = _bsMgr.ReviewManager.GetDocument(trans, attachDocumentId);
                DocumentDTO dtoNewAttachment = new DocumentDTO();
                dtoNewAttachment.ReviewId = 0;
                dtoNewAttachment.ContentType = masterDocs.ContentType;
                dtoNewAttachment.FileName = attachFileName;
                FileContentDTO fileContent = new FileContentDTO();
                fileContent.Data = contents.ToArray();
                fileContent.FileName = attachFileName;
                // Save to target file
                return _bsMgr.ReviewManager.SaveCommentAttachment(loginContext, dtoNewAttachment, new FileContentDTO[] { fileContent });

            }
            catch (Exception ex)
            {
                log.Error(ex);
                return 0;
            }
        }


        #endregion


        /// <summary>
        /// Gets the head comment for the specified comment.
        /// </summary>
        /// <param name="comment">The current comment.</param>
        /// <returns>The comment.</returns>
        public Selnomex.Tara.BusinessServices.BusinessObjects.Comment GetHeadComment(
                Selnomex.Tara.BusinessServices.BusinessObjects.Comment comment)
        {
            // Passes a null transaction, so the lookup runs outside any caller transaction.
            return this.GetHeadComment((Selnomex.Tara.BusinessServices.Rdb.RdbTransaction)null, comment);
        }


        /// <summary>
        /// Gets the head comment for the specified comment.
        /// </summary>
        /// <param name="trans">The database transaction.</param>
        /// <param name="comment">The current comment.</param>
        /// <returns>The comment.</returns>
        public Selnomex.Tara.BusinessServices.BusinessObjects.Comment GetHeadComment(
            Selnomex.Tara.BusinessServices.Rdb.RdbTransaction trans,
                Selnomex.Tara.BusinessServices.BusinessObjects.Comment comment)
        {
            Selnomex.Tara.BusinessServices.BusinessObjects.Comment headComment;
            // A ParentCommentId of 0 marks a thread's first comment, which is its own head.
            // Replies are resolved through ThreadCommentId, not by walking up parent links.
            if (comment.ParentCommentId == 0)
            {
                headComment = comment;
            }
            else
            {
                headComment = this.GetComment(trans, comment.ThreadCommentId);
            }
            return headComment;
        }

        /// <summary>
        /// True when the thread's head comment has type "P", the proposed-change type used by the
        /// publish queries above.
        /// </summary>
        private bool HeadCommentIsAProposedChange(RdbTransaction trans, Selnomex.Tara.BusinessServices.BusinessObjects.Comment comment)
        {
            var headComment = this.GetHeadComment(trans, comment);
            if (headComment.CommentType == "P")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Throws CommentThreadNotOpen with BSResource122 when there is no head comment, and with
        /// BSResource123 when its status is anything other than "O".
        /// </summary>
        private void CheckThreadOpen(Selnomex.Tara.BusinessServices.BusinessObjects.Comment headComment)
        {
            if (headComment == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.CommentThreadNotOpen, BSResource.BSResource122, (string)null);
            }
            if (!headComment.Status.Equals("O"))
            {
                throw new TaraUserException(TaraUserExceptionCode.CommentThreadNotOpen, BSResource.BSResource123, (string)null);
            }
        }

        // Rule 85: Non-approver subscribed to watching this bookmark/comment will always be notified via email.
        private void CheckForWatches(RdbTransaction trans, Selnomex.Tara.BusinessServices.BusinessObjects.Comment comment,
            Selnomex.Tara.BusinessServices.BusinessObjects.Comment headComment,
            Review review, int subjectId)
        {
            // Returns without doing anything when email is disabled for the review.
            if (!this._bsMgr.ConfigManager.CanSendEmailsForReview(trans, (LoginContext)null, review.ObjectId))
                return;
            // Only participants who can view the head comment are eligible, and their subject ids
            // limit the settings query below.
            IEnumerable<Participant> myProcessors = this._bsMgr.ReviewManager.ListParticipantWhoCanView(trans, headComment, review, false);
            StringBuilder queryStringBuilder = new StringBuilder();
            // Joins Settings to T_Participant to find "Watch" entries on this review's
            // participants, excluding the acting subject. An entry must have IntParam2 = 1 and a
            // non-zero IntParam1. Example: viewers with subjects 4 and 7 add "p.SubjectId IN
            // (4,7)".
            queryStringBuilder.Append("p.ReviewId = ").Append((object)review.ObjectId).Append(" AND p.SubjectId <> ").Append(subjectId).Append(" AND s.RefObjectType = ").Append(this._rdbMgr.AddQuotes("Participant")).Append(" AND s.RefObjectId = p.ObjectId").Append(" AND s.EntryName = ").Append(this._rdbMgr.AddQuotes("Watch")).Append(" AND s.IntParam2 = 1").Append(" AND s.IntParam1 <> ").Append(0).Append(" AND p.SubjectId IN ").Append(string.Format("({0})", (object)string.Join<int>(",", myProcessors.Select<Participant, int>((Func<Participant, int>)(p => p.SubjectId)))));
            IList<DataAccess.DataRecord> recordList = this._bsMgr.DataStore.GetRecordList(trans, "Settings", "s", "T_Participant p", queryStringBuilder.ToString(), (DataAccess.OrderByElement[])null);
            // With no matching watches, the participant list is never loaded.
            if (recordList.Count == 0)
                return;
            // Keyed by participant ObjectId, because the query ties each setting's RefObjectId to
            // p.ObjectId.
            List<Participant> list = this._bsMgr.ReviewManager.ListParticipants(trans, review.ObjectId, 0, false).Cast<Participant>().ToList<Participant>();
            Dictionary<int, Participant> dictionary = list.ToDictionary<Participant, int, Participant>((Func<Participant, int>)(p => p.ObjectId), (Func<Participant, Participant>)(p => p));
            List<Selnomex.Tara.BusinessServices.BusinessObjects.Comment> comments = (List<Selnomex.Tara.BusinessServices.BusinessObjects.Comment>)null;
            // The paragraph's comments are loaded lazily, at most once per call, on the first
            // watcher that needs them. The closure checks whether the participant's subject wrote
            // any comment on the comment's paragraph.
            Func<Participant, bool> hasCommentedOnParagraph = (Func<Participant, bool>)(p =>
         {
             if (comments == null)
             {
                 ListCommentParamsDTO listCommentParamsDto = new ListCommentParamsDTO();
                 listCommentParamsDto.ParagraphId = comment.ParagraphId;
                 listCommentParamsDto.ReviewId = comment.ReviewId;
                 listCommentParamsDto.DocumentId = comment.DocumentId;
                 comments = this.ListComments(trans, listCommentParamsDto).Cast<Selnomex.Tara.BusinessServices.BusinessObjects.Comment>().ToList<Selnomex.Tara.BusinessServices.BusinessObjects.Comment>();
             }
             return comments.Exists((Predicate<Selnomex.Tara.BusinessServices.BusinessObjects.Comment>)(c => c.SubjectId == p.SubjectId));
         });
            IList<Selnomex.Tara.BusinessServices.BusinessObjects.Settings> objectList = this._businessObjectMgr.RecordListToObjectList<Selnomex.Tara.BusinessServices.BusinessObjects.Settings>(recordList);
            foreach (Selnomex.Tara.BusinessServices.BusinessObjects.Settings settings in (IEnumerable<Selnomex.Tara.BusinessServices.BusinessObjects.Settings>)objectList)
            {
                bool notify = false;
                Participant participant = dictionary[settings.RefObjectId];
                // IntParam1 1 notifies only participants who commented on this paragraph.
                // IntParam1 2 always notifies. Any other non-zero value leaves notify false.
                if (settings.IntParam1 == 1)
                    notify = hasCommentedOnParagraph(participant);
                else if (settings.IntParam1 == 2)
                    notify = true;
                // A head comment with SubjectId -1 sends -1 as the acting subject in the email
                // instead of the caller's subject.
                int actingSubjectId = subjectId;
                if (headComment.SubjectId == -1)
                    actingSubjectId = -1;
                if (notify)
                {
                    // After the email is queued, IntParam2 is cleared and saved in the same
                    // transaction, so the IntParam2 = 1 filter skips this watch on later calls
                    // while it stays 0.
                    this._bsMgr.QueueManager.QueueSendReviewEmail(trans, review.ObjectId, 0, (string)null, review.OwnerId, participant.ObjectId, participant.SubjectId, "Watch", actingSubjectId, (string)null, (string)null);
                    settings.IntParam2 = 0;
                    settings.UpdateInDb(trans);
                }
            }
        }





        #region Bookmark Operations

        /// <summary>
        /// Saves the bookmark.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="dto">The bookmark attributes.</param>
        /// <returns>The bookmark's object id.</returns>
        public int SaveBookmark(LoginContext loginContext, BookmarkDTO dto)
        {
            BookmarkDTO bookmarkDTO = dto;
            // One timestamp is used for the update date in both branches.
            DateTime now = DateTime.Now;
            Selnomex.Tara.BusinessServices.BusinessObjects.Review review = this._reviewMgr.GetReview((RdbTransaction)null, bookmarkDTO.ReviewId);
            Bookmark bookmark;
            // An ObjectId of 0 creates a new bookmark owned by the caller; any other value edits
            // an existing one.
            if (bookmarkDTO.ObjectId == 0)
            {
                bookmark = (Bookmark)this._businessObjectMgr.CreateBusinessObject(typeof(Bookmark));
                bookmark.DocumentId = bookmarkDTO.DocumentId;
                bookmark.ReviewId = bookmarkDTO.ReviewId;
                bookmark.ParagraphId = bookmarkDTO.ParagraphId;
                bookmark.SubjectId = loginContext.SubjectId;
                bookmark.Title = bookmarkDTO.Title;
                bookmark.BookmarkText = bookmarkDTO.BookmarkText;
                bookmark.PublicView = bookmarkDTO.PublicView;
                bookmark.UpdateDate = now;
            }
            else
            {
                // Only the subject who owns the bookmark may edit it. Document, review and
                // paragraph stay fixed on edit; only title, text, visibility and date change.
                bookmark = this.GetBookmark((RdbTransaction)null, bookmarkDTO.ObjectId);
                if (bookmark.SubjectId != loginContext.SubjectId)
                    throw new TaraUserException(TaraUserExceptionCode.UserNotAllowed, BSResource.BSResource124, (string)null);
                bookmark.Title = bookmarkDTO.Title;
                bookmark.BookmarkText = bookmarkDTO.BookmarkText;
                bookmark.PublicView = bookmarkDTO.PublicView;
                bookmark.UpdateDate = now;
            }
            // A throw from UpdateInDb skips the commit, and CloseTransaction runs in every case.
            RdbTransaction trans = (RdbTransaction)null;
            try
            {
                trans = this._rdbMgr.GetTransaction(loginContext);
                bookmark.UpdateInDb(trans);
                this._rdbMgr.CommitTransaction(trans);
                // The id is read after UpdateInDb, so a new bookmark returns the id it received on
                // save.
                return bookmark.ObjectId;
            }
            finally
            {
                this._rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Gets the bookmark with the specified id.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="bookmarkId">The bookmark object id.</param>
        /// <returns>The bookmark attributes.</returns>
        public BookmarkDTO GetBookmark(LoginContext loginContext, int bookmarkId)
        {
            // A missing bookmark returns null instead of throwing.
            Bookmark bookmark = this.GetBookmark((RdbTransaction)null, bookmarkId);
            if (bookmark == null)
                return (BookmarkDTO)null;
            return (BookmarkDTO)bookmark.GetDto();
        }

        /// <summary>
        /// Gets the bookmark with the specified id.
        /// </summary>
        /// <param name="trans">The database transaction.</param>
        /// <param name="bookmarkId">The bookmark object id.</param>
        /// <returns>The bookmark.</returns>
        public Bookmark GetBookmark(RdbTransaction trans, int bookmarkId)
        {
            return (Bookmark)this._businessObjectMgr.GetBusinessObject(trans, typeof(Bookmark), bookmarkId);
        }

        /// <summary>
        /// Deletes the bookmark with the specified id.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="bookmarkId">The bookmark id.</param>
        public void DeleteBookmark(LoginContext loginContext, int bookmarkId)
        {
            // Unlike GetBookmark, a missing bookmark is an error here (BookmarkNotExists).
            Bookmark bookmark = this.GetBookmark((RdbTransaction)null, bookmarkId);
            if (bookmark == null)
                throw new TaraUserException(TaraUserExceptionCode.BookmarkNotExists, BSResource.BSResource125, (string)null);
            bookmark.DeleteFromDb((RdbTransaction)null, loginContext);
        }

        /// <summary>
        /// Gets a list of bookmarks.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="listBookmarkParamsDto">Bookmark list parameters.</param>
        /// <returns>A list of bookmarks.</returns>
        public BookmarkDTO[] ListBookmarks(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            // RestrictIndependentReview receives the parameter object before it reaches the query.
            this.RestrictIndependentReview(loginContext, listBookmarkParamsDto);
            IList<Bookmark> list = this.ListBookmarks((RdbTransaction)null, listBookmarkParamsDto);
            // Converts the business objects to DTOs and returns them as an array.
            return BusinessObjectManager.BusinessObjectsToDtos<BookmarkDTO>((IEnumerable<Bookmark>)list).ToArray<BookmarkDTO>();
        }

        /// <summary>
        /// List bookmark history
        /// </summary>
        public BookmarkDTO[] ListBookmarkHistory(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            // Same flow as ListBookmarks, but reads bookmark history.
            this.RestrictIndependentReview(loginContext, listBookmarkParamsDto);
            IList<Bookmark> list = this.ListBookmarkHistory((RdbTransaction)null, listBookmarkParamsDto);
            return BusinessObjectManager.BusinessObjectsToDtos<BookmarkDTO>((IEnumerable<Bookmark>)list).ToArray<BookmarkDTO>();
        }

        #endregion

        #region CommentLike Operation
        /// <summary>
        /// Save comment like
        /// </summary>
        public int SaveCommentLike(LoginContext loginContext, CommentLikeDTO dto)
        {
            // Checks run in this order: the comment exists, it is open, the subject is a
            // participant, a permission is picked from the review status, the right is checked,
            // and for edits the caller owns the like.
            Selnomex.Tara.BusinessServices.BusinessObjects.Comment comment = this.GetComment((RdbTransaction)null, dto.CommentId);
            if (comment == null)
                throw new TaraUserException(TaraUserExceptionCode.CommentNotExists, BSResource.BSResource320, (string)null);
            if (!IsOpen(comment.Status))
                throw new TaraUserException(TaraUserExceptionCode.RecordNotInExpectedStatus, BSResource.CannotAgreeDisagreeWhenCommentIsNotOpen, (string)null);
            Selnomex.Tara.BusinessServices.BusinessObjects.Review review = this._reviewMgr.GetReview((RdbTransaction)null, comment.ReviewId);
            ParticipantDTO participant = this._bsMgr.GetParticipant(loginContext, review.ObjectId, dto.SubjectId, true);
            if (participant == null)
                throw new TaraUserException(TaraUserExceptionCode.UserNotAllowed, BSResource.BSResource322, string.Format(BSResource.BSResource323, (object)loginContext.SubjectId, (object)review.ObjectId));
            bool isAuthor = this._bsMgr.AuthorizationManager.HasRequiredPermission("Review", participant.Role, "AUTHOR");
            string permission;
            // Example: review status "P" or "O" and a non-author need "COMMENT". An author in
            // those statuses, or anyone in another status except "T", needs "AUTHOR". Status "T"
            // throws ReviewIsNotPublished.
            if ((review.Status.Equals("P") || review.Status.Equals("O")) && !isAuthor)
                permission = "COMMENT";
            else if (!review.Status.Equals("T"))
                permission = "AUTHOR";
            else
                throw new TaraUserException(TaraUserExceptionCode.ReviewIsNotPublished, BSResource.BSResource321, (string)null);
            if (!this._reviewMgr.HasParticipantRight(loginContext, review, loginContext.SubjectId, 0, permission))
                throw new TaraUserException(TaraUserExceptionCode.UserNotAllowed, BSResource.BSResource322, string.Format(BSResource.BSResource323, (object)loginContext.SubjectId, (object)review.ObjectId));
            CommentLike commentLike;
            // An ObjectId of 0 creates a like for dto.SubjectId. An existing like may only be
            // changed by the subject who owns it.
            if (dto.ObjectId == 0)
            {
                commentLike = (CommentLike)this._businessObjectMgr.CreateBusinessObject(typeof(CommentLike));
                commentLike.CommentId = dto.CommentId;
                commentLike.SubjectId = dto.SubjectId;
                commentLike.CreateDate = DateTime.Now;
            }
            else
            {
                commentLike = this.GetCommentLike((RdbTransaction)null, dto.ObjectId);
                if (commentLike.SubjectId != loginContext.SubjectId)
                    throw new TaraUserException(TaraUserExceptionCode.UserNotAllowed, BSResource.BSResource324, (string)null);
            }
            // Likes and UpdateDate are set on both paths, so an edit can change the value of an
            // existing like.
            commentLike.Likes = dto.Likes;
            commentLike.UpdateDate = DateTime.Now;
            RdbTransaction trans = (RdbTransaction)null;
            try
            {
                trans = this._rdbMgr.GetTransaction(loginContext);
                commentLike.UpdateInDb(trans);
                // The head comment and watch notifications are processed inside the like's
                // transaction, so they commit or are skipped together with it.
                Selnomex.Tara.BusinessServices.BusinessObjects.Comment headComment = this.GetHeadComment(trans, comment);
                this.CheckForWatches(trans, comment, headComment, review, loginContext.SubjectId);
                this._rdbMgr.CommitTransaction(trans);
                return commentLike.ObjectId;
            }
            finally
            {
                this._rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Gets a comment like dto
        /// </summary>
        public CommentLikeDTO GetCommentLike(LoginContext loginContext, int commentLikeId)
        {
            // A missing like returns null.
            CommentLike commentLike = this.GetCommentLike((RdbTransaction)null, commentLikeId);
            if (commentLike == null)
                return (CommentLikeDTO)null;
            return (CommentLikeDTO)commentLike.GetDto();
        }

        /// <summary>
        /// Gets a comment like
        /// </summary>
        public CommentLike GetCommentLike(RdbTransaction trans, int commentLikeId)
        {
            return (CommentLike)this._businessObjectMgr.GetBusinessObject(trans, typeof(CommentLike), commentLikeId);
        }

        /// <summary>
        /// Gets a comment like dto by comment and subject id
        /// </summary>
        public CommentLikeDTO GetCommentLikeBySubject(LoginContext loginContext, int commentId, int subjectId)
        {
            // Returns null when the subject has no like on the comment.
            CommentLike commentLike = this.GetCommentLikeBySubject((RdbTransaction)null, commentId, subjectId);
            if (commentLike == null)
                return (CommentLikeDTO)null;
            return (CommentLikeDTO)commentLike.GetDto();
        }

        /// <summary>
        /// Gets a comment like
        /// </summary>
        public CommentLike GetCommentLikeBySubject(RdbTransaction trans, int commentId, int subjectId)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Builds a filter such as "CommentId=5 AND SubjectId=12" for comment 5 and subject 12,
            // and loads the matching like through it.
            stringBuilder.Append("CommentId").Append("=").Append(commentId).Append(" AND ").Append("SubjectId").Append("=").Append(subjectId);
            return (CommentLike)this._businessObjectMgr.GetBusinessObject(trans, typeof(CommentLike), stringBuilder.ToString());
        }
        #endregion
    }
    #endregion
}
