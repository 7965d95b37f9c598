// Stands in for the Documentum REST middle tier (Web API) that the Documentum connector (Api/DocumentumClient)
// calls: sign-in, impersonation and sign-out, user and group look-ups, document content with check-out,
// cancel check-out, check-in, PDF rendition queue, file info and permission checks, the external inbox
// items of Tara reviews, notes (annotations) on documents and audit trail entries. The session id travels
// in the "sessionId" request header. Usage: mono DocumentumServer.exe <port> <data folder> [seed file]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DocumentumServer
{
    public static class Program
    {
        private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
        private static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        private static Store _store;

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DocumentumServer.exe <port> <data folder> [seed file]");
                return 2;
            }
            string seed = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed", "seed.json");
            _store = new Store(args[1], seed);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("Documentum middle tier stand-in for docbase " + _store.Seed.docbase + " on http://127.0.0.1:" + args[0] + "/ (data " + Path.GetFullPath(args[1]) + ")");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            string contentType = "application/json";
            string body;
            try
            {
                string text;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
                object answer;
                lock (_store.Sync)
                {
                    answer = Dispatch(request.HttpMethod, request.Url.AbsolutePath.TrimEnd('/'), request.QueryString, request.Headers["sessionId"], text);
                }
                if (answer is string)
                {
                    contentType = "text/plain";
                    body = (string)answer;
                }
                else
                {
                    body = JsonConvert.SerializeObject(answer, Json);
                }
            }
            catch (HttpError error)
            {
                status = error.Status;
                contentType = "text/plain";
                body = error.Message;
            }
            catch (Exception ex)
            {
                status = 500;
                contentType = "text/plain";
                body = ex.ToString();
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static object Dispatch(string method, string path, NameValueCollection q, string sessionId, string body)
        {
            switch (method + " " + path)
            {
                case "POST /Authentication/Login":
                    return Login(q["domain"], q["userName"], q["password"]);
                case "POST /Authentication/ImpersonateUser":
                    return Impersonate(q["repoName"], q["superUser"], q["superUserPassword"], q["username"]);
                case "POST /Authentication/Logout":
                    if (sessionId != null) Sessions.Remove(sessionId);
                    return "";
            }

            DmUser user = SessionUser(sessionId);
            switch (method + " " + path)
            {
                case "GET /Users/UserNameField":
                    return _store.Seed.userNameField;
                case "GET /Users":
                    CheckDocbase(q["docbaseName"]);
                    bool inactive = string.Equals(q["showInactiveUsers"], "true", StringComparison.OrdinalIgnoreCase);
                    return _store.Seed.users
                        .Where(u => (inactive || u.active) && Store.Like(_store.UserField(u, q["fieldName"]), q["fieldValue"]))
                        .Select(UserDto).ToList();
                case "GET /Groups":
                    return _store.Seed.groups.Where(g => Store.Like(g.group_name, q["groupName"]))
                        .Select(g => new { name = g.group_name, workgroupExtRef = g.r_object_id }).ToList();
                case "GET /Groups/GroupMembers":
                    CheckDocbase(q["docbaseName"]);
                    DmGroup group = _store.GroupById(q["grouprid"]) ?? throw new HttpError(404, "No dm_group with r_object_id " + q["grouprid"]);
                    bool traverse = string.Equals(q["traverseGroups"], "true", StringComparison.OrdinalIgnoreCase);
                    return _store.MembersOf(group, traverse)
                        .Select(u => new { extSource = "DCTM:" + _store.Seed.docbase, extRef = u.r_object_id }).ToList();
                case "GET /Groups/GroupNameByExtRef":
                    DmGroup named = _store.GroupById(q["extRef"]);
                    return named == null ? "" : named.group_name;
                case "POST /Documents/FileContent":
                    return FileContent(user, q["objectId"], q["docAction"], q["renditionFormat"], q["userToCheckPermissionsFor"]);
                case "POST /Documents/CancelCheckout":
                    return CancelCheckout(user, _store.Document(q["objectId"]));
                case "PUT /Documents/CheckinDocument":
                    return Checkin(user, JObject.Parse(body));
                case "POST /Documents/QueueAutoRender":
                    DmDocument toRender = _store.Document(q["objectId"]);
                    _store.Demand(toRender, user, Store.Read);
                    _store.QueueRender(toRender, q["autoRendererName"], q["renditionEventName"], q["PDFRenditionRequestMessage"]);
                    return "";
                case "GET /Cabinets/FileInfo":
                    return FileInfo(user, q["objectId"], q["requiredLabel"]);
                case "PUT /Documents/ExternalInboxReviewItems":
                    return UpdateInbox(JObject.Parse(body));
                case "DELETE /Documents/ExternalInboxReviewItems":
                    _store.DeleteInboxItems(int.Parse(q["reviewId"]));
                    return "";
                case "POST /Documents/NoteToObject":
                    JObject note = JObject.Parse(body);
                    DmDocument annotated = _store.Document((string)note["objectId"]);
                    _store.Demand(annotated, user, Store.Read);
                    _store.AddNote(annotated, user, (string)note["objectName"], (string)note["contentType"], Convert.FromBase64String((string)note["fileData"]));
                    return "";
                case "DELETE /Documents/NoteFromObject":
                    DmDocument noted = _store.Document(q["objectId"]);
                    _store.Demand(noted, user, Store.Read);
                    return _store.RemoveNotes(noted, q["objectName"]);
                case "POST /Documents/AuditTrailEntry":
                    DmDocument audited = _store.Document(q["objectId"]);
                    _store.Demand(audited, user, Store.Read);
                    return _store.AddAuditTrail(new DmAuditTrail
                    {
                        audited_obj_id = audited.r_object_id, event_name = q["eventName"], event_source = q["eventSource"], string_1 = q["string1"],
                        string_2 = q["string2"], string_3 = q["string3"], string_4 = q["string4"], string_5 = q["string5"], user_name = q["userName"]
                    });
                case "GET /Documents/HasUserRequiredPermissionOnDocument":
                    return PermissionCheck(_store.Document(q["objectId"]), q["userName"], int.Parse(q["requiredPermission"]));
            }
            throw new HttpError(404, "No operation " + method + " " + path);
        }

        // ---- sessions ----

        private static string NewSession(DmUser user)
        {
            string id = Guid.NewGuid().ToString("N");
            Sessions[id] = user.user_login_name;
            return id;
        }

        private static DmUser SessionUser(string sessionId)
        {
            string login;
            if (sessionId == null || !Sessions.TryGetValue(sessionId, out login))
                throw new HttpError(401, "No valid Documentum session");
            return _store.UserByLogin(login);
        }

        private static void CheckDocbase(string docbase)
        {
            if (!string.Equals(docbase, _store.Seed.docbase, StringComparison.OrdinalIgnoreCase))
                throw new HttpError(404, "No docbase " + docbase);
        }

        private static DmUser Authenticate(string docbase, string login, string password)
        {
            DmUser user = _store.UserByLogin(login);
            if (!string.Equals(docbase, _store.Seed.docbase, StringComparison.OrdinalIgnoreCase) || user == null || !user.active || user.password != password)
                throw new HttpError(401, "Authentication failed for " + login + " on " + docbase);
            return user;
        }

        private static string Login(string docbase, string login, string password)
        {
            return NewSession(Authenticate(docbase, login, password));
        }

        private static string Impersonate(string docbase, string superUser, string password, string login)
        {
            if (!Authenticate(docbase, superUser, password).super_user)
                throw new HttpError(401, superUser + " is not a superuser");
            DmUser user = _store.UserByLogin(login);
            if (user == null || !user.active) throw new HttpError(401, "No active user " + login);
            return NewSession(user);
        }

        // ---- users ----

        private static object UserDto(DmUser u)
        {
            return new { mailAddress = u.user_address, fullName = u.user_name, subjectRef = u.user_login_name, extRef = u.r_object_id, active = u.active };
        }

        // ---- documents ----

        private static object FileContent(DmUser user, string objectId, string docAction, string renditionFormat, string checkFor)
        {
            DmDocument doc = _store.Document(objectId);
            string action = (docAction ?? "").ToUpperInvariant();
            _store.Demand(doc, user, action == "CHECKOUT" ? Store.Version : Store.Read);
            if (!string.IsNullOrEmpty(checkFor))
            {
                _store.Demand(doc, _store.Seed.users.FirstOrDefault(u => u.user_name == checkFor || u.user_login_name == checkFor)
                                   ?? throw new HttpError(404, "No user " + checkFor), Store.Read);
            }

            if (action == "RENDITION")
            {
                string format = string.IsNullOrEmpty(renditionFormat) ? "pdf" : renditionFormat;
                return new
                {
                    contentType = format == "pdf" ? "application/pdf" : "application/octet-stream",
                    fileExtension = format,
                    fileName = doc.object_name + "." + format,
                    data = File.ReadAllBytes(_store.RenditionPath(doc, format)),
                    title = doc.object_name
                };
            }
            if (action == "CHECKOUT")
            {
                if (doc.r_lock_owner != null && !string.Equals(doc.r_lock_owner, user.user_login_name, StringComparison.OrdinalIgnoreCase))
                    throw new HttpError(409, doc.object_name + " is checked out by " + doc.r_lock_owner);
                if (!doc.r_version_label.Contains("CURRENT"))
                    throw new HttpError(409, "Only the CURRENT version of " + doc.object_name + " can be checked out");
                doc.r_lock_owner = user.user_login_name;
                _store.Save();
            }
            return new
            {
                contentType = doc.a_content_type,
                fileExtension = doc.file_extension,
                fileName = doc.object_name + "." + doc.file_extension,
                data = File.ReadAllBytes(_store.ContentPath(doc)),
                title = doc.object_name
            };
        }

        private static bool CancelCheckout(DmUser user, DmDocument doc)
        {
            if (doc.r_lock_owner == null) return false;
            if (!string.Equals(doc.r_lock_owner, user.user_login_name, StringComparison.OrdinalIgnoreCase) && !user.super_user)
                throw new HttpError(409, doc.object_name + " is checked out by " + doc.r_lock_owner);
            doc.r_lock_owner = null;
            _store.Save();
            return true;
        }

        private static string Checkin(DmUser user, JObject dto)
        {
            DmDocument doc = _store.Document((string)dto["objectId"]);
            JToken contents = dto["contents"];
            bool hasContents = contents != null && contents.Type == JTokenType.Object && contents["data"] != null;
            return _store.Checkin(doc, user, (int?)dto["checkinMode"] ?? 0,
                hasContents ? (string)contents["fileName"] : null,
                hasContents ? ((string)contents["fileExtension"])?.TrimStart('.') : null,
                hasContents ? (string)contents["contentType"] : null,
                hasContents ? Convert.FromBase64String((string)contents["data"]) : null,
                (string)dto["checkInDescription"], (string)dto["extraInfo"],
                !string.Equals((string)dto["setCurrentIfNoLabel"], "false", StringComparison.OrdinalIgnoreCase));
        }

        private static object FileInfo(DmUser user, string objectId, string requiredLabel)
        {
            DmDocument doc = _store.Document(objectId);
            _store.Demand(doc, user, Store.Read);
            DmDocument version = _store.VersionWithLabel(doc, requiredLabel);
            // This stub reports every object as a plain dm_document that is never a virtual
            // document. In a Documentum docbase, by contrast, the object type and the
            // virtual-document flag can differ from one object to the next.
            return new
            {
                chronicleId = doc.i_chronicle_id,
                contentType = doc.a_content_type,
                docId = doc.r_object_id,
                docType = "dm_document",
                extRef = doc.r_object_id,
                fileExtension = doc.file_extension,
                fileName = doc.object_name + "." + doc.file_extension,
                isVirtualDocument = false,
                lockState = doc.r_lock_owner == null ? 0 : 1,
                title = doc.object_name,
                userPermission = _store.Permit(doc, user),
                versionLabel = doc.r_version_label.FirstOrDefault() ?? "",
                versionLabels = doc.r_version_label,
                versionObjectId = version.r_object_id
            };
        }

        // ---- external inbox ----

        private static string UpdateInbox(JObject dto)
        {
            var review = new DmInboxItem
            {
                review_id = (int)dto["reviewId"],
                task_name = (string)dto["reviewTitle"],
                task_state = (string)dto["reviewStatus"],
                due_date = (DateTime?)dto["dueDate"],
                sent_by = (string)dto["reviewOwner"],
                workgroup_id = (int?)dto["workgroupId"] ?? 0,
                workgroup = (string)dto["workgroup"],
                message = (string)dto["description"],
                deleted = (string)dto["deletedReview"] == "Y",
                parent_review_id = (int?)dto["parentReviewId"] ?? 0,
                compound = (string)dto["compoundReview"] == "Y"
            };
            bool participants = (bool?)dto["includeParticipants"] ?? false;
            _store.ReplaceInboxItems(review,
                participants ? dto["participantSubjectIds"].ToObject<int[]>() : new int[0],
                participants ? dto["participantFullNames"].ToObject<string[]>() : new string[0],
                participants ? dto["participantRoles"].ToObject<string[]>() : new string[0],
                participants ? dto["participantStatuses"].ToObject<string[]>() : new string[0]);
            return "";
        }

        /// <summary>Empty when the user (by user_name, as the exit points send it) holds the permit, else the refusal.</summary>
        private static string PermissionCheck(DmDocument doc, string userName, int required)
        {
            DmUser subject = _store.Seed.users.FirstOrDefault(u => string.Equals(u.user_name, userName, StringComparison.OrdinalIgnoreCase)
                                                                   || string.Equals(u.user_login_name, userName, StringComparison.OrdinalIgnoreCase));
            if (subject == null) return userName + " is not a user of docbase " + _store.Seed.docbase;
            return _store.Permit(doc, subject) >= required ? "" : subject.user_name + " lacks the permission (" + required + ") needed on " + doc.object_name + " (" + doc.r_object_id + ") in Documentum";
        }
    }
}
