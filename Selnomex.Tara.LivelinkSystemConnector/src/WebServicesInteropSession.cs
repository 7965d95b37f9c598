/*
 * Keeps the authentication token and username of a user logged on through the web services, and
 * lets the connector read them back from the abstract session type.
 */
using Selnomex.Tara.LivelinkSystemConnector.CWS;

namespace Selnomex.Tara.LivelinkSystemConnector
{
    internal class WebServicesInteropSession : AbstractLivelinkInteropSession
    {
        private OTAuthentication OTAuthentication;
        private string _userName;

        public WebServicesInteropSession(string userName, string authenticationToken)
        {
            OTAuthentication = new OTAuthentication()
            {
                AuthenticationToken = authenticationToken
            };
            _userName = userName;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the session was built by another subclass.
        /// </summary>
        public static OTAuthentication GetOTAuthentication(AbstractLivelinkInteropSession session)
        {
            return ((WebServicesInteropSession)session).OTAuthentication;
        }

        public static string GetUserNameForSession(AbstractLivelinkInteropSession session)
        {
            return ((WebServicesInteropSession)session)._userName;
        }

    }
}
