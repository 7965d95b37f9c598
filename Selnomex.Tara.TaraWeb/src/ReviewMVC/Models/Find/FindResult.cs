using System;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.Find
{
    /// <summary>
    /// The hits of one search, one row per match, with the parameters that produced them.
    /// </summary>
    public class FindResult
    {
        public FindParameters Parameters { get; set; }

        public int ReviewId { get; set; }

        public int DocumentId { get; set; }

        public DateTime FindResultDate { get; set; }

        public IReadOnlyList<DetailFindResult> Details { get; set; }
    }
}
