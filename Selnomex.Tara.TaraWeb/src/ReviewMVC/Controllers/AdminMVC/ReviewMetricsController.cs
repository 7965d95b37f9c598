/*
 * Returns the review metrics page to sysadmins or workgroup admins, and 403 Forbidden to anyone
 * else.
 */
using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewMetricsModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class ReviewMetricsController : BaseController
    {
        public ActionResult Index(int workgroupId = 0)
        {
            if (!AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(LoginContext, LoginContext.WorkgroupId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            // A workgroupId of 0 or the caller's own workgroup needs only the first check; any
            // other workgroup also requires admin rights there.
            if (workgroupId != 0 && workgroupId != LoginContext.WorkgroupId
                && !AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(LoginContext, workgroupId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            var model = new ReviewMetricsViewModel
            {
                BackUrl = Request?.UrlReferrer?.ToString().ToLower(),
                WorkgroupId = workgroupId
            };
            return View("Default", model);
        }
    }
}
