/*
 * Data shapes for a distribution list offered when adding participants. Each list carries its id,
 * title and sort position, plus the subjects it can add, each with a recommended role id and a
 * delegator flag.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.Code.Models.AddParticipant
{
    public class AddParticipantDistributionListModel
    {
        public int DistributionListId { get; set; }
        public string Title { get; set; }
        public List<AddParticipantDistributionListSubjectModel> AvailableSubjectIds { get; set; }
        // For sorting
        public int Sequence { get; set; }
    }

    public class AddParticipantDistributionListSubjectModel
    {
        public int SubjectId { get; set; }
        public int RecommendedRoleId { get; set; }
        public bool IsManagerDelegator { get; set; }
    }
}
