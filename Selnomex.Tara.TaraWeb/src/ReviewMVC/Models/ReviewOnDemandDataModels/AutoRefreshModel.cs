/*
 * Request sent for an auto refresh of one review document. It carries the last refresh time, the
 * comments, proposed changes and zones the client currently holds, zone roles, tracked-change
 * selections, the active filter, and hidden or visible paragraph ids.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AutoRefreshModel
    {
        [ReviewSecurityId]
        public int ReviewId { get; set; }

        public int DocumentId { get; set; }

        /// <summary>
        /// Null when no earlier refresh time is sent.
        /// </summary>
        public DateTime? LastRefreshedDateTime { get; set; }

        public Dictionary<string, string> CurrentCommentIdsWithParagraphIds { get; set; }

        public Dictionary<string, string> CurrentProposedChangeIdsWithParagraphIds { get; set; }

        public IEnumerable<int> CurrentZoneIds { get; set; }

        public Dictionary<string, string> ZoneRoles { get; set; }

        public int[] SelectedCommentIdsForTrackChangeRendering { get; set; }

        public FilterModel Filter { get; set; }

        public string[] HiddenParagraphIds { get; set; }

        public string[] VisibleZoneParagraphIds { get; set; }
    }
}
