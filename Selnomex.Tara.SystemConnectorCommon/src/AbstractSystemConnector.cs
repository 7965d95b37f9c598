using System.Collections.Generic;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Base class of every system connector loaded from systemconnectors.xml. It keeps the
    /// business services handed to init, the login methods attached to the connector, and the
    /// SystemConnectorDTO that the DTO property of the subclass fills in.
    /// </summary>
    public abstract class AbstractSystemConnector : ISystemConnector, IDisplayIcons
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected BSInterface.BSInterface _bsMgr;

        /// <summary>
        /// Made by InitDto; the DTO property of each connector sets its own fields on it.
        /// </summary>
        protected SystemConnectorDTO _sysconDTO;

        protected readonly List<LoginMethod> _loginMethods = new List<LoginMethod>();

        /// <summary>
        /// Connectors that implement IInjectedConfig are not given this call, so they must call
        /// InitDto themselves. The folders and the Connector entry are read by the overrides.
        /// </summary>
        public virtual void init(BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            _bsMgr = bsMgr;
            InitDto();
        }

        /// <summary>
        /// Starts a fresh DTO whose capability flags say which optional interfaces this connector
        /// implements; the business services test these flags before casting to the interface.
        /// </summary>
        protected void InitDto()
        {
            _sysconDTO = new SystemConnectorDTO
            {
                SupportsImpersonation = this is IImpersonateLogin,
                HasExternalContent = this is IExternalContent,
                UsesExternalUsers = this is IExternalUsers,
                UsesExternalGroups = this is IExternalGroupSync,
                UsesExternalSessions = this is ISysadminSessionControl,
                HasExitPoints = this is IExitPoints,
                SupportsExternalInbox = this is IExternalInbox,
                SupportsExternalAnnotations = this is IExternalContentAnnotations,
                SupportsDisableEmails = this is IDisableEmails
            };
        }

        public abstract SystemConnectorDTO DTO { get; }

        public abstract void Logout(LoginContext loginContext);

        /// <summary>
        /// Connectors that do not hold passwords have no status to report.
        /// </summary>
        public virtual int CheckPasswordStatus(string subjectRef)
        {
            return PasswordStatuses.PASSWORD_OK;
        }

        /// <summary>
        /// Attaches a login method whose ExtSource names this connector (and, for a connector that
        /// is also an authenticator, one that names it as authenticator).
        /// </summary>
        public virtual void AddLoginMethod(Config.LoginMethod lm)
        {
            var loginMethod = new LoginMethod(lm);
            if (!_loginMethods.Contains(loginMethod))
            {
                Log.Debug("AddLoginMethod " + loginMethod);
                _loginMethods.Add(loginMethod);
            }
        }

        /// <summary>
        /// Without an override the ext source is shown as it is stored.
        /// </summary>
        public virtual string PrettyPrintExtSource(string extSource, string extRef)
        {
            return extSource;
        }

        /// <summary>
        /// Without an override no icons are added and the text is shown as given.
        /// </summary>
        public virtual string DisplayIcons(string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef)
        {
            return textToDisplay;
        }

        /// <summary>
        /// Group-sync connectors use the external group's own name unless they override this.
        /// </summary>
        public virtual string FormatExternalGroupNameForDisplay(string groupName, string extSource)
        {
            return groupName;
        }
    }
}
