// Stand-in for Microsoft.SharePoint.Client.UserProfiles.PeopleManager and PersonProperties
// (SharePoint client object model): a user's profile properties through the REST API's
// SP.UserProfiles.PeopleManager/GetPropertiesFor.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Microsoft.SharePoint.Client.UserProfiles
{
    public class PeopleManager
    {
        private readonly ClientContext _context;

        public PeopleManager(ClientContext context)
        {
            _context = context;
        }

        /// <summary>The profile of the account; read when it is loaded.</summary>
        public PersonProperties GetPropertiesFor(string accountName)
        {
            return new PersonProperties(_context, accountName);
        }
    }

    public class PersonProperties : ClientObject
    {
        private readonly string _accountName;

        internal PersonProperties(ClientContext context, string accountName) : base(context)
        {
            _accountName = accountName;
        }

        internal override string Path => "_api/SP.UserProfiles.PeopleManager/GetPropertiesFor(accountName=@v)?@v=" + ClientContext.Quote(_accountName);

        /// <summary>
        /// Before the object is loaded, these properties are null in this stub, unlike the client
        /// object model, which throws PropertyOrFieldNotInitializedException when an unloaded
        /// property is read.
        /// </summary>
        public string AccountName { get; private set; }
        public Dictionary<string, string> UserProfileProperties { get; private set; }

        internal override void Fill(JToken json)
        {
            AccountName = (string)json["AccountName"];
            UserProfileProperties = (json["UserProfileProperties"] as JArray)?
                .ToDictionary(p => (string)p["Key"], p => (string)p["Value"]) ?? new Dictionary<string, string>();
        }
    }
}
