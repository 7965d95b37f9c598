using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Base contract for a connector; the other interfaces add optional abilities.
    /// </summary>
    public interface ISystemConnector
    {
        /// <summary>
        /// Describes this connector's configuration.
        /// </summary>
        SystemConnectorDTO DTO { get; }

        /// <summary>
        /// Ends the external side of the session held in the login context.
        /// </summary>
        void Logout(LoginContext loginContext);

        /// <summary>
        /// Returns an indications of status of userbase password handling. Return 0 if not relevant or status not known.
        /// If return is a value larger than equal one, and really implemented (unintended that this be default), then Server may hand over to password change UI.
        /// If return is a value smaller than equal minus one, and really implemented (unintended that this be default), then Server may go to pesented redirect URL.
        /// </summary>
        /// <returns></returns>
        int CheckPasswordStatus(string subjectRef);
    }
}
