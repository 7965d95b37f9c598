/*
 * Renders a sysadmin-only utility page and offers a test action that raises an exception when
 * requested.
 */
using System;
using System.Net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using System.Web.Mvc;
using Resources;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class SysUtilsController :BaseController
    {
        // GET: SysUtils
        public ActionResult Index()
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            return View("Default");
        }

        [HttpGet]
        public ActionResult ExceptionTest()
        {
            // Always throws, using the localized message from the SysUtilsMVC resources, so this
            // action never returns a result.
            throw new Exception(SysUtilsMVC.ExMsg1);
        }

    }
}
