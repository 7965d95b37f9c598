// Stand-in for the Livelink server's own store (members, the node tree, versions, renditions and
// reservations) behind Content Web Services. The state is kept in <data>/state.xml and the file
// contents under <data>/content/<nodeId>/<version>/; a new data folder is filled from the seed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace LivelinkServer
{
    public class MemberRec
    {
        [XmlAttribute] public long Id;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string DisplayName;
        [XmlAttribute] public string Email;
        [XmlAttribute] public string Password;
        [XmlAttribute] public bool IsGroup;
        [XmlAttribute] public bool IsAdmin;
        [XmlAttribute] public bool LoginEnabled = true;
        public List<long> MemberIds = new List<long>();
    }

    public class RenditionRec
    {
        [XmlAttribute] public long Id;
        [XmlAttribute] public string Type;
        [XmlAttribute] public string Filename;
        [XmlAttribute] public string MimeType;
    }

    public class VersionRec
    {
        [XmlAttribute] public long Id;
        [XmlAttribute] public long Number;
        [XmlAttribute] public string Filename;
        [XmlAttribute] public string MimeType;
        public string Comment;
        public List<RenditionRec> Renditions = new List<RenditionRec>();
    }

    public class NodeRec
    {
        [XmlAttribute] public long Id;
        [XmlAttribute] public long ParentId;
        [XmlAttribute] public long VolumeId;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Type;
        /// <summary>Member id holding the reservation; 0 when not reserved.</summary>
        [XmlAttribute] public long ReservedBy;
        /// <summary>Owner of a personal workspace; 0 for other nodes.</summary>
        [XmlAttribute] public long OwnerId;
        /// <summary>Group whose members (and admins) may see the contents; 0 for everyone.</summary>
        [XmlAttribute] public long GroupId;
        public List<VersionRec> Versions = new List<VersionRec>();

        [XmlIgnore] public bool IsDocument => Versions.Count > 0 || string.Equals(Type, "Document", StringComparison.OrdinalIgnoreCase);
    }

    public class State
    {
        public long NextId = 10000;
        public List<MemberRec> Members = new List<MemberRec>();
        public List<NodeRec> Nodes = new List<NodeRec>();
    }

    public class Store
    {
        public const long EnterpriseId = 2000;
        private readonly string _dataDir;
        private readonly object _lock = new object();
        public State State { get; private set; }

        public Store(string dataDir, string seedFile)
        {
            _dataDir = dataDir;
            Directory.CreateDirectory(dataDir);
            string stateFile = Path.Combine(dataDir, "state.xml");
            if (File.Exists(stateFile))
            {
                using (var s = File.OpenRead(stateFile))
                    State = (State)new XmlSerializer(typeof(State)).Deserialize(s);
            }
            else
            {
                State = new State();
                LoadSeed(seedFile);
                Save();
            }
        }

        public object Lock => _lock;

        public void Save()
        {
            string tmp = Path.Combine(_dataDir, "state.xml.tmp");
            using (var s = File.Create(tmp))
                new XmlSerializer(typeof(State)).Serialize(s, State);
            string stateFile = Path.Combine(_dataDir, "state.xml");
            if (File.Exists(stateFile))
                File.Delete(stateFile);
            File.Move(tmp, stateFile);
        }

        public MemberRec Member(long id) => State.Members.FirstOrDefault(m => m.Id == id);
        public NodeRec Node(long id) => State.Nodes.FirstOrDefault(n => n.Id == id);
        public IEnumerable<NodeRec> Children(long parentId) => State.Nodes.Where(n => n.ParentId == parentId);

        public bool IsInGroup(long userId, long groupId, HashSet<long> seen = null)
        {
            MemberRec group = Member(groupId);
            if (group == null || !group.IsGroup)
                return false;
            seen = seen ?? new HashSet<long>();
            if (!seen.Add(groupId))
                return false;
            return group.MemberIds.Contains(userId) || group.MemberIds.Any(id => IsInGroup(userId, id, seen));
        }

        /// <summary>
        /// Contents are visible to admins, to the owner of a personal workspace, and, where a node
        /// or one of its parents names a group, to that group's members.
        /// </summary>
        public bool CanSeeContents(MemberRec user, NodeRec node)
        {
            // Visibility here comes only from admin status and from the owner and group fields
            // found while walking up the parent chain. The real server decides from each node's
            // access control list, which this stub does not keep.
            if (user.IsAdmin)
                return true;
            for (NodeRec n = node; n != null; n = n.ParentId == 0 ? null : Node(n.ParentId))
            {
                if (n.OwnerId != 0 && n.OwnerId != user.Id)
                    return false;
                if (n.GroupId != 0 && !IsInGroup(user.Id, n.GroupId))
                    return false;
            }
            return true;
        }

        public NodeRec PersonalWorkspace(MemberRec user)
        {
            NodeRec ws = State.Nodes.FirstOrDefault(n => n.OwnerId == user.Id && n.ParentId == 0);
            if (ws != null)
                return ws;
            ws = new NodeRec { Id = State.NextId++, Name = user.DisplayName + " Personal Workspace", Type = "Folder", OwnerId = user.Id, VolumeId = -user.Id };
            State.Nodes.Add(ws);
            Save();
            return ws;
        }

        public string VersionDir(long nodeId, long number) => Path.Combine(_dataDir, "content", nodeId.ToString(), number.ToString());

        public string VersionFile(NodeRec node, VersionRec v) => Path.Combine(VersionDir(node.Id, v.Number), v.Filename);

        public string RenditionFile(NodeRec node, VersionRec v, RenditionRec r) =>
            Path.Combine(VersionDir(node.Id, v.Number), "renditions", r.Type, r.Filename);

        public VersionRec AddVersion(NodeRec node, string fileName, byte[] contents)
        {
            var v = new VersionRec
            {
                Id = State.NextId++,
                Number = node.Versions.Count == 0 ? 1 : node.Versions.Max(x => x.Number) + 1,
                Filename = Path.GetFileName(fileName),
                MimeType = System.Web.MimeMapping.GetMimeMapping(fileName)
            };
            Directory.CreateDirectory(VersionDir(node.Id, v.Number));
            File.WriteAllBytes(VersionFile(node, v), contents);
            node.Versions.Add(v);
            return v;
        }

        #region Seed

        private void LoadSeed(string seedFile)
        {
            XElement seed = XElement.Load(seedFile);
            string seedDir = Path.GetDirectoryName(Path.GetFullPath(seedFile));
            foreach (XElement m in seed.Element("Members").Elements())
            {
                State.Members.Add(new MemberRec
                {
                    Id = (long)m.Attribute("id"),
                    Name = (string)m.Attribute("name"),
                    DisplayName = (string)m.Attribute("displayName") ?? (string)m.Attribute("name"),
                    Email = (string)m.Attribute("email"),
                    Password = (string)m.Attribute("password"),
                    IsGroup = m.Name.LocalName == "Group",
                    IsAdmin = (bool?)m.Attribute("admin") ?? false,
                    LoginEnabled = (bool?)m.Attribute("loginEnabled") ?? true,
                    MemberIds = m.Elements("Member").Select(x => (long)x.Attribute("id")).ToList()
                });
            }

            XElement ews = seed.Element("EnterpriseWorkspace");
            var root = new NodeRec { Id = EnterpriseId, VolumeId = -EnterpriseId, Name = (string)ews.Attribute("name") ?? "Enterprise Workspace", Type = "Folder" };
            State.Nodes.Add(root);
            LoadChildren(ews, root, seedDir);
        }

        private long GroupIdOf(XElement e)
        {
            string group = (string)e.Attribute("group");
            return group == null ? 0 : State.Members.First(m => m.IsGroup && m.Name == group).Id;
        }

        private static byte[] SeedContent(XElement e, string seedDir)
        {
            string src = (string)e.Attribute("src");
            return src != null ? File.ReadAllBytes(Path.Combine(seedDir, src)) : System.Text.Encoding.UTF8.GetBytes(e.Nodes().OfType<XText>().Aggregate("", (s, t) => s + t.Value).Trim());
        }

        private void LoadChildren(XElement parentElement, NodeRec parent, string seedDir)
        {
            foreach (XElement e in parentElement.Elements())
            {
                var node = new NodeRec
                {
                    Id = State.NextId++,
                    ParentId = parent.Id,
                    VolumeId = parent.VolumeId,
                    Name = (string)e.Attribute("name"),
                    Type = e.Name.LocalName,
                    GroupId = GroupIdOf(e)
                };
                State.Nodes.Add(node);
                if (e.Name.LocalName != "Document")
                {
                    LoadChildren(e, node, seedDir);
                    continue;
                }

                VersionRec v = AddVersion(node, (string)e.Attribute("file") ?? node.Name, SeedContent(e, seedDir));
                foreach (XElement r in e.Elements("Rendition"))
                {
                    var rendition = new RenditionRec
                    {
                        Id = State.NextId++,
                        Type = (string)r.Attribute("type"),
                        Filename = (string)r.Attribute("file"),
                        MimeType = System.Web.MimeMapping.GetMimeMapping((string)r.Attribute("file"))
                    };
                    string path = RenditionFile(node, v, rendition);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, SeedContent(r, seedDir));
                    v.Renditions.Add(rendition);
                }
            }
        }

        #endregion
    }
}
