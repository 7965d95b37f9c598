using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Interface that needs to be implemented by SystemConnector in order to lookup a user based 
    /// on their user account setting.
    /// </summary>
    public interface IExternalUserEmailLookup
    {
        /// <summary>
        /// Returns the account name as a plain string for the given e-mail address.
        /// </summary>
        string GetUserAccountFromEmail(LoginContext loginContext, string extSource, string emailAddress);
    }
}
