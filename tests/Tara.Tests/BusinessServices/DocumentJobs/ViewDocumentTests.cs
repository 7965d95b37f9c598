using System;
using System.IO;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.DocumentJobs
{
    /// <summary>Entering a review's document (the MVC interface's rendering) and downloading it with its comments.</summary>
    public class ViewDocumentTests
    {
        /// <summary>
        /// Each test builds its own review through this manager.
        /// </summary>
        private readonly DocumentJobsBSManager _bsMgr = new DocumentJobsBSManager();

        [Fact]
        public void EnteringAWordReviewRendersTheSkeletonAndEachParagraphOfTheDocument()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("spec.docx", DocumentPreparationTests.MakeDocx("Alpha paragraph", "Beta paragraph"));

            // As ReviewsController's Load/WordReviewStrategy ask for it: no document named picks the review's first one.
            DocumentHtmlDTO html = _bsMgr.RenderManager.GetDocumentContentsAsHtml(new ReconcileReportTests.ReviewerContext(reviewerId),
                new DocumentHtmlRenderingParamsDTO { ReviewId = reviewId, GenerateDocumentSkeleton = true, RootUrl = "/", TrackedChangeMode = "O" });

            // With no DocumentId given, the review's only document is the one picked.
            Assert.Equal(documentId, html.DocumentId);
            // The first paragraphs come in the skeleton itself; their entries carry ids and rights only.
            string skeleton = string.Concat(html.DocumentSkeleton);
            Assert.Contains("Alpha paragraph", skeleton);
            Assert.Contains("Beta paragraph", skeleton);
            // The reviewer may edit paragraph 000002; the entry carries that right even though its
            // content is in the skeleton.
            Assert.True(Assert.Single(html.ParagraphContents, p => p.ParagraphId == "000002").CanEdit);

            // A paragraph asked for by id (a refresh after a save) comes with its content.
            DocumentHtmlDTO paragraph = _bsMgr.RenderManager.GetDocumentContentsAsHtml(new ReconcileReportTests.ReviewerContext(reviewerId),
                new DocumentHtmlRenderingParamsDTO { ReviewId = reviewId, DocumentId = documentId, SpecificParagraphIdsToRender = new[] { "000002" }, RootUrl = "/", TrackedChangeMode = "O" });
            Assert.Contains("Beta paragraph", Assert.Single(paragraph.ParagraphContents).ParagraphContent);
        }

        [Fact]
        public void ADocumentOutsideTheReviewIsRefused()
        {
            // Two separate reviews, so the second one's document does not belong to the first
            // review.
            var (reviewerId, reviewId, _) = _bsMgr.MakeReview("notes.txt", Encoding.UTF8.GetBytes("First line\n"));
            var (_, _, otherDocumentId) = _bsMgr.MakeReview("other.txt", Encoding.UTF8.GetBytes("Other line\n"));

            var error = Assert.Throws<TaraUserException>(() => _bsMgr.RenderManager.GetDocumentContentsAsHtml(new ReconcileReportTests.ReviewerContext(reviewerId),
                new DocumentHtmlRenderingParamsDTO { ReviewId = reviewId, DocumentId = otherDocumentId, RootUrl = "/", TrackedChangeMode = "O" }));
            Assert.Equal(TaraUserExceptionCode.ItemNotExistInCurrentReview, error.ExceptionCode);
        }

        [Fact]
        public void APlainTextDownloadWithMarkupHasTheCommentBurnedInBeforeItsLine()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("plan.txt", Encoding.UTF8.GetBytes("Scope line\nBudget line\n"));
            // The comment goes on paragraph "2", the second line of the file.
            DataRecordComment(reviewerId, reviewId, documentId, "2", "Budget is too low");

            string text;
            using (var stream = new MemoryStream())
            {
                // OrigFormat with ShowMarkup asks for the file in its own format with the comments
                // written into the text.
                _bsMgr.RenderManager.GetDocumentContents(new ReconcileReportTests.ReviewerContext(reviewerId), new DocMarkUpParamsDTO
                {
                    DocumentId = documentId, ReviewId = reviewId, OrigFormat = true, ShowMarkup = true, ListCommentParamsDTO = new ListCommentParamsDTO()
                }, stream);
                // Read back as UTF-8, the encoding the file was made in.
                text = Encoding.UTF8.GetString(stream.ToArray());
            }

            // PlainTextAddMarkup.xsl: each comment on a line of its own, between FileFormats.xml's markers, before the line it is on.
            Assert.EndsWith("Scope line\n[ Rita Reviewer: Budget is too low ]\nBudget line\n", text);
        }

        /// <summary>
        /// Saves an open comment straight through the DataStore, without CommentManager. The
        /// ThreadCommentId is written after the first save, once the id exists.
        /// </summary>
        private void DataRecordComment(int subjectId, int reviewId, int documentId, string paragraphId, string commentText)
        {
            var comment = _bsMgr.Save("Comment", "DocumentId", documentId, "ReviewId", reviewId, "ParagraphId", paragraphId,
                "SubjectId", subjectId, "Status", "O", "CommentType", "C", "CommentText", commentText,
                "OriginalText", "", "ParagraphText", "", "CommentNumber", 1, "CommentSequence", 1,
                "CreateDate", DateTime.Now, "UpdateDate", DateTime.Now);
            comment.SetProperty("ThreadCommentId", comment.ObjectId);
            _bsMgr.DataStore.UpdateInDb(null, comment);
        }
    }
}
