/*
 * Serves JSON Web API endpoints for system administrators: listing and deleting log files,
 * reporting host, database, connector, assembly and cache details, inspecting and ending logged-on
 * user sessions, and running system utilities. Each public action first resolves the caller's
 * LoginContext with FindLoginContext. It returns 403 Forbidden unless
 * AppManager.BSInterface.IsSysAdmin accepts that context, and only then calls BSManager or
 * AppManager. Private static helpers turn business DTOs and session records into API models and
 * display strings, which keeps formatting out of the actions. Logged-on user data comes from the
 * AppManager.WebLoginContexts dictionary, keyed by login context id.
 */
using log4net;
using log4net.Core;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Authorization;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.LogFileManagement;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.ReviewMVC.Extensions;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    /// <summary>
    /// Log file listing is built in stages: GetAllLogFiles fetches and date-filters the files, List
    /// sorts them, and LogFilesListApiModel receives the whole sorted list along with the requested
    /// page and page size.
    /// </summary>
    public class LogFilesController : BaseApiController
    {
        /// <summary>
        /// Static logger named after this class; in this file only Delete writes to it.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [ActionName("")]
        [HttpGet]
        public IHttpActionResult List(LogFileType? type = null, DateTime? from = null, DateTime? to = null, int? pageSize = null, int? page = null, string sortBy = "Date", string direction = "desc")
        {
            LoginContext loginContext = FindLoginContext(null);
            // The sys-admin check comes before any business call, so a non-admin caller gets 403
            // without the log files being listed.
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Missing query values fall back to LogFileType.None, page 1 and 10 items per page.
            var filterByType = type ?? LogFileType.None;
            var currentPage = page ?? 1;
            var currentPageSize = pageSize ?? 10;
            var allLogFiles = GetAllLogFiles(loginContext, filterByType, from, to);
            // Any direction other than "asc" in any letter case, null included, sorts descending,
            // and an unknown or null sortBy sorts by Date, so a bare request lists the newest
            // files first. ToList runs the deferred filter query once, before the list is handed
            // to the model.
            var logFiles = (direction?.ToLower() != "asc" ? allLogFiles.OrderByDescending(GetOrderBySelector(sortBy)) : allLogFiles.OrderBy(GetOrderBySelector(sortBy))).ToList();

            return Json(new LogFilesListApiModel(logFiles, currentPage, currentPageSize));
        }

        [ActionName("")]
        [HttpDelete]
        public IHttpActionResult Delete(string fileName)
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Any exception from the business layer is caught and logged with the file name and
            // message, and the caller gets 400 with the body "Fail"; success returns 200 with
            // "Success".
            try{
                BSManager.DeleteLogFile(loginContext, fileName);
                return Ok("Success");
            }catch (Exception ex)
            {
                Log.Error("Delete log file failed for " + fileName + " due to " + ex.Message);
                return BadRequest("Fail");
            }
        }

        /// <summary>
        /// Returns a key selector typed to object, so one OrderBy call can sort on string, enum,
        /// date or numeric columns. Matching ignores case, so "SIZE" picks Size, and a null or
        /// unknown name falls back to Date.
        /// </summary>
        private static Func<LogFileListItemApiModel, object> GetOrderBySelector(string columnName)
        {
            switch (columnName?.ToLower())
            {
                case "name":
                    return x => x.Name;
                case "type":
                    return x => x.Type;
                case "date":
                    return x => x.Date;
                case "size":
                    return x => x.Size;
                default:
                    return x => x.Date;
            }
        }

        /// <summary>
        /// Filters by type in the business layer, then by date range here. The Where and Select
        /// calls are deferred, so nothing is enumerated until the caller sorts and calls ToList.
        /// </summary>
        private IEnumerable<LogFileListItemApiModel> GetAllLogFiles(LoginContext loginContext, LogFileType filterByType, DateTime? from, DateTime? to)
        {
            IEnumerable<LogFileDTO> allFiles = BSManager.ListLogFiles(loginContext, filterByType);

            // Both bounds are compared in UTC and are inclusive, so a file whose LastUpdatedTime
            // equals from or to is kept. ToUniversalTime treats a value of unspecified kind as
            // local time.
            if(from.HasValue){
                DateTime utcFrom = from.Value.ToUniversalTime();
                allFiles = allFiles.Where(x => x.LastUpdatedTime.ToUniversalTime() >= utcFrom);
            }

            if(to.HasValue){
                DateTime utcTo = to.Value.ToUniversalTime();
                allFiles = allFiles.Where(x => x.LastUpdatedTime.ToUniversalTime() <= utcTo);
            }

            // Each item keeps the raw Date, Type and Size for sorting alongside the display
            // strings, so sorting never compares formatted text.
            return allFiles.Select(n => new LogFileListItemApiModel
            {
                Name = n.FileName,
                Date = n.LastUpdatedTime,
                DateForDisplay = FormatDateForDisplay(loginContext, n.LastUpdatedTime),
                Type = n.FileType,
                TypeForDisplay = FormatTypeForDisplay(n.FileType),
                Size = n.Size,
                SizeForDisplay = FormatSizeForDisplay(n.Size)
            });
        }

        /// <summary>
        /// Maps the three known log types to localised resource labels; every other value, None
        /// included, gets the Others label.
        /// </summary>
        private static string FormatTypeForDisplay(LogFileType type)
        {
            switch (type)
            {
                case LogFileType.WebUiLog:
                    return Resources.ReviewMVC.LogFiles_LogTypeWebUiLog;
                case LogFileType.ServiceLog:
                    return Resources.ReviewMVC.LogFiles_LogTypeServiceLog;
                case LogFileType.DocPreparationLog:
                    return Resources.ReviewMVC.LogFiles_LogTypeDocPreparationLog;
                default:
                    return Resources.ReviewMVC.LogFiles_LogTypeOthers;
            }
        }

        /// <summary>
        /// Rounds up to whole kilobytes with thousands grouping. For example, 1,500 bytes gives
        /// 1.46 and so "2 KB", 0 bytes gives "0 KB", and 2,048,000 bytes gives "2,000 KB" under a
        /// culture that uses comma separators.
        /// </summary>
        private static string FormatSizeForDisplay(long length)
        {
            return String.Format("{0:N0} KB", Math.Ceiling(length/1024d));
        }

        /// <summary>
        /// Converts the stored time to local time before passing it to AppManager's formatter with
        /// the flag set to true; ToLocalTime treats an unspecified kind as UTC.
        /// </summary>
        private string FormatDateForDisplay(LoginContext loginContext, DateTime date)
        {
            DateTime noKindSpecified = date.ToLocalTime();
            return AppManager.FormatDateForDisplay(loginContext, noKindSpecified, true);
        }
    }

    /// <summary>
    /// Read-only system information endpoints; each returns a JSON array or object built from
    /// BSManager, AppManager or the loaded assemblies.
    /// </summary>
    public class SystemInfoController : BaseApiController
    {
        [ActionName("SystemDetails")]
        [HttpGet]
        public IHttpActionResult GetSystemDetails()
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Only the first two database detail entries are shown, so GetDatabaseDetails must
            // return at least two; with fewer, ElementAt throws ArgumentOutOfRangeException and
            // the request fails.
            var dbInfo = BSManager.GetDatabaseDetails(loginContext);

            // Rows appear in this fixed order. Hostname comes from DNS for the machine running the
            // web app, and the start date is formatted for the caller.
            NameValueDTO[] sysInfo = new NameValueDTO[]
            {
                new NameValueDTO{ Name = "Hostname", Value = Dns.GetHostName() },
                new NameValueDTO { Name = "Host Start Date", Value = AppManager.FormatDateForDisplay(loginContext, AppManager.WebAppStartDate, true) },
                new NameValueDTO { Name = dbInfo.ElementAt(0).Name, Value = dbInfo.ElementAt(0).Value},
                new NameValueDTO { Name = dbInfo.ElementAt(1).Name, Value = dbInfo.ElementAt(1).Value},
                new NameValueDTO { Name = "Temp Directory", Value = BSManager.GetTempDirectory(loginContext)},
                new NameValueDTO { Name = "Filestore Data Directory", Value = BSManager.GetFileStoreDataDirectory(loginContext)},
                new NameValueDTO { Name = "Office Service URL", Value = BSManager.GetOfficeServiceUrl(loginContext)},
            };

            return Json(sysInfo);
        }


        [ActionName("SystemConnectors")]
        [HttpGet]
        public IHttpActionResult GetSystemConnectorsInfo()
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // ListSystemConnectors takes no login context; only the admin check above limits who
            // can reach it.
            var dbSystemConnectors = BSManager.ListSystemConnectors();

            var systemConnectorsInfo = BuildSystemConnectorsInformation(dbSystemConnectors).ToArray();

            return Json(systemConnectorsInfo);
        }



        [ActionName("SystemAssemblies")]
        [HttpGet]
        public IHttpActionResult GetAssembliesInfo()
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Assembly names, versions and full names come from AssemblyUtils.ListLoadedAssemblies
            // and are projected before ToArray fixes them for serialisation.
            var loadedAssemblies = BuildAssembliesInformation(AssemblyUtils.ListLoadedAssemblies()).ToArray();

            return Json(loadedAssemblies);
        }

        [ActionName("SystemCache")]
        [HttpGet]
        public IHttpActionResult GetSystemCacheInfo()
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            var cacheInfo = BSManager.GetSystemCacheInformation(loginContext);

            return Json(cacheInfo);
        }

        private static IEnumerable<AssemblyInfoApiModel> BuildAssembliesInformation(IEnumerable<Assembly> assemblies)
        {
            return assemblies.Select(assembly => new AssemblyInfoApiModel
            {
                AssemblyName = assembly.GetName().Name,
                Version = assembly.GetName().Version.ToString(),
                FullName = assembly.GetName().FullName
            });
        }

        private static IEnumerable<SystemConnectorApiModel> BuildSystemConnectorsInformation(IEnumerable<SystemConnectorDTO> systemConnectors){

            return systemConnectors.Select(x => new SystemConnectorApiModel
            {
                ConnectorName = x.ConnectorName,
                LoginSources = FormatLoginSources(x.LoginSources)
            });
        }

        /// <summary>
        /// Null or empty input yields the localised None text. Otherwise each source renders as its
        /// name followed by its quoted value, joined by commas without spaces, so sources A/x and
        /// B/y give "A 'x',B 'y'".
        /// </summary>
        private static string FormatLoginSources(IReadOnlyCollection<NameValueDTO> loginSources)
        {
            if (loginSources == null || loginSources.Count == 0)
            {
                return SystemInfoMVC.None;
            }else return string.Join(",", loginSources.Select(x => x.Name + " '" + x.Value + "'"));
        }
    }

    /// <summary>
    /// Exposes the sessions held in AppManager.WebLoginContexts: a summary list, details for one
    /// id, and forced logout of one id.
    /// </summary>
    public class LoggedOnUsersController : BaseApiController
    {
        [ActionName("UsersInfo")]
        [HttpGet]
        public IHttpActionResult GetLoggedOnUsersInfo()
        {
            LoginContext loginContext = FindLoginContext(null);
            if(!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // The list covers every session in WebLoginContexts, the caller's own included.
            var usersInfo = BuildLoggedOnUserInformation(AppManager, loginContext, AppManager.WebLoginContexts).ToArray();

            return Json(usersInfo);
        }

        [ActionName("UsersInfo")]
        [HttpGet]
        public IHttpActionResult GetLoggedOnUsersInfo(string id)
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            // A null id gives 400 and an id missing from WebLoginContexts gives 404; both checks
            // come before the dictionary is indexed.
            if(id == null)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }

            if (!AppManager.WebLoginContexts.ContainsKey(id))
            {
                return StatusCode(HttpStatusCode.NotFound);
            }

            UserLoginSession session = AppManager.WebLoginContexts[id];

            // LoginFrom shows the IP address and appends the host name in parentheses only when
            // the name is non-empty and differs from the IP, so a host name equal to the IP is not
            // shown twice.
            string displayedIp = session.IpAddress;
            if (!Utils.StringIsEmpty(session.HostName) && session.HostName != session.IpAddress)
            {
                displayedIp += " (" + session.HostName + ")";
            }

            // Rows are read from the session's subject DTOs and its HTTP session, in this fixed
            // order.
            NameValueDTO[] details = new NameValueDTO[]
            {
                new NameValueDTO { Name = "Fullname", Value = session.LoginContext.SubjectDTO.FullName },
                new NameValueDTO { Name = "Username", Value = session.LoginContext.SubjectExtSourceDTO.SubjectRef },
                new NameValueDTO { Name = "MailAddress", Value = session.LoginContext.SubjectDTO.MailAddress },
                new NameValueDTO { Name = "LoginContextID", Value = id },
                new NameValueDTO { Name = "SessionID", Value = session.OriginalHttpSession.SessionID },
                new NameValueDTO { Name = "LoginFrom", Value = displayedIp },
            };

            return Json(details);
        }

        [ActionName("UserSession")]
        [HttpDelete]
        public IHttpActionResult LogoutUserSession(string id)
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            if (id == null)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }

            // Applies the same null and unknown-id checks as the detail action before the session
            // is looked up; 200 is returned once Logout returns.
            if (!AppManager.WebLoginContexts.ContainsKey(id))
            {
                return StatusCode(HttpStatusCode.NotFound);
            }

            UserLoginSession session = AppManager.WebLoginContexts[id];

            session.Logout(session.OriginalHttpSession, true, false);
            return StatusCode(HttpStatusCode.OK);
        }

        /// <summary>
        /// Builds one row per session. LoginContextId is passed through
        /// EncryptStringExtension.Encrypt with two extra arguments built from the viewing admin's
        /// own context id and subject ref, so the value differs per viewing admin. LastClick joins
        /// the date text from BSInterface with the time to milliseconds, for example a date
        /// followed by 14:03:27.125.
        /// </summary>
        private static IEnumerable<LoggedOnUserApiModel> BuildLoggedOnUserInformation(AppManager appMgr, LoginContext loginContext, Dictionary<string, UserLoginSession> webLoginContexts)
        {
            DTOWrapperContext ctx = new DTOWrapperContext(loginContext, appMgr);

            return webLoginContexts.Values.Select(x => new LoggedOnUserApiModel
            {
                UserName = x.LoginContext.SubjectExtSourceDTO.SubjectRef,
                LoginContextId =  EncryptStringExtension.Encrypt(x.LoginContext.ContextId, "i" + loginContext.ContextId + "d", "neg" + loginContext.SubjectExtSourceDTO.SubjectRef + "aedi"),
                LastClick = string.Format("{0} {1:HH:mm:ss.fff}", ctx.AppManager.BSInterface.FormatDateForDisplay(ctx.LoginContext, x.LastAccessDate, false), x.LastAccessDate)
            });
        }
    }

    /// <summary>
    /// System utility endpoints: listing the available tests, running one test by id, and returning
    /// an encrypted form of a posted password.
    /// </summary>
    public class SysUtilsController : BaseApiController
    {
        [ActionName("tests")]
        [HttpGet]
        public IHttpActionResult GetSysUtils()
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Keep action names in sync with Controller
            TaraWS.NameValueDTO[] testActions = new TaraWS.NameValueDTO[]{
                new TaraWS.NameValueDTO{ Name = SysUtilsMVC.TestJavaScript, Value = "JavascriptTest" },
                new TaraWS.NameValueDTO{ Name = SysUtilsMVC.TestErrorHandling, Value = "ErrorHandlingTest" },
                new TaraWS.NameValueDTO{ Name = SysUtilsMVC.TestEmail, Value = "EmailTest" }
            };

            return Json(testActions);
        }

        [ActionName("tests")]
        [HttpPost]
        public IHttpActionResult SysUtilsTest(string id)
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Matching ignores case. Only EmailTest is run here, and any other id, including the
            // other listed tests or null, returns 400.
            switch (id?.ToLower())
            {
                case "emailtest":
                    BSManager.SendTestEmail();
                    return StatusCode(HttpStatusCode.OK);
            }
            return BadRequest();
        }

        [ActionName("EncryptedPassword")]
        [HttpPost]
        public IHttpActionResult GetEncryptedPassword(string password)
        {
            LoginContext loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            // The password is passed with the caller's context to BSManager.GetEncryptedPassword,
            // and the result is wrapped in EncryptedPasswordModel for the JSON response.
            return Json(new EncryptedPasswordModel(BSManager.GetEncryptedPassword(loginContext, password)));
        }
    }
}
