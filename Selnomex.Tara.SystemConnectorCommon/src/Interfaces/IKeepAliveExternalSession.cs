/*
 * Declares a single call that keeps a login context's external session alive.
 */
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    public interface IKeepAliveExternalSession
    {
        void SessionKeepAlive(LoginContext loginContext);
    }
}
