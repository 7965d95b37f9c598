/*
 * Handles reviews for the business layer. It decides who may set participant capacity, lists
 * reviews and templates, and loads reviews, review-documents and documents behind access checks.
 * It also builds the summary used for offline download and follows "CompareLink" settings between
 * documents to find linked reviews and comparison documents. Every read goes through
 * ReviewDataAccess or the shared BSManager services with a null transaction, except where a
 * transaction is passed in. The BSManager constructor builds the default collaborators and hands
 * them to the full constructor, which wires all fields in one place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.CloneReview;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.GetDocumentChecker;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Template;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    public partial class ReviewManager : IReviewManager
    {
        private BSManager _bsMgr;
        private RdbManager _rdbMgr;
        private CommentManager _commentMgr;
        private BusinessObjectManager _businessObjectMgr;
        private DataStore _dataStore;
        private IGetDocumentCheckerStrategies _getDocumentCheckerStrategies;
        /// <summary>
        /// Built from the factory given to the constructor on first use of Value and cached after
        /// that; holds null when no factory was supplied.
        /// </summary>
        private readonly Lazy<ICloneReviewValidator> _lazyValidator;
        /// <summary>
        /// Builds a new clone handler for each set of clone parameters, so handlers are not shared
        /// between clone requests.
        /// </summary>
        private readonly Func<CloneReviewParamsDTO, ICloneReviewHandler> _cloneReviewHandlerFactory;
        private readonly ITemplateManager _templateManager;
        /// <summary>
        /// Created by the full constructor from the injected BusinessObjectManager, not from the
        /// one held by BSManager.
        /// </summary>
        private readonly ReviewDataAccess _reviewDataAccess;

        public bool IsCapacityEnabledForParticipant(LoginContext loginContext, int reviewId,
            ParticipantDTO targetParticipant)
        {
            // Both checks always run, so both configuration reads happen even when capacity is
            // off.
            var capacity = IsCapacityEnabled(loginContext, reviewId);

            var capacitySetBy = AllowCapacitySetBy(loginContext, reviewId, targetParticipant);
            return capacity && capacitySetBy;
        }

        public ConfigDTO GetCapacitySetBy(LoginContext loginContext, int reviewId)
        {
            // Reads the review-level "CapacitySetBy" entry with no transaction; AllowCapacitySetBy
            // compares its StringParam1 with "Owner", "Participant" and "Either".
            return _bsMgr.ConfigManager.GetConfiguration((RdbTransaction)null, null,
                ObjectType.REVIEW, reviewId, "CapacitySetBy");
        }

        public bool IsCapacityEnabled(LoginContext loginContext, int reviewId)
        {
            ConfigDTO capacity = _bsMgr.ConfigManager.GetConfiguration((RdbTransaction)null, null,
                ObjectType.REVIEW, reviewId, "Capacity");
            // A missing or empty "Capacity" value turns the feature off.
            if (Utils.StringIsEmpty(capacity.StringParam1))
            {
                return false;
            }
            else
            {
                // The trimmed length makes a value of only spaces count as disabled as well.
                return capacity.StringParam1.Trim().Length > 0;
            }
        }

        public bool AllowCapacitySetBy(LoginContext loginContext, int reviewId, ParticipantDTO editParticipant)
        {
            // The setting is read before the owner check so both branches below can compare
            // against it.
            var capacitySetBy = GetCapacitySetBy(loginContext, reviewId);
            var reviewOwner = IsReviewOwner(reviewId, loginContext.SubjectId);
            if (reviewOwner)
            {
                // An owner editing their own participant entry is allowed whatever the setting
                // says.
                if (editParticipant != null && editParticipant.SubjectId == loginContext.SubjectId)
                {
                    return true;
                }

                // Example: with "Owner" or "Either" an owner may set another participant's
                // capacity; with "Participant" the owner falls through to false.
                if (capacitySetBy.StringParam1 == "Owner" ||
                    capacitySetBy.StringParam1 == "Either")
                {
                    return true;
                }
            }
            else
            {
                // A caller who is not the owner is allowed only by "Participant" or "Either",
                // whoever the target participant is.
                if (capacitySetBy.StringParam1 == "Participant" ||
                    capacitySetBy.StringParam1 == "Either")
                {
                    return true;
                }
            }

            return false;
        }

        public IZoneManager ZoneMgr { get; set; }
        public IParticipantManager ParticipantMgr { get; set; }

        /// <summary>
        /// Supplies default collaborators and delegates to the full constructor. The lambdas read
        /// bsMgr.ReviewManager and the other managers only when they run, not while this object is
        /// being built.
        /// </summary>
        public ReviewManager(BSManager bsMgr) : this(
            bsMgr,
            bsMgr.BusinessObjectManager,
            new GetDocumentCheckerStrategies(bsMgr),
            () => new CloneReviewValidator(bsMgr.ReviewManager, bsMgr.AuthorizationManager, bsMgr.ReviewFlowManager, bsMgr),
            cloneReviewParamsDto =>
                new CloneReviewHandler(
                    bsMgr.RdbManager,
                    bsMgr.CommentManager,
                    bsMgr.ReviewManager,
                    bsMgr.RenderManager,
                    bsMgr.ConfigManager,
                    bsMgr.SettingsManager,
                    bsMgr.ZoneManager,
                    bsMgr.LicenseFileManager,
                    bsMgr.FileFormatManager,
                    bsMgr.WorkgroupManager,
                    bsMgr.FileStore,
                    bsMgr, 
                    new IoHelper(), 
                    new FileUtilsImpl(), 
                    bsMgr.ReviewMetricsManager),
            new TemplateManager(
                bsMgr.ConfigManager,
                bsMgr.AuthorizationManager,
                bsMgr.RdbManager,
                bsMgr.DataStore,
                bsMgr.BusinessObjectManager,
                bsMgr.WorkgroupManager,
                () => new CloneReviewValidator(bsMgr.ReviewManager, bsMgr.AuthorizationManager, bsMgr.ReviewFlowManager, bsMgr), new ReviewDataAccess(bsMgr.BusinessObjectManager, bsMgr.RdbManager)))
        {
            
        }
        /// <summary>
        /// Takes the template manager, checker strategies and clone factories from the caller.
        /// Everything else is copied from bsMgr, so bsMgr must already expose its managers and data
        /// store.
        /// </summary>
        public ReviewManager(
            BSManager bsMgr, 
            BusinessObjectManager businessObjectMgr,
            IGetDocumentCheckerStrategies getDocumentCheckerStrategies,
            Func<ICloneReviewValidator> validatorFactory, 
            Func<CloneReviewParamsDTO, ICloneReviewHandler> cloneReviewHandler, 
            ITemplateManager templateManager)
        {
            _bsMgr = bsMgr;
            _rdbMgr = _bsMgr.RdbManager;
            _businessObjectMgr = businessObjectMgr;
            ZoneMgr = _bsMgr.ZoneManager;
            ParticipantMgr = _bsMgr.ParticipantManager;
            _commentMgr = bsMgr.CommentManager;
            _dataStore = _bsMgr.DataStore;
            _getDocumentCheckerStrategies = getDocumentCheckerStrategies;
            // A null factory is replaced by one that returns null, so _lazyValidator.Value yields
            // null instead of throwing.
            _lazyValidator = new Lazy<ICloneReviewValidator>(validatorFactory ?? (() => null));
            _cloneReviewHandlerFactory = cloneReviewHandler;
            _templateManager = templateManager;
            _reviewDataAccess = new ReviewDataAccess(businessObjectMgr, _rdbMgr);
        }

        private const int MaxTitleLength = 128;

        /// <summary>
        /// Leaves every field and both manager properties at their default null values.
        /// </summary>
        public ReviewManager(){}

        public virtual ReviewDTO[] ListReviews(LoginContext loginContext, ListReviewDTO listParams)
        {
            int logonSubjectId;
            // System administrators pass 0 to the data-level overload in place of their own
            // subject id.
            if (_bsMgr.IsSysAdmin(loginContext))
            {
                logonSubjectId = 0;
            }
            else
            {
                logonSubjectId = loginContext.SubjectId;
            }
            var reviews = ListReviews((RdbTransaction)null, logonSubjectId, listParams);
            // Converts the business objects to DTOs through the static BusinessObjectManager
            // helper, not the injected instance.
            return Selnomex.Tara.BusinessServices.BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<ReviewDTO>(reviews).ToArray();
            
        }

        public virtual ReviewDTO[] ListTemplates(LoginContext loginContext, ListReviewDTO listParams)
        {
            return _templateManager.ListTemplates(loginContext, listParams);
        }

        public ReviewDTO GetSearchReview(LoginContext loginContext, int reviewId, int workgroupId)
        {
            var review = GetReview((RdbTransaction)null, reviewId);
            // A missing review gives null, not an exception.
            if (review == null)
            {
                return null;
            }
            // A workgroupId of 0 skips the workgroup filter. Any other value must match the
            // review's workgroup, or the result is null.
            if (workgroupId != 0 && review.WorkgroupId != workgroupId)
            {
                return null;
            }
            // Callers without the DOREVIEW participant right and without the take-control right
            // are refused. System or workgroup administrators get an InsufficientAccessRights
            // exception, and everyone else gets a plain null.
            if (!HasParticipantRight(loginContext, review, loginContext.SubjectId, 0, "DOREVIEW"))
            {
                if (!HasTakeControlOfReviewRight(loginContext, review))
                {
                    var workgroupRole =
                        _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(loginContext.SubjectId, review.WorkgroupId);
                    if(_bsMgr.AuthorizationManager.IsSysAdmin(loginContext) || _bsMgr.AuthorizationManager.IsWorkgroupAdmin(loginContext, review.WorkgroupId, workgroupRole))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.InsufficientAccessRights,
                            BSResource.BSResource189,
                            BSResource.BSResource190 + loginContext.SubjectId
                            + BSResource.BSResource191 + reviewId);
                    }

                    return null;
                }
            }
            // Builds a query that pairs this review's id with the format name of each of its
            // documents through T_ReviewDocument. DISTINCT collapses documents that share a
            // format.
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT DISTINCT r.")
                .Append("ObjectId")
                .Append(", d.")
                .Append("FormatName")
                .Append(" FROM T_Review r, T_ReviewDocument rd, T_Document d")
                .Append(" WHERE r.")
                .Append("ObjectId")
                .Append("=")
                .Append(reviewId)
                .Append(" AND rd.")
                .Append("ReviewId")
                .Append("=r.")
                .Append("ObjectId")
                .Append(" AND d.")
                .Append("ObjectId")
                .Append("=rd.")
                .Append("DocumentId");

            Dictionary<int, string> existingReviews = _reviewDataAccess.GetReviewFormatNames(null, sql.ToString());
            // The id-to-format map is applied to the loaded review before it is converted to a
            // DTO.
            FindFormatName(existingReviews, review);
            // Brings the status sequence in line with the current status so the DTO carries both
            // values consistently.
            review.UpdateStatusSequenceFromStatus();
               return (ReviewDTO)review.GetDto();
        }

        public virtual ReviewDTO GetReview(LoginContext loginContext, int reviewId)
        {
            var review = GetReview((RdbTransaction)null, reviewId);
            if (review == null)
            {
                return null;
            }
            // Throws DocumentNotFound when the caller may not enter the review or template.
            // Callers therefore cannot tell "no access" from "does not exist".
            ValidateCanSubjectEnterReviewAndTemplate(loginContext, review);
            return (ReviewDTO)review.GetDto();
        }

        public virtual Review GetReview(RdbTransaction trans, int reviewId)
        {
            return _reviewDataAccess.GetReview(trans, reviewId);
        }
        
        public void SetReviewSubjectIdsParameters(LoginContext loginContext, ListCommentParamsDTO commentParams)
        {
            // Narrows the requested subject ids to those the caller may see in the review; the
            // restricted list, or null, replaces the request's list.
            var subjectIds = ListPermissibleParticipantSubjectIds(loginContext, commentParams.ReviewId, false);
            var permissibleSubjectIds = Utils.RestrictList(commentParams.SubjectIds, subjectIds);
            commentParams.SubjectIds = permissibleSubjectIds == null ? null : permissibleSubjectIds.ToArray();
        }

        public void SetReviewSubjectIdsParameters(LoginContext loginContext,
            DocumentHtmlRenderingParamsDTO renderParams)
        {
            // Same narrowing as the comment overload, applied to rendering parameters.
            var subjectIds = ListPermissibleParticipantSubjectIds(loginContext, renderParams.ReviewId, false);
            var permissibleSubjectIds = Utils.RestrictList(renderParams.SubjectIds, subjectIds);
            renderParams.SubjectIds = permissibleSubjectIds == null ? null : permissibleSubjectIds.ToArray();
        }

        public DownloadedReviewDTO GetFlightModeReviews(LoginContext loginContext, int reviewId)
        {
            // Goes through GetSearchReview with workgroup 0, so it uses the same access rules and
            // returns null in the same cases.
            ReviewDTO review = GetSearchReview(loginContext, reviewId, 0);
            if (review == null)
            {
                return null;
            }
            var downloadReview = new DownloadedReviewDTO();
            downloadReview.ReviewId = reviewId;
            
            SubjectDTO owner = _bsMgr.GetSubject(loginContext, review.OwnerId, false);
            if (owner != null)
            {
                downloadReview.OwnerFullName = owner.FullName;
            }
            
            downloadReview.SubjectFullName = loginContext.SubjectDTO.FullName;
            downloadReview.Title = review.Title;
            downloadReview.DocumentFormatName = review.DocumentFormatName;
            
            DocumentDTO[] documents = ListDocuments(loginContext, reviewId, true, false);
            // Only Word-family formats count when picking the first document for offline use.
            documents = documents.Where(d => d.FormatName == "MSWord"
                                             || d.FormatName == "MSWordDocx"
                                             || d.FormatName == "MSWordDocm"
                                             || d.FormatName == "MSWordDot"
                                             || d.FormatName == "MSWordDotm"
                                             || d.FormatName == "MSWordDotx"
                                             || d.FormatName == "MSWordRtf")
                .ToArray();
            // Both values default to "0", so a review without Word documents reports document id 0
            // and modification count 0.
            string firstDocumentId = "0";
            string firstDocumentModificationCount = "0";
            if (documents.Length != 0)
            {
                // The Word document with the lowest DocSequence is taken as the first one.
                DocumentDTO firstDocument = documents.OrderBy(doc => doc.DocSequence).FirstOrDefault();
                firstDocumentId = firstDocument.ObjectId.ToString();
                firstDocumentModificationCount = firstDocument.ModificationCount.ToString();
            }
            
            downloadReview.FirstDocumentId = int.Parse(firstDocumentId);
            downloadReview.FirstDocModificationCount = int.Parse(firstDocumentModificationCount);
            downloadReview.EndDate = review.EndDate;
            downloadReview.Status = review.Status;
            downloadReview.ReviewStatus = _bsMgr.StatusCodes.GetStatusCodeDesc("R", review.Status);
            downloadReview.Deleted = review.Deleted;
            
            // The owner gets an empty participant status and the review's own status sequence.
            if (review.OwnerId == loginContext.SubjectId)
            {
                downloadReview.ParticipantStatus = string.Empty;
                downloadReview.StatusSequence = review.StatusSequence;
            }
            else
            {
                // A caller with no participant record keeps the default ParticipantStatus and
                // StatusSequence on the result.
                ParticipantDTO participant = GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
                if (participant != null)
                {
                    // Fills the participant's StatusSequence so it can be copied below.
                    GetStatusSequence(participant);
                    downloadReview.ParticipantStatus =
                        _bsMgr.StatusCodes.GetStatusCodeDesc("P", participant.Status);
                    downloadReview.StatusSequence = participant.StatusSequence;
                    // Delegated participants get null, so no download summary is produced for
                    // them.
                    if (participant.Role == "Delegated")
                    {
                        return null;
                    }
                }
            }
            return downloadReview;
        }

        public int GetLinkedReviewId(LoginContext loginContext, int reviewId)
        {
            // Offline mode never resolves linked reviews.
            if (_bsMgr.IsInOfflineMode())
            {
                return 0;
            }

            // The "ReviewFailedDocument" permission is passed on as the last ListDocuments
            // argument.
            bool isReviewAdmin =
                _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewId,
                    "ReviewFailedDocument");
            DocumentDTO[] documents = _bsMgr.ListDocuments(loginContext, reviewId, true, isReviewAdmin);
            // Select is lazy, so documents are checked one by one and the search stops at the
            // first positive linked review id. The result is 0 when none is found.
            return documents.Select(document => GetLinkedReviewIdByDocument(loginContext, document.ReviewId,
                    document.ObjectId))
                .FirstOrDefault(x => x > 0);
        }

        public int GetComparisonDocumentId(LoginContext loginContext, int documentId)
        {
            if (_bsMgr.IsInOfflineMode())
            {
                return 0;
            }

            try
            {
                var selectedDocument = _bsMgr.GetDocument(loginContext, documentId);
                if (selectedDocument == null)
                {
                    return 0;
                }

                // A document whose ConvertStatus is not "C" gives 0 unless configuration grants
                // "ReviewFailedDocument" on its review.
                if (selectedDocument.ConvertStatus != "C"
                    && !_bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, selectedDocument.ReviewId,
                        "ReviewFailedDocument"))
                {
                    return 0;
                }

                var setting = GetLinkedDocumentSetting(loginContext, documentId);
                // IntParam2 of the "New" CompareLink setting holds the document to compare
                // against. A missing setting or a value of 0 ends the search.
                var linkDocId = setting?.IntParam2 ?? 0;
                if (linkDocId == 0)
                {
                    return 0;
                }

                // The linked id is returned only if that document can still be loaded for this
                // caller.
                DocumentDTO linkedDocument = _bsMgr.GetDocument(loginContext, linkDocId);
                if (linkedDocument == null)
                {
                    return 0;
                }

                return linkDocId;
            }
            catch (TaraUserException ex) when (ex.ExceptionCode == TaraUserExceptionCode.DocumentNotFound)
            {
                // Only DocumentNotFound is turned into 0; other exceptions reach the caller.
                return 0;
            }
        }

        private SettingsDTO GetLinkedDocumentSetting(LoginContext loginContext, int documentId)
        {
            // Filter template for the "CompareLink" entry, marked "New", attached to the given
            // document.
            var settingsDto = new SettingsDTO
            {
                RefObjectType = "Document",
                RefObjectId = documentId,
                EntryName = "CompareLink",
                StringParam1 = "New"
            };

            // SingleOrDefault gives null when no setting matches.
            return _bsMgr.ListSettings(loginContext, settingsDto, 0, 1).SingleOrDefault();
        }

        private int GetLinkedReviewIdByDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            var setting = GetLinkedDocumentSetting(loginContext, documentId);
            if (setting == null)
            {
                return 0;
            }

            try
            {
                // IntParam1 of the "New" setting holds the earlier document the current one is
                // linked to.
                var oldDoc = _bsMgr.GetDocument(loginContext, setting.IntParam1);
                if (oldDoc == null)
                {
                    return 0;
                }

                // A link inside the same review is ignored.
                if (oldDoc.ReviewId == reviewId)
                {
                    return 0;
                }

                ReviewDTO oldReview = _bsMgr.GetReview(loginContext, oldDoc.ReviewId);
                // The earlier review counts only once it has started. Example: old document in
                // review 7, current review 9, review 7 started, so the result is 7.
                if (IsReviewStarted(oldReview))
                {
                    return oldDoc.ReviewId;
                }
            }
            catch (TaraUserException ex) when (ex.ExceptionCode == TaraUserExceptionCode.DocumentNotFound)
            {
            }

            return 0;
        }

        private bool HasPermissionToLinkedReview(RdbTransaction trans, LoginContext loginContext, int reviewId)
        {
            // Loaded once; when it is null no candidate can match, so the result is false.
            Review review = GetReview((RdbTransaction)null, reviewId);
            var reviewList = new ArrayList();

            var documents = ListDocuments((RdbTransaction)null, reviewId, false, false);
            foreach (var document in documents)
            {
                // Looks for "Old" CompareLink settings on each document of this review; their
                // IntParam1 is the linked document.
                var settingsDto = new SettingsDTO
                {
                    RefObjectType = "Document",
                    RefObjectId = document.ObjectId,
                    EntryName = "CompareLink",
                    StringParam1 = "Old"
                };
                var settings = _bsMgr.SettingsManager.ListSettings(trans, null, settingsDto, 0, -1);
                foreach (var setting in settings)
                {
                    Document linkedDocument = GetDocument((RdbTransaction)null, setting.IntParam1);
                    if (linkedDocument == null || linkedDocument.ReviewId == document.ReviewId)
                    {
                        continue;
                    }

                    // Skips a linked review already present in reviewList.
                    if (reviewList.Cast<Review>().Where(r => r.ObjectId == linkedDocument.ReviewId).Count() != 0)
                    {
                        continue;
                    }

                    Review oldReview = GetReview((RdbTransaction)null, linkedDocument.ReviewId);
                    if (review == null || oldReview == null)
                    {
                        continue;
                    }

                    if (!IsReviewStarted(oldReview))
                    {
                        continue;
                    }

                    ParticipantDTO newReviewParticipant =
                        GetParticipant(loginContext, oldReview.ObjectId, loginContext.SubjectId, false);
                    // Grants access only when both reviews have the same owner and the caller is a
                    // participant of the earlier, started review.
                    if (review.OwnerId == oldReview.OwnerId && newReviewParticipant != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual bool IsPhaseReviewParticipant(LoginContext loginContext, int reviewId)
        {
            // True as soon as the caller appears among the participants of any child review of the
            // given review.
            var childV2SubReviews = ListChildReviews(null, reviewId);
            return childV2SubReviews.Cast<Review>()
                .Select(review => ListAllParticipants(review.ObjectId, true))
                .Any(participants => participants.FirstOrDefault(m => m.SubjectId == loginContext.SubjectId) != null);
        }

        public virtual DocumentDTO GetDocument(LoginContext loginContext, int documentId)
        {
            // Passes -1 as the review id to the permission check.
            return GetDocument(loginContext, documentId, -1);
        }

        public virtual DocumentDTO GetDocument(LoginContext loginContext, int documentId, int reviewId)
        {
            var document = GetDocument((RdbTransaction)null, documentId);
            if (document == null)
            {
                return null;
            }

            // Throws through the selected checker when the caller may not see the document. The
            // DTO is built only after the check passes.
            ValidateDocumentPermission(loginContext, reviewId, document);
            return (DocumentDTO) document.GetDto();
        }

        private void ValidateDocumentPermission(LoginContext loginContext, int originalReviewId,
            Document document)
        {
            // Offline mode skips document permission checks entirely.
            if (_bsMgr.IsInOfflineMode())
            {
                return;
            }

            // The checker strategy is chosen from the document, the caller and the review the
            // request came from.
            var getDocumentChecker = _getDocumentCheckerStrategies.SelectStrategy(document, loginContext,  originalReviewId);
            getDocumentChecker.Validate();
        }

        public virtual ReviewDocumentDTO GetReviewDocument(LoginContext loginContext, int reviewId,
            int documentId)
        {
            var reviewDocument = GetReviewDocument((RdbTransaction)null, reviewId, documentId);
            var review = GetReview((RdbTransaction)null, reviewId);
            // Returns null when either the review-document link or the review is missing, before
            // any access check.
            if (reviewDocument == null || review == null)
            {
                return null;
            }
            ValidateCanSubjectEnterReviewAndTemplate(loginContext, review);
            return (ReviewDocumentDTO) reviewDocument.GetDto();
        }

        private void ValidateCanSubjectEnterReviewAndTemplate(LoginContext loginContext, Review review)
        {

            // Templates are allowed if the caller can enter them or at least view their data.
            // Other reviews need DOREVIEW or the take-control right.
            if (review.ReviewType == "Template")
            {
                if (!CanEnterTemplate(loginContext, review))
                {
                    if (!CanViewTemplateData(loginContext, review))
                    {
                        // A failed template check is reported as DocumentNotFound, the same code
                        // used for a missing document.
                        throw new TaraUserException(TaraUserExceptionCode.DocumentNotFound,
                            BSResource.BSResource189,
                            BSResource.BSResource190 + loginContext.SubjectId
                            + BSResource.BSResource191 + review.ObjectId);
                    }
                }
            }
            else
            {
                if (!HasParticipantRight(loginContext, review, loginContext.SubjectId, 0, "DOREVIEW"))
                {
                    if (!HasTakeControlOfReviewRight(loginContext, review))
                    {
                        
                        throw new TaraUserException(TaraUserExceptionCode.DocumentNotFound,
                            BSResource.BSResource189,
                            BSResource.BSResource190 + loginContext.SubjectId
                            + BSResource.BSResource191 + review.ObjectId);                                         
                    }
                }                       
            }
        }

        public virtual ReviewDocument GetReviewDocument(RdbTransaction trans, int reviewId,
            int documentId)
        {
            // Loads every review link of the document and scans them in order. The first link for
            // the given review wins, and null means the document is not in that review.
            IList<ReviewDocument> reviewDocuments = ListReviewDocumentsForDocument(trans, documentId);
            foreach (ReviewDocument reviewDocument in reviewDocuments)
            {
                if (reviewDocument.ReviewId == reviewId)
                {
                    return reviewDocument;
                }
            }
            return null;
        }

        public virtual Document GetDocument(RdbTransaction trans, int documentId)
        {
            // Plain data load with no permission check; callers that take a LoginContext run
            // ValidateDocumentPermission themselves.
            return _reviewDataAccess.GetDocument(trans, documentId);
        }

    }

}
