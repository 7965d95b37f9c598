/*
 * Builds the sysadmin-only system information page and checks the user's licenses to decide
 * whether the view should carry a license warning flag. Non-sysadmins get 403.
 */
using System.Web.Mvc;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;
using System.Net;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class SystemInfoController : BaseController
    {
        [Route("admin/SystemInfo")]
        public ActionResult Index()
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            // The warning flag keeps its default unless the license check below sets it, and the
            // model is then passed to the shared Default view.
            SystemInfoViewModel systemInfoModel = new SystemInfoViewModel();
            // The warning shows only when the user is licensed for PleaseCompose but not for
            // SelleTra.
            if (BSManager.LicenseFiles.IsPleaseComposeLicensedForCurrentUser(LoginContext) 
                && !BSManager.LicenseFiles.IsSelleTraLicensedForCurrentUser(LoginContext))
            {
                systemInfoModel.ToShowLicenseWarning = true;
            }
            return View("Default", systemInfoModel);
        }
    }
}
