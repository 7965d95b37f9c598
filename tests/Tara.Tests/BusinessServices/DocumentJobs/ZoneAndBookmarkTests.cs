using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.DocumentJobs
{
    /// <summary>An edit zone over paragraphs of a Word review (ReviewsApi SaveZone) and a bookmark on a paragraph (ShowBookmark).</summary>
    public class ZoneAndBookmarkTests
    {
        private readonly DocumentJobsBSManager _bsMgr = new DocumentJobsBSManager();

        [Fact]
        public void AZoneGivesItsParagraphsTheZoneRoleOfItsMember()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("spec.docx", DocumentPreparationTests.MakeDocx("Alpha paragraph", "Beta paragraph", "Gamma paragraph"));

            int zoneId = _bsMgr.ZoneManager.SaveZoneAndRoles(null, new EditDTO
            {
                ReviewId = reviewId, DocumentId = documentId, StartParagraphId = "000001", EndParagraphId = "000002", Title = "Scope",
                EditRoleDTOs = new List<EditRoleDTO> { new EditRoleDTO { SubjectId = reviewerId, ReviewZoneRole = "Author", IsContributor = true } }
            }, reviewerId);

            var permissions = _bsMgr.ZoneManager.GetParagraphZonePermissionSets(null, reviewerId, reviewId, documentId, 0, null);
            Assert.Equal(new[] { "000001", "000002" }, new SortedSet<string>(permissions.Keys));
            Assert.True(permissions["000002"].HasAuthorPermission);
            Assert.True(_bsMgr.ZoneManager.GetZone(null, zoneId).IsEditInWordEnabled);
        }

        [Fact]
        public void AZoneOnAParagraphOutsideTheOtherZonesIsANewZone()
        {
            var (_, reviewId, documentId) = _bsMgr.MakeReview("legacy.docx", DocumentPreparationTests.MakeDocx("Alpha paragraph"));
            // Its map numbering the paragraphs without padding, as the maps of older documents number them.
            string map = "<document>" + string.Concat(Enumerable.Range(1, 12).Select(i => "<paragraph paragraphId=\"" + i + "\"/>")) + "</document>";
            _bsMgr.FileStore.StoreFile(documentId, "map", "1", ".xml", 0, new MemoryStream(Encoding.UTF8.GetBytes(map)));
            int closingZoneId = _bsMgr.ZoneManager.SaveReviewZone(null, new EditDTO
            {
                ReviewId = reviewId, DocumentId = documentId, StartParagraphId = "12", EndParagraphId = "12", Title = "Closing"
            });

            int openingZoneId = _bsMgr.ZoneManager.SaveReviewZone(null, new EditDTO
            {
                ReviewId = reviewId, DocumentId = documentId, StartParagraphId = "1", EndParagraphId = "1", Title = "Opening"
            });

            Assert.NotEqual(closingZoneId, openingZoneId);
            var closingZone = _bsMgr.DataStore.GetRecord(null, "Edit", closingZoneId);
            Assert.Equal(("12", "Closing"), (closingZone.GetProperty("StartParagraphId"), closingZone.GetProperty("Title")));
        }

        [Fact]
        public void ABookmarkIsSavedOnItsParagraphAndOnlyItsOwnerMayChangeIt()
        {
            var (reviewerId, reviewId, documentId) = _bsMgr.MakeReview("notes.txt", System.Text.Encoding.UTF8.GetBytes("First line\nSecond line\n"));
            var bookmark = new BookmarkDTO { ReviewId = reviewId, DocumentId = documentId, ParagraphId = "2", Title = "Check", BookmarkText = "Figures", PublicView = 1 };

            bookmark.ObjectId = _bsMgr.CommentManager.SaveBookmark(new ReconcileReportTests.ReviewerContext(reviewerId), bookmark);

            BookmarkDTO saved = _bsMgr.CommentManager.GetBookmark(new ReconcileReportTests.ReviewerContext(reviewerId), bookmark.ObjectId);
            Assert.Equal(("2", reviewerId, "Check"), (saved.ParagraphId, saved.SubjectId, saved.Title));
            bookmark.Title = "Taken over";
            var error = Assert.Throws<TaraUserException>(() => _bsMgr.CommentManager.SaveBookmark(new ReconcileReportTests.ReviewerContext(reviewerId + 1000), bookmark));
            Assert.Equal(TaraUserExceptionCode.UserNotAllowed, error.ExceptionCode);
        }
    }
}
