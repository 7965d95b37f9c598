/*
 * Logs a user in from username and password, or token, request fields, as one step of
 * AutomaticLoginHandler's internal chain. A missing username gives SsoFail so the chain moves on.
 * Otherwise the back-end Login result decides between Success and SsoFail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    public class ExplicitPasswordHandler
    {
        internal static AutomaticLoginResult Login(HttpContextBase context, BSInterface.BSInterface bsMgr, List<LoginMethod> relevantLoginMethods)
        {
            // The username field gates both password and token modes: without it no login is
            // tried, even when a token is sent.
            if (Utils.StringIsEmpty(context.Request["username"]))
            {
                return AutomaticLoginResult.SsoFail(null);
            }

            var username = context.Request["username"];
            var password = context.Request["password"];
            var token = context.Request["token"];
            var extsource = context.Request["extsource"];
            var authenticator = context.Request["authenticator"];
            string userarg1;
            string userarg2;
            if (Utils.StringIsEmpty(extsource))
            {
                // Without an extsource field the native user source is used and any userarg fields
                // are ignored.
                extsource = "SelleTra:NativeUser";
                userarg1 = null;
                userarg2 = null;
            }
            else
            {
                userarg1 = context.Request["userarg1"];
                userarg2 = context.Request["userarg2"];
            }

            // The matching method only labels the result; lm is null when no method in the list
            // has this authenticator and source, and the login is still attempted.
            LoginMethod lm = relevantLoginMethods.FirstOrDefault(o => o.Authenticator == authenticator && o.ExtSource == extsource);

            LoginContext lc;
            // A non-empty token takes precedence over the password, and in that mode username,
            // password and userargs are not passed to the back-end.
            if (string.IsNullOrEmpty(token))
            {
                log.Debug("trying to log in as " + username);
                lc = bsMgr.Login(extsource, //The external subject source - claims made by this source will be trusted
                    username,  // subject ref, like a username
                    password, // password
                    userarg1, // user arg1
                    userarg2, // user arg2
                    authenticator // The class that will handle this request 
                    );
            }
            else
            {
                //simple authentication mode
                log.Debug("trying to log in with a token");
                lc = bsMgr.Login(extsource,
                    authenticator,
                    token);
            }


            if (lc == null)
            {
                return AutomaticLoginResult.SsoFail(lm);
            }

            return AutomaticLoginResult.Success(lm, AuthenticationType.Other, lc);
        }

        static private readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
