/*
 * Connects Tara to one or more Q-Pulse servers for password and sysadmin login, user lookup,
 * attachment download and a check-out/check-in round trip. init reads an XML file into a
 * name-keyed server map, and every later call resolves its extSource to one of those servers
 * through GetQPulseServer, so init must run first. Most calls open a SOAP client from the client
 * factory with a retry or no-retry policy and authenticate with the token held in the login
 * context's external session. Documents are addressed by an extRef of the form
 * "revisionId[:attachmentId[:CheckedIn]]". The get-document exit point checks a document out, and
 * CheckinDocument later uploads the attachment over HTTP and checks it back in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Web;
using log4net;
using Polly;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.QPulseSystemConnector.QPulseDocWS;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;
using Selnomex.Tara.Shared;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.QPulseSystemConnector
{
    public partial class QPulseSystemConnector :
        AbstractSystemConnector, IAuthenticator, IPasswordLogin,
        IExternalGroupSync, IExternalUsers, ISysadminSessionControl,
        IExternalContent, IExternalContentCheckin, IExitPoints
    {
        #region Initialization

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string ConfigFileName => "QPulseLogin.xml";

        private readonly IIoHelper _ioHelper;
        private readonly IQPulseClientFactory _clientFactory;
        private readonly IEncryptionHelper _encryptionHelper;
        private readonly IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// Passed as the key to SymDecrypt to recover each server admin's stored password in
        /// LoginSysadmin.
        /// </summary>
        private const string ServerAdminPasswordKey = "REPLACE_WITH_ENCRYPTION_KEY";

        public const string QPULSECONNECTORNAME = "QPulse";

        /// <summary>
        /// Filled once by Init and keyed by server Name. It stays null until Init runs, and after
        /// that Init never rebuilds it.
        /// </summary>
        private Dictionary<string, QPulseServer> _qPulseServers;

        /// <summary>
        /// Retries once on any Q-Pulse service fault except AuthenticationFailed, so a bad password
        /// is not sent twice. A fault with no Detail compares as not AuthenticationFailed and is
        /// retried.
        /// </summary>
        private readonly ISyncPolicy _qpServicePolicy = Policy.Handle<FaultException<QPulseWS.ServiceFault>>(ex => ex.Detail?.FaultCode != QPulseWS.ServiceFaultCode.AuthenticationFailed).Retry();

        /// <summary>
        /// This is specifically for update commands, redundant attempts to update should be avoided
        /// </summary>
        private readonly ISyncPolicy _qpNoRetryPolicy = Policy.NoOp();

        /// <summary>
        /// Constructor
        /// </summary>
        public QPulseSystemConnector(IIoHelper ioHelper, IQPulseClientFactory clientFactory, IEncryptionHelper encryptionHelper, IHttpClientFactory httpClientFactory)
        {
            // All four helpers are injected so the parameterless constructor can supply the
            // default implementations.
            _ioHelper = ioHelper;
            _clientFactory = clientFactory;
            _encryptionHelper = encryptionHelper;
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public QPulseSystemConnector() : this(new IoHelper(), new QPulseClientFactory(), new EncryptionHelper(), new HttpClientFactory())
        {
        }

        public override SystemConnectorDTO DTO
        {
            // Writes connector settings into the inherited DTO on every read, so LoginSources
            // reflects whatever server map Init has built at that moment.
            get
            {
                _sysconDTO.ConnectorName = QPULSECONNECTORNAME;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;
                _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(_qPulseServers);
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = "../images/syscon/QPulse/logo-16.png";
                _sysconDTO.ChangeOwnerNoUnlock = false;

                return _sysconDTO;
            }
        }

        #endregion

        #region Authenticators

        [ExcludeFromCodeCoverage]
        public override void Logout(LoginContext loginContext)
        {
            //Do nothing
        }

        public override void init(Selnomex.Tara.BSInterface.BSInterface bsMgr, string configDir, string tempDir, Selnomex.Tara.SystemConnectorCommon.Config.Connector config)
        {
            // The base init runs before the connector reads its own configuration file.
            base.init(bsMgr, configDir, tempDir, config);

            // Loads QPulseLogin.xml from the configuration directory and hands its text to Init,
            // which builds the server map.
            Init(_ioHelper.ReadFileToString(Path.Combine(configDir, ConfigFileName)));
        }

        [ExcludeFromCodeCoverage]
        public void Init(Authenticator config, string configDir)
        {
            //Do nothing
        }
        [ExcludeFromCodeCoverage]
        public void RedirectAfterLogout(HttpContextBase context)
        {
            // Do nothing
        }

        public void Init(string configurationData)
        {
            // A second call keeps the first map, including an empty one left by an unreadable
            // configuration.
            if (_qPulseServers != null)
            {
                return;
            }

            // Groups servers by Name to find clashes. For example, names A, A and B make the call
            // throw with the detail "A".
            var serverGroups = ExtractQPulseServerList(configurationData).GroupBy(x => x.Name).ToList();
            var duplicateServerNames = serverGroups.Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (duplicateServerNames.Any())
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_InitFailed_0041, "Duplicate QPulse server name", string.Join(";", duplicateServerNames));
            }

            // Each group holds exactly one server at this point, so FirstOrDefault just unwraps
            // it.
            _qPulseServers = serverGroups.ToDictionary(g => g.Key, g => g.FirstOrDefault());
        }

        #endregion

        #region IPasswordLogin

        /// <summary>
        /// Authenticates the subject against the server named by its ExtSource and returns the
        /// token wrapped as the external session.
        /// </summary>
        public bool Login(
            SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2,
            out AbstractExternalSessionData externalSession)
        {
            var server = GetQPulseServer(subjectExtSourceDto.ExtSource);
            using (var client = _clientFactory.CreateCoreClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpServicePolicy))
            {
                if (!TryAuthenticate(client, subjectExtSourceDto.SubjectRef, password, subjectExtSourceDto.ExtSource,
                    out var token))
                {
                    // A failed authentication is reported through the false result with a null
                    // session rather than by throwing.
                    externalSession = null;
                    return false;
                }

                externalSession = new StringExternalSession(subjectExtSourceDto.ExtSource, token);
                return true;
            }
        }

        #endregion

        #region External Users

        /// <summary>
        /// Filters the server's user list on the client side with case-insensitive substring-style
        /// matches, OR-ing the three search terms.
        /// </summary>
        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            var fullNameRegex = SysconUtils.RegexFromSearchTerm(fullName ?? "", RegexOptions.IgnoreCase);
            // A null term matches nothing rather than everything, so a call with all three terms
            // null returns an empty array.
            Func<string, bool> fullNameMatches = fullName == null ? (Func<string, bool>)(s => false) : s => SysconUtils.SearchValueMatchesRegex(fullNameRegex, s);

            var emailRegex = SysconUtils.RegexFromSearchTerm(emailAddress ?? "", RegexOptions.IgnoreCase);
            Func<string, bool> emailMatches = emailAddress == null ? (Func<string, bool>)(s => false) : s => SysconUtils.SearchValueMatchesRegex(emailRegex, s);

            var userNameRegex = SysconUtils.RegexFromSearchTerm(userName ?? "", RegexOptions.IgnoreCase);
            Func<string, bool> userNameMatches = userName == null ? (Func<string, bool>)(s => false) : s => SysconUtils.SearchValueMatchesRegex(userNameRegex, s);

            var server = GetQPulseServer(extSource);
            using (var client = _clientFactory.CreateCoreClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpServicePolicy))
            {
                // Not filtering inside GetPeopleWithPolicy because that would not search on substring, and would search on full username,
                // but we want to filter on just username in this case.
                return client.GetPeopleWithPolicy(GetLoginToken(loginContext), true, showInactiveUsers)
                             .Where(u => !string.IsNullOrEmpty(u.Email))
                             .Where(u => fullNameMatches(u.FullName) ||
                                         emailMatches(u.Email) ||
                                         userNameMatches(u.UserName))
                             .Select(u => MapQPulseUserToExternalUserDto(u, extSource))
                             .ToArray();
            }
        }

        /// <summary>
        /// Looks up one user by numeric Q-Pulse ID, scanning all people, inactive ones included.
        /// </summary>
        public ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef)
        {
            var server = GetQPulseServer(extSource);
            // extRef must be the numeric ID written by MapQPulseUserToExternalUserDto; non-numeric
            // text makes int.Parse throw.
            var qpUserId = int.Parse(extRef);
            using (var client = _clientFactory.CreateCoreClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpServicePolicy))
            {
                var qpUser = client.GetPeopleWithPolicy(GetLoginToken(loginContext), true, true)
                                   .FirstOrDefault(u => u.ID == qpUserId);

                if (qpUser == null)
                {
                    Log.Debug("User does not exist " + extSource + "/" + extRef);
                    // A missing user gives null instead of an exception.
                    return null;
                }

                return MapQPulseUserToExternalUserDto(qpUser, extSource);
            }
        }

        /// <summary>
        /// Archived Q-Pulse users become inactive. The numeric ID becomes ExtRef, which
        /// GetExternalUser parses back, and the user name becomes SubjectRef.
        /// </summary>
        private static ExternalUserDTO MapQPulseUserToExternalUserDto(User qpUser, string extSource)
        {
            return new ExternalUserDTO
            {
                Active = !qpUser.IsArchived,
                ExtRef = qpUser.ID.ToString(),
                FullName = qpUser.FullName,
                ExtSource = extSource,
                MailAddress = qpUser.Email,
                SubjectRef = qpUser.UserName
            };
        }

        #endregion

        #region Sysadmin session control

        /// <summary>
        /// Logs in as the server's configured admin account and returns its token as the session.
        /// </summary>
        public AbstractExternalSessionData LoginSysadmin(string extSource)
        {
            var server = GetQPulseServer(extSource);
            using (var client = _clientFactory.CreateCoreClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpServicePolicy))
            {

                // The stored admin password is decrypted before it is sent to the server.
                if (!TryAuthenticate(client, server.ServerAdmin.LoginName, _encryptionHelper.SymDecrypt(server.ServerAdmin.Password, ServerAdminPasswordKey), extSource,
                    out var token))
                {
                    // Unlike Login, a failure here throws, because callers expect a usable
                    // sysadmin session.
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_LoginFailed_0052, "Logon to '" + extSource + "' as user '" + server.ServerAdmin.LoginName + "' failed.", "");
                }
                return new StringExternalSession(extSource, token);
            }
        }

        [ExcludeFromCodeCoverage]
        public void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession)
        {
            //Do nothing
        }

        #endregion

        #region IExternalContent

        /// <summary>
        /// Resolves the document revision and attachment named by extRef, checks that its file type
        /// may be uploaded, and downloads its bytes over HTTP.
        /// </summary>
        public FileContentDTO GetContent(LoginContext loginContext, string extSource, string extRef)
        {
            var server = GetQPulseServer(extSource);
            using (var docClient = _clientFactory.CreateDocumentClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpServicePolicy))
            {
                var (docRevisionId, attachmentId, _) = ParseDocumentExtRef(extRef);
                var token = GetLoginToken(loginContext);
                // Not-found and other service faults are already converted to TaraUserException
                // inside GetDocumentByRevisionId, so only a null result needs handling here.
                var document = GetDocumentByRevisionId(docClient, token, docRevisionId);
                if (document == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, "Document revision not found",
                        $"DocumentRevisionId:{docRevisionId}");
                }

                if (document.DocumentAttachment?.Items?.Any() != true)
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, "Document does not contain attachment",
                        $"DocumentRevisionId:{docRevisionId}");
                }

                // With an explicit attachment ID only that attachment qualifies. Otherwise the
                // index attachment wins, then the one with the lowest ID. For example, "812" picks
                // the index item, while "812:5" picks attachment 5 or fails.
                var attachment = attachmentId > 0
                    ? document.DocumentAttachment.Items.FirstOrDefault(x => x.ID == attachmentId)
                    : (document.DocumentAttachment.Items.FirstOrDefault(x => x.IsIndex) ??
                       document.DocumentAttachment.Items.OrderBy(x => x.ID).FirstOrDefault());

                if (attachment == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, "Attachment not found",
                        $"AttachmentId:{attachmentId}");
                }

                // Check If doc type is allowed as per upload settings
                if (!((Selnomex.Tara.BSInterface.Configs.Methods)_bsMgr).IsFileFormatEnabledForUpload(loginContext,
                    attachment.DisplayFileName))
                {
                    throw new TaraUserException(TaraUserExceptionCode.StorageManager_UploadSettings_0117,
                        "Document is not enabled for upload ", " " + HttpUtility.HtmlEncode(attachment.DisplayFileName));
                }

                return new FileContentDTO
                {
                    ExtRef = $"{docRevisionId}:{attachment.ID}",
                    FileName = attachment.DisplayFileName,
                    FileExtension = Path.GetExtension(attachment.DisplayFileName),
                    Title = attachment.DisplayFileName,
                    Data = DownloadAttachment(server.EndpointBaseAddress, token, docRevisionId, attachment.DisplayFileName)
                };
            }
        }

        [ExcludeFromCodeCoverage]
        public void CancelDocument(LoginContext loginContext, string extsource, string extref)
        {
            // Do nothing
        }

        [ExcludeFromCodeCoverage]
        public bool CanSysadminCancelDocument(string extsource, string extref)
        {
            return false;
        }

        [ExcludeFromCodeCoverage]
        public string GetPopUpURL(LoginContext loginContext, string extsource)
        {
            return "";
        }

        [ExcludeFromCodeCoverage]
        public string GetDocTypeMapping(string extSource, string docType, string fileExtension)
        {
            throw new NotSupportedException();
        }

        [ExcludeFromCodeCoverage]
        public ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef)
        {
            return null;
        }

        [ExcludeFromCodeCoverage]
        public ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName)
        {
            return new ExternalGroupDTO[0];
        }
        [ExcludeFromCodeCoverage]
        public ExternalGroupMemberDTO[] GetExternalGroupMembers(LoginContext loginContext, string extSource, string extRef)
        {
            return new ExternalGroupMemberDTO[0];
        }

        [ExcludeFromCodeCoverage]
        public string GetDefaultWorkgroupRole(LoginContext loginContext, string extSource)
        {
            return null;
        }

        #endregion

        #region IExternalContentCheckin

        /// <summary>
        /// Supports only same-version check-in. It uploads the new content to the attachment, then
        /// checks the revision in under the review's external id.
        /// </summary>
        public string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            if (checkinMode != SystemConnector.SAME_VERSION)
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042, "CheckIn Mode not supported", $"ExtSource:{extSource};ExtRef:{extRef};CheckInMode:{checkinMode}");
            }

            // Passing true makes an extRef without an attachment ID, such as "812", throw.
            var (documentRevisionId, attachmentId, _) = ParseDocumentExtRef(extRef, true);
            var token = GetLoginToken(loginContext);

            var server = GetQPulseServer(extSource);

            try 
            {
                // The upload runs before the check-in, so if it fails the revision is never
                // checked in and stays checked out.
                UpdateAttachment(server, token, documentRevisionId, attachmentId, contents);
                CheckInDocument(loginContext, server, token, reviewid, documentid, documentRevisionId, attachmentId);

                // The ":CheckedIn" suffix is what ParseDocumentExtRef reads back, letting
                // IsDocumentCheckedOut answer false without calling the server.
                return extRef + ":CheckedIn";
            }
            catch (Exception ex) when (!(ex is TaraUserException))
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, 
                    "Error when uploading QPulse attachment.", 
                    $"BaseUrl:{server.EndpointBaseAddress};DocumentRevisionId:{documentRevisionId};AttachmentId:{attachmentId}", 
                    ex);
            }
        }

        /// <summary>
        /// Answers false without a server call for empty arguments, for sources or sessions that
        /// belong to another connector, and for extRefs already marked as checked in.
        /// </summary>
        public bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef)
        {
            if (string.IsNullOrEmpty(extSource) || string.IsNullOrEmpty(extRef))
            {
                return false;
            }

            if (ExtSourceObj.GetSyscon(extSource) != QPULSECONNECTORNAME ||
                loginContext.ExternalSession == null ||
                ExtSourceObj.GetSyscon(loginContext.ExternalSession.ExtSource) != QPULSECONNECTORNAME)
            {
                return false;
            }

            var (documentRevisionId, _, checkedIn) = ParseDocumentExtRef(extRef);
            if (checkedIn)
                return false;

            var server = GetQPulseServer(extSource);
            // Uses the retrying policy because this is a read.
            using (var docClient = _clientFactory.CreateDocumentClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpServicePolicy))
            {
                var token = GetLoginToken(loginContext);
                var qpDocument = GetDocumentByRevisionId(docClient, token, documentRevisionId);
                if (qpDocument == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, "Document revision not found",
                        $"DocumentRevisionId:{documentRevisionId}");
                }
                // A null IsCheckedOut from the server counts as not checked out.
                return qpDocument.IsCheckedOut ?? false;
            }
        }

        public CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource)
        {
            var server = GetQPulseServer(extSource);
            // Returns the check-in options straight from this server's configuration.
            return server.CheckinOptions;
        }

        public string GetCheckinUrl(LoginContext loginContext, string extSource)
        {
            return "";
        }

        #endregion

        #region IExitPoints

        /// <summary>
        /// Checks out a Q-Pulse document when Tara opens a document with ConvertStatus "Q" that has
        /// both an ExtSource and an ExtRef; others are ignored.
        /// </summary>
        public void RunGetDocumentExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO document, ReviewDTO review)
        {
            if (document.ConvertStatus != "Q")
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(document.ExtSource) || string.IsNullOrWhiteSpace(document.ExtRef))
            {
                return;
            }

            try
            {
                // The check-out records the review and document ids as the external id, in the
                // form "SelleTra;reviewId;documentId".
                CheckOutDocument(loginContext, document.ExtSource, document.ExtRef, document.ReviewId, document.ObjectId);
            }
            catch (TaraUserException ex)
            {
                Log.Debug("Failed to add user with email address " + subject.MailAddress + " ", ex);

                ((Selnomex.Tara.BSInterface.Documents.Methods)_bsMgr).DeleteDocument(loginContext, document.ObjectId);
                throw;
            }
        }

        public void RunCloseoutReviewExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents)
        {
            // Do nothing
        }

        public void RunAddParticipantExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents)
        {
            // Do nothing
        }

        #endregion

        private static string FormatExternalId(int reviewId, int documentId)
        {
            // For example, review 12 and document 34 give "SelleTra;12;34". Check-in must send
            // the same string that check-out used.
            return $"SelleTra;{reviewId};{documentId}";
        }

        #region Private Methods

        /// <summary>
        /// Maps an extSource to its login-source key and returns the configured server with that
        /// name.
        /// </summary>
        private QPulseServer GetQPulseServer(string extSource)
        {
            var qpServerKey = ExtSourceObj.GetLoginSource(extSource);

            // An unknown key, including every key when configuration failed to load, throws rather
            // than returning null.
            if (!_qPulseServers.ContainsKey(qpServerKey))
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042, "Server not found", "ExtSource:" + extSource);
            }

            var qpServer = _qPulseServers[qpServerKey];
            Log.Debug("Using server " + qpServer.Name);

            return qpServer;
        }

        /// <summary>
        /// Deserializes the XML server list.
        /// </summary>
        private static IEnumerable<QPulseServer> ExtractQPulseServerList(string configData)
        {
            try
            {
                var securityConfig = XmlSerialization.Deserialize<QPulseServerList>(configData);
                return securityConfig.Servers;
            }
            catch (Exception e)
            {
                // Parse errors are only logged, and the method returns an empty list, so the
                // connector starts with no servers.
                Log.Debug("Unable to load config data", e);
            }

            return Enumerable.Empty<QPulseServer>();
        }

        /// <summary>
        /// Fetches one document revision and turns each service fault into a TaraUserException.
        /// ItemNotFoundInDatabase gets its own "not found" message.
        /// </summary>
        private static Document GetDocumentByRevisionId(IDocument docClient, string token, int documentRevisionId)
        {
            try
            {
                return docClient.GetDocumentByRevisionID(token, documentRevisionId);
            }
            catch (FaultException<QPulseDocWS.ServiceFault> ex) when (ex.Detail.FaultCode == QPulseDocWS.ServiceFaultCode.ItemNotFoundInDatabase)
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, "Document revision not found",
                    $"DocumentRevisionId:{documentRevisionId}", ex);
            }
            catch (FaultException<QPulseDocWS.ServiceFault> ex)
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062, "Error getting document by revision ID",
                    $"DocumentRevisionId:{documentRevisionId}", ex);
            }
        }

        /// <returns>(DocumentRevisionId, AttachmentId, IsCheckedIn)</returns>
        private static (int, int, bool) ParseDocumentExtRef(string extRef, bool attachmentIdRequired = false)
        {
            // Examples: "812" gives (812, -1, false); "812:5" gives (812, 5, false);
            // "812:5:CheckedIn" gives (812, 5, true). With attachmentIdRequired set, "812" throws.
            if (string.IsNullOrWhiteSpace(extRef))
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_InvalidExtRef_0127, 
                    "Invalid ExtRef", "ExtRef:" + extRef);
            }


            var parts = extRef.Split(':');

            if (parts.Length == 1)
            {
                // A lone revision ID yields -1 as the attachment ID, which GetContent treats as
                // "choose the default attachment".
                if (attachmentIdRequired || !int.TryParse(parts[0], out var docRevisionId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_InvalidExtRef_0127,
                        "Invalid ExtRef", "ExtRef:" + extRef);
                }

                return (docRevisionId, -1, false);
            }
            else
            {
                // Both of the first two parts must be integers, so "812:x" or "812:" throws.
                if (!int.TryParse(parts[0], out var docRevisionId) || !int.TryParse(parts[1], out var attachmentId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_InvalidExtRef_0127,
                        "Invalid ExtRef", "ExtRef:" + extRef);
                }

                // The suffix must match "CheckedIn" exactly, case included. Any other third part,
                // and any parts beyond the third, are ignored.
                var isCheckedIn = parts.Length > 2 && parts[2] == "CheckedIn";
                return (docRevisionId, attachmentId, isCheckedIn);
            }
        }

        /// <summary>
        /// Downloads one attachment of a document revision by file name through the Q-Pulse
        /// Attachment.ashx handler.
        /// </summary>
        private byte[] DownloadAttachment(string baseAddress, string token, int documentRevisionId, string attachmentFileName)
        {
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri("Attachment.ashx", UriKind.Relative),
                Method = HttpMethod.Post
            };

            // The handler reads the operation, object type, token, revision ID and file name from
            // request headers, not from the body.
            request.Headers.Add("Operation", "Download");
            request.Headers.Add("ObjectType", "Document");
            request.Headers.Add("Token", token);
            // InvariantCulture keeps the numeric IDs in plain digits whatever the thread culture
            // is.
            request.Headers.Add("ObjectID", documentRevisionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            request.Headers.Add("AttachmentFileName", attachmentFileName);

            try
            {
                var httpClient = _httpClientFactory.Create(baseAddress);
                // Blocks on the asynchronous send. Any failure it raises is caught below and
                // wrapped.
                var response = httpClient.SendAsync(request).Result;

                if (!response.IsSuccessStatusCode || response.Content == null)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062,
                        $"Error when downloading QPulse attachment. StatusCode: {response.StatusCode}",
                        $"BaseUrl:{baseAddress};DocumentRevisionId:{documentRevisionId};Attachment:{attachmentFileName}");
                }

                return response.Content.ReadAsByteArrayAsync().Result;
            }
            catch (Exception ex) when (!(ex is TaraUserException))
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062,
                    "Error when downloading QPulse attachment.",
                    $"BaseUrl:{baseAddress};DocumentRevisionId:{documentRevisionId};Attachment:{attachmentFileName}",
                    ex);
            }
        }

        /// <summary>
        /// Checks out the revision in Q-Pulse, recording the review and document IDs as the
        /// external id.
        /// </summary>
        private void CheckOutDocument(LoginContext loginContext, string extSource, string extRef, int reviewId, int documentId)
        {
            var token = GetLoginToken(loginContext);

            // Requires an attachment ID in extRef, even though only the revision ID is sent.
            var (documentRevisionId, _, _) = ParseDocumentExtRef(extRef, true);

            var server = GetQPulseServer(extSource);
            // Uses the no-retry policy so a check-out that fails part way is not sent twice.
            using (var docClient = _clientFactory.CreateDocumentClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpNoRetryPolicy))
            {
                try
                {
                    docClient.DocumentCheckOut(token, documentRevisionId, FormatExternalId(reviewId, documentId));
                }
                catch (FaultException<QPulseDocWS.ServiceFault> e)
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                        "Error checkout document: " + e.Message,
                        $"ExtSource:{extSource};ExtRef:{extRef};DocumentId:{documentId}", e);
                }
            }
        }

        /// <summary>
        /// Replaces an attachment's file through Attachment.ashx with a multipart POST. Non-success
        /// statuses throw; transport failures propagate to CheckinDocument, which wraps them.
        /// </summary>
        private void UpdateAttachment(QPulseServer server, string token, int documentRevisionId, int attachmentId, FileContentDTO contents)
        {
            // A new GUID in the multipart boundary keeps it from clashing with the file bytes.
            using (var form = new MultipartFormDataContent($"file-{Guid.NewGuid()}-file"))
            {
                form.Add(new ByteArrayContent(contents.Data), "file", contents.FileName);

                var request = new HttpRequestMessage
                {
                    RequestUri = new Uri("Attachment.ashx", UriKind.Relative),
                    Method = HttpMethod.Post,
                    Content = form
                };

                request.Headers.Add("Operation", "Update");
                request.Headers.Add("ObjectType", "Document");
                request.Headers.Add("Token", token);
                request.Headers.Add("ObjectID",
                    documentRevisionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // AttItemID selects the attachment within the revision that receives the new
                // content.
                request.Headers.Add("AttItemID", attachmentId.ToString(System.Globalization.CultureInfo.InvariantCulture));

                var httpClient = _httpClientFactory.Create(server.EndpointBaseAddress);
                var response = httpClient.SendAsync(request).Result;

                if (!response.IsSuccessStatusCode || response.Content == null)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.QPulseConnector_DocumentNotFound_0062,
                        $"Error when uploading QPulse attachment. StatusCode: {response.StatusCode}",
                        $"BaseUrl:{server.EndpointBaseAddress};DocumentRevisionId:{documentRevisionId};AttachmentId:{attachmentId}");
                }
            }
        }

        /// <summary>
        /// Checks the revision in under the external id built from the review. A false result and
        /// service faults both become TaraUserException.
        /// </summary>
        private void CheckInDocument(LoginContext loginContext, QPulseServer server, string token, int reviewId, int documentId,
            int documentRevisionId, int attachmentId)
        {
            using (var docClient = _clientFactory.CreateDocumentClient(server.EndpointBaseAddress, server.GetServiceBinding(), _qpNoRetryPolicy))
            {
                try
                {
                    // The external id sent here must equal the one recorded at check-out.
                    if (!docClient.DocumentCheckIn(token, documentRevisionId, GetExternalId(loginContext, reviewId, documentId)))
                    {
                        throw new TaraUserException(
                            TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                            "Failed to check in QPulse document.",
                            $"BaseUrl:{server.EndpointBaseAddress};DocumentRevisionId:{documentRevisionId};AttachmentId:{attachmentId}");
                    }
                }
                catch (FaultException<QPulseDocWS.ServiceFault> e)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                        $"Error CheckIn QPulse document: {e.Detail?.FaultCode} - {e.Detail?.Message}",
                        $"BaseUrl:{server.EndpointBaseAddress};DocumentRevisionId:{documentRevisionId};AttachmentId:{attachmentId}",
                        e);
                }
            }
        }

        /// <summary>
        /// Builds the check-in external id from the parent review when the review has one, and from
        /// the given review otherwise.
        /// </summary>
        private string GetExternalId(LoginContext loginContext, int reviewId, int documentId)
        {
            var review = ((Selnomex.Tara.BSInterface.Reviews.Methods)_bsMgr).GetReview(loginContext, reviewId);
            if (review == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                    "Failed to check in QPulse document, review not found",
                    $"ReviewId:{reviewId}");
            }

            // For example, review 40 with parent 12 and document 34 gives "SelleTra;12;34"; with
            // no parent it gives "SelleTra;40;34".
            return FormatExternalId(review.ParentReviewId != Reviews.NO_REVIEW ? review.ParentReviewId : reviewId, documentId);
        }

        /// <summary>
        /// Reads the Q-Pulse token stored as the external session string by Login or LoginSysadmin.
        /// </summary>
        private static string GetLoginToken(LoginContext loginContext)
        {
            var token = StringExternalSession.GetString(loginContext.ExternalSession);
            // A null or empty token throws, so no service call is made without credentials.
            if (string.IsNullOrEmpty(token))
            {
                throw new TaraUserException(TaraUserExceptionCode.Common_Validation_0018, "Token cannot be empty", "'");
            }

            return token;
        }

        #endregion
    }
}
