using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// AuthorizationManager expose methods to check viewing rights/authorization control for particular user.
    /// </summary>
    public interface IAuthorizationManager
    {
        /// <summary>
        /// Check whether user has sysadmin rights.
        /// </summary>
        bool IsSysAdmin(Subject subject);
        /// <summary>
        /// Overload that checks sysadmin rights from a login context rather than a subject.
        /// </summary>
        bool IsSysAdmin(LoginContext loginContext);
        /// <summary>
        /// Check whether user has workgroup author for a particular workgroup.
        /// </summary>
        bool IsAuthorForWorkgroup(LoginContext loginContext, int workgroupId);

        /// <summary>
        /// Monitor rights are checked per workgroup, so the same login can hold them in one
        /// workgroup and not in another.
        /// </summary>
        bool IsWorkgroupMonitor(LoginContext loginContext, int workgroupId);

        /// <summary>
        /// Unlike the other workgroup checks, this one also takes the role name to check against.
        /// </summary>
        bool IsWorkgroupAdmin(LoginContext loginContext, int workgroupID, string workgroupRole);

        /// <summary>
        /// Check whether user has Sysadmin or Workgroup Admin rights.
        /// </summary>
        bool IsSysadminOrWorkgroupAdmin(LoginContext loginContext, int workgroupId);
    }
}
