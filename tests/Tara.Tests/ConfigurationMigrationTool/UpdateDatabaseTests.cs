/*
 * Runs the migration scripts against a real database inside a schema that each test creates and
 * Dispose drops. The constructor adds T_SchemaInfo with version 7.2.0. Run puts a search_path
 * setting in front of each script so that table names without a schema resolve to the test's
 * schema. Execute reads back single values on a fresh connection. One test applies the standard
 * and data scripts twice and checks the rows; the other checks what a failing script reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using SelleTraConfigurationMigrationTool;
using SelleTraConfigurationMigrationTool.DatabaseManager;
using Xunit;

namespace Tara.Tests.ConfigurationMigrationTool
{
    /// <summary>
    /// Runs the shipped v7.2 script and the generated settings script through OdpNetManager on the
    /// local PostgreSQL (database tara, role tara), inside a schema of the test's own that it drops.
    /// </summary>
    public class UpdateDatabaseTests : IDisposable
    {
        private const string ConnectionString = "Data Source=127.0.0.1:1521/TARA;User Id=Tara;Password=tara-pw";

        /// <summary>
        /// A name built from a GUID keeps schemas from parallel runs or earlier runs from clashing.
        /// </summary>
        private readonly string _schema = "mig_" + Guid.NewGuid().ToString("N");
        private readonly OdpNetManager _database = new OdpNetManager { ConnectionString = ConnectionString };

        public UpdateDatabaseTests()
        {
            // T_SchemaInfo holds the installed version, which the test later checks is still 7.2.0
            // after the standard script has run.
            Execute("CREATE SCHEMA " + _schema + "; CREATE TABLE " + _schema + ".T_SchemaInfo (SchemaVersion varchar(32)); INSERT INTO " + _schema + ".T_SchemaInfo VALUES ('7.2.0')");
        }

        public void Dispose()
        {
            Execute("DROP SCHEMA " + _schema + " CASCADE");
        }

        private object Execute(string sql)
        {
            using (var connection = new OracleConnection(ConnectionString))
            using (var command = new OracleCommand(sql, connection))
            {
                connection.Open();
                // ExecuteScalar returns the first column of the first row. The counts and integers
                // are passed through Convert because the provider's numeric type may not be int.
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The script as the tool sends it, with the test's schema put first on the search path.
        /// </summary>
        private void Run(string script)
        {
            // SET LOCAL lasts only until the end of the current transaction, so it has to go
            // inside the same script that RunScript sends, not in a separate Execute call.
            _database.RunScript("SET LOCAL search_path = " + _schema + ", public, pg_catalog;" + Environment.NewLine + script);
        }

        [Fact]
        public void UpdateWritesSettingsIntoT_ConfigAgainAndAgainAndKeepsTheSchemaVersion()
        {
            // The scripts and MigrationSettings.xml are read from the folder the tool's assembly
            // was loaded from.
            var toolDir = System.IO.Path.GetDirectoryName(typeof(MigrationManager).Assembly.Location);
            var manager = new MigrationManager();
            var settings = manager.GetMigrationSettingsXml("MigrationSettings.xml", toolDir, (text, color) => { });
            var config = new XmlDocument();
            config.LoadXml("<configuration xmlns='http://tempuri.org/Config.xsd'><appSettings><add key='Tara.Email.SystemMailAddress' value=\"o'brien@example.org\" /><add key='Tara.Recycle.PurgeDays' value='30' /><add key='Tara.Review.AllowDownload' value='false' /></appSettings></configuration>");
            // Config.xml is built in memory with only Name and XmlDocument set, and that is all
            // the data script generator is given.
            var files = new Dictionary<string, ConfigurationFile> { { "Config.xml", new ConfigurationFile { Name = "Config.xml", XmlDocument = config } } };

            var standard = manager.GetStandardMigrationScripts("v7.2", "v7.2", settings, "odp.net", toolDir);
            var data = manager.GetDataMigrationScripts("v7.2", "v7.2", settings, files, false, toolDir, (text, color) => { });
            // Both scripts run twice to show they can be repeated: the DELETE and INSERT pairs
            // leave one row per setting, so the count stays at 3 rather than 6.
            for (int run = 0; run < 2; run++)
            {
                Run(standard["v7.2: 1.Standard Migration"]);
                Run(data["v7.2: 2.Data Migration"]);
            }

            Assert.Equal("7.2.0", Execute("SELECT SchemaVersion FROM " + _schema + ".T_SchemaInfo"));
            Assert.Equal(3, Convert.ToInt32(Execute("SELECT COUNT(*) FROM " + _schema + ".T_Config WHERE RefObjectType = 'WORKGROUP' AND RefObjectId = 1")));
            Assert.Equal("o'brien@example.org", Execute("SELECT StringParam1 FROM " + _schema + ".T_Config WHERE EntryName = 'SystemMailAddress'"));
            Assert.Equal(30, Convert.ToInt32(Execute("SELECT IntParam1 FROM " + _schema + ".T_Config WHERE EntryName = 'RecyclePurgeDays'")));
            // The value false from Config.xml is stored as 0.
            Assert.Equal(0, Convert.ToInt32(Execute("SELECT IntParam1 FROM " + _schema + ".T_Config WHERE EntryName = 'AllowDownload'")));
        }

        [Fact]
        public void AFailingScriptReportsTheBlockItSent()
        {
            // T_Missing does not exist, so the database rejects the insert and RunScript wraps the
            // failure in its own exception type.
            var error = Assert.Throws<DatabaseConfigurationMigrationException>(() => Run("INSERT INTO T_Missing VALUES (1);"));
            Assert.Contains("INSERT INTO T_Missing VALUES (1);", error.SqlStatement);
            // The reported statement is the whole block that RunScript sent, which opens with
            // BEGIN and contains the script text.
            Assert.StartsWith("BEGIN", error.SqlStatement);
            Assert.NotNull(error.InnerException);
        }
    }
}
