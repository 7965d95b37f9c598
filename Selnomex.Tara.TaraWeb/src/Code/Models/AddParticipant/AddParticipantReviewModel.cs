/*
 * Carries one review's id, title, owner, default and initial role ids, flow string and zone flag
 * as plain settable properties with no logic.
 */
using System.Collections.Generic;
using System.Web;

namespace Selnomex.Tara.TaraWeb.Code.Models.AddParticipant
{
    public class AddParticipantReviewModel
    {
        public int ReviewId { get; set; }

        public string Title { get; set; }

        public int OwnerId { get; set; }

        public int DefaultRoleId { get; set; }

        public List<int> InitialRoleIds { get; set; }

        public string ReviewFlow { get; set; }

        public bool IsZoneApplicable { get; set; }
    }
}
