using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    // SystemConnectors must implement this interface if they want to be able to validate username + password credentials against 
    // their own userbase and integrate with Tara in this way.
    // Note this method does not actually create a Tara session (this is up to the Tara server: see ReviewServerLogic.ExternalLogin2).
    // It only returns a value to say whether the userbase has authenticated the given credentials successfuly.
    public interface IPasswordLogin
    {
        // By convention userArg1 and userArg2 are used as optional security verification parameters when authenticating
        // a potentially 'sensitive' user (eg sysadmin type users).
        // Return 'false' here to indicate that even though the credentials were verified, we should not start any session for this (or another) user
        // (eg user has successfully supplied password, but now we need them to provide an authentication code eg by e-mail or mobile device).
        // Assign externalSession to contain any external session object actually retrieved from the external service (challenge response sessions should
        // contain some token or other reference in their userInfo object that can be retrieved when they continue the login with this provider).
        bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2, out AbstractExternalSessionData externalSession);
    }
}
