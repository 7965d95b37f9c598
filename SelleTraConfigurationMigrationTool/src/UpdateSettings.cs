/*
 * Holds the choices for one migration run: the base directory, the version range, the loaded
 * configuration files keyed by name, and the database type with its manager.
 */
using System.Collections.Generic;
using SelleTraConfigurationMigrationTool.DatabaseManager;

namespace SelleTraConfigurationMigrationTool
{
	public class UpdateSettings
	{
		public string DirectoryLocation { get; set; }
		public string StartVersion { get; set; }
		public string EndVersion { get; set; }
		public Dictionary<string, ConfigurationFile> ConfigurationFiles { get; set; }
		public string DatabaseType { get; set; }
		public IDatabaseManager DatabaseManager { get; set; }
	}
}
