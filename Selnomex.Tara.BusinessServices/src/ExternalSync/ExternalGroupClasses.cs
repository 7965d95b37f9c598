/*
 * Immutable data holders for external group sync: a group as read from an external source,
 * candidate members with their role, candidate groups that may or may not map to a workgroup, and
 * a fetch result that bundles candidates, failures and every member key seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// Each constructor keeps the collection it is handed rather than a copy, so later changes the
    /// caller makes to that collection show through these objects.
    /// </summary>
    class ExternalGroup
    {
        public string ExtRef { get; }

        public ICollection<ExternalUserKey> Members { get; }

        public ExternalGroup(string extRef, ICollection<ExternalUserKey> members)
        {
            ExtRef = extRef;
            Members = members;
        }

        public override string ToString()
        {
            // Members are joined through ExternalUserKey.ToString; for example, ref G1 with two
            // members gives "group:G1 members:ldap/a,ldap/b".
            return $"group:{this.ExtRef} members:{String.Join(",", this.Members)}";
        }
    }

    class CandidateMember
    {
        public ExternalUserKey ExternalUserKey { get; }
        public string Role { get; }

        public CandidateMember(ExternalUserKey externalUserKey, string role)
        {
            this.ExternalUserKey = externalUserKey;
            this.Role = role;
        }

        public override string ToString()
        {
            // Prints the key and then the role, for example "ldap/a/Owner".
            return $"{this.ExternalUserKey}/{this.Role}";
        }
    }


    class CandidateGroup
    {
        public string ExtRef { get; }
        /// <summary>
        /// WorkgroupId is nullable, so a candidate group can exist without a workgroup id.
        /// </summary>
        public int? WorkgroupId { get; }
        public ICollection<CandidateMember> Members { get; }

        public CandidateGroup(string extRef, int? workgroupId, ICollection<CandidateMember> members)
        {
            ExtRef = extRef;
            WorkgroupId = workgroupId;
            Members = members;
        }
    }

    class GroupFetchResult
    {
        public ICollection<CandidateGroup> CandidateGroups { get; }

        public ICollection<SyncFailure> SyncFailures { get; }

        public ICollection<ExternalUserKey> AllMembers { get; }


        public GroupFetchResult(ICollection<CandidateGroup> candidateGroups, ICollection<SyncFailure> syncFailures, ICollection<ExternalUserKey> allMembers)
        {
            CandidateGroups = candidateGroups;
            SyncFailures = syncFailures;
            AllMembers = allMembers;
        }
    }

}
