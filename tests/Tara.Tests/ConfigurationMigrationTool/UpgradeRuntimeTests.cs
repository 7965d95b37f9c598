using System;
using System.Drawing;
using System.Xml;
using SelleTraConfigurationMigrationTool;
using Tara.Tests.BusinessServices.Database;
using Xunit;
using ObjectType = Selnomex.Tara.BSInterface.Configs.ObjectType;

namespace Tara.Tests.ConfigurationMigrationTool
{
    /// <summary>Runs alone: the migrated settings are server-wide, and the mail tests read the sender address.</summary>
    [CollectionDefinition(nameof(UpgradeRuntimeTests), DisableParallelization = true)]
    public class UpgradeRuntimeCollection
    {
    }

    /// <summary>
    /// On the shipped runtime: Start and Upgrade as the tool's buttons run them, on the tool's own folder
    /// (SelleTraConfigurationMigrationTool's bin/Debug, from which MigrationSettings.xml finds runtime/Config/Config.xml) and the database
    /// Config.xml names; the settings are then read as the server reads them.
    /// </summary>
    [Collection(nameof(UpgradeRuntimeTests))]
    public class UpgradeRuntimeTests
    {
        private static readonly string ToolDir = System.IO.Path.Combine(RuntimeBSManager.RuntimeDir, "../SelleTraConfigurationMigrationTool/bin/Debug");

        private static readonly Action<string, Color> Log = (text, color) => { };

        private readonly MigrationManager _manager = new MigrationManager();
        private readonly MigrationSettings _settings;

        public UpgradeRuntimeTests()
        {
            _settings = _manager.CreateMigrationSettings(_manager.GetMigrationSettingsXml("MigrationSettings.xml", ToolDir, Log));
        }

        /// <summary>Start (config files, database type and connection, installed version), then Upgrade from that version to itself.</summary>
        private void StartAndUpgrade(Action<XmlDocument> editConfig)
        {
            var files = _manager.GetConfigurationFiles(ToolDir, _settings.Xml, Log);
            editConfig(files["Config.xml"].XmlDocument);
            var databaseType = _manager.GetDatabaseType(files, _settings.Xml);
            var database = _manager.GetDatabaseManager(databaseType);
            database.ConnectionString = _manager.GetConnectionString(files, _settings.Xml);
            var version = _manager.FormatVersion(database.GetSelleTraServerVersion());

            var scripts = _manager.GetStandardMigrationScripts(version, version, _settings.Xml, databaseType, ToolDir);
            foreach (var data in _manager.GetDataMigrationScripts(version, version, _settings.Xml, files, _settings.SaveDataMigrationScript, ToolDir, Log))
                scripts.Add(data.Key, data.Value);
            foreach (var script in scripts.Values)
                database.RunScript(script);
        }

        [Fact]
        public void UpgradeMovesConfigXmlSettingsIntoTheRowsTheServerReadsAndTheNextStartGoesOn()
        {
            try
            {
                // Config.xml as a site changed it before the upgrade (in memory; the shipped file stays).
                StartAndUpgrade(config =>
                {
                    config.SelectSingleNode("//*[@key='Tara.Email.SystemMailAddress']").Attributes["value"].Value = "migrated@localhost";
                    config.SelectSingleNode("//*[@key='Tara.Recycle.PurgeDays']").Attributes["value"].Value = "45";
                    config.SelectSingleNode("//*[@key='Tara.Review.AllowDownload']").Attributes["value"].Value = "false";
                });

                var bsMgr = new RuntimeBSManager();
                Assert.Equal("migrated@localhost", bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, 1, "SystemMailAddress").StringParam1);
                Assert.Equal(45, bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, 1, "RecyclePurgeDays").IntParam1);
                Assert.Equal(0, bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, 1, "AllowDownload").IntParam1);
                // The start's step before the licence check finds one row of each name.
                bsMgr.ConfigManager.PopulateMissingDefaultConfiguration();
            }
            finally
            {
                // The shipped Config.xml's values again, which the other tests read.
                StartAndUpgrade(config => { });
            }
        }
    }
}
