/*
 * Pairs each candidate member with its already matched external user and with the workgroup's
 * current members, recording whether it maps to an existing member, an existing subject or a new
 * subject, or cannot be matched. GroupMatch indexes the matched users by external key when it is
 * built. MatchGroups then reads each workgroup's membership through WorkgroupManager and
 * classifies the members one at a time. MatchedGroup keeps these outcomes beside the full current
 * membership. MatchedMember holds the outcome, the resolved ids and, for unmatched members, an
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// This corresponds to the internal structure of details 1:1, but with matching of the actual member to the pr workgroup and subject populated 
    /// </summary>
    internal class GroupMatch
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly WorkgroupManager _workgroupManager;
        private readonly IReadOnlyDictionary<ExternalUserKey, MatchedUser> _userDictionary;

        public GroupMatch(WorkgroupManager workgroupManager, ICollection<MatchedUser> matchedUsers)
        {
            _workgroupManager = workgroupManager;
            // ToDictionary throws if two matched users share a key. Every candidate member's key
            // must be present here, or MatchSingleMember throws KeyNotFoundException.
            _userDictionary = matchedUsers.ToDictionary(o => o.ExternalUser.Key);
        }

        public ICollection<MatchedGroup> MatchGroups(ICollection<CandidateGroup> candidateGroups)
        {
            return candidateGroups.Select(MatchSingleGroup).ToList();
        }

        private MatchedGroup MatchSingleGroup(CandidateGroup candidateGroup)
        {
            if (Log.IsDebugEnabled) Log.Debug("MatchSingleGroup " + candidateGroup.ExtRef);
            // WorkgroupId.Value throws InvalidOperationException if a candidate group has no
            // workgroup. The membership is read with no transaction, once per group.
            var prMembers = _workgroupManager.ListWorkgroupMembers((RdbTransaction)null, candidateGroup.WorkgroupId.Value, true);
            // Current members are keyed by SubjectId so a matched user's subject can be looked up
            // directly. ToDictionary throws if two members share a subject.
            var prMembersBySubjectId = prMembers.ToDictionary(o => o.SubjectId);
            var matchedMembers = candidateGroup.Members
                .Select(o => MatchSingleMember(o, candidateGroup.WorkgroupId.Value, prMembersBySubjectId))
                .ToList();
            // All current members are kept, including any that no candidate matched, so the group
            // holds both sides for comparison.
            return new MatchedGroup(candidateGroup.WorkgroupId.Value, matchedMembers, prMembers);
        }

        private MatchedMember MatchSingleMember(CandidateMember candidateMember, int workgroupId, IReadOnlyDictionary<int, WorkgroupMember> prMembers)
        {
            var matchedUser = _userDictionary[candidateMember.ExternalUserKey];
            switch (matchedUser.Status)
            {
                // When the syscon fetch failed without an extref link, or the match query failed,
                // the result is UserMatchingFailed with an error and no workgroup or member id.
                case MatchedUser.MatchedUserStatus.SysconFailedAndDidntMatchExtRef:
                case MatchedUser.MatchedUserStatus.MatchFailed:
                    return MatchedMember.ConstructUserMatchingFailed(candidateMember, matchedUser);
                // A user missing from the syscon gives UserNotInSyscon, whether or not an extref
                // link was found.
                case MatchedUser.MatchedUserStatus.NotInSysconButMatchedExtRef:
                case MatchedUser.MatchedUserStatus.NotInSysconAndDidntMatchExtRef:
                    return MatchedMember.ConstructUserNotInSyscon(candidateMember, matchedUser);
                // NotInPr users have no Subject, so only the workgroup id is recorded.
                case MatchedUser.MatchedUserStatus.NotInPr:
                    return MatchedMember.ConstructMatchedToNewSubject(candidateMember, matchedUser, workgroupId);
                case MatchedUser.MatchedUserStatus.MatchedExtRef:
                case MatchedUser.MatchedUserStatus.MatchedSubjectRef:
                case MatchedUser.MatchedUserStatus.MatchedEmailAddress:
                case MatchedUser.MatchedUserStatus.SysconFailedButMatchedExtRef:
                    // These statuses carry a Subject; a failed fetch that still matched by extref
                    // counts too. If that subject is already a member, the member row's ObjectId
                    // is kept. For example, subject 42 with member row 7 gives
                    // MatchedToExistingMember with WorkgroupMemberId 7. Otherwise the result is
                    // MatchedToExistingSubject.
                    if (prMembers.ContainsKey(matchedUser.Subject.ObjectId))
                    {
                        return MatchedMember.ConstructMatchedToExistingMember(candidateMember, matchedUser,
                           prMembers[matchedUser.Subject.ObjectId].ObjectId, workgroupId);
                    }
                    return MatchedMember.ConstructMatchedToExistingSubject(candidateMember, matchedUser, workgroupId);
                default:
                    // Any status without a case above lands here, so a new MatchedUserStatus value
                    // needs a branch.
                    throw new TaraException($"matchedUser.Status = {matchedUser.Status}");
            }
        }
    }

    /// <summary>
    /// Holds one workgroup's matching outcome: one MatchedMember per candidate member, plus the
    /// workgroup's membership as it was read.
    /// </summary>
    internal class MatchedGroup
    {
        public ICollection<MatchedMember> MatchedMembers { get; }
        public ICollection<WorkgroupMember> PrMembers { get; }
        public int WorkgroupId { get; }

        public MatchedGroup(int workgroupId, ICollection<MatchedMember> matchedMembers, ICollection<WorkgroupMember> prMembers) 
        {
            WorkgroupId = workgroupId;
            MatchedMembers = matchedMembers;
            PrMembers = prMembers;
        }
    }

    /// <summary>
    /// Built only through the static factories. Error is set only for UserMatchingFailed and
    /// UserNotInSyscon, and those two leave WorkgroupId and WorkgroupMemberId null.
    /// </summary>
    internal class MatchedMember
    {
       private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public CandidateMember CandidateMember { get; }

        public enum MatchedMemberStatus
        {
            /// <summary>
            /// Member was successfully matched to an existing workgroup member
            /// </summary>
            MatchedToExistingMember,

            /// <summary>
            /// Successfully matched to an existing subject, but not an existing member
            /// </summary>
            MatchedToExistingSubject,

            /// <summary>
            /// Successfully matched to the subject of a non-existent user in the pr db
            /// </summary>
            MatchedToNewSubject,

            /// <summary>
            /// Could not match because the user failed to retrieve
            /// </summary>
            UserMatchingFailed,

            /// <summary>
            /// Can't match because user does not exist in the syscon
            /// </summary>
            UserNotInSyscon
        }

        public MatchedMemberStatus Status { get; }

        public System.Exception Error { get; }

        /// <summary>
        /// Set only for MatchedToExistingMember, where it holds the existing member row's ObjectId.
        /// </summary>
        public int? WorkgroupMemberId { get; }
        public int? WorkgroupId { get; }
        public MatchedUser MatchedUser { get; }

        private MatchedMember(CandidateMember candidateMember, MatchedMemberStatus status, System.Exception error,
            MatchedUser matchedUser, int? workgroupMemberId, int? workgroupId)
        {
            CandidateMember = candidateMember;
            Status = status;
            Error = error;
            WorkgroupMemberId = workgroupMemberId;
            MatchedUser = matchedUser;
            WorkgroupId = workgroupId;
            if (Log.IsDebugEnabled) Log.Debug($"MatchedMember key={candidateMember.ExternalUserKey} status={status}");
        }

        public static MatchedMember ConstructMatchedToExistingMember(CandidateMember candidateMember, MatchedUser matchedUser, int workgroupMemberId, int workgroupId)
        {
            return new MatchedMember(candidateMember, MatchedMemberStatus.MatchedToExistingMember, null, matchedUser, workgroupMemberId, workgroupId);
        }
        public static MatchedMember ConstructMatchedToExistingSubject(CandidateMember candidateMember, MatchedUser matchedUser, int workgroupId)
        {
            return new MatchedMember(candidateMember, MatchedMemberStatus.MatchedToExistingSubject, null, matchedUser, null, workgroupId);
        }

        public static MatchedMember ConstructMatchedToNewSubject(CandidateMember candidateMember, MatchedUser matchedUser, int workgroupId)
        {
            return new MatchedMember(candidateMember,MatchedMemberStatus.MatchedToNewSubject,null, matchedUser, null, workgroupId);
        }

        public static MatchedMember ConstructUserMatchingFailed(CandidateMember candidateMember, MatchedUser matchedUser)
        {
            // The exception is created and stored in Error, not thrown, so one unmatched member
            // does not stop the rest of the group.
            var error = new TaraException($"could not match member {candidateMember.ExternalUserKey} because the user failed to retrieve");
            return new MatchedMember(candidateMember, MatchedMemberStatus.UserMatchingFailed, error, matchedUser, null, null);
        }

        public static MatchedMember ConstructUserNotInSyscon(CandidateMember candidateMember, MatchedUser matchedUser)
        {
            var error = new TaraException($"could not match member {candidateMember.ExternalUserKey} because the user does not exist in the syscon");
            return new MatchedMember(candidateMember, MatchedMemberStatus.UserNotInSyscon, error, matchedUser, null, null);
        }
        public override string ToString()
        {
            return $"CandidateMember: {CandidateMember.ExternalUserKey}, Status: {Status}";
        }
    }
}
