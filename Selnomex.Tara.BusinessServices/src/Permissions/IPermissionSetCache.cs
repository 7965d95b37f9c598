/*
 * Declares lookup of permission sets, meaning roles, for reviews, review zones and workgroups. The
 * methods fall into groups. One group extracts the roles below a given maximum role. Another lists
 * the roles for a particular context. A third lists the roles a login context supports, in several
 * narrowed forms that leave out monitor or delegator roles. Finally there are lookups by type and
 * title and read-only properties for fixed roles. Variants that apply to one workgroup take a
 * WorkgroupDTO as well as the login context.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.Permissions
{
    public interface IPermissionSetCache
    {
        #region Retrieve what are the role under the maximum role
        /// <summary>
        /// Returns the roles below the given maximum role. The next two methods limit the result to
        /// one workgroup, the last of them to SelleTra workgroup roles.
        /// </summary>
        List<PermissionSet> ExtractRoleUnderMaximumRole(LoginContext loginContext, PermissionSet maximumRole);
        List<PermissionSet> ExtractRoleUnderMaximumRoleForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup, PermissionSet maximumRole);

        List<PermissionSet> ExtractSelleTraRoleUnderMaximumRoleForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup, PermissionSet maximumRole);
        #endregion

        #region List specified role for specified context
        /// <summary>
        /// This is the only listing method that takes no login context, and it returns an IList
        /// rather than a List.
        /// </summary>
        IList<PermissionSet> ListRolesForReview();
        List<PermissionSet> ListRolesForWorkgroup(LoginContext loginContext, string permissionType, WorkgroupDTO workgroup);
        #endregion

        #region List all roles that the loginContext supports

        /// <summary>
        /// The general form, keyed by a permission type string. The methods after it each cover one
        /// kind of role or leave out monitor and delegator roles.
        /// </summary>
        List<PermissionSet> ListRoles(LoginContext loginContext, string permissionType);

        List<PermissionSet> ListReviewRoles(LoginContext loginContext);

        List<PermissionSet> ListReviewZoneRoles(LoginContext loginContext);

        List<PermissionSet> ListWorkgroupRoles(LoginContext loginContext);

        /// <summary>
        /// Each narrowed list has a sibling that also takes a WorkgroupDTO, so the result can be
        /// limited to that workgroup.
        /// </summary>
        List<PermissionSet> ListNonMonitorWorkgroupRoles(LoginContext loginContext);
        List<PermissionSet> ListNonMonitorWorkgroupRolesForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup);

        List<PermissionSet> ListNonMonitorSelleTraWorkgroupRoles(LoginContext loginContext);

        List<PermissionSet> ListNonMonitorNonDelegatorSelleTraWorkGroupRoles(LoginContext loginContext);
        List<PermissionSet> ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup);

        List<PermissionSet> ListNonMonitorPleaseComposeWorkgroupRoles(LoginContext loginContext);
        List<PermissionSet> ListNonMonitorPleaseComposeWorkgroupRolesForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup);
        #endregion

        #region Some helper methods

        /// <summary>
        /// Finds one role by permission type and title. The four methods after it take only a
        /// title, for one fixed kind of role.
        /// </summary>
        PermissionSet GetRole(string permissionType, string title);

        PermissionSet GetReviewRole(string title);

        PermissionSet GetReviewZoneRole(string title);

        PermissionSet GetWorkgroupRole(string title);

        PermissionSet GetSelleTraWorkgroupRole(string title);

        /// <summary>
        /// These read-only properties expose fixed roles, such as a blank role and a please-select
        /// role, without needing a login context or a title.
        /// </summary>
        PermissionSet BlankRole { get; }

        PermissionSet NAPermissionSet { get; }

        PermissionSet PleaseSelectPermissionSet { get; }

        PermissionSet HiddenOwnerRolePermissionSet { get; }

        PermissionSet MonitorOnlyRole { get; }

        PermissionSet AdminOnlyRole { get; }
        #endregion
    }
}
