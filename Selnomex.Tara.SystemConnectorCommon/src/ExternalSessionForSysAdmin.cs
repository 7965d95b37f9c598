using System;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Logs the sysadmin into an external system for the length of a using block, so that work
    /// against a connector with external sessions runs with a session there. The login context
    /// holds the new session inside the block and gets its previous session back on Dispose.
    /// Nothing is done for connectors without external sessions or callers who are not sysadmin.
    /// </summary>
    public class ExternalSessionForSysAdmin : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly LoginContext _loginContext;
        private readonly BSInterface.BSInterface _bsMgr;
        private readonly string _extSource;
        private readonly AbstractExternalSessionData _oldExternalSession;
        private readonly bool _loggedIn;

        public ExternalSessionForSysAdmin(LoginContext loginContext, BSInterface.BSInterface bsMgr, string extSource)
        {
            _loginContext = loginContext;
            _bsMgr = bsMgr;
            _extSource = extSource;
            _oldExternalSession = loginContext.ExternalSession;

            if (bsMgr.GetSystemConnectorDTO(extSource).UsesExternalSessions && bsMgr.IsSysAdmin(loginContext))
            {
                loginContext.ExternalSession = bsMgr.LoginSysadminIntoExternalSystem(loginContext, extSource);
                _loggedIn = true;
            }
        }

        /// <summary>
        /// A failed logout is only logged, so it never hides the outcome of the work in the block.
        /// </summary>
        public void Dispose()
        {
            if (_loggedIn)
            {
                try
                {
                    _bsMgr.LogoutSysadminFromExternalSystem(_loginContext, _extSource, _loginContext.ExternalSession);
                }
                catch (Exception ex)
                {
                    Log.Debug("Unable to log sysadmin out of " + _extSource, ex);
                }
            }
            _loginContext.ExternalSession = _oldExternalSession;
        }
    }
}
