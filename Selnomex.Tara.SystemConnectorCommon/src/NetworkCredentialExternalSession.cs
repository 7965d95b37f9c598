/*
 * Wraps a NetworkCredential as external session data tagged with its ext source. A static accessor
 * reads the credential back out.
 */
using Selnomex.Tara.BSInterface;
using System.Net;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Conccrete implemetation of AbstactExternalSessionData to store NetworkCredentials
    /// </summary>
    public class NetworkCredentialExternalSession : AbstractExternalSessionData
    {
        protected NetworkCredential Credential;

        public NetworkCredentialExternalSession(string extSource, NetworkCredential credential) : base(extSource)
        {
            Credential = credential;
        }

        public static NetworkCredential GetCredential(AbstractExternalSessionData sessionData)
        {
            // The cast throws InvalidCastException when sessionData is a different subclass of
            // AbstractExternalSessionData.
            return ((NetworkCredentialExternalSession)sessionData).Credential;
        }
    }
}
