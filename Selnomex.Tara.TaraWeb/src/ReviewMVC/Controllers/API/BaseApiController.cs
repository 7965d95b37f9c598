/*
 * Serves as the base for the Web API controllers, giving them injected application services, the
 * login context lookup and URL helpers. AppManager, LoginContext and AntiCSRFValidator are set
 * through [Dependency] properties, and BSManager picks the local or remote business-service
 * interface on each access. FindLoginContext returns the injected session context or looks one up
 * by id. When it looks one up, it sets the thread culture and validates the trusted client against
 * ServiceRef. ToRelativeUrl resolves "~" paths by combining StripQuery with GetVirtualRootPath,
 * and PerformAntiCSRFValidation checks the current request.
 */
using System;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Http;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public class BaseApiController : ApiController
    {
        // ReSharper disable once InconsistentNaming
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [Dependency]
        public AppManager AppManager { get; set; }

        [Dependency]
        public LoginContext LoginContext { private get; set; }

        [Dependency]
        public AntiCSRFValidator AntiCSRFValidator { get; set; }

        public BSInterface.BSInterface BSManager
        {
            get
            {
                // Evaluated on every access, so a change to LoopbackMode affects later calls.
                return (AppManager.LoopbackMode) ? AppManager.LocalBSInterface : AppManager.BSInterface;
            }
        }

        public string ServiceRef
        {
            get
            {
                var appPath = HttpContext.Current.Request.ApplicationPath;
                // At the site root the application path is "/", so it is emptied. Substring(1)
                // then drops only the leading slash: "/api/x" gives "api/x". Under "/review",
                // "/review/api/x" also gives "api/x".
                if (appPath == "/")
                {
                    appPath = "";
                }
                return HttpContext.Current.Request.FilePath.Substring(appPath.Length + 1);
            }
        }

        // Retrieve the login context of the current session
        protected LoginContext FindLoginContext(string loginContextId)
        {
            // A null, empty or whitespace id returns the injected context without setting the
            // culture or validating the trusted client.
            if (string.IsNullOrWhiteSpace(loginContextId))
            {
                return LoginContext;
            }
            // Find the specific login context
            var lc = AppManager.FindLoginContext(HttpContext.Current, loginContextId, true);
            log.Debug("Found context id " + loginContextId);

            // The culture is set from the found subject before the trusted-client check runs
            // against the current ServiceRef.
            CultureSwitch.SetThreadCulture(lc.SubjectDTO.CultureName, AppManager.CultureConfig);
            BSManager.ValidateTrustedClient(lc, ServiceRef);

            return lc;
        }

        /// <summary>
        ///     Convert a possibly relative url to an absolute reference based on
        ///     the current HttpContext or HttpConfiguration.
        /// </summary>
        [NonAction]
        public string ToRelativeUrl(string contentPath)
        {
            if (string.IsNullOrEmpty(contentPath))
            {
                throw new ArgumentNullException("contentPath");
            }

            var relativeUrl = contentPath;
            // Paths that do not start with '~' are returned unchanged.
            if (contentPath[0] == '~')
            {
                string query;
                // The query is removed before VirtualPathUtility.ToAbsolute and appended
                // afterwards. With root "/app/", "~/a/b?x=1" becomes "/app/a/b?x=1".
                contentPath = StripQuery(contentPath, out query);
                var newUrl = System.Web.VirtualPathUtility.ToAbsolute(contentPath, GetVirtualRootPath(Request));
                relativeUrl = newUrl;
                if (!string.IsNullOrEmpty(query))
                {
                    relativeUrl += query;
                }
            }

            return relativeUrl;
        }

        /// <summary>
        ///     Returns the virtual root path from the request context
        ///     or Request.HttpConfiguration.
        /// </summary>
        [NonAction]
        public static string GetVirtualRootPath(HttpRequestMessage request)
        {
            string virtualPathRoot;
            var requestContext = request.GetRequestContext();
            // The request context's root is preferred, and the configuration is used only when
            // there is no request context.
            if (requestContext != null)
            {
                virtualPathRoot = requestContext.VirtualPathRoot;
            }
            else
            {
                var httpConfiguration = request.GetConfiguration();
                if (httpConfiguration == null)
                {
                    throw new ArgumentNullException("HttpConfiguration");
                }
                virtualPathRoot = httpConfiguration.VirtualPathRoot;
            }

            // The root is normalized to start and end with '/'. A null root gives "/", and "app"
            // gives "/app/".
            if (virtualPathRoot == null)
            {
                virtualPathRoot = "/";
            }

            if (!virtualPathRoot.StartsWith("/", StringComparison.Ordinal))
            {
                virtualPathRoot = "/" + virtualPathRoot;
            }
            if (!virtualPathRoot.EndsWith("/", StringComparison.Ordinal))
            {
                virtualPathRoot += "/";
            }

            return virtualPathRoot;
        }

        /// <summary>
        ///     Strips a querystring into a string
        ///     from a passed in URL.
        ///     The passed in path is modified to
        ///     strip the query string.
        /// </summary>
        [NonAction]
        public static string StripQuery(string path, out string query)
        {
            // Only the first '?' splits the path, and the query keeps the '?'. "a?b?c" gives path
            // "a" and query "?b?c". With no '?', query is null.
            var index = path.IndexOf('?');
            if (index >= 0)
            {
                query = path.Substring(index);
                return path.Substring(0, index);
            }
            query = null;
            return path;
        }

        [NonAction]
        public virtual void PerformAntiCSRFValidation()
        {
            // The current request is wrapped as an HttpRequestBase, which is the type the
            // validator accepts.
            System.Web.HttpRequestBase request =
                new System.Web.HttpRequestWrapper(System.Web.HttpContext.Current.Request);

            AntiCSRFValidator.ValidateRequest(request);

        }
    }
}
