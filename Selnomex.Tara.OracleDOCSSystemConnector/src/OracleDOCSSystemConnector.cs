using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.OracleDOCSSystemConnector
{
    /// <summary>
    /// Oracle Documents Cloud connector. Users come in through a DOCS app link (DOCSLogin hands the
    /// app link over as userArg1); the DOCSContext made at login is the external session that
    /// fetches, reserves and uploads files. Document references have the form
    /// "fileid:version:action", e.g. "D1234:3:CHECKOUT".
    /// </summary>
    public class OracleDOCSSystemConnector : AbstractSystemConnector, IAuthenticator, IPasswordLogin,
        IExternalUsers, IExternalContent, IExternalContentCheckin
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string CONNECTORNAME = "OracleDOCS";

        private const string ServerAdminPasswordKey = "SERVER_ADMIN_PASSWORD_KEY";

        private Dictionary<string, OracleDOCSServer> _docsServers;

        public string ConfigFileName
        {
            get { return "OracleDOCSLogin.xml"; }
        }

        public override void init(BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            base.init(bsMgr, configDir, tempDir, config);
            LoadServers(File.ReadAllText(Path.Combine(configDir, ConfigFileName)));
        }

        /// <summary>
        /// The server list is read once; each server is keyed by its Name, the login source.
        /// </summary>
        private void LoadServers(string configurationData)
        {
            if (_docsServers != null)
            {
                return;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(OracleDOCSServerList));
            OracleDOCSServerList serverList;
            using (StringReader reader = new StringReader(configurationData))
            {
                serverList = (OracleDOCSServerList)serializer.Deserialize(reader);
            }
            _docsServers = (serverList.Servers ?? new OracleDOCSServer[0]).ToDictionary(s => s.Name, s => s);
        }

        public override SystemConnectorDTO DTO
        {
            get
            {
                _sysconDTO.ConnectorName = CONNECTORNAME;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;
                _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(_docsServers);
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = "../images/" + CONNECTORNAME + "tree.gif";
                return _sysconDTO;
            }
        }

        public override void Logout(LoginContext loginContext)
        {
            // DOCS sessions are stateless (each request carries its credentials), nothing to end.
        }

        #region IAuthenticator

        public void Init(Authenticator config, string configDir)
        {
            Log.Debug("OracleDOCS authenticator init: " + config.Name);
        }

        public void AddLoginMethod(SystemConnectorCommon.Config.LoginMethod lm)
        {
            Log.Debug("OracleDOCS AddLoginMethod: " + lm.ExtSource);
        }

        public void RedirectAfterLogout(HttpContextBase context)
        {
        }

        #endregion

        #region IPasswordLogin

        /// <summary>
        /// userArg1 carries the base64 app link made by OracleDOCSUtils.CreateAppLink. With an app
        /// link the instance's service account signs the requests and the user's password is not
        /// needed; without one the user's own name and password are used.
        /// </summary>
        public bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2, out AbstractExternalSessionData externalSession)
        {
            externalSession = null;
            string extSource = subjectExtSourceDto.ExtSource;
            OracleDOCSServer server = GetServer(extSource);
            string appLink = OracleDOCSUtils.DecodeAppLink(userArg1);
            WorkgroupDOCSInstanceMapping instance = GetInstance(server, appLink);

            DOCSContext context = new DOCSContext(extSource, instance.ServiceInstanceURL, server.Version,
                subjectExtSourceDto.SubjectRef, password, appLink,
                instance.InstanceUserName, DecryptPassword(instance.InstanceUserPassword));
            if (context.Username == null)
            {
                Log.Info("Oracle DOCS login refused for " + subjectExtSourceDto.SubjectRef + ": " + context.errorMessage);
                return false;
            }
            externalSession = context;
            return true;
        }

        #endregion

        #region IExternalUsers

        /// <summary>
        /// DOCS finds users by e-mail address only, so only emailAddress is searched (through the
        /// instance's service account). The e-mail address is the user's login name and ExtRef.
        /// </summary>
        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            if (string.IsNullOrEmpty(emailAddress))
            {
                return new ExternalUserDTO[0];
            }
            DOCSContext context = GetServiceContext(extSource);
            DOCSContext.Users users = context.RetrieveUsersByEmail(emailAddress);
            if (users == null)
            {
                return new ExternalUserDTO[0];
            }
            return users.useritemlist
                .Select(u => new ExternalUserDTO
                {
                    ExtSource = extSource,
                    ExtRef = emailAddress,
                    SubjectRef = emailAddress,
                    MailAddress = emailAddress,
                    FullName = u.displayname,
                    Active = true
                })
                .ToArray();
        }

        public ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef)
        {
            return FindExternalUsers(loginContext, extSource, extRef, null, null, true).FirstOrDefault();
        }

        #endregion

        #region IExternalContent

        /// <summary>
        /// Fetches the file's metadata and content; a CHECKOUT reference reserves the file first.
        /// A file reserved by someone else, or that cannot be read, is refused.
        /// </summary>
        public FileContentDTO GetContent(LoginContext loginContext, string extref, string extsource)
        {
            DOCSContext context = GetUserContext(loginContext);
            string fileId = GetFileId(extref);
            DOCSContext.Item item = context.RetrieveFileItem(fileId);
            if (item == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DocumentNotFound, "The Oracle DOCS file could not be read", extref + ": " + context.errorMessage);
            }

            if (SysconUtils.IsActionCheckout(GetAction(extref)))
            {
                DOCSContext.reserveReturnStatus status = context.reserveFile(fileId);
                if (status != DOCSContext.reserveReturnStatus.success && status != DOCSContext.reserveReturnStatus.alreadyReserved)
                {
                    throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, "The Oracle DOCS file could not be reserved", extref + ": " + status);
                }
            }

            byte[] data = context.RetrieveFile(fileId);
            if (data == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DocumentNotFound, "The Oracle DOCS file could not be downloaded", extref);
            }

            return new FileContentDTO
            {
                ContentType = item.mimetype,
                FileName = item.name,
                FileExtension = Path.GetExtension(item.name),
                Title = item.name,
                ExtRef = extref,
                Data = data
            };
        }

        public void CancelDocument(LoginContext loginContext, string extsource, string extref)
        {
            Unreserve(GetUserContext(loginContext), GetFileId(extref));
        }

        /// <summary>
        /// The sysadmin has no DOCS session here, so reservations can only be cancelled by users.
        /// </summary>
        public bool CanSysadminCancelDocument(string extsource, string extref)
        {
            return false;
        }

        /// <summary>
        /// Files are picked in DOCS itself and reach Tara through the app link, so there is no
        /// selection popup.
        /// </summary>
        public string GetPopUpURL(LoginContext loginContext, string extsource)
        {
            return null;
        }

        /// <summary>
        /// The action of the first DocTypeMapping whose DocType is the document type or the file
        /// extension (".docx"), compared without case; null when none matches.
        /// </summary>
        public string GetDocTypeMapping(string extSource, string docType, string fileExtension)
        {
            DocTypeMapping[] mappings = GetServer(extSource).DocTypeMapping;
            if (mappings == null)
            {
                return null;
            }
            DocTypeMapping mapping = mappings.FirstOrDefault(m =>
                string.Equals(m.DocType, docType, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(m.DocType, fileExtension, StringComparison.OrdinalIgnoreCase));
            return mapping == null ? null : mapping.Action;
        }

        #endregion

        #region IExternalContentCheckin

        /// <summary>
        /// Cancel modes release the reservation, leave-locked and display modes change nothing;
        /// every other mode uploads the reviewed content as the file's next version, then releases
        /// the reservation unless a relock mode asks to keep it. Returns the reference of the
        /// resulting version.
        /// </summary>
        public string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode,
            FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            DOCSContext context = GetUserContext(loginContext);
            string fileId = GetFileId(extRef);

            switch (checkinMode)
            {
                case SystemConnector.CANCEL_CHECKOUT:
                case SystemConnector.CANCEL_STORED_LOCKS:
                    Unreserve(context, fileId);
                    return extRef;
                case SystemConnector.LEAVE_LOCKED:
                case SystemConnector.DISPLAY_ONLY:
                case SystemConnector.RECON_REPORT:
                    return extRef;
            }

            DOCSContext.updateFileReturnStatus status = context.updateFile(fileId, contents.FileName, contents.ContentType, contents.Data);
            if (status != DOCSContext.updateFileReturnStatus.success)
            {
                throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, "The reviewed document could not be uploaded to Oracle DOCS", extRef + ": " + status);
            }

            if (checkinMode != SystemConnector.RELOCK_DOCUMENT_AFTER_CHECKIN && checkinMode != SystemConnector.RELOCK_DOCUMENT_AFTER_CHECKIN_MINOR_VERSION)
            {
                Unreserve(context, fileId);
            }

            DOCSContext.Item item = context.RetrieveFileItem(fileId);
            string version = item == null ? GetPart(extRef, 1) : item.version.ToString();
            return fileId + ":" + version + ":" + GetAction(extRef);
        }

        public bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef)
        {
            DOCSContext context = loginContext.ExternalSession as DOCSContext;
            if (context == null || string.IsNullOrEmpty(extRef))
            {
                return false;
            }
            DOCSContext.Item item = context.RetrieveFileItem(GetFileId(extRef));
            return item != null && !string.IsNullOrEmpty(item.reservedbyid);
        }

        public CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource)
        {
            return GetServer(extSource).CheckinOptions;
        }

        public string GetCheckinUrl(LoginContext loginContext, string extSource)
        {
            return null;
        }

        #endregion

        #region Helpers

        private OracleDOCSServer GetServer(string extSource)
        {
            OracleDOCSServer server;
            if (!_docsServers.TryGetValue(ExtSourceObj.GetLoginSource(extSource), out server))
            {
                throw new TaraException("Oracle DOCS server " + extSource + " is not configured in " + ConfigFileName);
            }
            return server;
        }

        /// <summary>
        /// The service instance that the app link points into (same host); the first configured
        /// instance when there is no app link or no instance on that host.
        /// </summary>
        private static WorkgroupDOCSInstanceMapping GetInstance(OracleDOCSServer server, string appLink)
        {
            WorkgroupDOCSInstanceMapping[] instances = server.WorkgroupDOCSInstanceMapping;
            if (instances == null || instances.Length == 0)
            {
                throw new TaraException("Oracle DOCS server " + server.Name + " has no WorkgroupDOCSInstanceMapping");
            }
            if (appLink != null)
            {
                string[] parts = appLink.Split(';');
                Uri appLinkUri;
                if (parts.Length >= 3 && Uri.TryCreate(parts[2], UriKind.Absolute, out appLinkUri))
                {
                    WorkgroupDOCSInstanceMapping match = instances.FirstOrDefault(i =>
                        string.Equals(new Uri(OracleDOCSUtils.FormatDNS(i.ServiceInstanceURL)).Host, appLinkUri.Host, StringComparison.OrdinalIgnoreCase));
                    if (match != null)
                    {
                        return match;
                    }
                }
            }
            return instances[0];
        }

        private static string DecryptPassword(string password)
        {
            return string.IsNullOrEmpty(password) ? password : Utils.SymDecrypt(password, ServerAdminPasswordKey);
        }

        /// <summary>
        /// A session of the instance's service account, for lookups made outside a user's session.
        /// </summary>
        private DOCSContext GetServiceContext(string extSource)
        {
            OracleDOCSServer server = GetServer(extSource);
            WorkgroupDOCSInstanceMapping instance = GetInstance(server, null);
            DOCSContext context = new DOCSContext(extSource, instance.ServiceInstanceURL, server.Version,
                instance.InstanceUserName, DecryptPassword(instance.InstanceUserPassword), null, null, null);
            if (context.Username == null)
            {
                throw new TaraException("Oracle DOCS service account login failed: " + context.errorMessage);
            }
            return context;
        }

        private static DOCSContext GetUserContext(LoginContext loginContext)
        {
            DOCSContext context = loginContext.ExternalSession as DOCSContext;
            if (context == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, "Please sign in through Oracle DOCS to work with its documents", "no DOCS session");
            }
            return context;
        }

        private static void Unreserve(DOCSContext context, string fileId)
        {
            DOCSContext.Item item = context.RetrieveFileItem(fileId);
            if (item == null || string.IsNullOrEmpty(item.reservedbyid))
            {
                return;
            }
            DOCSContext.reserveReturnStatus status = context.unreserveFile(fileId, item.reservedbyid);
            if (status != DOCSContext.reserveReturnStatus.success)
            {
                throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, "The Oracle DOCS reservation could not be released", fileId + ": " + status);
            }
        }

        private static string GetPart(string extRef, int index)
        {
            string[] parts = extRef.Split(':');
            return parts.Length > index ? parts[index] : "";
        }

        private static string GetFileId(string extRef)
        {
            return GetPart(extRef, 0);
        }

        private static string GetAction(string extRef)
        {
            return GetPart(extRef, 2);
        }

        #endregion
    }
}
