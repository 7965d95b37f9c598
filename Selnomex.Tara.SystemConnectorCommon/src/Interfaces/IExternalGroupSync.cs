using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Extends IExternalUsers, so every group-sync connector must also implement user search and
    /// lookup.
    /// </summary>
    public interface IExternalGroupSync : IExternalUsers
    {
        ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef);

        ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName);

        ExternalGroupMemberDTO[] GetExternalGroupMembers(LoginContext loginContext, string extSource, string extRef);

        /// <summary>
        /// Has no login context, so the display name must come from groupName and extSource alone.
        /// </summary>
        string FormatExternalGroupNameForDisplay(string groupName, string extSource);

        /// <summary>
        /// Returns the name of the role we are to use for group users assigned to a workgroup.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extSource"></param>
        string GetDefaultWorkgroupRole(LoginContext loginContext, string extSource);
    }
}
