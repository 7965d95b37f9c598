using System.Web;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    // Used to in cases when you want to handle the app controller setup and auth flow entirely in the SystemConnector
    // Listed in _systemconnectors tablecell 'fullauth': empty-or--2--or--9. Authentication type "Single sign-on: Full setup and authentication by extension".
    // "FullAuth" is the parameter that AppController will use to decide whether it should get a combined DLL (this one) or a normal separated DLL.
    // This interface consolidates four existing interfaces and their behavior as per the single sign-on match of primary identifiers or create-new behavior.
    // Eg Will try find an existing user with matching identifiers and if no match is found it might create a new user.
    // (If not intended to create new users then try to find matches goes together with only logging in. Users will then have to be created in advance.)
    // To simplify configuration for a single-sign-on flow in the future, we don't assume that any of the primary identifiers will be settable
    // beforehand. Instead we are making certain they are not or empty strings, and that we compare them towards some value that we can set with configuration data.
    // Similarly, we assume that the service will return the email identifier, but that it can be compared agains some settable value.
    public interface ISingleSignOn
    {
        // This method methods will be called by AppController. 
        UserLoginDetails Authenticate(HttpContextBase context, LoginMethod loginMethod);
    }
}
