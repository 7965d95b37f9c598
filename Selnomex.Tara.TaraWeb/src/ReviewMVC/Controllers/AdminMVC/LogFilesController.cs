/*
 * Admin pages for server log files. Both actions return 403 Forbidden unless the caller is a
 * system administrator. Index renders the log file view with a combined date-time format.
 * ViewLogFileContent returns one file's content as a download.
 */
using System;
using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class LogFilesController : BaseController
    {
        [HttpGet]
        [Route("admin/LogFiles")]
        public ActionResult Index()
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            // The format is the culture's display date format, a space, then its display time
            // format; for example "dd.MM.yyyy" and "HH:mm" give "dd.MM.yyyy HH:mm".
            var logFilesModel = new LogFilesViewModel()
            {
                DateTimeFormat = AppManager.BSInterface.Cultures.GetCulture().DisplayDateFormat + " " +
                                 AppManager.BSInterface.Cultures.GetCulture().DisplayTimeFormat
            };
            return View(ViewNames.LogFiles, model: logFilesModel);
        }

        [HttpGet]
        public ActionResult ViewLogFileContent(string fileName)
        {
            if (!AppManager.BSInterface.Authorization.IsSysAdmin(LoginContext))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            try
            {
                var content = BSManager.GetLogFileContent(LoginContext, fileName);
                // The content is served as plain text, with the requested name as the download
                // file name.
                return File(content, "text/plain", fileName);
            }
            catch (Exception ex)
            {
                // The failure is logged with the file name, and the bare throw rethrows it with
                // its original stack trace.
                Logger.Error($"ViewLogFileContent failed for file {fileName} due to {ex.Message}");
                throw;
            }
        }
    }
}
