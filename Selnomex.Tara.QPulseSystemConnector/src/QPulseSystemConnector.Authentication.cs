using System.Linq;
using System.ServiceModel;
using Selnomex.Tara.Common;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;

namespace Selnomex.Tara.QPulseSystemConnector
{
    public partial class QPulseSystemConnector
    {
        #region Authentication

        /// <summary>
        /// Logs the user on to the QPulse server and hands back the session token that every later
        /// call sends. The logon goes to the first database connection the server offers.
        /// Credentials the server rejects (AuthenticationFailed, or a locked-out user) answer
        /// false; any other fault, or a server with no connection, is reported as an exception.
        /// </summary>
        private bool TryAuthenticate(IQPulseCore client, string userName, string password, string extSource, out string token)
        {
            token = null;
            try
            {
                var database = _qpServicePolicy.Execute(() => client.AvailableConnections())?.FirstOrDefault();
                if (database == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                        "No QPulse database connection available", "ExtSource:" + extSource);
                }

                token = _qpServicePolicy.Execute(() => client.Authenticate(userName, password, database));
            }
            catch (FaultException<ServiceFault> ex) when (ex.Detail?.FaultCode == ServiceFaultCode.AuthenticationFailed ||
                                                          ex.Detail?.FaultCode == ServiceFaultCode.UserLockedOut)
            {
                Log.Info("Logon to '" + extSource + "' as user '" + userName + "' refused: " + ex.Detail.FaultCode + " " + ex.Detail.Message);
                return false;
            }
            catch (FaultException<ServiceFault> ex)
            {
                throw new TaraUserException(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                    $"Error logging on to QPulse: {ex.Detail?.FaultCode} - {ex.Detail?.Message}",
                    $"ExtSource:{extSource};UserName:{userName}", ex);
            }

            return !string.IsNullOrEmpty(token);
        }

        #endregion
    }
}
