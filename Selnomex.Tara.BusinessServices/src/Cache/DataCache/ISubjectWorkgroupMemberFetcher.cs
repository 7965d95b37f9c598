/*
 * Declares lookups over subjects and workgroups: fetching a subject inside a database transaction,
 * checking membership and role, and listing a subject's workgroups, optionally only those where it
 * holds a required permission.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.Cache.DataCache
{
    public interface ISubjectWorkgroupMemberFetcher
    {
        IPermissionSetCache PermissionSetCache { get; }

        Subject GetSubject(RdbTransaction trans, int subjectId);

        IList<Workgroup> ListWorkgroupsWhereSubjectHasPermission(LoginContext loginContext, RdbTransaction trans, int subjectId, string requiredPermission);

        /// <summary>
        /// Takes no transaction or login context, unlike the fetch and listing methods.
        /// </summary>
        bool SubjectInWorkgroup(int subjectId, int workgroupId);

        string GetWorkgroupRoleForSubject(int subjectId, int workgroupid);

        BSInterface.DTOs.WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId);
    }
}
