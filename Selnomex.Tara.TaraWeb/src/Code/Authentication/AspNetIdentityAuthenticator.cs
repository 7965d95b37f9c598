/*
 * Implements the single-sign-on authenticator contract on top of ASP.NET membership. Authenticate
 * asks System.Web.Security.Membership for the current user and logs the provider, HTTP identity
 * and thread principal it finds. Init, AddLoginMethod and RedirectAfterLogout take no action, so
 * no state is kept between calls.
 */
using System;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using System.Web;
using log4net;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    /// <summary>
    /// Because it implements ISingleSignOn, AuthenticationManager.AuthenticatorSupportsSso reports
    /// true for it, and InvokeAuthenticator will call Authenticate.
    /// </summary>
    public class AspNetIdentityAuthenticator : IAuthenticator, ISingleSignOn
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public void Init(Selnomex.Tara.SystemConnectorCommon.Config.Authenticator config, string configDir)
        {
        }

        public void AddLoginMethod(Selnomex.Tara.SystemConnectorCommon.Config.LoginMethod lm)
        {
        }

        public UserLoginDetails Authenticate(HttpContextBase context, LoginMethod loginMethod)
        {
            log.Debug("Current membership provider is " + System.Web.Security.Membership.Provider.Name);
            log.Debug("Current HTTP user from context is " + context.User.Identity.Name);

            System.Web.Security.MembershipUser user;
            // Any exception from the membership API is logged at debug level and treated like
            // having no current user, so the failure does not propagate to the caller.
            try
            {
                user = System.Web.Security.Membership.GetUser();
            }
            catch (Exception e)
            {
                log.Debug("Unable to load membership api", e);
                user = null;
            }

            // A null result ends the attempt; AuthenticationManager.InvokeAuthenticator reads a
            // null UserLoginDetails as no user logged in and returns null itself.
            if (user == null)
            {
                log.Debug("Membership User was null");
                return null;
            }

            log.Debug("user is " + user.UserName + " with a user principal of " +
                      Thread.CurrentPrincipal.Identity.Name +
                      " and authentication status is " +
                      Thread.CurrentPrincipal.Identity.IsAuthenticated);

            // Joins the provider name and user name, e.g. provider "P" and user "jo" give "P:jo";
            // the value is only written to the debug log.
            string extRef = System.Web.Security.Membership.Provider.Name + ":" + user.UserName;
            log.Debug("Will form extref as " + extRef);

            return null;
        }
        public void RedirectAfterLogout(HttpContextBase context)
        {
        }
    }
}
