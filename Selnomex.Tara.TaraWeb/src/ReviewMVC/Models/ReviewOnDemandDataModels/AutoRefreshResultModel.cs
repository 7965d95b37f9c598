/*
 * Response to an auto refresh: new and updated comments, deleted comment ids, changed paragraphs,
 * participants, zones and zone paragraph permissions, plus a refresh time and modification count.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AutoRefreshResultModel
    {
        /// <summary>
        /// Kept as a string rather than a DateTime, so its format is set wherever it is filled.
        /// </summary>
        public string RefreshDateTime { get; set; }

        public int LatestModificationCount { get; set; }

        public List<CommentModel> NewAndUpdatedComments { get; set; }

        public List<int> DeletedCommentIds { get; set; }

        public List<ParagraphHtmlDTO> UpdatedParagraphs { get; set; }

        public List<ParagraphHtmlDTO> UpdateParagaraphsWithAccepted { get; set; }

        public List<ParticipantModel> Participants { get; set; }

        public EditDTO DefaultReviewZone { get; set; }

        public List<EditDTO> Zones { get; set; }
        public bool TriggerContentChangeMessage { get; set; }

        public ParagraphZonePermissionDTO DefaultZoneParagraphPermission { get; set; }
        public List<ParagraphZonePermissionDTO> ZoneParagraphPermissionSets { get; set; }
    }
}
