// Stands in for a Documentum repository (docbase) behind the middle tier: dm_user and dm_group objects
// read from the seed file, dm_document versions with their content, locks, permits and renditions.
// Document state is kept in <data>/state.json, content in <data>/content/<r_object_id>.<extension>.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace DocumentumServer
{
    /// <summary>An error answered with its HTTP status and the message as plain text.</summary>
    public class HttpError : Exception
    {
        public readonly int Status;

        public HttpError(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    public class DmUser
    {
        public string r_object_id;
        public string user_name;
        public string user_login_name;
        public string user_address;
        public string password;
        public bool active = true;
        public bool super_user;
    }

    public class DmGroup
    {
        public string r_object_id;
        public string group_name;
        /// <summary>Login names of the member users.</summary>
        public string[] users_names = new string[0];
        /// <summary>Names of the member groups.</summary>
        public string[] groups_names = new string[0];
    }

    public class DmDocument
    {
        public string r_object_id;
        public string i_chronicle_id;
        public string object_name;
        public string a_content_type;
        public string file_extension;
        public List<string> r_version_label = new List<string>();
        public string r_lock_owner;
        public string log_entry;
        /// <summary>Permit level (1 none .. 7 delete) by user login name, group name or dm_world.</summary>
        public Dictionary<string, int> permits = new Dictionary<string, int>();
        /// <summary>Rendition format to content file name.</summary>
        public Dictionary<string, string> renditions = new Dictionary<string, string>();
        /// <summary>Seed only: content file, relative to the seed file.</summary>
        public string source;
    }

    public class RenderRequest
    {
        public string objectId;
        public string autoRendererName;
        public string renditionEventName;
        public string message;
        public string status;
        public DateTime queued = DateTime.UtcNow;
    }

    /// <summary>A dmi_queue_item of a Tara review in a user's inbox: one per participant, or one for the review.</summary>
    public class DmInboxItem
    {
        public string r_object_id;
        public int review_id;
        public string task_name;
        public string task_state;
        public DateTime? date_sent;
        public DateTime? due_date;
        public string sent_by;
        public int workgroup_id;
        public string workgroup;
        public string message;
        public int participant_id;
        public string name;
        public string role;
        public string participant_status;
        public bool deleted;
        public int parent_review_id;
        public bool compound;
    }

    /// <summary>A dm_note annotating a document (its content in content/<r_object_id>.note).</summary>
    public class DmNote
    {
        public string r_object_id;
        public string parent_id;
        public string object_name;
        public string a_content_type;
        public string r_creator_name;
    }

    /// <summary>A dm_audittrail entry of a document.</summary>
    public class DmAuditTrail
    {
        public string r_object_id;
        public string audited_obj_id;
        public string event_name;
        public string event_source;
        public string string_1, string_2, string_3, string_4, string_5;
        public string user_name;
        public DateTime time_stamp;
    }

    public class Seed
    {
        public string docbase;
        public string userNameField = "user_login_name";
        public List<DmUser> users = new List<DmUser>();
        public List<DmGroup> groups = new List<DmGroup>();
        public List<DmDocument> documents = new List<DmDocument>();
    }

    public class State
    {
        public int nextId = 1;
        public List<DmDocument> documents = new List<DmDocument>();
        public List<RenderRequest> renderQueue = new List<RenderRequest>();
        public List<DmInboxItem> inboxItems = new List<DmInboxItem>();
        public List<DmNote> notes = new List<DmNote>();
        public List<DmAuditTrail> auditTrail = new List<DmAuditTrail>();
    }

    public class Store
    {
        public const int None = 1, Read = 3, Version = 5, Delete = 7;
        private const string Current = "CURRENT";

        public readonly Seed Seed;
        private readonly string _dataDir;
        private readonly string _contentDir;
        private readonly State _state;
        private readonly object _lock = new object();

        public Store(string dataDir, string seedFile)
        {
            Seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedFile));
            _dataDir = dataDir;
            _contentDir = Path.Combine(dataDir, "content");
            Directory.CreateDirectory(_contentDir);
            string stateFile = Path.Combine(dataDir, "state.json");
            if (File.Exists(stateFile))
            {
                _state = JsonConvert.DeserializeObject<State>(File.ReadAllText(stateFile));
                return;
            }
            _state = new State();
            foreach (DmDocument doc in Seed.documents)
            {
                doc.r_object_id = NewId("09");
                doc.i_chronicle_id = doc.r_object_id;
                if (doc.r_version_label.Count == 0) doc.r_version_label.AddRange(new[] { "1.0", Current });
                File.Copy(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedFile)), doc.source), ContentPath(doc), true);
                doc.source = null;
                _state.documents.Add(doc);
            }
            Save();
        }

        public object Sync { get { return _lock; } }

        public IEnumerable<DmDocument> Documents { get { return _state.documents; } }

        private string NewId(string typePrefix)
        {
            return typePrefix + "00000180" + (_state.nextId++).ToString("x6");
        }

        public void Save()
        {
            File.WriteAllText(Path.Combine(_dataDir, "state.json"), JsonConvert.SerializeObject(_state, Formatting.Indented));
        }

        public string ContentPath(DmDocument doc)
        {
            return Path.Combine(_contentDir, doc.r_object_id + "." + doc.file_extension);
        }

        // ---- users and groups ----

        public DmUser UserByLogin(string loginName)
        {
            return Seed.users.FirstOrDefault(u => string.Equals(u.user_login_name, loginName, StringComparison.OrdinalIgnoreCase));
        }

        public DmGroup GroupById(string id)
        {
            return Seed.groups.FirstOrDefault(g => g.r_object_id == id);
        }

        /// <summary>DQL-like match: case does not count, * and % stand for any text.</summary>
        public static bool Like(string value, string pattern)
        {
            if (value == null || pattern == null) return false;
            // DQL LIKE takes % for any text and _ for a single character, with * as an ordinary
            // character; this stub also expands * to any text and matches _ only as itself, and it
            // always ignores case.
            string regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("%", ".*") + "$";
            return Regex.IsMatch(value, regex, RegexOptions.IgnoreCase);
        }

        public string UserField(DmUser user, string field)
        {
            switch (field)
            {
                case "r_object_id": return user.r_object_id;
                case "user_name": return user.user_name;
                case "user_login_name": return user.user_login_name;
                case "user_address": return user.user_address;
                default: throw new HttpError(400, "Unknown dm_user attribute " + field);
            }
        }

        /// <summary>Names of the groups the user is in, directly or through nested groups.</summary>
        public HashSet<string> GroupsOf(DmUser user)
        {
            var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            bool added = true;
            while (added)
            {
                added = false;
                foreach (DmGroup g in Seed.groups)
                {
                    if (result.Contains(g.group_name)) continue;
                    if (g.users_names.Contains(user.user_login_name, StringComparer.OrdinalIgnoreCase) ||
                        g.groups_names.Any(result.Contains))
                    {
                        added = result.Add(g.group_name);
                    }
                }
            }
            return result;
        }

        /// <summary>Member users of a group; with traverse, also those of its nested groups.</summary>
        public List<DmUser> MembersOf(DmGroup group, bool traverse, HashSet<string> seen = null)
        {
            seen = seen ?? new HashSet<string>();
            var users = group.users_names.Select(UserByLogin).Where(u => u != null).ToList();
            if (traverse && seen.Add(group.group_name))
            {
                foreach (DmGroup nested in Seed.groups.Where(g => group.groups_names.Contains(g.group_name, StringComparer.OrdinalIgnoreCase)))
                {
                    users.AddRange(MembersOf(nested, true, seen).Where(u => !users.Contains(u)));
                }
            }
            return users;
        }

        // ---- documents ----

        public DmDocument Document(string objectId)
        {
            DmDocument doc = _state.documents.FirstOrDefault(d => d.r_object_id == objectId);
            if (doc == null) throw new HttpError(404, "No dm_document with r_object_id " + objectId);
            return doc;
        }

        /// <summary>The version of the document's chronicle that carries the label (CURRENT when none is given).</summary>
        public DmDocument VersionWithLabel(DmDocument doc, string label)
        {
            if (string.IsNullOrEmpty(label)) return doc;
            return _state.documents.FirstOrDefault(d => d.i_chronicle_id == doc.i_chronicle_id && d.r_version_label.Contains(label))
                   ?? throw new HttpError(404, "No version labelled " + label + " of " + doc.r_object_id);
        }

        /// <summary>The highest permit the user has on the document: own entry, groups, dm_world.</summary>
        public int Permit(DmDocument doc, DmUser user)
        {
            if (user.super_user) return Delete;
            int level;
            // In a repository ACL, a dm_owner entry gives its permit to the object's owner. This
            // stub has no owner attribute, so a permits key of dm_owner counts only for a user
            // whose login name is dm_owner.
            int best = doc.permits.TryGetValue("dm_world", out level) ? level : None;
            if (doc.permits.TryGetValue(user.user_login_name, out level)) best = Math.Max(best, level);
            foreach (string group in GroupsOf(user))
            {
                if (doc.permits.TryGetValue(group, out level)) best = Math.Max(best, level);
            }
            return best;
        }

        public void Demand(DmDocument doc, DmUser user, int level)
        {
            if (Permit(doc, user) < level)
                throw new HttpError(403, user.user_name + " does not have the permission (" + level + ") needed on " + doc.object_name);
        }

        /// <summary>
        /// Checks a document in by the Tara checkin mode: 0 next major, 1 next minor, 3 branch, 32/33 next
        /// major/minor kept locked make a new version with the contents; 2 replaces the content of the same
        /// version; 4 and 8 release the lock; 5, 6, 7 leave the document as it is. Answers the r_object_id of
        /// a new version, or "" when the version is unchanged.
        /// </summary>
        public string Checkin(DmDocument doc, DmUser user, int mode, string fileName, string extension, string contentType,
            byte[] data, string description, string extraLabel, bool setCurrent)
        {
            bool newVersion = mode == 0 || mode == 1 || mode == 3 || mode == 32 || mode == 33;
            bool changesContent = newVersion || mode == 2;
            if (changesContent || mode == 4)
            {
                if (doc.r_lock_owner == null) throw new HttpError(409, doc.object_name + " is not checked out");
                if (!string.Equals(doc.r_lock_owner, user.user_login_name, StringComparison.OrdinalIgnoreCase) && !user.super_user)
                    throw new HttpError(409, doc.object_name + " is checked out by " + doc.r_lock_owner);
            }
            if (changesContent && data == null) throw new HttpError(400, "Checkin mode " + mode + " needs the contents");

            if (mode == 4 || mode == 8)
            {
                doc.r_lock_owner = null;
                Save();
                return "";
            }
            if (!changesContent) return "";
            if (!newVersion)
            {
                doc.file_extension = extension ?? doc.file_extension;
                doc.a_content_type = contentType ?? doc.a_content_type;
                File.WriteAllBytes(ContentPath(doc), data);
                doc.renditions.Clear();
                doc.log_entry = description;
                doc.r_lock_owner = null;
                Save();
                return "";
            }

            var next = new DmDocument
            {
                r_object_id = NewId("09"),
                i_chronicle_id = doc.i_chronicle_id,
                object_name = doc.object_name,
                a_content_type = contentType ?? doc.a_content_type,
                file_extension = extension ?? Path.GetExtension(fileName ?? "").TrimStart('.'),
                log_entry = description,
                permits = new Dictionary<string, int>(doc.permits),
                r_lock_owner = mode >= 32 ? user.user_login_name : null
            };
            if (string.IsNullOrEmpty(next.file_extension)) next.file_extension = doc.file_extension;
            next.r_version_label.Add(NextLabel(doc, mode));
            if (!string.IsNullOrEmpty(extraLabel)) next.r_version_label.Add(extraLabel);
            if (setCurrent)
            {
                foreach (DmDocument d in _state.documents.Where(d => d.i_chronicle_id == doc.i_chronicle_id)) d.r_version_label.Remove(Current);
                next.r_version_label.Add(Current);
            }
            doc.r_lock_owner = null;
            File.WriteAllBytes(ContentPath(next), data);
            _state.documents.Add(next);
            Save();
            return next.r_object_id;
        }

        private string NextLabel(DmDocument doc, int mode)
        {
            string label = doc.r_version_label.FirstOrDefault(l => Regex.IsMatch(l, @"^\d+(\.\d+)+$")) ?? "1.0";
            if (mode == 3) return label + ".1.0";
            int[] parts = label.Split('.').Select(int.Parse).ToArray();
            return mode == 0 || mode == 32
                ? (parts[0] + 1) + ".0"
                : string.Join(".", parts.Take(parts.Length - 1)) + "." + (parts[parts.Length - 1] + 1);
        }

        /// <summary>
        /// Queues a PDF rendition of the document and renders it in the background with LibreOffice
        /// (soffice --headless --convert-to pdf); a PDF content is its own rendition.
        /// </summary>
        public void QueueRender(DmDocument doc, string autoRendererName, string renditionEventName, string message)
        {
            var request = new RenderRequest { objectId = doc.r_object_id, autoRendererName = autoRendererName, renditionEventName = renditionEventName, message = message, status = "queued" };
            _state.renderQueue.Add(request);
            Save();
            System.Threading.ThreadPool.QueueUserWorkItem(_ => Render(doc, request));
        }

        private void Render(DmDocument doc, RenderRequest request)
        {
            string target = Path.Combine(_contentDir, doc.r_object_id + ".pdf");
            string status;
            try
            {
                if (doc.file_extension == "pdf")
                {
                    File.Copy(ContentPath(doc), target, true);
                }
                else
                {
                    string outDir = Path.Combine(_dataDir, "render-" + doc.r_object_id);
                    Directory.CreateDirectory(outDir);
                    var psi = new ProcessStartInfo("soffice", "--headless --convert-to pdf --outdir \"" + outDir + "\" \"" + ContentPath(doc) + "\"") { UseShellExecute = false };
                    using (Process p = Process.Start(psi)) p.WaitForExit(120000);
                    File.Copy(Path.Combine(outDir, Path.GetFileNameWithoutExtension(ContentPath(doc)) + ".pdf"), target, true);
                    Directory.Delete(outDir, true);
                }
                status = "done";
            }
            catch (Exception ex)
            {
                status = "failed: " + ex.Message;
            }
            lock (_lock)
            {
                request.status = status;
                if (status == "done") doc.renditions["pdf"] = Path.GetFileName(target);
                Save();
            }
            Console.WriteLine("Rendition of " + doc.r_object_id + ": " + status);
        }

        // ---- external inbox, notes, audit trail ----

        /// <summary>
        /// Replaces the review's inbox items: one per participant (the parallel arrays, which must be of
        /// equal length) when participants are included, else one for the review.
        /// </summary>
        public void ReplaceInboxItems(DmInboxItem review, int[] subjectIds, string[] names, string[] roles, string[] statuses)
        {
            if (names.Length != subjectIds.Length || roles.Length != subjectIds.Length || statuses.Length != subjectIds.Length)
                throw new HttpError(400, "The participant lists of review " + review.review_id + " differ in length");
            _state.inboxItems.RemoveAll(i => i.review_id == review.review_id);
            for (int p = 0; p < Math.Max(1, subjectIds.Length); p++)
            {
                DmInboxItem item = JsonConvert.DeserializeObject<DmInboxItem>(JsonConvert.SerializeObject(review));
                item.r_object_id = NewId("1b");
                item.date_sent = DateTime.UtcNow;
                if (subjectIds.Length > 0)
                {
                    item.participant_id = subjectIds[p];
                    item.name = names[p];
                    item.role = roles[p];
                    item.participant_status = statuses[p];
                }
                _state.inboxItems.Add(item);
            }
            Save();
        }

        public void DeleteInboxItems(int reviewId)
        {
            _state.inboxItems.RemoveAll(i => i.review_id == reviewId);
            Save();
        }

        public void AddNote(DmDocument doc, DmUser user, string objectName, string contentType, byte[] data)
        {
            var note = new DmNote { r_object_id = NewId("09"), parent_id = doc.r_object_id, object_name = objectName, a_content_type = contentType, r_creator_name = user.user_name };
            File.WriteAllBytes(Path.Combine(_contentDir, note.r_object_id + ".note"), data);
            _state.notes.Add(note);
            Save();
        }

        /// <summary>Removes the document's notes of that name; false when it had none.</summary>
        public bool RemoveNotes(DmDocument doc, string objectName)
        {
            List<DmNote> notes = _state.notes.Where(n => n.parent_id == doc.r_object_id && n.object_name == objectName).ToList();
            foreach (DmNote note in notes)
            {
                File.Delete(Path.Combine(_contentDir, note.r_object_id + ".note"));
                _state.notes.Remove(note);
            }
            Save();
            return notes.Count > 0;
        }

        public string AddAuditTrail(DmAuditTrail entry)
        {
            entry.r_object_id = NewId("5f");
            entry.time_stamp = DateTime.UtcNow;
            _state.auditTrail.Add(entry);
            Save();
            return entry.r_object_id;
        }

        public string RenditionPath(DmDocument doc, string format)
        {
            string file;
            if (!doc.renditions.TryGetValue(format, out file)) throw new HttpError(404, "No " + format + " rendition of " + doc.r_object_id);
            return Path.Combine(_contentDir, file);
        }
    }
}
