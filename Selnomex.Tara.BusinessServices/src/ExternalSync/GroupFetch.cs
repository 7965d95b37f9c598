/*
 * Collects the external groups named by a batch of role-mapped group sets, reads their members
 * once through SysconDataFetcher, and turns each set into a CandidateGroup where every external
 * user carries a single role. FetchGroups drives the work: it fetches first, then maps, because
 * the mapping looks up the fetched groups by ExtRef. The result also carries the syscon's failures
 * and the distinct members of all fetched groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// Reads all the membership data for a set of external groups from the SysCon, and applies role mapping to it
    /// </summary>
    internal class GroupFetch
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IExternalGroupSync _syscon;
        private readonly LoginContext _loginContext;
        private readonly string _extSource;

        public GroupFetch(IExternalGroupSync syscon, LoginContext loginContext, string extSource)
        {
            _syscon = syscon;
            _loginContext =loginContext;
            _extSource = extSource;
        }

        private SysconGroupFetchResults ReadMembersFromSyscon(IEnumerable<RoleMappedGroupSet> roleMappedGroupSets )
        {
            // determine the list of external group refs
            var externalWorkgroupExtRefs = roleMappedGroupSets
                .SelectMany(o => o.RoleMappedGroups)
                .Select(o => o.RoleWorkgroupExtRef)
                .Distinct()
                .ToArray();
            if (Log.IsDebugEnabled) Log.Debug("ReadMembersFromSyscon: workgroup extrefs " + string.Join(",", externalWorkgroupExtRefs));

            // The refs are deduplicated before fetching, so a group shared by several sets is read
            // once. For example, sets {A,B} and {B,C} fetch A, B and C.
            return new SysconDataFetcher(_syscon, _loginContext, _extSource).FetchGroups(externalWorkgroupExtRefs);
           }

        private ICollection<CandidateGroup> DoRoleMapping(ICollection<ExternalGroup> externalGroups, ICollection<RoleMappedGroupSet> roleMappedGroups)
        {
            // ToDictionary throws if the syscon returns two groups with the same ExtRef. A set is
            // dropped entirely when any of its groups is missing from the fetch, so a partly
            // fetched set yields no CandidateGroup at all rather than one with missing members.
            var externalGroupsByExtRef = externalGroups.ToDictionary(o => o.ExtRef);
            return roleMappedGroups
                .Where(o => AllRoleGroupsFetchedOk(o, externalGroupsByExtRef))
                .Select(o => DoRoleMappingSingleWorkgroup(o, externalGroupsByExtRef))
                .ToList();
        }

        private bool AllRoleGroupsFetchedOk(RoleMappedGroupSet roleMappedGroupSet,
            IReadOnlyDictionary<string, ExternalGroup> externalGroupsByExtRef)
        {
            // A set with no RoleMappedGroups passes, since All over an empty sequence is true; it
            // becomes a CandidateGroup with no members.
            return roleMappedGroupSet.RoleMappedGroups
                .All(o => externalGroupsByExtRef.ContainsKey(o.RoleWorkgroupExtRef));
        }

        private CandidateGroup DoRoleMappingSingleWorkgroup(RoleMappedGroupSet roleMappedGroupSet, IReadOnlyDictionary<string, ExternalGroup> externalGroupsByExtRef)
        {
            if (Log.IsDebugEnabled) Log.Debug("DoRoleMappingSingleWorkgroup " + roleMappedGroupSet.ExtRef);
            // Each mapped group's members are tagged with that mapping's role, so a user in two of
            // the set's groups appears here twice.
            var candidates = roleMappedGroupSet.RoleMappedGroups.SelectMany(o => ApplyRoleMappingToAllMembers(o, externalGroupsByExtRef));
            // Grouping by ExternalUserKey leaves one member per user. Each group has at least one
            // role, so RoleChooser never sees an empty list.
            var consolidated = candidates.GroupBy(o => o.ExternalUserKey)
                .Select(o => new CandidateMember(o.Key, RoleChooser(o.Select(p => p.Role).ToList())))
                .ToList();
            if (Log.IsDebugEnabled)
            {
                var specimen = string.Join("\r\n  ", consolidated);
                Log.Debug("DoRoleMappingSingleWorkgroup returned:\r\n  " + specimen + "\r\n");
            }
            return new CandidateGroup(roleMappedGroupSet.ExtRef, roleMappedGroupSet.WorkgroupId, consolidated);
        }

        private static ICollection<CandidateMember> ApplyRoleMappingToAllMembers(RoleMapping roleMapping,
            IReadOnlyDictionary<string, ExternalGroup> externalGroupsByExtRef)
        {
            // The indexer throws KeyNotFoundException for an unfetched ref; the
            // AllRoleGroupsFetchedOk filter keeps that from happening.
            return externalGroupsByExtRef[roleMapping.RoleWorkgroupExtRef].Members
                .Select(o => new CandidateMember(o, roleMapping.Role))
                .ToList();
        }

        private string RoleChooser(ICollection<string> roles)
        {
            // Takes the first non-empty role in the order of the set's RoleMappedGroups. If every
            // role is null or empty, it returns the first one. For example, [null, "", "Reader",
            // "Admin"] gives "Reader", and [null, ""] gives null.
            var role = roles.FirstOrDefault(o => !string.IsNullOrEmpty(o));
            return role ?? roles.First();
        }

        public GroupFetchResult FetchGroups(ICollection<RoleMappedGroupSet> roleMappedGroupSets)
        {
            // The sets are enumerated twice, once for the fetch and once for the mapping. This
            // avoids a copy when the input is already a list.
            var roleMappedGroupSetList = roleMappedGroupSets as IList<RoleMappedGroupSet> ?? roleMappedGroupSets.ToList();
            
            var sysconResponse = ReadMembersFromSyscon(roleMappedGroupSetList);
            var externalGroups = sysconResponse.ExternalGroups.ToList();
            var syncFailures = sysconResponse.SyncFailures;
       
            var candidateGroups = DoRoleMapping(externalGroups, roleMappedGroupSetList).ToList();
            // This includes members of groups whose sets were dropped because their fetch was
            // incomplete.
            var candidateUsersFromSyscon = externalGroups.SelectMany(o => o.Members).Distinct().ToList();
            return new GroupFetchResult(candidateGroups, syncFailures, candidateUsersFromSyscon);
        }
    }
}
