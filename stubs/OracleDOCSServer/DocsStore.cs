// Stands in for the content store of an Oracle Documents Cloud service instance: users, folders,
// files with their versions and reservations, folder shares and app links. Metadata is kept in
// <data>/state.json, file versions in <data>/files/<fileId>/<version>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace OracleDOCSServer
{
    public class DocsUser
    {
        public string id;
        public string loginName;
        public string email;
        public string displayName;
        public string password;
    }

    public class DocsItem
    {
        public string type;
        public string id;
        public string parentID;
        public string name;
        public string description = "";
        public string ownedBy;
        public string createdBy;
        public string modifiedBy;
        public DateTime createdTime = DateTime.UtcNow;
        public DateTime modifiedTime = DateTime.UtcNow;
        public int version;
        public long size;
        public string mimeType;
        public string reservedBy;
        public DateTime reservationTime;
        /// <summary>Seed only: path of the first version's content, relative to the seed file.</summary>
        public string source;
    }

    public class DocsShare
    {
        public string folderId;
        public string userId;
        public string role;
    }

    public class DocsAppLink
    {
        public string id;
        public string accessToken;
        public string itemId;
        public string role;
        public DateTime expires = DateTime.MaxValue;
    }

    public class DocsState
    {
        public List<DocsUser> users = new List<DocsUser>();
        public List<DocsItem> folders = new List<DocsItem>();
        public List<DocsItem> files = new List<DocsItem>();
        public List<DocsShare> shares = new List<DocsShare>();
        public List<DocsAppLink> appLinks = new List<DocsAppLink>();
    }

    public class DocsStore
    {
        public static readonly string[] Roles = { "viewer", "downloader", "contributor", "manager", "owner" };

        private readonly string _dataDir;
        private readonly DocsState _state;

        public DocsStore(string dataDir, string seedFile)
        {
            _dataDir = dataDir;
            Directory.CreateDirectory(Path.Combine(dataDir, "files"));
            string statePath = Path.Combine(dataDir, "state.json");
            if (File.Exists(statePath))
            {
                _state = JsonConvert.DeserializeObject<DocsState>(File.ReadAllText(statePath));
                return;
            }

            _state = JsonConvert.DeserializeObject<DocsState>(File.ReadAllText(seedFile));
            string seedDir = Path.GetDirectoryName(Path.GetFullPath(seedFile));
            foreach (DocsItem folder in _state.folders)
            {
                folder.type = "folder";
                folder.createdBy = folder.modifiedBy = folder.ownedBy;
            }
            foreach (DocsItem file in _state.files)
            {
                byte[] content = File.ReadAllBytes(Path.Combine(seedDir, file.source));
                file.type = "file";
                file.createdBy = file.modifiedBy = file.ownedBy;
                file.version = 1;
                file.size = content.Length;
                file.source = null;
                File.WriteAllBytes(VersionPath(file.id, 1), content);
            }
            Save();
        }

        public DocsState State { get { return _state; } }

        public void Save()
        {
            File.WriteAllText(Path.Combine(_dataDir, "state.json"), JsonConvert.SerializeObject(_state, Formatting.Indented));
        }

        public string VersionPath(string fileId, int version)
        {
            string dir = Path.Combine(_dataDir, "files", fileId);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, version.ToString());
        }

        public DocsUser UserByLogin(string login, string password)
        {
            return _state.users.FirstOrDefault(u =>
                (string.Equals(u.loginName, login, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(u.email, login, StringComparison.OrdinalIgnoreCase)) && u.password == password);
        }

        public DocsUser User(string id)
        {
            return _state.users.FirstOrDefault(u => u.id == id);
        }

        public DocsItem Folder(string id)
        {
            return _state.folders.FirstOrDefault(f => f.id == id);
        }

        public DocsItem FileById(string id)
        {
            return _state.files.FirstOrDefault(f => f.id == id);
        }

        public IEnumerable<DocsItem> Children(string parentId)
        {
            return _state.folders.Concat(_state.files).Where(i => i.parentID == parentId);
        }

        /// <summary>
        /// True when the item is the given ancestor or lies below it.
        /// </summary>
        public bool IsWithin(DocsItem item, string ancestorId)
        {
            for (DocsItem current = item; current != null; current = Folder(current.parentID))
            {
                if (current.id == ancestorId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The user's role on an item: owner of the item or of a folder above it, else the highest
        /// share role on the nearest shared folder above it; null without access.
        /// </summary>
        public string RoleOf(string userId, DocsItem item)
        {
            for (DocsItem current = item; current != null; current = Folder(current.parentID))
            {
                if (current.ownedBy == userId)
                {
                    return "owner";
                }
                DocsShare share = _state.shares.FirstOrDefault(s => s.folderId == current.id && s.userId == userId);
                if (share != null)
                {
                    return share.role;
                }
            }
            return null;
        }

        public static bool Allows(string role, string needed)
        {
            return role != null && Array.IndexOf(Roles, role) >= Array.IndexOf(Roles, needed);
        }
    }
}
