/*
 * Serves the password encryption admin page, the "Default" view, to system administrators only;
 * any other caller gets 403 Forbidden.
 */
using System.Net;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class PasswordEncryptionController : BaseController
    {
        // GET: PasswordEncryption
        [Route("admin/PasswordEncryption")]
        public ActionResult Index()
        {
            if(!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            return View("Default");
        }
    }
}
