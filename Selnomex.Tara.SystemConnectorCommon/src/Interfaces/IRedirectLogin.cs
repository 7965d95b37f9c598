using System;
using System.Web;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    // SystemConnectors must implement this interface if they want to be able to redirect users
    // to the external auth server in order to log them in.
    public interface IRedirectLogin
    {
        // This returns the URL where the authentication process can be initiated.
        //
        // Called after classic action and extended action control in Tara UI.
        // 
        // (After the server has:
        //   o returned CheckPasswordStatus() saying we need external authentication to continue 
        //   o recorded requested screen in Browser Session Data.)
        //
        // When user is redirected to this URL (typically via script or ASPX page) the SystemConnector is
        // expected to log the user in and take any subsequent action needed to restore the user to the destination
        // they originally trying to reach (for example the originally subject/action they had run in the Tara UI.)
        //
        // This can be implemented in any of these ways:
        //   1. Implement a 'UserConnection.aspx' page within the integration extension assemblies that handles the remote user authentication flow.
        //   2. Provide an 'index.htm' page with embedded script that handles user redirect to remote server and executes the ExternalAuthenticate2 call to Tara.
        //   3. Use a 'websocket' client initiated connection (from the login page) and use the sync.eventing plugin to send the auth result to the IRedirectLogin.GetPostLoginRedirectUrl() function used by the client URL.
        //
        // (When integrating with SSB, the client session is restored by the SSB login page so your External Auth Page needs to call back to the AEB Server with
        //  appObjectKind=client/appObjectId=sessionId URL args - see the TaraCommonWebService.clientSessionKeepalive Tara EPI call.
        //  Also, if not using a websocket connection, you will need to make the user end up back at the SSB RestoreSession page by adding
        //  sessionkind=client/sessionid=[Tara client session id] to the GetSsoLoginUrl.)
        Uri GetSsoLoginUrl(HttpContextBase context, LoginMethod loginMethod);


        /// <summary>
        /// This returns a Url to redirect the browser to to resume Tara functionality once external authentication has completed.
        /// Called by client redirect handling after external authentication has completed for this user (CheckPasswordStatus returned -2).
        /// The implementation should not take any action beyond forming the destination URL (the calling code may do additional actions).
        /// If this is not implemented, the Url used by the calling code will be /LoginRedirect.aspx
        /// </summary>
        string GetPostLoginRedirectUrl(HttpContextBase context, LoginMethod loginMethod);
    }
}
