/*
 * Active comment request that also lists the ids of the comments to merge.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class MergeCommentModel : ActiveCommentModel
    {
        public int[] MergedCommentIds { get; set; }
    }
}
