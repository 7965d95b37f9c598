using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.TaraServiceIntf;
using Tara.Tests.BusinessServices.DocumentJobs;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Xunit;

namespace Tara.Tests.BusinessServices.ReviewJobs
{
    /// <summary>
    /// The reconciliation report: a review of a prepared document with a comment and its reply, accepted by the
    /// owner with a reconcile text, reported through the format's ReconcileReport.xsl into HTML (a plain-text
    /// document) and into Word (a .docx: xhtml2Word.xsl and ReconcileReportAsDocx.xsl).
    /// </summary>
    public class ReconcileReportTests
    {
        /// <summary>
        /// The document jobs' manager, with the root workgroup's nbsp entity read through its ConfigManager (BSManager reads
        /// it through the manager its start makes; a Word document's comments are saved with it) and the review the Word
        /// report reads taken straight from the review manager.
        /// </summary>
        private class WordBSManager : DocumentJobsBSManager
        {
            public override string GetNBSPReplacementEntity(LoginContext loginContext, DocumentDTO documentDto) =>
                System.Web.HttpUtility.HtmlDecode(ConfigManager.GetConfiguration(null, Configs.ObjectType.WORKGROUP, 1, "NBSPReplacementEntity").StringParam1);
            public override ReviewDTO GetReview(LoginContext loginContext, int reviewId) => ReviewManager.GetReview(loginContext, reviewId);
        }

        private readonly WordBSManager _bsMgr = new WordBSManager();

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

        /// <summary>
        /// A review of the document with a reviewer's comment on the given paragraph and its reply, accepted by the
        /// owner with the reconcile text. Returns the owner's context and the review's and document's ids.
        /// </summary>
        private (CommentContext Owner, int ReviewId, int DocumentId) ReviewWithAReconciledThread(string fileName, byte[] data, string paragraphId)
        {
            var (ownerId, reviewId, documentId) = _bsMgr.MakeReview(fileName, data);
            int reviewerId = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", "Cora Commenter",
                "UserType", "Standard", "Active", true).ObjectId;
            _bsMgr.Save("Participant", "ReviewId", reviewId, "SubjectId", reviewerId, "Role", "Reviewer", "Status", "P");
            var reviewer = new CommentContext(reviewerId);
            int commentId = _bsMgr.CommentManager.SaveComment(reviewer, new CommentDTO
            {
                ReviewId = reviewId, DocumentId = documentId, ParagraphId = paragraphId, SubjectId = reviewerId,
                CommentType = "C", CommentText = "Budget is too low", OriginalText = "Budget line", CategoryText = ""
            }, true, false);
            _bsMgr.CommentManager.SaveComment(reviewer, new CommentDTO
            {
                ReviewId = reviewId, DocumentId = documentId, ParagraphId = paragraphId, SubjectId = reviewerId, ParentCommentId = commentId,
                CommentType = "C", CommentText = "Raise it by a tenth", OriginalText = "Budget line", CategoryText = ""
            }, true, false);
            // The owner accepts the open comments of the document with the reconcile text.
            var owner = new CommentContext(ownerId);
            _bsMgr.CommentManager.AcceptCloseAll(owner, new DocumentHtmlRenderingParamsDTO { ReviewId = reviewId, DocumentId = documentId, RootUrl = "/" },
                new CommentDTO { Status = "A", ReconcileText = "Budget raised by a tenth." });
            return (owner, reviewId, documentId);
        }

        [Fact]
        public void ReportOfAPlainTextReviewShowsTheCommentedParagraphItsThreadAndItsReconciliationInHtml()
        {
            var (owner, reviewId, documentId) = ReviewWithAReconciledThread("plan.txt", Encoding.UTF8.GetBytes("Scope line\nBudget line\n"), "2");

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

        /// <summary>
        /// The Word report of a .docx as the page's GetReconReportAsWord makes it, from the report data on. The review summary
        /// put ahead of it reads the review through the validated facade (IsOpinionEnabled, ListReviewMetricsValues) and the
        /// status codes the start caches after the licence check, so it is given empty here.
        /// </summary>
        [Fact]
        public void WordReportOfADocxReviewHoldsTheThreadAndItsReconciliation()
        {
            var (owner, reviewId, documentId) = ReviewWithAReconciledThread("spec.docx", DocumentPreparationTests.MakeDocx("Scope line", "Budget line"), "000002");
            var generator = new ReconReportAsWordGenerator(_bsMgr, _bsMgr.ReconReportGenerator);
            var summaryDoc = new XmlDocument();
            using (var output = new MemoryStream())
            {
                typeof(ReconReportAsWordGenerator).GetMethod("GetReconReportAsWordDocumentContents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(generator, new object[]
                {
                    owner, new DocMarkUpParamsDTO { ReviewId = reviewId, DocumentId = documentId, ReconReport = true, OrigFormat = true }, true, false,
                    summaryDoc.CreateElement("summary"), summaryDoc.CreateElement("reportparam"), output
                });
                using (var report = WordprocessingDocument.Open(output, false))
                {
                    var paragraphs = report.MainDocumentPart.Document.Body.Descendants<Paragraph>().Select(p => p.InnerText).ToList();
                    Assert.Contains("Budget line", paragraphs);
                    Assert.Contains("Budget is too low", paragraphs);
                    Assert.Contains("Raise it by a tenth", paragraphs);
                    Assert.Contains("Reconciled by Rita Reviewer: Budget raised by a tenth.", paragraphs);
                }
            }
        }
    }
}
