/*
 * Declares how users of an external source are looked up: a search that returns many matches, or a
 * fetch of one user by external reference.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    public interface IExternalUsers
    {
        ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers);

        ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef);
    }
}
