// Stand-in for the security objects of the SharePoint client object model: Principal, User,
// UserCollection, RoleAssignment, RoleAssignmentCollection, RoleDefinition, RoleDefinitionCollection,
// RoleDefinitionBindingCollection and the PrincipalType, PrincipalSource and RoleType enumerations,
// over the REST API's users and role-assignment endpoints.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Microsoft.SharePoint.Client
{
    /// <summary>Kinds of principal (REST values).</summary>
    public enum PrincipalType
    {
        None = 0,
        User = 1,
        DistributionList = 2,
        SecurityGroup = 4,
        SharePointGroup = 8,
        All = 15
    }

    /// <summary>Where principals are looked up (REST values).</summary>
    public enum PrincipalSource
    {
        /// <summary>
        /// Only All is defined in this stub. The client object model's PrincipalSource also has
        /// None, UserInfoList, Windows, MembershipProvider and RoleProvider.
        /// </summary>
        All = 15
    }

    /// <summary>Built-in permission levels (REST values).</summary>
    public enum RoleType
    {
        /// <summary>
        /// Only Contributor is defined in this stub. The client object model's RoleType also has
        /// the other built-in levels, such as Reader and Administrator.
        /// </summary>
        Contributor = 3
    }

    public class Principal : ClientObject
    {
        internal Principal(ClientContext context) : base(context)
        {
        }

        /// <summary>
        /// Id is internal in this stub, unlike the client object model, where Principal.Id is
        /// public.
        /// </summary>
        internal int Id { get; private set; }
        public string LoginName { get; private set; }
        public PrincipalType PrincipalType { get; private set; }

        internal override string Path => PrincipalType == PrincipalType.SharePointGroup
            ? $"_api/web/SiteGroups/GetById({Id})"
            : $"_api/web/GetUserById({Id})";

        internal override void Fill(JToken json)
        {
            Id = (int)json["Id"];
            LoginName = (string)json["LoginName"];
            PrincipalType = (PrincipalType)(int)json["PrincipalType"];
        }
    }

    public class User : Principal
    {
        internal User(ClientContext context) : base(context)
        {
        }
    }

    public class UserCollection : ClientObjectCollection<User>
    {
        private readonly string _path;

        internal UserCollection(ClientContext context, string path) : base(context)
        {
            _path = path;
        }

        internal override string Path => _path;

        internal override User CreateItem(JToken json)
        {
            var user = new User(Context);
            user.Fill(json);
            return user;
        }
    }

    public class RoleAssignment : ClientObject
    {
        private readonly RoleAssignmentCollection _collection;
        private readonly Principal _principal;

        internal RoleAssignment(ClientContext context, RoleAssignmentCollection collection, Principal principal) : base(context)
        {
            _collection = collection;
            _principal = principal;
        }

        internal override string Path => _collection.Path + $"/GetByPrincipalId({_principal.Id})";

        public Principal Member => _principal;

        public void DeleteObject()
        {
            EnqueueDelete();
        }

        /// <summary>No property of an assignment is changed through this model, so there is nothing to send.</summary>
        public void Update()
        {
        }

        internal override void Fill(JToken json)
        {
        }
    }

    public class RoleAssignmentCollection : ClientObjectCollection<RoleAssignment>
    {
        private readonly ListItem _item;

        internal RoleAssignmentCollection(ClientContext context, ListItem item) : base(context)
        {
            _item = item;
        }

        internal override string Path => _item.Path + "/RoleAssignments";

        internal override void Refresh()
        {
            Fill(Context.Send("GET", Path + "?$expand=Member"));
        }

        /// <summary>Gives the principal each permission level of the bindings.</summary>
        public void Add(Principal principal, RoleDefinitionBindingCollection roleBindings)
        {
            // Add returns nothing in this stub, whereas the client object model's Add returns the
            // new RoleAssignment.
            Context.Enqueue(() =>
            {
                foreach (var definition in roleBindings)
                {
                    Context.Send("POST", Path + $"/AddRoleAssignment(principalid={principal.Id},roledefid={definition.Id})");
                }
            });
        }

        public RoleAssignment GetByPrincipal(Principal principalToFind)
        {
            return new RoleAssignment(Context, this, principalToFind);
        }

        internal override RoleAssignment CreateItem(JToken json)
        {
            var member = new Principal(Context);
            member.Fill(json["Member"]);
            return new RoleAssignment(Context, this, member);
        }
    }

    public class RoleDefinition : ClientObject
    {
        private readonly RoleType _type;

        internal RoleDefinition(ClientContext context, RoleType type) : base(context)
        {
            _type = type;
        }

        internal override string Path => $"_api/web/RoleDefinitions/GetByType({(int)_type})";

        internal int Id { get; private set; }

        internal override void Fill(JToken json)
        {
            Id = (int)json["Id"];
        }
    }

    public class RoleDefinitionCollection
    {
        private readonly ClientContext _context;

        internal RoleDefinitionCollection(ClientContext context)
        {
            _context = context;
        }

        public RoleDefinition GetByType(RoleType roleType)
        {
            var definition = new RoleDefinition(_context, roleType);
            _context.Enqueue(definition.Refresh);
            return definition;
        }
    }

    public class RoleDefinitionBindingCollection : IEnumerable<RoleDefinition>
    {
        private readonly List<RoleDefinition> _definitions = new List<RoleDefinition>();

        /// <summary>
        /// The context argument is ignored in this stub, and the bindings are only a local list.
        /// </summary>
        public RoleDefinitionBindingCollection(ClientContext context)
        {
        }

        public void Add(RoleDefinition roleDefinition)
        {
            _definitions.Add(roleDefinition);
        }

        public IEnumerator<RoleDefinition> GetEnumerator()
        {
            return _definitions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
