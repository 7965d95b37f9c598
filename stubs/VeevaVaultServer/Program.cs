// Stands in for the Veeva Vault REST API (/api/<version>) as the Veeva Vault connector and
// its pages call it: /auth sign-in and session ids, users, groups, document types, document
// and binder metadata, file download with lock, check-in of a new version, locks, field updates,
// roles, attachments, lifecycle actions with their entry requirements, document workflows,
// object records, keep-alive and POST /query with a VQL subset (Vql.cs). Every answer carries
// responseStatus SUCCESS or FAILURE with errors [{type, message}], as Vault does.
// Usage: mono VeevaVaultServer.exe <port> <dataDir> [seed.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using StubHttp;

namespace VeevaVaultServer
{
    /// <summary>
    /// Serves the requests from one in-process store: Handle splits
    /// /api/&lt;version&gt;/&lt;resource&gt;, lets POST auth through, resolves the session for
    /// everything else and hands off to the document, binder, query and other handlers, turning any
    /// VaultException into a FAILURE body. Unlike the real service, session ids and paged-query ids
    /// are kept only in this process's memory, so a restart loses them. Records live in VaultStore,
    /// which the handlers save after they change a record.
    /// </summary>
    public class Program
    {
        private static VaultStore _store;
        private static string _baseUrl;
        /// <summary>
        /// Session ids never expire. An id stays valid until the process ends, whereas the real
        /// service ends a session after a period of inactivity.
        /// </summary>
        private static readonly Dictionary<string, long> Sessions = new Dictionary<string, long>();
        private static readonly Dictionary<string, string> PagedQueries = new Dictionary<string, string>();

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: VeevaVaultServer.exe <port> <dataDir> [seed.json]");
                Environment.Exit(2);
            }
            string seed = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed", "seed.json");
            _store = new VaultStore(args[1], seed);
            _baseUrl = "http://127.0.0.1:" + args[0];
            Console.WriteLine("Veeva Vault stand-in listening on " + _baseUrl + "/api");
            MiniHttp.Serve(int.Parse(args[0]), Handle);
        }

        private class VaultException : Exception
        {
            public readonly string Type;
            public readonly JArray Properties;

            public VaultException(string type, string message, JArray properties = null) : base(message)
            {
                Type = type;
                Properties = properties;
            }
        }

        private static MiniResponse Handle(MiniRequest request)
        {
            // /api/<version>/<resource...>
            string[] parts = request.Path.Trim('/').Split('/');
            if (parts.Length < 3 || parts[0] != "api")
            {
                return MiniResponse.Text(404, "text/plain", "Unknown address");
            }
            string version = parts[1];
            string[] r = parts.Skip(2).ToArray();
            string m = request.Method;
            try
            {
                if (m == "POST" && r[0] == "auth")
                {
                    return Json(Auth(request.Form(), version));
                }
                long me = Session(request);
                // keep-alive changes nothing here. The Session call above has already rejected an
                // unknown id, and sessions have no idle timeout to extend.
                if (r[0] == "keep-alive")
                {
                    return Json(Success());
                }
                if (r[0] == "query")
                {
                    return Json(Query(request, r, version));
                }
                if (m == "GET" && r.Length >= 3 && r[0] == "objects" && r[1] == "users")
                {
                    JObject user = r[2] == "me" ? _store.User(me) : _store.User(ParseId(r[2]));
                    if (user == null)
                    {
                        throw new VaultException("INVALID_DATA", "Invalid user id " + r[2]);
                    }
                    return Json(Success(new JProperty("users", new JArray(new JObject { ["user"] = UserJson(user) }))));
                }
                if (m == "GET" && r.Length == 2 && r[0] == "objects" && r[1] == "users")
                {
                    int start = Int(request.Query["start"], 0), limit = Int(request.Query["limit"], 200);
                    List<JObject> users = _store.Users.Skip(start).Take(limit).ToList();
                    return Json(Success(new JProperty("size", users.Count), new JProperty("start", start), new JProperty("limit", limit),
                        new JProperty("users", new JArray(users.Select(u => new JObject { ["user"] = UserJson(u) })))));
                }
                if (m == "GET" && r.Length >= 2 && r[0] == "objects" && r[1] == "groups")
                {
                    IEnumerable<JObject> groups = r.Length > 2 ? new[] { _store.Group(ParseId(r[2])) } : _store.Groups;
                    if (groups.Any(g => g == null))
                    {
                        throw new VaultException("INVALID_DATA", "Invalid group id " + r[2]);
                    }
                    return Json(Success(new JProperty("groups", new JArray(groups.Select(g => new JObject { ["group"] = Public(g) })))));
                }
                if (m == "GET" && r.Length == 3 && r[0] == "metadata" && r[1] == "objects" && r[2] == "documents")
                {
                    return Json(Success(new JProperty("types", new JArray(_store.Types.Select(t => new JObject { ["label"] = t, ["name"] = t.ToLowerInvariant().Replace(' ', '_') + "__c" })))));
                }
                if (m == "GET" && r.Length == 2 && r[0] == "vobjects")
                {
                    return Json(VObject(r[1]));
                }
                if (r[0] == "objects" && r.Length >= 2 && r[1] == "documents")
                {
                    return Documents(request, r.Skip(2).ToArray(), me, version);
                }
                if (r[0] == "objects" && r.Length >= 3 && r[1] == "binders")
                {
                    return Binders(request, r.Skip(2).ToArray(), me, version);
                }
                throw new VaultException("MALFORMED_URL", "Unknown resource " + request.Path);
            }
            catch (VaultException ex)
            {
                JObject error = new JObject { ["type"] = ex.Type, ["message"] = ex.Message };
                if (ex.Properties != null)
                {
                    error["properties"] = ex.Properties;
                }
                return Json(new JObject { ["responseStatus"] = "FAILURE", ["errors"] = new JArray(error) });
            }
        }

        #region Sign-in

        private static JObject Auth(System.Collections.Specialized.NameValueCollection form, string version)
        {
            JObject user = _store.Users.FirstOrDefault(u =>
                string.Equals((string)u["user_name__v"], form["username"], StringComparison.OrdinalIgnoreCase) &&
                (string)u["_password"] == form["password"] && (bool)u["active__v"]);
            if (user == null)
            {
                throw new VaultException("USERNAME_OR_PASSWORD_INCORRECT", "Authentication failed for user: " + form["username"]);
            }
            string session = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Sessions[session] = (long)user["id"];
            JObject vault = new JObject { ["id"] = _store.Vault["id"], ["name"] = _store.Vault["name"], ["url"] = _baseUrl + "/api" };
            return Success(new JProperty("sessionId", session), new JProperty("userId", user["id"]),
                new JProperty("vaultId", vault["id"]), new JProperty("vaultIds", new JArray(vault)));
        }

        private static long Session(MiniRequest request)
        {
            long user;
            if (request.Headers["Authorization"] == null || !Sessions.TryGetValue(request.Headers["Authorization"], out user))
            {
                throw new VaultException("INVALID_SESSION_ID", "Invalid or expired session ID.");
            }
            return user;
        }

        #endregion

        #region Documents and binders

        private static MiniResponse Documents(MiniRequest request, string[] r, long me, string version)
        {
            string m = request.Method;
            if (m == "GET" && r.Length == 0)
            {
                return Json(NamedFilter(request, me));
            }
            if (r[0] == "roles" && r.Length == 2 && r[1] == "batch")
            {
                return Json(RolesBatch(request.Form(), m == "POST"));
            }
            if (m == "PUT" && r[0] == "batch")
            {
                var form = request.Form();
                foreach (long id in form["docIds"].Split(',').Select(long.Parse))
                {
                    UpdateFields(Doc(id, false), form, "docIds");
                }
                _store.Save();
                return Json(Success());
            }
            if (r[0] == "actions")
            {
                return Json(Workflow(request, r, me));
            }

            JObject doc = Doc(ParseId(r[0]), false);
            if (r.Length == 1 && m == "GET")
            {
                return Json(Success(new JProperty("document", Public(doc))));
            }
            if (r.Length == 1 && m == "PUT")
            {
                UpdateFields(doc, request.Form(), null);
                _store.Save();
                return Json(Success(new JProperty("id", doc["id"])));
            }
            if (r.Length == 1 && m == "POST")
            {
                return Json(CheckIn(doc, request, me));
            }
            if (r[1] == "file" && m == "GET")
            {
                if (string.Equals(request.Query["lockDocument"], "true", StringComparison.OrdinalIgnoreCase))
                {
                    Lock(doc, me);
                }
                return new MiniResponse { ContentType = "application/octet-stream", Body = File.ReadAllBytes(_store.VersionPath(doc)) };
            }
            if (r[1] == "lock" && m == "POST")
            {
                Lock(doc, me);
                return Json(Success());
            }
            if (r[1] == "lock" && m == "DELETE")
            {
                if (!(bool)doc["locked__v"])
                {
                    throw new VaultException("OPERATION_NOT_ALLOWED", "Document is not locked");
                }
                if ((long)doc["_lockedBy"] != me && (long)doc["created_by__v"] != me)
                {
                    throw new VaultException("INSUFFICIENT_ACCESS", "Only the lock holder or the owner can undo the check out");
                }
                Unlock(doc);
                return Json(Success());
            }
            if (r[1] == "attachments" && m == "POST")
            {
                string fileName;
                byte[] content = Multipart.ReadPart(request.ContentType, request.Body, "file", out fileName);
                File.WriteAllBytes(_store.AttachmentPath(doc, fileName ?? "attachment"), content ?? new byte[0]);
                return Json(Success(new JProperty("data", new JObject { ["id"] = doc["id"], ["filename__v"] = fileName })));
            }
            if (r[1] == "roles" && m == "GET" && r.Length == 2)
            {
                return Json(Success(new JProperty("documentRoles", new JArray(((JObject)doc["_roles"] ?? new JObject()).Properties().Select(p => RoleJson(doc, p.Name))))));
            }
            if (r[1] == "roles" && m == "DELETE" && r.Length == 4)
            {
                // roles/<role>.user/<id> or roles/<role>.group/<id>
                string[] roleAndKind = r[2].Split('.');
                JArray list = (JArray)_store.Role(doc, roleAndKind[0])[roleAndKind[1] == "group" ? "groups" : "users"];
                JToken entry = list.FirstOrDefault(x => (long)x == ParseId(r[3]));
                if (entry == null)
                {
                    throw new VaultException("INVALID_DATA", r[3] + " does not hold role " + roleAndKind[0]);
                }
                entry.Remove();
                _store.Save();
                return Json(Success(new JProperty("updatedRoles", new JObject())));
            }
            if (r[1] == "versions" && r.Length >= 5 && r[4] == "lifecycle_actions")
            {
                return Json(Lifecycle(request, doc, r.Skip(5).ToArray(), "documents", version));
            }
            throw new VaultException("MALFORMED_URL", "Unknown resource " + request.Path);
        }

        private static MiniResponse Binders(MiniRequest request, string[] r, long me, string version)
        {
            JObject binder = Doc(ParseId(r[0]), true);
            if (r.Length == 1 && request.Method == "GET")
            {
                return Json(Success(new JProperty("document", Public(binder))));
            }
            if (r[1] == "roles" && r.Length == 3 && request.Method == "GET")
            {
                return Json(Success(new JProperty("documentRoles", new JArray(RoleJson(binder, r[2])))));
            }
            if (r[1] == "versions" && r.Length >= 5 && r[4] == "lifecycle_actions")
            {
                return Json(Lifecycle(request, binder, r.Skip(5).ToArray(), "binders", version));
            }
            throw new VaultException("MALFORMED_URL", "Unknown resource " + request.Path);
        }

        private static JObject Doc(long id, bool binder)
        {
            JObject doc = _store.Document(id, binder);
            if (doc == null)
            {
                throw new VaultException("INVALID_DATA", "Invalid " + (binder ? "binder" : "document") + " id " + id);
            }
            return doc;
        }

        private static void Lock(JObject doc, long me)
        {
            if ((bool)doc["locked__v"])
            {
                throw new VaultException("LOCK_EXISTS", "Document is already checked out by " + _store.User((long)doc["_lockedBy"])["user_name__v"]);
            }
            if (!HasAnyRole(doc, me))
            {
                throw new VaultException("INSUFFICIENT_ACCESS", "User has no role on document " + doc["id"]);
            }
            doc["locked__v"] = true;
            doc["_lockedBy"] = me;
            _store.Save();
        }

        private static void Unlock(JObject doc)
        {
            doc["locked__v"] = false;
            doc.Remove("_lockedBy");
            _store.Save();
        }

        /// <summary>
        /// The document's owner or a user named in one of its roles (directly or through a group).
        /// </summary>
        private static bool HasAnyRole(JObject doc, long user)
        {
            if ((long)doc["created_by__v"] == user)
            {
                return true;
            }
            return ((JObject)doc["_roles"] ?? new JObject()).Properties().Any(p =>
                p.Value["users"].Any(u => (long)u == user) ||
                p.Value["groups"].Any(g => _store.Group((long)g)?["members__v"].Any(x => (long)x == user) == true));
        }

        /// <summary>
        /// The uploaded file becomes the next minor version; only the user who checked the
        /// document out can check it in, which ends the check out.
        /// </summary>
        private static JObject CheckIn(JObject doc, MiniRequest request, long me)
        {
            if (!(bool)doc["locked__v"] || (long)doc["_lockedBy"] != me)
            {
                throw new VaultException("OPERATION_NOT_ALLOWED", "cannot check-in, the document is not checked out");
            }
            string fileName;
            byte[] content = Multipart.ReadPart(request.ContentType, request.Body, "file", out fileName);
            if (content == null)
            {
                throw new VaultException("PARAMETER_REQUIRED", "Missing required parameter [file]");
            }
            doc["minor_version_number__v"] = (int)doc["minor_version_number__v"] + 1;
            doc["version_modified_date__v"] = VaultStore.Now();
            doc["last_modified_by__v"] = me;
            File.WriteAllBytes(_store.VersionPath(doc), content);
            Unlock(doc);
            return Success(new JProperty("id", doc["id"]),
                new JProperty("major_version_number__v", doc["major_version_number__v"]),
                new JProperty("minor_version_number__v", doc["minor_version_number__v"]));
        }

        /// <summary>
        /// Sets the form's fields; a field that holds a picklist (array) keeps the value as a list.
        /// </summary>
        private static void UpdateFields(JObject doc, System.Collections.Specialized.NameValueCollection form, string skip)
        {
            foreach (string key in form.AllKeys.Where(k => k != null && k != skip))
            {
                if (key == "id" || key.StartsWith("_"))
                {
                    throw new VaultException("INVALID_DATA", "Field " + key + " cannot be set");
                }
                doc[key] = doc[key] is JArray ? (JToken)new JArray(form[key].Split(',')) : form[key];
            }
            doc["version_modified_date__v"] = VaultStore.Now();
        }

        /// <summary>
        /// "Recent Documents" (newest first) or "Favorites" (the user's favourites) as pages of
        /// the documents list.
        /// </summary>
        private static JObject NamedFilter(MiniRequest request, long me)
        {
            IEnumerable<JObject> docs = _store.Documents;
            if (request.Query["named_filter"] == "Favorites")
            {
                JToken favourites = _store.User(me)["_favorites"] ?? new JArray();
                docs = docs.Where(d => favourites.Any(f => (long)f == (long)d["id"]));
            }
            string[] sort = (request.Query["sort"] ?? "version_modified_date__v desc").Split(' ');
            docs = sort.Length > 1 && sort[1] == "desc"
                ? docs.OrderByDescending(d => d[sort[0]], Comparer<JToken>.Create(Vql.Compare))
                : docs.OrderBy(d => d[sort[0]], Comparer<JToken>.Create(Vql.Compare));
            int start = Int(request.Query["start"], 0), limit = Int(request.Query["limit"], 200);
            List<JObject> page = docs.Skip(start).Take(limit).ToList();
            return Success(new JProperty("size", page.Count), new JProperty("start", start), new JProperty("limit", limit),
                new JProperty("documents", new JArray(page.Select(d => new JObject { ["document"] = Public(d) }))));
        }

        #endregion

        #region Roles, lifecycles, workflows

        private static JObject RoleJson(JObject doc, string role)
        {
            JObject entry = _store.Role(doc, role);
            return new JObject
            {
                ["name"] = role,
                ["label"] = role,
                ["assignedUsers"] = entry["users"],
                ["assignedGroups"] = entry["groups"],
                ["availableUsers"] = new JArray(_store.Users.Where(u => (bool)u["active__v"]).Select(u => u["id"])),
                ["availableGroups"] = new JArray(_store.Groups.Select(g => g["id"]))
            };
        }

        /// <summary>
        /// docIds=1,2 with "<role>.users=5,6" / "<role>.groups=7": adds (POST) or removes (DELETE)
        /// the users and groups on each document's role.
        /// </summary>
        private static JObject RolesBatch(System.Collections.Specialized.NameValueCollection form, bool add)
        {
            List<long> docIds = (form["docIds"] ?? "").Split(',').Select(long.Parse).ToList();
            JArray data = new JArray();
            foreach (long docId in docIds)
            {
                JObject doc = Doc(docId, false);
                foreach (string key in form.AllKeys.Where(k => k != "docIds"))
                {
                    string[] roleAndKind = key.Split('.');
                    JArray list = (JArray)_store.Role(doc, roleAndKind[0])[roleAndKind[1] == "groups" ? "groups" : "users"];
                    foreach (long id in form[key].Split(',').Where(v => v.Length > 0).Select(long.Parse))
                    {
                        JToken present = list.FirstOrDefault(x => (long)x == id);
                        if (add && present == null)
                        {
                            list.Add(id);
                        }
                        else if (!add && present != null)
                        {
                            present.Remove();
                        }
                    }
                }
                data.Add(new JObject { ["responseStatus"] = "SUCCESS", ["id"] = docId });
            }
            _store.Save();
            return Success(new JProperty("data", data));
        }

        /// <summary>
        /// lifecycle_actions: the actions open in the current state; .../{action}/entry_requirements:
        /// their parameters; PUT .../{action}: checks the required parameters, gives role
        /// parameters ("user:5,group:7") to their role, field parameters to their field, and moves
        /// the document to the action's next state.
        /// </summary>
        private static JObject Lifecycle(MiniRequest request, JObject doc, string[] r, string objectType, string version)
        {
            if (r.Length == 0)
            {
                string url = _baseUrl + "/api/" + version + "/objects/" + objectType + "/" + doc["id"] + "/versions/" +
                             doc["major_version_number__v"] + "/" + doc["minor_version_number__v"] + "/lifecycle_actions/";
                return Success(new JProperty("lifecycle_actions__v", new JArray(_store.LifecycleActions(doc).Select(a => new JObject
                {
                    ["name__v"] = a["name__v"],
                    ["label__v"] = a["label__v"],
                    ["lifecycle_action_type__v"] = "workflow",
                    ["entry_requirements__v"] = url + a["name__v"] + "/entry_requirements"
                }))));
            }
            JObject action = _store.LifecycleActions(doc).FirstOrDefault(a => (string)a["name__v"] == r[0]);
            if (action == null)
            {
                throw new VaultException("OPERATION_NOT_ALLOWED", "Action " + r[0] + " is not available in state " + doc["status__v"]);
            }
            JArray properties = (JArray)action["properties"] ?? new JArray();
            if (r.Length == 2 && r[1] == "entry_requirements")
            {
                return Success(new JProperty("properties", new JArray(properties.Select(p => new JObject
                {
                    ["name"] = p["name"],
                    ["description"] = p["description"],
                    ["required"] = p["required"]
                }))));
            }
            var form = request.Form();
            JArray missing = new JArray(properties.Where(p => (bool)p["required"] && string.IsNullOrEmpty(form[(string)p["name"]]))
                .Select(p => new JObject { ["name"] = p["name"], ["required"] = true }));
            if (missing.Count > 0)
            {
                throw new VaultException("PARAMETER_REQUIRED", "Missing required parameters", missing);
            }
            foreach (JObject property in properties.Cast<JObject>().Where(p => !string.IsNullOrEmpty(form[(string)p["name"]])))
            {
                string value = form[(string)property["name"]];
                if (property["role"] != null)
                {
                    JObject role = _store.Role(doc, (string)property["role"]);
                    foreach (string member in value.Split(','))
                    {
                        string[] kindAndId = member.Split(':');
                        JArray list = (JArray)role[kindAndId.Length == 2 && kindAndId[0] == "group" ? "groups" : "users"];
                        long id = long.Parse(kindAndId[kindAndId.Length - 1]);
                        if (!list.Any(x => (long)x == id))
                        {
                            list.Add(id);
                        }
                    }
                }
                else if (property["field"] != null)
                {
                    doc[(string)property["field"]] = value;
                }
            }
            doc["status__v"] = action["nextState"];
            _store.Save();
            return Success(new JProperty("id", doc["id"]));
        }

        /// <summary>
        /// objects/documents/actions: the document workflows; .../{name}: its controls; POST
        /// .../{name}: starts it on documents__sys, making one task per active participant
        /// (groups expanded) and document.
        /// </summary>
        private static JObject Workflow(MiniRequest request, string[] r, long me)
        {
            if (r.Length == 1)
            {
                return Success(new JProperty("data", new JArray(_store.Workflows.Select(w => new JObject { ["name"] = w["name"], ["label"] = w["label"] }))));
            }
            JObject workflow = _store.Workflows.FirstOrDefault(w => (string)w["name"] == r[1]);
            if (workflow == null)
            {
                throw new VaultException("INVALID_DATA", "Unknown workflow " + r[1]);
            }
            if (request.Method == "GET")
            {
                return Success(new JProperty("data", new JObject { ["name"] = workflow["name"], ["label"] = workflow["label"], ["controls"] = workflow["controls"] }));
            }
            var form = request.Form();
            if (string.IsNullOrEmpty(form["documents__sys"]))
            {
                throw new VaultException("PARAMETER_REQUIRED", "Missing required parameters", new JArray(new JObject { ["name"] = "documents__sys", ["required"] = true }));
            }
            List<JObject> docs = form["documents__sys"].Split(',').Select(id => Doc(long.Parse(id), false)).ToList();
            foreach (JObject control in workflow["controls"].Where(c => (string)c["type"] == "participant").Cast<JObject>())
            {
                foreach (JToken prompt in control["prompts"])
                {
                    foreach (string member in (form[(string)prompt["name"]] ?? "").Split(',').Where(v => v.Length > 0))
                    {
                        string[] kindAndId = member.Split(':');
                        long id = long.Parse(kindAndId[kindAndId.Length - 1]);
                        IEnumerable<long> owners = (kindAndId[0] == "group" ? _store.Group(id)["members__v"].Select(x => (long)x) : new[] { id })
                            .Where(u => (bool?)_store.User(u)?["active__v"] == true);
                        foreach (JObject doc in docs)
                        {
                            foreach (long owner in owners)
                            {
                                _store.WorkflowTasks.Add(new JObject
                                {
                                    ["id"] = _store.WorkflowTasks.Count + 1,
                                    ["document_id__sys"] = doc["id"],
                                    ["active_workflow_task__sysr.owner__sys"] = owner,
                                    ["active_workflow_task__sysr.label__sys"] = prompt["label"],
                                    ["active_workflow__sysr.label__sys"] = workflow["label"],
                                    ["description__sys"] = form["description__sys"],
                                    ["created_by__v"] = me
                                });
                            }
                        }
                    }
                }
            }
            _store.Save();
            return Success(new JProperty("data", new JObject { ["record_id__v"] = docs[0]["id"] }));
        }

        private static JObject VObject(string name)
        {
            JObject vobject = (JObject)_store.VObjects[name];
            if (vobject == null)
            {
                throw new VaultException("INVALID_DATA", "Unknown object " + name);
            }
            return Success(
                new JProperty("responseDetails", new JObject
                {
                    ["object"] = new JObject { ["name"] = name, ["label"] = vobject["label"], ["prefix"] = vobject["prefix"], ["status"] = new JArray("active__v") },
                    ["size"] = vobject["data"].Count()
                }),
                new JProperty("data", vobject["data"]));
        }

        #endregion

        #region VQL

        /// <summary>
        /// POST /query with q=<VQL>; the pages after the first are read from the next_page address
        /// (GET or POST /query/<id>?pagesize=&amp;pageoffset=).
        /// </summary>
        private static JObject Query(MiniRequest request, string[] r, string version)
        {
            string text;
            VqlQuery query;
            if (r.Length == 2)
            {
                if (!PagedQueries.TryGetValue(r[1], out text))
                {
                    throw new VaultException("INVALID_DATA", "Unknown query page " + r[1]);
                }
                query = Vql.Parse(text);
                query.PageSize = Int(request.Query["pagesize"], 1000);
                query.PageOffset = Int(request.Query["pageoffset"], 0);
            }
            else
            {
                text = request.Form()["q"];
                if (string.IsNullOrEmpty(text))
                {
                    throw new VaultException("PARAMETER_REQUIRED", "Missing required parameter [q]");
                }
                try
                {
                    query = Vql.Parse(text);
                }
                catch (Exception ex) when (ex is VqlException || ex is FormatException)
                {
                    throw new VaultException("MALFORMED_QUERY", ex.Message);
                }
            }

            List<JObject> rows;
            try
            {
                rows = Select(query, _store.Table(query.From)).ToList();
            }
            catch (VqlException ex)
            {
                throw new VaultException("INVALID_DATA", ex.Message);
            }
            int pageSize = query.PageSize ?? 1000;
            List<JObject> page = rows.Skip(query.PageOffset).Take(pageSize).ToList();
            JObject details = new JObject
            {
                ["find"] = query.Find,
                ["pagesize"] = pageSize,
                ["pageoffset"] = query.PageOffset,
                ["size"] = page.Count,
                ["total"] = rows.Count
            };
            if (query.PageOffset + pageSize < rows.Count || query.PageOffset > 0)
            {
                string id = PagedQueries.FirstOrDefault(p => p.Value == text).Key ?? Guid.NewGuid().ToString("N");
                PagedQueries[id] = text;
                string address = "/api/" + version + "/query/" + id + "?pagesize=" + pageSize + "&pageoffset=";
                if (query.PageOffset + pageSize < rows.Count)
                {
                    details["next_page"] = address + (query.PageOffset + pageSize);
                }
                if (query.PageOffset > 0)
                {
                    details["previous_page"] = address + Math.Max(0, query.PageOffset - pageSize);
                }
            }
            return Success(new JProperty("responseDetails", details), new JProperty("data", new JArray(page.Select(row => Project(query, row)))));
        }

        /// <summary>The rows matched by FIND and WHERE, ordered and cut to MAXROWS.</summary>
        private static IEnumerable<JObject> Select(VqlQuery query, IEnumerable<JObject> rows)
        {
            // FIND here is only a case-insensitive substring test over name__v, title__v and
            // document_number__v, after leading and trailing '*' and spaces are stripped. The real
            // VQL FIND searches the object's searchable fields with its own term matching.
            string find = (query.Find ?? "").Trim('*', ' ');
            if (find.Length > 0)
            {
                rows = rows.Where(row => new[] { "name__v", "title__v", "document_number__v" }
                    .Any(f => ((string)row[f] ?? "").IndexOf(find, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            rows = rows.Where(query.Where);
            IOrderedEnumerable<JObject> ordered = null;
            foreach (Tuple<string, bool> order in query.OrderBy)
            {
                Func<JObject, JToken> key = row => row[order.Item1] is JArray ? row[order.Item1].FirstOrDefault() : row[order.Item1];
                Comparer<JToken> comparer = Comparer<JToken>.Create(Vql.Compare);
                ordered = ordered == null
                    ? (order.Item2 ? rows.OrderByDescending(key, comparer) : rows.OrderBy(key, comparer))
                    : (order.Item2 ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
            }
            rows = ordered ?? rows;
            return query.MaxRows.HasValue ? rows.Take(query.MaxRows.Value) : rows;
        }

        private static JObject Project(VqlQuery query, JObject row)
        {
            JObject result = new JObject();
            foreach (string field in query.Fields)
            {
                if (field.StartsWith("_"))
                {
                    throw new VaultException("MALFORMED_QUERY", "Unknown field " + field);
                }
                // A field the record lacks comes back as null instead of failing the query, unlike
                // the real VQL, which rejects an unknown field name. Only names starting with '_'
                // are refused, and they are refused above.
                result[field] = row[field] == null ? JValue.CreateNull() : row[field].DeepClone();
            }
            foreach (KeyValuePair<string, VqlQuery> sub in query.Subqueries)
            {
                List<JObject> related = Select(sub.Value, _store.Related(row, query.From, sub.Key)).ToList();
                result[sub.Key] = new JObject
                {
                    ["responseDetails"] = new JObject { ["pagesize"] = 1000, ["pageoffset"] = 0, ["size"] = related.Count, ["total"] = related.Count },
                    ["data"] = new JArray(related.Select(x => Project(sub.Value, x)))
                };
            }
            return result;
        }

        #endregion

        #region JSON

        private static JObject Success(params JProperty[] properties)
        {
            JObject json = new JObject { ["responseStatus"] = "SUCCESS" };
            foreach (JProperty property in properties)
            {
                json.Add(property);
            }
            return json;
        }

        /// <summary>A record without the server's own bookkeeping ("_" fields).</summary>
        private static JObject Public(JObject record)
        {
            JObject copy = (JObject)record.DeepClone();
            foreach (JProperty hidden in copy.Properties().Where(p => p.Name.StartsWith("_")).ToList())
            {
                hidden.Remove();
            }
            return copy;
        }

        private static JObject UserJson(JObject user)
        {
            JObject json = Public(user);
            json["domain_active__v"] = user["active__v"];
            json["vault_membership"] = new JArray(new JObject { ["id"] = _store.Vault["id"], ["active__v"] = user["active__v"] });
            return json;
        }

        private static MiniResponse Json(JObject json)
        {
            return MiniResponse.Text(200, "application/json;charset=UTF-8", json.ToString());
        }

        private static long ParseId(string id)
        {
            long result;
            if (!long.TryParse(id, out result))
            {
                throw new VaultException("INVALID_DATA", "Invalid id " + id);
            }
            return result;
        }

        private static int Int(string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : defaultValue;
        }

        #endregion
    }
}
