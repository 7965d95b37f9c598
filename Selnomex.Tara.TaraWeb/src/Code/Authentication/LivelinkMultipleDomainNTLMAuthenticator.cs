/*
 * Authenticates a web request from the Windows user name that the web server has already
 * established, and turns it into a backslash-joined subject reference; configuration, login-method
 * registration and the post-logout redirect do nothing.
 */
using log4net;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using System.Reflection;
using System.Web;

namespace Selnomex.Tara.TaraWeb.Code.Authentication
{
	public class LivelinkMultipleDomainNTLMAuthenticator : IAuthenticator, ISingleSignOn
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public void Init(Selnomex.Tara.SystemConnectorCommon.Config.Authenticator config, string configDir)
		{ 
		}
		
		public void AddLoginMethod(Selnomex.Tara.SystemConnectorCommon.Config.LoginMethod lm)
		{
		}

		public UserLoginDetails Authenticate(HttpContextBase context, Selnomex.Tara.SystemConnectorCommon.LoginMethod loginMethod)
		{
			// LOGON_USER is filled by the web server's Windows authentication and is empty for
			// anonymous requests.
			string srvarUserName = context.Request.ServerVariables["LOGON_USER"];
			if (Selnomex.Tara.Common.Utils.StringIsEmpty(srvarUserName))
			{
				// Returning null here means the request gives no login details.
				return null;
			}
			string[] refs = Selnomex.Tara.Common.Utils.SplitSubjectRef(srvarUserName);
			// Rejoins the first two parts of the split with a backslash. If the split yields
			// "CORP" and "jdoe", the reference is "CORP\jdoe".
			string userRef = refs[0] + "\\" + refs[1];
			return new UserLoginDetails() { SubjectRef = userRef };
		}

		public void RedirectAfterLogout(HttpContextBase context)
		{
		}
	}
}
