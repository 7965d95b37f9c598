using System.ServiceModel;
using System.ServiceModel.Web;

namespace Selnomex.Tara.TaraWeb.Services
{
    /// <summary>
    /// REST contract of the user-provisioning service, served at Services/v1_0.svc. Every value
    /// comes in the query string, so a value left out reaches RestHelper as null and is answered
    /// there with its own error rather than with an unmatched URL.
    /// </summary>
    [ServiceContract(Namespace = "Selnomex.Tara.TaraWeb.Services")]
    public interface v1_0Interface
    {
        /// <summary>
        /// Logs in as the system administrator for a trusted client; the answer carries the
        /// session id the other calls take.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "login?accesskey={accessKey}")]
        RestResponse Login(string accessKey);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "user?sessionid={sessionid}&username={username}&fullname={fullname}&email={email}&active={active}")]
        RestResponse CreateUser(string sessionid, string username, string fullname, string email, string active);

        [OperationContract]
        [WebGet(UriTemplate = "user?sessionid={sessionid}&username={username}")]
        RestResponse GetUser(string sessionid, string username);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "user/activate?sessionid={sessionid}&username={username}")]
        RestResponse ActivateUser(string sessionid, string username);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "user/deactivate?sessionid={sessionid}&username={username}")]
        RestResponse DeactivateUser(string sessionid, string username);

        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "user?sessionid={sessionid}&username={username}")]
        RestResponse DeleteUser(string sessionid, string username);
    }
}
