/*
 * Builds a review participant from its id, role and username, then looks the username up as a
 * subject through the template's manager and external source to fill in a subject id and full
 * name.
 */
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.Common.Utils;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    public class VaultReviewParticipant
    {
        public VaultReviewParticipant(BSInterface.LoginContext loginContext, VaultReviewTemplate vrt, long id, string role, string username)
        {
            this.Id = id;
            this.Role = role;
            this.Username = username;
            var subject = vrt.BsMgr.GetSubjectBySubjectRef(loginContext, username, vrt.ExtSource);
            // When no subject matches the username, SubjectId falls back to 0 and FullName to
            // null.
            this.SubjectId = subject != null ? subject.ObjectId : 0;
            this.FullName = subject != null ? subject.FullName : null;
        }

        public long Id { get; }
        public string Role { get; }
        public string Username { get; }
        public int SubjectId { get; }
        public string FullName { get; }
    }
}
