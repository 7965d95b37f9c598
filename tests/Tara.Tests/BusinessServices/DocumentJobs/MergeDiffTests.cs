using System.Text;
using System.Xml;
using Selnomex.Tara.Shared.XmlDiff;
using Xunit;

namespace Tara.Tests.BusinessServices.DocumentJobs
{
    /// <summary>The diff view of a proposed change (ReviewsApi GetDiffMerge: the merged change set rendered by TransformMarkUpText).</summary>
    public class MergeDiffTests
    {
        private readonly DocumentJobsBSManager _bsMgr = new DocumentJobsBSManager();

        [Fact]
        public void AProposedChangeIsShownWithItsInsertedAndDeletedWordsAndMergesIntoItsText()
        {
            var (reviewerId, reviewId, _) = _bsMgr.MakeReview("plan.txt", Encoding.UTF8.GetBytes("Budget line\n"));

            XmlNode merged = MergeModule.MergeChanges("<div><p>The budget is low</p></div>", "<div><p>The total budget is high</p></div>", reviewerId, true);
            // As the facade's overload the controller calls: no paragraph colour, not a reconciliation, diff comments, no images, the new interface.
            string html = _bsMgr.RenderManager.TransformMarkUpText(merged, _bsMgr.FillParticipantsColor(reviewId), string.Empty, false, false, null, false, false);

            Assert.Contains("<p>The <span class=\"xdf-ins\"", html);
            Assert.Matches("<span class=\"xdf-del\"[^>]*line-through[^>]*>low</span><span class=\"xdf-ins\"[^>]*underline[^>]*>high</span>", html);

            // The merged view (the report overload with showMerged): the proposed text alone, without change markup.
            string mergedText = _bsMgr.RenderManager.TransformMarkUpText(merged, true);
            Assert.Contains("<p>The total budget is high</p>", mergedText);
            Assert.DoesNotContain("xdf-", mergedText);
        }
    }
}
