/*
 * Handles the review lifecycle: saving a review with its closeout and completion side effects,
 * copying native Word comments into a child review, creating a subreview from an existing review,
 * deleting (to the recycle bin or by purging), and restoring. Most public methods open a
 * transaction through _rdbMgr, commit it as the last step inside try, and close it in finally, so
 * a throw before the commit leaves the work uncommitted. Completion of a review fans out into
 * completing its subreviews and writing participant audit settings for externally sourced
 * documents. Deletion of the last review in a taskgroup also removes idle members and the
 * taskgroup itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using log4net;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// domain entity that holds Review,Document,Zone,Comment related operation
    /// </summary>
    public partial class ReviewManager : IReviewManager
    {
        /// <summary>
        /// Save/edit a review to database
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="dto">review data</param>
        /// <returns>review id</returns>
        public int SaveReview(LoginContext loginContext, ReviewDTO dto)
        {
            // Declared outside the try so the finally block can reach it; it is still null if
            // GetTransaction throws.
            RdbTransaction trans = null;

            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);

                // The transactional overload does the actual insert or update and returns the id;
                // everything below runs in the same transaction, so the save and its closeout work
                // are committed together.
                int reviewId = SaveReview(trans, loginContext, dto);
                // Status "C" (grouped as closed in ListOwnerReviews) only runs the closeout exit
                // point, while "T" (completed) also completes subreviews and writes audit entries.
                if (dto.Status == "C" || dto.Status == "T")
                {
                    Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup(trans, dto.WorkgroupId);
                    // The lock state comes from the workgroup's external source and reference and
                    // reaches the exit point as its read-only flag.
                    bool isReadOnlyReview = _bsMgr.IsLockedWorkgroup(workgroup.ExtSource, workgroup.ExtRef);
                    SubjectDTO subjectDTO = (SubjectDTO)_bsMgr.UserManager.GetSubject(trans, loginContext.SubjectId, false).GetDto();

                    // Documents are converted to DTOs here because the exit point takes DTO arrays
                    // rather than business objects.
                    IList<Document> docs = ListDocuments(trans, reviewId, true, true);
                    DocumentDTO[] docDTOs = BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(docs).ToArray();
                    _bsMgr.RunCloseoutReviewExitPoint(loginContext, isReadOnlyReview, subjectDTO, docDTOs);

                    if (dto.Status == "T")
                    {
                        // The review is reloaded inside the transaction so that completing its
                        // subreviews sees the state written by the save above.
                        Review review = GetReview(trans, reviewId);
                        review.CompleteAllSubReviews(trans);

                        // A second listing with the first flag false, keeping only documents whose
                        // ExtSource is not blank; only these receive audit entries.
                        IEnumerable<DocumentDTO> filteredDocs = BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(
                            ListDocuments(trans, reviewId, false, true)).Where(d => !string.IsNullOrWhiteSpace(d.ExtSource));

                        DocumentDTO[] externalDocs = filteredDocs.ToArray();
                        if (externalDocs.Length > 0)
                        {
                            // Meanings are looked up once, for the first external document's
                            // source, and that result gates the whole loop; audit entries are
                            // written only when meanings is non-null and the saved review is not
                            // itself a subreview (SubReviewParentId is 0).
                            string[] meanings = _bsMgr.ListMeanings(loginContext, externalDocs[0].ExtSource, true);
                            if (meanings != null && dto.SubReviewParentId == 0)
                            {

                                // Participants are listed once and shared by every document's
                                // audit entries.
                                ParticipantDTO[] participants = BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO>(
                                    ListParticipants(trans, dto.ObjectId, 0, true)).ToArray();

                                // One parameter object is reused for every document; only
                                // IntParam1 changes, so each pass lists the existing
                                // participant-meaning settings of that document.
                                SettingsDTO settingsParams = new SettingsDTO() { RefObjectType = "Participant", EntryName = "ParticipantMeaning" };
                                foreach (DocumentDTO doc in externalDocs)
                                {
                                    // The per-document try means a TaraUserException on one
                                    // document is logged and the loop moves on; any other
                                    // exception leaves the method before the commit.
                                    try
                                    {
                                        settingsParams.IntParam1 = doc.ObjectId;
                                        SettingsDTO[] oldSettings = BusinessObjectManager.BusinessObjectsToDtos<SettingsDTO>(
                                            _bsMgr.SettingsManager.ListSettings(trans, loginContext, settingsParams, 0, SystemSettings.MAX_EXPECTED_ANY, null)).ToArray();
                                        // Existing settings are passed in alongside the
                                        // participants, and the source of the first external
                                        // document is used for every document.
                                        SettingsDTO[] settings = _bsMgr.CreateAuditEntriesForDocument(loginContext, externalDocs[0].ExtSource, dto, participants, oldSettings, doc);

                                        log.Info(string.Format("Wrote audit trail into {0} for document {1} in review {2}", doc.ExtSource, doc.ExtRef, dto.ObjectId));
                                        // The settings are saved in the review's transaction, so
                                        // they are only kept if the final commit is reached.
                                        _bsMgr.SettingsManager.SaveSettings(trans, loginContext, settings, false);
                                    }
                                    catch (TaraUserException ex)
                                    {
                                        // Don't error out if the user couldn't write the audit entries to the document settings
                                        log.Error(ex);
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached only when every step above succeeded; the finally block closes the
                // transaction in both cases.
                _rdbMgr.CommitTransaction(trans);

                return reviewId;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Methods to conditionally copy native comment during review state transition
        /// </summary>
        /// <param name="trans">rdb transaction</param>
        /// <param name="loginContext">login context</param>
        /// <param name="review">review dto</param>
        /// <param name="extractFilter">a set of filter conditions</param>
        public virtual void CopyNativeCommentOnReviewStarting(RdbTransaction trans, LoginContext loginContext, ReviewDTO review, WordExtractFilter extractFilter)
        {
            // The Word-comment import configuration of the review decides whether anything is
            // copied, and it is read inside the caller's transaction.
            ConfigDTO config = _bsMgr.ConfigManager.GetConfiguration(trans, Configs.ObjectType.REVIEW, review.ObjectId, Configs.ConfigImportWordComment);
            if (config.IsIntParam1True)
            {
                // The first review returned by ListChildReviews is used: comments are copied from
                // its ParentReviewId into its ObjectId. With no such review nothing is copied and
                // LastCommentNumber keeps its value.
                Review parent = _bsMgr.ReviewManager.ListChildReviews(trans, review.ObjectId).FirstOrDefault();
                if (parent != null)
                {
                    int lastCommentNumber;
                    // Document id 0 and no DocumentId filter mean comments from all documents are
                    // copied; the out value is the last comment number assigned.
                    _bsMgr.CommentManager.CopyReviewComments(trans, new ListCommentParamsDTO { ReviewId = parent.ParentReviewId }, parent.ObjectId, false, out lastCommentNumber, 0, extractFilter);
                    // Only the passed DTO is updated here; this method writes nothing else itself.
                    review.LastCommentNumber = lastCommentNumber;
                }
            }
        }

        /// <summary>
        /// Methods to conditionally copy native comment for results exports during review progress
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="review">review dto</param>
        /// <param name="documentId">document id</param>
        /// <param name="extractFilter">a set of filter conditions</param>
        public virtual void CopyNativeCommentOnReviewInProgress(LoginContext loginContext, ReviewDTO review, int documentId, WordExtractFilter extractFilter)
        {
            // Unlike the starting variant, this one reads through login-context calls and opens
            // its own transaction below.
            ConfigDTO config = _bsMgr.GetConfiguration(loginContext, Configs.ObjectType.REVIEW, review.ObjectId, Configs.ConfigImportWordComment);
            // The target is the first child review whose status is P, C or O; others are skipped.
            string[] reviewStatuses = { "P", "C", "O" };
            if (config.IsIntParam1True)
            {
                ReviewDTO parent = _bsMgr.ListChildReviews(loginContext, review.ObjectId, false).FirstOrDefault(r => reviewStatuses.Contains(r.Status));
                if (parent != null)
                {
                    // Commit is reached only if the copy and the update both succeed.
                    using (var trans = _bsMgr.RdbManager.GetDisposableRdbTransaction(loginContext, null))
                    {
                        int lastCommentNumber;
                        // The copy is limited to one document, both by the DocumentId filter and
                        // by the documentId argument.
                        _bsMgr.CommentManager.CopyReviewComments((RdbTransaction)trans, new ListCommentParamsDTO { ReviewId = parent.ParentReviewId, DocumentId = documentId }, parent.ObjectId, false, out lastCommentNumber, documentId, extractFilter);
                        // The number is set on the DTO and on the loaded business object, but only
                        // the business object is written back through UpdateInDb.
                        parent.LastCommentNumber = lastCommentNumber;
                        Review parentReview = _bsMgr.ReviewManager.GetReview((RdbTransaction)trans, parent.ObjectId);
                        parentReview.LastCommentNumber = lastCommentNumber;
                        parentReview.UpdateInDb((RdbTransaction)trans);
                        trans.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Method to list reviews for the workgroup
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="trans">rdb transaction</param>
        /// <param name="notStarted">status is not started</param>
        /// <param name="inProgress">status is in progress</param>
        /// <param name="closed">status is closed</param>
        /// <param name="allWorkgroups">list reviews for all workgroups</param>
        /// <param name="includeDocumentFormatName">include document format name</param>
        /// <param name="subjectId">subject id</param>
        /// <param name="workgroupId">workgroup id</param>
        /// <returns>list of reviews</returns>
        protected ReviewDTO[] ListOwnerReviews(LoginContext loginContext, RdbTransaction trans, bool notStarted, bool inProgress, bool closed, bool completed, bool allWorkgroups, bool includeDocumentFormatName, bool isTaskgroup, int subjectId, int workgroupId)
        {
            ListReviewDTO listReviewParams = new ListReviewDTO();
            listReviewParams.ParentReviewId = -1;
            listReviewParams.ReviewType = ReviewType.REVIEW;
            if (!allWorkgroups)
            {
                listReviewParams.WorkgroupId = workgroupId;
            }
            listReviewParams.OwnerId = subjectId;
            listReviewParams.IncludeDeletedReviews = true;
            listReviewParams.IsTaskgroup = isTaskgroup;
            // Each flag adds its status codes; for example notStarted and closed set give
            // ["N","H","S","C"], and all flags false give an empty array.
            List<string> reviewStatus = new List<string>();
            if (notStarted)
            {
                reviewStatus.Add("N");
                reviewStatus.Add("H");
                reviewStatus.Add("S");
            }
            if (inProgress)
            {
                reviewStatus.Add("P");
                reviewStatus.Add("O");
            }
            if (closed)
            {
                reviewStatus.Add("C");
            }
            if (completed)
            {
                reviewStatus.Add("T");
            }
            listReviewParams.Status = reviewStatus.ToArray();
            listReviewParams.IncludeOwnerDto = true;
            listReviewParams.IncludeDocumentFormatName = includeDocumentFormatName;
            int effectiveSubjectId;
            // A system admin is passed as subject 0 to ListReviews, other users as themselves; the
            // OwnerId filter still uses subjectId in both cases.
            if (_businessObjectMgr.BSManager.IsSysAdmin(loginContext))
            {
                effectiveSubjectId = 0;
            }
            else
            {
                effectiveSubjectId = loginContext.SubjectId;
            }
            IList<Review> reviews = _businessObjectMgr.BSManager.ReviewManager.ListReviews(trans, effectiveSubjectId, listReviewParams);
            return BusinessObjectManager.BusinessObjectsToDtos<ReviewDTO>(reviews).ToArray();
        }

        /// <summary>
        /// Method to list participant review
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="trans">rdb transaction</param>
        /// <param name="subjectId">subject Id</param>
        /// <param name="workgroupId">workgroup id</param>
        /// <returns>list of reviews</returns>
        protected ParticipantDTO[] ListParticipantReviews(LoginContext loginContext, RdbTransaction trans, int subjectId, int workgroupId)
        {
            // Review statuses and participant statuses are fixed here rather than passed in by the
            // caller.
            List<string> participantStatus = new List<string>();
            List<string> reviewStatus = new List<string>();
            ListParticipantParamsDTO listParticipantParams = new ListParticipantParamsDTO();
            listParticipantParams.SubjectId = subjectId;
            listParticipantParams.WorkgroupId = workgroupId;
            reviewStatus.Add("P");
            reviewStatus.Add("O");
            reviewStatus.Add("C");
            reviewStatus.Add("T");
            listParticipantParams.ReviewStatus = reviewStatus.ToArray();
            participantStatus.Add("P");
            participantStatus.Add("F");
            participantStatus.Add("N");
            participantStatus.Add("C");
            listParticipantParams.Status = participantStatus.ToArray();
            listParticipantParams.IncludeReviewDto = true;
            listParticipantParams.IncludeOwnerDto = true;
            listParticipantParams.IncludeDocumentFormatName = true;
            listParticipantParams.ReviewType = ReviewType.REVIEW;
            listParticipantParams.SortBy = Participants.SORT_BY_END_DATE;
            int effectiveSubjectId;
            // Both system admins and workgroup monitors are passed as subject 0.
            if (_businessObjectMgr.BSManager.IsSysAdmin(loginContext) || _businessObjectMgr.BSManager.IsWorkgroupMonitor(loginContext))
            {
                effectiveSubjectId = 0;
            }
            else
            {
                effectiveSubjectId = loginContext.SubjectId;
            }
            IList<Participant> participantList = _businessObjectMgr.BSManager.ReviewManager.ListParticipantsBySubject(trans, effectiveSubjectId, listParticipantParams);
            IList<ParticipantDTO> participantDtoList = BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO>(participantList);
            List<ParticipantDTO> filteredParticipantDtoList = new List<ParticipantDTO>();
            foreach (ParticipantDTO participantDto in participantDtoList)
            {
                // Reviews with a multiphase flow are dropped, as are reviews owned by subjectId.
                // The result holds only single-phase reviews where the subject takes part without
                // owning them. This relies on IncludeReviewDto being set so ReviewDTO is filled.
                IReviewFlow reviewFlow = _businessObjectMgr.BSManager.GetReviewFlow(participantDto.ReviewDTO.ReviewFlow);
                if (reviewFlow.IsMultiphase)
                {
                    continue;
                }
                else
                {
                    if (participantDto.ReviewDTO.OwnerId == subjectId)
                    {
                        continue;
                    }
                    filteredParticipantDtoList.Add(participantDto);
                }
            }
            return filteredParticipantDtoList.ToArray();
        }

        /// <summary>
        /// Save a subreview 
        /// </summary>
        /// <returns>subreview id</returns>
        public int SaveSubReview(LoginContext loginContext, int reviewId, int subReviewWorkgroupId)
        {
            // The source review, its documents and the title are read without a transaction,
            // before the transaction below is opened.
            Review review = GetReview((RdbTransaction)null, reviewId);
            ReviewDTO reviewDTO = (ReviewDTO)review.GetDto();
            ReviewDocumentDTO[] reviewDocumentDTO = ListReviewDocumentsForCloning(loginContext, reviewId);
            // A title that does not clash with an existing one is produced through the
            // IsReviewTitleInUsed and TransformTitle callbacks.
            string subReviewTitle = review.GetUniqueSubReviewTitle(
                new Func<String, bool>(IsReviewTitleInUsed),
                new Func<string, string, string, string>(TransformTitle));

            // The caller's own participant zone role on the source review is carried over to the
            // new participant.
            ParticipantDTO participant = GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
            string cloneZoneRole = participant.ReviewZoneRole;

            // Copy Read among us zones
            ListEditDTO editParams = new ListEditDTO();
            editParams.ReviewId = reviewId;
            // The source review's edits are read before the workgroup is changed, so they are
            // still those of the source review.
            EditDTO[] editReviewZoneFilters = _bsMgr.ListEdits(loginContext, editParams);

            // The workgroup is switched only when it differs from the target one, before anything
            // is saved for the subreview.
            if (loginContext.WorkgroupId != subReviewWorkgroupId)
            {
                _bsMgr.ChangeWorkgroup(loginContext, subReviewWorkgroupId);
            }

            int reviewTypeId = 0;

            // reviewTypeId stays 0 unless the workgroup's default review type configuration names
            // one of the ancestor review types.
            List<ReviewTypeDTO> listReviewTypeDTO = _bsMgr.ListAllAncestorReviewTypes(loginContext, subReviewWorkgroupId, true).ToList();
            ConfigDTO configDefaultReviewType = _bsMgr.GetConfiguration(loginContext, Configs.ObjectType.WORKGROUP, subReviewWorkgroupId, Configs.CONFIG_DEFAULT_REVIEW_TYPE);
            if (listReviewTypeDTO.Count > 0 && configDefaultReviewType != null)
            {
                string defaultReviewType = configDefaultReviewType.StringParam1 != null ? configDefaultReviewType.StringParam1.Trim() : string.Empty;
                if (defaultReviewType != string.Empty)
                {
                    // Names are compared trimmed and lowercased with the invariant culture, so a
                    // configured " Peer " matches a type named "peer"; the first match is used.
                    var filteredReviewType = listReviewTypeDTO.Where(rt => rt.ReviewTypeName.Trim().ToLower(CultureInfo.InvariantCulture) == defaultReviewType.Trim().ToLower(CultureInfo.InvariantCulture));
                    if (filteredReviewType.Count() > 0)
                    {
                        ReviewTypeDTO rt = listReviewTypeDTO.Where(rts => rts.ReviewTypeName.Trim().ToLower(CultureInfo.InvariantCulture) == defaultReviewType.Trim().ToLower(CultureInfo.InvariantCulture)).FirstOrDefault();
                        reviewTypeId = rt.ObjectId;
                    }
                }
            }

            // Get Default Independent
            ConfigDTO configDefaultIndependent = _bsMgr.GetConfiguration(loginContext, Configs.ObjectType.WORKGROUP, subReviewWorkgroupId, Configs.CONFIG_DEFAULT_INDEPENDENT);
            // A missing configuration counts as "0", and only the exact string "1" turns
            // independence on, so "1 " gives false.
            string defaultIndependentString = configDefaultIndependent != null ? configDefaultIndependent.StringParam1 : "0";
            bool defaultIndependent = defaultIndependentString == "1";

            RdbTransaction trans = null;

            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);

                // Save review
                ReviewDTO dto = new ReviewDTO();
                dto.ObjectId = 0;
                dto.FolderId = reviewDTO.FolderId;
                dto.ReviewType = reviewDTO.ReviewType;
                dto.ReviewTypeId = reviewTypeId;
                dto.Independent = defaultIndependent;
                // The subreview ends one day before the source review, e.g. a source end date of
                // the 10th gives the 9th.
                dto.EndDate = reviewDTO.EndDate.AddDays(-1);
                // The new review has no parent, but SubReviewParentId ties it to the source
                // review; a nonzero SubReviewParentId marks a subreview in SaveReview and
                // DeleteReview.
                dto.ParentReviewId = Review.NO_PARENT;
                dto.SubReviewParentId = reviewId;
                dto.Title = subReviewTitle;
                dto.Description = reviewDTO.Description;
                int newReviewId = SaveReview(trans, loginContext, dto);

                // Save self as participant
                ParticipantDTO newParticipantDTO = new ParticipantDTO();
                newParticipantDTO.ReviewId = newReviewId;
                newParticipantDTO.SubjectId = loginContext.SubjectId;
                // The role is the new review's owner default role configuration, and status "O" is
                // set for the caller as participant.
                newParticipantDTO.Role = _bsMgr.ConfigManager.GetConfiguration(trans, loginContext, Configs.ObjectType.REVIEW, newReviewId, Configs.CONFIG_OWNER_DEFAULT_ROLE).StringParam1;
                newParticipantDTO.Status = "O";
                newParticipantDTO.ReviewZoneRole = cloneZoneRole;

                int newParticipantID = SaveParticipant(trans, loginContext, newParticipantDTO, false);

                // Assign documents
                ArrayList readAmongUsReviewDocuments = new ArrayList();
                // Each cloned document keeps the source's ReferenceOnly flag and is marked
                // IsClone; all are built first and then written in the same transaction.
                foreach (ReviewDocumentDTO rDoc in reviewDocumentDTO)
                {
                    ReviewDocument newReviewDocument = (ReviewDocument)_businessObjectMgr.CreateBusinessObject(typeof(ReviewDocument));

                    newReviewDocument.DocumentId = rDoc.DocumentId;
                    newReviewDocument.ReviewId = newReviewId;
                    newReviewDocument.ReferenceOnly = rDoc.ReferenceOnly;
                    newReviewDocument.IsClone = true;

                    readAmongUsReviewDocuments.Add(newReviewDocument);
                }

                foreach (ReviewDocument newReviewDocs in readAmongUsReviewDocuments)
                {
                    newReviewDocs.UpdateInDb(trans);
                }

                // Handle Read among us Edit Review Zone
                // - isReviewUnderReadAmongUs flag is false because we will go through some positional update so it doesn't apply
                // - CopyUser flag is true because we have parent -> child behaviour
                if (editReviewZoneFilters != null && editReviewZoneFilters.Length > 0)
                {
                    // Zones are copied only when the source review had edits.
                    _bsMgr.ZoneManager.CopyReviewZones(trans, newReviewId, loginContext.SubjectId, editReviewZoneFilters, true);
                }

                log.DebugFormat("SaveSubReview - SaveReviewMetricsSnapshot for sub-review [ReviewId: {0}]", newReviewId);
                // The metrics snapshot is taken for the target workgroup inside the same
                // transaction, so it is committed with the subreview.
                _bsMgr.ReviewMetricsManager.SaveReviewMetricsSnapshot(trans, loginContext, subReviewWorkgroupId, newReviewId);

                _rdbMgr.CommitTransaction(trans);

                return newReviewId;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// A title is in use when any top-level review of type REVIEW carries it, deleted ones
        /// included; the query runs without a transaction and with subject 0.
        /// </summary>
        private bool IsReviewTitleInUsed(string title)
        {
            ListReviewDTO listReviewDTO = new ListReviewDTO()
            {
                ParentReviewId = Review.NO_PARENT,
                ReviewType = ReviewType.REVIEW,
                Title = title,
                IncludeDeletedReviews = true
            };

            IList<Review> reviews = ListReviews(null, 0, listReviewDTO);

            return reviews.Any();
        }

        /// <summary>
        /// Delete a review
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="reviewId">review id</param>
        public void DeleteReview(LoginContext loginContext, int reviewId)
        {
            // Read without a transaction; the permission check below needs the loaded review.
            Review review = GetReview((RdbTransaction)null, reviewId);
            
            // if user is not owner and it does not have createreview right
            if (!HasParticipantRight(loginContext, review, loginContext.SubjectId, Participant.NO_REVIEW_ZONE, Authorization.PERMISSION_FLAG_CREATEREVIEW) &&
                !_bsMgr.AuthorizationManager.IsSysAdmin(loginContext) &&
                !_bsMgr.AuthorizationManager.IsWorkgroupAdmin(loginContext, loginContext.WorkgroupRole)) // or the user is a workgroup admin
            {
                // Raised unless the caller has the create-review right on the review, is a system
                // admin, or is a workgroup admin.
                throw new TaraUserException(TaraUserExceptionCode.InsufficientAccessRights, BSResource.BSResource194, BSResource.BSResource195 + loginContext.SubjectId + BSResource.BSResource196 + reviewId);
            }

            // get automatic purge SO days
            int days = _bsMgr.ConfigManager.GetConfiguration(null, loginContext, Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, Configs.CONFIG_RECYCLE_PURGE_DAYS).IntParam1;

            // no need to delete subreviews, only completed reviews can have subreviews
            if (days != 0 && review.ParentReviewId == Review.NO_PARENT && review.Deleted == 0)
            {
                // The multiphase flag and whether the review is a subreview (nonzero
                // SubReviewParentId) are passed along to the recycle step.
                SendReviewToRecycleBin(loginContext, reviewId, _bsMgr.GetReviewFlow(review.ReviewFlow).IsMultiphase, days, review.SubReviewParentId != 0);
            }
            else
            {
                PurgeReview(loginContext, reviewId, review);
            }
            log.Debug("Replicate deletion in any external copies of the inbox, review: " + review.ObjectId.ToString());
            // The external inbox is notified after either path, without a transaction.
            _bsMgr.NotifyExternalInboxUpdate(loginContext, null, loginContext.SubjectExtSourceDTO.ExtSource, review.ObjectId);
        }

        private void PurgeReview(LoginContext loginContext, int reviewId, Review review)
        {
            // Participants are listed before the review is deleted and used afterwards for the
            // taskgroup cleanup.
            IList<Participant> participantList = _businessObjectMgr.BSManager.ReviewManager.ListParticipants(null, review.ObjectId, 0, false);
            review.DeleteFromDb(null, loginContext);

            WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(loginContext, review.WorkgroupId);
            // The member and workgroup cleanup below only applies when the review belonged to a
            // taskgroup.
            if (workgroup != null && workgroup.IsTaskgroup)
            {
                foreach (Participant participant in participantList)
                {
                    // Each former participant is checked for owned reviews in every status and for
                    // participant reviews in the same taskgroup.
                    ReviewDTO[] ownerReviews = ListOwnerReviews(loginContext, null, true, true, true, true, false, true, workgroup.IsTaskgroup, participant.SubjectId, review.WorkgroupId);
                    ParticipantDTO[] participantReviews = ListParticipantReviews(loginContext, null, participant.SubjectId, review.WorkgroupId);
                    // Membership is removed only when both lists are null or both are empty; one
                    // null and one empty list leaves the member in place.
                    if ((ownerReviews == null && participantReviews == null) ||
                        (ownerReviews != null && ownerReviews.Length == 0 && participantReviews != null && participantReviews.Length == 0))
                    {
                        WorkgroupMember workgroupMember = _businessObjectMgr.BSManager.WorkgroupManager.GetWorkgroupMember((RdbTransaction)null, participant.SubjectId, review.WorkgroupId);
                        if (workgroupMember != null)
                        {
                            _businessObjectMgr.BSManager.WorkgroupManager.DeleteWorkgroupMember(loginContext, workgroupMember.ObjectId);
                        }
                    }
                }

                // Deleted reviews are included, so the taskgroup is removed only when it holds no
                // top-level reviews at all.
                ListReviewDTO listReviewDTO = new ListReviewDTO()
                {
                    ParentReviewId = Review.NO_PARENT,
                    ReviewType = ReviewType.REVIEW,
                    WorkgroupId = workgroup.ObjectId,
                    IncludeDeletedReviews = true,
                    IsTaskgroup = workgroup.IsTaskgroup
                };
                ReviewDTO[] inboxReviews = ListReviews(loginContext, listReviewDTO);
                if (inboxReviews.Length == 0)
                {
                    _bsMgr.DeleteWorkgroup(loginContext, workgroup.ObjectId, true);
                }
            }
        }

        /// <summary>
        /// Restore a review from the recycle bin.
        /// Restoring a review will also refresh the expire date.
        /// </summary>
        /// <param name="loginContext">login context</param>
        /// <param name="reviewId">review id</param>
        public void RestoreReview(LoginContext loginContext, int reviewId)
        {
            // Acquired before the try, so a failure here never reaches the finally block.
            RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);

            try
            {
                // get the review
                Review review = GetReview((RdbTransaction)null, reviewId);
                IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(review.ReviewFlow);

                // if user is not owner and it does not have createreview right
                if (!HasParticipantRight(loginContext, review, loginContext.SubjectId, Participant.NO_REVIEW_ZONE, Authorization.PERMISSION_FLAG_CREATEREVIEW) &&
                    !_bsMgr.AuthorizationManager.IsSysAdmin(loginContext) &&
                    !_bsMgr.AuthorizationManager.IsWorkgroupAdmin(loginContext, loginContext.WorkgroupRole)) // or the user is a workgroup admin
                {
                    throw new TaraUserException(TaraUserExceptionCode.InsufficientAccessRights, BSResource.BSResource194, BSResource.BSResource195 + loginContext.SubjectId + BSResource.BSResource196 + reviewId);
                }

                // Clears the Deleted flag and stamps the current time through a direct update on
                // T_Review.
                string commandString = "UPDATE T_Review SET UpdateDate = " + _rdbMgr.AddQuotes(DateTime.Now, true)
                            + ", Deleted = 0 WHERE ObjectId = " + reviewId;
                _rdbMgr.UpdateRows(trans, commandString);

                // restore child reviews if any
                IList<Review> reviewList = null;
                // For multiphase flows, deleted child reviews are restored in the same transaction
                // with the same update.
                if (reviewFlow.IsMultiphase)
                {
                    reviewList = _businessObjectMgr.BSManager.ReviewManager.ListDeletedChildReviews(trans, reviewId);
                    foreach (Review childReview in reviewList)
                    {
                        commandString = "UPDATE T_Review SET UpdateDate = " + _rdbMgr.AddQuotes(DateTime.Now, true)
                                  + ", Deleted = 0 WHERE ObjectId = " + childReview.ObjectId;
                        _rdbMgr.UpdateRows(trans, commandString);
                    }


                }

                // clean up automatic purge SO queue
                _bsMgr.QueueManager.DeletePurgeRecycledReviewQueue(trans, reviewId);

                // Unrestore needs to check whether the account has enough license for that review too.
                _bsMgr.CheckLicenseFileCountExceededForReview(trans, reviewId);
                // The license check runs for each restored child as well as the main review, all
                // before the commit.
                if (reviewList != null)
                {
                    foreach (Review childReview in reviewList)
                    {
                        _bsMgr.CheckLicenseFileCountExceededForReview(trans, childReview.ObjectId);
                    }
                }
                log.Debug("Replicate restoration in any external copies of the inbox, review: " + review.ObjectId.ToString());
                // Unlike DeleteReview, the notification here is given the open transaction, and
                // the commit follows it.
                _bsMgr.NotifyExternalInboxUpdate(loginContext, trans, loginContext.SubjectExtSourceDTO.ExtSource, review.ObjectId);
                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }
    }

}
