using Selnomex.Tara.BSInterface;
using System;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Extended UserLoginDetails to add login name and password.
    /// </summary>
    public class LoginDetails : AbstractExternalSessionData
    {
        public string LoginName;
        public string Password;

        public string UserArg1;
        public string UserArg2;


        /// <summary>
        /// Arbitrary External Session object e.g. NetworkCredentials, or a sharepoint site.
        /// Null if authenticator required to establish context (e.g., web login, or OAuth)
        /// </summary>
        public object ExternalSession;

        /// <summary>
        /// Arbitrary object that might be used by the authenticator to determined how these details are used.
        /// eg. For Web passed as HttpServerMethods
        /// </summary>
        public Object Server;


        /// <summary>
        /// extSource goes to the base session data unchanged. The other values are stored as given,
        /// and session may be null when the authenticator must build the context itself.
        /// </summary>
        public LoginDetails(string extSource, string loginName,
            string password, string userArg1, string userArg2,
            object session, object server) : base(extSource)
        {
            LoginName = loginName;
            Password = password;
            UserArg1 = userArg1;
            UserArg2 = userArg2;
            ExternalSession = session;
            Server = server;
        }
    }
}
