using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Tara.Tests.BusinessServices.ReviewJobs;
using ReviewerContext = Tara.Tests.BusinessServices.ReviewJobs.ReconcileReportTests.ReviewerContext;

namespace Tara.Tests.BusinessServices.AdminJobs
{
    /// <summary>
    /// A ReportBSManager with the workgroup manager, built by its own constructor. The rights checks
    /// the admin managers make through the facade go straight to the authorization manager, with
    /// the caller's subject and workgroup role read from the database (what a signed-in login
    /// context holds); no login context is validated, so the licence check is neither run nor passed.
    /// </summary>
    internal class AdminBSManager : ReportBSManager
    {
        private readonly WorkgroupManager _workgroupManager;
        private readonly SubjectAuthorizationManager _authorizationManager;

        /// <summary>Judges the system role on the caller's stored subject instead of a signed-in context's.</summary>
        private class SubjectAuthorizationManager : AuthorizationManager
        {
            private readonly BSManager _bsMgr;

            public SubjectAuthorizationManager(BSManager bsMgr) : base(bsMgr) { _bsMgr = bsMgr; }

            public override bool IsSysAdmin(LoginContext loginContext) =>
                IsSysAdmin(_bsMgr.UserManager.GetSubject((RdbTransaction)null, loginContext.SubjectId, false));
        }

        public AdminBSManager()
        {
            _workgroupManager = new WorkgroupManager(this, RdbManager, BusinessObjectManager, DataStore);
            _authorizationManager = new SubjectAuthorizationManager(this);
        }

        public override WorkgroupManager WorkgroupManager => _workgroupManager;
        public override AuthorizationManager AuthorizationManager => _authorizationManager;
        public override bool IsSysAdmin(LoginContext loginContext) => _authorizationManager.IsSysAdmin(loginContext);
        public override bool IsWorkgroupAdmin(LoginContext loginContext) => IsWorkgroupAdmin(loginContext, loginContext.WorkgroupId);
        public override bool IsWorkgroupAdmin(LoginContext loginContext, int workgroupId) =>
            _authorizationManager.IsWorkgroupAdmin(loginContext, workgroupId, RoleOf(loginContext, workgroupId));
        public override bool IsWorkgroupMonitor(LoginContext loginContext) =>
            HasRequiredPermission(loginContext, "Workgroup", RoleOf(loginContext, loginContext.WorkgroupId), "MONITOR");
        /// <summary>Without a role given, the caller's role in its current workgroup, as the facade looks it up.</summary>
        public override bool HasRequiredPermission(LoginContext loginContext, string permissionType, string role, string requiredRight) =>
            _authorizationManager.HasRequiredPermission(permissionType, string.IsNullOrEmpty(role) ? RoleOf(loginContext, loginContext.WorkgroupId) : role, requiredRight);

        private string RoleOf(LoginContext loginContext, int workgroupId) => _workgroupManager.GetWorkgroupRoleForSubject(loginContext.SubjectId, workgroupId);


        /// <summary>A new active subject of the root workgroup, member of the given workgroup with the given role.</summary>
        public ReviewerContext SaveMember(int workgroupId, string workgroupRole)
        {
            int subjectId = Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", workgroupRole + " Member",
                "UserType", "Standard", "Active", true).ObjectId;
            Save("WorkgroupMember", "SubjectId", subjectId, "WorkgroupId", workgroupId, "WorkgroupRole", workgroupRole);
            return new ReviewerContext(subjectId);
        }
    }
}
