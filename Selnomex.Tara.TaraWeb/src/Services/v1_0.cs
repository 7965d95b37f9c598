/*
 * Exposes a versioned REST-style service for logging in with an access key and for creating,
 * reading, activating, deactivating and deleting users. Each v1_0 operation builds a fresh
 * RestHelper over the current HttpContext and returns its RestResponse unchanged. The data
 * contracts below fix the serialized names and order of that response, its users, their workgroups
 * and any errors. StringDictionary adds a key=value rendering to a string dictionary.
 */
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Services.Protocols;

namespace Selnomex.Tara.TaraWeb.Services
{
    public class StringDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// Builds "key=value," for each entry in enumeration order, so {a:1, b:2} gives "a=1,b=2,"
        /// with a trailing comma, and an empty dictionary gives "".
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var key in this.Keys)
            {
                sb.Append(key).Append("=").Append(this[key]).Append(",");
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// WCF fills HttpContext.Current only when ASP.NET compatibility is on, and every operation
    /// here reads it. Required makes service activation fail if that mode is off.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class v1_0 : v1_0Interface
    {
        public RestResponse Login(string accessKey)
        {
            var restHelper = new RestHelper(HttpContext.Current);
            return restHelper.Login(accessKey);
        }

        public RestResponse CreateUser(string sessionid, string username, string fullname, string email, string active)
        {
            var restHelper = new RestHelper(HttpContext.Current);
            return restHelper.CreateUser(sessionid, username, fullname, email, active);
        }

        public RestResponse GetUser(string sessionid, string username)
        {
            var restHelper = new RestHelper(HttpContext.Current);
            return restHelper.GetUser(sessionid, username);
        }

        public RestResponse ActivateUser(string sessionid, string username)
        {
            var restHelper = new RestHelper(HttpContext.Current);
            // Activate and deactivate share one helper call and differ only in the flag: true
            // here, false below.
            return restHelper.UpdateUserActiveStatus(sessionid, username, true);
        }

        public RestResponse DeactivateUser(string sessionid, string username)
        {
            var restHelper = new RestHelper(HttpContext.Current);
            return restHelper.UpdateUserActiveStatus(sessionid, username, false);
        }

        public RestResponse DeleteUser(string sessionid, string username)
        {
            var restHelper = new RestHelper(HttpContext.Current);
            // Delegates directly; whether the user must exist is left to RestHelper.
            return restHelper.DeleteUser(sessionid, username);
        }
    }

    [DataContract(Namespace = "Selnomex.Tara.TaraWeb.Services")]
    public class User
    {
        /// <summary>
        /// IsRequired makes deserialization fail when the member is absent; Order fixes the
        /// element's position in the output.
        /// </summary>
        [DataMember(Name = "userName", Order = 0, IsRequired = true)]
        public string userName { get; set; }

        [DataMember(Name = "id", Order = 1, IsRequired = true)]
        public int id { get; set; }

        [DataMember(Name = "fullName", Order = 2, IsRequired = true)]
        public string fullName { get; set; }

        [DataMember(Name = "email", Order = 3, IsRequired = true)]
        public string email { get; set; }

        [DataMember(Name = "active", Order = 4, IsRequired = true)]
        public bool active { get; set; }

        /// <summary>
        /// EmitDefaultValue false omits the member while the list is null, so a user without
        /// workgroup data serializes with no Workgroups element.
        /// </summary>
        [DataMember(Name = "Workgroups", Order = 5, IsRequired = false, EmitDefaultValue = false)]
        public List<UsersWorkgroup> UsersWorkgroups { get; set; }
    }

    [DataContract(Namespace = "Selnomex.Tara.TaraWeb.Services")]
    public class UsersWorkgroup
    {
        /// <summary>
        /// Order values are only relative, so 50 to 52 serialize in the same order that 0 to 2
        /// would.
        /// </summary>
        [DataMember(Name = "workgroupName", Order = 50, IsRequired = true)]
        public string workgroupName { get; set; }

        [DataMember(Name = "id", Order = 51, IsRequired = true)]
        public int id { get; set; }

        [DataMember(Name = "role", Order = 52, IsRequired = true)]
        public string role { get; set; }
    }

    [DataContract(Namespace = "Selnomex.Tara.TaraWeb.Services")]
    public class Error
    {
        [DataMember(Name = "type", Order = 0, IsRequired = true)]
        public string type { get; set; }

        [DataMember(Name = "message", Order = 1, IsRequired = true)]
        public string message { get; set; }

        [DataMember(Name = "code", Order = 2, IsRequired = true)]
        public long code { get; set; }
    }

    [DataContract(Namespace = "Selnomex.Tara.TaraWeb.Services")]
    public class RestResponse
    {
        [DataMember(Name = "responseStatus", Order = 0, IsRequired = true)]
        public string responseStatus { get; set; }

        [DataMember(Name = "responseMessage", Order = 1, IsRequired = true)]
        public string responseMessage { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, an id of 0 and a null sessionId, Users, user or Errors are
        /// left out of the response.
        /// </summary>
        [DataMember(Name = "sessionId", Order = 2, IsRequired = false, EmitDefaultValue = false)]
        public string sessionId { get; set; }

        [DataMember(Name = "id", Order = 3, IsRequired = false, EmitDefaultValue = false)]
        public int id { get; set; }

        [DataMember(Name = "Users", Order = 4, IsRequired = false, EmitDefaultValue = false)]
        public List<User> Users { get; set; }

        [DataMember(Name = "user", Order = 5, IsRequired = false, EmitDefaultValue = false)]
        public User user { get; set; }

        /// <summary>
        /// Order 999 keeps Errors after every other member.
        /// </summary>
        [DataMember(Name = "Errors", Order = 999, IsRequired = false, EmitDefaultValue = false)]
        public List<Error> Errors { get; set; }
    }
}
