/*
 * Extends a paragraph's original and updated text pair with a login context id and a one-level
 * MemberwiseClone copy.
 */
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ActiveDiffMergeModel : DiffMergeModel, ICloneable
    {
        public string LoginContextId { get; set; }

        public object Clone()
        {
            // Clone only 1st level
            return MemberwiseClone();
        }
    }
}
