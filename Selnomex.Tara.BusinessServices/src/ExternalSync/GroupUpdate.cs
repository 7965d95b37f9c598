/*
 * Applies the membership changes computed by an external sync to workgroups. It inserts members
 * for matched users, changes the roles of existing members, and deletes current workgroup members
 * whose subject was not matched. Both public entry points work over the matched-group collection
 * given to the constructor. The insert/update pass groups candidates by workgroup and subject,
 * picks insert or update for each group and catches errors. The delete pass removes every current
 * member left unmatched. Errors are returned as SyncFailure objects instead of stopping the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    internal class GroupUpdate
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly WorkgroupManager _workgroupManager;
        private readonly LoginContext _loginContext;
        private readonly string _defaultRole;
        /// <summary>
        /// Shared by both passes; each group carries its candidate MatchedMembers and its current
        /// workgroup members in PrMembers.
        /// </summary>
        private readonly ICollection<MatchedGroup> _matchedGroups;

        public GroupUpdate(WorkgroupManager workgroupManager, UserManager userManager, LoginContext loginContext,
            string defaultRole, ICollection<MatchedGroup> matchedGroups)
        {
            _workgroupManager = workgroupManager;
            _loginContext = loginContext;
            _defaultRole = defaultRole;
            _matchedGroups = matchedGroups;
        }

        /// <summary>
        /// Returns the ids of the member records to remove: every current member in PrMembers whose
        /// subject is not among the subjects matched to an existing member. For example, current
        /// subjects 10, 11 and 12 with matches for 10 and 12 yield only the record of subject 11.
        /// Candidates with any other status count as unmatched.
        /// </summary>
        private ICollection<int> FindMembersToDelete(MatchedGroup matchedGroup)
        {
            var matchedSubjectIds =
                new HashSet<int>(matchedGroup.MatchedMembers
                    .Where(o => o.Status == MatchedMember.MatchedMemberStatus.MatchedToExistingMember)
                    .Select(o => o.MatchedUser.Subject.ObjectId));
            var workgroupMemebersToDelete = matchedGroup.PrMembers
                .Where(o => !matchedSubjectIds.Contains(o.SubjectId))
                .Select(o => o.ObjectId).ToArray();

            if (Log.IsDebugEnabled)
            {
                Log.Debug($"FindMembersToDelete matchedSubjectIds=" + string.Join(", ", matchedSubjectIds));
                Log.Debug($"FindMembersToDelete workgroupMemebersToDelete = " +
                    string.Join(", ", workgroupMemebersToDelete));
            }
            return workgroupMemebersToDelete;
        }

        /// <summary>
        /// Deletes one member record. Any exception is logged and turned into a DeleteGroupMember
        /// failure, so the remaining deletions still run.
        /// </summary>
        private MemberUpdateResult DeleteMember(int workgroupMemberId)
        {
            try
            {
                Log.Info($"Deleting WorkgroupMember {workgroupMemberId}");
                _workgroupManager.DeleteWorkgroupMember(null, _loginContext, workgroupMemberId);
                return new MemberUpdateResult();
            }
            catch (Exception e)
            {
                Log.Error($"Error trying to delete workgroup member {workgroupMemberId}", e);
                return new MemberUpdateResult(new SyncFailure(SyncFailure.SyncAction.DeleteGroupMember, workgroupMemberId, e));
            }
        }

        /// <summary>
        /// Handles one workgroup/subject group. Insert or update is chosen from the status of the
        /// group's first candidate only. An exception from either is caught and reported as an
        /// UpdateGroupMember failure keyed by the group key's string form.
        /// </summary>
        private MemberUpdateResult InsertOrUpdateMember(IGrouping<WorkgroupMemberKey , MatchedMember> matchedMembers)
        {
             var isUpdate = matchedMembers.First().Status == MatchedMember.MatchedMemberStatus.MatchedToExistingMember;
            try
            {
                if (isUpdate)
                {
                    UpdateWorkgroupMember(matchedMembers);
                }
                else
                {
                    InsertWorkgroupMember(matchedMembers);
                }

                return new MemberUpdateResult();
            }
            catch (Exception e)
            {
                Log.Error($"Error trying to {(isUpdate ? "update" : "insert")} workgroup member for subject {matchedMembers.Key.SubjectId} " +
                          $"in workgroup {matchedMembers.Key.WorkgroupId}");
                return new MemberUpdateResult(new SyncFailure(SyncFailure.SyncAction.UpdateGroupMember, matchedMembers.Key.ToString(), e));
            }
        }

        /// <summary>
        /// Creates the member with the first non-blank candidate role, or with the constructor's
        /// default role when every candidate role is null or empty. SaveWorkgroupMember takes the
        /// workgroup as well as the DTO, so the workgroup is loaded first.
        /// </summary>
        private void InsertWorkgroupMember(IGrouping<WorkgroupMemberKey, MatchedMember> matchedMembers)
        {
            // External keys of all candidates in the group, joined for log messages only.
            var user = string.Join(",", matchedMembers.Select(o => o.CandidateMember.ExternalUserKey));
            Log.Debug("InsertWorkgroupMember " + user);

            var newWorkgroupMember = new WorkgroupMemberDTO
            {
                SubjectId = matchedMembers.Key.SubjectId,
                WorkgroupId = matchedMembers.Key.WorkgroupId,
                WorkgroupRole = FirstNonBlankRole(matchedMembers) ?? _defaultRole
            };

            Log.Info($"Inserting WorkgroupMember User={user} SubjectId={newWorkgroupMember.SubjectId} " +
                     $"WorkgroupId={newWorkgroupMember.WorkgroupId} ");

            Workgroup workgroup = _workgroupManager.GetWorkgroup((RdbTransaction)null, newWorkgroupMember.WorkgroupId);
            _workgroupManager.SaveWorkgroupMember(
                null, workgroup, newWorkgroupMember, _loginContext);
        }

        /// <summary>
        /// Only the role is ever changed. If every candidate role is blank, the existing role is
        /// kept, whereas insert would use the default role. An unchanged role skips the save.
        /// </summary>
        private void UpdateWorkgroupMember(IGrouping<WorkgroupMemberKey, MatchedMember> matchedMembersGroup)
        {
            var user = string.Join(",", matchedMembersGroup.Select(o => o.CandidateMember.ExternalUserKey));
            var workgroupId = matchedMembersGroup.Key.WorkgroupId;
            // The member record id comes from the first candidate; .Value throws if that id is
            // null.
            var workgroupMemberId = matchedMembersGroup.First().WorkgroupMemberId.Value;

            Log.Debug($"UpdateWorkgroupMember id={workgroupMemberId}");
            var newRole = FirstNonBlankRole(matchedMembersGroup);
            if (newRole == null) { Log.Debug($"new role is blank - not updating"); return; }

            var workgroupMember = _workgroupManager.GetWorkgroupMember((RdbTransaction)null, workgroupMemberId);
            if (workgroupMember.WorkgroupRole == newRole)
            {
                Log.Debug($"new role " + newRole + " same as old - not updating"); return;
            }

            // Starts from the loaded member's DTO and changes just its role before saving.
            WorkgroupMemberDTO updateWorkgroupMemberDto = (WorkgroupMemberDTO)workgroupMember.GetDto();
            Workgroup workgroup = _workgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId);

            updateWorkgroupMemberDto.WorkgroupRole = newRole;
            Log.Info($"Updating WorkgroupMember User={user} SubjectId={workgroupMember.SubjectId} " +
                     $"WorkgroupId={workgroupId} WorkgroupMemberId={workgroupMemberId}");

            _workgroupManager.SaveWorkgroupMember(
                null, workgroup, updateWorkgroupMemberDto, _loginContext);
        }

        /// <summary>
        /// Example: candidate roles "", null and "Editor" give "Editor"; if none is non-empty the
        /// result is null.
        /// </summary>
        private string FirstNonBlankRole(IEnumerable<MatchedMember> matchedMembers)
        {
            return matchedMembers.FirstOrDefault(o => !string.IsNullOrEmpty(o.CandidateMember.Role))?.CandidateMember.Role;
        }

        /// <summary>
        /// Splits all candidates by status. Failed matches, and new subjects missing from
        /// newlyAddedSubjectIds, become failures. Users not in the external system are left out
        /// here without a failure. The rest are grouped by workgroup and subject and inserted or
        /// updated. The dictionary maps external user keys to the subject ids created for new
        /// users.
        /// </summary>
        public ICollection<SyncFailure> ProcessGroupMemeberInsertAndUpdate(IReadOnlyDictionary<ExternalUserKey, int> newlyAddedSubjectIds)
        {
            var allMembers = _matchedGroups.SelectMany(o => o.MatchedMembers).ToList();
            var membersFailedToMatch = allMembers.Where(o => o.Status == MatchedMember.MatchedMemberStatus.UserMatchingFailed).ToList();
            var notInSyscon = allMembers.Where(o => o.Status == MatchedMember.MatchedMemberStatus.UserNotInSyscon).ToList();
            var notAddedToSyscon = allMembers
                .Where(o => o.Status == MatchedMember.MatchedMemberStatus.MatchedToNewSubject)
                .Where(o => !newlyAddedSubjectIds.ContainsKey(o.CandidateMember.ExternalUserKey)).ToList();

            // Except also drops duplicate entries from the result, comparing members with their
            // own equality.
            var remainingMembers = allMembers.Except(membersFailedToMatch).Except(notInSyscon).Except(notAddedToSyscon);

            // Tuple-based keys compare by value, so candidates that resolve to the same subject in
            // the same workgroup form one group and cause a single insert or update. ToList makes
            // every operation run here.
            var workGroupMemberUpdates = remainingMembers
                .GroupBy(o => new WorkgroupMemberKey(o.WorkgroupId.Value, GetSubjectId(o, newlyAddedSubjectIds)))
                .Select(InsertOrUpdateMember).ToList();

            var failures = ConcatenateAllFailures(membersFailedToMatch, notAddedToSyscon, workGroupMemberUpdates);
            return failures.ToList();
        }

        /// <summary>
        /// Builds the failures lazily in a fixed order: match failures, then members whose new user
        /// was not added, then failed inserts and updates. The caller's ToList evaluates it.
        /// </summary>
        private static IEnumerable<SyncFailure> ConcatenateAllFailures(IReadOnlyCollection<MatchedMember> membersFailedToMatch,
            IReadOnlyCollection<MatchedMember> membersForNewUsersWhichFailedToSync, IEnumerable<MemberUpdateResult> updates)
        {
            var failuresUnableToMatch = membersFailedToMatch.Select(o => new SyncFailure(SyncFailure.SyncAction.MatchGroupMember,
                o.CandidateMember.ExternalUserKey, o.Error));
            var failuresUserCreationFailed = membersForNewUsersWhichFailedToSync.Select(o =>
                new SyncFailure(SyncFailure.SyncAction.UpdateGroupMember, o.MatchedUser.ExternalUser.Key,
                    new Common.TaraException($"could not insert group member for {o.MatchedUser.ExternalUser.Key} " +
                                             $"because the user failed to be added")));

            var failuresInsertOrUpdate = updates.Where(o => !o.StatusOk).Select(o => o.SyncFailure);
            var failures = failuresUnableToMatch
                .Concat(failuresUserCreationFailed)
                .Concat(failuresInsertOrUpdate);
            return failures;
        }

        /// <summary>
        /// New subjects take the id created for them; this lookup cannot miss, because members
        /// absent from the dictionary were removed earlier. Every other status left at this point
        /// uses the matched user's subject.
        /// </summary>
        private static int GetSubjectId(MatchedMember matchedMember, IReadOnlyDictionary<ExternalUserKey, int> newlyAddedSubjectIds)
        {
            return matchedMember.Status == MatchedMember.MatchedMemberStatus.MatchedToNewSubject ?
                newlyAddedSubjectIds[matchedMember.CandidateMember.ExternalUserKey] :
                matchedMember.MatchedUser.Subject.ObjectId;
        }

        /// <summary>
        /// Users not in the external system are only logged here. Because they are not matched to
        /// an existing member, FindMembersToDelete selects any current record they have for
        /// deletion.
        /// </summary>
        public ICollection<SyncFailure> ProcessGroupMemberDelete()
        {
            foreach (var matchedGroup in _matchedGroups)
            {
                foreach (var matchedMember in matchedGroup.MatchedMembers.Where(o => o.Status == MatchedMember.MatchedMemberStatus.UserNotInSyscon))
                {
                    Log.Info($"User {matchedMember.CandidateMember.ExternalUserKey} " +
                             $"does not exist in external system, so treated as if it was not in " +
                             $"workgroup {matchedGroup.WorkgroupId}");
                }
            }

            var failures = _matchedGroups.SelectMany(FindMembersToDelete)
                .Select(DeleteMember).Where(o => !o.StatusOk).Select(o => o.SyncFailure).ToList();
            return failures;
        }

        /// <summary>
        /// Pairs a workgroup id with a subject id. Inheriting Tuple gives the value equality and
        /// hashing that GroupBy relies on, and the ToString used as a failure key.
        /// </summary>
        private class WorkgroupMemberKey : Tuple<int, int>
        {
            public WorkgroupMemberKey(int workgroupId, int subjectId) : base(workgroupId, subjectId)
            {
            }

            public int WorkgroupId => Item1;
            public int SubjectId => Item2;
        }

        /// <summary>
        /// Outcome of one member operation; a null SyncFailure means success.
        /// </summary>
        private class MemberUpdateResult
        {
            public SyncFailure SyncFailure { get; }
            public bool StatusOk => SyncFailure == null;

            public MemberUpdateResult(SyncFailure syncFailure)
            {
                SyncFailure = syncFailure;
                if (Log.IsDebugEnabled) Log.Debug($"MemberUpdateResult StatusOk = {StatusOk}");
            }

            public MemberUpdateResult(): this(null)
            {
            }
        }
    }
}
