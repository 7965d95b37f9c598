/*
 * Describes a role by id, title, flag set and allowed subject ids, and adds a lookup that finds a
 * role in a list by title.
 */
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Code.Models.AddParticipant {
    public class AddParticipantRoleModel {
        public int RoleId { get; set; }

        public string Title { get; set; }

        public HashSet<string> Flags { get; set; }

        public List<int> AvailableSubjectIds { get; set; }
    }

    public static class Extension {
        public static AddParticipantRoleModel GetRole(this List<AddParticipantRoleModel> roles, string title)
        {
            // Returns the first matching role in list order, or null when none match.
            return roles.FirstOrDefault(r => StringUtils.EqualsForInvariantCulture(r.Title, title, true, true, true));
        }
    }
}
