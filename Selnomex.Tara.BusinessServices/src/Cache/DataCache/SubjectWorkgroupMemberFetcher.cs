using System.Collections.Generic;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Cache.DataCache
{
    /// <summary>
    /// This is a default implementation of ISubjectWorkgroupMemberFetcher that will query the BSManager
    /// for Subject, Worksgroup and WorkgroupMember information. It is faster to implement a specialised
    /// ISubjectWorkgroupMemberFetcher that caches all the Subject, Workgroup and WorkgroupMember information
    /// in memory in one go. This implementation is available for such a situation.
    /// </summary>
    public class SubjectWorkgroupMemberFetcher : ISubjectWorkgroupMemberFetcher
    {

        protected BSManager BsManager
        {
            get;
        }

        public IPermissionSetCache PermissionSetCache
        {
            get;
        }

        public SubjectWorkgroupMemberFetcher(IPermissionSetCache permissionSetCache, BSInterface.BSInterface bsMgr)
        {
            this.BsManager = bsMgr as BSManager;
            this.PermissionSetCache = permissionSetCache;
        }

        public virtual Subject GetSubject(RdbTransaction trans, int subjectId)
        {
            return this.BsManager.UserManager.GetSubject(trans, subjectId, false);
        }
        public virtual IList<Workgroup> ListWorkgroupsWhereSubjectHasPermission(LoginContext loginContext, RdbTransaction trans, int subjectId, string requiredPermission)
        {
            return this.BsManager.WorkgroupManager.ListWorkgroupsWhereSubjectHasPermission(loginContext, trans, subjectId, requiredPermission);
        }
        public virtual bool SubjectInWorkgroup(int subjectId, int workgroupId) {
            return this.BsManager.WorkgroupManager.SubjectInWorkgroup(null, subjectId, workgroupId);
        }
        public virtual string GetWorkgroupRoleForSubject(int subjectId, int workgroupid) {
            return this.BsManager.WorkgroupManager.GetWorkgroupRoleForSubject(subjectId, workgroupid);
        }

        public virtual WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId) {

            return BsManager.WorkgroupManager.ListWorkgroupsForSubject(null, loginContext, subjectId, null, true, true, true, null) ;
        }
    }
}
