using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    // SystemConnector must implement this if it wants to offer a remember me option for external users.
    // The two methods are: 1) when the user indicates 'remember me' then GetLoginToken should be called to generate a token which will be handed to the client to store for a short while.
    // 2) when the client need to restore the user session or for example for a url-args login then Login should be called to have the connector validate the token and login the client.
    // (The token will contain the username amongst other embedded or encrypted info. It will not contain password info since such a token could last for perhaps 30 days.)
    //
    // Example use-case: if the connector deals with an external source user type, the remember-me token should be validated and a user (preferably fetched
    // though a service layer) should be checked towards known Tara users. If the user does not exist it should be created on-the-fly (eg save(new).)
    public interface IRememberMe
    {
        // Return null if the given interval never expires/non applicable.
        string GetLoginToken(SubjectDTO subjectDto, SubjectExtSourceDTO subjectExtSourceDto, TimeSpan expiryInterval);

        // Returns false if the token can't be verified/is not valid anymore
        bool Login(string token, out AbstractExternalSessionData externalSession, out string userName);

        // Verifies that a given password reset token is still valid - this can be used by an external source to check if an HTML reset page should be presented.
        bool VerifyPasswordResetToken(string tokenStr);

        // This one will return the username embedded inside a password reset token - using it before calling VerifyPasswordResetToken could lead to a security hole.
        string GetUsernameFromToken(string tokenStr);
    }
}
