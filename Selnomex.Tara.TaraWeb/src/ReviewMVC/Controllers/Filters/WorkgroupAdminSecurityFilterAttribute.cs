using System.Net;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters
{
    /// <summary>
    /// Lets an action run only for a sysadmin or an administrator of the workgroup its
    /// "workgroupId" parameter names; anyone else, or a request without a workgroup, gets 403.
    /// </summary>
    public class WorkgroupAdminSecurityFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var controller = filterContext.Controller as BaseController;
            int? workgroupId = SecurityFilterValues.ToId(SecurityFilterValues.FindNamedValue(filterContext.ActionParameters, "workgroupId"));
            if (controller == null || controller.LoginContext == null || !workgroupId.HasValue
                || !controller.BSManager.Authorization.IsSysadminOrWorkgroupAdmin(controller.LoginContext, workgroupId.Value))
            {
                filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
                return;
            }

            base.OnActionExecuting(filterContext);
        }
    }
}
