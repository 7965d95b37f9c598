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
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.ExitPoints;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.DocumentumSystemConnector.Api;
using Selnomex.Tara.DocumentumSystemConnector.DTO;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Newtonsoft.Json;
using AuditTrailObjectMode = Selnomex.Tara.BSInterface.SystemConnector.AuditTrailObjectMode;

namespace Selnomex.Tara.DocumentumSystemConnector
{
    /// <summary>
    /// Documentum connector. Each configured DocumentumServer (login source = docbase name) is
    /// reached through the Documentum middle tier: its REST Web API when DocumentumWebApiUrl is
    /// set, otherwise the WCF thunk service. The external session holds the middle tier's session
    /// id. Document references have the form "objectId:docAction[:renditionFormat]", e.g.
    /// "0900000180001234:CHECKOUT" or "0900000180001234:RENDITION:pdf".
    /// </summary>
    public class DocumentumSystemConnector : AbstractSystemConnector, IAuthenticator, IPasswordLogin,
        IImpersonateLogin, ISysadminSessionControl, IExternalGroupSync, IExternalContent, IExternalContentCheckin,
        IExitPoints, IExternalInbox, IExternalContentAnnotations, IExternalAuditTrail
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string DCTMCONNECTORNAME = "DCTM";

        /// <summary>
        /// Passwords in the configuration file are decrypted with this key, so they must have been
        /// encrypted with the same one.
        /// </summary>
        private const string ServerAdminPasswordKey = "SERVER_ADMIN_PASSWORD_KEY";
        /// <summary>
        /// Used when the reference has no action part or an empty one, e.g. "0900000180001234" or
        /// "0900000180001234:".
        /// </summary>
        private const string DefaultDocAction = "GET";
        private const string EmailField = "user_address";
        private const string FullNameField = "user_name";
        private const string ObjectIdField = "r_object_id";
        private const string AnnotationContentType = "application/json";
        /// <summary>
        /// Filled with the Tara document id. RemoveAnnotation finds the note by the same name, so
        /// both must keep this format.
        /// </summary>
        private const string AnnotationObjectName = "SelleTra annotation {0}";
        private const string Yes = "Y";
        private const string No = "N";

        /// <summary>
        /// Shared by every instance (the exit points reach the servers through the static
        /// accessors), keyed by server Name.
        /// </summary>
        private static readonly Dictionary<string, DocumentumServer> Servers = new Dictionary<string, DocumentumServer>();

        public string ConfigFileName
        {
            get { return "DocumentumLogin.xml"; }
        }

        public override void init(BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            base.init(bsMgr, configDir, tempDir, config);
            // Each init adds or replaces servers by Name. Servers dropped from the file stay in
            // the shared table.
            LoadServers(File.ReadAllText(Path.Combine(configDir, ConfigFileName)));
        }

