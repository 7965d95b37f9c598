/*
 * Exercises the configuration migration rules on a temporary folder. The steps are reading the
 * migration settings (built in or external), loading the configuration files those settings name,
 * taking the database type and connection from them, choosing version scripts, and turning
 * appSettings entries into T_Config SQL. Each test instance gets its own folder holding
 * Config/Config.xml, which the constructor creates and Dispose deletes. The calls depend on one
 * another in order: settings come first, then files, then the database type, connection string or
 * generated SQL.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using SelleTraConfigurationMigrationTool;
using SelleTraConfigurationMigrationTool.DatabaseManager;
using Xunit;

namespace Tara.Tests.ConfigurationMigrationTool
{
    public class MigrationRulesTests : IDisposable
    {
        /// <summary>
        /// The five settings the tests look for. The mail address contains an apostrophe so that
        /// the quote handling in the generated SQL is tested, and the number and the boolean go
        /// through the integer converters.
        /// </summary>
        private const string ConfigXml =
            "<configuration xmlns='http://tempuri.org/Config.xsd'><appSettings>" +
            "<add key='Tara.RDB.DatabaseType' value='odp.net' />" +
            "<add key='Tara.RDB.ConnectString' value='Data Source=127.0.0.1:1521/TARA;User Id=Tara;Password=tara-pw' />" +
            "<add key='Tara.Email.SystemMailAddress' value=\"o'brien@example.org\" />" +
            "<add key='Tara.Recycle.PurgeDays' value='30' />" +
            "<add key='Tara.Review.AllowDownload' value='True' />" +
            "</appSettings></configuration>";

        private readonly MigrationManager _manager = new MigrationManager();
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a folder with a fresh GUID
        /// and never collides with another.
        /// </summary>
        private readonly string _dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "migtest_" + Guid.NewGuid().ToString("N"));

        public MigrationRulesTests()
        {
            Directory.CreateDirectory(System.IO.Path.Combine(_dir, "Config"));
            File.WriteAllText(System.IO.Path.Combine(_dir, "Config", "Config.xml"), ConfigXml);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Keeps only the text and drops the colour, so the assertions can compare exact log
        /// messages.
        /// </summary>
        private void Log(string text, Color color)
        {
            _log.Add(text);
        }

        /// <summary>
        /// The shipped settings, as built into the tool, pointed at this test's folder.
        /// </summary>
        private XmlDocument ShippedSettings()
        {
            // The folder holds no MigrationSettings.xml here, so the built-in settings are used.
            var settings = _manager.GetMigrationSettingsXml("MigrationSettings.xml", _dir, Log);
            // Points the first file entry of the settings at the Config subfolder, where the
            // constructor wrote Config.xml.
            settings.SelectSingleNode("migration/files/file/@location").Value = "Config";
            return settings;
        }

        [Fact]
        public void StartReadsSettingsConfigFilesDatabaseTypeAndConnection()
        {
            var settings = ShippedSettings();
            // Single() also proves that loading the built-in settings logged exactly one line.
            Assert.Equal("-- Using Default XML Migration Settings", _log.Single());
            var flags = _manager.CreateMigrationSettings(settings);
            Assert.True(flags.PerformStandardMigration && flags.PerformDataMigration && !flags.DeleteOriginalSettings);
            Assert.False(flags.HasDefaultUpgradeVersion);

            var files = _manager.GetConfigurationFiles(_dir, settings, Log);
            Assert.Equal("odp.net", _manager.GetDatabaseType(files, settings));
            Assert.Equal("Data Source=127.0.0.1:1521/TARA;User Id=Tara;Password=tara-pw", _manager.GetConnectionString(files, settings));
            Assert.IsType<OdpNetManager>(_manager.GetDatabaseManager("odp.net"));
            // The database manager lookup is case-sensitive, so the upper-case name is rejected
            // with an exception.
            Assert.Throws<ConfigurationMigrationException>(() => _manager.GetDatabaseManager("ODP.NET"));

            // An external file in the folder wins over the built-in one.
            File.WriteAllText(System.IO.Path.Combine(_dir, "MigrationSettings.xml"), "<migration><files><file name='Other.xml' location='.' /></files></migration>");
            var external = _manager.GetMigrationSettingsXml("MigrationSettings.xml", _dir, Log);
            Assert.Equal("-- Using External Migration Settings", _log.Last());
            // The external settings name a file that is not in the folder. Loading fails, and the
            // missing name is logged before the exception is thrown.
            Assert.Throws<ConfigurationMigrationException>(() => _manager.GetConfigurationFiles(_dir, external, Log));
            Assert.Equal("--File not Found: Other.xml", _log.Last());
            // With no configuration files loaded, the database type cannot be found, and the call
            // throws instead of returning null.
            Assert.Throws<ConfigurationMigrationException>(() => _manager.GetDatabaseType(new Dictionary<string, ConfigurationFile>(), settings));
        }

        [Fact]
        public void VersionScriptsAreChosenByDatabaseTypeAndRangeAndRunStandardBeforeData()
        {
            // Each script name carries a version and a database type. The mssql and
            // ConfigMigration files must not be picked up as odp.net standard scripts.
            foreach (var name in new[] { "v7.1.odp.net.txt", "v7.2.odp.net.txt", "v7.3.odp.net.txt", "v7.2.mssql.txt", "v7.2.ConfigMigration.txt" })
                File.WriteAllText(System.IO.Path.Combine(_dir, name), "-- " + name);

            // Only the odp.net files are listed, keyed by version in ascending order.
            Assert.Equal(new[] { "v7.1", "v7.2", "v7.3" }, _manager.GetStandardMigrationFileInfo(_dir, "odp.net").Keys);
            // Only major and minor are kept, with a v prefix: 7.2.0 becomes v7.2.
            Assert.Equal("v7.2", _manager.FormatVersion("7.2.0"));
            Assert.Null(_manager.FormatVersion("unknown"));

            // The range v7.2 to v7.3 is inclusive at both ends, so v7.1 is left out; a null
            // settings document is accepted here.
            var scripts = _manager.GetStandardMigrationScripts("v7.2", "v7.3", null, "odp.net", _dir);
            // A key is the version, a colon and a numbered kind. The number 1 for standard scripts
            // puts them ahead of the number 2 data script of the same version.
            Assert.Equal(new[] { "v7.2: 1.Standard Migration", "v7.3: 1.Standard Migration" }, scripts.Keys);
            Assert.Equal("-- v7.2.odp.net.txt", scripts["v7.2: 1.Standard Migration"]);

            // Update merges both kinds into one sorted list: a version's data script runs after its
            // standard script and before the next version's.
            var settings = ShippedSettings();
            var files = _manager.GetConfigurationFiles(_dir, settings, Log);
            foreach (var data in _manager.GetDataMigrationScripts("v7.2", "v7.3", settings, files, false, _dir, Log))
                scripts.Add(data.Key, data.Value);
            Assert.Equal(new[] { "v7.2: 1.Standard Migration", "v7.2: 2.Data Migration", "v7.3: 1.Standard Migration" }, scripts.Keys);
            Assert.Empty(_manager.GetDataMigrationScripts("v7.3", "v7.3", settings, files, false, _dir, Log));
        }

        [Fact]
        public void SettingsBecomeT_ConfigRowsThroughTheirConverters()
        {
            var settings = ShippedSettings();
            var files = _manager.GetConfigurationFiles(_dir, settings, Log);
            // Takes the v7.2 path list from the settings. The two entries added here check that a
            // node missing from a file and a file never loaded are both skipped without any
            // output.
            var paths = _manager.GetPathForDataMigrationVersions(settings)["v7.2"];
            paths.Add(new SelleTraConfigurationMigrationTool.Path { ObjectId = "9", TargetFile = "Config.xml", Node = "//*[@key='Missing']" });
            paths.Add(new SelleTraConfigurationMigrationTool.Path { ObjectId = "8", TargetFile = "Gone.xml", Node = "//*" });

            // Splitting on newlines and dropping empty entries leaves one SQL statement per
            // element.
            var lines = _manager.GenerateSqlScript(files, paths).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Each setting becomes a DELETE and then an INSERT on the same ObjectId, so running
            // the script again replaces rows instead of adding more. The apostrophe is doubled, 30
            // goes to IntParam1, and True becomes 1.
            Assert.Equal(new[]
            {
                "DELETE FROM T_Config WHERE ObjectId = 7210001;",
                "INSERT INTO T_Config(ObjectId, RefObjectType, RefObjectId, EntryName, AllowOverride, StringParam1) VALUES (7210001, 'WORKGROUP', 1, 'SystemMailAddress', 0, 'o''brien@example.org');",
                "DELETE FROM T_Config WHERE ObjectId = 7210002;",
                "INSERT INTO T_Config(ObjectId, RefObjectType, RefObjectId, EntryName, AllowOverride, IntParam1) VALUES (7210002, 'WORKGROUP', 1, 'RecyclePurgeDays', 1, 30);",
                "DELETE FROM T_Config WHERE ObjectId = 7210003;",
                "INSERT INTO T_Config(ObjectId, RefObjectType, RefObjectId, EntryName, AllowOverride, IntParam1) VALUES (7210003, 'WORKGROUP', 1, 'AllowDownload', 1, 1);",
            }, lines);

            // Each character becomes its decimal entity and the result is quoted; a colon is
            // character code 58.
            Assert.Equal("'&#58;'", Utility.GetConverter("htmlentitydecimal").Convert(":"));
            // booltoint gives an empty string for yes, which it does not take as a boolean value.
            Assert.Equal("", Utility.GetConverter("booltoint").Convert("yes"));
            // An unknown converter name falls back to quoting the value as a string.
            Assert.Equal("'a'", Utility.GetConverter("misspelled").Convert("a"));
        }
    }
}
