/*
 * One review participant with name, mail address, subject id, color, zone capabilities and the
 * zone roles valid for them.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ParticipantModel
    {
        public int ParticipantId { get; set; }

        public string ParticipantName { get; set; }

        public string MailAddress { get; set; }

        public int SubjectId { get; set; }

        public string Color { get; set; }

        public bool CanDefineEditZone { get; set; }

        public bool CanContribute { get; set; }

        /// <summary>
        /// Empty by default, never null unless assigned.
        /// </summary>
        public List<string> ValidReviewZoneRoles { get; set; } = new List<string>();

    }
}
