namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    /// <summary>
    /// Outcome of an automatic login attempt, telling the login page what to show next.
    /// </summary>
    public enum SsoStatus
    {
        // Logged in; the login context is set.
        Success,
        // The login method needs the user's name and password: show the login box.
        LoginPage,
        // The browser was sent to the single sign-on page of the login method.
        Redirect,
        // Several login methods and none chosen: show the list of login sources.
        LoginSourceSelector,
        // No login method logged the user in.
        SsoFail
    }

    /// <summary>
    /// How a successful login was authenticated.
    /// </summary>
    public enum AuthenticationType
    {
        NotLoggedIn,
        // Single sign-on through an authenticator.
        Sso,
        // The remember-me cookie's login token.
        RememberMe,
        // Offline client, login context id, or user name and password given with the request.
        Other
    }
}
