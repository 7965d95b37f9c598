/*
 * Holds one external group's reference, optional workgroup id and the role mappings that apply to
 * it. Sets are compared by value, ignoring the order of the mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    internal class RoleMappedGroupSet
    {
        public RoleMappedGroupSet(string extRef, int? workgroupId , ICollection<RoleMapping> roleMappedGroups)
        {
            ExtRef = extRef;
            WorkgroupId = workgroupId;
            RoleMappedGroups = roleMappedGroups;

            // The mappings must include one whose RoleWorkgroupExtRef is this set's own reference,
            // so an empty collection always throws.
            if (roleMappedGroups.All(o => o.RoleWorkgroupExtRef != extRef))
            {
                throw new Common.TaraException("role mapped groups for " + extRef + " does not include itself");
            }
        }

        public string ExtRef { get; }

        public int? WorkgroupId { get; }

        public ICollection<RoleMapping> RoleMappedGroups { get; }

        public override string ToString()
        {
            return $"ExtRef={ExtRef} WorkgroupId={WorkgroupId} Groups={string.Join(",", RoleMappedGroups)}";
        }

        /// <summary>
        /// Both mapping lists are sorted by Role, then by RoleWorkgroupExtRef, before comparing, so
        /// the same mappings in another order count as equal. Elements are compared with
        /// RoleMapping's own Equals.
        /// </summary>
        protected bool Equals(RoleMappedGroupSet other)
        {
            return
                string.Equals(ExtRef, other.ExtRef) &&
                WorkgroupId == other.WorkgroupId &&
                RoleMappedGroups.OrderBy(o => o.Role).ThenBy(o => o.RoleWorkgroupExtRef)
                    .SequenceEqual(other.RoleMappedGroups.OrderBy(o => o.Role).ThenBy(o => o.RoleWorkgroupExtRef));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RoleMappedGroupSet)obj);
        }

        /// <summary>
        /// Mixes in the mapping count rather than the mappings themselves, so sets that are equal
        /// under the order-insensitive Equals always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = ExtRef?.GetHashCode() ?? 0;
                hashCode = (hashCode * 397) ^ WorkgroupId.GetHashCode();
                hashCode = (hashCode * 397) ^ (RoleMappedGroups?.Count ?? 0);
                return hashCode;
            }
        }
    }
}
