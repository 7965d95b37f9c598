/*
 * Serves files from a physical root folder over HTTP. Get takes the root from route data,
 * GetPhysicalPath joins it with the request path and rejects any result outside the root, and the
 * file is returned as a read-only stream. Any failure, whether a rejected path or a missing file,
 * is logged and answered with 204 No Content.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;

using log4net;

namespace Selnomex.Tara.ServerJsRunner.SelfHost
{
    public class SelfHostController : ApiController
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public HttpResponseMessage Get(string root)
        {
            string fullPath = null;
            try
            {
                // The root parameter is overwritten by the route value, which the host sets as a
                // route default.
                root = (string)Request.GetRouteData().Values["root"];
                fullPath = GetPhysicalPath(root, Request.RequestUri.AbsolutePath);
                return new HttpResponseMessage
                {
                    Content = new StreamContent(File.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                };
            }
            catch (Exception ex)
            {
                Log.Error($"Invalid root: '{root}' or fullpath: '{fullPath}', Exception: {ex}");
                return new HttpResponseMessage(HttpStatusCode.NoContent);
            }
        }

        private string GetPhysicalPath(string root, string relativeWebPath)
        {
            // The trailing separator keeps a sibling such as C:\webx from matching root C:\web,
            // and GetFullPath resolves '..', so /a/../b.js under C:\web becomes C:\web\b.js and
            // passes.
            var basePath = Path.GetFullPath(root + Path.DirectorySeparatorChar);
            var fullPath = Path.GetFullPath(root + relativeWebPath);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException($"Path '{relativeWebPath}' is outside of root '{root}'");
            }

            return fullPath;
        }
    }
}
