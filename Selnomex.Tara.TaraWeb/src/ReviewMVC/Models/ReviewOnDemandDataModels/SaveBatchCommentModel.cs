/*
 * Batch save request: the login context, document and review ids, the comments to save, and one
 * IsAccepted flag for the whole batch.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class SaveBatchCommentModel
    {
        public string LoginContextId { get; set; }

        public int DocumentId { get; set; }

        public int ReviewId { get; set; }

        public List<ActiveCommentModel> SaveCommentModels { get; set; }

        public bool IsAccepted { get; set; }
    }
}
