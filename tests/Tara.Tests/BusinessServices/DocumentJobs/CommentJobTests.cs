/*
 * Takes a comment on a prepared plain-text review through reply, like and close-all, then checks
 * what a closed transaction keeps. MakeReview gives each test a reviewer, a review and a prepared
 * document, and the managers are called directly with that reviewer's context. The transaction
 * tests delete inside an RdbTransaction and always close it in finally, committing only where the
 * change is meant to stay.
 */
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.Rdb;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.DocumentJobs
{
    /// <summary>A comment on a line of a plain-text review, its reply and rating, then closed with the rest (the calls ReviewsApi makes).</summary>
    public class CommentJobTests
    {
        /// <summary>
        /// Its constructor also sets up the zone manager and the document cache that the comment
        /// and document calls use.
        /// </summary>
        private readonly DocumentJobsBSManager _bsMgr = new DocumentJobsBSManager();

        /// <summary>The reviewer in the root workgroup, whose CommentHistory setting the save reads.</summary>
        private class ReviewerContext : ReconcileReportTests.ReviewerContext, Selnomex.Tara.BSInterface.LoginContext
        {
            public ReviewerContext(int subjectId) : base(subjectId) { }
            /// <summary>
            /// This is an explicit interface member, so only calls made through LoginContext see
            /// workgroup 1.
            /// </summary>
            WorkgroupDTO Selnomex.Tara.BSInterface.LoginContext.WorkgroupDTO => new WorkgroupDTO { ObjectId = 1 };
        }

        [Fact]
        public void ACommentIsSavedRepliedToRatedAndClosedWithTheRest()
        {
            // The document has two lines of text; the comment below names paragraph "2" with the
            // second line as its original text.
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("plan.txt", Encoding.UTF8.GetBytes("Scope line\nBudget line\n"));
            var context = new ReviewerContext(reviewerId);

            int commentId = _bsMgr.CommentManager.SaveComment(context, new CommentDTO
            {
                ReviewId = reviewId, DocumentId = documentId, ParagraphId = "2", SubjectId = reviewerId,
                CommentType = "C", CommentText = "Budget is too low", OriginalText = "Budget line", CategoryText = ""
            }, true, false);
            // ParentCommentId ties the reply to the first comment in the same paragraph.
            int replyId = _bsMgr.CommentManager.SaveComment(context, new CommentDTO
            {
                ReviewId = reviewId, DocumentId = documentId, ParagraphId = "2", SubjectId = reviewerId, ParentCommentId = commentId,
                CommentType = "C", CommentText = "Raised by a tenth", OriginalText = "Budget line", CategoryText = ""
            }, true, false);
            _bsMgr.CommentManager.SaveCommentLike(context, new CommentLikeDTO { CommentId = commentId, SubjectId = reviewerId, Likes = "L" });

            // Ordering by id puts the comment before its reply, since ids rise in save order.
            var thread = _bsMgr.CommentManager.ListComments((RdbTransaction)null, new ListCommentParamsDTO { ReviewId = reviewId, DocumentId = documentId })
                .OrderBy(c => c.ObjectId).ToArray();
            Assert.Equal(new[] { commentId, replyId }, thread.Select(c => c.ObjectId));
            Assert.Equal(commentId, thread[1].ParentCommentId);
            Assert.Equal("L", _bsMgr.CommentManager.GetCommentLikeBySubject(context, commentId, reviewerId).Likes);

            // ReviewsApi CloseAll: status R for every open comment of the document.
            AcceptCloseAllDTO closed = _bsMgr.CommentManager.AcceptCloseAll(context,
                new DocumentHtmlRenderingParamsDTO { ReviewId = reviewId, DocumentId = documentId, RootUrl = "/" }, new CommentDTO { Status = "R", ReconcileText = "Out of scope" });

            // The count is 1 even though two comments were saved, so the reply isn't counted among
            // the document's open comments.
            Assert.Equal((1, 0, 0), (closed.AcceptedClosedCount, closed.ConflictingCount, closed.ErrorCount));
            Assert.Equal("R", _bsMgr.CommentManager.GetComment((RdbTransaction)null, commentId).Status);
        }

        [Fact]
        public void DeletingAParagraphsLastCommentInATransactionThatRollsBackKeepsTheParagraph()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("plan.txt", Encoding.UTF8.GetBytes("Scope line\n"));
            // The paragraph row is saved directly, so that the comment written next is its only
            // comment.
            _bsMgr.Save("Paragraph", "ReviewId", reviewId, "DocumentId", documentId, "ParagraphId", "1", "ParentParagraphId", "0", "Position", 1);
            int commentId = _bsMgr.Save("Comment", "ReviewId", reviewId, "DocumentId", documentId, "ParagraphId", "1",
                "SubjectId", reviewerId, "Status", "O", "CommentType", "C", "CommentText", "Scope is too wide").ObjectId;

            // Every call in the try is given this transaction.
            RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(null);
            try
            {
                // This deletes the paragraph's only comment; the checks after the close show that
                // neither the delete nor any paragraph removal survived.
                _bsMgr.CommentManager.GetComment(trans, commentId).DeleteFromDb(trans, null);
            }
            finally
            {
                // Closed without a commit: the comment's delete and all it did are rolled back.
                _bsMgr.RdbManager.CloseTransaction(trans);
            }

            Assert.NotNull(_bsMgr.CommentManager.GetComment((RdbTransaction)null, commentId));
            Assert.True(_bsMgr.ParagraphManager.HasParagraph(null, null, reviewId, documentId, "1"));
        }

        [Fact]
        public void ADocumentDeletedInATransactionKeepsItsFilesUntilTheCommit()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("notes.txt", Encoding.UTF8.GetBytes("Notes line\n"));

            // The rollback pass has to run first, because the commit pass removes the files for
            // good.
            foreach (bool commit in new[] { false, true })
            {
                RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(null);
                try
                {
                    _bsMgr.ReviewManager.GetDocument(trans, documentId).DeleteFromDb(trans, null);
                    // Inside the transaction, after the delete, the original file still exists in
                    // both passes.
                    Assert.True(_bsMgr.FileStore.FileExists(documentId, DefaultAdapter.FILE_TYPE_ORIGINAL_FORMAT, "1", 0));
                    if (commit)
                    {
                        _bsMgr.RdbManager.CommitTransaction(trans);
                    }
                }
                finally
                {
                    _bsMgr.RdbManager.CloseTransaction(trans);
                }
                // After the close, the file exists only if nothing was committed: present after
                // the rollback pass, gone after the commit pass.
                Assert.Equal(!commit, _bsMgr.FileStore.FileExists(documentId, DefaultAdapter.FILE_TYPE_ORIGINAL_FORMAT, "1", 0));
            }
        }
    }
}
