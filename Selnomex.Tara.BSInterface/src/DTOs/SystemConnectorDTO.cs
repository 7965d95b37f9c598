/*
 * Serializable description of a system connector: its name, login sources, capability flags, and
 * two login argument descriptors with a required flag for each.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class SystemConnectorDTO
    {
        public string ConnectorName;
        public string SAML2LoginUrl;
        public NameValueDTO[] LoginSources;

        public bool SupportsImpersonation;
        public bool IsNativeConnector;
        public bool CanChangeUserPassword;
        public bool HasExternalContent;
        public bool UsesExternalUsers;
        public bool UsesExternalGroups;
        public bool UsesExternalSessions;
        public bool HasExitPoints;
        public LoginArgumentDTO UserArg1;
        public LoginArgumentDTO UserArg2;
        public bool RequiresUserArg1;
        public bool RequiresUserArg2;
        public bool RequiresNTImpersonation;
        public string IconPath;

        public bool SupportsExternalInbox;
        public bool ChangeOwnerNoUnlock;
        public bool SupportsExternalAnnotations;

        public bool SupportsDisableEmails;

        /// <summary>
        /// Always reads ConnectorName. The setter discards the assigned value, so writing this
        /// property changes nothing.
        /// </summary>
        public string ConnectorDisplayName
        {
            get
            {
                return ConnectorName;
            }
            set
            {
            }
        }
    }
}
