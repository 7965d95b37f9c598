/*
 * Matches each external user to an existing subject, trying the external ref, then the subject
 * ref, then the mail address, and falls back to not matched. MatchUsersToPr runs MatchSingleUser
 * per user, which turns any exception into a match-failed result so one bad user does not stop the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// Compute changes needed to our model of groups and users to bring it in sync with system connector.
    /// </summary>
    internal class UserMatch
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly UserManager _userManager;

        public UserMatch(UserManager userManager)
        {
            _userManager = userManager;
        }

        /// <summary>
        /// Returns one MatchedUser per input, in input order.
        /// </summary>
        internal ICollection<MatchedUser> MatchUsersToPr(ICollection<ExternalUser> externalUsers)
        {
            return externalUsers.Select(MatchSingleUser).ToList();
        }

        private MatchedUser MatchSingleUser(ExternalUser externalUser)
        {
            try
            {
                return TryToMatchSingleUser(externalUser);
            }
            catch (Exception e)
            {
                Log.Error($"Error trying to match user {externalUser.Key} with PR", e);
                return MatchedUser.ConstructMatchFailed(externalUser, e);
            }
        }

        private MatchedUser TryToMatchSingleUser(ExternalUser externalUser)
        {
            // Match by extref first.
            var byExtRef = _userManager.GetSubjectExtSourceByExtRef(null, externalUser.Key.ExtRef, externalUser.Key.ExtSource);

            // The ext ref match comes before the status check because it needs only the key, so a
            // user the connector could not read or reports as missing can still match here.
            if (byExtRef != null)
            {
                var subject = _userManager.GetSubject((RdbTransaction)null, byExtRef.SubjectId, populateSubjectExtSources: false);
                return MatchedUser.ConstructMatchedExtRef(externalUser, subject, byExtRef);
            }

            // Any status other than Ok means SubjectRef and MailAddress cannot be relied on, so
            // matching stops and carries the connector's error.
            if (externalUser.Status != ExternalUser.SysconStatus.Ok)
            {
                // Can't use email address or subject ref anyway.
                return MatchedUser.ConstructSysconFailed(externalUser, externalUser.Error);
            }

            // Match by subject ref.
            var bySubjectRef = _userManager.GetSubjectExtSourceBySubjectRef(null, externalUser.SubjectRef, externalUser.Key.ExtSource);
            // The subject ref lookup is scoped to the same ext source as the user's key.
            if (bySubjectRef != null)
            {
                var subject = _userManager.GetSubject((RdbTransaction)null, bySubjectRef.SubjectId, populateSubjectExtSources: false);
                return MatchedUser.ConstructMatchedSubjectRef(externalUser, subject, bySubjectRef);
            }

            // Match by email (and we've previously decided we don't care about the extref or subject ref)
            var byMail = _userManager.GetSubjectByEmail(null, externalUser.MailAddress, false);

            // An email match carries no SubjectExtSource, unlike the two ref-based matches.
            if (byMail != null)
            {
                return MatchedUser.ConstructMatchedEmailAddress(externalUser, byMail);
            }

            // No match.
            return MatchedUser.ConstructNotMatched(externalUser);
        }
    }
}
