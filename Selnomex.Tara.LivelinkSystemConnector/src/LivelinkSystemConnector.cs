/*
 * Connects Tara to Livelink servers through a web-services interop: server settings are loaded
 * once into a static table, users get sessions wrapping an interop token (by password, by
 * impersonation or as server admin), and users, groups, document content, reservations and
 * check-in are served through that interop. Each public operation resolves its server from the ext
 * source with GetServerInfo, creates a fresh interop with InteropFactory and picks a session with
 * GetSession. GetSession uses the caller's own session when it belongs to the same ext source and
 * otherwise logs the server admin in. Ext refs are split by LivelinkUtils into node id, version,
 * action and rendition type, and the node id then gives the volume and object ids. init or Init
 * must run first, because GetServerInfo throws while the server table is still empty.
 */
using System;
using System.Collections;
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

namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// System connector and authenticator for Livelink servers reached through Content Web
    /// Services: password login, users and groups, documents picked in the file selector, reserve
    /// and check in. The servers are read from LivelinkLogin.xml and shared by every instance, so
    /// the file selector page can look them up by ext source.
    /// </summary>
    public class LivelinkSystemConnector : AbstractSystemConnector, IAuthenticator, IPasswordLogin, IImpersonateLogin,
        ISysadminSessionControl, IExternalGroupSync, IExternalContent, IExternalContentCheckin, IKeepAliveExternalSession, IConfigFile
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string LIVELINKCONNECTORNAME = "Livelink";
        private const string CONFIGFILENAME = "LivelinkLogin.xml";
        private const string ServerAdminPasswordKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private const string PopupUrl = "../SysCon/Livelink/FileSelectorPopup.aspx";
        private const string GETACTION = "GET";
        /// <summary>
        /// GetDocTypeMapping returns this when no mapping applies, leaving the user to choose
        /// between GET and CHECKOUT.
        /// </summary>
        private const string USERCHOICE = "USERCHOICE";

        /// <summary>
        /// Servers keyed by their Name (the login source).
        /// </summary>
        private static Hashtable _servers;

        /// <summary>
        /// Only the connector path (init) sets this, and CheckinDocument creates its per-call
        /// working folders under it; the authenticator path (Init) leaves it null.
        /// </summary>
        private string _tempDir;

        public string ConfigFileName => CONFIGFILENAME;

        /// <summary>
        /// Every operation below asks for its own interop object instead of keeping one on the
        /// instance.
        /// </summary>
        public static ILivelinkInterop InteropFactory()
        {
            return new WebServicesConnector();
        }

        /// <summary>
        /// Finds the server of an ext source such as "Livelink:LL1".
        /// </summary>
        public static LivelinkServer GetServerInfo(string extSource)
        {
            string loginSource = ExtSourceObj.GetLoginSource(extSource);
            // Before LoadServers has run the table is null and the lookup yields null, so an
            // unloaded connector raises the same BS010 error as an unknown login source.
            LivelinkServer server = _servers == null ? null : (LivelinkServer)_servers[loginSource];
            if (server == null)
                throw new TaraUserException(TaraUserExceptionCode.BS010, "Livelink server not found", "ExtSource:" + extSource);
            return server;
        }

        public override SystemConnectorDTO DTO
        {
            get
            {
                // These fields are written again on every read of the property, so LoginSources
                // always reflects the current static server table.
                _sysconDTO.ConnectorName = LIVELINKCONNECTORNAME;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;
                _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(_servers);
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = "../images/syscon/Livelink/logo-16.png";
                _sysconDTO.ChangeOwnerNoUnlock = false;
                return _sysconDTO;
            }
        }

        #region Initialization

        public override void init(BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            // The base init runs first, then the temp folder is stored, then the shared server
            // table is loaded if no earlier instance has loaded it.
            base.init(bsMgr, configDir, tempDir, config);
            _tempDir = tempDir;
            LoadServers(configDir);
        }

        /// <summary>
        /// The authenticator path only loads the servers and does not set _tempDir.
        /// </summary>
        public void Init(Authenticator config, string configDir)
        {
            LoadServers(configDir);
        }

        /// <summary>
        /// The file is read once per process; a server name given twice stops the load.
        /// </summary>
        private static void LoadServers(string configDir)
        {
            // Because _servers is static, every later instance reuses the first load, even one
            // given a different configDir.
            if (_servers != null)
                return;

            string configFile = Path.Combine(configDir, CONFIGFILENAME);
            // A missing or unreadable file throws here, and _servers stays null.
            LivelinkServerList list = File.ReadAllText(configFile).Deserialize<LivelinkServerList>();
            Hashtable servers = new Hashtable();
            // A file without a Servers element loads an empty table, with zero servers.
            foreach (LivelinkServer server in list.Servers ?? new LivelinkServer[0])
            {
                // Hashtable keys compare strings case-sensitively, so "LL1" and "ll1" count as two
                // different servers.
                if (servers.ContainsKey(server.Name))
                    throw new TaraUserException(TaraUserExceptionCode.BS010, "Duplicate Livelink server name", server.Name);
                servers[server.Name] = server;
            }
            Log.Info("Loaded " + servers.Count + " Livelink server(s) from " + configFile);
            // The table is published only after the whole list has been checked, so a duplicate
            // leaves _servers null and the next init reads the file again.
            _servers = servers;
        }

        #endregion

        #region Authentication

        /// <summary>
        /// Livelink tokens lapse on the server by themselves, so there is nothing to end there.
        /// </summary>
        public override void Logout(LoginContext loginContext)
        {
            // Only logs; an empty ext source is written when the context has no external session.
            Log.Debug("Logout of " + (loginContext.ExternalSession == null ? "" : loginContext.ExternalSession.ExtSource));
        }

        /// <summary>
        /// Livelink has no sign-out page of its own to send the browser to.
        /// </summary>
        public void RedirectAfterLogout(HttpContextBase context)
        {
        }

        public bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2,
            out AbstractExternalSessionData externalSession)
        {
            // This lookup sits outside the try, so an unknown server throws out of Login instead
            // of returning false.
            LivelinkServer server = GetServerInfo(subjectExtSourceDto.ExtSource);
            try
            {
                // Only a TaraUserException counts as a refused password; any other exception
                // propagates to the caller.
                var session = InteropFactory().LoginUser(server, subjectExtSourceDto.SubjectRef, password);
                externalSession = new LivelinkExternalSession(subjectExtSourceDto.ExtSource, session);
                return true;
            }
            catch (TaraUserException ex)
            {
                Log.Info("Livelink login of " + subjectExtSourceDto.SubjectRef + " refused", ex);
                externalSession = null;
                return false;
            }
        }

        public AbstractExternalSessionData ImpersonateUser(string extSource, string userName, string userArg1, string userArg2,
            AbstractExternalSessionData incomingExternalSession)
        {
            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            // Impersonation goes through an admin token: the server admin logs in first, and the
            // interop then opens a session for userName with that token.
            var session = interop.ImpersonateUser(server, LoginServerAdmin(interop, server), userName);
            return new LivelinkExternalSession(extSource, session);
        }

        public AbstractExternalSessionData LoginSysadmin(string extSource)
        {
            LivelinkServer server = GetServerInfo(extSource);
            // Each call performs a new admin login; no admin session is cached.
            return new LivelinkExternalSession(extSource, LoginServerAdmin(InteropFactory(), server));
        }

        /// <summary>
        /// The admin token lapses on the server by itself.
        /// </summary>
        public void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession)
        {
        }

        /// <summary>
        /// Refreshes the token of the user's Livelink session and keeps the new one in the session.
        /// </summary>
        public void SessionKeepAlive(LoginContext loginContext)
        {
            // A missing session or one from another connector is skipped quietly.
            LivelinkExternalSession external = loginContext.ExternalSession as LivelinkExternalSession;
            if (external == null)
                return;

            AbstractLivelinkInteropSession session = external.InteropSession;
            // RefreshToken may replace the session through the ref argument, so it is written back
            // to keep later calls on the fresh token.
            InteropFactory().RefreshToken(GetServerInfo(external.ExtSource), ref session);
            external.InteropSession = session;
        }

        private static AbstractLivelinkInteropSession LoginServerAdmin(ILivelinkInterop interop, LivelinkServer server)
        {
            // The admin's password is kept encrypted in the server configuration and is decrypted
            // just before each login; nothing is cached, so every call costs one login.
            return interop.LoginUser(server, server.ServerAdmin.LoginName, Utils.SymDecrypt(server.ServerAdmin.Password, ServerAdminPasswordKey));
        }

        /// <summary>
        /// The user's own Livelink session when the login context holds one for this server, else
        /// a session of the server admin (for system work and users signed in elsewhere).
        /// </summary>
        private static AbstractLivelinkInteropSession GetSession(ILivelinkInterop interop, LoginContext loginContext, LivelinkServer server, string extSource)
        {
            LivelinkExternalSession external = loginContext == null ? null : loginContext.ExternalSession as LivelinkExternalSession;
            // The ext source must match exactly: a user signed in to LL1 who asks about LL2 gets
            // an admin session for LL2.
            if (external != null && external.ExtSource == extSource)
                return external.InteropSession;
            return LoginServerAdmin(interop, server);
        }

        #endregion

        #region Users and groups

        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            // A null term matches nothing; the terms are OR-ed and may hold * as wildcard.
            Regex email = emailAddress == null ? null : SysconUtils.RegexFromSearchTerm(emailAddress, RegexOptions.IgnoreCase);
            Regex user = userName == null ? null : SysconUtils.RegexFromSearchTerm(userName, RegexOptions.IgnoreCase);
            Regex full = fullName == null ? null : SysconUtils.RegexFromSearchTerm(fullName, RegexOptions.IgnoreCase);

            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            // Every user on the server is fetched and then filtered here: null entries are
            // dropped, and inactive users stay only when showInactiveUsers is set. For example,
            // fullName "ann*" with the other two terms null returns the users whose FullName
            // matches, whatever their mail address.
            return interop.GetAllUsers(server, GetSession(interop, loginContext, server, extSource))
                .Where(u => u != null && (showInactiveUsers || u.Active))
                .Where(u => (email != null && SysconUtils.SearchValueMatchesRegex(email, u.MailAddress)) ||
                            (user != null && SysconUtils.SearchValueMatchesRegex(user, u.SubjectRef)) ||
                            (full != null && SysconUtils.SearchValueMatchesRegex(full, u.FullName)))
                .ToArray();
        }

        public ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef)
        {
            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            return interop.GetUser(server, extRef, GetSession(interop, loginContext, server, extSource));
        }

        public ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef)
        {
            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            return interop.GetWorkgroupByReference(server, GetSession(interop, loginContext, server, extSource), extRef);
        }

        public ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName)
        {
            // A null group name becomes the wildcard, so unlike user search a missing term lists
            // every workgroup.
            Regex name = SysconUtils.RegexFromSearchTerm(groupName ?? "*", RegexOptions.IgnoreCase);
            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            return interop.GetAllWorkgroups(server, GetSession(interop, loginContext, server, extSource))
                .Where(g => SysconUtils.SearchValueMatchesRegex(name, g.Name))
                .ToArray();
        }

        public ExternalGroupMemberDTO[] GetExternalGroupMembers(LoginContext loginContext, string extSource, string extRef)
        {
            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            return interop.GetWorkgroupMembers(server, GetSession(interop, loginContext, server, extSource), extRef);
        }

        public string GetDefaultWorkgroupRole(LoginContext loginContext, string extSource)
        {
            // The default role comes from the server entry of the static table, looked up by ext
            // source.
            return SysconUtils.GetDefaultRole(_servers, extSource);
        }

        public override string PrettyPrintExtSource(string extSource, string extRef)
        {
            // Only the server's display name is shown; the ext ref plays no part.
            return GetServerInfo(extSource).DisplayName;
        }

        #endregion

        #region External content

        /// <summary>
        /// Fetches the version (or its rendition) named by the ext ref; a CHECKOUT ext ref reserves
        /// the document for the user first.
        /// </summary>
        public FileContentDTO GetContent(LoginContext loginContext, string extref, string extsource)
        {
            // One ext ref carries node id, version, action and an optional rendition type, and the
            // node id is then split into volume and object id.
            LivelinkUtils.ParseExtRef(extref, out string nodeId, out int version, out string action, out string renditionType);
            int volumeId = LivelinkUtils.GetVolumeId(nodeId);
            int objectId = LivelinkUtils.GetObjectId(nodeId);

            LivelinkServer server = GetServerInfo(extsource);
            ILivelinkInterop interop = InteropFactory();
            AbstractLivelinkInteropSession session = GetSession(interop, loginContext, server, extsource);
            // Document info is fetched first only for its Name, which becomes the returned Title.
            LivelinkDocument document = interop.GetDocumentInfo(server, session, volumeId, objectId);

            FileContentDTO contents;
            // Content is written through the BinaryWriter into memory and then copied into Data.
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                if (renditionType != null)
                {
                    // The first rendition whose FileType equals the requested type wins; the
                    // comparison is an exact, case-sensitive string match.
                    LivelinkRendition rendition = interop.GetRenditionsForDocument(server, session, volumeId, objectId, version)
                        .FirstOrDefault(r => r.FileType == renditionType);
                    if (rendition == null)
                        throw new TaraUserException(TaraUserExceptionCode.BS010, "Rendition not found", "ExtRef:" + extref);

                    // The file name, MIME type and extension come from the rendition, and
                    // GetRenditionContent receives contents by ref so it can update them while
                    // writing the bytes.
                    contents = new FileContentDTO
                    {
                        FileName = rendition.FileName,
                        ContentType = rendition.MimeType,
                        FileExtension = Path.GetExtension(rendition.FileName)
                    };
                    interop.GetRenditionContent(server, session, volumeId, objectId, version, bw, renditionType, ref contents);
                }
                else
                {
                    // Only the version branch reserves, so a CHECKOUT ext ref that names a
                    // rendition never takes a reservation. The reservation is made before the
                    // download and uses the signed-in user's ext ref.
                    if (SysconUtils.IsActionCheckout(action))
                        interop.ReserveDocument(server, session, volumeId, objectId, loginContext.SubjectExtSourceDTO.ExtRef);

                    contents = interop.GetFileInfo(server, session, volumeId, objectId, version);
                    interop.GetVersionContent(server, session, volumeId, objectId, version, bw);
                }
                // The flush pushes any buffered bytes into the stream before ToArray copies them.
                bw.Flush();
                contents.Data = ms.ToArray();
            }

            // The returned ext ref is the one given, action included, so a later cancel or
            // check-in sees the same CHECKOUT.
            contents.ExtRef = extref;
            contents.Title = document.Name;
            return contents;
        }

        /// <summary>
        /// Only a checked-out document holds a reservation to cancel.
        /// </summary>
        public void CancelDocument(LoginContext loginContext, string extsource, string extref)
        {
            LivelinkUtils.ParseExtRef(extref, out string nodeId, out int version, out string action, out string renditionType);
            // A GET ext ref returns here without calling the server.
            if (!SysconUtils.IsActionCheckout(action))
                return;

            LivelinkServer server = GetServerInfo(extsource);
            ILivelinkInterop interop = InteropFactory();
            // The reservation is released with the caller's session, or with an admin session when
            // the caller has none for this ext source.
            interop.CancelReserve(server, GetSession(interop, loginContext, server, extsource),
                LivelinkUtils.GetVolumeId(nodeId), LivelinkUtils.GetObjectId(nodeId), extref, true);
        }

        /// <summary>
        /// The admin can release any reservation, so a checked-out document can always be cancelled
        /// by the sysadmin.
        /// </summary>
        public bool CanSysadminCancelDocument(string extsource, string extref)
        {
            LivelinkUtils.ParseExtRef(extref, out string nodeId, out int version, out string action, out string renditionType);
            // This is decided from the action alone, with no call to the server.
            return SysconUtils.IsActionCheckout(action);
        }

        public string GetPopUpURL(LoginContext loginContext, string extsource)
        {
            return PopupUrl;
        }

        /// <summary>
        /// A mapping named by the file extension comes before one named by the doc type; without a
        /// mapping the user chooses between GET and CHECKOUT.
        /// </summary>
        public string GetDocTypeMapping(string extSource, string docType, string fileExtension)
        {
            // A server without mappings behaves like one with an empty list, so the result is
            // USERCHOICE.
            DocTypeMapping[] mappings = GetServerInfo(extSource).DocTypeMapping ?? new DocTypeMapping[0];
            // Both lookups ignore case, and the extension is tried first: with fileExtension
            // "docx" and docType "Word", a mapping for "DOCX" wins over a mapping for "Word".
            DocTypeMapping mapping =
                mappings.FirstOrDefault(m => string.Equals(m.DocType, fileExtension, StringComparison.OrdinalIgnoreCase)) ??
                mappings.FirstOrDefault(m => string.Equals(m.DocType, docType, StringComparison.OrdinalIgnoreCase));
            return mapping == null ? USERCHOICE : mapping.Action;
        }

        #endregion

        #region Check in

        /// <summary>
        /// Adds the reviewed file as a new version, puts extraInfo on it as the version comment and
        /// releases the reservation. Returns the ext ref of the new version.
        /// </summary>
        public string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode,
            FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            // Modes other than the new-revision modes are refused with BS014 before any server
            // call or file write.
            if (!SysconUtils.CheckInModeIdAsNewRevision().Contains(checkinMode))
                throw new TaraUserException(TaraUserExceptionCode.BS014, "Check-in mode not supported",
                    "ExtSource:" + extSource + ";ExtRef:" + extRef + ";CheckInMode:" + checkinMode);

            LivelinkUtils.ParseExtRef(extRef, out string nodeId, out int version, out string action, out string renditionType);
            int volumeId = LivelinkUtils.GetVolumeId(nodeId);
            int objectId = LivelinkUtils.GetObjectId(nodeId);

            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            AbstractLivelinkInteropSession session = GetSession(interop, loginContext, server, extSource);

            // A fresh folder per call, named by a GUID in its 32-digit "N" form, lets concurrent
            // check-ins keep the original file name without colliding.
            string dir = Path.Combine(_tempDir, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Path.GetFileName drops any folder part of the client's file name, so the file is
            // written inside dir.
            string filePath = Path.Combine(dir, Path.GetFileName(contents.FileName));
            try
            {
                File.WriteAllBytes(filePath, contents.Data);
                // The interop uploads the file from disk as a new version on behalf of the user's
                // ext ref and returns the new version number.
                long newVersion = interop.CreateVersion(server, session, volumeId, objectId,
                    loginContext.SubjectExtSourceDTO.ExtRef, filePath, extRef, contents.Title);
                // A version comment is added only when extraInfo is non-empty.
                if (!string.IsNullOrEmpty(extraInfo))
                    interop.AddVersionComment(server, session, volumeId, objectId, extraInfo, extRef, contents.Title);
                // The reservation is released only after the version and its comment exist; if
                // either call throws, the document stays reserved.
                interop.CancelReserve(server, session, volumeId, objectId, extRef, false);

                // If CreateVersion returns 7, the result is the node id followed by ",7,GET"; the
                // GET action keeps a later open from reserving the document again.
                return nodeId + "," + newVersion + "," + GETACTION;
            }
            finally
            {
                // The working folder and its file are deleted recursively whether the upload
                // succeeded or threw.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// True when the document is reserved by the signed-in user.
        /// </summary>
        public bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef)
        {
            // Empty arguments or an ext source of another connector give false without any server
            // call.
            if (string.IsNullOrEmpty(extSource) || string.IsNullOrEmpty(extRef) ||
                ExtSourceObj.GetSyscon(extSource) != LIVELINKCONNECTORNAME)
                return false;

            LivelinkUtils.ParseExtRef(extRef, out string nodeId, out int version, out string action, out string renditionType);
            LivelinkServer server = GetServerInfo(extSource);
            ILivelinkInterop interop = InteropFactory();
            LivelinkDocument document = interop.GetDocumentInfo(server, GetSession(interop, loginContext, server, extSource),
                LivelinkUtils.GetVolumeId(nodeId), LivelinkUtils.GetObjectId(nodeId));
            // ReservedBy is compared as text with the user's ext ref, so ReservedBy 1000 matches
            // "1000" but not "01000".
            return document.IsReserved &&
                   document.ReservedBy.ToString() == loginContext.SubjectExtSourceDTO.ExtRef;
        }

        public CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource)
        {
            // Check-in options are returned exactly as set in the server's configuration.
            return GetServerInfo(extSource).CheckinOptions;
        }

        /// <summary>
        /// Check in happens in Tara itself; there is no separate page for it.
        /// </summary>
        public string GetCheckinUrl(LoginContext loginContext, string extSource)
        {
            return "";
        }

        #endregion
    }
}
