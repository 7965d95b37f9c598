/*
 * First step of the automatic login chain: in offline mode it logs in the offline client through
 * BSInterface. Outside offline mode, or when that login yields null, it returns SsoFail so the
 * later handlers run.
 */
using System.Reflection;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    public class OlcHandler
    {
        static private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        internal static AutomaticLoginResult Login(BSInterface.BSInterface bsMgr)
        {
            if (!bsMgr.IsInOfflineMode())
            {
                return AutomaticLoginResult.SsoFail(null);
            }

            LoginContext lc = bsMgr.LoginOfflineClient();

            if (lc == null)
            {
                return AutomaticLoginResult.SsoFail(null);
            }

            log.Debug("OLC Login");
            return AutomaticLoginResult.Success(null, AuthenticationType.Other, lc);
        }

    }
}
