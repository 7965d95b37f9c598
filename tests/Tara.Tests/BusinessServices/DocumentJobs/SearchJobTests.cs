using System;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.DocumentJobs
{
    /// <summary>The review's Find (ReviewsApi Find*, Review/Search.aspx) over a Word document's paragraphs and comments.</summary>
    public class SearchJobTests
    {
        private readonly DocumentJobsBSManager _bsMgr = new DocumentJobsBSManager();

        [Fact]
        public void FindListsTheParagraphsAndCommentsHoldingTheWord()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("spec.docx", DocumentPreparationTests.MakeDocx("Alpha budget", "Beta paragraph", "Gamma Budget"));
            var comment = _bsMgr.Save("Comment", "DocumentId", documentId, "ReviewId", reviewId, "ParagraphId", "000002",
                "SubjectId", reviewerId, "Status", "O", "CommentType", "C", "CommentText", "Budget is missing here",
                "OriginalText", "Beta paragraph", "ParagraphText", "Beta paragraph", "CommentNumber", 1, "CommentSequence", 1,
                "CreateDate", DateTime.Now, "UpdateDate", DateTime.Now);
            comment.SetProperty("ThreadCommentId", comment.ObjectId);
            _bsMgr.DataStore.UpdateInDb(null, comment);

            var found = _bsMgr.ReviewManager.ContextSearchAsync(new ReconcileReportTests.ReviewerContext(reviewerId), new DocMarkUpParamsDTO(),
                reviewId, documentId, "budget", true, false, false, false, false).Result;

            Assert.Equal(new[] { "000001", "000002", "000003" }, found.Select(f => f.ParagraphId).OrderBy(p => p));
            Assert.Equal(comment.ObjectId, Assert.Single(found, f => f.ParagraphId == "000002").CommentId);

            // Case-sensitive: only the capitalised paragraph and the comment.
            var exact = _bsMgr.ReviewManager.ContextSearchAsync(new ReconcileReportTests.ReviewerContext(reviewerId), new DocMarkUpParamsDTO(),
                reviewId, documentId, "Budget", true, true, false, false, false).Result;
            Assert.Equal(new[] { "000002", "000003" }, exact.Select(f => f.ParagraphId).OrderBy(p => p));
        }

        [Fact]
        public void ACaseInsensitiveRegularExpressionFindsACommentWrittenInAnotherCase()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("spec.docx", DocumentPreparationTests.MakeDocx("Alpha paragraph", "Beta paragraph"));
            var comment = _bsMgr.Save("Comment", "DocumentId", documentId, "ReviewId", reviewId, "ParagraphId", "000002",
                "SubjectId", reviewerId, "Status", "O", "CommentType", "C", "CommentText", "Budget is missing here",
                "OriginalText", "Beta paragraph", "ParagraphText", "Beta paragraph", "CommentNumber", 1, "CommentSequence", 1,
                "CreateDate", DateTime.Now, "UpdateDate", DateTime.Now);
            comment.SetProperty("ThreadCommentId", comment.ObjectId);
            _bsMgr.DataStore.UpdateInDb(null, comment);

            // Comments included, case-insensitive, as a regular expression.
            var found = _bsMgr.ReviewManager.ContextSearchAsync(new ReconcileReportTests.ReviewerContext(reviewerId), new DocMarkUpParamsDTO(),
                reviewId, documentId, "budget", true, false, false, true, false).Result;

            Assert.Equal(comment.ObjectId, Assert.Single(found, f => f.ParagraphId == "000002").CommentId);
        }

        [Fact]
        public void APlainTextDocumentCannotBeSearched()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("notes.txt", Encoding.UTF8.GetBytes("First line\n"));

            var error = Assert.Throws<AggregateException>(() => _bsMgr.ReviewManager.ContextSearchAsync(new ReconcileReportTests.ReviewerContext(reviewerId),
                new DocMarkUpParamsDTO(), reviewId, documentId, "First", true, false, false, false, false).Result);
            Assert.IsType<InvalidOperationException>(error.InnerException);
        }
    }
}
