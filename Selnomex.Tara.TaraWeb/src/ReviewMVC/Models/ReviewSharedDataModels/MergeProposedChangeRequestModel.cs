/*
 * Extends ParagraphModel with the ids of the comments to merge.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class MergeProposedChangeRequestModel : ParagraphModel
    {
        public int[] CommentIdsToMerge { get; set; }
    }
}
