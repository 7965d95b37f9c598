/*
 * Builds a .docx whose second paragraph carries a Word comment and stores a review, its owner as
 * participant, an ImportWordComment config and the document. It then runs the MSWordDocx review
 * preparer directly. Each test instance starts a self-hosted Node.js instance from the config's
 * JavaScript/Copied folder and puts it on the manager before preparing; Dispose stops it. The test
 * checks that exactly one review comment lands on paragraph 000002 and that the comment text stays
 * out of the viewing HTML.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.ServerJsRunner.SelfHost;
using Selnomex.Tara.TaraServiceIntf;
using Tara.Tests.BusinessServices.Database;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.FileFormats
{
    /// <summary>
    /// A .docx prepared for a review with ImportWordComment on has its Word comment taken in
    /// as a review comment (the round trip runs TinyMCE in Node.js from runtime/Config/JavaScript).
    /// </summary>
    public class WordCommentImportTests : IDisposable
    {
        /// <summary>
        /// The report manager, with the root workgroup's nbsp entity read through its ConfigManager (BSManager reads
        /// it through the manager its start makes).
        /// </summary>
        private class ImportBSManager : ReportBSManager
        {
            /// <summary>
            /// Reads the root workgroup's (object 1) NBSPReplacementEntity config and HTML-decodes
            /// its StringParam1 before returning it.
            /// </summary>
            public override string GetNBSPReplacementEntity(LoginContext loginContext, DocumentDTO documentDto) =>
                HttpUtility.HtmlDecode(ConfigManager.GetConfiguration(null, Configs.ObjectType.WORKGROUP, 1, "NBSPReplacementEntity").StringParam1);
        }

        /// <summary>The review's owner in the root workgroup, whose CommentHistory setting StoreComment reads.</summary>
        private class OwnerContext : ReconcileReportTests.ReviewerContext, LoginContext
        {
            /// <summary>
            /// Hands the subject id to the reviewer context unchanged.
            /// </summary>
            public OwnerContext(int subjectId) : base(subjectId) { }
            /// <summary>
            /// Every owner context reports the root workgroup, id 1, whose config holds the
            /// CommentHistory setting.
            /// </summary>
            WorkgroupDTO LoginContext.WorkgroupDTO => new WorkgroupDTO { ObjectId = 1 };
        }

        /// <summary>
        /// A field initializer, so the manager exists before the constructor reads its ConfigDir.
        /// </summary>
        private readonly ImportBSManager _bsMgr = new ImportBSManager();
        private readonly SelfHostInstance _host;

        public WordCommentImportTests()
        {
            _host = new SelfHostInstance(_bsMgr.ConfigDir + "/JavaScript/Copied");
            // The host is started before it is put on the manager, so preparation finds it
            // running.
            _host.Start();
            // BSManager takes its self host only in the constructor that starts it behind the licence.
            typeof(BSManager).GetProperty(nameof(BSManager.SelfHostedWebInstance)).SetValue(_bsMgr, _host);
        }

        /// <summary>
        /// Stops the Node.js host after each test.
        /// </summary>
        public void Dispose() => _host.Dispose();

        [Fact]
        public void AWordCommentBecomesAReviewCommentOnItsParagraphAndLeavesTheHtml()
        {
            byte[] docx = DocumentPreparationTests.MakeDocx("Alpha paragraph", "Beta paragraph");
            using (var stream = new MemoryStream())
            {
                // The bytes are copied into an expandable MemoryStream, so the package can open it
                // for writing and let it grow.
                stream.Write(docx, 0, docx.Length);
                // Disposing the package writes the added comment into the stream; ToArray below
                // must come after that.
                using (var package = WordprocessingDocument.Open(stream, true))
                {
                    // The last paragraph is "Beta paragraph", the one the comment is attached to.
                    Paragraph beta = package.MainDocumentPart.Document.Body.Elements<Paragraph>().Last();
                    // The range start, range end and reference all use Id "0", matching the
                    // Comment's Id, so Word ties the comment to the whole paragraph.
                    beta.PrependChild(new CommentRangeStart { Id = "0" });
                    beta.AppendChild(new CommentRangeEnd { Id = "0" });
                    beta.AppendChild(new Run(new CommentReference { Id = "0" }));
                    package.MainDocumentPart.AddNewPart<WordprocessingCommentsPart>().Comments = new DocumentFormat.OpenXml.Wordprocessing.Comments(
                        new Comment(new Paragraph(new Run(new Text("Check the figures")))) { Id = "0", Author = "Rita Reviewer", Initials = "RR", Date = DateTime.Now });
                }
                docx = stream.ToArray();
            }
            // The owner lives in the root workgroup, matching OwnerContext.
            int ownerId = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", "Rita Reviewer",
                "UserType", "Standard", "Active", true).ObjectId;
            int reviewId = _bsMgr.Save("Review", "OwnerId", ownerId, "WorkgroupId", 1, "Title", "Spec review", "Status", "N",
                "ReviewTypeId", 0, "CreateDate", DateTime.Now, "Deleted", 0).ObjectId;
            _bsMgr.Save("Participant", "ReviewId", reviewId, "SubjectId", ownerId, "Role", "R", "Status", "P");
            // IntParam1 = 1 turns ImportWordComment on for this review only.
            _bsMgr.Save("Config", "RefObjectType", "REVIEW", "RefObjectId", reviewId, "EntryName", Configs.ConfigImportWordComment, "IntParam1", 1, "AllowOverride", true);
            // SaveDocument returns the new document's id.
            int documentId = _bsMgr.ReviewManager.SaveDocument(null, new DocumentDTO { FileName = "spec.docx", ReviewId = reviewId, WorkgroupId = 1, DocumentType = "RD", ServerVersion = "7.2.0" },
                false, new[] { new FileContentDTO { FileName = "spec.docx", Data = docx } });
            _bsMgr.Save("ReviewDocument", "ReviewId", reviewId, "DocumentId", documentId, "ReferenceOnly", false);

            // A per-document folder under the data temp dir holds the preparation log.
            string tempDir = Path.Combine(RuntimeBSManager.DataTempDir, "doc" + documentId);
            Directory.CreateDirectory(tempDir);
            // Preparation runs synchronously under the owner's context, so the comments are stored
            // before the assertions.
            _bsMgr.GetReviewFlow(null).GetReviewDocumentPreparer("MSWordDocx")
                .PrepareDocument(new OwnerContext(ownerId), new FileLogger(tempDir, documentId + "_Log", tempDir), reviewId, documentId);

            // Assert.Single fails if the import made no comment or more than one.
            var comment = Assert.Single(_bsMgr.CommentManager.ListComments((RdbTransaction)null, new ListCommentParamsDTO { ReviewId = reviewId, DocumentId = documentId }));
            // The paragraph ids have six digits, so "000002" is the second paragraph, Beta.
            Assert.Equal("000002", comment.ParagraphId);
            Assert.Contains("Check the figures", comment.CommentText);
            using (var reader = new StreamReader(_bsMgr.FileStore.GetFile(documentId, "html", "1", 0)))
            {
                string html = reader.ReadToEnd();
                Assert.Contains("<tara:text>Beta paragraph</tara:text>", html);
                // The Word comment's text becomes a review comment and does not appear in the
                // viewing HTML.
                Assert.DoesNotContain("Check the figures", html);
            }
        }
    }
}
