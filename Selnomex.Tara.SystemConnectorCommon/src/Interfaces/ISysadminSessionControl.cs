/*
 * Declares sysadmin login per external source; the session LoginSysadmin returns is passed back to
 * LogoutSysadmin.
 */
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    public interface ISysadminSessionControl
    {
        AbstractExternalSessionData LoginSysadmin(string extSource);

        void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession);
    }
}
