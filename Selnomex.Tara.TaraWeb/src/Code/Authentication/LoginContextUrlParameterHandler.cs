/*
 * Rejoins an existing login context named by the logincontextid request parameter. The context is
 * looked up through AppManager.FindLoginContext and duplicated with
 * BSInterface.DuplicateLoginContext. A missing parameter, cache entry or duplicate gives SsoFail,
 * so the automatic login chain moves on.
 */
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    public class LoginContextUrlParameterHandler
    {
        internal static AutomaticLoginResult Login(HttpContextBase context, AppManager appMgr, BSInterface.BSInterface bsMgr)
        {
            var logincontextid = context.Request["logincontextid"];

            if (Utils.StringIsEmpty(logincontextid))
            {
                return AutomaticLoginResult.SsoFail(null);
            }

            log.Debug("Attempting to connect to existing loginContext");

            // get the login context from the cache if its still there
            LoginContext lcFromCache = appMgr.FindLoginContext(
                context.ApplicationInstance.Context,
                logincontextid,
                false);

            if (lcFromCache == null)
            {
                log.Debug("Unable to locate login context with the given id");
                return AutomaticLoginResult.SsoFail(null);
            }

            // create a nominally distinct login context suitable for use on concurrent requests
            LoginContext lc = bsMgr.DuplicateLoginContext(lcFromCache);

            if (lc == null)
            {
                return AutomaticLoginResult.SsoFail(null);
            }


            // No login method is attached to this success, because the user was already logged in
            // under the cached context.
            return AutomaticLoginResult.Success(null, AuthenticationType.Other, lc);
        }
        static private readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    }
}
