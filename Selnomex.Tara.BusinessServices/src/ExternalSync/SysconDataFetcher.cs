/*
 * Reads groups and users from the external group sync connector for one login context. Each lookup
 * becomes a result value, so one bad item does not abort the batch. FetchGroups sends each
 * workgroup ext ref through FetchSingleGroup, which either builds an ExternalGroup from the
 * returned members or records a ReadGroup SyncFailure; the outcomes are then split into the two
 * lists of SysconGroupFetchResults. FetchUsers does the same for each key through FetchSingleUser,
 * folding not-found and errors into the ExternalUser status instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// Master class for communicating with syscon.
    /// </summary>
    internal class SysconDataFetcher
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IExternalGroupSync _syscon;
        private readonly LoginContext _loginContext;
        /// <summary>
        /// Ext source passed to the connector for group lookups; user lookups use each key's own
        /// ExtSource instead.
        /// </summary>
        private readonly string _extSource;

        public SysconDataFetcher(IExternalGroupSync syscon, LoginContext loginContext, string extSource)
        {
            _syscon = syscon;
            _loginContext = loginContext;
            _extSource = extSource;
        }

        /// <summary>
        /// Output order follows input order, duplicate refs are each fetched and appear twice, and
        /// an empty collection yields two empty lists.
        /// </summary>
        public SysconGroupFetchResults FetchGroups(ICollection<string> workgroupExtRefs)
        {
            // Read all groups from syscon.
            List<SingleGroupFetchResult> singleGroupFetchResults = workgroupExtRefs
                .Select(FetchSingleGroup)
                .ToList();

            // The per-ref results are materialized first, so the two filters here do not each
            // re-run FetchSingleGroup and query the connector twice per ref.
            List<ExternalGroup> groups = singleGroupFetchResults
                .Where(o => !o.IsFailure)
                .Select(o => o.ExternalGroup)
                .ToList();

            List<SyncFailure> failures = singleGroupFetchResults
                .Where(o => o.IsFailure)
                .Select(o => o.SyncFailure)
                .ToList();

            return new SysconGroupFetchResults(groups, failures);
        }

        /// <summary>
        /// Holds either a group or a failure, and IsFailure is decided only by whether SyncFailure
        /// is set.
        /// </summary>
        private class SingleGroupFetchResult
        {
            public ExternalGroup ExternalGroup { get; }
            public SyncFailure SyncFailure { get; }

            public SingleGroupFetchResult(ExternalGroup externalGroup)
            {
                ExternalGroup = externalGroup;
            }

            public SingleGroupFetchResult(SyncFailure syncFailure)
            {
                SyncFailure = syncFailure;
            }

            public bool IsFailure => SyncFailure != null;
        }

        private SingleGroupFetchResult FetchSingleGroup(string workgroupExtRef)
        {
            try
            {
                // Member keys take their ext source from each returned item rather than from
                // _extSource, so members from another source keep their own.
                List<ExternalUserKey> members = _syscon.GetExternalGroupMembers(_loginContext, _extSource, workgroupExtRef)
                    .Select(o => new ExternalUserKey(o.ExtSource, o.ExtRef))
                    .ToList();

                ExternalGroup externalGroup = new ExternalGroup(
                    extRef: workgroupExtRef,
                    members: members);

                Log.Debug($"FetchSingleGroup returning {externalGroup}");
                return new SingleGroupFetchResult(externalGroup);
            }
            catch (Exception e)
            {
                // Any exception in the try block, including one from building the group, becomes a
                // failure for this ref, and the remaining refs are still fetched.
                Log.Error($"Error fetching workgroup {workgroupExtRef}", e);

                // Record it and continue.
                SyncFailure failure = new SyncFailure(
                    SyncFailure.SyncAction.ReadGroup,
                    workgroupExtRef,
                    e);

                return new SingleGroupFetchResult(failure);
            }
        }

        public ICollection<ExternalUser> FetchUsers(ICollection<ExternalUserKey> userKeys)
        {
            return userKeys.Select(FetchSingleUser).ToList();
        }

        public ExternalUser FetchSingleUser(ExternalUserKey userKey)
        {
            try
            {
                var sysconResponse = _syscon.GetExternalUser(_loginContext, userKey.ExtSource, userKey.ExtRef);

                // A null response means the connector does not know the user, which is reported as
                // does-not-exist rather than as an error.
                if (sysconResponse == null)
                {
                    return ExternalUser.ConstructDoesNotExist(userKey);
                }

                return ExternalUser.ConstructOk(
                    key: userKey,
                    mailAddress: sysconResponse.MailAddress,
                    fullName: sysconResponse.FullName,
                    subjectRef: sysconResponse.SubjectRef,
                    active: sysconResponse.Active);
            }
            catch (Exception e)
            {
                // A failure is returned as a Failed user, so FetchUsers still yields one entry per
                // key.
                Log.Error($"Error fetching user details {userKey}", e);
                return ExternalUser.ConstructFailed(userKey, e);
            }
        }
    }

    /// <summary>
    /// The results of a query to syscon that provides only information about groups, not users.
    /// </summary>
    internal class SysconGroupFetchResults
    {
        public ICollection<ExternalGroup> ExternalGroups { get; }

        public ICollection<SyncFailure> SyncFailures { get; }

        public SysconGroupFetchResults(
            ICollection<ExternalGroup> externalGroups,
            ICollection<SyncFailure> syncFailures)
        {
            ExternalGroups = externalGroups;
            SyncFailures = syncFailures;
        }
    }
}
