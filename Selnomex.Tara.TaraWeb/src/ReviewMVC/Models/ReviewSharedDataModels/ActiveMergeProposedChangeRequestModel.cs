/*
 * Adds a login context id and a shallow MemberwiseClone to a merge request, so a clone shares its
 * CommentIdsToMerge array.
 */
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ActiveMergeProposedChangeRequestModel : MergeProposedChangeRequestModel, ICloneable
    {
        public string LoginContextId { get; set; }

        public object Clone()
        {
            // Clone only 1st level
            return MemberwiseClone();
        }
    }
}
