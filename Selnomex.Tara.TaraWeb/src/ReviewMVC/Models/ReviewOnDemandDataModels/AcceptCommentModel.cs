/*
 * Accept request: an active comment plus flags for closing conflicting changes and for a changed
 * category.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AcceptCommentModel : ActiveCommentModel
    {
        public bool CloseConflictingChanges { get; set; }

        public bool CategoryChanged { get; set; }

    }
}
