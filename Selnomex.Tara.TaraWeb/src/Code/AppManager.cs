using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using log4net;
using log4net.Config;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code.Authentication;
using Selnomex.Tara.TaraWeb.Code.FileFormats;
using Selnomex.Tara.TaraWeb.Code.FileNameManagement;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using Selnomex.Tara.TaraWeb.Code.TagBlock;
using Selnomex.Tara.TaraWeb.Code.WSClient;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// One instance per web application, kept in the application state. It holds the business
    /// services interface, the caches built from it (status codes, file formats, permission sets,
    /// server config), the Web.config settings of the site and the login contexts of every
    /// logged-in session. Init creates it on the first request; the business services start there.
    /// When they fail to start (no valid licence) the manager is kept with that failure, and every
    /// use of the business services ends in the licence check's own error.
    /// </summary>
    public class AppManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string APPLICATION_KEY = "AppManager";
        private static readonly object InitLock = new object();

        /// <summary>Site folder, below the site root, for files the site writes at run time.</summary>
        private const string DYNAMIC_DIRECTORY = "Dynamic";

        /// <summary>Largest comment or paragraph text the comment windows accept.</summary>
        public readonly int maxTextLength = 4000;

        private readonly BSInterface.BSInterface _bsInterface;
        private BSInterface.BSInterface _localBsInterface;
        private readonly Dictionary<string, UserLoginSession> _webLoginContexts = new Dictionary<string, UserLoginSession>();
        private readonly Lazy<ReviewFlowRegistry> _reviewFlowRegistry;
        private readonly Dictionary<string, WebFileFormatAdapter> _fileFormatAdapters = new Dictionary<string, WebFileFormatAdapter>();
        private readonly Lazy<IPermissionSetCache> _permissionSets;
        private readonly Lazy<StatusCodeCache> _statusCodes;
        private readonly Lazy<FileFormatList> _fileFormatList;
        private readonly Lazy<ServerConfigCache> _serverConfig;
        private readonly Lazy<AuthenticationManager> _authenticationMgr;
        private readonly Lazy<SimpleBranding> _branding;
        private int _nextVid;

        /// <summary>
        /// Builds the manager over a business services interface that is already running; Init
        /// passes the one it creates, tests pass their own.
        /// </summary>
        protected AppManager(BSInterface.BSInterface bsInterface, string rootUrl)
        {
            _bsInterface = bsInterface;
            RootUrl = rootUrl;
            WebAppStartDate = DateTime.Now;
            AppDir = ResolveAppDir(GetWebConfig("Tara.Runtime.Dir"));

            _reviewFlowRegistry = new Lazy<ReviewFlowRegistry>(() => new ReviewFlowRegistry(this, BSInterface));
            _permissionSets = new Lazy<IPermissionSetCache>(() => new PermissionSetCache(BSInterface));
            _statusCodes = new Lazy<StatusCodeCache>(() => new StatusCodeCache(BSInterface.ListStatusCodes()));
            _fileFormatList = new Lazy<FileFormatList>(() => new FileFormatList(BSInterface.ListFileFormats()));
            _serverConfig = new Lazy<ServerConfigCache>(() => new ServerConfigCache(this));
            _authenticationMgr = new Lazy<AuthenticationManager>(() => new AuthenticationManager(BSInterface, BSInterface.GetAuthenticators(), GetWebConfig("Tara.Web.AllowedLoginMethods")));
            _branding = new Lazy<SimpleBranding>(LoadBranding);

            AlertManager = new AlertManager();
            FileNameManager = new FileNameManager();
            AntiCSRFValidator = new AntiCSRFValidator(
                Utils.ParseOptionalBool(GetWebConfig("Tara.Web.Csrf.ValidateOriginHeader"), true),
                Utils.ParseOptionalBool(GetWebConfig("Tara.Web.Csrf.UseValidationTokens"), true));
            CallBackHandler = CreateCallBackHandler(GetWebConfig("Tara.Web.CallBackHandler"));
        }

        #region creation

        /// <summary>
        /// Creates the application's manager on the first request. The business services are the
        /// in-process BSManager on the runtime folder named by Tara.Runtime.Dir, or the remote
        /// web service when Tara.Web.WebServiceUrl is set.
        /// </summary>
        public static void Init(HttpContext context)
        {
            if (context.Application[APPLICATION_KEY] != null)
            {
                return;
            }
            lock (InitLock)
            {
                if (context.Application[APPLICATION_KEY] != null)
                {
                    return;
                }
                HttpRequest request = context.Request;
                string rootUrl = request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath.TrimEnd('/');

                AppManager appMgr = new AppManager(null, rootUrl);
                try
                {
                    appMgr.ConfigureLogging();
                    Log.Info("Starting the web application at " + rootUrl);
                    appMgr.CreateBSInterface();
                }
                catch (Exception ex)
                {
                    // The manager is kept all the same, so the site's error handling and the
                    // requests that need no business services still work; the business services
                    // raise this failure whenever a request uses them. It is logged and reported
                    // once, here, and HandleError sends every request that meets it to this report.
                    Log.Error("The business services did not start: " + ex.Message);
                    appMgr._startFailure = ExceptionDispatchInfo.Capture(ex);
                    appMgr._startError = appMgr.Logging.HandleException(ex, context);
                    if (appMgr._startError != null)
                    {
                        appMgr._startError.ErrorType = Logging.ErrorType.SERVER_INIT_FAIL;
                    }
                }
                context.Application[APPLICATION_KEY] = appMgr;
            }
        }

        private BSInterface.BSInterface _createdBsInterface;

        /// <summary>Why the business services did not start in Init; null when they did.</summary>
        private ExceptionDispatchInfo _startFailure;

        /// <summary>The error report of that failure, shown by the error page; null without one.</summary>
        private Logging.ErrorInfo _startError;

        /// <summary>
        /// log4net writes the site's log (data/log/taraweb.log) as the runtime folder's
        /// Config/taraweb.logging.config says, at the level the admin client sets there; the folder
        /// of the error reports is made here too.
        /// </summary>
        private void ConfigureLogging()
        {
            GlobalContext.Properties["AppDir"] = AppDir;
            XmlConfigurator.ConfigureAndWatch(new FileInfo(AppDir + "/Config/taraweb.logging.config"));
            Directory.CreateDirectory(AppDir + "/" + GetWebConfig("Tara.Error.LogDir"));
        }

        private void CreateBSInterface()
        {
            if (Utils.StringIsEmpty(GetWebConfig("Tara.Web.WebServiceUrl")))
            {
                _createdBsInterface = LocalBSInterface;
            }
            else
            {
                _createdBsInterface = new ProxyBSManager(this);
            }
        }

        public static AppManager GetInstance(HttpApplicationState application)
        {
            return (AppManager)application[APPLICATION_KEY];
        }

        private string ResolveAppDir(string configured)
        {
            if (Utils.StringIsEmpty(configured) || Path.IsPathRooted(configured) || HttpRuntime.AppDomainAppPath == null)
            {
                return configured;
            }
            return Path.GetFullPath(Path.Combine(HttpRuntime.AppDomainAppPath, configured));
        }

        #endregion

        #region business services and caches

        public BSInterface.BSInterface BSInterface
        {
            get
            {
                _startFailure?.Throw();
                return _bsInterface ?? _createdBsInterface;
            }
        }

        /// <summary>
        /// The in-process business services on the runtime folder, made on first use; after a
        /// failed start in Init it raises that failure instead.
        /// </summary>
        public BSInterface.BSInterface LocalBSInterface
        {
            get
            {
                lock (InitLock)
                {
                    if (_localBsInterface == null)
                    {
                        _startFailure?.Throw();
                        _localBsInterface = _bsInterface ?? BSFactory.BSFactory.GetBSManager(AppDir);
                    }
                    return _localBsInterface;
                }
            }
        }

        /// <summary>
        /// When set, the site's own web services answer from the in-process business services
        /// even though the pages use the remote ones.
        /// </summary>
        public bool LoopbackMode
        {
            get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.LoopbackMode"), false); }
        }

        public IPermissionSetCache PermissionSets { get { return _permissionSets.Value; } }
        public StatusCodeCache StatusCodes { get { return _statusCodes.Value; } }
        public FileFormatList FileFormatList { get { return _fileFormatList.Value; } }
        public ServerConfigCache ServerConfig { get { return _serverConfig.Value; } }
        internal AuthenticationManager AuthenticationMgr { get { return _authenticationMgr.Value; } }

        public CultureConfigDTO CultureConfig
        {
            get { return BSInterface.GetCultureConfig(); }
        }

        public AlertManager AlertManager { get; private set; }
        public IList AlertMessagePollList { get; set; }
        public DateTime LastAlertMessagePollList { get; set; }

        /// <summary>Seconds between two reads of the alert list; 60 when not configured.</summary>
        public int AlertPollInterval
        {
            get { return Utils.ParseOptionalInt(GetWebConfig("Tara.Web.AlertPollInterval"), 60); }
        }

        public IFileNameManager FileNameManager { get; private set; }
        public AntiCSRFValidator AntiCSRFValidator { get; private set; }
        public ITaraWebCallBackHandler CallBackHandler { get; private set; }

        private DirectDownloadManager _directDownloadManager;
        public DirectDownloadManager DirectDownloadManager
        {
            get { return _directDownloadManager ?? (_directDownloadManager = new DirectDownloadManager(this)); }
        }

        private Logging _logging;
        public Logging Logging
        {
            get { return _logging ?? (_logging = new Logging(this)); }
        }

        private TagBlockManager _tagBlockManager;
        /// <summary>
        /// Null when the site root is unknown, so TagBlock then renders nothing.
        /// </summary>
        public TagBlockManager TagBlockManager
        {
            get
            {
                if (_tagBlockManager == null && WebRootDir != null)
                {
                    _tagBlockManager = new TagBlockManager(WebRootDir + "/" + DynamicDirectory,
                        Utils.ParseOptionalBool(GetWebConfig("Tara.Web.MashCssAndJs"), true));
                }
                return _tagBlockManager;
            }
        }

        /// <summary>
        /// A named type from Tara.Web.CallBackHandler ("Type, Assembly") is created once; without the
        /// setting there is no handler.
        /// </summary>
        private static ITaraWebCallBackHandler CreateCallBackHandler(string typeName)
        {
            if (Utils.StringIsEmpty(typeName))
            {
                return null;
            }
            Type type = Type.GetType(typeName, true);
            return (ITaraWebCallBackHandler)Activator.CreateInstance(type);
        }

        public IReviewFlowUi GetReviewFlow(string reviewFlowName)
        {
            return _reviewFlowRegistry.Value.GetReviewFlow(reviewFlowName);
        }

        /// <summary>One adapter per format name, shared by all requests.</summary>
        public WebFileFormatAdapter GetFileFormatAdapter(string formatName)
        {
            lock (_fileFormatAdapters)
            {
                WebFileFormatAdapter adapter;
                if (!_fileFormatAdapters.TryGetValue(formatName, out adapter))
                {
                    adapter = WebFileFormatAdapter.Create(this, FileFormatList.GetFormat(formatName));
                    _fileFormatAdapters[formatName] = adapter;
                }
                return adapter;
            }
        }

        public bool isFileFormatOfMsWordFamily(DocumentDTO document)
        {
            return FileFormatList.MsWordSupportedFormats.Any(f => f.FormatName == document.FormatName);
        }

        public void RaiseEvent(TaraEventArgs eventArgs)
        {
            BSInterface.RaiseEvent(this, eventArgs);
        }

        public string FormatDateForDisplay(LoginContext loginContext, DateTime date, bool showTime)
        {
            return BSInterface.FormatDateForDisplay(loginContext, date, showTime);
        }

        public string GetTempFilename(string prefix, string fileExtension)
        {
            return BSInterface.GetTempFilename(prefix, fileExtension);
        }

        public bool TaskGroupsForReviewEnabled(LoginContext loginContext)
        {
            return BSInterface.IsPermittedByConfiguration(loginContext, Configs.ObjectType.WORKGROUP,
                loginContext.WorkgroupId, Configs.CONFIG_TASKGROUPS_FOR_REVIEW);
        }

        /// <summary>
        /// The extension configured for the workgroup's control set group at the given location,
        /// or null when the workgroup has no group or the group nothing at that location.
        /// </summary>
        public TaraWebExtensionEntryDTO getITaraWebExtensionControlSet(LoginContext loginContext, int workgroupId, string controlSetName)
        {
            string groupName = BSInterface.GetControlSetGroupName(loginContext, workgroupId);
            if (Utils.StringIsEmpty(groupName))
            {
                return null;
            }
            string xml = BSInterface.GetControlSetGroupXML(loginContext, groupName, controlSetName);
            if (Utils.StringIsEmpty(xml))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement controlSet = (XmlElement)doc.SelectSingleNode("//controlSet");
            if (controlSet == null)
            {
                return null;
            }
            return new TaraWebExtensionEntryDTO
            {
                ControlSetGroupName = groupName,
                ControlSetName = controlSet.GetAttribute("name"),
                location = controlSet.GetAttribute("location"),
                path = controlSet.GetAttribute("path"),
                buttonCaption = controlSet.GetAttribute("buttonCaption"),
                tooltip = controlSet.GetAttribute("tooltip"),
                screenTitle = controlSet.GetAttribute("screenTitle"),
                authorEdit = controlSet.GetAttribute("authorEdit"),
                controlElement = controlSet
            };
        }

        #endregion

        #region settings

        /// <summary>A setting of the site's Web.config appSettings; null when it is not there.</summary>
        public string GetWebConfig(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>The runtime folder (Config, data) the business services run on.</summary>
        public string AppDir { get; private set; }

        /// <summary>The site root folder on disk; null outside a hosted site.</summary>
        public string WebRootDir
        {
            get { return HttpRuntime.AppDomainAppPath == null ? null : HttpRuntime.AppDomainAppPath.TrimEnd('\\', '/'); }
        }

        /// <summary>The site's base URL without a trailing slash, e.g. "http://host/tara".</summary>
        public string RootUrl { get; private set; }

        public string DynamicDirectory { get { return DYNAMIC_DIRECTORY; } }
        public DateTime WebAppStartDate { get; private set; }

        public bool IsSubscriptionMode { get { return BSInterface.IsSubscriptionMode(); } }
        public bool IsOemMode { get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.OemMode"), false); } }
        public bool SysadminLoginOnly { get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.SysadminLoginOnly"), false); } }
        public bool RememberMeEnabled { get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.RememberMeEnabled"), false); } }
        public bool SendPersistentCookies { get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.SendPersistentCookies"), true); } }
        public bool ErrorDisplayDetails { get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Error.DisplayDetails"), false); } }
        public bool CommentWindowNavigateWarning { get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.CommentWindowNavigateWarning"), true); } }
        public string JalroroApplicationId { get { return GetWebConfig("Tara.Web.JalroroApplicationId"); } }
        public string JalroroOrgId { get { return GetWebConfig("Tara.Web.JalroroOrgId"); } }

        /// <summary>Telemetry needs the flag and an application id; either missing keeps it off.</summary>
        public bool EnableTelemetry
        {
            get { return Utils.ParseOptionalBool(GetWebConfig("Tara.Web.EnableTelemetry"), false) && !Utils.StringIsEmpty(JalroroApplicationId); }
        }

        public int GetInlineEditorParagraphThreshold()
        {
            return Utils.ParseOptionalInt(GetWebConfig("Tara.Web.InlineEditorParagraphThreshold"), 500);
        }

        public int GetRenderMaxPageThreshold()
        {
            return Utils.ParseOptionalInt(GetWebConfig("Tara.Web.RenderMaxPageThreshold"), 200);
        }

        /// <summary>
        /// The upload limit in bytes; Global keeps httpRuntime's maxRequestLength (kilobytes) in the
        /// application state.
        /// </summary>
        public int getMaxRequestLength()
        {
            object kiloBytes = HttpContext.Current == null ? null : HttpContext.Current.Application["MaxRequestLength"];
            return (kiloBytes == null ? 4096 : (int)kiloBytes) * 1024;
        }

        /// <summary>
        /// Pages a finished login or the user agreement may send the user back to, relative to the
        /// root; the first is where they go when no return address is accepted.
        /// </summary>
        public string[] RoutablePages
        {
            get
            {
                string pages = Utils.ParseOptionalString(GetWebConfig("Tara.Web.RoutablePages"), "Main/Default.aspx");
                return pages.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Modes of the quick accept user setting, each with its description; the value is what
        /// the setting stores.
        /// </summary>
        public IEnumerable<ListItem> QuickAcceptModeWithDesscription
        {
            get
            {
                return new[]
                {
                    new ListItem("On - accept or close with one click", SystemSettings.QUICKACCEPT_ON),
                    new ListItem("Accept Only - accept with one click", SystemSettings.QUICKACCEPT_ACCEPTONLY),
                    new ListItem("Off - always open the comment window", SystemSettings.QUICKACCEPT_OFF)
                };
            }
        }

        /// <summary>
        /// Actions of the accept/close-all window: the first accepts, the second closes; the window
        /// tells them apart by the word "Accept".
        /// </summary>
        public string[] AcceptCloseAll
        {
            get { return new[] { "Accept All", "Close All" }; }
        }

        public TaraWebExtensionEntryDTO getBrandingLogo
        {
            get { return _branding.Value == null ? null : _branding.Value.GetLogoForCurrentCulture(); }
        }

        public TaraWebExtensionEntryDTO getBrandingLoginPage
        {
            get { return _branding.Value == null ? null : _branding.Value.GetLoginPageForCurrentCulture(); }
        }

        /// <summary>Branding comes from Config/TaraWebExtensions.xml in the runtime folder, when there.</summary>
        private SimpleBranding LoadBranding()
        {
            string file = AppDir + "/Config/TaraWebExtensions.xml";
            if (!File.Exists(file))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            SimpleBranding branding = new SimpleBranding();
            branding.Load(doc);
            return branding;
        }

        /// <summary>
        /// Points the help link at the configured help URL with the screen area as its context;
        /// the link is hidden when no help URL is configured. The login context is passed by the
        /// logged-in screens and is not needed for the URL.
        /// </summary>
        public void ShowHelpLink(HyperLink helpLink, bool sameWindow, string area, LoginContext loginContext = null)
        {
            string helpUrl = ServerConfig.GetConfig("HelpURL");
            helpLink.Visible = !Utils.StringIsEmpty(helpUrl);
            if (!helpLink.Visible)
            {
                return;
            }
            helpLink.NavigateUrl = helpUrl + (helpUrl.Contains("?") ? "&" : "?") + "context=" + HttpUtility.UrlEncode(area);
            helpLink.Target = sameWindow ? "_self" : "_blank";
        }

        #endregion

        #region devices

        private static string UserAgent
        {
            get { return HttpContext.Current == null ? null : HttpContext.Current.Request.UserAgent; }
        }

        public bool IsUserOnIOS()
        {
            string ua = UserAgent;
            return ua != null && Regex.IsMatch(ua, "iPad|iPhone|iPod", RegexOptions.IgnoreCase);
        }

        /// <summary>Tablets the tablet mode supports: iPads and Android tablets (Android without "Mobile").</summary>
        public bool IsUserOnSupportedTabletDevice()
        {
            string ua = UserAgent;
            if (ua == null)
            {
                return false;
            }
            return ua.IndexOf("iPad", StringComparison.OrdinalIgnoreCase) >= 0
                || (ua.IndexOf("Android", StringComparison.OrdinalIgnoreCase) >= 0 && ua.IndexOf("Mobile", StringComparison.OrdinalIgnoreCase) < 0);
        }

        public bool IsTabletFeatureLicensedForRoot()
        {
            return BSInterface.IsTabletFeatureLicensedForRoot();
        }

        public bool IsTabletModeAllowed(LoginContext loginContext)
        {
            return IsUserOnSupportedTabletDevice() && BSInterface.IsTabletFeatureLicensedForCurrentUser(loginContext);
        }

        public bool IsTabletModeAllowedForRoot()
        {
            return IsUserOnSupportedTabletDevice() && IsTabletFeatureLicensedForRoot();
        }

        #endregion

        #region login contexts

        /// <summary>The logged-in sessions by login context id.</summary>
        public Dictionary<string, UserLoginSession> WebLoginContexts
        {
            get { return _webLoginContexts; }
        }

        /// <summary>
        /// Keeps a login context made outside a browser session (web services) so later calls can
        /// find it by its id.
        /// </summary>
        public void StoreLoginContext(HttpContext context, LoginContext loginContext)
        {
            UserLoginSession session = new UserLoginSession(this, null, context == null ? null : new HttpRequestWrapper(context.Request));
            session.SetLoginContext(loginContext, null);
            lock (_webLoginContexts)
            {
                _webLoginContexts[loginContext.ContextId] = session;
            }
        }

        internal void AddSession(UserLoginSession session)
        {
            lock (_webLoginContexts)
            {
                _webLoginContexts[session.LoginContext.ContextId] = session;
            }
        }

        public void RemoveLoginContext(HttpContext context, string loginContextId)
        {
            lock (_webLoginContexts)
            {
                _webLoginContexts.Remove(loginContextId);
            }
        }

        private UserLoginSession FindUserLoginSession(string loginContextId, bool requireValid)
        {
            UserLoginSession session = null;
            if (loginContextId != null)
            {
                lock (_webLoginContexts)
                {
                    _webLoginContexts.TryGetValue(loginContextId, out session);
                }
            }
            if (session != null && !session.LoginContext.ContextValid)
            {
                RemoveLoginContext(null, loginContextId);
                session = null;
            }
            if (session == null)
            {
                if (requireValid)
                {
                    throw new TaraUserException(TaraUserExceptionCode.INVALID_LOGIN_CONTEXT,
                        "The login is no longer valid. Please log in again.", "login context id " + loginContextId);
                }
                return null;
            }
            session.LastAccessDate = DateTime.Now;
            return session;
        }

        /// <summary>
        /// The stored login context with the id; a missing or expired one throws when requireValid
        /// is set, and gives null otherwise.
        /// </summary>
        public LoginContext FindLoginContext(HttpContext context, string loginContextId, bool requireValid)
        {
            UserLoginSession session = FindUserLoginSession(loginContextId, requireValid);
            return session == null ? null : session.LoginContext;
        }

        /// <summary>The browser session the login context belongs to.</summary>
        public HttpSessionStateBase FindSession(string loginContextId, bool requireValid)
        {
            UserLoginSession session = FindUserLoginSession(loginContextId, requireValid);
            if (session == null)
            {
                return null;
            }
            if (session.OriginalHttpSession == null && requireValid)
            {
                throw new TaraUserException(TaraUserExceptionCode.INVALID_LOGIN_CONTEXT,
                    "The login has no browser session.", "login context id " + loginContextId);
            }
            return session.OriginalHttpSession;
        }

        /// <summary>
        /// Sends the browser on after a login. An anchor from the login page is kept by redirecting
        /// from script, since a server redirect would lose it.
        /// </summary>
        public void RedirectFromLoginPage(HttpContext context, LoginContext loginContext, string url, ClientScriptManager clientScript, string anchor)
        {
            Log.Info("Login of subject " + loginContext.SubjectId + " goes on to " + url);
            if (Utils.StringIsEmpty(anchor))
            {
                context.Response.Redirect(url, false);
                context.ApplicationInstance.CompleteRequest();
                return;
            }
            string target = url + (anchor.StartsWith("#") ? anchor : "#" + anchor);
            clientScript.RegisterStartupScript(typeof(AppManager), "RedirectFromLoginPage",
                "window.location.replace(" + HttpUtility.JavaScriptStringEncode(target, true) + ");", true);
        }

        #endregion

        #region urls

        private Uri Resolve(HttpRequest request, string url)
        {
            return new Uri(request.Url, url);
        }

        /// <summary>True when the url, resolved against the request, is the given page of this site.</summary>
        public bool CompareUri(HttpRequest request, string url, string page)
        {
            Uri target = Resolve(request, url);
            Uri pageUri = new Uri(RootUrl + "/" + page.TrimStart('/'));
            return Uri.Compare(target, pageUri, UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Refuses (throws) a return address outside this site, so a link cannot send the user
        /// on to another server.
        /// </summary>
        public void CheckUriInTaraWeb(HttpRequest request, string url)
        {
            Uri target = Resolve(request, url);
            string root = RootUrl + "/";
            if (!target.AbsoluteUri.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new TaraException("The address " + url + " is not part of this site.");
            }
        }

        /// <summary>True for the new interface's review pages ("reviews/12", "managereview/12").</summary>
        public bool IsNewInterfaceUrl(string url)
        {
            if (Utils.StringIsEmpty(url))
            {
                return false;
            }
            string path = url;
            if (path.StartsWith(RootUrl, StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(RootUrl.Length);
            }
            return Regex.IsMatch(path, @"^(~?/)?(reviews|managereview)/\d+(/|\?|#|$)", RegexOptions.IgnoreCase);
        }

        /// <summary>A fresh view id for a review window, unique in this application.</summary>
        public string GetNextVid()
        {
            return System.Threading.Interlocked.Increment(ref _nextVid).ToString() + MakeRandomString(4);
        }

        /// <summary>Letters and digits from a cryptographic random source.</summary>
        public string MakeRandomString(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            byte[] bytes = new byte[length];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            StringBuilder sb = new StringBuilder(length);
            foreach (byte b in bytes)
            {
                sb.Append(chars[b % chars.Length]);
            }
            return sb.ToString();
        }

        #endregion

        #region request and application events

        /// <summary>
        /// The thread culture of the request: the logged-in user's culture, else the culture
        /// cookie, else the browser's first language; the culture settings decide the final choice.
        /// </summary>
        public void SetCulture(HttpContext context)
        {
            if (_startFailure != null)
            {
                // Without the business services there are no culture settings; the request goes
                // on to the error page in the default culture.
                return;
            }
            string cultureName = null;
            LoginContext loginContext = context.Session == null ? null : SessionUtils.GetLoginContext(context.Session);
            if (loginContext != null)
            {
                cultureName = loginContext.SubjectDTO.CultureName;
            }
            else if (context.Request.Cookies[SessionUtils.CULTURE_COOKIE] != null)
            {
                cultureName = context.Request.Cookies[SessionUtils.CULTURE_COOKIE].Value;
            }
            else if (context.Request.UserLanguages != null && context.Request.UserLanguages.Length > 0)
            {
                cultureName = context.Request.UserLanguages[0].Split(';')[0];
            }
            CultureSwitch.SetThreadCulture(cultureName, CultureConfig);
        }

        /// <summary>
        /// An upload (multipart post) gets Tara.Web.FileUploadTimeout seconds to run instead of the
        /// normal script timeout, when that setting is given.
        /// </summary>
        public void ResetFileUploadTimeout(HttpContext context)
        {
            int timeout = Utils.ParseOptionalInt(GetWebConfig("Tara.Web.FileUploadTimeout"), 0);
            string contentType = context.Request.ContentType;
            if (timeout > 0 && contentType != null && contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                context.Server.ScriptTimeout = timeout;
            }
        }

        /// <summary>
        /// The application's last error is logged; when the logging asks for an error page the
        /// error is cleared and the browser sent there. The failed start, raised again by every
        /// use of the business services, goes to the report Init made of it.
        /// </summary>
        public void HandleError(HttpContext context)
        {
            Exception ex = context.Server.GetLastError();
            if (ex == null)
            {
                return;
            }
            Logging.ErrorInfo errInfo = _startError != null && ex.GetBaseException() == _startFailure.SourceException.GetBaseException()
                ? _startError
                : Logging.HandleException(ex, context);
            if (errInfo != null)
            {
                context.Server.ClearError();
                context.Response.Redirect(Logging.GetErrorRedirectUrl(errInfo), false);
            }
        }

        /// <summary>
        /// An ended session logs its user out and drops its direct download files.
        /// </summary>
        public void SessionEnd(HttpSessionState session)
        {
            HttpSessionStateBase sessionBase = new HttpSessionStateWrapper(session);
            UserLoginSession uls = sessionBase[UserLoginSession.SESSION_KEY] as UserLoginSession;
            if (uls != null && uls.LoginContext != null)
            {
                uls.Logout(sessionBase, true, false);
            }
            DirectDownloadManager.ClearDirectoryForSession(sessionBase);
        }

        public void ApplicationEnd()
        {
            Log.Info("Stopping the web application");
            if (_localBsInterface != null && _bsInterface == null)
            {
                BSFactory.BSFactory.StopBSManager(_localBsInterface);
            }
        }

        #endregion
    }
}
