using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Lets a connector fetch content as a privileged account when the real user has read-only
    /// rights at the source.
    /// </summary>
    public interface ISuperUserCheckout
    {
        // this determines whether our install will use a special super-user for checkout events
        // one example where this is required is if the user is given read-only permissions to the source location/system
        // we will then first use this super-user to checkout the required content and use the real user for rest of the work
        bool UsesSuperUserForCheckout(LoginContext loginContext, string extsource);
    }
}
