using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.ExternalSync;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileSystem;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.BusinessServices.LogFileManagement;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.OpenSpaces;
using Selnomex.Tara.BusinessServices.Paragraphs;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BusinessServices.ReviewFlow;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// This is the major backend class that will be the starting point
    /// for all peripherals, REST/SOAP interfaces and web components. The
    /// class uses an interface to which the caller must bind.
    /// </summary>
    public partial class BSManager : BSInterface.BSInterface, IBusinessServiceRuntime
    {
        /// <summary>
        /// The current version for this server.
        /// </summary>
        public readonly String SERVER_VERSION;

        /// <summary>
        /// The release date for the current server.
        /// </summary>
        public DateTime SERVER_RELEASE_DATE = new DateTime(2023, 3, 1);

        /// <summary>
        /// The colour setting for maintains colour pre-set values.
        /// </summary>
        private const string COLOR_CODE_SETTING = "colorCode.xml";

        private RdbManager _rdbManager;
        private UserManager _userMgr;
        private NativeUserManager _nativeUserMgr;
        private AuthenticationManager _authenticationMgr;
        private AuthorizationManager _authorizationManager;
        private DataStore _dataStore;
        private WorkgroupManager _workgroupMgr;
        private BusinessObjectManager _businessObjectMgr;
        private RenderManager _renderMgr;
        private readonly ReconReportAsWordGenerator _reconReportAsWordGenerator;
        private readonly ReconReportGenerator _reconReportGenerator;
        private ReviewManager _reviewMgr;
        private EditManager _editMgr;
        private CommentManager _commentMgr;
        private ParagraphManager _paragraphMgr;
        private FileStore _fileStore;
        private DelegationManager _delegationMgr;
        private DistListManager _distListMgr;
        private EmailManager _emailManager;
        private FileConversionManager _fileConversionMgr;
        private ConfigManager _configMgr;
        private QueueManager _queueMgr;
        private LicenseFileManager _licenseFileMgr;
        private SettingsManager _settingsMgr;
        private FolderManager _folderMgr;
        private TrustedClientManager _trustedClientMgr;
        private OfflineClientManager _offlineClientMgr;
        private FileFormatManager _fileFormatMgr;
        private FeedbackManager _feedbackMgr = null;
        private ReportManager _reportManager = null;
        private CultureManager _cultureManager = null;
        private UserTypeManager _userTypeMgr;
        private ArchiveManager _archiveManager = null;
        private ReviewTypeManager _reviewTypeManager = null;
        private readonly ReviewFlowManager _reviewFlowManager;
        private ExternalSyncManager _externalSyncManager;
        private ILogFileManager _logFileManager;
        private ISelleTraDirectory _selleTraDirectory;
        private ISelleTraFile _selleTraFile;
        private readonly IReviewMetricsManager _reviewMetricsManager;
        /// <summary>
        /// The different application directories.
        /// </summary>
        private string _appDir;
        private EventLog _eventLog;
        private SysconManager _sysconMgr;
        private EventManager _eventMgr;
        private Event _event;
        private XmlDocument _colorMap;
        private string _HighlightColor_Conflict;
        private string _HighlightColor_Normal;
        private string _EditZoneColor_InProgress;
        private string _EditZoneColor_OwnerContributor;
        private string _EditZoneColor_OtherContributor;
        private string _HighlightZoneColor;

        /// <summary>
        /// Status Codes
        /// </summary>
        private StatusCodeCache _statusCodeCache = null;
        /// <summary>
        /// Permission Set
        /// </summary>
        private IPermissionSetCache _permissionSetCache = null;

        /// <summary>
        /// Internal virtual path helper
        /// </summary>
        private VirtualPathHelper _virtualPathHelper = new VirtualPathHelper();

        /// <summary>Constructor for creating a business service manager
        /// instance. This constructor is used by web applications and
        /// services.
        /// </summary>
        /// <param name="appDir">The parent directory for the application</param>
        /// <param name="minimal">Whether to load a minimal set of functionality (used by installer)</param>
        public BSManager(string appDir, bool minimal, ISelfHostInstance selfHostedWebInstance = null)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Version asmVersion = assembly.GetName().Version;

            StringBuilder verStr = new StringBuilder();
            verStr.Append(asmVersion.Major).Append(".").Append(asmVersion.Minor).Append(".").Append(asmVersion.Build);
            SERVER_VERSION = verStr.ToString();
            _appDir = appDir;
            // The config manager must exist before anything else, because ConfigDir lookups,
            // offline-mode checks and every later GetConfig call go through it.
            _configMgr = new ConfigManager(ConfigDir, this);

            log.Info("BSManager Initialising version " + GetServerVersion() + " in " + (Common.Utils.Is64BitApp() ? "64" : "32") + "bit mode ");

            //Set the text culture to use
            String confCulturePath = ConfigDir + "/cultures.xml";
            _cultureManager = new CultureManager(confCulturePath);

            // The thread culture is set here, before any resource strings are read, so that the
            // start-up error messages below come out in the configured language.
            CultureSwitch.SetThreadCulture(null, GetCultureConfig());

            //Events implementation
            string confEventsPath = ConfigDir + "/eventhandlers.xml";
            // Event handlers are not loaded in minimal mode, in offline mode, or when the file is
            // missing. In those cases a null path is passed, and the event manager is still
            // created so that Event and AddEventSource always have an instance.
            if ((minimal || IsInOfflineMode()) || !File.Exists(confEventsPath))
            {
                confEventsPath = null;
            }

            _eventMgr = new EventManager(confEventsPath);
            _event = new Event(_eventMgr);
            AddEventSource(this);
            
            log.Debug("Checking for use in offline client ");
            if (IsInOfflineMode())
            {
                // Offline overrides are added after the base configuration has loaded, so keys in
                // overrides.xml take effect for everything built after this point, including the
                // database connection.
                _configMgr.AddConfigKeys(Common.Utils.LoadConfig(ConfigDir + "/overrides.xml"));
            }
            log.Debug("Done checking for use in offline client ");

            
            
            // check whether database is accessible and schema properly installed
            try
            {
                _rdbManager = new RdbManager(this);
                // A query whose condition is never true touches the table but returns no rows. Its
                // only purpose is to fail if the database can't be reached or the sequencer table
                // is missing.
                _rdbManager.RowExists(null, "T_Sequencer", "1=0");
            }
            catch (Exception e1)
            {
                throw new TaraException(App_GlobalResources.BSResource.BSResource107, e1);
            }

            try
            {
                _rdbManager = new RdbManager(this);
                // This is the same zero-row probe for the schema info table. The "NF" prefix on
                // the message marks this failure apart from the version mismatch below.
                _rdbManager.RowExists(null, "T_SchemaInfo", "1=0");
                
            }
            catch (Exception e2)
            {
                throw new TaraException("NF " + App_GlobalResources.BSResource.BSResource326, e2);
            }

            try
            {
                _rdbManager = new RdbManager(this);
                // The first value in the SchemaVersion column is taken as the schema version. An
                // empty result makes the index throw, and that is reported the same way as a wrong
                // version.
                String[] schemaver = _rdbManager.SelectSingleColumn(null, "Select SchemaVersion from T_SchemaInfo");
                string schema = schemaver[0];

                // Start-up needs an exact match. Any other schema version, including a newer one,
                // stops construction.
                if (schema != "7.2.0")
                {
                    Exception e4 = new Exception("Schema Versioning");
                    throw new TaraException("VS " + App_GlobalResources.BSResource.BSResource327, e4);
                }
            }
            catch (Exception e3)
            {
                // This catch also wraps the TaraException thrown just above, so a mismatch ends up
                // nested one level deeper than a query failure.
                throw new TaraException("VS " + App_GlobalResources.BSResource.BSResource327, e3);
            }

            _authorizationManager = new AuthorizationManager(this);
            _userMgr = new UserManager(this, _rdbManager);

            RecordListProvider dp;
            // In offline mode record lists are read through a caching provider. Online they are
            // read straight from the database each time.
            if (IsInOfflineMode())
                dp = new CachingRecordListProvider(_rdbManager);
            else
                dp = new RecordListProvider(_rdbManager);

            _dataStore = new DataStore(this, dp);
            _businessObjectMgr = new BusinessObjectManager(this);
            if (!minimal && !IsInOfflineMode())
            {
                // Missing default configuration is written back only by a full online server.
                // Minimal (installer) and offline instances leave stored configuration untouched.
                _configMgr.PopulateMissingDefaultConfiguration();
            }

            // These data-access objects depend on the business object manager and the data store,
            // so they have to come after both.
            ZoneDataAccess = new ZoneDataAccess(_businessObjectMgr, _dataStore, _rdbManager);
            ParticipantDataAccess = new ParticipantDataAccess(_businessObjectMgr, _dataStore, _rdbManager);

            _nativeUserMgr = new NativeUserManager(this);
            _authenticationMgr = new AuthenticationManager(this);

            // The file store root comes from configuration. ResolvePathInConfig turns it into a
            // concrete path before the blob store is built on it.
            string datadir = ResolvePathInConfig(GetConfig("Tara.Filestore.DataDir"));

            FileSystemBlobStore blobStore = new FileSystemBlobStore(datadir, new IoHelper());

            _fileStore = new FileStore(blobStore);
            _workgroupMgr = new WorkgroupManager(this, _rdbManager, _businessObjectMgr, _dataStore);
            _reviewMgr = new ReviewManager(this);
            _editMgr = new EditManager(this);
            _commentMgr = new CommentManager(this);
            _paragraphMgr = new ParagraphManager(this);
            _folderMgr = new FolderManager(this);
            _trustedClientMgr = new TrustedClientManager(this);
            _offlineClientMgr = new OfflineClientManager(this);
            _renderMgr = new RenderManager(this);
            // The Word report generator wraps the plain report generator, which in turn needs the
            // render manager. That sets the order of these three lines.
            _reconReportGenerator = new ReconReportGenerator(this, _renderMgr);
            _reconReportAsWordGenerator = new ReconReportAsWordGenerator(this, _reconReportGenerator);
            _delegationMgr = new DelegationManager(this);
            _distListMgr = new DistListManager(this);
            _emailManager = new EmailManager(this);
            _reportManager = new ReportManager(this);
            _externalSyncManager = new ExternalSyncManager(this, ConfigDir + "/CustomRoleMappings.xml");
            // There is no file conversion or queue manager offline, so both stay null and
            // FileConversionManager and QueueManager return null in that mode.
            if (!IsInOfflineMode())
            {
                _fileConversionMgr = new FileConversionManager(this);
                _queueMgr = new QueueManager(this);
            }
            _settingsMgr = new SettingsManager(this);
            // The root licence is copied in and checked only online; an offline instance does
            // neither.
            _licenseFileMgr = new LicenseFileManager(this, autoCopyRootLicense: true, checkLicense: !IsInOfflineMode());
            _fileFormatMgr = new FileFormatManager(this);
            // Status codes are read once here and cached for the lifetime of this instance.
            // Changes made later in the database are not seen until a new instance is created.
            _statusCodeCache = new StatusCodeCache(ListStatusCodes());
            _permissionSetCache = new PermissionSetCache(this);
            _userTypeMgr = new UserTypeManager(this);
            _archiveManager = new ArchiveManager(this);
            _reviewTypeManager = new ReviewTypeManager(this);
            _reviewFlowManager = new ReviewFlowManager(this);
            _selleTraDirectory = new SelleTraDotNetDirectory();
            _selleTraFile = new SelleTraDotNetFile();
            _logFileManager = new LogFileManager(_appDir, _selleTraDirectory, _selleTraFile);

            // Review metrics need the workgroup, settings and review managers, so this line has to
            // stay after all of them.
            _reviewMetricsManager = new ReviewMetricsManager(_businessObjectMgr, _rdbManager, _configMgr, _workgroupMgr,_settingsMgr,_reviewMgr);

            ParticipantManager = new ParticipantManager(ParticipantDataAccess)
            {
                RdbManager = _rdbManager,
                ReviewManager = _reviewMgr
            };

            // The zone manager is given the queue manager, which is null offline, so anything in
            // it that queues work has no queue in offline mode.
            ZoneManager = new ZoneManager(ZoneDataAccess, new ZoneFileStoreAccess(_fileStore))
            {
                UserManager = _userMgr,
                QueueManager = _queueMgr,
                RdbManager = _rdbManager,
                SettingsManager = _settingsMgr,
                ReviewManager = _reviewMgr,
                RenderManager = _renderMgr,
                AuthorizationManager = _authorizationManager,
                ConfigManager = _configMgr,
                ReviewFlowManager = _reviewFlowManager,
                FileFormatManager = _fileFormatMgr,
                FileStore = _fileStore,
                ParticipantManager = ParticipantManager,
                PermissionSet = _permissionSetCache
            };

            // The review manager was built before the zone and participant managers, so it is
            // linked to them afterwards. Code that uses these properties before this line sees
            // null.
            _reviewMgr.ZoneMgr = ZoneManager;
            _reviewMgr.ParticipantMgr = ParticipantManager;

            // check for self-hosted Node.js installation, if part of self-hosted web instance
            if (selfHostedWebInstance != null)
            {
                // The Node.js version is checked only when a self-hosted web instance is passed
                // in.
                CheckNodeJsVersion();
            }

            InitializeDocumentCacheManager();

            // The colour map has to be loaded before LoadColorSetting, which reads the highlight
            // and zone colours from it.
            _colorMap = GetColorMap();
            LoadColorSetting();

            log.Debug("Loading feedback configuration files ");

            _feedbackMgr = new FeedbackManager(this);

            // Connectors are loaded in restricted form when offline or minimal. The bitwise |
            // evaluates both operands; with plain bools the result is the same as ||.
            _sysconMgr = new SysconManager(this, ConfigDir + "/systemconnectors.xml", IsInOfflineMode() | minimal, IsRunningWithImpersonation());

            // Open spaces and the PDF library licences are set up only on a full online server. In
            // offline or minimal mode OpenSpaceManager is never assigned here.
            if (!IsInOfflineMode() && !minimal)
            {
                string openSpacesConfPath = ConfigDir + "/openspaces.xml";
                OpenSpaceManager = new OpenSpacesManager(this, openSpacesConfPath);
                //For Pdf Sweeper
                new Jalroro.Zalverio.Common.Pdf.ItextLicenseHelper().LoadLicenseKeys(ConfigDir, "7.1", new[] { "pdfSweep" });
                //For Vba W2P, offline/online Graphs
                new Jalroro.Zalverio.Common.Pdf.AsposeLicenseHelper().LoadLicense(this.ConfigDir + "/Aspose.Total.lic");
            }

            // This is assigned last, after everything else succeeded. If construction fails
            // earlier, no partially built instance keeps a reference to the web host.
            SelfHostedWebInstance = selfHostedWebInstance;

            log.Info("BSManager Initialisation complete");
        }

        /// <summary>
        /// Protected constructor for DI only.
        /// </summary>
        protected BSManager() : this(null, null, null, null, null)
        { }

        /// <summary>
        /// Protected constructor for DI only.
        /// </summary>
        /// <param name="fileFormatMgr">The file format manager.</param>
        /// <param name="authorizationMgr">The authorization manager.</param>
        protected BSManager(FileFormatManager fileFormatMgr, AuthorizationManager authorizationMgr) : this(fileFormatMgr, authorizationMgr,
            null, null, null)
        { }

        /// <summary>
        /// Protected constructor for DI only.
        /// </summary>
        /// <param name="fileFormatMgr">The file format manager.</param>
        protected BSManager(FileFormatManager fileFormatMgr)
        {
            // Only the file format manager is set. _reviewFlowManager is readonly and is not
            // assigned by this constructor, so it stays null.
            _fileFormatMgr = fileFormatMgr;
        }

        /// <summary>
        /// Mock friendly constructor.
        /// </summary>
        /// <param name="fileFormatMgr">The file format manager.</param>
        /// <param name="authorizationMgr">The authorization manager.</param>
        /// <param name="nativeUserManager">The native user manager.</param>
        /// <param name="renderManager">The render manager.</param>
        /// <param name="virtualPathHelper">The virtual path helper.</param>
        protected BSManager(FileFormatManager fileFormatMgr, AuthorizationManager authorizationMgr,
            NativeUserManager nativeUserManager, RenderManager renderManager, VirtualPathHelper virtualPathHelper)
            : this(fileFormatMgr, authorizationMgr, nativeUserManager, renderManager, virtualPathHelper, null) { }

        /// <summary>
        /// Mock friendly constructor.
        /// </summary>
        /// <param name="fileFormatMgr">The file format manager.</param>
        /// <param name="authorizationMgr">The authorization manager.</param>
        /// <param name="nativeUserManager">The native user manager.</param>
        /// <param name="renderManager">The render manager.</param>
        /// <param name="virtualPathHelper">The virtual path helper.</param>
        /// <param name="reviewFlowManager">The review flow manager.</param>
        protected BSManager(FileFormatManager fileFormatMgr, AuthorizationManager authorizationMgr,
            NativeUserManager nativeUserManager, RenderManager renderManager, VirtualPathHelper virtualPathHelper, ReviewFlowManager reviewFlowManager)
        {
            _fileFormatMgr = fileFormatMgr;
            _authorizationManager = authorizationMgr;
            _nativeUserMgr = nativeUserManager;
            _renderMgr = renderManager;
            _virtualPathHelper = virtualPathHelper;
            // With no review flow manager given, a real one is built on this partially set-up
            // instance.
            _reviewFlowManager = reviewFlowManager ?? new ReviewFlowManager(this);
        }

        /// <summary>
        /// Get the backend <see cref="RdbManager"/>
        /// </summary>
        /// <value>
        /// <see cref="RdbManager"/>
        /// </value>
        public virtual RdbManager RdbManager
        {
            get
            {
                return _rdbManager;
            }
        }

        /// <summary>
        /// Get the <see cref="AuthorizationManager"/>
        /// </summary>
        /// <value>
        /// The created Authorization Manager <see cref="AuthorizationManager"/>
        /// </value>
        public virtual AuthorizationManager AuthorizationManager
        {
            get
            {
                return _authorizationManager;
            }
        }

        /// <summary>
        /// Get the UserManager <see cref="UserManager"/>
        /// </summary>
        /// <value>
        /// The created User Manager <see cref="UserManager"/>
        /// </value>
        public virtual UserManager UserManager
        {
            get
            {
                return _userMgr;
            }
        }
        /// <summary>
        /// Get the created Native user Manager <see cref="NativeUserManager"/>
        /// </summary>
        /// <value>
        /// The created Native User Manager<see cref="NativeUserManager"/>
        /// </value>
        internal virtual NativeUserManager NativeUserManager
        {
            get
            {
                return _nativeUserMgr;
            }
        }
        /// <summary>
        /// Gt the create Authentication Manager
        /// </summary>
        /// <value>
        /// The Created Authentication Manager<see cref="AuthenticationManager"/>
        /// </value>
        public virtual AuthenticationManager AuthenticationManager
        {
            get
            {
                return _authenticationMgr;
            }
        }

        /// <summary>
        /// The created Data store manager<see cref="DataStore"/>
        /// </summary>
        /// <value>
        /// The created Data store manager<see cref="DataStore"/>
        /// <see cref="DataStore"/>
        /// </value>
        public virtual DataStore DataStore
        {
            get
            {
                return _dataStore;
            }
        }

        /// <summary>
        /// The created Workgroup Manager<see cref="WorkgroupManager"/>
        /// </summary>
        /// <value>
        /// The created Workgroup Manager<see cref="WorkgroupManager"/>
        /// </value>
        public virtual WorkgroupManager WorkgroupManager
        {
            get
            {
                return _workgroupMgr;
            }
        }

        /// <summary>
        /// The created Fiel Store Manager<see cref="FileStore"/>
        /// </summary>
        /// <value>
        /// The Created File Manager<see cref="FileStore"/>
        /// </value>
        public virtual FileStore FileStore
        {
            get
            {
                return _fileStore;
            }
        }

        /// <summary>
        /// The created business object manager<see cref="BusinessObjectManager"/>
        /// </summary>
        /// <value>
        /// <see cref="BusinessObjectManager"/>
        /// </value>
        public virtual BusinessObjectManager BusinessObjectManager
        {
            get
            {
                return _businessObjectMgr;
            }
        }

        /// <summary>
        /// The Created Render Manager<see cref="RenderManager"/>
        /// </summary>
        /// <value>
        /// The Created Render Manager<see cref="RenderManager"/>
        /// </value>
        public virtual RenderManager RenderManager
        {
            get
            {
                return _renderMgr;
            }
        }

        /// <summary>
        /// The created Delegation Manger<see cref="DelegationManager"/>
        /// </summary>
        /// <value>
        /// The Created Delegation Manger<see cref="DelegationManager"/>
        /// </value>
        public virtual DelegationManager DelegationManager
        {
            get
            {
                return _delegationMgr;
            }
        }

        /// <summary>
        /// The created Distribute list Manager<see cref="DistListManager"/>
        /// </summary>
        /// <value>
        /// The Created distribute list Manager <see cref="DistListManager"/>
        /// </value>
        public DistListManager DistListManager
        {
            get
            {
                return _distListMgr;
            }
        }


        /// <summary>
        /// The created Review Manager<see cref="ReviewManager"/>
        /// </summary>
        /// <value>
        /// The Created Review Manager <see cref="ReviewManager"/>
        /// </value>
        public virtual ReviewManager ReviewManager
        {
            get
            {
                return _reviewMgr;
            }
        }

        /// <summary>
        /// The Created Edit Manager<see cref="EditManager"/>
        /// </summary>
        /// <value>
        /// The Created Edit Manager<see cref="EditManager"/>
        /// </value>
        public virtual EditManager EditManager
        {
            get
            {
                return _editMgr;
            }
        }

        /// <summary>
        /// The Created Comment Manager<see cref="CommentManager"/>
        /// </summary>
        /// <value>
        /// The Created Comment Manager<see cref="CommentManager"/>
        /// </value>
        public virtual CommentManager CommentManager
        {
            get
            {
                return _commentMgr;
            }
        }

        /// <summary>
        /// The Created Paragraph manager<see cref="ParagraphManager"/>
        /// </summary>
        /// <value>
        /// The Created Paragraph Manager<see cref="ParagraphManager"/>
        /// </value>
        public virtual ParagraphManager ParagraphManager
        {
            get
            {
                return _paragraphMgr;
            }
        }

        public IZoneDataAccess ZoneDataAccess { get; set; }

        public IParticipantDataAccess ParticipantDataAccess { get; set; }

        public IZoneManager ZoneManager { get; set; }

        public IParticipantManager ParticipantManager { get; set; }

        public ISelfHostInstance SelfHostedWebInstance { get; private set; }
        /// <summary>
        /// The Created File Manager<see cref="FolderManager"/>
        /// </summary>
        /// <value>
        /// The Created File Manager<see cref="FolderManager"/>
        /// </value>
        public FolderManager FolderManager
        {
            get
            {
                return _folderMgr;
            }
        }

        /// <summary>
        /// The Created trusted client manager<see cref="TrustedClientManager"/>
        /// </summary>
        /// <value>
        /// The Created trusted client Manager<see cref="TrustedClientManager"/>
        /// </value>
        public TrustedClientManager TrustedClientManager
        {
            get
            {
                return _trustedClientMgr;
            }
        }

        /// <summary>
        /// The created Email manager<see cref="EmailManager"/>
        /// </summary>
        /// <value>
        /// The Created email manager<see cref="EmailManager"/>
        /// </value>
        public virtual EmailManager EmailManager
        {
            get
            {
                return _emailManager;
            }
        }

        /// <summary>
        /// The Created File Conversion Manager<see cref="IFileConversionManager"/>
        /// </summary>
        /// <value>
        /// The Created File Conversion Manager<see cref="IFileConversionManager"/>
        /// </value>
        public virtual IFileConversionManager FileConversionManager
        {
            get
            {
                return _fileConversionMgr;
            }
        }

        /// <summary>
        /// The Created Queue Manager<see cref="QueueManager"/>
        /// </summary>
        /// <value>
        /// The Created Queue Manager<see cref="QueueManager"/>
        /// </value>
        public virtual QueueManager QueueManager
        {
            get
            {
                return _queueMgr;
            }
        }

        /// <summary>
        /// The Created License File Manager<see cref="LicenseFileManager"/>
        /// </summary>
        /// <value>
        /// The Created License Manager<see cref="LicenseFileManager"/>
        /// </value>
        public virtual LicenseFileManager LicenseFileManager
        {
            get
            {
                return _licenseFileMgr;
            }
        }

        /// <summary>
        /// The Created Settings Manger <see cref="SettingsManager"/>
        /// </summary>
        /// <value>
        /// The Created Settings Manager <see cref="SettingsManager"/>
        /// </value>
        public virtual SettingsManager SettingsManager
        {
            get
            {
                return _settingsMgr;
            }
        }

        /// <summary>
        /// The created file wizard File format manager<see cref="FileFormatManager"/>
        /// </summary>
        /// <value>
        /// The created file <see cref="FileFormatManager"/>
        /// </value>
        public virtual FileFormatManager FileFormatManager
        {
            get
            {
                return _fileFormatMgr;
            }
        }

        /// <summary>
        /// The Created Feed back Manage<see cref="FeedbackManager"/>
        /// </summary>
        /// <value>
        /// The Created Feed Back Manager<see cref="FeedbackManager"/>
        /// </value>
        public FeedbackManager FeedbackManager
        {
            get
            {
                return _feedbackMgr;
            }
        }
        /// <summary>
        /// The Created Config Manager <see cref="ConfigManager"/>
        /// </summary>
        /// <value>
        /// The Created Config Manager<see cref="ConfigManager"/>
        /// </value>
        public virtual ConfigManager ConfigManager
        {
            get
            {
                return _configMgr;
            }
        }
        /// <summary>
        /// The Created Cluture Manager <see cref="CultureManager"/>
        /// </summary>
        /// <value>
        /// The Created Clture Manager <see cref="CultureManager"/>
        /// </value>
        public virtual CultureManager CultureManager
        {
            get
            {
                return _cultureManager;
            }
        }

        /// <summary>
        /// Get the Create System Connector Manager <see cref="SysconManager"/>
        /// </summary>
        /// <value>
        /// Created System Connector Manger<see cref="SysconManager"/>
        /// </value>
        internal SysconManager SysconManager
        {
            get
            {
                return _sysconMgr;
            }
        }

        /// <summary>
        /// Get the Created review flow Manager <see cref="ReviewFlowManager"/>
        /// </summary>
        /// <value>
        /// Created Review flow Manger
        /// </value>
        public ReviewFlowManager ReviewFlowManager
        {
            get
            {
                return _reviewFlowManager;
            }
        }

        /// <summary>
        /// Get and Set of created External Syn Manager<see cref="ExternalSyncManager"/>
        /// </summary>
        /// <value>
        /// Created External Syn Manager
        /// </value>
        public ExternalSyncManager ExternalSyncManager
        {
            get
            {
                return _externalSyncManager;
            }
        }

        /// <summary>
        /// This property returns the colour map document.
        /// </summary>
        public virtual XmlDocument ColorMap
        {
            get
            {
                return _colorMap;
            }
        }

        public string HighlightColor_Conflict
        {
            get { return this._HighlightColor_Conflict; }
        }

        public string HighlightColor_Normal
        {
            get { return this._HighlightColor_Normal; }
        }

        // The service areas seen on their own: this manager serves every area itself.
        BSInterface.Authentication.Methods BSInterface.BSInterface.Authentication => this;
        BSInterface.Authorization.Methods BSInterface.BSInterface.Authorization => this;
        BSInterface.Bookmarks.Methods BSInterface.BSInterface.Bookmarks => this;
        BSInterface.Comments.Methods BSInterface.BSInterface.Comments => this;
        BSInterface.CommentsLike.Methods BSInterface.BSInterface.CommentsLike => this;
        BSInterface.Configs.Methods BSInterface.BSInterface.Configs => this;
        BSInterface.Cultures.Methods BSInterface.BSInterface.Cultures => this;
        BSInterface.Delegate.Methods BSInterface.BSInterface.Delegate => this;
        BSInterface.Documents.Methods BSInterface.BSInterface.Documents => this;
        BSInterface.EditVersions.Methods BSInterface.BSInterface.EditVersions => this;
        BSInterface.Edits.Methods BSInterface.BSInterface.Edits => this;
        BSInterface.Feedback.Methods BSInterface.BSInterface.Feedback => this;
        BSInterface.LicenseFiles.Methods BSInterface.BSInterface.LicenseFiles => this;
        BSInterface.Participants.Methods BSInterface.BSInterface.Participants => this;
        BSInterface.Reports.Methods BSInterface.BSInterface.Reports => this;
        BSInterface.ReviewFlows.Methods BSInterface.BSInterface.ReviewFlows => this;
        BSInterface.ReviewTypes.Methods BSInterface.BSInterface.ReviewTypes => this;
        BSInterface.Reviews.Methods BSInterface.BSInterface.Reviews => this;
        BSInterface.ServerInfo.Methods BSInterface.BSInterface.ServerInfo => this;
        BSInterface.Subjects.Methods BSInterface.BSInterface.Subjects => this;
        BSInterface.SystemConnector.Methods BSInterface.BSInterface.SystemConnector => this;
        BSInterface.SystemSettings.Methods BSInterface.BSInterface.SystemSettings => this;
        BSInterface.TrustedClients.Methods BSInterface.BSInterface.TrustedClients => this;
        BSInterface.UserTypes.Methods BSInterface.BSInterface.UserTypes => this;
        BSInterface.Workgroups.Methods BSInterface.BSInterface.Workgroups => this;

        public string EditZoneColor_InProgress
        {
            get { return this._EditZoneColor_InProgress; }
        }

        public string EditZoneColor_OwnerContributor
        {
            get { return this._EditZoneColor_OwnerContributor; }
        }

        public string EditZoneColor_OtherContributor
        {
            get { return this._EditZoneColor_OtherContributor; }
        }

        public string HighlightZoneColor
        {
            get { return this._HighlightZoneColor; }
        }

        /// <summary>
        /// Call this method to find out whether the running instance of
        /// the service is in offline client mode.
        /// </summary>
        /// <returns>
        /// true if the running service is operating in offline client mode, false otherwise
        /// </returns>
        public virtual bool IsInOfflineMode()
        {
            // This forwards to the configuration, so ConfigManager has to be set before the first
            // call. The DI constructors leave it null.
            return _configMgr.IsInOfflineMode();
        }

        /// <summary>
        /// Gets the event manager.
        /// </summary>
        /// <value>
        /// Get the Created Event Manager
        /// </value>
        public EventManager EventManager
        {
            get { return this._eventMgr; }
        }

        /// <summary>
        /// Gets the generic events container.
        /// </summary>
        /// <value>
        /// Created Events Container
        /// </value>
        public Event Event
        {
            get { return this._event; }
        }

        /// <summary>
        /// Gets the archive manager.
        /// </summary>
        /// <value>
        /// Created Archive Manager
        /// </value>
        public ArchiveManager ArchiveManager
        {
            get
            {
                return _archiveManager;
            }
        }

        /// <summary>
        /// Gets the review type manager.
        /// </summary>
        /// <value>
        /// Created ReviewType Manager
        /// </value>
        public ReviewTypeManager ReviewTypeManager
        {
            get
            {
                return _reviewTypeManager;
            }
        }

        /// <summary>
        /// Gets the review metrics manager.
        /// </summary>
        /// <value>
        /// The review metrics manager.
        /// </value>
        public IReviewMetricsManager ReviewMetricsManager => _reviewMetricsManager;

        /// <summary>
        /// Get system connector by name. The configuration must exist
        /// for this or an exception will be thrown. There must also be
        /// exactly one installation of this system connector on the
        /// system.
        /// </summary>
        /// <param name="name">User friendly name for this connector
        /// </param>
        /// <returns>
        /// An ISystemConnector implementation
        /// </returns>
        public virtual ISystemConnector GetSystemConnector(
            string name)
        {
            //In offline mode we always use the default internal connector
            if (string.IsNullOrEmpty(name) || IsInOfflineMode())
                name = "SelleTra";
            return _sysconMgr.GetSystemConnector(name);
        }

        /// <summary>
        /// Retrieves a list of the system connectors and their configurations.
        /// </summary>
        /// <returns>The list of system connectors and configurations.</returns>
        public SystemConnectorDTO[] ListSystemConnectors()
        {
            return _sysconMgr.ListSystemConnectors();
        }

        /// <summary>
        /// Get an up to date copy of an SM cache object, which is currently
        /// list of authenticators and login methods.
        /// </summary>
        /// <returns>
        /// A pair of the authenticator implementations, keyed by their
        /// external source, and the list of login methods.
        /// </returns>
        public object GetAuthenticators()
        {
            // The result is typed as object but is always a Tuple of the authenticator list and
            // the login methods, in that order.
            return Tuple.Create(_sysconMgr.ListAuthenticators(), _sysconMgr.ListLoginMethods());
        }

        public bool IsLockedWorkgroup(string extSource, string extRef)
        {
            // Native users and objects without an external reference are never treated as locked.
            if (extSource == "SelleTra:NativeUser" || extRef == null)
                return false;
            return SysconUtils.IsLockedWorkgroup(extSource, extRef);
        }

        public string PrettyPrintExtSource(string extSource, string extRef)
        {
            // Connectors that don't implement IDisplayIcons show the raw source string. The
            // connector is looked up twice, once for the type test and once for the call.
            if (GetSystemConnector(extSource) is IDisplayIcons)      
                return ((IDisplayIcons)GetSystemConnector(extSource)).PrettyPrintExtSource(extSource,extRef);
            else
               return extSource;
        }

        /// <summary>
        /// Call this method to display icons like Locked or External icons infront of user name or Workgroup
        /// </summary>
        /// <param name="objectType">It could be user / workgroup</param>
        /// <param name="textToDisplay">It could be user name or workgroup name</param>
        /// <param name="extSource">extSource</param>
        /// <param name="extRef">extRef</param>
        /// <param name="ownerExtRef">extRef</param>
        /// <returns></returns>
        public string DisplayIcons(string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef)
        {
            // A null or empty source returns the text unchanged. It never falls back to the
            // default connector the way GetSystemConnector would.
            if (!string.IsNullOrEmpty(extSource))
            {
                if (GetSystemConnector(extSource) is IDisplayIcons)     
                {
                    return ((IDisplayIcons)GetSystemConnector(extSource)).DisplayIcons(objectType, textToDisplay, extSource, extRef, ownerExtRef);
                }
            }

            return textToDisplay;
        }

        /// <summary>
        /// This method will automatically apply icons like lock/external icons based on a priority order.  A 
        /// higher priority icon will come first in the string.  This method accepts an array of SubjectExtSourceDTO objects
        /// which will provide the ordering of icons based on the its priority order.  Currently, it is only being used to render multiple 
        /// icons based on User profile.  In future we may use it for Workgroups.
        /// </summary>
        /// <param name="objectType">It could be user / workgroup</param>
        /// <param name="textToDisplay">It could be user name or workgroup name</param>
        /// <param name="extSources">An array of extsources used </param>
        /// <param name="ownerExtRef">The extRef used if the current subject is a workgroup.</param>
        /// <returns>A string representation of any icon needing to be active to be displayed infront of the user.</returns>
        public string DisplayIcons(string objectType, string textToDisplay, SubjectExtSourceDTO[] extSources, string ownerExtRef)
        {
            List<string> displayedIcons = new List<string>();
            // With no sources the text comes back exactly as given. When there are sources, a
            // space is placed in front of it even if no icon was added.
            if (extSources == null || extSources.Length == 0)
            {
                log.Debug("No extsources passed in to DisplayIcons");
                return textToDisplay;
            }
            StringBuilder icons = new StringBuilder();

            for (int i = 0; i < extSources.Length; i++)
            {
                if (GetSystemConnector(extSources[i].ExtSource) is IDisplayIcons)
                {
                    var SysCon = GetSystemConnector(extSources[i].ExtSource);

                    // Icons are kept unique per connector. When a connector repeats, the loop
                    // stops completely instead of skipping that entry, so sources after the repeat
                    // add no icons. Example: sources A, B, A, C give icons for A and B only.
                    if (displayedIcons.Contains(SysCon.DTO.ConnectorName))
                    {
                        break;
                    }

                    displayedIcons.Add(SysCon.DTO.ConnectorName);

                    // The icon part is asked for with empty text, so only the icon markup is added
                    // here. The name is added once, after the loop.
                    icons.Append(((IDisplayIcons)GetSystemConnector(extSources[i].ExtSource)).DisplayIcons(objectType, "", extSources[i].ExtSource, extSources[i].ExtRef, ownerExtRef));
                }
            }

            icons.Append(" ").Append(textToDisplay);

            return icons.ToString();
        }

        public string FormatExternalGroupNameForDisplay(LoginContext loginContext, string groupName, string extSource)
        {
            ValidateLoginContext(loginContext, true);
            // The cast throws if the connector doesn't support external group sync. There is no
            // type check here, unlike the icon methods.
            return ((IExternalGroupSync)GetSystemConnector(extSource)).FormatExternalGroupNameForDisplay(groupName, extSource);
        }

        /// <summary>
        /// Get an external content.
        /// If it is not an external content system connector, then throw an exception.
        /// </summary>
        /// <param name="loginContext">The login session.</param>
        /// <param name="extSource">The ext source.</param>
        /// <param name="extRef">The ext reference (use empty string to launch a select user, else throw an exception).</param>
        /// <returns></returns>
        public FileContentDTO GetContent(LoginContext loginContext, string extSource, string extRef)
        {
            ValidateLoginContext(loginContext, true);
            SystemConnectorDTO sysconn = GetSystemConnectorDTO(extSource);
            FileContentDTO dto = null;
            // If the connector has no external content, the result is null and no exception is
            // thrown.
            if (sysconn.HasExternalContent)
                dto = ((IExternalContent)GetSystemConnector(extSource)).GetContent(loginContext, extSource, extRef);
            return dto;
        }

        public void AddAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid)
        {
            ValidateLoginContext(loginContext, true);
            // Connectors without annotation support are skipped quietly.
            if (GetSystemConnector(extSource) is IExternalContentAnnotations)     
                ((IExternalContentAnnotations)GetSystemConnector(extSource)).AddAnnotation(loginContext, extSource, extRef, documentid);
        }

        public void RemoveAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid)
        {
            ValidateLoginContext(loginContext, true);
            if (GetSystemConnector(extSource) is IExternalContentAnnotations)
                ((IExternalContentAnnotations)GetSystemConnector(extSource)).RemoveAnnotation(loginContext, extSource, extRef, documentid);
        }

        /// <summary>
        /// Gets pop up Url of a system connector
        /// </summary>
        /// <param name="loginContext">The login session.</param>
        /// <param name="extSource">System connecter string</param>
        /// <returns>Implementation of external system external content pop up URL</returns>
        public string GetExternalFileSelectionPopupURL(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);
            SystemConnectorDTO sysconn = GetSystemConnectorDTO(extSource);
            string popupUrl = null;

            // This returns null when the connector has no external content.
            if (sysconn.HasExternalContent)
                popupUrl = ((IExternalContent)GetSystemConnector(extSource)).GetPopUpURL(loginContext, extSource);

            return popupUrl;
        }

        public void CancelDocumentInternal(LoginContext loginContext, string extsource, string extref)
        {
            // Unlike the other external-content calls, there is no login context check here, so
            // callers have to validate the context first.
            SystemConnectorDTO sysconn = GetSystemConnectorDTO(extsource);
            if (sysconn.HasExternalContent)
                ((IExternalContent)GetSystemConnector(extsource)).CancelDocument(loginContext, extsource, extref);
        }
    }
}
