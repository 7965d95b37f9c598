using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.TaraServiceIntf;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.Jobs3
{
    /// <summary>
    /// A8 reconciliation report: a review of a prepared plain-text document with one comment,
    /// reported through the format's ReconcileReport.xsl into HTML.
    /// </summary>
    public class ReconcileReportTests
    {
        private readonly ReportBSManager _bsMgr = new ReportBSManager();

        /// <summary>The reviewer the report is asked for; only its subject id is read.</summary>
        internal class ReviewerContext : LoginContext
        {
            public ReviewerContext(int subjectId) { SubjectId = subjectId; }
            public int SubjectId { get; }
            public string ContextId => "jobs3";
            public bool ContextValid => true;
            public int WorkgroupId => 1;
            public WorkgroupDTO WorkgroupDTO => null;
            public string WorkgroupRole => null;
            public string ComposeRole => null;
            public int HomeWorkgroupId => 1;
            public WorkgroupDTO HomeWorkgroupDTO => null;
            public string HomeWorkgroupRole => null;
            public int MasterLicenseWorkgroupId => 0;
            public WorkgroupDTO MasterLicenseWorkgroupDTO => null;
            public string MasterLicenseWorkgroupRole => null;
            public SubjectDTO SubjectDTO => null;
            public SubjectExtSourceDTO SubjectExtSourceDTO => null;
            public LicenseFileDTO LicenseFileDTO => null;
            public LicenseFileDTO MasterLicenseFileDTO => null;
            public string AuthenticatingSystemConnector => null;
            public AbstractExternalSessionData ExternalSession { get; set; }
            public string UserArg1 => null;
            public string UserArg2 => null;
            public string AuthenticationType => null;
            public HashSet<string> PermissionFlags { get; set; }
            public UserTypeRuntimePermissionDTO UserTypeRuntimePermission => null;
            public object OfflineWebReviewDTOs { get; set; }
            public object OfflineWebReviewIds { get; set; }
            public object OfflineWebCacheTime { get; set; }
        }

        [Fact]
        public void ReportOfAPlainTextReviewShowsTheCommentedParagraphAndItsCommentInHtml()
        {
            int reviewerId = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", "Rita Reviewer",
                "UserType", "Standard", "Active", true).ObjectId;
            var dto = new DocumentDTO { FileName = "plan.txt", WorkgroupId = 1, DocumentType = "RD", ServerVersion = "7.2.0" };
            int documentId = _bsMgr.ReviewManager.SaveDocument(null, dto, false,
                new[] { new FileContentDTO { FileName = "plan.txt", Data = Encoding.UTF8.GetBytes("Scope line\nBudget line\n") } });
            string tempDir = Path.Combine(RuntimeBSManager.DataTempDir, "doc" + documentId);
            Directory.CreateDirectory(tempDir);
            _bsMgr.GetReviewFlow(null).GetReviewDocumentPreparer("PlainText")
                .PrepareDocument(null, new FileLogger(tempDir, documentId + "_Log", tempDir), 0, documentId);
            int reviewId = _bsMgr.Save("Review", "OwnerId", reviewerId, "WorkgroupId", 1, "Title", "Plan review", "Status", "P",
                "ReviewTypeId", 0, "StartDate", DateTime.Now, "CreateDate", DateTime.Now, "Deleted", 0).ObjectId;
            _bsMgr.Save("ReviewDocument", "ReviewId", reviewId, "DocumentId", documentId, "ReferenceOnly", false);
            _bsMgr.Save("Participant", "ReviewId", reviewId, "SubjectId", reviewerId, "Role", "R", "Status", "P");
            DataRecord comment = _bsMgr.Save("Comment", "DocumentId", documentId, "ReviewId", reviewId, "ParagraphId", "2",
                "SubjectId", reviewerId, "Status", "O", "CommentType", "C", "CommentText", "Budget is too low",
                "OriginalText", "Budget line", "ParagraphText", "Budget line", "CommentNumber", 1, "CommentSequence", 1,
                "CreateDate", DateTime.Now, "UpdateDate", DateTime.Now);
            comment.SetProperty("ThreadCommentId", comment.ObjectId);
            _bsMgr.DataStore.UpdateInDb(null, comment);

            XmlElement html = _bsMgr.ReconReportGenerator.GetReconcileReport(new ReviewerContext(reviewerId),
                new ListCommentParamsDTO { ReviewId = reviewId, DocumentId = documentId, RootUrl = "/" }, false, false);

            Assert.Contains("Budget line", html.OuterXml);
            Assert.Contains("Budget is too low", html.OuterXml);
            Assert.Contains("Rita Reviewer", html.OuterXml);
            Assert.DoesNotContain("Scope line", html.OuterXml);
        }
    }
}
