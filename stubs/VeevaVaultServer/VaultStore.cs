// Part of the Veeva Vault stand-in: the vault's users, groups, documents and binders (fields,
// roles, locks, versions, attachments), lifecycles, workflows, object records and the tables the
// VQL subset reads. State is kept in <data>/state.json, document versions and attachments in
// <data>/files/<docId>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VeevaVaultServer
{
    public class VaultStore
    {
        private readonly string _dataDir;
        private readonly JObject _db;

        public VaultStore(string dataDir, string seedFile)
        {
            _dataDir = dataDir;
            Directory.CreateDirectory(Path.Combine(dataDir, "files"));
            string statePath = Path.Combine(dataDir, "state.json");
            if (File.Exists(statePath))
            {
                _db = Load(statePath);
                return;
            }
            _db = Load(seedFile);
            string seedDir = Path.GetDirectoryName(Path.GetFullPath(seedFile));
            foreach (JObject doc in Documents)
            {
                string source = (string)doc["_source"];
                if (source != null)
                {
                    File.WriteAllBytes(VersionPath(doc), File.ReadAllBytes(Path.Combine(seedDir, source)));
                }
                doc["locked__v"] = false;
                doc["version_modified_date__v"] = doc["version_modified_date__v"] ?? Now();
                doc["document_creation_date__v"] = doc["document_creation_date__v"] ?? Now();
            }
            _db["workflowTasks"] = _db["workflowTasks"] ?? new JArray();
            Save();
        }

        /// <summary>Reads JSON keeping date strings as they are written.</summary>
        private static JObject Load(string path)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        public void Save()
        {
            File.WriteAllText(Path.Combine(_dataDir, "state.json"), _db.ToString());
        }

        public static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
        }

        public JObject Vault { get { return (JObject)_db["vault"]; } }
        public IEnumerable<JObject> Users { get { return _db["users"].Cast<JObject>(); } }
        public IEnumerable<JObject> Groups { get { return _db["groups"].Cast<JObject>(); } }
        public IEnumerable<JObject> Documents { get { return _db["documents"].Cast<JObject>(); } }
        public JArray WorkflowTasks { get { return (JArray)_db["workflowTasks"]; } }
        public IEnumerable<JObject> Workflows { get { return (_db["workflows"] ?? new JArray()).Cast<JObject>(); } }
        public JObject VObjects { get { return (JObject)_db["vobjects"] ?? new JObject(); } }
        public IEnumerable<string> Types { get { return Documents.Select(d => (string)d["type__v"]).Concat((_db["types"] ?? new JArray()).Values<string>()).Distinct(); } }

        public JObject User(long id)
        {
            return Users.FirstOrDefault(u => (long)u["id"] == id);
        }

        public JObject Group(long id)
        {
            return Groups.FirstOrDefault(g => (long)g["id"] == id);
        }

        /// <summary>A document or, with binder true, a binder.</summary>
        public JObject Document(long id, bool binder = false)
        {
            return Documents.FirstOrDefault(d => (long)d["id"] == id && (bool)d["binder__v"] == binder);
        }

        public string VersionPath(JObject doc)
        {
            string dir = Path.Combine(_dataDir, "files", (string)doc["id"]);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, doc["major_version_number__v"] + "_" + doc["minor_version_number__v"]);
        }

        public string AttachmentPath(JObject doc, string fileName)
        {
            string dir = Path.Combine(_dataDir, "files", (string)doc["id"], "attachments");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Path.GetFileName(fileName));
        }

        /// <summary>The role entry of a document ("users" and "groups" id lists), made when missing.</summary>
        public JObject Role(JObject doc, string role)
        {
            JObject roles = (JObject)(doc["_roles"] ?? (doc["_roles"] = new JObject()));
            return (JObject)(roles[role] ?? (roles[role] = new JObject { ["users"] = new JArray(), ["groups"] = new JArray() }));
        }

        /// <summary>The lifecycle actions open in the document's current state.</summary>
        public IEnumerable<JObject> LifecycleActions(JObject doc)
        {
            // The actions here depend only on the document's lifecycle and state. In Vault, the
            // user actions offered also depend on the requesting user's permissions.
            JToken states = _db["lifecycles"]?[(string)doc["lifecycle__v"]];
            return (states?[(string)doc["status__v"]] ?? new JArray()).Cast<JObject>();
        }

        #region VQL tables

        /// <summary>The rows of a VQL object.</summary>
        public IEnumerable<JObject> Table(string name)
        {
            switch (name)
            {
                case "documents":
                    return Documents;
                case "users":
                    return Users;
                case "group__sys":
                    return Groups.Select(g => new JObject
                    {
                        ["id"] = g["id"],
                        ["name__v"] = g["name__v"],
                        ["label__v"] = g["label__v"],
                        ["status__v"] = new JArray((bool)g["active__v"] ? "active__v" : "inactive__v"),
                        ["description__sys"] = g["group_description__v"],
                        ["system_group__sys"] = g["system_group__v"],
                        ["type__sys"] = (bool)g["system_group__v"] ? "system__sys" : "user_managed__sys",
                        ["created_date__v"] = g["created_date__v"],
                        ["created_by__v"] = g["created_by__v"],
                        ["modified_date__v"] = g["modified_date__v"],
                        ["modified_by__v"] = g["modified_by__v"]
                    });
                case "doc_role__sys":
                    return Documents.SelectMany(d => ((JObject)d["_roles"] ?? new JObject()).Properties().SelectMany(r =>
                        r.Value["users"].Select(u => new JObject { ["document_id"] = d["id"], ["role_name__sys"] = r.Name, ["user__sys"] = u, ["group__sys"] = null })
                        .Concat(r.Value["groups"].Select(g => new JObject { ["document_id"] = d["id"], ["role_name__sys"] = r.Name, ["user__sys"] = null, ["group__sys"] = g }))));
                case "active_workflow_task_item__sys":
                    return WorkflowTasks.Cast<JObject>();
                case "envelope_content__sys":
                    return (_db["envelope_content"] ?? new JArray()).Cast<JObject>();
            }
            throw new VqlException("Unknown object " + name);
        }

        /// <summary>The rows a relationship of a row leads to, for subqueries.</summary>
        public IEnumerable<JObject> Related(JObject row, string from, string relationship)
        {
            if (from == "group__sys" && relationship == "group_membership__sysr")
            {
                return Group((long)row["id"])["members__v"].Select(m => User((long)m)).Where(u => u != null).Select(u => new JObject
                {
                    ["id"] = (long)row["id"] * 100000 + (long)u["id"],
                    ["user__sysr.id"] = u["id"],
                    ["user__sysr.username__sys"] = u["user_name__v"],
                    ["user__sysr.first_name__sys"] = u["user_first_name__v"],
                    ["user__sysr.last_name__sys"] = u["user_last_name__v"],
                    ["user__sysr.email__sys"] = u["user_email__v"],
                    ["user__sysr.locale__sys"] = u["user_locale__v"],
                    ["user__sysr.federated_id__sys"] = u["federated_id__v"],
                    ["user__sysr.status__v"] = new JArray((bool)u["active__v"] ? "active__v" : "inactive__v")
                });
            }
            if (from == "envelope_content__sys" && relationship == "latest_version_document__sysr")
            {
                JObject doc = Documents.FirstOrDefault(d => (long)d["id"] == (long)row["document_latest_version_unbound__sys"]);
                return doc == null ? Enumerable.Empty<JObject>() : new[] { doc };
            }
            throw new VqlException("Unknown relationship " + relationship + " of " + from);
        }

        #endregion
    }
}
