/*
 * Plain data holders. Path carries one mapping from the settings XML, tying an XPath node in a
 * named target file to a T_Config row. ConfigurationFile pairs a loaded XmlDocument with its name
 * and full path.
 */
using System.Xml;
using SelleTraConfigurationMigrationTool.DatabaseManager;

namespace SelleTraConfigurationMigrationTool
{
	public class Path
	{
		public string ObjectId { get; set; }
		public string RefObjectType { get; set; }
		public string RefObjectId { get; set; }
		public string AllowOverride { get; set; }
		public string EntryName { get; set; }
		public string Node { get; set; }
		public string TargetFile { get; set; }
		public string ColumnName { get; set; }
		public string ConverterType { get; set; }
	}

	public class ConfigurationFile
	{
		public string Name { get; set; }
		public string Location { get; set; }
		public XmlDocument XmlDocument { get; set; }
	}
}
