/*
 * Serves sysadmin-only pages about logged-on users: Index renders the Default view, and UsersInfo
 * turns an encrypted id into a login-context id for the _UserInfo partial. Both actions answer 403
 * to anyone who is not a sysadmin.
 */
using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Extensions;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class LoggedOnUsersController : BaseController
    {
        [Route("admin/LoggedOnUsers")]
        // GET: LoggedOnUsers
        public ActionResult Index()
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            return View("Default");
        }

        [HttpGet]
        public ActionResult UsersInfo(string id)
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            // The id arrives encrypted, and both keys are built from the current session's
            // ContextId and subject reference, so decryption is tied to the viewer's own login
            // context.
            LoggedOnUserViewModel loggedOnUserViewModel = new LoggedOnUserViewModel
            {
                LoginContextId = id.Decrypt("i" + LoginContext.ContextId + "d", "neg" + LoginContext.SubjectExtSourceDTO.SubjectRef + "aedi")
            };
            return PartialView( "_UserInfo", loggedOnUserViewModel);
        }
    }
}
