using System.IO;
using System.Threading;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Paragraphs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;

namespace Tara.Tests.BusinessServices.Database
{
    /// <summary>
    /// A BSManager behind the licence check: made through BSManager's protected constructor for
    /// tests, with the managers the tests use built by their own constructors on runtime/ and its
    /// database (Config.xml's Tara.RDB keys).
    /// </summary>
    internal class RuntimeBSManager : BSManager
    {
        /// <summary>runtime/, from tests/Tara.Tests/bin/Debug where the test assembly lies.</summary>
        public static readonly string RuntimeDir = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(RuntimeBSManager).Assembly.Location), "../../../../runtime"));

        private readonly ConfigManager _configManager;
        private readonly RdbManager _rdbManager;
        private readonly DataStore _dataStore;
        private readonly BusinessObjectManager _businessObjectManager;
        private readonly UserManager _userManager;
        private readonly SettingsManager _settingsManager;
        private readonly CultureManager _cultureManager;
        private readonly EventManager _eventManager = new EventManager(null);
        private readonly FileStore _fileStore;
        private readonly CommentManager _commentManager;
        private readonly ReviewManager _reviewManager;
        private readonly ParagraphManager _paragraphManager;
        private readonly AuthenticationManager _authenticationManager;
        private readonly FileFormatManager _fileFormatManager;

        private static readonly object DefaultsLock = new object();
        private static bool _defaultsWritten;

        public RuntimeBSManager() : this(null)
        {
        }

        private RuntimeBSManager(NativeUserManager nativeUserManager) : base(null, null, nativeUserManager, null, null)
        {
            Directory.CreateDirectory(DataTempDir);
            _configManager = new ConfigManager(ConfigDir, this);
            _rdbManager = new RdbManager(this);
            _dataStore = new DataStore(this, new RecordListProvider(_rdbManager));
            _businessObjectManager = new BusinessObjectManager(this);
            _userManager = new UserManager(this, _rdbManager);
            _settingsManager = new SettingsManager(this);
            _cultureManager = new CultureManager(ConfigDir + "/cultures.xml");
            _fileStore = new FileStore(new FileSystemBlobStore(Path.Combine(RuntimeDir, GetConfig("Tara.Filestore.DataDir")), new IoHelper()));
            _commentManager = new CommentManager(this);
            _reviewManager = new ReviewManager(this);
            _paragraphManager = new ParagraphManager(this);
            _authenticationManager = new AuthenticationManager(this);
            // Last: each format's adapter is made and given this manager as the file formats are read.
            _fileFormatManager = new FileFormatManager(this);
            // Once a run, as the start does before the licence step: the root workgroup's default settings, written
            // before any test reads them (the test classes run side by side on one database).
            lock (DefaultsLock)
            {
                if (!_defaultsWritten)
                {
                    _configManager.PopulateMissingDefaultConfiguration();
                    _defaultsWritten = true;
                }
            }
        }

        /// <summary>A record of the given type with the given property values (name, value, ...), written to the database.</summary>
        public DataRecord Save(string recordType, params object[] nameValues)
        {
            DataRecord record = DataStore.CreateRecord(recordType);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                record.SetProperty((string)nameValues[i], nameValues[i + 1]);
            }
            DataStore.UpdateInDb(null, record);
            return record;
        }

        /// <summary>
        /// One with a native user manager; that manager is built on a manager of its own, as it
        /// needs one before this one exists.
        /// </summary>
        public static RuntimeBSManager WithNativeUsers()
        {
            return new RuntimeBSManager(new NativeUserManager(new RuntimeBSManager()));
        }

        /// <summary>runtime/data/temp (Config.xml's Tara.Temp.Dir), made at run time.</summary>
        public static string DataTempDir => Path.Combine(RuntimeDir, "data/temp");

        public override string ConfigDir => RuntimeDir + "/Config";
        public override string GetConfig(string name) => _configManager.GetConfig(name);
        public override string GetConfigOrDefault(string name, string defaultValue) => _configManager.GetConfigOrDefault(name, defaultValue);
        public override bool IsInOfflineMode() => _configManager.IsInOfflineMode();
        /// <summary>In runtime/data/temp, where BSManager would resolve Tara.Temp.Dir under its application folder.</summary>
        public override string GetTempFilename(string prefix, string fileExtension) => Utils.GetTempFilename(DataTempDir, prefix, fileExtension);
        public override ConfigManager ConfigManager => _configManager;
        public override RdbManager RdbManager => _rdbManager;
        public override DataStore DataStore => _dataStore;
        public override BusinessObjectManager BusinessObjectManager => _businessObjectManager;
        public override UserManager UserManager => _userManager;
        public override SettingsManager SettingsManager => _settingsManager;
        public override FileStore FileStore => _fileStore;
        public override CommentManager CommentManager => _commentManager;
        public override ReviewManager ReviewManager => _reviewManager;
        public override ParagraphManager ParagraphManager => _paragraphManager;
        public override AuthenticationManager AuthenticationManager => _authenticationManager;
        public override FileFormatManager FileFormatManager => _fileFormatManager;
        public override void RaiseEvent(TaraEventArgs eventArgs) => _eventManager.RaiseEvent(this, eventArgs);
        public override CultureDTO GetCulture() => _cultureManager.GetCulture(Thread.CurrentThread.CurrentCulture.Name);
    }
}
