using System;
using System.Web;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Single sign-on from Windows (NTLM / integrated) authentication done by the web server.
    /// </summary>
    public static class NTLMAuthenticator
    {
        /// <summary>
        /// Reads the DOMAIN\account name the web server put in LOGON_USER. The account name is the
        /// subject reference; a domain other than the login source of the login method (the
        /// directory the method stands for) is not accepted. Null means not signed in here.
        /// </summary>
        public static UserLoginDetails PerformAuthentication(HttpContextBase context, LoginMethod loginMethod)
        {
            string logonUser = context.Request.ServerVariables["LOGON_USER"];
            if (Utils.StringIsEmpty(logonUser))
            {
                return null;
            }

            string account = logonUser;
            int separator = logonUser.IndexOf('\\');
            if (separator >= 0)
            {
                string domain = logonUser.Substring(0, separator);
                if (!String.Equals(domain, ExtSourceObj.GetLoginSource(loginMethod.ExtSource), StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                account = logonUser.Substring(separator + 1);
            }

            return new UserLoginDetails() { SubjectRef = account };
        }
    }
}
