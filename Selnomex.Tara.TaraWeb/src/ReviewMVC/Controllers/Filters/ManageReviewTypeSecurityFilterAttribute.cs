using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters
{
    /// <summary>
    /// Lets a review type be saved only by a sysadmin or an administrator of its workgroup: the
    /// stored type's workgroup when the [ReviewTypeId] value names one, else the posted
    /// WorkgroupId of the new type. Anyone else gets 403.
    /// </summary>
    public class ManageReviewTypeSecurityFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var controller = filterContext.Controller as BaseController;
            if (controller == null || controller.LoginContext == null)
            {
                filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
                return;
            }

            int? reviewTypeId = SecurityFilterValues.ToId(SecurityFilterValues.FindMarkedValue(filterContext.ActionDescriptor.GetParameters(),
                filterContext.ActionParameters, typeof(ReviewTypeIdAttribute)));
            int? workgroupId;
            if (reviewTypeId.HasValue)
            {
                var reviewType = controller.BSManager.GetReviewType(controller.LoginContext, reviewTypeId.Value);
                workgroupId = reviewType?.WorkgroupId;
            }
            else
            {
                workgroupId = SecurityFilterValues.ToId(filterContext.HttpContext.Request["WorkgroupId"]);
            }

            if (!workgroupId.HasValue
                || !controller.BSManager.Authorization.IsSysadminOrWorkgroupAdmin(controller.LoginContext, workgroupId.Value))
            {
                filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
                return;
            }

            base.OnActionExecuting(filterContext);
        }
    }
}
