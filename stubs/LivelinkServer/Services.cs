// Stand-in for the Content Web Services operations the Livelink connector calls: Authentication
// (AuthenticateUser, ImpersonateUser, RefreshToken), MemberService (GetMemberById,
// SearchForMembers, GetSearchResults, ListMembers) and DocumentManagement (GetRootNode, ListNodes,
// GetNode, GetVersion, GetVersionContents, ListRenditions, GetRenditionContents, ReserveNode,
// UnreserveNode, AddVersion, UpdateVersion). Answers use the element names, order and namespaces
// of the CWS schema.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LivelinkServer
{
    public class Services
    {
        private static readonly XNamespace Core = "urn:Core.service.livelink.opentext.com";
        private static readonly XNamespace Mem = "urn:MemberService.service.livelink.opentext.com";
        private static readonly XNamespace Doc = "urn:DocMan.service.livelink.opentext.com";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(30);

        private readonly Store _store;
        private readonly Dictionary<string, Tuple<long, DateTime>> _tokens = new Dictionary<string, Tuple<long, DateTime>>();
        private readonly Dictionary<string, Tuple<long[], int>> _searches = new Dictionary<string, Tuple<long[], int>>();

        public Services(Store store)
        {
            _store = store;
        }

        public XElement Dispatch(XElement op, string token, out string replyToken)
        {
            lock (_store.Lock)
            {
                replyToken = null;
                string name = op.Name.LocalName;
                if (name == "AuthenticateUser")
                    return new XElement(Core + "AuthenticateUserResponse",
                        new XElement(Core + "AuthenticateUserResult", Login(Arg(op, "userName"), Arg(op, "userPassword"))));

                MemberRec user = CheckToken(token);
                replyToken = token;
                switch (name)
                {
                    case "ImpersonateUser":
                        return new XElement(Core + "ImpersonateUserResponse", new XElement(Core + "ImpersonateUserResult", Impersonate(user, Arg(op, "userName"))));
                    case "RefreshToken":
                        replyToken = NewToken(user.Id);
                        return new XElement(Core + "RefreshTokenResponse", new XElement(Core + "RefreshTokenResult", replyToken));

                    case "GetMemberById":
                        return new XElement(Mem + "GetMemberByIdResponse", MemberXml("GetMemberByIdResult", _store.Member(Long(op, "memberID"))));
                    case "SearchForMembers":
                        return new XElement(Mem + "SearchForMembersResponse", SearchForMembers(Child(op, "options")));
                    case "GetSearchResults":
                        return new XElement(Mem + "GetSearchResultsResponse", GetSearchResults(Child(op, "pageHandle")));
                    case "ListMembers":
                        return new XElement(Mem + "ListMembersResponse", ListMembers(Long(op, "groupID")));

                    case "GetRootNode":
                        return new XElement(Doc + "GetRootNodeResponse", NodeXml("GetRootNodeResult", user, RootNode(user, Arg(op, "rootType"))));
                    case "ListNodes":
                        return new XElement(Doc + "ListNodesResponse", ListNodes(user, Long(op, "parentID")));
                    case "GetNode":
                        return new XElement(Doc + "GetNodeResponse", NodeXml("GetNodeResult", user, FindNode(Long(op, "ID"))));
                    case "GetVersion":
                        return new XElement(Doc + "GetVersionResponse", VersionXml("GetVersionResult", FindVersion(user, Long(op, "ID"), Long(op, "versionNum"), out NodeRec node), node));
                    case "GetVersionContents":
                        return new XElement(Doc + "GetVersionContentsResponse", VersionContents(user, Long(op, "ID"), Long(op, "versionNum")));
                    case "ListRenditions":
                        return new XElement(Doc + "ListRenditionsResponse", ListRenditions(user, Long(op, "nodeID"), Long(op, "versionNum")));
                    case "GetRenditionContents":
                        return new XElement(Doc + "GetRenditionContentsResponse", RenditionContents(user, Long(op, "nodeID"), Long(op, "versionNum"), Arg(op, "renditionType")));
                    case "ReserveNode":
                        ReserveNode(user, Long(op, "ID"), Arg(op, "userID"));
                        return new XElement(Doc + "ReserveNodeResponse");
                    case "UnreserveNode":
                        UnreserveNode(user, Long(op, "ID"));
                        return new XElement(Doc + "UnreserveNodeResponse");
                    case "AddVersion":
                        return new XElement(Doc + "AddVersionResponse", AddVersion(user, Long(op, "ID"), Child(op, "attach")));
                    case "UpdateVersion":
                        UpdateVersion(user, Child(op, "version"));
                        return new XElement(Doc + "UpdateVersionResponse");
                    default:
                        // Any operation not listed above, including ones the real service offers
                        // such as CreateFolder or DeleteNode, ends here in a
                        // Core.OperationNotSupported fault.
                        throw new SoapFault("Core.OperationNotSupported", "Operation " + name + " is not served");
                }
            }
        }

        #region Request values

        private static XElement Child(XElement e, string name) => e.Elements().FirstOrDefault(x => x.Name.LocalName == name);

        private static string Arg(XElement e, string name)
        {
            XElement child = Child(e, name);
            return child == null || (bool?)child.Attribute(Xsi + "nil") == true ? null : child.Value;
        }

        private static long Long(XElement e, string name)
        {
            string value = Arg(e, name);
            if (value == null)
                throw new SoapFault("Core.MissingParameter", "Parameter " + name + " is missing");
            return long.Parse(value);
        }

        #endregion

        #region Authentication

        private string NewToken(long userId)
        {
            string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(BitConverter.GetBytes(userId)).ToArray());
            _tokens[token] = Tuple.Create(userId, DateTime.UtcNow + TokenLifetime);
            return token;
        }

        private MemberRec CheckToken(string token)
        {
            if (string.IsNullOrEmpty(token))
                throw new SoapFault("Core.AuthenticationRequired", "The OTAuthentication header with a token is required");
            if (!_tokens.TryGetValue(token, out var entry) || entry.Item2 < DateTime.UtcNow)
                throw new SoapFault("Core.InvalidToken", "The authentication token is invalid or has expired");
            return _store.Member(entry.Item1);
        }

        private string Login(string userName, string password)
        {
            MemberRec user = _store.State.Members.FirstOrDefault(m => !m.IsGroup && string.Equals(m.Name, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || !user.LoginEnabled || user.Password != password)
                throw new SoapFault("Core.LoginFailed", "Invalid username/password specified.");
            return NewToken(user.Id);
        }

        private string Impersonate(MemberRec caller, string userName)
        {
            if (!caller.IsAdmin)
                throw new SoapFault("Core.InsufficientPrivileges", "Only an administrator may impersonate users");
            MemberRec user = _store.State.Members.FirstOrDefault(m => !m.IsGroup && string.Equals(m.Name, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || !user.LoginEnabled)
                throw new SoapFault("Core.LoginFailed", "User " + userName + " cannot be impersonated");
            return NewToken(user.Id);
        }

        #endregion

        #region Members

        /// <summary>
        /// Member, User and Group come with xsi:type; an unknown id answers nil.
        /// </summary>
        private static XElement MemberXml(string elementName, MemberRec m)
        {
            var e = new XElement(Mem + elementName);
            if (m == null)
                return new XElement(Mem + elementName, new XAttribute(Xsi + "nil", true));
            e.Add(new XAttribute(XNamespace.Xmlns + "xsi", Xsi), new XAttribute(XNamespace.Xmlns + "ms", Mem),
                new XAttribute(Xsi + "type", m.IsGroup ? "ms:Group" : "ms:User"),
                new XElement(Mem + "DisplayName", m.DisplayName),
                new XElement(Mem + "ID", m.Id),
                new XElement(Mem + "Name", m.Name));
            if (!m.IsGroup)
                e.Add(new XElement(Mem + "Email", m.Email),
                    new XElement(Mem + "Privileges", new XElement(Mem + "LoginEnabled", m.LoginEnabled ? "true" : "false")));
            return e;
        }

        private static XElement PageHandleXml(string elementName, XNamespace ns, string contextId, bool finalPage, int pageNumber)
        {
            return new XElement(ns + elementName,
                new XElement(Core + "ContextID", contextId),
                new XElement(Core + "FinalPage", finalPage ? "true" : "false"),
                new XElement(Core + "PageNumber", pageNumber));
        }

        /// <summary>
        /// Keeps the matching member ids under a new context; the handle points at page 1 and is
        /// final when nothing matched.
        /// </summary>
        private XElement SearchForMembers(XElement options)
        {
            string filter = Arg(options, "Filter");
            string search = Arg(options, "Search") ?? "";
            int pageSize = Math.Max(1, int.Parse(Arg(options, "PageSize") ?? "50"));
            if ((Arg(options, "Scope") ?? "SYSTEM") != "SYSTEM")
                throw new SoapFault("MemberService.InvalidScope", "Only the SYSTEM scope is searched");

            long[] ids = _store.State.Members
                .Where(m => filter == "GROUP" ? m.IsGroup : !m.IsGroup)
                .Where(m => search.Length == 0 ||
                            (m.Name ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            (m.DisplayName ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase)
                .Select(m => m.Id).ToArray();
            string contextId = Guid.NewGuid().ToString("N");
            _searches[contextId] = Tuple.Create(ids, pageSize);
            return PageHandleXml("SearchForMembersResult", Mem, contextId, ids.Length == 0, 1);
        }

        /// <summary>
        /// Answers the members of the handle's page (1-based); a page past the end holds none.
        /// </summary>
        private XElement GetSearchResults(XElement handle)
        {
            string contextId = Arg(handle, "ContextID");
            if (contextId == null || !_searches.TryGetValue(contextId, out var search))
                throw new SoapFault("MemberService.InvalidContext", "Unknown search context " + contextId);
            int page = int.Parse(Arg(handle, "PageNumber") ?? "1");
            long[] ids = search.Item1.Skip((page - 1) * search.Item2).Take(search.Item2).ToArray();
            bool final = page * search.Item2 >= search.Item1.Length;
            return new XElement(Mem + "GetSearchResultsResult",
                ids.Select(id => MemberXml("Members", _store.Member(id))),
                PageHandleXml("PageHandle", Mem, contextId, final, page));
        }

        private IEnumerable<XElement> ListMembers(long groupId)
        {
            MemberRec group = _store.Member(groupId);
            if (group == null || !group.IsGroup)
                throw new SoapFault("MemberService.GroupNotFound", "Group " + groupId + " not found");
            return group.MemberIds.Select(id => _store.Member(id)).Where(m => m != null).Select(m => MemberXml("ListMembersResult", m));
        }

        #endregion

        #region Nodes and versions

        private NodeRec FindNode(long id)
        {
            NodeRec node = _store.Node(id);
            if (node == null)
                throw new SoapFault("DocMan.NodeRetrievalError", "Node " + id + " does not exist");
            return node;
        }

        private NodeRec VisibleNode(MemberRec user, long id)
        {
            NodeRec node = FindNode(id);
            if (!_store.CanSeeContents(user, node))
                throw new SoapFault("DocMan.InsufficientPermissions", "No permission to see the contents of node " + id);
            return node;
        }

        private NodeRec RootNode(MemberRec user, string rootType)
        {
            switch (rootType)
            {
                case "EnterpriseWS":
                    return FindNode(Store.EnterpriseId);
                case "PersonalWS":
                    return _store.PersonalWorkspace(user);
                default:
                    throw new SoapFault("DocMan.InvalidRootType", "Unknown root type " + rootType);
            }
        }

        private XElement NodeXml(string elementName, MemberRec user, NodeRec n)
        {
            bool isDocument = n.IsDocument;
            return new XElement(Doc + elementName,
                new XElement(Doc + "ID", n.Id),
                new XElement(Doc + "IsContainer", isDocument ? "false" : "true"),
                new XElement(Doc + "IsReservable", isDocument ? "true" : "false"),
                new XElement(Doc + "IsVersionable", isDocument ? "true" : "false"),
                new XElement(Doc + "Name", n.Name),
                new XElement(Doc + "Permissions", new XElement(Doc + "SeeContentsPermission", _store.CanSeeContents(user, n) ? "true" : "false")),
                new XElement(Doc + "ReservationInfo",
                    new XElement(Doc + "Reserved", n.ReservedBy != 0 ? "true" : "false"),
                    new XElement(Doc + "ReservedBy", n.ReservedBy)),
                new XElement(Doc + "Type", n.Type),
                isDocument
                    ? new XElement(Doc + "VersionInfo",
                        new XElement(Doc + "MimeType", n.Versions.Last().MimeType),
                        new XElement(Doc + "SupportsAdvancedVersionControl", "false"),
                        n.Versions.Select(v => VersionXml("Versions", v, n)))
                    : null,
                new XElement(Doc + "VolumeID", n.VolumeId));
        }

        private static XElement VersionXml(string elementName, VersionRec v, NodeRec n)
        {
            return new XElement(Doc + elementName,
                new XElement(Doc + "Comment", v.Comment),
                new XElement(Doc + "FileType", Path.GetExtension(v.Filename).TrimStart('.').ToLowerInvariant()),
                new XElement(Doc + "Filename", v.Filename),
                new XElement(Doc + "ID", v.Id),
                new XElement(Doc + "MimeType", v.MimeType),
                new XElement(Doc + "Name", v.Number),
                new XElement(Doc + "NodeID", n.Id),
                new XElement(Doc + "Number", v.Number),
                new XElement(Doc + "VerMajor", 0),
                new XElement(Doc + "VerMinor", 0));
        }

        private IEnumerable<XElement> ListNodes(MemberRec user, long parentId)
        {
            VisibleNode(user, parentId);
            return _store.Children(parentId).OrderBy(n => n.Name, StringComparer.OrdinalIgnoreCase).Select(n => NodeXml("ListNodesResult", user, n)).ToList();
        }

        /// <summary>Version number 0 is the latest version.</summary>
        private VersionRec FindVersion(MemberRec user, long nodeId, long number, out NodeRec node)
        {
            node = VisibleNode(user, nodeId);
            VersionRec v = number == 0 ? node.Versions.LastOrDefault() : node.Versions.FirstOrDefault(x => x.Number == number);
            if (v == null)
                throw new SoapFault("DocMan.VersionRetrievalError", "Version " + number + " of node " + nodeId + " does not exist");
            return v;
        }

        private static XElement AttachmentXml(string elementName, string path, string fileName)
        {
            byte[] data = File.ReadAllBytes(path);
            DateTime created = File.GetCreationTime(path), modified = File.GetLastWriteTime(path);
            return new XElement(Doc + elementName,
                new XElement(Core + "Contents", Convert.ToBase64String(data)),
                new XElement(Core + "CreatedDate", created.ToString("s")),
                new XElement(Core + "FileName", fileName),
                new XElement(Core + "FileSize", data.Length),
                new XElement(Core + "ModifiedDate", modified.ToString("s")));
        }

        private XElement VersionContents(MemberRec user, long nodeId, long number)
        {
            VersionRec v = FindVersion(user, nodeId, number, out NodeRec node);
            return AttachmentXml("GetVersionContentsResult", _store.VersionFile(node, v), v.Filename);
        }

        /// <summary>Renditions come as Version objects whose FileType is the rendition type.</summary>
        private IEnumerable<XElement> ListRenditions(MemberRec user, long nodeId, long number)
        {
            VersionRec v = FindVersion(user, nodeId, number, out NodeRec node);
            return v.Renditions.Select(r => new XElement(Doc + "ListRenditionsResult",
                new XElement(Doc + "Comment", v.Comment),
                new XElement(Doc + "FileType", r.Type),
                new XElement(Doc + "Filename", r.Filename),
                new XElement(Doc + "ID", r.Id),
                new XElement(Doc + "MimeType", r.MimeType),
                new XElement(Doc + "Name", r.Type),
                new XElement(Doc + "NodeID", node.Id),
                new XElement(Doc + "Number", v.Number),
                new XElement(Doc + "VerMajor", 0),
                new XElement(Doc + "VerMinor", 0))).ToList();
        }

        private XElement RenditionContents(MemberRec user, long nodeId, long number, string type)
        {
            VersionRec v = FindVersion(user, nodeId, number, out NodeRec node);
            RenditionRec r = v.Renditions.FirstOrDefault(x => x.Type == type);
            if (r == null)
                throw new SoapFault("DocMan.RenditionNotFound", "Version " + v.Number + " of node " + nodeId + " has no " + type + " rendition");
            return AttachmentXml("GetRenditionContentsResult", _store.RenditionFile(node, v, r), r.Filename);
        }

        #endregion

        #region Reserve, versions

        /// <summary>
        /// Reserves the document for the given user (the caller when none is given); a document
        /// reserved by someone else stays theirs.
        /// </summary>
        private void ReserveNode(MemberRec user, long nodeId, string userId)
        {
            NodeRec node = VisibleNode(user, nodeId);
            long holder = userId == null ? user.Id : long.Parse(userId);
            MemberRec member = _store.Member(holder);
            if (!node.IsDocument)
                throw new SoapFault("DocMan.NodeNotReservable", "Node " + nodeId + " cannot be reserved");
            if (member == null || member.IsGroup)
                throw new SoapFault("DocMan.MemberNotFound", "User " + holder + " does not exist");
            if (node.ReservedBy != 0 && node.ReservedBy != holder)
                throw new SoapFault("DocMan.NodeReserved", "Node " + nodeId + " is reserved by " + _store.Member(node.ReservedBy)?.Name);
            node.ReservedBy = holder;
            _store.Save();
        }

        /// <summary>The holder of the reservation or an admin may release it.</summary>
        private void UnreserveNode(MemberRec user, long nodeId)
        {
            NodeRec node = VisibleNode(user, nodeId);
            if (node.ReservedBy == 0)
                throw new SoapFault("DocMan.NodeNotReserved", "Node " + nodeId + " is not reserved");
            if (node.ReservedBy != user.Id && !user.IsAdmin)
                throw new SoapFault("DocMan.NodeReserved", "Node " + nodeId + " is reserved by another user");
            node.ReservedBy = 0;
            _store.Save();
        }

        private XElement AddVersion(MemberRec user, long nodeId, XElement attach)
        {
            NodeRec node = VisibleNode(user, nodeId);
            if (!node.IsDocument)
                throw new SoapFault("DocMan.NodeNotVersionable", "Node " + nodeId + " does not take versions");
            if (node.ReservedBy != 0 && node.ReservedBy != user.Id)
                throw new SoapFault("DocMan.NodeReserved", "Node " + nodeId + " is reserved by another user");
            if (attach == null || Arg(attach, "Contents") == null || string.IsNullOrEmpty(Arg(attach, "FileName")))
                throw new SoapFault("DocMan.MissingAttachment", "The version needs an attachment with contents and a file name");

            VersionRec v = _store.AddVersion(node, Arg(attach, "FileName"), Convert.FromBase64String(Arg(attach, "Contents")));
            _store.Save();
            return VersionXml("AddVersionResult", v, node);
        }

        /// <summary>Only the comment of a version can be changed.</summary>
        private void UpdateVersion(MemberRec user, XElement version)
        {
            VersionRec v = FindVersion(user, Long(version, "NodeID"), Long(version, "Number"), out NodeRec node);
            if (node.ReservedBy != 0 && node.ReservedBy != user.Id)
                throw new SoapFault("DocMan.NodeReserved", "Node " + node.Id + " is reserved by another user");
            v.Comment = Arg(version, "Comment");
            _store.Save();
        }

        #endregion
    }
}
