using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    // SystemConnector must implement this if it wants to be able to impersonate an external user
    // (as opposed to getting the external user session through a password or remember-me login).
    // eg Used by SSB to perform actions on a user's behalf.
    //    Note: It's not really intended for actual external users to use directly.
    public interface IImpersonateLogin
    {
        /// <summary>
        /// Returns an external user session for the user with the given userName.
        /// </summary>
        /// <param name="extSource"></param>
        /// <param name="userName"></param>
        /// <param name="userArg1"></param>
        /// <param name="userArg2"></param>
        /// <param name="incomingExternalSession"></param>
        /// <returns></returns>
        AbstractExternalSessionData ImpersonateUser(string extSource, string userName, string userArg1, string userArg2,
            AbstractExternalSessionData incomingExternalSession);
    }
}
