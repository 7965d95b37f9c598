/*
 * Remembers the login source and authenticator a user last chose, plus two user arguments, in a
 * comma-separated HttpOnly cookie with the latest possible expiry. ExtractSysconCookie reads it
 * back only when more than one login method exists, and ClearSysconCookie removes it by sending an
 * expired copy.
 */
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.BSInterface;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using log4net;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
    internal class SysconCookie
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        const string SYSCONCOOKIE = "TARA.SYSCON";

        public string ExtSource;
        public string UserArg1;
        public string UserArg2;
        public string Authenticator;

        internal static SysconCookie ExtractSysconCookie(BSInterface.BSInterface bsMgr, AppManager appMgr, HttpRequestBase request, List<LoginMethod> loginMethods)
        {
            // With a single login method there is nothing to preselect, so the cookie is ignored.
            if (loginMethods.Count == 1)
                return null;

            HttpCookie cookie = request.Cookies[SYSCONCOOKIE];
            if (cookie == null)
                return null;
          
            string cookieValue = cookie.Value;
            // A null cookie value is treated like an empty one.
            string[] cookieStrings = cookieValue == null ? new[] { "" } : cookieValue.Split(',');
            if (cookieStrings.Length == 0 || string.IsNullOrEmpty(cookieStrings[0]))
            {
                log.Warn("Syscon cookie was set but had no value");
                return null;
            }

            // Parts map by position to source, authenticator, then the optional first and second
            // user argument. Example: S,A,u, splits into four parts, giving UserArg1 u and
            // UserArg2 an empty string.
            SysconCookie sc = new SysconCookie
            {
                ExtSource = cookieStrings[0],
                Authenticator = cookieStrings[1],
                UserArg1 = cookieStrings.Length >= 3 ? cookieStrings[2] : null,
                UserArg2 = cookieStrings.Length == 4 ? cookieStrings[3] : null
            };

            return sc;
        }

        internal static void WriteSysconCookie(HttpContextBase context, LoginMethod lm, string userArg1, string userArg2)
        {
            // Nothing is written when the login method, its source or its authenticator is
            // missing; null user arguments become empty fields.
            if (lm == null || lm.Authenticator == null || lm.ExtSource == null)
                return;

            HttpCookie cookie = new HttpCookie(SYSCONCOOKIE)
            {
                Expires = DateTime.MaxValue,
                Value = lm.ExtSource + "," + lm.Authenticator + "," + userArg1 + "," + userArg2,
                HttpOnly = true
            };
            context.Response.Cookies.Add(cookie);
        }

        internal static void ClearSysconCookie(HttpContextBase context)
        {
            var cookie = new HttpCookie(SYSCONCOOKIE) { Expires = DateTime.Now.AddDays(-1) };
            context.Response.SetCookie(cookie);//Deletes cookie (by overwriting it with an expired cookie)
        }
    }
}
