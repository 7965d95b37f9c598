using System;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection;
using static Selnomex.Tara.TaraWeb.Code.Logging;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers
{
    /// <summary>
    /// Base for MVC controllers: the injected application manager and login context, the
    /// business-service interface to call, URL helper and error logging.
    /// </summary>
    public class BaseController : Controller
    {
        protected static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [Dependency]
        public AppManager AppManager { get; set; }

        /// <summary>
        /// The login context of the current session; null when the session has none.
        /// </summary>
        [Dependency]
        public LoginContext LoginContext { get; set; }

        public BSInterface.BSInterface BSManager
        {
            get
            {
                // In loopback mode calls go to the local interface instead of the remote one.
                return AppManager.LoopbackMode ? AppManager.LocalBSInterface : AppManager.BSInterface;
            }
        }

        /// <summary>
        /// Resolves a "~"-based path against the application root, e.g. "~/Main" gives "/app/Main".
        /// </summary>
        [NonAction]
        public string ToRelativeUrl(string contentPath)
        {
            if (string.IsNullOrEmpty(contentPath))
            {
                throw new ArgumentNullException("contentPath");
            }
            return Url.Content(contentPath);
        }

        /// <summary>
        /// Logs the error and returns its info; an empty ErrorId when logging gives none.
        /// </summary>
        [NonAction]
        public ErrorInfo HandleException(Exception ex)
        {
            var errInfo = AppManager.Logging.HandleException(ex, System.Web.HttpContext.Current);
            if (errInfo == null)
            {
                errInfo = new ErrorInfo();
                errInfo.ErrorId = "";
            }
            return errInfo;
        }
    }
}
