using System;
using System.IO;
using System.Reflection;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BusinessServices.ReviewFlow;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;
using Tara.Tests.BusinessServices.Database;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Tara.Tests.BusinessServices.ReviewJobs;

namespace Tara.Tests.BusinessServices.DocumentJobs
{
    /// <summary>
    /// The report manager with the render and zone managers BSManager makes, joined as it joins them.
    /// The facade calls the document jobs make go straight to their managers (no login context is
    /// validated here, so the licence check is neither run nor passed).
    /// </summary>
    internal class DocumentJobsBSManager : ReportBSManager
    {
        private readonly RenderManager _renderManager;

        public DocumentJobsBSManager()
        {
            _renderManager = new RenderManager(this);
            // BSManager takes its authorization manager only through its constructors (the runtime one passes none);
            // the permission set cache reads the roles through it.
            typeof(BSManager).GetField("_authorizationManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, AuthorizationManager);
            ZoneManager = new ZoneManager(new ZoneDataAccess(BusinessObjectManager, DataStore, RdbManager), new ZoneFileStoreAccess(FileStore))
            {
                UserManager = UserManager,
                QueueManager = QueueManager,
                RdbManager = RdbManager,
                SettingsManager = SettingsManager,
                ReviewManager = ReviewManager,
                RenderManager = _renderManager,
                AuthorizationManager = AuthorizationManager,
                ConfigManager = ConfigManager,
                FileFormatManager = FileFormatManager,
                FileStore = FileStore,
                ParticipantManager = ParticipantManager,
                ReviewFlowManager = new ReviewFlowManager(this),
                PermissionSet = new PermissionSetCache(this)
            };
            ReviewManager.ZoneMgr = ZoneManager;
            // The process's document cache, started on Config.xml's keys as the start starts it.
            DocumentCacheManager.Init(Utils.ParseByte(GetConfig(DocumentCacheManager.PhysicalMemoryLimitPercentageConfigName)),
                Utils.ParseTimeSpan(GetConfig(DocumentCacheManager.SlidingExpirationConfigName)));
        }

        public override RenderManager RenderManager => _renderManager;
        public override DocumentDTO GetDocument(LoginContext loginContext, int documentId, int reviewId) => ReviewManager.GetDocument(loginContext, documentId, reviewId);
        public override DocumentDTO[] ListDocuments(LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) =>
            ReviewManager.ListDocuments(loginContext, reviewId, includeReferenceOnly, includeNonPrepared);
        public override void SetReviewSubjectIdsParameters(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams) =>
            ReviewManager.SetReviewSubjectIdsParameters(loginContext, renderParams);
        public override bool IsReviewOwner(LoginContext loginContext, int reviewId, int subjectId) => ReviewManager.IsReviewOwner(reviewId, subjectId);
        public override ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto) =>
            ReviewManager.GetParticipant(loginContext, reviewId, subjectId, includeReviewDto);
        public override bool IsModernPdfDocument(LoginContext loginContext, DocumentDTO documentDto) => ReviewManager.IsModernPdfDocument(documentDto);
        public override ReviewDocumentDTO GetReviewDocument(LoginContext loginContext, int reviewId, int documentId) => ReviewManager.GetReviewDocument(loginContext, reviewId, documentId);
        /// <summary>The login context's subject, read as BSManager's login context holds it.</summary>
        public override bool IsSysAdmin(LoginContext loginContext) => AuthorizationManager.IsSysAdmin(UserManager.GetSubject((RdbTransaction)null, loginContext.SubjectId, false));
        public override bool IsWorkgroupMonitor(LoginContext loginContext) => AuthorizationManager.HasRequiredPermission("Workgroup", loginContext.WorkgroupRole, "MONITOR");
        public override bool IsReviewStarted(LoginContext loginContext, int reviewId) => ReviewManager.IsReviewStarted(loginContext, reviewId);
        public override bool CanEnterReview(LoginContext loginContext, int reviewId, int participantId) =>
            CanEnterReview(loginContext, ReviewManager.GetReview((RdbTransaction)null, reviewId), participantId);
        public override bool CanEnterReview(LoginContext loginContext, Review review, int participantId) => review.ReviewType == "Template"
            ? ReviewManager.CanEnterTemplate(loginContext, review)
            : ReviewManager.HasParticipantRight(loginContext, review, loginContext.SubjectId, participantId, "DOREVIEW");


        /// <summary>
        /// A started review owned by a new reviewer (its participant in the seed's Owner-Contributor role), holding the document saved and prepared
        /// as DocumentPreparationTests prepares one and marked converted. Returns the reviewer's, review's and document's ids.
        /// </summary>
        public (int ReviewerId, int ReviewId, int DocumentId) MakeReview(string fileName, byte[] data)
        {
            int reviewerId = Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", "Rita Reviewer",
                "UserType", "Standard", "Active", true).ObjectId;
            int reviewId = Save("Review", "OwnerId", reviewerId, "WorkgroupId", 1, "Title", "Document review", "Status", "P",
                "ReviewTypeId", 0, "ReviewType", "Review", "StartDate", DateTime.Now, "CreateDate", DateTime.Now, "Deleted", 0).ObjectId;
            Save("Participant", "ReviewId", reviewId, "SubjectId", reviewerId, "Role", "Owner-Contributor", "Status", "P");
            int documentId = ReviewManager.SaveDocument(null, new DocumentDTO { FileName = fileName, ReviewId = reviewId, WorkgroupId = 1, DocumentType = "RD", ServerVersion = "7.2.0" },
                false, new[] { new FileContentDTO { FileName = fileName, Data = data } });
            Save("ReviewDocument", "ReviewId", reviewId, "DocumentId", documentId, "ReferenceOnly", false);
            string tempDir = Path.Combine(RuntimeBSManager.DataTempDir, "doc" + documentId);
            Directory.CreateDirectory(tempDir);
            GetReviewFlow(null).GetReviewDocumentPreparer(ReviewManager.GetDocument((RdbTransaction)null, documentId).FormatName)
                .PrepareDocument(new ReconcileReportTests.ReviewerContext(reviewerId), new FileLogger(tempDir, documentId + "_Log", tempDir), reviewId, documentId);
            // Marked converted, as the queue's DocumentPreparer marks a prepared document.
            Document document = ReviewManager.GetDocument((RdbTransaction)null, documentId);
            document.ConvertStatus = "C";
            document.UpdateInDb(null);
            return (reviewerId, reviewId, documentId);
        }
    }
}
