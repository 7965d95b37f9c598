using log4net;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    internal class SyncJob
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly UserManager _userManager;
        private readonly WorkgroupManager _workgroupManager;
        private readonly RdbManager _rdbManager;

        private readonly ICollection<string> _allWorkgroupRoles;
        private readonly LoginContext _loginContext;
        private readonly string _extSource;
        private readonly IExternalGroupSync _syscon;
        private readonly IEnumerable<CustomRoleMappingSet> _roleMappingConfig;
        private readonly List<WorkgroupToSync> _masterWorkgroups;
        private readonly string _defaultUserType;
        private readonly bool _setRootAsHomeWorkgroup;
        private readonly bool _syncAllUsersFromExtSource;

        internal SyncJob(UserManager userManager, 
                         WorkgroupManager workgroupManager, 
                         RdbManager rdbManager, 
                         ICollection<string> allWorkgroupRoles, 
                         IEnumerable<CustomRoleMappingSet> roleMappingConfig,
                         LoginContext loginContext,
                         IExternalGroupSync syscon,
                         string extSource,
                         string defaultUserType,
                         bool setRootAsHomeWorkgroup,
                         bool syncAllUsersFromExtSource)
        {
            _userManager = userManager;
            _workgroupManager = workgroupManager;
            _rdbManager = rdbManager;
            _allWorkgroupRoles = allWorkgroupRoles;
            _loginContext = loginContext;
            _extSource = extSource;
            _syscon = syscon;
            _roleMappingConfig = roleMappingConfig;
            _defaultUserType = defaultUserType;
            _masterWorkgroups = new List<WorkgroupToSync>();
            _setRootAsHomeWorkgroup = setRootAsHomeWorkgroup;
            _syncAllUsersFromExtSource = syncAllUsersFromExtSource;
        }

        internal void AddWorkgroups(ICollection<WorkgroupToSync> workgroups)
        {
            // Workgroups must be added before SyncWorkgroups or GetSyncData runs, because both
            // build their RoleMapper from this list.
            _masterWorkgroups.AddRange(workgroups);
        }

        /// <summary>
        /// Main synchonization method to sync main directory data obtained from ExternalSources with those on PR Tara.
        /// 
        /// During the process of synchronization, any failure will be added to SyncFailure, which will be eventually returned to the Requester.
        /// The synchronization process will not be aborted as PR GUI depends on the returned SyncFailure array to ask Admin to review the result.
        /// For example, if synchronization of GroupA failed while GroupB is successfully synchronized, PR GUI should still be able to show the place
        /// that data synchronization had not been performed flawlessly. Admins can then fix whatever caused failure and runs the sync one more time to
        /// ensure all groups/users are in synch.
        /// </summary>
        public ICollection<SyncFailure> SyncWorkgroups()
        {
            // Getting all repetitive metadatas needed for synch
            string defaultRole = _syscon.GetDefaultWorkgroupRole(_loginContext, _extSource);

            // Get users and groups from extsource - FetchResult.Users and MatchedGroup.MatchedMembers.CandidateMember share same set of ExternalUsers.
            FetchResult fetchResult = FetchUsersAndGroups();

            // Match the users from ExtSource with the users in PR.
            UserMatch userMatch = new UserMatch(_userManager);
            // Users are matched before groups, because GroupMatch needs the matched users to
            // resolve members.
            ICollection<MatchedUser> matchedUsers = userMatch.MatchUsersToPr(fetchResult.Users);

            // New/existing users from ExtSource recognized by Users will be added to matching process. If a new user matched to a Workgroup, he/she will be
            // created in the system.
            GroupMatch groupMatch = new GroupMatch(_workgroupManager, matchedUsers);
            ICollection<MatchedGroup> matchedGroups = groupMatch.MatchGroups(fetchResult.Groups.CandidateGroups);

            // Remove Workgroup members that are no longer in ExtSource.
            GroupUpdate groupUpdate = new GroupUpdate(_workgroupManager, _userManager, _loginContext, defaultRole, matchedGroups);
            // Member deletes run before user deactivation and inserts. Members added later are not
            // removed again in the same run.
            ICollection<SyncFailure> groupUpdateFailures = groupUpdate.ProcessGroupMemberDelete();

            // Home workgroups and never-send-email users are computed from the matched groups
            // before UserUpdate is built, because it takes both as inputs.
            Dictionary<ExternalUserKey, int> homeWorkgroups = GetHomeWorkgroupIds(matchedGroups);

            HashSet<ExternalUserKey> neverSendEmailUsers = ComputeNeverSendEmailUsers(matchedGroups);

            // Deactivate users in PR not matching with ones in ExtSource.
            UserUpdate userUpdate = new UserUpdate(_userManager, _loginContext, _rdbManager, _defaultUserType, matchedUsers, homeWorkgroups, neverSendEmailUsers);

            ICollection<SyncFailure> userDeleteAndDeactivateFailures = userUpdate.ProcessUserDeleteAndDeactivate();

            // User inserts must come before member inserts, because new members need the
            // SubjectIds of newly created users.
            UserInsertAndUpdateResult insertUpdateResult = userUpdate.ProcessUserInsertAndUpdate();

            // newly added subject and its SubjectId
            var newEntries = insertUpdateResult.NewlyAddedSubjectIds;
            var userUpdateFailures = insertUpdateResult.SyncFailures;

            // Add new members to new workgroups
            var insertAndUpdateFailures = groupUpdate.ProcessGroupMemeberInsertAndUpdate(newEntries);

            // Failures from every stage are collected instead of aborting, so one failed group or
            // user does not stop the others.
            var returnVal = fetchResult.Groups.SyncFailures
                                       .Concat(groupUpdateFailures)
                                       .Concat(userDeleteAndDeactivateFailures)
                                       .Concat(insertAndUpdateFailures)
                                       .Concat(userUpdateFailures)
                                       .ToList();

            return returnVal;
        }

        private HashSet<ExternalUserKey> ComputeNeverSendEmailUsers(ICollection<MatchedGroup> matchedGroups)
        {
            // Only workgroups already in PR with NeverSendEmail set count. A user who belongs to
            // any of them is flagged even if the user is also in other workgroups.
            IEnumerable<int> neverSendEmailWorkgroups = _masterWorkgroups.Where(o => o.AlreadyInPr && o.NeverSendEmail).Select(o => (int)o.WorkgroupId);
            IEnumerable<ExternalUserKey> neverSendEmailUsersEnum = matchedGroups
                                                                 .Where(o => neverSendEmailWorkgroups.Contains(o.WorkgroupId))
                                                                 .SelectMany(o => o.MatchedMembers)
                                                                 .Select(o => o.CandidateMember.ExternalUserKey);
            return new HashSet<ExternalUserKey>(neverSendEmailUsersEnum);
        }

        internal SyncDataDTO GetSyncData()
        {
            string defaultRole = _syscon.GetDefaultWorkgroupRole(_loginContext, _extSource);
            FetchResult fetchResult = FetchUsersAndGroups();

            Dictionary<ExternalUserKey, ExternalUser> externalUsersByKey = fetchResult.Users.ToDictionary(o => o.Key);

            SyncDataExternalUserDTO[] syncDataExternalGroup;
            // Only the first candidate group's members are returned. With no candidate groups the
            // list is empty, not null.
            if (fetchResult.Groups.CandidateGroups.Count > 0)
            {
                syncDataExternalGroup = fetchResult.Groups.CandidateGroups.First().Members
                                                   .Select(o => CreateSyncDataExternalUserDTO(o, externalUsersByKey, defaultRole))
                                                   .ToArray();
            }
            else
            {
                syncDataExternalGroup = new SyncDataExternalUserDTO[0];
            }

            ICollection<SyncFailure> groupSyncFailures = fetchResult.Groups.SyncFailures;
            // Failed user reads appear here as failures, whereas SyncWorkgroups does not add
            // ReadUser failures itself.
            IEnumerable<SyncFailure> userSyncFailures = fetchResult.Users
                                                                   .Where(o => o.Status == ExternalUser.SysconStatus.Failed)
                                                                   .Select(o => new SyncFailure(SyncFailure.SyncAction.ReadUser, o.Key, o.Error));
            var returnVal = new SyncDataDTO
            {
                Users = syncDataExternalGroup,
                SyncFailures = groupSyncFailures.Concat(userSyncFailures).Select(o => o.Error.Message).ToArray()
            };
            return returnVal;
        }

        private FetchResult FetchUsersAndGroups()
        {
            var groupFetch = new GroupFetch(_syscon, _loginContext, _extSource);
            var userFetch = new UserFetch(_userManager, _extSource, _workgroupManager, _loginContext, _syscon);

            // A single RoleMapper is shared for group and user lookups
            var roleMapper = new RoleMapper(_loginContext, _syscon, _extSource, _roleMappingConfig, _masterWorkgroups, _allWorkgroupRoles);

            GroupFetchResult groupFetchResult = groupFetch.FetchGroups(roleMapper.RoleMappedGroupSets);

            // When a user extref is not found in User extsource, it should pull from ExtSource no matter what
            List<int> workgroupIdsExistInPr = _masterWorkgroups.Where(o => o.AlreadyInPr).Select(o => (int)o.WorkgroupId).ToList();
            ICollection<ExternalUser> users = userFetch.FetchUsers(workgroupIdsExistInPr, _syncAllUsersFromExtSource, groupFetchResult.AllMembers);

            return new FetchResult(groupFetchResult, users);
        }

        private class FetchResult
        {
            internal GroupFetchResult Groups { get; }
            internal ICollection<ExternalUser> Users { get; }

            public FetchResult(GroupFetchResult groups, ICollection<ExternalUser> users)
            {
                Groups = groups;
                Users = users;
            }
        }

        private SyncDataExternalUserDTO CreateSyncDataExternalUserDTO(CandidateMember candidateMember, IReadOnlyDictionary<ExternalUserKey, ExternalUser> externalUsers,
                                                                      string defaultRole)
        {
            // This throws if a member's key is missing from the fetched users. Members and users
            // come from the same fetch.
            var externalUser = externalUsers[candidateMember.ExternalUserKey];
            return new SyncDataExternalUserDTO
            {
                FullName = externalUser.FullName,
                MailAddress = externalUser.MailAddress,
                Role = string.IsNullOrEmpty(candidateMember.Role) ? defaultRole : candidateMember.Role
            };
        }

        private Dictionary<ExternalUserKey, int> GetHomeWorkgroupIds(IEnumerable<MatchedGroup> matchedGroups)
        {
            return matchedGroups
                .SelectMany(g => g.MatchedMembers.Select(m => new { WorkgroupId = g.WorkgroupId, ExternalUserKey = m.CandidateMember.ExternalUserKey }))
                .GroupBy(o => o.ExternalUserKey).Select(o => o.First())
                .ToDictionary(o => o.ExternalUserKey, o => _setRootAsHomeWorkgroup ? 1 : o.WorkgroupId);
        }
    }
}
