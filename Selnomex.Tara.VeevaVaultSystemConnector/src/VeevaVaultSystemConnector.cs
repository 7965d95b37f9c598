using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    /// <summary>
    /// System connector and authenticator for Veeva Vault. Users sign in with a Vault user name and
    /// password, or arrive from Vault with a live Vault session (VVInbox). Documents are read from
    /// and written back to Vault through the user's VaultContext, which is the external session.
    /// The server list is held statically, because the review template and the web pages look a
    /// vault up by its ext source without holding the connector. Vault users and groups are synced
    /// into Tara so the Vault review roles (which name Vault user ids) find their participants.
    /// </summary>
    public class VeevaVaultSystemConnector : AbstractSystemConnector, IAuthenticator, IPasswordLogin,
        IExternalContent, IExternalContentCheckin, IKeepAliveExternalSession, IExternalGroupSync
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string VEEVAVAULTCONNECTORNAME = "VeevaVault";

        public const string ConfigFileName = "VeevaVaultLogin.xml";

        private const string PopupUrl = "../SysCon/VeevaVault/FileSelectorPopup.aspx";

        private const string CheckoutMode = "CHECKOUT";

        private const string DomainAdminPasswordKey = "DOMAIN_ADMIN_PASSWORD_KEY";

        private static readonly object ConfigLock = new object();
        private static Dictionary<string, VeevaVaultServer> _servers;
        private static VaultType[] _vaultTypes = new VaultType[0];

        public override SystemConnectorDTO DTO
        {
            get
            {
                _sysconDTO.ConnectorName = VEEVAVAULTCONNECTORNAME;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;
                _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(_servers ?? new Dictionary<string, VeevaVaultServer>());
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = "../images/syscon/VeevaVault/logo-16.png";
                _sysconDTO.ChangeOwnerNoUnlock = false;

                return _sysconDTO;
            }
        }

        #region Initialization

        public override void init(BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            base.init(bsMgr, configDir, tempDir, config);
            LoadConfig(configDir);
        }

        public void Init(Authenticator config, string configDir)
        {
            LoadConfig(configDir);
        }

        public void RedirectAfterLogout(HttpContextBase context)
        {
            // The Vault session belongs to Vault; nothing to redirect to
        }

        public override void Logout(LoginContext loginContext)
        {
            // Vault sessions are not ended from here, the Vault user may still be working in Vault
        }

        /// <summary>
        /// Reads VeevaVaultLogin.xml once. Server names are the login sources, so a duplicate name
        /// stops the load.
        /// </summary>
        private static void LoadConfig(string configDir)
        {
            lock (ConfigLock)
            {
                if (_servers != null)
                {
                    return;
                }

                var serverList = File.ReadAllText(Path.Combine(configDir, ConfigFileName)).Deserialize<VeevaVaultServerList>();
                var servers = serverList.Servers ?? new VeevaVaultServer[0];
                var duplicates = servers.GroupBy(s => s.Name).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
                if (duplicates.Any())
                {
                    throw new TaraUserException(TaraUserExceptionCode.GenericUserError, "Duplicate Veeva Vault server name", string.Join(";", duplicates));
                }

                _vaultTypes = serverList.VaultTypes ?? new VaultType[0];
                _servers = servers.ToDictionary(s => s.Name, s => s);
                Log.Info("Loaded " + _servers.Count + " Veeva Vault server(s) from " + ConfigFileName);
            }
        }

        #endregion

        #region Server lookups

        /// <summary>
        /// The configured vault for an ext source such as "VeevaVault:QualityVault"; the login source
        /// part is the server name.
        /// </summary>
        public static VeevaVaultServer GetServerInfo(string extSource)
        {
            var loginSource = ExtSourceObj.GetLoginSource(extSource);
            if (_servers == null || !_servers.TryGetValue(loginSource, out var server))
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable, "Veeva Vault server not found", "ExtSource:" + extSource);
            }

            return server;
        }

        /// <summary>
        /// The vault type (search filters of the file selector) of the given name, or null when none
        /// is configured under that name.
        /// </summary>
        public static VaultType GetVaultType(string vaultTypeName)
        {
            return _vaultTypes.FirstOrDefault(t => string.Equals(t.Name, vaultTypeName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Name of the workgroup that the vault's reviews belong to: the configured mapped workgroup,
        /// or the vault's display name when none is configured.
        /// </summary>
        public static string GetVaultWorkgroupName(string mappedWorkgroup, string vaultDisplayName)
        {
            return string.IsNullOrWhiteSpace(mappedWorkgroup) ? vaultDisplayName : mappedWorkgroup;
        }

        #endregion

        #region IPasswordLogin

        /// <summary>
        /// With a password the user signs in to Vault by name and password. Without one, userArg1
        /// is the Vault session id and userArg2 the vault id that Vault passed when launching the
        /// inbox; the session is accepted only if it belongs to this user and vault.
        /// </summary>
        public bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2,
            out AbstractExternalSessionData externalSession)
        {
            externalSession = null;
            var extSource = subjectExtSourceDto.ExtSource;
            var server = GetServerInfo(extSource);

            VaultContext vaultContext;
            if (password == null)
            {
                if (string.IsNullOrEmpty(userArg1) || !int.TryParse(userArg2, out var vaultId))
                {
                    Log.Debug("Vault session login for " + subjectExtSourceDto.SubjectRef + " without session or vault id");
                    return false;
                }

                vaultContext = new VaultContext(extSource, server, userArg1, subjectExtSourceDto.SubjectRef,
                    ExtSourceObj.GetLoginSource(extSource), vaultId, true);
            }
            else
            {
                vaultContext = new VaultContext(extSource, server, subjectExtSourceDto.SubjectRef, password);
            }

            if (!string.IsNullOrEmpty(vaultContext.ErrorType) || vaultContext.UserId == 0 || vaultContext.UserId == ulong.MaxValue)
            {
                Log.Info("Vault login refused for " + subjectExtSourceDto.SubjectRef + " on " + extSource + ": " +
                         vaultContext.ErrorType + " " + vaultContext.ErrorMessage);
                return false;
            }

            externalSession = vaultContext;
            return true;
        }

        #endregion

        #region IExternalContent

        public FileContentDTO GetContent(LoginContext loginContext, string extSource, string extRef)
        {
            var vaultContext = GetVaultContext(loginContext);
            var veevaExtRef = new VeevaExtRef(extRef);

            var document = vaultContext.RetrieveDocumentMetaData(veevaExtRef.DocId);
            if (document == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable, "Vault document not found",
                    "ExtSource:" + extSource + ";ExtRef:" + extRef);
            }

            // A CHECKOUT reference locks the document in Vault while it is in review
            var lockDocument = IsCheckoutMode(veevaExtRef);
            var fileName = FileUtils.SanitizeFileName(document.name);
            if (!((BSInterface.Configs.Methods)_bsMgr).IsFileFormatEnabledForUpload(loginContext, fileName))
            {
                throw new TaraUserException(TaraUserExceptionCode.StorageManager_UploadSettings_0117,
                    "Document is not enabled for upload ", " " + HttpUtility.HtmlEncode(fileName));
            }

            return new FileContentDTO
            {
                ExtRef = extRef,
                FileName = fileName,
                FileExtension = Path.GetExtension(fileName),
                ContentType = document.format,
                Title = string.IsNullOrEmpty(document.title) ? document.name : document.title,
                Data = vaultContext.RetrieveDocumentFile(veevaExtRef.DocId, lockDocument)
            };
        }

        public void CancelDocument(LoginContext loginContext, string extSource, string extRef)
        {
            var veevaExtRef = new VeevaExtRef(extRef);
            if (IsCheckoutMode(veevaExtRef))
            {
                var status = GetVaultContext(loginContext).DeleteDocumentLock(veevaExtRef.DocId);
                Log.Debug("Cancelled Vault lock on document " + veevaExtRef.DocId + ": " + status);
            }
        }

        public bool CanSysadminCancelDocument(string extSource, string extRef)
        {
            // Locks are held by the Vault user's own session; there is no sysadmin session
            return false;
        }

        public string GetPopUpURL(LoginContext loginContext, string extSource)
        {
            return PopupUrl;
        }

        /// <summary>
        /// The check-out mode configured for a Vault format (MIME type) or file extension, or null
        /// when the document type is not mapped.
        /// </summary>
        public string GetDocTypeMapping(string extSource, string docType, string fileExtension)
        {
            var mapping = GetServerInfo(extSource).VaultDocTypeMapping?.FirstOrDefault(m =>
                string.Equals(m.DocType, docType, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(m.DocType, fileExtension, StringComparison.InvariantCultureIgnoreCase));
            return mapping?.Action;
        }

        #endregion

        #region IExternalContentCheckin

        /// <summary>
        /// Cancel releases the Vault lock, leave-locked and display-only change nothing, the
        /// reconciliation report is attached to the document, and every other mode uploads the
        /// reviewed file as the document's new content. A reference that no longer holds a lock is
        /// handed back in GET mode.
        /// </summary>
        public string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode,
            FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            var vaultContext = GetVaultContext(loginContext);
            var veevaExtRef = new VeevaExtRef(extRef);

            switch (checkinMode)
            {
                case SystemConnector.CANCEL_CHECKOUT:
                    CancelDocument(loginContext, extSource, extRef);
                    return VeevaVaultUtils.ExtRefWithGetAction(extRef);

                case SystemConnector.LEAVE_LOCKED:
                case SystemConnector.DISPLAY_ONLY:
                    return extRef;

                case SystemConnector.RECON_REPORT:
                    using (var ms = new MemoryStream(contents.Data))
                    {
                        vaultContext.AddDocumentAttachment(veevaExtRef.DocId, contents.FileName, contents.ContentType, ms);
                    }
                    return extRef;
            }

            var status = vaultContext.UpdateDocumentFile(veevaExtRef.DocId, contents.FileName, contents.ContentType, contents.Data);
            if (status == VaultContext.UpdateDocumentFileReturnStatus.NotLocked)
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemDocLocked, "Vault document is not checked out",
                    "ExtSource:" + extSource + ";ExtRef:" + extRef);
            }

            if (status != VaultContext.UpdateDocumentFileReturnStatus.Success)
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable,
                    "Error checking in Vault document: " + vaultContext.ErrorType + " - " + vaultContext.ErrorMessage,
                    "ExtSource:" + extSource + ";ExtRef:" + extRef);
            }

            return VeevaVaultUtils.ExtRefWithGetAction(extRef);
        }

        public bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef)
        {
            if (string.IsNullOrEmpty(extSource) || string.IsNullOrEmpty(extRef) ||
                ExtSourceObj.GetSyscon(extSource) != VEEVAVAULTCONNECTORNAME ||
                !(loginContext.ExternalSession is VaultContext vaultContext))
            {
                return false;
            }

            var veevaExtRef = new VeevaExtRef(extRef);
            return IsCheckoutMode(veevaExtRef) && vaultContext.IsDocumentLocked(veevaExtRef.DocId);
        }

        public CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource)
        {
            return GetServerInfo(extSource).CheckinOptions;
        }

        public string GetCheckinUrl(LoginContext loginContext, string extSource)
        {
            return "";
        }

        #endregion

        #region IKeepAliveExternalSession

        public void SessionKeepAlive(LoginContext loginContext)
        {
            (loginContext.ExternalSession as VaultContext)?.KeepAlive();
        }

        #endregion

        #region IExternalGroupSync

        /// <summary>
        /// Members of this vault that the server's MapUsersSecurityPolicy admits and that match any
        /// of the terms (* as wildcard). The ext ref is the Vault user id that the review roles name,
        /// the subject ref the Vault user name.
        /// </summary>
        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            var email = emailAddress == null ? null : SysconUtils.RegexFromSearchTerm(emailAddress, RegexOptions.IgnoreCase);
            var user = userName == null ? null : SysconUtils.RegexFromSearchTerm(userName, RegexOptions.IgnoreCase);
            var full = fullName == null ? null : SysconUtils.RegexFromSearchTerm(fullName, RegexOptions.IgnoreCase);

            var vaultContext = GetSyncContext(loginContext, extSource);
            return vaultContext.RetrieveUsers(GetUserSecurityPolicy(extSource))
                .Where(u => u.vaultmembership.Contains(vaultContext.VaultId) && (showInactiveUsers || u.active))
                .Where(u => (email != null && SysconUtils.SearchValueMatchesRegex(email, u.email)) ||
                            (user != null && SysconUtils.SearchValueMatchesRegex(user, u.username)) ||
                            (full != null && SysconUtils.SearchValueMatchesRegex(full, u.fullname)))
                .Select(u => MapVaultUser(extSource, u))
                .ToArray();
        }

        public ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef)
        {
            var user = GetSyncContext(loginContext, extSource).RetrieveUser(extRef);
            return user == null ? null : MapVaultUser(extSource, user);
        }

        public ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef)
        {
            var group = GetSyncContext(loginContext, extSource).RetrieveGroup(extRef);
            return group == null ? null : new ExternalGroupDTO { Name = group.name, WorkgroupExtRef = group.id };
        }

        /// <summary>
        /// Active Vault groups whose label matches the name (* as wildcard); the group id is the
        /// workgroup ext ref.
        /// </summary>
        public ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName)
        {
            var name = SysconUtils.RegexFromSearchTerm(groupName ?? "*", RegexOptions.IgnoreCase);
            return GetSyncContext(loginContext, extSource).RetrieveAllGroups()?
                .Where(g => g.active && SysconUtils.SearchValueMatchesRegex(name, g.name))
                .Select(g => new ExternalGroupDTO { Name = g.name, WorkgroupExtRef = g.id })
                .ToArray() ?? new ExternalGroupDTO[0];
        }

        /// <summary>
        /// Active members of the group that belong to this vault and that the security policy admits.
        /// </summary>
        public ExternalGroupMemberDTO[] GetExternalGroupMembers(LoginContext loginContext, string extSource, string extRef)
        {
            return GetSyncContext(loginContext, extSource).RetrieveGroupMembers(extRef, GetUserSecurityPolicy(extSource))
                .Select(u => new ExternalGroupMemberDTO { ExtSource = extSource, ExtRef = u.id.ToString() })
                .ToArray();
        }

        public string GetDefaultWorkgroupRole(LoginContext loginContext, string extSource)
        {
            return GetServerInfo(extSource).DefaultRole;
        }

        private static ExternalUserDTO MapVaultUser(string extSource, User user)
        {
            return new ExternalUserDTO
            {
                ExtSource = extSource,
                ExtRef = user.id.ToString(),
                SubjectRef = user.username,
                MailAddress = user.email,
                FullName = user.fullname,
                Active = user.active
            };
        }

        /// <summary>
        /// MapUsersSecurityPolicy names the policy ("All", "Basic", "Sso") or gives its label
        /// ("SAML SSO"); all users when it is not set.
        /// </summary>
        private static VaultContext.MapUserSecurityPolicy GetUserSecurityPolicy(string extSource)
        {
            var setting = GetServerInfo(extSource).MapUsersSecurityPolicy;
            if (string.IsNullOrWhiteSpace(setting))
            {
                return VaultContext.MapUserSecurityPolicy.All;
            }

            if (Enum.TryParse(setting, true, out VaultContext.MapUserSecurityPolicy policy) && Enum.IsDefined(typeof(VaultContext.MapUserSecurityPolicy), policy))
            {
                return policy;
            }

            if (string.Equals(setting, "SAML SSO", StringComparison.InvariantCultureIgnoreCase))
            {
                return VaultContext.MapUserSecurityPolicy.Sso;
            }

            throw new TaraUserException(TaraUserExceptionCode.GenericUserError, "Unknown MapUsersSecurityPolicy", "ExtSource:" + extSource + ";" + setting);
        }

        /// <summary>
        /// The signed-in user's Vault session for this vault; otherwise (a scheduled sync, or an
        /// admin signed in elsewhere) a session of the vault's domain admin.
        /// </summary>
        private static VaultContext GetSyncContext(LoginContext loginContext, string extSource)
        {
            if (loginContext?.ExternalSession is VaultContext own && own.ExtSource == extSource)
            {
                return own;
            }

            var server = GetServerInfo(extSource);
            if (server.DomainAdmin == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DVAuthenticationCredentialMissing,
                    "No Veeva Vault session and no DomainAdmin configured", "ExtSource:" + extSource);
            }

            var admin = new VaultContext(extSource, server, server.DomainAdmin.UserName,
                Utils.SymDecrypt(server.DomainAdmin.Password, DomainAdminPasswordKey));
            if (!string.IsNullOrEmpty(admin.ErrorType))
            {
                throw new TaraUserException(TaraUserExceptionCode.DVAuthenticationCredentialMissing,
                    "Vault domain admin login failed: " + admin.ErrorType + " - " + admin.ErrorMessage, "ExtSource:" + extSource);
            }

            return admin;
        }

        #endregion

        private static bool IsCheckoutMode(VeevaExtRef veevaExtRef)
        {
            return string.Equals(veevaExtRef.CheckoutMode, CheckoutMode, StringComparison.InvariantCultureIgnoreCase);
        }

        private static VaultContext GetVaultContext(LoginContext loginContext)
        {
            if (!(loginContext.ExternalSession is VaultContext vaultContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.DVAuthenticationCredentialMissing,
                    "No Veeva Vault session", "");
            }

            return vaultContext;
        }
    }
}
