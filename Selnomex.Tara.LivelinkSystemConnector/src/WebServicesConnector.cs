/*
 * Wraps a set of SOAP service clients (authentication, member and document management) to log
 * users on, read users and groups, browse nodes and move version content. Each public method
 * builds a new client from a binding name held on the LivelinkServer, takes the OTAuthentication
 * token out of the session it is given, makes one or more calls and closes the client in a finally
 * block. Raw service objects are mapped to DTOs by the private helpers at the end. Sessions come
 * from LoginUser or ImpersonateUser, and RefreshToken swaps in a new one, falling back to an admin
 * login plus impersonation when the old token faults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.LivelinkSystemConnector.CWS;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Version = Selnomex.Tara.LivelinkSystemConnector.CWS.Version;

namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// Holds no instance state, only the static logger and key, so every call is independent and
    /// needs just a server and a session built by WebServicesInteropSession.
    /// </summary>
    internal class WebServicesConnector : ILivelinkInterop
    {
        /// <summary>
        /// The logger is named after the declaring type, so log filtering can target this connector
        /// on its own.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Passed to Utils.SymDecrypt in RefreshToken to turn the stored server admin password back
        /// into plain text before logging on.
        /// </summary>
        private const string ServerAdminPasswordKey = "ENCRYPTION_KEY_PLACEHOLDER";

        public AbstractLivelinkInteropSession LoginUser(LivelinkServer server, string username, string password)
        {
            // The authentication client is built from the server's configured binding name, so the
            // endpoint comes from configuration and not from code.
            using (var client = new AuthenticationClient(server.AuthenticationServiceBindingName))
            {
                try
                {
                    // The session keeps the username next to the token because RefreshToken needs
                    // that name to impersonate the user again.
                    return new WebServicesInteropSession(username, client.AuthenticateUser(username, password));
                }
                catch (Exception ex)
                {
                    // Any exception from the authentication call becomes a TaraUserException with
                    // code BS010, the server name and username in the message, and the original
                    // exception kept as the inner exception.
                    throw new TaraUserException(TaraUserExceptionCode.BS010,
                        "Logon to Livelink:" + server.Name + " as user " + username + " failed.", "", ex);
                }
                finally
                {
                    client.Close();
                }
            }
        }

        public ExternalUserDTO GetUser(LivelinkServer server, string extRef, AbstractLivelinkInteropSession session)
        {
            using (MemberServiceClient service = new MemberServiceClient(server.MemberServiceServiceBindingName))
            {
                try
                {
                    // The token must come from a WebServicesInteropSession; any other session type
                    // fails the cast inside GetOTAuthentication.
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The ext ref is the numeric member id as a string: "1234" becomes 1234, a
                    // non-numeric value throws FormatException, and null becomes 0 through
                    // Convert.ToInt64.
                    Member member = service.GetMemberById(ref auth, Convert.ToInt64(extRef));
                    // Returns null when the member is not a user or lacks a name, display name or
                    // email.
                    return ConvertUserToExternalUser(InteropCommon.GetExtSourceFromServer(server), member);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public ExternalUserDTO[] GetAllUsers(LivelinkServer server, AbstractLivelinkInteropSession session)
        {
            List<ExternalUserDTO> users = new List<ExternalUserDTO>();
            // The source tag is worked out once and shared by every user DTO built in the loop.
            string extSource = InteropCommon.GetExtSourceFromServer(server);

            using (MemberServiceClient service = new MemberServiceClient(server.MemberServiceServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The filter limits results to users, the empty search string and system scope
                    // set no further limit, and each page asks for up to 100 members.
                    PageHandle page = service.SearchForMembers(ref auth, new MemberSearchOptions()
                    {
                        Filter = SearchFilter.USER,
                        PageSize = 100,
                        Scope = SearchScope.SYSTEM,
                        Search = ""
                    });

                    while (!page.FinalPage)
                    {
                        var searchResults = service.GetSearchResults(ref auth, page);
                        // A page without a member array ends paging early, and the users gathered
                        // so far are still returned.
                        if (searchResults.Members == null)
                            break;

                        foreach (Member member in searchResults.Members)
                        {
                            // The type check keeps anything that is not a User out of the
                            // conversion.
                            if (member is User)
                            {
                                users.Add(ConvertUserToExternalUser(extSource, member));
                            }
                        }

                        // The handle returned with the results is taken over, so its FinalPage ends
                        // the paging, and its page number is advanced to fetch the next page.
                        page = searchResults.PageHandle;
                        page.PageNumber++;
                    }
                }
                finally
                {
                    service.Close();
                }
            }

            return users.ToArray();
        }

        public AbstractLivelinkInteropSession ImpersonateUser(LivelinkServer server,
            AbstractLivelinkInteropSession sysadminSession, string userName)
        {
            using (var client = new AuthenticationClient(server.AuthenticationServiceBindingName))
            {
                try
                {
                    // The admin session's token authorises the call, and the returned token
                    // belongs to the impersonated user.
                    var auth = WebServicesInteropSession.GetOTAuthentication(sysadminSession);
                    // The new session is named after the impersonated user, not the admin, so a
                    // later RefreshToken impersonates that same user.
                    return new WebServicesInteropSession(userName, client.ImpersonateUser(ref auth, userName));
                }
                catch (Exception ex)
                {
                    // Failures get the same BS010 code and message shape as LoginUser, so callers
                    // cannot tell the two apart by code.
                    throw new TaraUserException(TaraUserExceptionCode.BS010,
                        "Logon to Livelink:" + server.Name + " as user " + userName + " failed.", "", ex);
                }
                finally
                {
                    client.Close();
                }
            }
        }

        public ExternalGroupDTO GetWorkgroupByReference(LivelinkServer server, AbstractLivelinkInteropSession session,
            string extRef)
        {
            using (MemberServiceClient service = new MemberServiceClient(server.MemberServiceServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    Member member = service.GetMemberById(ref auth, Convert.ToInt64(extRef));
                    // The as-cast gives null when the id belongs to a user, and the converter then
                    // returns null instead of throwing.
                    return ConvertGroupToWorkgroupDto(member as Group);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public ExternalGroupDTO[] GetAllWorkgroups(LivelinkServer server, AbstractLivelinkInteropSession session)
        {
            List<ExternalGroupDTO> groups = new List<ExternalGroupDTO>();

            using (MemberServiceClient service = new MemberServiceClient(server.MemberServiceServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // Uses the same paging as GetAllUsers, but with the GROUP filter; group DTOs
                    // carry no source, so none is computed.
                    PageHandle page = service.SearchForMembers(ref auth, new MemberSearchOptions()
                    {
                        Filter = SearchFilter.GROUP,
                        PageSize = 100,
                        Scope = SearchScope.SYSTEM,
                        Search = ""
                    });

                    while (!page.FinalPage)
                    {
                        var searchResults = service.GetSearchResults(ref auth, page);
                        if (searchResults.Members == null)
                            break;

                        foreach (Member member in searchResults.Members)
                        {
                            // Only Group members are converted, and ConvertGroupToWorkgroupDto
                            // keeps just the id and display name.
                            if (member is Group)
                            {
                                groups.Add(ConvertGroupToWorkgroupDto(member));
                            }
                        }

                        page = searchResults.PageHandle;
                        page.PageNumber++;
                    }
                }
                finally
                {
                    service.Close();
                }
            }

            return groups.ToArray();
        }

        public ExternalGroupMemberDTO[] GetWorkgroupMembers(LivelinkServer server, AbstractLivelinkInteropSession session,
            string extRef)
        {
            List<ExternalGroupMemberDTO> groupMembers = new List<ExternalGroupMemberDTO>();

            string extSource = InteropCommon.GetExtSourceFromServer(server);

            using (MemberServiceClient service = new MemberServiceClient(server.MemberServiceServiceBindingName))
            {
                try
                {
                    // The recursive helper flattens nested groups, so the result lists users only,
                    // with no entries for subgroups.
                    groupMembers.AddRange(GetGroupMembers(service, session, extSource, Convert.ToInt64(extRef)));
                }
                finally
                {
                    service.Close();
                }
            }

            return groupMembers.ToArray();
        }

        public FileContentDTO GetFileInfo(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, int versionId)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The version is fetched first because the file name and MIME type come from
                    // its metadata.
                    var version = service.GetVersion(ref auth, objectId, versionId);
                    // volumeId only feeds the node id inside the rendition info, and the DTO below
                    // uses just its file name and MIME type.
                    LivelinkRendition info = GetRenditionInfo(volumeId, version);
                    return new FileContentDTO()
                    {
                        FileName = info.FileName,
                        ContentType = info.MimeType,
                        FileExtension = Path.GetExtension(info.FileName)
                    };
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public void GetVersionContent(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, int versionId, BinaryWriter bw)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The whole version content arrives as one byte array in memory before
                    // anything is written.
                    Attachment attachment = service.GetVersionContents(ref auth, objectId, versionId);
                    // The caller owns the writer: it is neither flushed nor closed here.
                    bw.Write(attachment.Contents);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public void GetRenditionContent(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, int versionId, BinaryWriter bw, string renditionFormat, ref FileContentDTO contents)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The rendition format string is passed through unchanged, and the service
                    // picks which rendition of that version to return.
                    var attachment = service.GetRenditionContents(ref auth, objectId, versionId, renditionFormat);
                    bw.Write(attachment.Contents);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public void ReserveDocument(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, string lockingUserExtRef)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The locking user's ext ref must parse as a long; a non-numeric value throws
                    // FormatException before the service is called.
                    service.ReserveNode(ref auth, objectId, long.Parse(lockingUserExtRef));
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public bool CancelReserve(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, string extRef, bool throwExceptionOnFail)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // True is returned only after the unreserve call completes without an
                    // exception.
                    service.UnreserveNode(ref auth, objectId);
                    return true;
                }
                catch (Exception ex)
                {
                    // Every failure is logged at Info level with its exception, whether or not it
                    // is then rethrown.
                    Log.Info("Unable to unreserve node " + objectId, ex);
                    // With the flag set, the failure becomes a TaraUserException with code BS014,
                    // the service message, and a text naming the ext ref; without it, the caller
                    // just gets false.
                    if (throwExceptionOnFail)
                        throw new TaraUserException(TaraUserExceptionCode.BS014, ex.Message,
                            "Could not cancel the checkout of the document " + extRef);
                    return false;
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public long CreateVersion(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, string userSubjectRef, string filePath, string extRef, string title)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // The whole file is read into memory, both timestamps are set to local now,
                    // and the file name keeps only its final path segment.
                    Attachment attachment = new Attachment()
                    {
                        Contents = FileUtils.FileToByteArray(filePath),
                        FileName = Path.GetFileName(filePath),
                        CreatedDate = DateTime.Now,
                        ModifiedDate = DateTime.Now
                    };
                    // The size is taken from the bytes actually read, so it matches the uploaded
                    // contents.
                    attachment.FileSize = attachment.Contents.Length;

                    // Returns the number of the new version, which the version part of an ext ref names.
                    var v = service.AddVersion(ref auth, objectId, null, attachment);
                    return v.Number;
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public void AddVersionComment(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, string commitComment, string extRef, string title)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // Version number 0 is requested, its comment is replaced, and the whole
                    // version object is written back with UpdateVersion.
                    Version version = service.GetVersion(ref auth, objectId, 0);
                    version.Comment = commitComment;
                    service.UpdateVersion(ref auth, version);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public LivelinkDocument[] GetRootNodes(LivelinkServer server, AbstractLivelinkInteropSession session)
        {
            List<LivelinkDocument> rootNodes = new List<LivelinkDocument>();

            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);

                    // The two fixed root names are fetched in order, so the result lists the
                    // enterprise root first and the personal root second.
                    Node enterpriseNode = service.GetRootNode(ref auth, "EnterpriseWS");
                    rootNodes.Add(new LivelinkDocument()
                    {
                        NodeId = LivelinkUtils.FormId(enterpriseNode.VolumeID, enterpriseNode.ID), Name = enterpriseNode.Name
                    });

                    Node personalNode = service.GetRootNode(ref auth, "PersonalWS");
                    rootNodes.Add(new LivelinkDocument()
                    {
                        NodeId = LivelinkUtils.FormId(personalNode.VolumeID, personalNode.ID), Name = personalNode.Name
                    });
                }
                finally
                {
                    service.Close();
                }
            }

            return rootNodes.ToArray();
        }

        public LivelinkDocument[] ListChildren(LivelinkServer server, AbstractLivelinkInteropSession session,
            int volumeId, int objectId)
        {
            List<LivelinkDocument> children = new List<LivelinkDocument>();

            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // Lists the direct children of objectId only; volumeId is not sent to the
                    // service.
                    Node[] child = service.ListNodes(ref auth, objectId, false);

                    // A null result from the service is treated as no children, giving an empty
                    // array.
                    if (child == null)
                        return children.ToArray();

                    foreach (Node c in child)
                    {
                        // The node type is lower-cased before the lookup in the server's
                        // excluded-type list.
                        if (server.ExcludedTypes.Contains(c.Type.ToLower()))
                        {
                            Log.Debug("Doc " + c.ID + " had a type of " + c.Type + " and this was filtered out due to config");
                            continue;
                        }

                        // Nodes whose contents the session user may not see are dropped, so the
                        // list reflects that user's rights.
                        if (!c.Permissions.SeeContentsPermission)
                        {
                            Log.Debug("Doc " + c.ID + " didn't have permissions of " + c.Permissions.SeeContentsPermission.ToString());
                            continue;
                        }

                        LivelinkDocument document = GetDocumentInfo(c);
                        children.Add(document);
                    }
                }
                finally
                {
                    service.Close();
                }
            }

            return children.ToArray();
        }

        public LivelinkDocument GetDocumentInfo(LivelinkServer server, AbstractLivelinkInteropSession session,
            int volumeId, int objectId)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // Only objectId reaches the service; volumeId plays no part in the lookup.
                    Node node = service.GetNode(ref auth, objectId);
                    return GetDocumentInfo(node);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public LivelinkDocument GetVersion(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId,
            int objectId, int versionId)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    var version = service.GetVersion(ref auth, objectId, versionId);
                    // The node is reached through the version's NodeID, so the result describes
                    // the node and not that version in particular.
                    Node node = service.GetNode(ref auth, version.NodeID);
                    return GetDocumentInfo(node);
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public SortedList GetDocumentVersionList(LivelinkServer server, AbstractLivelinkInteropSession session,
            int volumeId, int objectId)
        {
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    Node node = service.GetNode(ref auth, objectId);

                    // VersionComparer decides the key order of the list, so versions are sorted by
                    // their display names.
                    SortedList versionDisplayNameList = new SortedList(new InteropCommon.VersionComparer());
                    foreach (var vi in node.VersionInfo.Versions)
                    {
                        string displayName = "";
                        // With advanced version control the key is "major.minor", e.g. VerMajor 2
                        // and VerMinor 1 give "2.1"; otherwise the version's own name is the key.
                        if (node.VersionInfo.SupportsAdvancedVersionControl)
                        {
                            displayName = vi.VerMajor + "." + vi.VerMinor;
                        }
                        // The indexer overwrites an existing key, so two versions with the same
                        // display name leave only the later one's number.
                        versionDisplayNameList[node.VersionInfo.SupportsAdvancedVersionControl ? displayName : vi.Name] =
                            vi.Number;
                    }

                    return versionDisplayNameList;
                }
                finally
                {
                    service.Close();
                }
            }
        }

        public LivelinkRendition[] GetRenditionsForDocument(LivelinkServer server, AbstractLivelinkInteropSession session,
            int volumeId, int objectId, int versionId)
        {
            List<LivelinkRendition> renditions = new List<LivelinkRendition>();
            using (DocumentManagementClient service = new DocumentManagementClient(server.DocumentManagementServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    // A null list from the service gives an empty array, and each entry becomes a
                    // rendition through GetRenditionInfo.
                    Selnomex.Tara.LivelinkSystemConnector.CWS.Version[] child = service.ListRenditions(ref auth, objectId, versionId);

                    if (child == null)
                        return renditions.ToArray();

                    foreach (Selnomex.Tara.LivelinkSystemConnector.CWS.Version c in child)
                    {
                        LivelinkRendition rendition = GetRenditionInfo(volumeId, c);
                        renditions.Add(rendition);
                    }
                }
                finally
                {
                    service.Close();
                }
            }

            return renditions.ToArray();
        }

        public void RefreshToken(LivelinkServer server, ref AbstractLivelinkInteropSession session)
        {
            Log.Debug("RefreshToken started");

            // The username is read before the session reference is replaced, so the fallback path
            // can still impersonate that user.
            var username = WebServicesInteropSession.GetUserNameForSession(session);

            using (var client = new AuthenticationClient(server.AuthenticationServiceBindingName))
            {
                try
                {
                    var auth = WebServicesInteropSession.GetOTAuthentication(session);
                    var newToken = client.RefreshToken(ref auth);
                    // The session is passed by ref and replaced here, so callers must use the
                    // updated reference from now on.
                    session = new WebServicesInteropSession(username, newToken);
                    Log.Debug("RefreshToken completed");
                }
                // this may be caused by a service-restart and "faulting" the existing token
                catch (FaultException fe)
                {
                    Log.Debug("RefreshToken: " + fe.Message + " - impersonation started");
                    // The fallback logs on as the server admin with the decrypted password and
                    // then impersonates the original user; failures in either step throw BS010,
                    // and exceptions other than FaultException are not caught.
                    session = ImpersonateUser(server, LoginUser(server, server.ServerAdmin.LoginName, Utils.SymDecrypt(server.ServerAdmin.Password, ServerAdminPasswordKey)), username);
                    Log.Debug("RefreshToken: " + fe.Message + " - impersonation completed");
                }
            }
        }

        private ExternalUserDTO ConvertUserToExternalUser(string extSource, Member member)
        {
            User user = member as User;
            // A user missing any of name, display name or email yields null, and callers either
            // skip it or return it as is.
            if (user == null || string.IsNullOrWhiteSpace(user.Name) || string.IsNullOrWhiteSpace(user.DisplayName) || string.IsNullOrWhiteSpace(user.Email))
                return null;

            return new ExternalUserDTO()
            {
                Active = user.Privileges.LoginEnabled,
                ExtRef = user.ID.ToString(),
                ExtSource = extSource,
                SubjectRef = user.Name,
                FullName = user.DisplayName,
                MailAddress = user.Email
            };
        }

        private static ExternalGroupDTO ConvertGroupToWorkgroupDto(Member member)
        {
            // Null input gives a null DTO, which covers the failed Group cast in
            // GetWorkgroupByReference.
            if (member == null)
                return null;

            return new ExternalGroupDTO()
            {
                WorkgroupExtRef = member.ID.ToString(),
                Name = member.DisplayName
            };
        }

        private ExternalGroupMemberDTO[] GetGroupMembers(MemberServiceClient memberService,
            AbstractLivelinkInteropSession session, string extSource, long id)
        {
            // The visited set starts with the root id, so a group that lists itself, directly or
            // through a cycle, is not expanded again.
            return GetGroupMembers(memberService, session, extSource, id, new HashSet<long> { id });
        }

        private ExternalGroupMemberDTO[] GetGroupMembers(MemberServiceClient memberService,
            AbstractLivelinkInteropSession session, string extSource, long id, HashSet<long> visited)
        {
            List<ExternalGroupMemberDTO> result = new List<ExternalGroupMemberDTO>();
            var auth = WebServicesInteropSession.GetOTAuthentication(session);
            // A fresh token is taken from the session at each level of the recursion.
            Member[] members = memberService.ListMembers(ref auth, id);
            if (members == null)
            {
                return result.ToArray();
            }

            foreach (Member member in members)
            {
                // Users failing the conversion checks are skipped, and only their source and ext
                // ref go into the member DTO.
                if (member is User)
                {
                    ExternalUserDTO memberDto = ConvertUserToExternalUser(extSource, member as User);
                    if (memberDto == null)
                        continue;

                    result.Add(new ExternalGroupMemberDTO()
                    {
                        ExtSource = extSource, ExtRef = memberDto.ExtRef
                    });
                }

                if (member is Group)
                {
                    // The recursion skips groups already on the current path, so groups that
                    // contain each other terminate.
                    long groupId = (member as Group).ID;
                    // After a subgroup is finished its id is removed, so a group reached by two
                    // separate paths is expanded twice, and a user in both shows up twice in the
                    // result.
                    if (visited.Add(groupId))
                    {
                        result.AddRange(GetGroupMembers(memberService, session, extSource, groupId, visited));
                        visited.Remove(groupId);
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Both NodeId and RenditionId come from the version's ID, with the caller's volume id used
        /// as the volume, and SubType is fixed at 144, the same value used for documents.
        /// </summary>
        private LivelinkRendition GetRenditionInfo(long volumeId, Version child)
        {
            return new LivelinkRendition
            {
                NodeId = LivelinkUtils.FormId(volumeId, child.ID),
                FileName = child.Filename,
                FileType = child.FileType,
                MimeType = child.MimeType,
                RenditionId = child.ID,
                SubType = 144
            };
        }

        private LivelinkDocument GetDocumentInfo(Node child)
        {
            LivelinkDocument di = new LivelinkDocument
            {
                NodeId = LivelinkUtils.FormId(child.VolumeID, child.ID), 
                Name = child.Name,
                IsReserved = false
            };

            // Reservation details are copied only for reservable nodes that are reserved;
            // otherwise IsReserved stays false and ReservedBy stays unset.
            if (child.IsReservable && child.ReservationInfo.Reserved)
            {
                di.IsReserved = child.ReservationInfo.Reserved;
                di.ReservedBy = child.ReservationInfo.ReservedBy;
            }

            // MIME type comes from the node's version info, while file name and type come from the
            // first entry in its version list.
            if (child.IsVersionable && child.VersionInfo != null)
            {
                di.MimeType = child.VersionInfo.MimeType;

                if (child.VersionInfo.Versions != null)
                {
                    di.FileName = child.VersionInfo.Versions[0].Filename;
                    di.FileType = child.VersionInfo.Versions[0].FileType;
                }
            }

            // The type is lower-cased, so "Folder" and "folder" match the same case.
            switch (child.Type.ToLower())
            {
                case "document":
                    di.SubType = 144;
                    break;
                case "project":
                    di.SubType = 202;
                    break;
                case "folder":
                    di.SubType = 0;
                    break;
                default:
                    // Unknown types fall back on the container flag: containers get 0 like
                    // folders, and all other nodes get 144 like documents.
                    di.SubType = child.IsContainer ? 0 : 144;
                    Log.Debug("Unable to work out type of object " + child.ID + " with type " + child.Type +
                              " so setting type to " + di.SubType);
                    break;
            }

            return di;
        }
    }
}
