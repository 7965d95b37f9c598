/*
 * Holds the fixed strings and numbers for the configuration migration: SQL templates for the
 * T_Config and T_SchemaInfo tables, XPath expressions and attribute names for reading the settings
 * XML, database type and converter identifiers, and regular expressions and labels for versioned
 * script files.
 */
namespace SelleTraConfigurationMigrationTool {
    /// <summary>
    /// Class that holds all of the constant values used for the Configuration Migration Tool
    /// </summary>
    public class Constant {
        #region General Constants
        public const string SQL_SCRIPT_FILE = "ConfigMigration";
        public const string SQL_SCRIPT_EXT = ".txt";
        public const string MIGRATION_SETTINGS_FILE = "MigrationSettings.xml";
        public const string SQL_DELETE_TEMPLATE = "DELETE FROM T_Config WHERE ObjectId = {0};";
        /// <summary>
        /// Format slots in order are {0} the value column name, {1} ObjectId, {2} RefObjectType,
        /// {3} RefObjectId, {4} EntryName, {5} AllowOverride and {6} the value; only {2} and {4}
        /// get quotes here, so {6} must already carry any quoting it needs. For example,
        /// ("SomeColumn", 5, "User", 7, "Theme", 1, 3) gives "... SomeColumn) VALUES (5, 'User', 7,
        /// 'Theme', 1, 3);".
        /// </summary>
        public const string SQL_INSERT_TEMPLATE = "INSERT INTO T_Config(ObjectId, RefObjectType, RefObjectId, EntryName, AllowOverride, {0}) VALUES ({1}, '{2}', {3}, '{4}', {5}, {6});";
        /// <summary>
        /// Wraps the statements placed in {0} in a BEGIN ... END block, split by newline
        /// characters.
        /// </summary>
        public const string ORACLE_ANON_BLOCK = "BEGIN\n {0}\n END;";
        public const string VERSION_SELECT_SQL = "SELECT SchemaVersion FROM T_SchemaInfo";

        public const string CONNECTION_STRING_NODE = "migration/connectionString";
        public const string DATABASE_TYPE_NODE = "migration/databaseType";
        public const string PATH_NODE = "paths/path";
        public const string FILE_NODE = "migration/files/file";
        /// <summary>
        /// The bracketed predicates here and below pick one element by its name attribute, so each
        /// name should appear only once.
        /// </summary>
        public const string DATA_MIGRATION_SCRIPT_FOLDER_NODE = "migration/folders/folder[@name='datamigrationscript']";
        public const string VERSION_NODE = "migration/versions/version";

        public const string PERFORM_STANDARD_MIGRATION_NODE = "migration/settings/setting[@name='PerformStandardMigration']";
        public const string PERFORM_DATA_MIGRATION_NODE = "migration/settings/setting[@name='PerformDataMigration']";
        public const string SAVE_DATA_MIGRATION_NODE = "migration/settings/setting[@name='SaveDataMigrationScriptFile']";
        public const string REMOVE_ORIGNAL_SETTING_NODE = "migration/settings/setting[@name='RemoveOriginalSetting']";
        public const string DEFAULT_UPGRADE_VERSION_NODE = "migration/settings/setting[@name='DefaultUpgradeVersion']";

        public const string NAME_ATTRIBUTE = "name";
        public const string LOCATION_ATTRIBUTE = "location";
        public const string OBJECT_ID_ATTRIBUTE = "objectid";
        public const string REF_OBJECT_TYPE_ATTRIBUTE = "refobjecttype";
        public const string REF_OBJECT_ID_ATTRIBUTE = "refobjectid";
        public const string ALLOW_OVERRIDE_ATTRIBUTE = "allowoverride";
        public const string ENTRY_NAME_ATTRIBUTE = "entryname";

        public const string TARGET_FILE_ATTRIBUTE = "targetfile";
        public const string KEY_NAME_ATTRIBUTE = "keyname";
        public const string COLOMN_NAME_ATTRIBUTE = "columnname";

        public const string CONVERTER_TYPE_ATTRIBUTE = "convertertype";

        public const string KEY_ATTRIBUTE = "key";
        public const string VALUE_ATTRIBUTE = "value";

        public const string OPEN_COMMENT = "/*";
        public const string CLOSE_COMMENT = "*/";

        public const string ORACLE_TYPE = "oracle";
        public const string ODP_TYPE = "odp.net";
        public const string SQLSERVER_TYPE = "mssql";

        /// <summary>
        /// Integer forms of true and false, e.g. for SQL values.
        /// </summary>
        public const int TRUE_INT_VALUE = 1;
        public const int FALSE_INT_VALUE = 0;
        public const string TRUE_STRING_VALUE = "true";
        
        public const string BOOL_TO_INT_CONVERTER = "booltoint";
        public const string STRING_TO_INT_CONVERTER = "stringtoint";
        public const string STRING_TO_STRING_CONVERTER = "stringtostring";
        public const string HTML_ENTITY_DECIMAL_CONVERTER = "htmlentitydecimal";

        /// <summary>
        /// After formatting, {0} follows an escaped dot; with "x" the pattern matches "v2.1.x.txt"
        /// and the version group captures "v2.1", allowing one digit on each side of the dot.
        /// </summary>
        public const string MIGRATION_FILE_REGEX = @"(?<version>v\d\.\d)\.{0}\.txt";
        public const string VERSION_REGEX_GROUP_NAME = "version";
        /// <summary>
        /// Captures the first digit-dot-digit run, such as "3.2" from "3.2.0";
        /// MIGRATION_VERSION_TEMPLATE turns that into "v3.2", the same form as the version group
        /// above.
        /// </summary>
        public const string SCHEMAINFO_VERSION_REGEX = @"(?<version>\d\.\d)";

        public const string STANDARD_MIGRATION_SCRIPT_SUFFIX = ": 1.Standard Migration";
        public const string DATA_MIGRATION_SCRIPT_SUFFIX = ": 2.Data Migration";
        public const string MIGRATION_VERSION_TEMPLATE = "v{0}";

        public const string RESOURCES_NAMESPACE = "SelleTraConfigurationMigrationTool.Resources";
        public const string ENCRYPTION_PREFIX = "AQ";

        #endregion

    }
}
