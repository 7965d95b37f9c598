/*
 * Entry point for syncing workgroups with an external group source. Both public paths resolve the
 * named system connector as IExternalGroupSync, build a SyncJob through CreateSyncJob and register
 * the workgroups to process. ListExternalGroupMembers only asks the job for its sync data.
 * SyncWorkgroups loads each workgroup to get its external ref, runs the sync and returns the
 * failures it reports. The role-mapping configuration is read once in the constructor and shared
 * by every job this instance creates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Shared;
using System.Globalization;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using ExtSyncLog = log4net.ILog;
using ExtSyncLogMgr = log4net.LogManager;
using Selnomex.Tara.BusinessServices.Rdb;


namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    public class ExternalSyncManager
    {
        private readonly BSManager _bsMgr;
        readonly ICollection<CustomRoleMappingSet> _roleMappingConfig;

        public ExternalSyncManager(BSManager bsMgr, string configFile)
        {
            _bsMgr = bsMgr;
            // The configuration file is read only here, and anything ReadConfig throws propagates
            // out of the constructor.
            _roleMappingConfig = new RoleMappingConfigReader().ReadConfig(configFile);
        }


        internal SyncDataDTO ListExternalGroupMembers(LoginContext loginContext, string extSource, string[] extRefs)
        {
            // The explicit cast throws InvalidCastException when the connector for extSource does
            // not implement IExternalGroupSync.
            var syscon = (IExternalGroupSync)_bsMgr.GetSystemConnector(extSource);
            var syncJob = CreateSyncJob(loginContext, extSource, syscon, false);

            // A null extRefs array makes Select throw ArgumentNullException before any work is
            // done.
            syncJob.AddWorkgroups(extRefs.Select(o => new WorkgroupToSync(o, true)).ToArray());

            return syncJob.GetSyncData();
        }


        private SyncJob CreateSyncJob(LoginContext loginContext, string extSource, IExternalGroupSync syscon, bool syncAllUsersFromExtSource)
        {
            // Whether the login is permitted "HomeWorkgroupRoot" on the root workgroup is passed
            // to the job as autoAccessible, along with the titles of the non-monitor workgroup
            // roles.
            var autoAccessible = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "HomeWorkgroupRoot");

            return new SyncJob(_bsMgr.UserManager, _bsMgr.WorkgroupManager, _bsMgr.RdbManager, _bsMgr.PermissionSets.ListNonMonitorWorkgroupRoles(loginContext).Select(p=>p.Title).ToList(), _roleMappingConfig, loginContext, syscon, extSource, GetDefaultUserType(loginContext), autoAccessible, syncAllUsersFromExtSource);
        }

        string GetDefaultUserType(LoginContext loginContext)
        {
            UserTypeDTO[] userTypes = _bsMgr.ListUserTypes(loginContext);
            // The title match ignores case, so types titled "Standard" and "default" yield
            // "default". Without a match the first type is used, and an empty array throws
            // IndexOutOfRangeException.
            var defaultUserType = userTypes.FirstOrDefault(t => string.Compare(t.Title, "Default", true, CultureInfo.InvariantCulture) == 0) ?? userTypes[0];
            return defaultUserType.Title;
        }

        internal ICollection<SyncFailure> SyncWorkgroups(LoginContext loginContext, IReadOnlyCollection<int> workgroupIds, string extSource, bool syncAllUsersFromExtSource)
        {
            string syncInfo = $"workgroup sync for workgroups {string.Join(", ", workgroupIds)} in extSource {extSource}";

            try
            {
                Log.Info("SyncWorkgroups: starting " + syncInfo);

                var syscon = (IExternalGroupSync)_bsMgr.GetSystemConnector(extSource);
                // ToList loads every workgroup before the job is created, so an id that fails to
                // load aborts the call before any sync starts.
                List<WorkgroupToSync> workgroupsToSync = workgroupIds.Select(o => this.MakeWorkgroupToSync(loginContext, o)).ToList();
                var syncJob = CreateSyncJob(loginContext, extSource, syscon, syncAllUsersFromExtSource);
                syncJob.AddWorkgroups(workgroupsToSync);

                return syncJob.SyncWorkgroups();
            }
            finally
            {
                // Runs on success and on exception alike, so every start message gets a matching
                // finish message.
                Log.Info("SyncWorkgroups: finished " + syncInfo);
            }
        }


        private WorkgroupToSync MakeWorkgroupToSync(LoginContext loginContext, int workgroupId)
        {
            // Loaded with a null transaction, outside of any RdbTransaction.
            Workgroup loadedWorkgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId);
            bool NeverSendWelcomeEmail = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.WORKGROUP, workgroupId, "NeverSendWelcomeEmailForSyscon");
            return new WorkgroupToSync(loadedWorkgroup.ExtRef, loadedWorkgroup.ObjectId, NeverSendWelcomeEmail);
        }

        private static readonly ExtSyncLog Log = ExtSyncLogMgr.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
