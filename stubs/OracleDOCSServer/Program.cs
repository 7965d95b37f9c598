// Stands in for the Oracle Documents Cloud REST API (/documents/api/1.1) as the Oracle DOCS
// connector calls it: folder listings, file metadata, download, upload of a new version, reserve,
// unreserve, user search by e-mail and folder shares. Basic authentication; app link requests
// carry the appLinkID and accessToken headers. Every JSON answer reports errorCode "0" on success.
// Usage: mono OracleDOCSServer.exe <port> <dataDir> [seed.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StubHttp;
using System.Text;
using Newtonsoft.Json.Linq;

namespace OracleDOCSServer
{
    public class Program
    {
        private const string ApiPath = "/documents/api/1.1/";

        private static DocsStore _store;
        
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: OracleDOCSServer.exe <port> <dataDir> [seed.json]");
                Environment.Exit(2);
            }
            string seed = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed", "seed.json");
            _store = new DocsStore(args[1], seed);
            Console.WriteLine("Oracle DOCS stand-in listening on http://127.0.0.1:" + args[0] + ApiPath);
            MiniHttp.Serve(int.Parse(args[0]), Handle);
        }

        private class DocsException : Exception
        {
            public readonly int Status;
            public readonly string Code;

            public DocsException(int status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }
        }

        private static MiniResponse Handle(MiniRequest request)
        {
            string path = request.Path;
            if (!path.StartsWith(ApiPath, StringComparison.Ordinal))
            {
                return Answer(404, Error("-404", "Unknown resource " + path));
            }
            string[] parts = path.Substring(ApiPath.Length).Trim('/').Split('/');
            try
            {
                DocsUser caller = Authenticate(request);
                DocsAppLink appLink = AppLink(request);
                string method = request.Method;

                if (method == "GET" && parts.Length == 2 && parts[0] == "folders" && parts[1] == "items")
                {
                    return Answer(200, ListFolder(caller, appLink, null, request));
                }
                if (method == "GET" && parts.Length == 3 && parts[0] == "folders" && parts[2] == "items")
                {
                    return Answer(200, ListFolder(caller, appLink, parts[1], request));
                }
                if (method == "GET" && parts.Length == 2 && parts[0] == "files")
                {
                    DocsItem file = Access(caller, appLink, _store.FileById(parts[1]), "viewer");
                    JObject json = ItemJson(file);
                    json["errorCode"] = "0";
                    return Answer(200, json);
                }
                if (method == "GET" && parts.Length == 3 && parts[0] == "files" && parts[2] == "data")
                {
                    // The Documents service can take a version query parameter to download an
                    // older version of a file. This stub never reads the query here, so it always
                    // sends the bytes of the file's current version.
                    DocsItem file = Access(caller, appLink, _store.FileById(parts[1]), "downloader");
                    MiniResponse download = new MiniResponse
                    {
                        ContentType = file.mimeType ?? "application/octet-stream",
                        Body = File.ReadAllBytes(_store.VersionPath(file.id, file.version))
                    };
                    download.Headers["Content-Disposition"] = "attachment; filename=\"" + file.name + "\"";
                    return download;
                }
                if (method == "POST" && parts.Length == 3 && parts[0] == "files" && parts[2] == "data")
                {
                    return Answer(200, Upload(caller, appLink, parts[1], request));
                }
                if (method == "POST" && parts.Length == 3 && parts[0] == "files" && parts[2] == "reserve")
                {
                    return Answer(200, Reserve(caller, appLink, parts[1]));
                }
                if (method == "POST" && parts.Length == 3 && parts[0] == "files" && parts[2] == "unreserve")
                {
                    return Answer(200, Unreserve(caller, appLink, parts[1], request.Query["fReservedBy"]));
                }
                if (method == "GET" && parts.Length == 3 && parts[0] == "users" && parts[1] == "search" && parts[2] == "items")
                {
                    return Answer(200, SearchUsers(request.Query["email"]));
                }
                if (method == "GET" && parts.Length == 3 && parts[0] == "shares" && parts[2] == "items")
                {
                    return Answer(200, Shares(caller, appLink, parts[1]));
                }
                throw new DocsException(404, "-404", "Unknown resource " + path);
            }
            catch (DocsException ex)
            {
                return Answer(ex.Status, Error(ex.Code, ex.Message));
            }
        }

        #region Authentication

        private static DocsUser Authenticate(MiniRequest request)
        {
            string header = request.Headers["Authorization"] ?? "";
            // Only Basic credentials are checked here, against the seeded users. The Documents
            // service also accepts OAuth bearer tokens, which this stub rejects with 401.
            if (header.StartsWith("basic ", StringComparison.OrdinalIgnoreCase))
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                int colon = pair.IndexOf(':');
                DocsUser user = colon < 0 ? null : _store.UserByLogin(pair.Substring(0, colon), pair.Substring(colon + 1));
                if (user != null)
                {
                    return user;
                }
            }
            throw new DocsException(401, "-401", "Invalid user name or password");
        }

        /// <summary>
        /// The app link named by the request headers; a link that is unknown, has another token or
        /// has expired is answered 404, as DOCS does for expired link tokens.
        /// </summary>
        private static DocsAppLink AppLink(MiniRequest request)
        {
            string id = request.Headers["appLinkID"];
            string token = request.Headers["accessToken"];
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(token))
            {
                return null;
            }
            DocsAppLink link = _store.State.appLinks.FirstOrDefault(l => l.id == id);
            if (link == null || link.accessToken != token || link.expires < DateTime.UtcNow)
            {
                throw new DocsException(404, "-16", "Access token for app link has expired.");
            }
            return link;
        }

        /// <summary>
        /// Checks the caller's role on the item: an app link grants its role inside its own item
        /// only; otherwise ownership and folder shares decide.
        /// </summary>
        private static DocsItem Access(DocsUser caller, DocsAppLink appLink, DocsItem item, string needed)
        {
            if (item == null)
            {
                throw new DocsException(404, "-404", "Item not found");
            }
            string role;
            if (appLink != null)
            {
                role = _store.IsWithin(item, appLink.itemId) ? appLink.role : null;
            }
            else
            {
                role = _store.RoleOf(caller.id, item);
            }
            if (!DocsStore.Allows(role, needed))
            {
                throw new DocsException(403, "-403", "User " + caller.loginName + " has no " + needed + " access to " + item.id);
            }
            return item;
        }

        #endregion

        #region Operations

        private static JObject ListFolder(DocsUser caller, DocsAppLink appLink, string folderId, MiniRequest request)
        {
            List<DocsItem> items;
            JObject json;
            if (folderId == null)
            {
                if (appLink != null)
                {
                    throw new DocsException(403, "-403", "An app link gives no access to the home folder");
                }
                // The home folder: the caller's own top-level items and the folders shared with him.
                items = _store.Children("self").Where(i => i.ownedBy == caller.id)
                    .Concat(_store.State.shares.Where(s => s.userId == caller.id).Select(s => _store.Folder(s.folderId)).Where(f => f != null))
                    .Distinct().ToList();
                json = new JObject { ["ownerFolderID"] = "self" };
            }
            else
            {
                DocsItem folder = Access(caller, appLink, _store.Folder(folderId), "viewer");
                items = _store.Children(folder.id).ToList();
                json = ItemJson(folder);
                json["ownerFolderID"] = folder.ownedBy;
            }

            string filter = request.Query["filterName"];
            if (!string.IsNullOrEmpty(filter))
            {
                items = items.Where(i => i.name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
            string[] order = (request.Query["orderby"] ?? "name:asc").Split(':');
            bool descending = order.Length > 1 && order[1] == "desc";
            Func<DocsItem, object> key = order[0] == "modifiedTime" ? (Func<DocsItem, object>)(i => i.modifiedTime) : i => i.name.ToLowerInvariant();
            items = (descending ? items.OrderByDescending(key) : items.OrderBy(key)).ToList();

            int offset = ParseInt(request.Query["offset"], 0);
            int limit = ParseInt(request.Query["limit"], 50);
            List<DocsItem> page = items.Skip(offset).Take(limit).ToList();
            json["errorCode"] = "0";
            json["count"] = page.Count;
            json["childItemsCount"] = page.Count;
            json["totalResults"] = items.Count;
            json["offset"] = offset;
            json["limit"] = limit;
            json["hasMore"] = offset + page.Count < items.Count ? "1" : "0";
            json["items"] = new JArray(page.Select(ItemJson));
            return json;
        }

        /// <summary>
        /// Stores the "primaryFile" part of the multipart body as the file's next version. A file
        /// reserved by someone else cannot be changed.
        /// </summary>
        private static JObject Upload(DocsUser caller, DocsAppLink appLink, string fileId, MiniRequest request)
        {
            DocsItem file = Access(caller, appLink, _store.FileById(fileId), "contributor");
            if (!string.IsNullOrEmpty(file.reservedBy) && file.reservedBy != caller.id)
            {
                throw new DocsException(403, "-403", "The file is reserved by " + _store.User(file.reservedBy).displayName);
            }
            byte[] content = Multipart.ReadPart(request.ContentType, request.Body, "primaryFile");
            if (content == null)
            {
                throw new DocsException(400, "-400", "The request has no primaryFile part");
            }
            file.version++;
            file.size = content.Length;
            file.modifiedBy = caller.id;
            file.modifiedTime = DateTime.UtcNow;
            File.WriteAllBytes(_store.VersionPath(file.id, file.version), content);
            _store.Save();
            JObject json = ItemJson(file);
            json["errorCode"] = "0";
            return json;
        }

        /// <summary>
        /// Reserves the file for the caller; "-1" when the caller already holds it. A reservation
        /// of someone else is a conflict.
        /// </summary>
        private static JObject Reserve(DocsUser caller, DocsAppLink appLink, string fileId)
        {
            DocsItem file = Access(caller, appLink, _store.FileById(fileId), "contributor");
            if (file.reservedBy == caller.id)
            {
                return Error("-1", "The file is already reserved by you");
            }
            if (!string.IsNullOrEmpty(file.reservedBy))
            {
                throw new DocsException(409, "-2", "The file is reserved by " + _store.User(file.reservedBy).displayName);
            }
            file.reservedBy = caller.id;
            file.reservationTime = DateTime.UtcNow;
            _store.Save();
            JObject json = ItemJson(file);
            json["errorCode"] = "0";
            return json;
        }

        /// <summary>
        /// Releases the reservation held by fReservedBy: "-1" when the file is not reserved, "-50"
        /// when another user holds it; the holder or a manager may release it.
        /// </summary>
        private static JObject Unreserve(DocsUser caller, DocsAppLink appLink, string fileId, string reservedBy)
        {
            DocsItem file = Access(caller, appLink, _store.FileById(fileId), "contributor");
            if (string.IsNullOrEmpty(file.reservedBy))
            {
                return Error("-1", "The file is not reserved");
            }
            if (file.reservedBy != reservedBy)
            {
                return Error("-50", "The file is not reserved by " + reservedBy);
            }
            if (file.reservedBy != caller.id && !DocsStore.Allows(_store.RoleOf(caller.id, file), "manager"))
            {
                return Error("-97", "Only the holder or a manager can release the reservation");
            }
            file.reservedBy = null;
            file.reservationTime = default(DateTime);
            _store.Save();
            JObject json = ItemJson(file);
            json["errorCode"] = "0";
            return json;
        }

        private static JObject SearchUsers(string email)
        {
            List<DocsUser> users = _store.State.users
                .Where(u => !string.IsNullOrEmpty(email) && string.Equals(u.email, email, StringComparison.OrdinalIgnoreCase))
                .ToList();
            return new JObject
            {
                ["errorCode"] = "0",
                ["count"] = users.Count,
                ["items"] = new JArray(users.Select(UserJson))
            };
        }

        /// <summary>
        /// Members of a folder: the owner and the users it is shared with, with their roles.
        /// </summary>
        private static JObject Shares(DocsUser caller, DocsAppLink appLink, string folderId)
        {
            DocsItem folder = Access(caller, appLink, _store.Folder(folderId), "viewer");
            JArray items = new JArray { new JObject { ["type"] = "share", ["role"] = "owner", ["user"] = UserJson(_store.User(folder.ownedBy)) } };
            foreach (DocsShare share in _store.State.shares.Where(s => s.folderId == folder.id))
            {
                items.Add(new JObject { ["type"] = "share", ["role"] = share.role, ["user"] = UserJson(_store.User(share.userId)) });
            }
            return new JObject
            {
                ["errorCode"] = "0",
                ["id"] = folder.id,
                ["type"] = "folder",
                ["count"] = items.Count,
                ["items"] = items
            };
        }

        #endregion

        #region JSON

        private static JObject UserJson(DocsUser user)
        {
            return new JObject
            {
                ["type"] = "user",
                ["id"] = user.id,
                ["loginName"] = user.loginName,
                ["email"] = user.email,
                ["displayName"] = user.displayName
            };
        }

        private static string Time(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }

        private static JObject ItemJson(DocsItem item)
        {
            JObject json = new JObject
            {
                ["type"] = item.type,
                ["id"] = item.id,
                ["parentID"] = item.parentID,
                ["name"] = item.name,
                ["description"] = item.description,
                ["ownedBy"] = UserJson(_store.User(item.ownedBy)),
                ["createdBy"] = UserJson(_store.User(item.createdBy)),
                ["modifiedBy"] = UserJson(_store.User(item.modifiedBy)),
                ["createdTime"] = Time(item.createdTime),
                ["modifiedTime"] = Time(item.modifiedTime),
                ["size"] = item.type == "folder" ? _store.Children(item.id).Where(c => c.type == "file").Sum(c => c.size) : item.size
            };
            if (item.type == "file")
            {
                json["version"] = item.version;
                json["mimeType"] = item.mimeType;
                if (!string.IsNullOrEmpty(item.reservedBy))
                {
                    json["reservedBy"] = UserJson(_store.User(item.reservedBy));
                    json["reservationTime"] = Time(item.reservationTime);
                }
            }
            return json;
        }

        private static JObject Error(string code, string message)
        {
            return new JObject { ["errorCode"] = code, ["errorMessage"] = message };
        }

        #endregion

        private static int ParseInt(string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : defaultValue;
        }

        private static MiniResponse Answer(int status, JObject json)
        {
            return MiniResponse.Text(status, "application/json", json.ToString());
        }
    }
}
