/*
 * Drives a configuration migration from an XML settings document. It loads the settings from an
 * external file or an embedded default, then loads the listed configuration XML files by name.
 * From those files it reads the database type and connection string, which pick an
 * IDatabaseManager. Versions are keys like "v3.1"; for a start-to-end range it gathers standard
 * SQL scripts from files named v<digit>.<digit>.<dbtype>.txt, and builds data-migration SQL that
 * copies values from the configuration files into T_Config through per-path converters.
 * DeleteOriginalSettings removes those same source nodes and saves every loaded file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using SelleTraConfigurationMigrationTool.Converter;
using SelleTraConfigurationMigrationTool.DatabaseManager;

namespace SelleTraConfigurationMigrationTool
{
	public class MigrationManager
	{
		private const string DECRYPTION_KEY = "<DECRYPTION_KEY>";

		/// <summary>
		/// Looks for fileName in directory first; a missing or empty file falls back to the
		/// embedded resource of the same name, and the logger reports which source was used.
		/// </summary>
		public XmlDocument GetMigrationSettingsXml(string fileName, string directory, Action<string, Color> logger)
		{
			var path = System.IO.Path.Combine(directory, fileName);

			var xmlContent = Utility.GetTextFile(path);
			if (String.IsNullOrEmpty(xmlContent))
			{
				xmlContent = Utility.GetResourceTextFile(GetType().Assembly, fileName);
				logger(Properties.Resources.UsingDefaultMigrationSettings, Color.Black);
			}
			else
			{
				logger(Properties.Resources.UsingExternalMigrationSettings, Color.Black);
			}

			// Reached only when both sources are empty; malformed XML instead surfaces as an
			// XmlException from LoadXml.
			if (String.IsNullOrEmpty(xmlContent))
			{
				throw new ConfigurationMigrationException(Properties.Resources.MigrationSettingsXmlNotFound);
			}
			var migrationSettingsXml = new XmlDocument();
			migrationSettingsXml.LoadXml(xmlContent);

			return migrationSettingsXml;
		}
	
		/// <summary>
		/// Each migration/files/file entry gives a name and a location relative to baseDirectory.
		/// Files are keyed by name, which is how the targetfile attributes find them later. A
		/// repeated name makes Add throw, and a parse error from Load propagates.
		/// </summary>
		public Dictionary<string, ConfigurationFile> GetConfigurationFiles(string baseDirectory, XmlDocument migrationSettings, Action<string, Color> logger)
		{
			var configurationFiles = new Dictionary<string, ConfigurationFile>();
			var list = migrationSettings.SelectNodes("migration/files/file");
			foreach (XmlNode node in list)
			{
				var name = node.SafeAttribute("name");
				var location = node.SafeAttribute("location");
				var filePath = System.IO.Path.Combine(System.IO.Path.Combine(baseDirectory, location), name);
				// Missing files are only logged, so the migration can go on with a subset of the
				// files.
				if (!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
				{
					var xml = new XmlDocument();
					xml.Load(filePath);
					configurationFiles.Add(name, new ConfigurationFile {Location = filePath, XmlDocument = xml, Name = name});
					logger(String.Format(Properties.Resources.FileFound, name), Color.Black);
				}
				else
				{
					logger(String.Format(Properties.Resources.FileNotFound, name), Color.Black);
				}
			}

			// At least one file must load, otherwise there is nothing to migrate.
			if (configurationFiles.Count <= 0)
			{
				throw new ConfigurationMigrationException(Properties.Resources.ConfigurationFilesNotFound);
			}
			return configurationFiles;
		}

		/// <summary>
		/// Returns the value attribute of the first node matching xpath, or an empty string when
		/// the node or the attribute is missing.
		/// </summary>
		public string GetSetting(string xpath, XmlDocument migrationSettings)
		{
			var result = "";
			var node = migrationSettings.SelectSingleNode(xpath);
			if (node != null)
			{
				result = node.SafeAttribute("value");
			}
			return result;
		}
		public bool IsSettingTrue(string xpath, XmlDocument migrationSettings)
		{
			// Case-insensitive, so "True" and "TRUE" count; any other value, including a missing
			// setting, is false.
			return String.Equals("true", GetSetting(xpath, migrationSettings), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Only the first migration/connectionString node is used. Its targetfile attribute names a
		/// loaded configuration file, and its inner text is an XPath into that file whose value
		/// attribute holds the connection string.
		/// </summary>
		public string GetConnectionString(Dictionary<string, ConfigurationFile> configurationFiles, XmlDocument migrationSettings)
		{
			string connectionString = null;
			var nodeList = migrationSettings.SelectNodes("migration/connectionString");
			if (nodeList.Count > 0)
			{
				var masterFile = nodeList[0].SafeAttribute("targetfile");
				var path = nodeList[0].InnerText;
				if (!String.IsNullOrEmpty(path))
				{
					ConfigurationFile configurationFile;
					if (configurationFiles.TryGetValue(masterFile, out configurationFile))
					{
						var node = configurationFile.XmlDocument.SelectSingleNode(path);
						if (node != null)
						{
							connectionString = node.SafeAttribute("value");
						}
					}
				}
			}
			// A missing node, an unknown file and an empty value all end here with the same error.
			if (String.IsNullOrEmpty(connectionString))
			{
				throw new ConfigurationMigrationException(Properties.Resources.ConnectionStringNotFound);
			}
			// Values beginning with "AQ" are treated as protected and passed through
			// Utility.SymDecrypt; any other value is returned as written.
			if (connectionString.StartsWith("AQ"))
			{
				connectionString = Utility.SymDecrypt(connectionString, DECRYPTION_KEY);
			}
			return connectionString;
		}

		/// <summary>
		/// Same lookup as GetConnectionString, driven by migration/databaseType, but the value is
		/// returned without decryption.
		/// </summary>
		public string GetDatabaseType(Dictionary<string, ConfigurationFile> configurationFiles, XmlDocument migrationSettings)
		{
			string databaseType = null;
			var nodeList = migrationSettings.SelectNodes("migration/databaseType");
			if (nodeList.Count > 0)
			{
				var masterFile = nodeList[0].SafeAttribute("targetfile");
				var path = nodeList[0].InnerText;
				if (!String.IsNullOrEmpty(path))
				{
					ConfigurationFile configurationFile;
					if (configurationFiles.TryGetValue(masterFile, out configurationFile))
					{
						var node = configurationFile.XmlDocument.SelectSingleNode(path);
						if (node != null)
						{
							databaseType = node.SafeAttribute("value");
						}
					}
				}
			}
			if (String.IsNullOrEmpty(databaseType))
			{
				throw new ConfigurationMigrationException(Properties.Resources.DatabaseTypeNotFound);
			}
			return databaseType;
		}

		/// <summary>
		/// Matching is exact and case-sensitive; anything other than the three lower-case names,
		/// including null, throws.
		/// </summary>
		public IDatabaseManager GetDatabaseManager(string databaseType)
		{
			IDatabaseManager databaseManager = null;

			switch (databaseType)
			{
				case "mssql":
					databaseManager = new SqlServerManager();
					break;

					case "oracle":
					databaseManager = new OracleManager();
					break;

                case "odp.net":
                    databaseManager = new OdpNetManager();
                    break;
            }

			if (databaseManager == null)
			{
				throw new ConfigurationMigrationException(Properties.Resources.UnknownDatabaseType);
			}
			return databaseManager;
		}

		/// <summary>
		/// Scans only the top level of baseDirectory and matches the pattern against the full path,
		/// so C:\m\v3.1.mssql.txt with type "mssql" gives key "v3.1". The version takes one digit
		/// on each side of the dot. Two files yielding the same key make Add throw, and a missing
		/// directory gives an empty result.
		/// </summary>
		public SortedDictionary<string, string> GetStandardMigrationFileInfo(string baseDirectory, string databaseType)
		{
			var migrationFileInfo = new SortedDictionary<string, string>();
			if (!String.IsNullOrEmpty(baseDirectory) && Directory.Exists(baseDirectory))
			{
				var regex = new Regex(String.Format("(?<version>v\\d\\.\\d)\\.{0}\\.txt", databaseType));
				var files = Directory.GetFiles(baseDirectory);
				foreach (var file in files)
				{
					var matches = regex.Matches(file);
					if (matches.Count > 0)
					{
						// Use the latest match, for cases where a file may have more than one pattern of version
						var match = matches[matches.Count - 1];
						var key = match.Groups["version"].Value;
						migrationFileInfo.Add(key, file);
					}
				}
			}
			return migrationFileInfo;
		}

		/// <summary>
		/// Keys are the version name attributes, and a repeated name makes Add throw. For
		/// single-digit versions the sorted key order is also version order, for example v2.9
		/// before v3.0.
		/// </summary>
		public SortedDictionary<string, List<Path>> GetPathForDataMigrationVersions(XmlDocument migrationSettings)
		{
			var dataMigrationPathsCollection = new SortedDictionary<string, List<Path>>();
			var nodes = migrationSettings.SelectNodes("migration/versions/version");
			foreach (XmlNode node in nodes)
			{
				var version = node.SafeAttribute("name");
				var paths = GetPaths(node);
				dataMigrationPathsCollection.Add(version, paths);
			}
			return dataMigrationPathsCollection;
		}

		/// <summary>
		/// The inner text of each paths/path child is the XPath into the target file; missing
		/// attributes become empty strings.
		/// </summary>
		public List<Path> GetPaths(XmlNode parentNode)
		{
			var list = parentNode.SelectNodes("paths/path");
			var paths = new List<Path>();
			foreach (XmlNode node in list)
			{
				paths.Add(new Path
				{
					ObjectId = node.SafeAttribute("objectid"),
					RefObjectType = node.SafeAttribute("refobjecttype"),
					RefObjectId = node.SafeAttribute("refobjectid"),
					AllowOverride = node.SafeAttribute("allowoverride"),
					EntryName = node.SafeAttribute("entryname"),
					Node = node.InnerText,
					TargetFile = node.SafeAttribute("targetfile"),
					ColumnName = node.SafeAttribute("columnname"),
					ConverterType = node.SafeAttribute("convertertype")
				});
			}
			return paths;
		}

		/// <summary>
		/// Builds one DELETE/INSERT pair per path. A path whose target file was not loaded, or
		/// whose node is absent, is skipped silently, so the script can hold fewer statements than
		/// there are paths.
		/// </summary>
		public string GenerateSqlScript(Dictionary<string, ConfigurationFile> configurationFiles, List<Path> paths)
		{
			var script = new StringBuilder();
			foreach (var path in paths)
			{
				ConfigurationFile configurationFile = null;
				if (configurationFiles.TryGetValue(path.TargetFile, out configurationFile))
				{
					var node = configurationFile.XmlDocument.SelectSingleNode(path.Node);
					if (node != null)
					{
						var innerText = node.SafeAttribute("value");
						// An empty or unknown converter type falls back to the string-to-string
						// converter.
						var converter = Utility.GetConverter(path.ConverterType);
						script.AppendLine(GenerateSqlInsertStatement(path.ColumnName, path.ObjectId, path.RefObjectType, path.RefObjectId, path.EntryName, path.AllowOverride, converter.Convert(innerText)));
					}
				}
			}
			return script.ToString();
		}

		/// <summary>
		/// Only refObjectType and entryName are quoted and escaped here; objectId, refObjectId,
		/// allowOverride and the converted value go in as written, so they must already be valid
		/// SQL literals. For example, objectId 101, refObjectType Shop, refObjectId 5, entryName
		/// Title, allowOverride 1, columnName StringParam1 and value 'abc' give a DELETE of row
		/// 101, then INSERT ... VALUES (101, 'Shop', 5, 'Title', 1, 'abc');. Deleting first makes a
		/// rerun replace the row rather than duplicate it.
		/// </summary>
		public string GenerateSqlInsertStatement(string columnName, string objectId, string refObjectType, string refObjectId, string entryName, string allowOverride, string stringParam1)
		{
			var statement = $"DELETE FROM T_Config WHERE ObjectId = {objectId};" + 
				Environment.NewLine + 
				$"INSERT INTO T_Config(ObjectId, RefObjectType, RefObjectId, EntryName, AllowOverride, {columnName}) " + 
				$"VALUES ({objectId}, '{Utility.EscapeSingleQuotes(refObjectType ?? "")}', {refObjectId}, '{Utility.EscapeSingleQuotes(entryName ?? "")}', {allowOverride}, {stringParam1});";
			return statement;
		}

		/// <summary>
		/// A version is included when it lies between startVersion and endVersion inclusive, by
		/// ordinal case-insensitive comparison: with start v3.0 and end v3.2, v3.1 is included and
		/// v2.9 is not. For the same version, the key suffix ": 1.Standard Migration" sorts ahead
		/// of ": 2.Data Migration".
		/// </summary>
		public SortedDictionary<string, string> GetStandardMigrationScripts(string startVersion, string endVersion, XmlDocument migrationSettings, string databaseType, string directoryLocation)
		{
			var sqlScripts = new SortedDictionary<string, string>(); //Dictionary that will hold the sql scripts extracted from Standard Migration files, grouped by version number

			var migrationFileInfo = GetStandardMigrationFileInfo(directoryLocation, databaseType);
			foreach (var migrationInfo in migrationFileInfo)
			{
				if (String.Compare(migrationInfo.Key, startVersion, StringComparison.OrdinalIgnoreCase) >= 0 
					&& String.Compare(migrationInfo.Key, endVersion, StringComparison.OrdinalIgnoreCase) <= 0)
				{
					var sql = Utility.GetTextFile(migrationInfo.Value);
					sqlScripts.Add(migrationInfo.Key + ": 1.Standard Migration", sql);
				}
			}
			return sqlScripts;
		}

		/// <summary>
		/// Removes the very nodes that GetDataMigrationScripts reads, so running it first for the
		/// same range would leave the data scripts without those values.
		/// </summary>
		public void DeleteOriginalSettings(string startVersion, string endVersion, XmlDocument migrationSettings, Dictionary<string, ConfigurationFile> configurationFiles, Action<string, Color> logger)
		{
			var dataMigrationPathsCollection = GetPathForDataMigrationVersions(migrationSettings);
			foreach (var dataMigrationPath in dataMigrationPathsCollection)
			{
				if (String.Compare(dataMigrationPath.Key, startVersion, StringComparison.OrdinalIgnoreCase) >= 0
					&& String.Compare(dataMigrationPath.Key, endVersion, StringComparison.OrdinalIgnoreCase) <= 0)
				{
					foreach (var path in dataMigrationPath.Value)
					{
						ConfigurationFile configurationFile = null;
						if (configurationFiles.TryGetValue(path.TargetFile, out configurationFile))
						{
							var node = configurationFile.XmlDocument.SelectSingleNode(path.Node);
							if (node != null)
							{
								// Only the first node matching each path is removed, which is the
								// same single node that GenerateSqlScript read.
								node.ParentNode.RemoveChild(node);
								logger(String.Format(Properties.Resources.RemovingSetting, path.EntryName, path.TargetFile), Color.Black);
							}
						}
					}
				}
			}

			// Every loaded file is written back over its original, even a file with no removals.
			foreach (var configurationFile in configurationFiles)
			{
				configurationFile.Value.XmlDocument.Save(configurationFile.Value.Location);
				logger(String.Format(Properties.Resources.SavingFileCompleted, configurationFile.Value.Name), Color.Green);
			}

		}

		public SortedDictionary<string, string> GetDataMigrationScripts(string startVersion, string endVersion, XmlDocument migrationSettings, Dictionary<string, ConfigurationFile> configurationFiles, bool saveToDisk, string baseDirectory, Action<string, Color> logger)
		{
			var sqlScripts = new SortedDictionary<string, string>(); //Dictionary that will hold the sql scripts extracted from Data Migration paths, grouped by version number
			var dataMigrationPathsCollection = GetPathForDataMigrationVersions(migrationSettings);
			foreach (var dataMigrationPath in dataMigrationPathsCollection)
			{
				if (String.Compare(dataMigrationPath.Key, startVersion, StringComparison.OrdinalIgnoreCase) >= 0
					&& String.Compare(dataMigrationPath.Key, endVersion, StringComparison.OrdinalIgnoreCase) <= 0)
				{
					logger(String.Format(Properties.Resources.GeneratingDataMigrationScriptStart, dataMigrationPath.Key), Color.Black);
					var sql = "/* " + dataMigrationPath.Key + " */" + Environment.NewLine;
					sql = sql + GenerateSqlScript(configurationFiles, dataMigrationPath.Value) + Environment.NewLine;
					logger(String.Format(Properties.Resources.GeneratingDataMigrationScriptCompleted, dataMigrationPath.Key), Color.Green);
					if (saveToDisk)
					{
						var folderNode = migrationSettings.SelectSingleNode("migration/folders/folder[@name='datamigrationscript']");
						if (folderNode != null && !String.IsNullOrEmpty(baseDirectory))
						{
							var location = folderNode.SafeAttribute("location");
							var physicalPath = System.IO.Path.Combine(baseDirectory, location);
							var sqlScriptFileName = dataMigrationPath.Key + ".ConfigMigration.txt";
							var fileName = System.IO.Path.Combine(physicalPath, sqlScriptFileName);
							if (!String.IsNullOrEmpty(sql))
							{
								File.WriteAllText(fileName, sql);
								logger(String.Format(Properties.Resources.GeneratingDataMigrationScriptSaved, dataMigrationPath.Key), Color.Black);
							}
						}
					}
					sqlScripts.Add(dataMigrationPath.Key + ": 2.Data Migration", sql);
				}
			}
			return sqlScripts;
		}

		/// <summary>
		/// Takes the first digit-dot-digit in the input and prefixes "v", so "Version 3.1" becomes
		/// "v3.1", the form used for version keys. Returns null when the input is empty or has no
		/// such pattern.
		/// </summary>
		public string FormatVersion(string version)
		{
			string formattedVersion = null;
			if (!String.IsNullOrEmpty(version))
			{
				var regex = new Regex("(?<version>\\d\\.\\d)");
				var matches = regex.Matches(version);
				if (matches.Count > 0)
				{
					var match = matches[0];
					formattedVersion = $"v{match.Groups["version"].Value}";
				}
			}
			return formattedVersion;
		}

		/// <summary>
		/// Some XML setting names differ from the properties they fill: SaveDataMigrationScriptFile
		/// feeds SaveDataMigrationScript, and RemoveOriginalSetting feeds DeleteOriginalSettings.
		/// Missing flags read as false and a missing version as empty.
		/// </summary>
		public MigrationSettings CreateMigrationSettings(XmlDocument migrationSettingsXml)
		{
			var settings = new MigrationSettings();
			settings.Xml = migrationSettingsXml;
			settings.PerformStandardMigration = IsSettingTrue("migration/settings/setting[@name='PerformStandardMigration']", migrationSettingsXml);
			settings.PerformDataMigration = IsSettingTrue("migration/settings/setting[@name='PerformDataMigration']", migrationSettingsXml);
			settings.SaveDataMigrationScript = IsSettingTrue("migration/settings/setting[@name='SaveDataMigrationScriptFile']", migrationSettingsXml);
			settings.DeleteOriginalSettings = IsSettingTrue("migration/settings/setting[@name='RemoveOriginalSetting']", migrationSettingsXml);
			settings.DefaultUpgradeVersion = GetSetting("migration/settings/setting[@name='DefaultUpgradeVersion']", migrationSettingsXml);
			return settings;
		}
	}

	/// <summary>
	/// Parsed flags of the settings XML, kept together with the document so later steps can still
	/// read paths and folders from it.
	/// </summary>
	public class MigrationSettings
	{
		public XmlDocument Xml {get; set;}
		public bool PerformStandardMigration { get; set; }
		public bool PerformDataMigration { get; set; }
		public bool SaveDataMigrationScript { get; set; }
		public bool DeleteOriginalSettings { get; set; }
		public string DefaultUpgradeVersion { get; set; }
		/// <summary>
		/// False for both null and an empty string.
		/// </summary>
		public bool HasDefaultUpgradeVersion => !String.IsNullOrEmpty(DefaultUpgradeVersion);
	}
}
