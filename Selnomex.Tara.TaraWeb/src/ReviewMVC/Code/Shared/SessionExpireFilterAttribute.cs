using Selnomex.Tara.TaraWeb.Code;
using System.Web;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared
{
	public class SessionExpireFilterAttribute : ActionFilterAttribute
	{
		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			HttpContext ctx = HttpContext.Current;

			// redirect to the login page if the session holds no login context
			if (SessionUtils.GetLoginContext(ctx.Session) == null)
			{
				filterContext.Result = new RedirectResult("~/Public/LoginPage.aspx");
				return;
			}

			base.OnActionExecuting(filterContext);
		}
	}
}
