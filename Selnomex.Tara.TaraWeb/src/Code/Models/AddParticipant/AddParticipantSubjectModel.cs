/*
 * Data holder for one subject being added as a review participant. It carries identity and contact
 * fields, a status, the permission sets and role ids open to the subject, the role chosen for it
 * and a delegator flag.
 */
using System.Collections.Generic;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Code.Models.AddParticipant
{
    public class AddParticipantSubjectModel
    {
        public int SubjectId { get; set; }
        public int ParticipantId { get; set; }
        public string FullName { get; set; }
        public string UserName { get; set; }
        public string EmailAddress { get; set; }
        public string Status { get; set; }
        public List<PermissionSet> AvailablePermissionSet { get; set; }
        public List<int> AvailableRoleIds { get; set; }
        public int AddedRoleId { get; set; }
        public string AddedRoleTitle { get; set; }
        public bool IsManagerialDelegator { get; set; }
    }
}
