// Stand-in for the Q-Pulse server's own store: databases, people, document revisions with their
// attachments and check-out state. The state is kept in <data>/state.xml and the attachment files
// under <data>/attachments/<revisionId>/<attachmentId>/; a new data folder is filled from the seed.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace QPulseServer
{
    public class Person
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public string UserName;
        [XmlAttribute] public string FullName;
        [XmlAttribute] public string Email;
        [XmlAttribute] public string Password;
        [XmlAttribute] public bool IsArchived;
        [XmlAttribute] public bool IsUser = true;
        [XmlAttribute] public bool LockedOut;
    }

    public class AttachmentItem
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public string DisplayFileName;
        [XmlAttribute] public bool IsIndex;
    }

    public class Revision
    {
        [XmlAttribute] public int Id;
        /// <summary>External id of the check-out; null when the revision is checked in.</summary>
        [XmlAttribute] public string CheckedOutAs;
        public List<AttachmentItem> Attachments = new List<AttachmentItem>();
    }

    public class State
    {
        public List<string> Databases = new List<string>();
        public List<Person> People = new List<Person>();
        public List<Revision> Revisions = new List<Revision>();
    }

    public class Store
    {
        private readonly string _dataDir;
        public readonly object Lock = new object();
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
                return;
            }

            State = new State();
            XElement seed = XElement.Load(seedFile);
            string seedDir = Path.GetDirectoryName(Path.GetFullPath(seedFile));
            State.Databases = seed.Element("Databases").Elements().Select(e => e.Value).ToList();
            State.People = seed.Element("People").Elements().Select(e => new Person
            {
                Id = (int)e.Attribute("id"),
                UserName = (string)e.Attribute("userName"),
                FullName = (string)e.Attribute("fullName"),
                Email = (string)e.Attribute("email"),
                Password = (string)e.Attribute("password"),
                IsArchived = (bool?)e.Attribute("archived") ?? false,
                IsUser = (bool?)e.Attribute("isUser") ?? true,
                LockedOut = (bool?)e.Attribute("lockedOut") ?? false
            }).ToList();
            foreach (XElement r in seed.Element("Documents").Elements())
            {
                var revision = new Revision { Id = (int)r.Attribute("id") };
                foreach (XElement a in r.Elements("Attachment"))
                {
                    var item = new AttachmentItem { Id = (int)a.Attribute("id"), DisplayFileName = (string)a.Attribute("file"), IsIndex = (bool?)a.Attribute("index") ?? false };
                    string src = (string)a.Attribute("src");
                    WriteAttachment(revision, item, src != null ? File.ReadAllBytes(Path.Combine(seedDir, src)) : System.Text.Encoding.UTF8.GetBytes(a.Value.Trim()));
                    revision.Attachments.Add(item);
                }
                State.Revisions.Add(revision);
            }
            Save();
        }

        public void Save()
        {
            string tmp = Path.Combine(_dataDir, "state.xml.tmp"), stateFile = Path.Combine(_dataDir, "state.xml");
            using (var s = File.Create(tmp))
                new XmlSerializer(typeof(State)).Serialize(s, State);
            if (File.Exists(stateFile))
                File.Delete(stateFile);
            File.Move(tmp, stateFile);
        }

        public Revision Revision(int id) => State.Revisions.FirstOrDefault(r => r.Id == id);

        private string AttachmentPath(Revision r, AttachmentItem a) =>
            Path.Combine(_dataDir, "attachments", r.Id.ToString(), a.Id.ToString(), a.DisplayFileName);

        public byte[] ReadAttachment(Revision r, AttachmentItem a) => File.ReadAllBytes(AttachmentPath(r, a));

        public void WriteAttachment(Revision r, AttachmentItem a, byte[] data)
        {
            string path = AttachmentPath(r, a);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }
    }
}
