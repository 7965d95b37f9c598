using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraServiceIntf;
using Tara.Tests.BusinessServices.DocumentJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.Jobs3
{
    /// <summary>
    /// A8 reconciliation report: a review of a prepared plain-text document with a comment and its reply,
    /// accepted by the owner with a reconcile text, reported through the format's ReconcileReport.xsl into HTML.
    /// </summary>
    public class ReconcileReportTests
    {
        private readonly DocumentJobsBSManager _bsMgr = new DocumentJobsBSManager();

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

        /// <summary>A signed-in subject in the root workgroup, whose CommentHistory setting a comment's save reads.</summary>
        private class CommentContext : ReviewerContext, LoginContext
        {
            public CommentContext(int subjectId) : base(subjectId) { }
            WorkgroupDTO LoginContext.WorkgroupDTO => new WorkgroupDTO { ObjectId = 1 };
        }

        [Fact]
        public void ReportOfAPlainTextReviewShowsTheCommentedParagraphItsThreadAndItsReconciliationInHtml()
        {
            var (ownerId, reviewId, documentId) = _bsMgr.MakeReview("plan.txt", Encoding.UTF8.GetBytes("Scope line\nBudget line\n"));
            int reviewerId = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", "Cora Commenter",
                "UserType", "Standard", "Active", true).ObjectId;
            _bsMgr.Save("Participant", "ReviewId", reviewId, "SubjectId", reviewerId, "Role", "Reviewer", "Status", "P");
            var reviewer = new CommentContext(reviewerId);
            int commentId = _bsMgr.CommentManager.SaveComment(reviewer, new CommentDTO
            {
                ReviewId = reviewId, DocumentId = documentId, ParagraphId = "2", SubjectId = reviewerId,
                CommentType = "C", CommentText = "Budget is too low", OriginalText = "Budget line", CategoryText = ""
            }, true, false);
            _bsMgr.CommentManager.SaveComment(reviewer, new CommentDTO
            {
                ReviewId = reviewId, DocumentId = documentId, ParagraphId = "2", SubjectId = reviewerId, ParentCommentId = commentId,
                CommentType = "C", CommentText = "Raise it by a tenth", OriginalText = "Budget line", CategoryText = ""
            }, true, false);
            // The owner accepts the open comments of the document with the reconcile text.
            var owner = new CommentContext(ownerId);
            _bsMgr.CommentManager.AcceptCloseAll(owner, new DocumentHtmlRenderingParamsDTO { ReviewId = reviewId, DocumentId = documentId, RootUrl = "/" },
                new CommentDTO { Status = "A", ReconcileText = "Budget raised by a tenth." });

            XmlElement html = _bsMgr.ReconReportGenerator.GetReconcileReport(owner,
                new ListCommentParamsDTO { ReviewId = reviewId, DocumentId = documentId, RootUrl = "/" }, false, false);

            Assert.Contains("Budget line", html.OuterXml);
            Assert.Contains("Budget is too low", html.OuterXml);
            Assert.Contains("Raise it by a tenth", html.OuterXml);
            Assert.Contains("Cora Commenter", html.OuterXml);
            Assert.DoesNotContain("Scope line", html.OuterXml);
            Assert.Equal("Reconciled by Rita Reviewer: Budget raised by a tenth.", html.SelectSingleNode("//div[@class='reconcile']").InnerText);
            Assert.DoesNotContain("#0", html.OuterXml);
        }
    }
}
