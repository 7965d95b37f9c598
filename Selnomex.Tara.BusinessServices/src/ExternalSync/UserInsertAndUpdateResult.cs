/*
 * Carries the outcome of inserting and updating users: the subject id assigned to each newly added
 * external user key, plus the sync failures recorded along the way.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    internal class UserInsertAndUpdateResult
    {
        /// <summary>
        /// Map subject.ext_ref to subject id.
        /// </summary>
        public IReadOnlyDictionary<ExternalUserKey, int> NewlyAddedSubjectIds { get; }
        public ICollection<SyncFailure> SyncFailures { get; }

        public UserInsertAndUpdateResult(
            IReadOnlyDictionary<ExternalUserKey, int> newlyAddedSubjectIds,
            ICollection<SyncFailure> syncFailures)
        {
            NewlyAddedSubjectIds = newlyAddedSubjectIds;
            SyncFailures = syncFailures;
        }
    }
}
