using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// Fetch information about ext users.
    /// </summary>
    internal class UserFetch
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly UserManager _userManager;
        private readonly string _extSource;
        private readonly WorkgroupManager _workgroupManager;
        private readonly LoginContext _loginContext;
        private readonly IExternalGroupSync _syscon;

        public UserFetch(
            UserManager userManager,
            string extSource,
            WorkgroupManager workgroupManager,
            LoginContext loginContext,
            IExternalGroupSync syscon)
        {
            _userManager = userManager;
            _extSource = extSource;
            _workgroupManager = workgroupManager;
            _loginContext = loginContext;
            _syscon = syscon;
        }

        /// <summary>
        /// Get all external users that we need to interrogate syscon for.
        /// The include list comes from three places:
        ///
        /// 1. All ext users that we know about
        /// 2. All ext users we think are members of the given groups.
        /// 3. Whatever members syscon thinks should be part of the group(s)
        /// </summary>
        private ICollection<ExternalUserKey> EnumerateUserKeys(
            IEnumerable<int> workgroupIds,
            bool includeAllUsersFromExtSource,
            IEnumerable<ExternalUserKey> membersFromSyscon)
        {
            // 2. Users we think should be members of the given groups
            var fromPrInclude = workgroupIds.SelectMany(ListPrGroupMembersForWorkgroup);

            // 1. All users we know about.
            ICollection<ExternalUserKey> fromPrAll;

            if (includeAllUsersFromExtSource)
            {
                // Lists every known link to this source, not only those of current group members,
                // so users who left all groups are still checked.
                fromPrAll = _userManager.ListSubjectExtSources(null, _extSource)
                    .Select(o => new ExternalUserKey(o.ExtSource, o.ExtRef))
                    .ToList();
            }
            else
            {
                // Empty list keeps the union below uniform when the full set is not wanted.
                fromPrAll = new List<ExternalUserKey>();
            }

            // We don't have a notion of "syscon thinks users should be members of groups",
            // but we do have one where syscon can tell us info about any workgroup.
            // It can also return a list of people who should be in that workgroup.

            var allUserKeys = membersFromSyscon.Union(fromPrInclude).Union(fromPrAll).ToList();

            // Guarded because joining every key builds a possibly long string even when debug
            // output is off.
            if (Log.IsDebugEnabled)
            {
                Log.Debug("EnumerateUserKeys returned " + string.Join(", ", allUserKeys));
            }

            return allUserKeys;
        }

        private ICollection<ExternalUserKey> ListPrGroupMembersForWorkgroup(int workgroupId)
        {
            Log.Debug($"ListPrGroupMembersForWorkgroup {workgroupId}");
            // Only active users are listed, so inactive members do not pull users into the fetch.
            List<ExternalUserKey> result = _workgroupManager.ListWorkgroupMembers((RdbTransaction)null, workgroupId, showInactiveUsers: false)
                .SelectMany(ListSubjectExtRefsForWorkgroupMember)
                .ToList();

            if (Log.IsDebugEnabled)
            {
                Log.Debug("ListPrGroupMembersForWorkgroup returned " + string.Join(", ", result));
            }

            return result;
        }

        private ICollection<ExternalUserKey> ListSubjectExtRefsForWorkgroupMember(WorkgroupMember workgroupMember)
        {
            // Ext refs must be loaded here; the filter below reads SubjectExtSources.
            Subject subject = _userManager.GetSubject((RdbTransaction)null, workgroupMember.SubjectId, populateSubjectExtSources: true);

            // A subject may carry refs from several sources; only refs for this sync's source are
            // kept, so a member with none contributes nothing.
            return subject.SubjectExtSources
                .Where(o => o.ExtSource == _extSource)
                .Select(o => new ExternalUserKey(o.ExtSource, o.ExtRef))
                .ToList();
        }

        private ICollection<ExternalUser> ReadUsersFromSyscon(ICollection<ExternalUserKey> userKeys)
        {
            // A new fetcher per call shares this instance's connection, login and source.
            SysconDataFetcher fetcher = new SysconDataFetcher(_syscon, _loginContext, _extSource);

            return fetcher.FetchUsers(userKeys);
        }

        /// <summary>
        /// Read from database and syscon.
        /// </summary>
        public ICollection<ExternalUser> FetchUsers(
            IEnumerable<int> workgroupIds,
            bool includeAllUsersFromExtSource,
            ICollection<ExternalUserKey> membersFromSyscon)
        {
            // Keys are gathered first and every user is read once afterwards, so directory calls
            // grow with the distinct key count, not with membership count.
            var userKeys = EnumerateUserKeys(
                workgroupIds,
                includeAllUsersFromExtSource,
                membersFromSyscon);

            // Read users from syscon.
            return ReadUsersFromSyscon(userKeys);
        }
    }
}