        private static void LoadServers(string configurationData)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DocumentumServerList));
            DocumentumServerList serverList;
            using (StringReader reader = new StringReader(configurationData))
            {
                serverList = (DocumentumServerList)serializer.Deserialize(reader);
            }
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            lock (Servers)
            {
                foreach (DocumentumServer server in serverList.Servers ?? new DocumentumServer[0])
                {
                    // A later entry with the same Name replaces an earlier one.
                    Servers[server.Name] = server;
                    // An HTTP client already made for this name is kept with its own URL.
                    if (!string.IsNullOrEmpty(server.DocumentumWebApiUrl) && !DocumentumClient.IsHttpClientExist(server.Name))
                    {
                        DocumentumClient.CreateHttpClient(server.Name, server.DocumentumWebApiUrl, version);
                    }
                }
            }
        }

        /// <summary>
        /// The server configuration of the login source in extSource.
        /// </summary>
        public static DocumentumServer GetServerInfo(string extSource)
        {
            DocumentumServer server;
            lock (Servers)
            {
                // The table is keyed by the login source part of extSource, not the whole string.
                if (!Servers.TryGetValue(ExtSourceObj.GetLoginSource(extSource), out server))
                {
                    throw new TaraException("Documentum server " + extSource + " is not configured");
                }
            }
            return server;
        }

        /// <summary>
        /// A client of the docbase's middle tier: the REST client when the server has a
        /// DocumentumWebApiUrl, otherwise the WCF thunk client from the application configuration.
        /// </summary>
        public static IDocumentumClient GetDocumentumClient(string docbaseName)
        {
            // Depends on LoadServers having registered an HTTP client under this server Name.
            if (DocumentumClient.IsHttpClientExist(docbaseName))
            {
                return new DocumentumClient(docbaseName);
            }
            return new DocumentumClientWcf();
        }

        public override SystemConnectorDTO DTO
        {
            get
            {
                _sysconDTO.ConnectorName = DCTMCONNECTORNAME;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;
                // Servers is shared with other instances, so it is read under the lock.
                lock (Servers)
                {
                    _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(Servers);
                }
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = "../images/" + DCTMCONNECTORNAME + "tree.gif";
                return _sysconDTO;
            }
        }

        public override void Logout(LoginContext loginContext)
        {
            // Sessions of other connectors are left alone.
            DocumentumExternalSession session = loginContext.ExternalSession as DocumentumExternalSession;
            if (session != null)
            {
                EndSession(session);
            }
        }

        #region IAuthenticator

        public void Init(Authenticator config, string configDir)
        {
            Log.Debug("Documentum authenticator init: " + config.Name);
        }

        public void AddLoginMethod(SystemConnectorCommon.Config.LoginMethod lm)
        {
            Log.Debug("Documentum AddLoginMethod: " + lm.ExtSource);
        }

        public void RedirectAfterLogout(HttpContextBase context)
        {
        }

        #endregion

        #region Login, impersonation and sysadmin sessions

        /// <summary>
        /// Signs the user in to the docbase of the login source; the middle tier answers a refused
        /// sign-in with no session id.
        /// </summary>
        public bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2, out AbstractExternalSessionData externalSession)
        {
            externalSession = null;
            DocumentumServer server = GetServerInfo(subjectExtSourceDto.ExtSource);
            string sessionId;
            using (IDocumentumClient client = GetDocumentumClient(server.Name))
            {
                // A null password is sent as an empty string.
                sessionId = client.LoginUser(subjectExtSourceDto.SubjectRef, password ?? "", server.Name, userArg1);
            }
            // A refused login answers false, while the ServerAdmin paths below throw instead.
            if (string.IsNullOrEmpty(sessionId))
            {
                Log.Info("Documentum login refused for " + subjectExtSourceDto.SubjectRef + " on " + server.Name);
                return false;
            }
            externalSession = new DocumentumExternalSession(subjectExtSourceDto.ExtSource, sessionId);
            return true;
        }

        /// <summary>
        /// A session for userName obtained with the server's ServerAdmin (super user) account.
        /// </summary>
        public AbstractExternalSessionData ImpersonateUser(string extSource, string userName, string userArg1, string userArg2, AbstractExternalSessionData incomingExternalSession)
        {
            DocumentumServer server = GetServerInfo(extSource);
            ServerAdmin admin = GetServerAdmin(server);
            string sessionId;
            using (IDocumentumClient client = GetDocumentumClient(server.Name))
            {
                sessionId = client.ImpersonateUser(admin.LoginName, DecryptPassword(admin.Password), server.Name, userName);
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new TaraException("Documentum refused to impersonate " + userName + " on " + server.Name);
            }
            return new DocumentumExternalSession(extSource, sessionId);
        }

        public AbstractExternalSessionData LoginSysadmin(string extSource)
        {
            DocumentumServer server = GetServerInfo(extSource);
            ServerAdmin admin = GetServerAdmin(server);
            string sessionId;
            using (IDocumentumClient client = GetDocumentumClient(server.Name))
            {
                sessionId = client.LoginUser(admin.LoginName, DecryptPassword(admin.Password), server.Name, admin.UserArg1);
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new TaraException("Documentum refused the ServerAdmin login on " + server.Name);
            }
            return new DocumentumExternalSession(extSource, sessionId);
        }

        public void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession)
        {
            if (externalSession != null)
            {
                EndSession(externalSession);
            }
        }

        #endregion

        #region Users and groups

        /// <summary>
        /// Each given criterion (e-mail, login name, full name) is searched on its own Documentum
        /// user attribute; the results are joined without repeats.
        /// </summary>
        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            DocumentumServer server = GetServerInfo(extSource);
            return WithSession(loginContext, extSource, (client, sessionId) =>
            {
                List<ExternalUserDTO> users = new List<ExternalUserDTO>();
                if (!string.IsNullOrEmpty(emailAddress))
                {
                    users.AddRange(client.FindUser(sessionId, server.Name, EmailField, emailAddress, showInactiveUsers) ?? new ExternalUserDTO[0]);
                }
                if (!string.IsNullOrEmpty(userName))
                {
                    // The login-name attribute is given by the client, not by a constant here.
                    users.AddRange(client.FindUser(sessionId, server.Name, client.UserNameField(sessionId), userName, showInactiveUsers) ?? new ExternalUserDTO[0]);
                }
                if (!string.IsNullOrEmpty(fullName))
                {
                    users.AddRange(client.FindUser(sessionId, server.Name, FullNameField, fullName, showInactiveUsers) ?? new ExternalUserDTO[0]);
                }
                foreach (ExternalUserDTO user in users)
                {
                    // ExtSource is set before Distinct, so it is part of each user when duplicates
                    // are removed.
                    user.ExtSource = extSource;
                }
                return users.Distinct().ToArray();
            });
        }

        public ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef)
        {
            DocumentumServer server = GetServerInfo(extSource);
            return WithSession(loginContext, extSource, (client, sessionId) =>
            {
                // Lookup by object id includes inactive users. Only the first match is used.
                ExternalUserDTO user = (client.FindUser(sessionId, server.Name, ObjectIdField, extRef, true) ?? new ExternalUserDTO[0]).FirstOrDefault();
                if (user != null)
                {
                    user.ExtSource = extSource;
                }
                return user;
            });
        }

        public ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef)
        {
            string name = WithSession(loginContext, extSource, (client, sessionId) => client.GetGroupNameByExtRef(sessionId, extSource, extRef));
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return new ExternalGroupDTO { Name = name, WorkgroupExtRef = extRef };
        }

        public ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName)
        {
            return WithSession(loginContext, extSource, (client, sessionId) => client.FindGroup(sessionId, extSource, groupName)) ?? new ExternalGroupDTO[0];
        }

        /// <summary>
        /// Members of nested groups are included when the server sets TraverseGroups.
        /// </summary>
        public ExternalGroupMemberDTO[] GetExternalGroupMembers(LoginContext loginContext, string extSource, string extRef)
        {
            DocumentumServer server = GetServerInfo(extSource);
            return WithSession(loginContext, extSource, (client, sessionId) =>
                client.GetDocumentumGroupMembers(sessionId, extSource, extRef, server.Name, server.TraverseGroups)) ?? new ExternalGroupMemberDTO[0];
        }

        public string GetDefaultWorkgroupRole(LoginContext loginContext, string extSource)
        {
            return GetServerInfo(extSource).DefaultRole;
        }

        #endregion

        #region IExternalContent

        /// <summary>
        /// The document's content (or the named rendition) as the middle tier gives it; a CHECKOUT
        /// action locks the document for the user.
        /// </summary>
        public FileContentDTO GetContent(LoginContext loginContext, string extref, string extsource)
        {
            // Examples: "0900000180001234:RENDITION:pdf" gives id, RENDITION and pdf.
            // "0900000180001234" gives GET and no rendition. Any further parts are ignored.
            string[] parts = extref.Split(':');
            string docAction = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : DefaultDocAction;
            string renditionFormat = parts.Length > 2 ? parts[2] : null;
            // Needs the user's own Documentum session; there is no ServerAdmin fallback here.
            FileContentDTO content = WithUserSession(loginContext, extsource, (client, sessionId) =>
                client.GetFileContent(sessionId, extsource, parts[0], docAction, renditionFormat, null));
            if (content == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DocumentNotFound, "The Documentum document could not be read", extref);
            }
            // Keeps the caller's reference when the middle tier gives none back.
            if (string.IsNullOrEmpty(content.ExtRef))
            {
                content.ExtRef = extref;
            }
            return content;
        }

        public void CancelDocument(LoginContext loginContext, string extsource, string extref)
        {
            WithUserSession(loginContext, extsource, (client, sessionId) => client.CancelCheckout(sessionId, GetObjectId(extref)));
        }

        /// <summary>
        /// The sysadmin works through the ServerAdmin session, so it may cancel any check-out.
        /// </summary>
        public bool CanSysadminCancelDocument(string extsource, string extref)
        {
            return GetServerInfo(extsource).ServerAdmin != null;
        }

        /// <summary>
        /// Documents are chosen in Documentum itself; there is no selection popup.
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
            DocTypeMapping[] mappings = GetServerInfo(extSource).DocTypeMapping;
            if (mappings == null)
            {
                return null;
            }
            // Either the document type or the extension may match. The first mapping in file order
            // wins.
            DocTypeMapping mapping = mappings.FirstOrDefault(m =>
                string.Equals(m.DocType, docType, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(m.DocType, fileExtension, StringComparison.OrdinalIgnoreCase));
            return mapping == null ? null : mapping.Action;
        }

        #endregion

        #region IExternalContentCheckin

        /// <summary>
        /// The middle tier carries out the check-in mode and answers the object id of the resulting
        /// version (empty when the version is unchanged). A new version is queued for PDF rendering
        /// when the server's AutoRender asks for it on check-in.
        /// </summary>
        public string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode,
            FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            DocumentumServer server = GetServerInfo(extSource);
            string objectId = GetObjectId(extRef);
            string newObjectId = WithUserSession(loginContext, extSource, (client, sessionId) =>
            {
                string result = client.CheckinDocument(sessionId, extSource, objectId, checkinMode, contents, extraInfo,
                    server.CheckInDescription, server.SetCurrentIfNoLabel);
                AutoRender autoRender = server.AutoRender;
                // Rendering is queued only for a new, non-empty object id.
                if (!string.IsNullOrEmpty(result) && result != objectId && autoRender != null && autoRender.ForceRenderOnCheckin)
                {
                    client.QueueAutoRender(sessionId, result, autoRender.AutorendererName, autoRender.RenditionEventName, autoRender.PDFRenditionRequestMessage);
                }
                return result;
            });
            if (string.IsNullOrEmpty(newObjectId))
            {
                return extRef;
            }
            // Keeps the action suffix, e.g. "0900000180001234:CHECKOUT" checked in as
            // "0900000180005678" gives "0900000180005678:CHECKOUT".
            return newObjectId + extRef.Substring(objectId.Length);
        }

        public bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef)
        {
            // Answers false without a call, instead of the exception WithUserSession would throw.
            if (string.IsNullOrEmpty(extRef) || !(loginContext.ExternalSession is DocumentumExternalSession))
            {
                return false;
            }
            DocumentumFileInfoDTO info = WithUserSession(loginContext, extSource, (client, sessionId) => client.GetFileInfo(sessionId, GetObjectId(extRef), null));
            // Any LockState other than 0 counts as checked out.
            return info != null && info.LockState != 0;
        }

        public CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource)
        {
            return GetServerInfo(extSource).CheckinOptions;
        }

        public string GetCheckinUrl(LoginContext loginContext, string extSource)
        {
            return null;
        }

        #endregion

        #region IExitPoints

        public void RunGetDocumentExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO document, ReviewDTO review)
        {
            // The server comes from the login context's own ExtSource.
            SystemConnectorCommon.ExitPoints exitPoints = GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource).ExitPoints;
            foreach (ReviewDocumentAction action in CreateActions<ReviewDocumentAction>(exitPoints == null ? null : exitPoints.GetDocument))
            {
                action.Action(loginContext, isLockedWorkgroup, subject, document);
            }
        }

        public void RunCloseoutReviewExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents)
        {
            SystemConnectorCommon.ExitPoints exitPoints = GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource).ExitPoints;
            foreach (ReviewUserAction action in CreateActions<ReviewUserAction>(exitPoints == null ? null : exitPoints.CloseoutReview))
            {
                action.Action(loginContext, isLockedWorkgroup, subject, documents);
            }
        }

        public void RunAddParticipantExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents)
        {
            SystemConnectorCommon.ExitPoints exitPoints = GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource).ExitPoints;
            foreach (ReviewUserAction action in CreateActions<ReviewUserAction>(exitPoints == null ? null : exitPoints.AddParticipant))
            {
                action.Action(loginContext, isLockedWorkgroup, subject, documents);
            }
        }

        /// <summary>
        /// Exit points are named by type, either a type of this assembly
        /// ("Selnomex.Tara.DocumentumSystemConnector.ExitPoints.CheckUserDocumentPermissions") or an
        /// assembly-qualified name.
        /// </summary>
        private static IEnumerable<T> CreateActions<T>(string[] typeNames)
        {
            foreach (string typeName in typeNames ?? new string[0])
            {
                // A type of this assembly is looked up first. An unknown name throws, and a wrong
                // type fails the cast. Types are resolved as the caller iterates, so actions
                // listed before a bad name have already run.
                Type type = typeof(DocumentumSystemConnector).Assembly.GetType(typeName) ?? Type.GetType(typeName, true);
                yield return (T)Activator.CreateInstance(type);
            }
        }

        #endregion

        #region IExternalInbox

        /// <summary>
        /// The docbase's inbox takes copies of the Tara reviews when its ExportReviewInboxEnabled is set.
        /// </summary>
        public bool IsNotifyExternalInboxEnabled(string extSource)
        {
            return GetServerInfo(extSource).ExportReviewInboxEnabled;
        }

        /// <summary>
        /// Queues the review's inbox update in the caller's transaction (the queue keeps one entry per
        /// review), so Documentum is told once the change is committed; the queue processor then calls
        /// HandleExternalInboxChange.
        /// </summary>
        public void NotifyExternalInboxChange(LoginContext loginContext, IRdbTransaction trans, string extSource, int reviewId)
        {
            // Nothing is queued while the inbox export is off.
            if (IsNotifyExternalInboxEnabled(extSource))
            {
                ((BSManager)_bsMgr).QueueManager.QueueExternalInboxUpdate((RdbTransaction)trans, reviewId);
                Log.Debug("External inbox update of review " + reviewId + " queued for " + extSource);
            }
        }

        /// <summary>
        /// Writes the review's inbox items (title, status, due date, owner, workgroup and, with
        /// ExportReviewIncludeParticipants, each participant's name, role and status) into the
        /// docbase; a review no longer in Tara has its items deleted.
        /// </summary>
        public void HandleExternalInboxChange(LoginContext loginContext, string extSource, int reviewid)
        {
            if (!IsNotifyExternalInboxEnabled(extSource))
            {
                return;
            }
            DocumentumServer server = GetServerInfo(extSource);
            ReviewDTO review = _bsMgr.GetReview(loginContext, reviewid);
            // A review that can no longer be read has its inbox items deleted.
            if (review == null)
            {
                Log.Info("Deleting the external inbox items of review " + reviewid + " in " + extSource);
                WithSession(loginContext, extSource, (client, sessionId) =>
                {
                    client.DeleteExternalInboxReviewItems(sessionId, extSource, reviewid);
                    return true;
                });
                return;
            }
            ParticipantDTO[] participants = server.ExportReviewIncludeParticipants
                ? _bsMgr.ListParticipants(loginContext, reviewid, true) : new ParticipantDTO[0];
            // These lookups run before a Documentum session is opened.
            string owner = _bsMgr.GetSubject(loginContext, review.OwnerId, false).FullName;
            string workgroup = _bsMgr.GetWorkgroup(loginContext, review.WorkgroupId).WorkgroupName;
            Log.Info("Updating the external inbox items of review " + reviewid + " in " + extSource);
            WithSession(loginContext, extSource, (client, sessionId) =>
            {
                client.UpdateExternalInboxReviewItems(sessionId, extSource, review.ObjectId, review.Title, review.Status, review.EndDate,
                    owner, review.WorkgroupId, workgroup, server.ExportReviewExcludeDescription ? "" : review.Description ?? "",
                    participants.Select(p => p.SubjectId).ToArray(), participants.Select(p => p.SubjectDTO.FullName).ToArray(),
                    participants.Select(p => p.Role).ToArray(), participants.Select(p => p.Status).ToArray(),
                    review.Deleted != 0 ? Yes : No, server.ExportReviewIncludeParticipants, review.SubReviewParentId, review.IsCompound ? Yes : No);
                return true;
            });
        }

        #endregion

        #region IExternalContentAnnotations

        /// <summary>
        /// With AddAnnotationObject set, the Documentum document gets a note naming the Tara document
        /// and its review (a SelleTraAnnotation as JSON), so Documentum users see it is under review.
        /// </summary>
        public void AddAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid)
        {
            if (!GetServerInfo(extSource).AddAnnotationObject)
            {
                return;
            }
            DocumentDTO document = _bsMgr.GetDocument(loginContext, documentid);
            SelleTraAnnotation annotation = new SelleTraAnnotation { documentid = documentid, reviewtitle = _bsMgr.GetReview(loginContext, document.ReviewId).Title };
            // The note content is the annotation as UTF-8 JSON.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(annotation));
            Log.Debug("Adding the annotation of document " + documentid + " to " + extRef);
            WithSession(loginContext, extSource, (client, sessionId) =>
            {
                client.AddNoteToObject(sessionId, GetObjectId(extRef), data, AnnotationContentType, string.Format(AnnotationObjectName, documentid));
                return true;
            });
        }

        public void RemoveAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid)
        {
            if (!GetServerInfo(extSource).AddAnnotationObject)
            {
                return;
            }
            bool removed = WithSession(loginContext, extSource, (client, sessionId) =>
                client.RemoveNoteFromObject(sessionId, GetObjectId(extRef), string.Format(AnnotationObjectName, documentid)));
            // A missing note is only logged, not thrown.
            Log.Debug("Annotation of document " + documentid + (removed ? " removed from " : " not found on ") + extRef);
        }

        #endregion

        #region IExternalAuditTrail

        /// <summary>
        /// The docbase's Meanings; null when it has none, which leaves the audit trail unused.
        /// </summary>
        public string[] ListMeanings(LoginContext loginContext, string extSource, bool isAuthor, bool isSystemCaller)
        {
            return GetServerInfo(extSource).Meanings;
        }

        /// <summary>
        /// WriteAuditTrailAndAddAnnotationObjectMode names the mode (CHECKOUTMAINDOCUMENT or
        /// CHECKINREVIEWEDDOCUMENT, without regard to case); NONE when unset or unknown.
        /// </summary>
        public AuditTrailObjectMode GetAuditTrailObjectMode(string extSource)
        {
            AuditTrailObjectMode mode;
            // Case is ignored. A numeric string also parses as the enum value with that number.
            return Enum.TryParse(GetServerInfo(extSource).WriteAuditTrailAndAddAnnotationObjectMode, true, out mode) ? mode : AuditTrailObjectMode.NONE;
        }

        /// <summary>
        /// Writes one audit trail entry on the document per participant who is a user of the docbase
        /// (and, with IncludeExternalParticipant, per other participant too). Each attribute of the
        /// entry is the AuditEntryMapping's text with {Meaning}, {Outcome}, {UserName}, {FullName},
        /// {Role}, {Status}, {ReviewId}, {ReviewTitle} and {DocumentTitle} filled in. A participant
        /// without a chosen meaning gets the owner's default, or the one for never starting or never
        /// completing. Answers each participant's meaning setting with the meaning and, in
        /// StringParam2, the id of the entry written.
        /// </summary>
        public SettingsDTO[] CreateAuditEntriesForDocument(LoginContext loginContext, string extSource, ReviewDTO review,
            ParticipantDTO[] participants, SettingsDTO[] meanings, DocumentDTO document, bool isSystemCaller)
        {
            // Fails before any session is opened.
            AuditEntryMapping mapping = GetServerInfo(extSource).AuditEntryMapping;
            if (mapping == null)
            {
                throw new TaraException("Documentum server " + extSource + " has no AuditEntryMapping configured");
            }
            string objectId = GetObjectId(document.ExtRef);
            List<SettingsDTO> settings = new List<SettingsDTO>();
            // One session serves every entry. Without a user session, a single ServerAdmin session
            // is used and closed afterwards.
            WithSession(loginContext, extSource, (client, sessionId) =>
            {
                foreach (ParticipantDTO participant in participants)
                {
                    SubjectDTO subject = _bsMgr.GetSubject(loginContext, participant.SubjectId, true);
                    // Login sources are matched on the exact extSource string.
                    SubjectExtSourceDTO login = (subject.LoginSources ?? new SubjectExtSourceDTO[0]).FirstOrDefault(s => s.ExtSource == extSource);
                    if (login == null && !mapping.IncludeExternalParticipant)
                    {
                        continue;
                    }
                    // A participant with no setting gets a new one tied to this document.
                    SettingsDTO setting = (meanings ?? new SettingsDTO[0]).FirstOrDefault(m => m.RefObjectId == participant.ObjectId)
                        ?? new SettingsDTO { RefObjectType = "Participant", RefObjectId = participant.ObjectId, EntryName = "ParticipantMeaning", IntParam1 = document.ObjectId };
                    string meaning = setting.StringParam1;
                    string outcome = participant.Status;
                    // The owner is checked first, so the owner's outcome stays their real status
                    // even when they never started.
                    if (participant.SubjectId == review.OwnerId)
                    {
                        meaning = string.IsNullOrEmpty(meaning) ? mapping.ReviewOwnerDefaultMeaning : meaning;
                    }
                    else if (participant.Status == StatusCodes.STATUS_PARTICIPANT_NOT_STARTED)
                    {
                        meaning = string.IsNullOrEmpty(meaning) ? mapping.MeaningIfUserNeverStarted : meaning;
                        outcome = mapping.OutcomeIfUserNeverStarted;
                    }
                    else if (participant.Status != StatusCodes.STATUS_PARTICIPANT_COMPLETED)
                    {
                        meaning = string.IsNullOrEmpty(meaning) ? mapping.MeaningIfUserNeverCompleted : meaning;
                        outcome = mapping.OutcomeIfUserNeverCompleted;
                    }
                    Dictionary<string, string> values = new Dictionary<string, string>
                    {
                        { "Meaning", meaning }, { "Outcome", outcome }, { "UserName", login == null ? subject.FullName : login.SubjectRef },
                        { "FullName", subject.FullName }, { "Role", participant.Role }, { "Status", participant.Status },
                        { "ReviewId", review.ObjectId.ToString() }, { "ReviewTitle", review.Title }, { "DocumentTitle", document.Title }
                    };
                    // The chosen meaning is written back so the caller stores it with the entry
                    // id.
                    setting.StringParam1 = meaning;
                    setting.StringParam2 = client.CreateAuditTrailEntry(sessionId, objectId, FillAuditValue(mapping.event_name, values),
                        FillAuditValue(mapping.event_source, values), FillAuditValue(mapping.string_1, values), FillAuditValue(mapping.string_2, values),
                        FillAuditValue(mapping.string_3, values), FillAuditValue(mapping.string_4, values), FillAuditValue(mapping.string_5, values),
                        FillAuditValue(string.IsNullOrEmpty(mapping.user_name) ? "{UserName}" : mapping.user_name, values));
                    Log.Debug("Audit trail entry " + setting.StringParam2 + " written on " + objectId + " for participant " + participant.ObjectId);
                    settings.Add(setting);
                }
                return true;
            });
            return settings.ToArray();
        }

        /// <summary>
        /// Replaces each {Name} found in values, e.g. "{ReviewId} {Other}" gives "42 {Other}".
        /// Unknown names stay as they are, a null value becomes "" and a null mapping gives "".
        /// </summary>
        private static string FillAuditValue(string mapping, Dictionary<string, string> values)
        {
            return System.Text.RegularExpressions.Regex.Replace(mapping ?? "", @"\{(\w+)\}", m =>
            {
                string value;
                return values.TryGetValue(m.Groups[1].Value, out value) ? value ?? "" : m.Value;
            });
        }

        #endregion

        #region Helpers

        private static ServerAdmin GetServerAdmin(DocumentumServer server)
        {
            // A LoginName is required. The password may be empty.
            if (server.ServerAdmin == null || string.IsNullOrEmpty(server.ServerAdmin.LoginName))
            {
                throw new TaraException("Documentum server " + server.Name + " has no ServerAdmin configured");
            }
            return server.ServerAdmin;
        }

        private static string DecryptPassword(string password)
        {
            // An empty or null password is passed on as is.
            return string.IsNullOrEmpty(password) ? password : Utils.SymDecrypt(password, ServerAdminPasswordKey);
        }

        private static string GetObjectId(string extRef)
        {
            // The part before the first colon, or the whole reference when there is none.
            return extRef.Split(':')[0];
        }

        private static void EndSession(AbstractExternalSessionData session)
        {
            DocumentumServer server = GetServerInfo(session.ExtSource);
            using (IDocumentumClient client = GetDocumentumClient(server.Name))
            {
                client.Logout(StringExternalSession.GetString(session));
            }
        }

        /// <summary>
        /// Runs a call in the user's own Documentum session; a user without one is asked to sign
        /// in through Documentum.
        /// </summary>
        private static T WithUserSession<T>(LoginContext loginContext, string extSource, Func<IDocumentumClient, string, T> call)
        {
            // Only the session type is checked. extSource alone chooses the server.
            if (!(loginContext.ExternalSession is DocumentumExternalSession))
            {
                throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, "Please sign in through Documentum to work with its documents", "no Documentum session");
            }
            using (IDocumentumClient client = GetDocumentumClient(GetServerInfo(extSource).Name))
            {
                return call(client, StringExternalSession.GetString(loginContext.ExternalSession));
            }
        }

        /// <summary>
        /// Runs a lookup in the user's Documentum session, or, for callers without one (the
        /// administrator, group synchronisation), in a ServerAdmin session opened for the call.
        /// </summary>
        private T WithSession<T>(LoginContext loginContext, string extSource, Func<IDocumentumClient, string, T> call)
        {
            // A null loginContext is allowed here and gets a ServerAdmin session.
            if (loginContext != null && loginContext.ExternalSession is DocumentumExternalSession)
            {
                return WithUserSession(loginContext, extSource, call);
            }
            // LoginSysadmin throws when there is no ServerAdmin or the login is refused. The
            // finally ends the session even when the call throws.
            AbstractExternalSessionData adminSession = LoginSysadmin(extSource);
            try
            {
                using (IDocumentumClient client = GetDocumentumClient(GetServerInfo(extSource).Name))
                {
                    return call(client, StringExternalSession.GetString(adminSession));
                }
            }
            finally
            {
                LogoutSysadmin(extSource, adminSession);
            }
        }

        #endregion
    }
}
