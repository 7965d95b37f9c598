/*
 * Contract for authenticators: set up from a config entry and a config directory, register login
 * methods, and redirect after logout.
 */
using System.Web;
using Selnomex.Tara.SystemConnectorCommon.Config;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    public interface IAuthenticator
    {
        void Init(Config.Authenticator config, string configDir);
        void AddLoginMethod(Config.LoginMethod lm);
        void RedirectAfterLogout(HttpContextBase context);
    }
}
