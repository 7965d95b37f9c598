/*
 * Handles saving reviews, checking participant and administrator rights, and building compare
 * links between document versions. SaveReview either creates a review (checking workgroup
 * permission and license use, and copying the parent review's documents) or updates one (checking
 * rights, mandatory metrics and completion). It then copies the DTO fields, sets the review type
 * and template date, and persists the review. SaveAutoLink and CreateDiffDocument write paired
 * "compare link" Settings rows on documents; GetAutoLink reads them back to find the linked
 * review. The HasParticipantRight overloads all end in one ordered check that can fall back to
 * HasExecutiveParticipantRight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Caching;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Template;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    public partial class ReviewManager : IReviewManager
    {
        /// <summary>
        /// Creates the review when dto.ObjectId is 0 and otherwise loads and updates the stored
        /// one, returning the review's ObjectId either way. forceReopen lets a completed review be
        /// updated even when the automatic reopen case below does not apply.
        /// </summary>
        public virtual int SaveReview(RdbTransaction trans, LoginContext loginContext, ReviewDTO dto, bool forceReopen)
        {
            Review review;
            // Stays null for a new review; UpdateTemplateUpdateDate reads null as "new" and always
            // stamps the template date.
            DataRecord originalDataRecord = null;
            // Set only when a completed review is being reopened with every other field unchanged;
            // it skips the completion check and later triggers the license file count check.
            var shouldPostReOpenNote = false;
            var needToCheckLicenseFileCount = false;
            if (dto.ObjectId == 0)
            {
                // A new review needs the create-review flag on the caller's workgroup role;
                // without it a NoPermission exception carries the subject and workgroup ids.
                if (!_bsMgr.HasRequiredPermission(loginContext, Authorization.PERMISSION_TYPE_WORKGROUP, loginContext.WorkgroupRole, Authorization.PERMISSION_FLAG_CREATEREVIEW))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoPermission, BSResource.BSResource241, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource242 + loginContext.WorkgroupId);
                }

                // The workgroup's default owner role is what CheckCanUserConsumeLicense is tested
                // against, because the creator becomes the owner.
                var defaultRole = _bsMgr.ConfigManager.GetConfiguration(trans, loginContext, ObjectType.WORKGROUP, loginContext.WorkgroupId, CONFIG_OWNER_DEFAULT_ROLE).StringParam1;
                var licenseFile = _bsMgr.GetLicenseFileForSubject(loginContext, loginContext.SubjectId);
                // License consumption is checked only for subjects whose license type is active;
                // other license types skip the check.
                if (licenseFile.SelleTraLicenseType == LicenseFiles.LICENSE_TYPE_ACTIVE)
                {
                    _bsMgr.CheckCanUserConsumeLicense(trans, loginContext.SubjectId, defaultRole, dto.ReviewType);
                }

                review = (Review)_businessObjectMgr.CreateBusinessObject(typeof(Review));
                review.OwnerId = loginContext.SubjectId;
                review.WorkgroupId = loginContext.WorkgroupId;
                review.LastCommentNumber = 0;
                review.Deleted = 0;
                // An empty or null ReviewType falls back to the plain review type, and a FolderId
                // of 0 to NO_FOLDER.
                review.ReviewType = string.IsNullOrEmpty(dto.ReviewType) ? Reviews.REVIEWTYPE_REVIEW : dto.ReviewType;

                review.FolderId = (dto.FolderId != 0) ? dto.FolderId : Folders.NO_FOLDER;
                // A ParentReviewId of 0 is stored as -1; the branch below tests for -1, not 0, to
                // decide whether there is a parent.
                review.ParentReviewId = (dto.ParentReviewId == 0) ? -1 : dto.ParentReviewId;
                review.CreateDate = DateTime.Now;

                // A child review starts with one ReviewDocument per document of its parent,
                // copying the document id and the ReferenceOnly and IsClone flags.
                if (review.ParentReviewId != -1)
                {
                    var list = ListReviewDocuments(trans, review.ParentReviewId, true, true);

                    foreach (var o in list)
                    {
                        var rd = (ReviewDocument)_businessObjectMgr.CreateBusinessObject(typeof(ReviewDocument));
                        rd.DocumentId = o.DocumentId;
                        rd.ReferenceOnly = o.ReferenceOnly;
                        rd.IsClone = o.IsClone;
                        rd.ReviewId = review.ObjectId;
                        rd.UpdateInDb(trans);
                    }
                }
            }
            else
            {
                review = GetReview(trans, dto.ObjectId);
                // The snapshot is taken before any DTO field is applied, so
                // UpdateTemplateUpdateDate can tell whether this save changed anything.
                originalDataRecord = review.CloneDataRecord();

                // The participant right check applies only to reviews of the plain review type; a
                // sysadmin passes even without the right.
                if (review.ReviewType == Reviews.REVIEWTYPE_REVIEW && !HasParticipantRight(loginContext, review, loginContext.SubjectId, 0, Authorization.PERMISSION_FLAG_CREATEREVIEW))
                {
                    if (!_bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.InvalidUser, BSResource.BSResource243, BSResource.BSResource244 + loginContext.SubjectId + BSResource.BSResource245 + dto.ObjectId);
                    }
                }
                // Moving a review to status "T" is refused while any mandatory review metric is
                // still empty.
                if (dto.Status == "T" && _bsMgr.ReviewMetricsManager.HasEmptyMandatoryReviewMetrics(review.ObjectId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.ReviewTypeMetricsInvalid, BSResource.ReviewMetricsIsRequired, "");
                }
                // Status "T" marks a completed review. It is reopened without error only when the
                // DTO asks for "P", all twelve compared fields match the stored review, and the
                // review's reopen configuration is enabled.
                if (review.Status == "T")
                {
                    if (dto.Status == "P")
                    {
                        if (review.Title == dto.Title &&
                            review.Description == dto.Description &&
                            review.StartDate == dto.StartDate &&
                            review.EndDate == dto.EndDate &&
                            review.Independent == dto.Independent &&
                            review.Duration == dto.Duration &&
                            review.OwnerId == dto.OwnerId &&
                            review.FolderId == dto.FolderId &&
                            review.ParentReviewId == dto.ParentReviewId &&
                            review.ReviewType == dto.ReviewType &&
                            review.WorkgroupId == dto.WorkgroupId &&
                            review.ReviewTypeId == dto.ReviewTypeId)
                        {
                            var isFinalised = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, review.ObjectId, CONFIG_REOPEN_REVIEW);
                            if (isFinalised)
                            {
                                    shouldPostReOpenNote = true;
                            }
                        }
                    }

                    // In every other case a completed review blocks the update unless forceReopen
                    // is set.
                    if (!shouldPostReOpenNote && !forceReopen)
                        CheckReviewNotComplete(review, BSResource.CannotUpdateReviewAsReviewCompleted);
                }

                // The owner changes only when dto.OwnerId is non-zero and that subject is already
                // a participant of this review; otherwise the current owner is kept.
                var currentOwner = ParticipantMgr.GetParticipant(trans, dto.ObjectId, dto.OwnerId);
                if ((dto.OwnerId != 0) && (currentOwner != null))
                {
                    review.OwnerId = dto.OwnerId;
                }

                review.WorkgroupId = dto.WorkgroupId;
                review.FolderId = dto.FolderId;
                // For an existing review, WorkgroupId, FolderId and CreateDate are taken from the
                // DTO as given, with none of the defaults used on creation.
                review.CreateDate = dto.CreateDate;

                // Whether UpdateReview must check the license file count depends on the review's
                // failed-document configuration.
                needToCheckLicenseFileCount = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, review.ObjectId, CONFIG_REVIEW_FAILED_DOCUMENT);
            }

            review.Title = dto.Title;
            review.Description = dto.Description;
            review.StartDate = dto.StartDate;
            review.CloseDate = dto.CloseDate;
            review.CompleteDate = dto.CompleteDate;
            review.EndDate = dto.EndDate;
            review.Independent = dto.Independent;
            review.SubReviewParentId = dto.SubReviewParentId;
            review.Duration = dto.Duration;
            review.IsPublic = dto.IsPublic;
            // The order is required: the fields and the review type are set first, so
            // UpdateTemplateUpdateDate compares the final values against the snapshot before
            // UpdateReview receives the review.
            UpdateReviewType(trans, loginContext, review, dto);
            UpdateTemplateUpdateDate(dto, originalDataRecord, review);
            UpdateReview(trans, review, dto.Status, needToCheckLicenseFileCount, loginContext);

            // A reopened review is checked against the license file count once its new status has
            // been passed to UpdateReview.
            if (shouldPostReOpenNote)
            {
                _bsMgr.CheckLicenseFileCountExceededForReview(trans, review.ObjectId);
            }

            // Default email options are created only for a new review, after UpdateReview has run.
            if (dto.ObjectId == 0)
            {
                _bsMgr.SettingsManager.CreateDefaultEmailOptions(trans, review);
            }

            return review.ObjectId;
        }

        /// <summary>
        /// Stamps UpdateDate with the current time for template reviews only, and only when the
        /// review is new or HasPropertyChanged reports a difference from the original record;
        /// non-template saves never touch it.
        /// </summary>
        private static void UpdateTemplateUpdateDate(ReviewDTO dto, DataRecord originalDataRecord,
            Review review)
        {
            if (!dto.IsTemplate) return;

            if (originalDataRecord == null || review.HasPropertyChanged(originalDataRecord))
            {
                review.UpdateDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Changes the type only when the requested id differs from the current one, or when the
        /// request carries 0, which resets the review to type 1 with the Standard flow.
        /// </summary>
        private void UpdateReviewType(RdbTransaction trans, LoginContext loginContext,
            Review existing, ReviewDTO newDto)
        {
            if (existing.ReviewTypeId != newDto.ReviewTypeId || newDto.ReviewTypeId == 0)
            {
                if (newDto.ReviewTypeId > 0)
                {
                    //A review whose parent review type is phase 1 of a multi-phase review flow can also change review types
                    var parentReview = GetReview(trans, existing.ParentReviewId);
                    // isPhase1 is true whenever the parent review is found and its flow is
                    // multiphase; it lets a disabled review type through the check below.
                    var isPhase1 = parentReview != null && _bsMgr.GetReviewFlow(parentReview.ReviewFlow).IsMultiphase;


                    var reviewType = _bsMgr.GetReviewType(loginContext, newDto.ReviewTypeId, existing.WorkgroupId);
                    // Because && binds tighter than ||, this reads "type missing, or (type
                    // disabled and not isPhase1)". Example: a disabled type with a multiphase
                    // parent passes; a missing type always throws.
                    if (reviewType == null || !reviewType.IsReviewTypeEnabled && !isPhase1)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.ReviewTypeIdIsNotExists, BSResource.ReviewTypeIdIsNotExists,
                            string.Format(BSResource.ReviewTypeId, newDto.ReviewTypeId));
                    }

                    var reviewFlow = _bsMgr.GetReviewFlow(reviewType.ReviewFlow);

                    existing.ReviewTypeId = newDto.ReviewTypeId;
                    existing.ReviewFlow = reviewType.ReviewFlow;

                }
                else
                {
                    // A ReviewTypeId of 0 or less stores type 1 with the Standard flow.
                    existing.ReviewTypeId = 1;
                    existing.ReviewFlow = ReviewFlows.Constants.Standard;
                }
            }
        }

        /// <summary>
        /// Wraps the transactional overload. Commit happens only when creation succeeds; the
        /// finally block always closes the transaction, so a thrown exception leaves it
        /// uncommitted.
        /// </summary>
        public int CreateDiffDocument(LoginContext loginContext, int oldDocumentId, int newDocumentId)
        {
            RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);

            try
            {
                int objectId = CreateDiffDocument(trans, oldDocumentId, newDocumentId);
                _rdbMgr.CommitTransaction(trans);

                return objectId;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Creates a queued diff document comparing oldDocumentId with newDocumentId, links all
        /// three documents through compare-link settings, and returns the diff document's id.
        /// </summary>
        public int CreateDiffDocument(RdbTransaction trans, int oldDocumentId, int newDocumentId)
        {
            Document newDoc = GetDocument(trans, newDocumentId);

            // The workgroup comes from the new document if it has one, otherwise from the review
            // it belongs to; if it has neither, 0 is used.
            int workgroupId = 0;
            if (newDoc.WorkgroupId > 0)
            {
                workgroupId = newDoc.WorkgroupId;
            }
            else if (newDoc.ReviewId > 0)
            {
                Review review = GetReview(trans, newDoc.ReviewId);
                workgroupId = review.WorkgroupId;
            }

            // The diff document has no review (-1) and no folder, copies format and content type
            // from the new document, and starts with convert status "Q" and document type "RD".
            Document diffDoc = (Document)_businessObjectMgr.CreateBusinessObject(typeof(Document));
            diffDoc.ReviewId = -1;
            diffDoc.FolderId = Folders.NO_FOLDER;
            diffDoc.WorkgroupId = workgroupId;
            diffDoc.FormatName = newDoc.FormatName;
            diffDoc.ContentType = newDoc.ContentType;
            diffDoc.ServerVersion = _bsMgr.GetServerRevision();
            diffDoc.Title = "Diff";
            diffDoc.FileName = "Diff";
            diffDoc.CreateDate = DateTime.Now;
            diffDoc.ConvertStatus = "Q";
            diffDoc.DocumentType = "RD";
            // The diff document must be saved first, because its ObjectId goes into all three link
            // settings below.
            diffDoc.UpdateInDb(trans);

            // Each document gets a link naming its role and the other two ids. The new document
            // stores (old, diff), the old one stores (new, diff), and the diff stores (old, new);
            // GetAutoLink and SaveAutoLink read IntParam1 and IntParam2 in that layout.
            Settings newSetting = MakeLinkSettings(newDocumentId, SystemSettings.COMPARE_NEW, oldDocumentId, diffDoc.ObjectId);
            Settings oldSetting = MakeLinkSettings(oldDocumentId, SystemSettings.COMPARE_OLD, newDocumentId, diffDoc.ObjectId);
            Settings diffSetting = MakeLinkSettings(diffDoc.ObjectId, SystemSettings.COMPARE_DIFF, oldDocumentId, newDocumentId);

            newSetting.UpdateInDb(trans);
            oldSetting.UpdateInDb(trans);
            diffSetting.UpdateInDb(trans);

            // The prepare job is queued in the same transaction as the rows it reads.
            _bsMgr.QueueManager.QueuePrepareDocument(trans, diffDoc.ObjectId, -1);

            return diffDoc.ObjectId;
        }

        /// <summary>
        /// Builds an unsaved compare-link Settings row on a document; callers must call UpdateInDb
        /// themselves. compareType records the document's role, and the two int params hold the ids
        /// of its partner documents.
        /// </summary>
        public Settings MakeLinkSettings(int documentId, string compareType, int intParam1, int intParam2)
        {
            Settings setting = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));
            setting.RefObjectType = "Document";
            setting.RefObjectId = documentId;
            setting.EntryName = SystemSettings.ENTRY_NAME_COMPARE_LINK;
            setting.StringParam1 = compareType;
            setting.IntParam1 = intParam1;
            setting.IntParam2 = intParam2;

            return setting;
        }

        /// <summary>
        /// Wraps the transactional overload with commit on success and a close in every case.
        /// </summary>
        public void SaveAutoLink(LoginContext loginContext, int reviewId, int linkedReviewId)
        {
            var trans = _rdbMgr.GetTransaction(loginContext);
            try
            {
                SaveAutoLink(trans, reviewId, linkedReviewId);
                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Rebuilds the compare links for a top-level review's documents; a review with a non-zero
        /// SubReviewParentId is left unchanged. linkedReviewId equal to reviewId compares two
        /// documents inside the review, another non-zero id compares against that review's
        /// documents by position, and 0 only removes the existing links.
        /// </summary>
        public void SaveAutoLink(RdbTransaction trans, int reviewId, int linkedReviewId)
        {
            Review review = GetReview((RdbTransaction)null, reviewId);
            bool isSubReview = (review.SubReviewParentId != 0);

            if (!isSubReview)
            {
                IList<ReviewDocument> list = ListReviewDocuments(trans, reviewId, true, true);

                // Holds the ids of diff documents from earlier links; they are deleted only at the
                // end, so the new diffs created below are not in this list.
                ArrayList tempDocList = new ArrayList();
                foreach (ReviewDocument doc in list)
                {
                    Settings setting = _bsMgr.SettingsManager.GetDocumentLinkSettings(trans, doc.DocumentId, SystemSettings.COMPARE_NEW);

                    if (setting != null)
                    {
                        // A non-zero IntParam2 is an earlier diff document to delete. A link
                        // without a diff has its compare-link settings removed from both this
                        // document and its partner (IntParam1) straight away.
                        if (setting.IntParam2 != 0)
                        {
                            tempDocList.Add(setting.IntParam2);
                        }
                        else
                        {
                            _bsMgr.SettingsManager.DeleteSettings(trans, "Document", setting.RefObjectId, SystemSettings.ENTRY_NAME_COMPARE_LINK, null);
                            _bsMgr.SettingsManager.DeleteSettings(trans, "Document", setting.IntParam1, SystemSettings.ENTRY_NAME_COMPARE_LINK, null);
                        }
                    }
                }

                // Linking a review to itself needs exactly one reference-only and one editable
                // document whose format supports compare and whose type is not "FB". A second
                // document of either kind, a missing one, or differing formats throws.
                if (reviewId == linkedReviewId)
                {
                    ReviewDocument originalDoc = null;
                    ReviewDocument newDoc = null;

                    foreach (ReviewDocument doc in list)
                    {
                        if (_bsMgr.FileFormatManager.GetFormat(doc.Document.FormatName).ImplementsCompare && doc.Document.DocumentType != "FB")
                        {
                            if (doc.ReferenceOnly)
                            {
                                if (originalDoc != null)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.SubreviewUnderEditCompare, BSResource.BSResource251, null);
                                }

                                originalDoc = doc;
                            }
                            else
                            {
                                if (newDoc != null)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.SubreviewUnderEditCompare, BSResource.BSResource251, null);
                                }

                                newDoc = doc;
                            }
                        }
                    }

                    if (originalDoc == null || newDoc == null)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.SubreviewUnderEditCompare, BSResource.BSResource251, null);
                    }

                    if (originalDoc.Document.FormatName != newDoc.Document.FormatName)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.SubreviewUnderEditCompare, BSResource.BSResource253,
                            BSResource.BSResource247 + newDoc.DocumentId + BSResource.BSResource254 + newDoc.Document.FormatName + BSResource.BSResource248 + originalDoc.DocumentId + BSResource.BSResource254 + originalDoc.Document.FormatName);
                    }

                    // The reference-only document is passed as the old side and the editable one
                    // as the new side.
                    CreateDiffDocument(trans, originalDoc.DocumentId, newDoc.DocumentId);
                }
                else if (linkedReviewId != 0)
                {
                    // Documents are paired by list position. Example: three documents here and two
                    // in the linked review give two pairs, and the third document is skipped by
                    // the break.
                    bool createDiff = false;
                    int ndx = -1;
                    IList<ReviewDocument> list2 = ListReviewDocuments(trans, linkedReviewId, true, true);

                    foreach (ReviewDocument doc in list)
                    {
                        ndx++;
                        if (ndx >= list2.Count)
                        {
                            break;
                        }

                        ReviewDocument doc2 = list2[ndx];

                        // A pair with a reference-only document on either side is skipped and gets
                        // no link.
                        if (doc.ReferenceOnly || doc2.ReferenceOnly)
                        {
                            continue;
                        }

                        // Pairs that cannot be diffed (different formats, a format without
                        // compare, or an "FB" document) still get new/old links, with IntParam2
                        // set to 0 because there is no diff document. Comparable pairs get a full
                        // diff with the linked review's document as the old side.
                        if (doc.Document.FormatName != doc2.Document.FormatName || !_bsMgr.FileFormatManager.GetFormat(doc.Document.FormatName).ImplementsCompare || doc.Document.DocumentType == "FB" || doc2.Document.DocumentType == "FB")
                        {
                            Settings newSetting = MakeLinkSettings(doc.DocumentId, SystemSettings.COMPARE_NEW, doc2.DocumentId, 0);
                            Settings oldSetting = MakeLinkSettings(doc2.DocumentId, SystemSettings.COMPARE_OLD, doc.DocumentId, 0);

                            newSetting.UpdateInDb(trans);
                            oldSetting.UpdateInDb(trans);
                            createDiff = true;
                        }
                        else
                        {
                            CreateDiffDocument(trans, doc2.DocumentId, doc.DocumentId);
                            createDiff = true;
                        }
                    }

                    // Throws when no pair produced a link or a diff, for example when every pair
                    // had a reference-only side.
                    if (!createDiff)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.SubreviewUnderEditCompare, BSResource.BSResource255, null);
                    }
                }

                foreach (int diffDocId in tempDocList)
                {
                    Document diffDoc = GetDocument(trans, diffDocId);
                    diffDoc.DeleteFromDb(trans, null);
                }
            }
        }

        /// <summary>
        /// Wraps the transactional overload, committing only after the lookup returns and always
        /// closing the transaction.
        /// </summary>
        public int GetAutoLink(LoginContext loginContext, int reviewId)
        {
            RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);
            try
            {
                int autoLink = GetAutoLink(trans, reviewId);
                _rdbMgr.CommitTransaction(trans);
                return autoLink;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Returns the review id of the old document named by the first "new" compare link found
        /// among this review's documents, or 0 when there is none. A link whose old document no
        /// longer exists is deleted, and the search moves on to the next document.
        /// </summary>
        public int GetAutoLink(RdbTransaction trans, int reviewId)
        {
            IList<ReviewDocument> list = ListReviewDocuments(trans, reviewId, false, true);

            foreach (ReviewDocument doc in list)
            {
                Settings setting = _bsMgr.SettingsManager.GetDocumentLinkSettings(trans, doc.DocumentId, SystemSettings.COMPARE_NEW);

                if (setting != null)
                {
                    Document linkedDoc = GetDocument(trans, setting.IntParam1);

                    if (linkedDoc != null)
                    {
                        return linkedDoc.ReviewId;
                    }
                    else
                    {
                        setting.DeleteFromDb(trans, null);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Statuses "N", "H" and "S" count as not started. This overload does not test for empty
        /// status, so an empty or null Status counts as started here.
        /// </summary>
        public bool IsReviewStarted(Review review)
        {
            return review.Status != "N" && review.Status != "H" && review.Status != "S";
        }

        public bool IsReviewStarted(ReviewDTO review)
        {
            return IsReviewStarted(review.Status);
        }

        /// <summary>
        /// Unlike the Review overload, a null, empty or whitespace status counts as not started.
        /// </summary>
        public bool IsReviewStarted(string reviewStatus)
        {
            return !string.IsNullOrWhiteSpace(reviewStatus) && reviewStatus != "N" && reviewStatus != "H" && reviewStatus != "S";
        }

        public bool IsReviewStarted(LoginContext loginContext, int reviewId)
        {
            Review review = GetReview((RdbTransaction)null, reviewId);
            return IsReviewStarted(review);
        }

        /// <summary>
        /// For a multiphase review, lists its child reviews and returns true if any child after the
        /// first in the listed order has a status other than "N". Example: child statuses P, N, N
        /// give false, and N, P give true. A non-multiphase flow always returns false.
        /// </summary>
        public bool IsOtherThanPhase1InMultiPhase(LoginContext loginContext, int reviewId)
        {
            var reviewDto = _bsMgr.GetReview(loginContext, reviewId);
            var reviewFlow = _businessObjectMgr.BSManager.GetReviewFlow(reviewDto.ReviewFlow);
            if (reviewFlow.IsMultiphase)
            {
                var listReviewFilter = new ListReviewDTO();
                listReviewFilter.ParentReviewId = reviewId;
                var reviewDtos = _bsMgr.ListReviews(loginContext, listReviewFilter);
                if (reviewDtos != null && reviewDtos.Length >= 0)
                {
                    var firstTime = true;
                    foreach (var item in reviewDtos)
                    {
                        if (firstTime)
                        {
                            firstTime = false;
                            continue;
                        }
                        if (item.Status != "N")
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null for a null participant; otherwise the participant's DTO, with the review
        /// DTO attached on request.
        /// </summary>
        private ParticipantDTO FormParticipantDTO(LoginContext loginContext, Participant participant, bool includeReviewDto)
        {
            ParticipantDTO participantDto = null;
            if (participant != null)
            {
                participantDto = (ParticipantDTO)participant.GetDto();

                if (includeReviewDto)
                {
                    participantDto.ReviewDTO = GetReview(loginContext, participant.ReviewId);
                }
            }

            return participantDto;
        }

        public bool HasParticipantRight(LoginContext loginContext, int reviewId, int subjectId, int participantId, string requiredRight)
        {
            return HasParticipantRight(null, loginContext, reviewId, 0, subjectId, participantId, requiredRight);
        }

        /// <summary>
        /// Loads the review by id outside the given transaction, then applies the full check.
        /// </summary>
        public virtual bool HasParticipantRight(RdbTransaction trans, LoginContext loginContext, int reviewId, int documentId, int subjectId,
           int participantId, string requiredRight)
        {
            Review review = GetReview((RdbTransaction)null, reviewId);

            return HasParticipantRight(trans, loginContext, review, documentId, subjectId, participantId, requiredRight);
        }

        public virtual bool HasParticipantRight(LoginContext loginContext, Review review, int subjectId,
            int participantId, string requiredRight)
        {
            return HasParticipantRight(null, loginContext, review, 0, subjectId, participantId, requiredRight);
        }

        /// <summary>
        /// The order of checks sets the outcome. A documentId above 0 that is no longer in the
        /// review denies access. An owner is allowed before the review has started. A subject who
        /// is not a participant falls through to the executive rights, and a participant needs a
        /// started review plus the required right on their role.
        /// </summary>
        public virtual bool HasParticipantRight(RdbTransaction trans, LoginContext loginContext, Review review, int documentId, int subjectId,
            int participantId, string requiredRight)
        {
            if (documentId > 0)
            {
                DocumentDTO doc = GetDocument(loginContext, documentId, review.ObjectId);

                if (doc == null)
                {   // document is already removed from review
                    return false;
                }
            }

            Participant participant = null;

            // The participant is looked up only when the subject is not the owner or a specific
            // participantId was given; for the owner with participantId 0 it stays null.
            if (subjectId != review.OwnerId || participantId != 0)
            {
                participant = ParticipantMgr.GetParticipant(null, review.ObjectId, subjectId);
            }


            // A given participantId that differs from the participant found for the subject denies
            // access, even to the owner.
            if (CrosscheckParticipantById(participant, participantId))
            {
                return false;
            }

            if (IsOwnerOfReview(review.OwnerId, subjectId))
            {
                return true;
            }

            if (participant == null)
            {
                return HasExecutiveParticipantRight(trans, loginContext, review, subjectId, requiredRight);
            }

            if (!IsReviewStarted(review))      // Must start review to enable participant permission
            {
                return false;
            }

            return _bsMgr.AuthorizationManager.HasRequiredPermission(Authorization.PERMISSION_TYPE_REVIEW, participant.Role, requiredRight);
        }

        public bool CanViewTemplateData(LoginContext loginContext, int reviewId)
        {
            return _templateManager.CanViewTemplateData(loginContext, reviewId);
        }

        public virtual bool CanViewTemplateData(LoginContext loginContext, Review review)
        {
            return _templateManager.CanViewTemplateData(loginContext, review);
        }

        public virtual bool CanEnterTemplate(LoginContext loginContext, Review review)
        {
            return _templateManager.CanEnterTemplate(loginContext, review);
        }

        public virtual bool CanEnterTemplate(LoginContext loginContext, Review review, int documentId)
        {
            return _templateManager.CanEnterTemplate(loginContext, review, documentId);
        }

        /// <summary>
        /// True only when a participantId was given, a participant was found, and the two ids
        /// differ; a participantId of 0 never mismatches.
        /// </summary>
        private bool CrosscheckParticipantById(Participant participant, int participantId)
        {
            return participantId != 0 && participant != null && participantId != participant.ObjectId;
        }

        /// <summary>
        /// Gathers every flag before deciding, so all lookups run on each call. The cast requires
        /// loginContext to be a LoginContextImpl; any other implementation throws
        /// InvalidCastException.
        /// </summary>
        public virtual bool HasExecutiveParticipantRight(RdbTransaction trans, LoginContext loginContext, Review review, int subjectId, string requiredRight)
        {
            Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, subjectId, false);
            var isSystemCaller = ((LoginContextImpl)loginContext).IsSystemCaller;
            var isSysAdmin = _bsMgr.AuthorizationManager.IsSysAdmin(subject);
            var isWgMonitor = _bsMgr.AuthorizationManager.IsWorkgroupMonitor(loginContext, review.WorkgroupId);
            var enterAnyReview = _bsMgr.ConfigManager.IsPermittedByConfiguration(null,loginContext,ObjectType.WORKGROUP,Workgroups.ROOT_WORKGROUP_ID, CONFIG_ENTER_ANY_REVIEW);
            var hasPermissionToLinkedReview = HasPermissionToLinkedReview(trans, loginContext, review.ObjectId);

            return HasExecutiveParticipantRight(isSystemCaller, isSysAdmin, isWgMonitor, enterAnyReview, hasPermissionToLinkedReview, requiredRight);
        }

        /// <summary>
        /// Checked in order. A sysadmin acting as system caller gets any right. A sysadmin with the
        /// root workgroup's enter-any-review setting, a workgroup monitor, or a user with rights to
        /// a linked review gets only the do-review right. Anyone else gets none.
        /// </summary>
        internal bool HasExecutiveParticipantRight(bool isSystemCaller, bool isSysAdmin, bool isWgMonitor, bool EnterAnyReview, bool hasPermissionToLinkedReview, string requiredRight)
        {
            if (isSysAdmin && isSystemCaller)
            {
                return true;
            }

            if (isSysAdmin && EnterAnyReview)
            {
                return requiredRight == Authorization.PERMISSION_FLAG_DOREVIEW;
            }

            if (isWgMonitor)
            {
                return requiredRight == Authorization.PERMISSION_FLAG_DOREVIEW;
            }

            if (hasPermissionToLinkedReview)
            {
                return requiredRight == Authorization.PERMISSION_FLAG_DOREVIEW;
            }

            return false;
        }

        public bool HasTakeControlOfReviewRight(LoginContext loginContext, int reviewId)
        {
            Review review = GetReview((RdbTransaction)null, reviewId);
            return HasTakeControlOfReviewRight(loginContext, review);
        }

        /// <summary>
        /// True for the owner, a workgroup admin, or a sysadmin, provided the take-control setting
        /// is enabled. Owners and workgroup admins depend on the review's workgroup setting, and
        /// sysadmins on the root workgroup's setting.
        /// </summary>
        public virtual bool HasTakeControlOfReviewRight(LoginContext loginContext, Review review)
        {
            bool wgAdminHaveRight = _bsMgr.AuthorizationManager.IsWorkgroupAdmin(loginContext, review.WorkgroupId, null);
            bool wgAdminCanTakeControl = _bsMgr.ConfigManager.IsPermittedByConfiguration(null, loginContext, ObjectType.WORKGROUP, review.WorkgroupId, CONFIG_TAKE_CONTROL_OF_REVIEW);
            bool sysAdminHaveRight = _bsMgr.AuthorizationManager.IsSysAdmin(loginContext);
            bool sysAdminCanTakeControl = _bsMgr.ConfigManager.IsPermittedByConfiguration(null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, CONFIG_TAKE_CONTROL_OF_REVIEW);
            bool isOwner = (review.OwnerId == loginContext.SubjectId);

            if ((isOwner && wgAdminCanTakeControl ||
                  (sysAdminHaveRight && sysAdminCanTakeControl) ||
                   wgAdminHaveRight && wgAdminCanTakeControl))
                return true;

            return false;
        }

        /// <summary>
        /// When invitations are enabled for the review, queues one invitation email per listed
        /// participant, sent from the review owner; the email type comes from CheckInvitationType.
        /// </summary>
        private void SendInvitationEmails(RdbTransaction trans, Review review)
        {
            if (InvitationsEnabled(trans, review.ObjectId))
            {
                IList<Participant> participants = ListParticipants(trans, review.ObjectId, 0, false);

                foreach (Participant participant in participants)
                {
                    // A role with the "CONTRIBUTE" permission is treated as a contributor for
                    // choosing the invitation type.
                    bool isContributor = _bsMgr.AuthorizationManager.HasRequiredPermission(Authorization.PERMISSION_TYPE_REVIEW, participant.Role, "CONTRIBUTE");
                    string emailType = CheckInvitationType(trans, review.ObjectId, participant.SubjectId, isContributor);

                    _bsMgr.QueueManager.QueueSendReviewEmail(trans, review.ObjectId, 0, null,
                        review.OwnerId, participant.ObjectId, participant.SubjectId, emailType, 0, null, null);
                }
            }
        }

        /// <summary>
        /// Without the reviewer-invitation email option on the review, every participant gets the
        /// generic invitation type. With it, a contributor allocated to an edit zone gets the
        /// contributor invitation, and everyone else gets the reviewer invitation.
        /// </summary>
        private string CheckInvitationType(RdbTransaction trans, int reviewId, int subjectId, bool isContributor)
        {
            string emailType;

            Settings setting = _bsMgr.SettingsManager.FindSetting(trans, "Review", reviewId, SystemSettings.ENTRY_NAME_EMAIL_OPTIONS,
                EmailQueues.EMAIL_TYPE_INVITATION_REVIEWER, false);
            if (setting != null)
            {
                if (isContributor)
                {
                    if (!ZoneMgr.IsAllocatedToEditZone(trans, reviewId, subjectId)) emailType = EmailQueues.EMAIL_TYPE_INVITATION_REVIEWER;
                    else emailType = EmailQueues.EMAIL_TYPE_INVITATION_CONTRIBUTOR;
                }
                else 
                {
                    emailType = EmailQueues.EMAIL_TYPE_INVITATION_REVIEWER;
                }
            }
            else
            {
                emailType = EmailQueues.EMAIL_TYPE_INVITATION;
            }

            return emailType;
        }

        /// <summary>
        /// Offline mode, allowed tablet mode, or comments being disallowed each rule out
        /// attachments before the review's comment-attachment configuration is consulted.
        /// </summary>
        public bool AllowCommentAttachment(LoginContext loginContext, int reviewId, bool isTabletModeAllowed, bool allowComment)
        {
            if (_bsMgr.IsInOfflineMode()) return false;
            if (isTabletModeAllowed) return false;
            if (!allowComment) return false;
            return _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId, CONFIG_COMMENT_ATTACHMENT);
        }
    }
}
