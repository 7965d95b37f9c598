/*
 * Serves sysadmin-only trusted-client pages: Index renders the Default view, and ClientsInfo
 * returns the _ClientInfo partial for one client. Both actions answer 403 to anyone who is not a
 * sysadmin.
 */
using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class TrustedClientsController : BaseController
    {
        [Route("admin/TrustedClients")]
        public ActionResult Index()
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            return View("Default");
        }

        [HttpGet]
        public ActionResult ClientsInfo(int? id)
        {

            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            // The nullable id is copied unchanged into ObjectId, so a request without an id yields
            // a model with no object set.
            TrustedClientViewModel trustedClientViewModel = new TrustedClientViewModel
            {
                ObjectId = id
            };
            return PartialView("_ClientInfo", trustedClientViewModel);
        }
    }
}
