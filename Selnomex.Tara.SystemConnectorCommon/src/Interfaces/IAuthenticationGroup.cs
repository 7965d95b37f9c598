namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Authenticators can implement this interface to make
    /// java like syntatic "groups" of memberships. 
    /// This is designed to allow a single unified login method to be seen as having more
    /// than one member ExtSource
    /// </summary>
    public interface IAuthenticationGroup
    {
        /// <summary>
        /// Returns the list of authentication methods, including this one,
        /// that assignees of subtasks are able to search by.
        /// If the authentication method is not known, returns null
        /// </summary>
        /// <param name="extSource"></param>
        /// <returns></returns>
        string[] GetRelatedExtSources(string extSource);
    }
}
