/*
 * Serves the admin system alert page and its pop-up partial view. Each action first checks that
 * the login is a system administrator and answers 403 otherwise. It then builds a
 * SystemAlertViewModel whose DateTimeFormat joins the culture's display date and time formats with
 * a space.
 */
using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class SystemAlertController : BaseController
    {
        /// <summary>
        /// The model carries only the culture's date and time display format joined by a space.
        /// </summary>
        [Route("admin/SystemAlert")]
        public ActionResult Index()
        {
            // The rights check comes before any culture lookup, so a non-admin gets only the
            // status code.
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            var systemAlertModel = new SystemAlertViewModel()
            {
                DateTimeFormat = AppManager.BSInterface.Cultures.GetCulture().DisplayDateFormat + " " +
                                 AppManager.BSInterface.Cultures.GetCulture().DisplayTimeFormat
            };

            return View("Default", systemAlertModel);
        }

        /// <summary>
        /// To be used for pop up display
        /// </summary>
        [HttpGet]
        public ActionResult Message(int? id)
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            // The id is passed on unchecked; it stays null when the request has none, and nothing
            // here confirms that such an alert exists.
            var systemAlertModel = new SystemAlertViewModel()
            {
                ObjectId = id,
                DateTimeFormat = AppManager.BSInterface.Cultures.GetCulture().DisplayDateFormat + " " +
                                 AppManager.BSInterface.Cultures.GetCulture().DisplayTimeFormat
            };
            // A partial view renders without the site layout, which suits its insertion into a
            // pop-up.
            return PartialView("_Message", systemAlertModel);
        }
    }
}
