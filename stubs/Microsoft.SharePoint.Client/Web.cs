// Stand-in for Microsoft.SharePoint.Client.Web, Folder, FolderCollection, File, FileCollection and
// ListItem (SharePoint client object model), over the REST API's web, folder and file endpoints.
using System.IO;
using Newtonsoft.Json.Linq;

namespace Microsoft.SharePoint.Client
{
    public class Web : ClientObject
    {
        internal Web(ClientContext context) : base(context)
        {
            SiteUsers = new UserCollection(context, "_api/web/SiteUsers");
            RoleDefinitions = new RoleDefinitionCollection(context);
        }

        internal override string Path => "_api/web";

        /// <summary>
        /// Url and ServerRelativeUrl stay null in this stub until the web is loaded, unlike the
        /// client object model, which throws PropertyOrFieldNotInitializedException when an
        /// unloaded property is read.
        /// </summary>
        public string Url { get; private set; }
        public string ServerRelativeUrl { get; private set; }
        public UserCollection SiteUsers { get; }
        public RoleDefinitionCollection RoleDefinitions { get; }

        public Folder GetFolderByServerRelativeUrl(string serverRelativeUrl)
        {
            return new Folder(Context, serverRelativeUrl);
        }

        /// <summary>The site user with this login name, added to the site when it is not there yet.</summary>
        public User EnsureUser(string logonName)
        {
            var user = new User(Context);
            Context.Enqueue(() => user.Fill(Context.Send("POST", "_api/web/EnsureUser", new JObject { ["logonName"] = logonName })));
            return user;
        }

        internal override void Fill(JToken json)
        {
            Url = (string)json["Url"];
            ServerRelativeUrl = (string)json["ServerRelativeUrl"];
        }
    }

    public class Folder : ClientObject
    {
        internal Folder(ClientContext context, string serverRelativeUrl) : base(context)
        {
            ServerRelativeUrl = serverRelativeUrl;
            Files = new FileCollection(context, this);
            Folders = new FolderCollection(context, this);
            ListItemAllFields = new ListItem(context, this);
        }

        internal override string Path => "_api/web/GetFolderByServerRelativeUrl(" + ClientContext.Quote(ServerRelativeUrl) + ")";

        public string Name { get; private set; }
        public string ServerRelativeUrl { get; private set; }
        public FileCollection Files { get; }
        public FolderCollection Folders { get; }
        public ListItem ListItemAllFields { get; }

        public void DeleteObject()
        {
            EnqueueDelete();
        }

        /// <summary>No property of a folder is changed through this model, so there is nothing to send.</summary>
        public void Update()
        {
        }

        internal override void Fill(JToken json)
        {
            Name = (string)json["Name"];
            ServerRelativeUrl = (string)json["ServerRelativeUrl"];
        }
    }

    public class FolderCollection : ClientObjectCollection<Folder>
    {
        private readonly Folder _parent;

        internal FolderCollection(ClientContext context, Folder parent) : base(context)
        {
            _parent = parent;
        }

        internal override string Path => _parent.Path + "/Folders";

        public Folder Add(string url)
        {
            var folder = new Folder(Context, null);
            Context.Enqueue(() => folder.Fill(Context.Send("POST", Path + "/add(" + ClientContext.Quote(url) + ")")));
            return folder;
        }

        internal override Folder CreateItem(JToken json)
        {
            var folder = new Folder(Context, null);
            folder.Fill(json);
            return folder;
        }
    }

    public class File : ClientObject
    {
        internal File(ClientContext context) : base(context)
        {
        }

        internal override string Path => "_api/web/GetFileByServerRelativeUrl(" + ClientContext.Quote(ServerRelativeUrl) + ")";

        public string Name { get; private set; }
        public string ServerRelativeUrl { get; private set; }
        public bool Exists { get; private set; }

        /// <summary>Writes a file to its server-relative URL at once (not queued).</summary>
        public static void SaveBinaryDirect(ClientContext context, string serverRelativeUrl, Stream stream, bool overwriteIfExists)
        {
            context.Upload(serverRelativeUrl, stream, overwriteIfExists);
        }

        public ClientResult<Stream> OpenBinaryStream()
        {
            var result = new ClientResult<Stream>();
            Context.Enqueue(() => result.Value = new MemoryStream(Context.Download(Path + "/$value")));
            return result;
        }

        public void DeleteObject()
        {
            EnqueueDelete();
        }

        internal override void Fill(JToken json)
        {
            Name = (string)json["Name"];
            ServerRelativeUrl = (string)json["ServerRelativeUrl"];
            Exists = (bool?)json["Exists"] ?? true;
        }
    }

    public class FileCollection : ClientObjectCollection<File>
    {
        private readonly Folder _parent;

        internal FileCollection(ClientContext context, Folder parent) : base(context)
        {
            _parent = parent;
        }

        internal override string Path => _parent.Path + "/Files";

        internal override File CreateItem(JToken json)
        {
            var file = new File(Context);
            file.Fill(json);
            return file;
        }
    }

    /// <summary>The list item behind a folder, which carries the folder's permissions.</summary>
    public class ListItem : ClientObject
    {
        private readonly Folder _folder;

        internal ListItem(ClientContext context, Folder folder) : base(context)
        {
            _folder = folder;
            RoleAssignments = new RoleAssignmentCollection(context, this);
        }

        internal override string Path => _folder.Path + "/ListItemAllFields";

        public RoleAssignmentCollection RoleAssignments { get; }

        public void BreakRoleInheritance(bool copyRoleAssignments, bool clearSubscopes)
        {
            Context.Enqueue(() => Context.Send("POST", Path + $"/BreakRoleInheritance(copyRoleAssignments={Bool(copyRoleAssignments)},clearSubscopes={Bool(clearSubscopes)})"));
        }

        /// <summary>
        /// This is empty in this stub, so loading a ListItem reads nothing into it. The client
        /// object model's ListItem is filled with the item's field values.
        /// </summary>
        internal override void Fill(JToken json)
        {
        }

        private static string Bool(bool value)
        {
            return value ? "true" : "false";
        }
    }
}
