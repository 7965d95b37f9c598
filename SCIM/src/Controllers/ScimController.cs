/*
 * Base for the authorised SCIM controllers. It exposes the LoginContextDTO stored in the request's
 * "LoginContext" property, its ContextId, the configured SCIM external source, and integer id
 * parsing that throws on non-numeric input.
 */
using System.Web.Http;
using AuthLib.TaraWS;
using SCIM.Config;
using SCIM.Misc;


namespace SCIM.Controllers
{
	public class ScimController : ApiController
	{
		protected LoginContextDTO LoginContext {
			get {
				return ActionContext.Request.Properties["LoginContext"] as LoginContextDTO;
			}
		}

		protected string LoginContextId
		{
			get {
				return LoginContext.ContextId;
			}
		}

		protected string ExtSource
		{
			get {
				return ScimConfig.ScimExtSource;
			}
		}

		protected int GetId(string id)
		{
			return int.Parse(id);
		}
	}
}
