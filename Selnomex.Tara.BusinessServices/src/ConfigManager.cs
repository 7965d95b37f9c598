/*
 * Serves two kinds of configuration: a flat key/value map read from XML files in a configuration
 * directory when the directory constructor runs, and per-owner settings stored as Config rows for
 * workgroups, review types, reviews and subjects. The admin-client XML under the Resources folder
 * defines each setting's data type, default, limits and which owner types carry it, and
 * GetConfigKeys reparses it on each call to drive default population and review-flow overrides.
 * Reads resolve a value through the SP_GetConfig stored procedure, or through ConfigSettings.xml
 * when the BSManager reports offline mode, and the login-aware reads run permission checks first.
 * Writes and deletes wrap each change in a pre- and post-processing pair that, for
 * MaximumPasswordAge, resets password change dates of affected user groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.Common;
using System.IO;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;

namespace Selnomex.Tara.BusinessServices
{
    public class ConfigManager : IConfigManager
    {
        /// <summary>
        /// One logger for the class, named after its declaring type, so every message in this file
        /// is filed under ConfigManager.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Supplies the database manager, business object manager and the permission checks used
        /// throughout. The parameterless constructor leaves it null, and then the transaction-only
        /// GetConfiguration returns null instead of querying.
        /// </summary>
        private BSManager _bsMgr = null;

        /// <summary>
        /// Optional overlay file: when present in the config directory, its keys replace those of
        /// Config.xml with the same name.
        /// </summary>
        private const string SubsConfig = "SubsConfig.xml";
        private const string StandardConfig = "Config.xml";
        /// <summary>
        /// The admin-client settings schema; unlike the two files above it is read from the
        /// Resources subfolder of the config directory.
        /// </summary>
        private const string NewAdminClient = "NewAdminClient.xml";
        private const string ResourcesDirectory = "Resources";
        /// <summary>
        /// Flat key to value map filled from Config.xml and SubsConfig.xml. Only the directory
        /// constructor assigns it, so GetConfig, GetConfigOrDefault, IsInOfflineMode and ConfigKeys
        /// need that constructor.
        /// </summary>
        private Hashtable _configParams;
        /// <summary>
        /// Base folder joined with "/" to every file name this class opens: the two flat config
        /// files, the admin-client XML and the offline ConfigSettings.xml.
        /// </summary>
        private string _configDir;
        /// <summary>
        /// Stored procedure that the database path of GetConfiguration calls to resolve one entry
        /// for an owner.
        /// </summary>
        private const string GetConfigStoredProc = "SP_GetConfig";

        /// <summary>
        /// Loads the standard file first and then merges the overlay, so the overlay wins on
        /// duplicate keys.
        /// </summary>
        public ConfigManager(string configDir, BSManager bsMgr)
        {
            _bsMgr = bsMgr;

            _configDir = configDir;
            _configParams = new Hashtable();

            // The result of Utils.LoadConfig becomes the map; a missing or unreadable Config.xml
            // surfaces from that call, since no check precedes it.
            _configParams = Utils.LoadConfig((_configDir + "/" + ConfigManager.StandardConfig));
            // Overlay merge goes through AddConfigKeys, which assigns by indexer. Example:
            // Config.xml holds A=1 and B=2, SubsConfig.xml holds A=5 and C=3; the map ends as A=5,
            // B=2, C=3.
            if (File.Exists((configDir + "/" + ConfigManager.SubsConfig)))
            {
                Hashtable tempConfigs = Utils.LoadConfig((_configDir + "/" + ConfigManager.SubsConfig));
                //merge the tempConfigs by removing duplicated keys, since Hashtable.Concat is not existed in .NET framework
                AddConfigKeys(tempConfigs);
            }
        }

        /// <summary>
        /// Leaves _configDir and _configParams unset, so only members that do not read files or the
        /// flat map work with this instance.
        /// </summary>
        public ConfigManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// Sets no fields at all; the flat map, files and database members all depend on state this
        /// constructor does not provide.
        /// </summary>
        public ConfigManager()
        {
        }

        /// <summary>
        /// Offline mode is signalled solely by the presence of this key in the flat map: any value,
        /// even an empty string, counts, while an absent key gives null and false.
        /// </summary>
        public bool IsInOfflineMode()
        {
            return GetConfig("Tara.Offline.Client.UserName") != null;
        }

        /// <summary>
        /// Creates a Config row for root workgroup id 1 for every setting listed under the
        /// workgroup object type in the admin-client XML that has no row yet. All inserts share one
        /// transaction that is committed only after the loop; any exception skips the commit and
        /// the finally block still closes the transaction.
        /// </summary>
        public void PopulateMissingDefaultConfiguration()
        {
            // The transaction is opened before the try so the finally block can close it on every
            // path, including the TaraException thrown when no workgroup section exists.
            var transaction = _bsMgr.RdbManager.GetTransaction();

            try
            {
                // GetConfigKeys already filters to object type nodes named workgroup in any letter
                // case and lower-cases their names, so the case-insensitive match below finds
                // "workgroup".
                List<ConfigObjectTypes> configKeys = GetConfigKeys(ObjectType.WORKGROUP);
                // FirstOrDefault takes only the first matching section; settings in a second
                // workgroup section, if the XML had one, are not populated here.
                ConfigObjectTypes workGroupConfigs = configKeys.FirstOrDefault(x => string.Equals(x.Name, "Workgroup", StringComparison.InvariantCultureIgnoreCase));
                if (workGroupConfigs != null)
                {
                    foreach (ConfigSetting configSetting in workGroupConfigs.ConfigSettingList)
                    {
                        // Looks up the row by owner type, entry name and owner id 1 inside the
                        // same transaction, so rows inserted earlier in this loop are visible and
                        // a repeated name is not inserted twice.
                        var configSingle = GetSingleConfiguration(transaction, ObjectType.WORKGROUP.ToString(), configSetting.Name, 1);
                        if (configSingle == null)
                        {
                            ConfigDTO newConfigDto = new ConfigDTO();
                            newConfigDto.EntryName = configSetting.Name;
                            newConfigDto.RefObjectId = 1;
                            newConfigDto.RefObjectType = ObjectType.WORKGROUP.ToString();
                            // Global settings are stored with AllowOverride false and all others
                            // with true; e.g. a setting marked global="true" yields AllowOverride
                            // = false.
                            newConfigDto.AllowOverride = !configSetting.IsGlobalSetting;
                            // The default text from the XML is parsed by declared type.
                            // GetConfigKeys stores an absent default attribute as an empty string,
                            // which Int32.Parse and Convert.ToDateTime reject with a
                            // FormatException, ending the whole run without a commit. A data type
                            // not named in these cases leaves every parameter at its initial
                            // value.
                            switch (configSetting.DataType)
                            {
                                case DataType.DATE:
                                    newConfigDto.DateParam1 = Convert.ToDateTime(configSetting.Default);
                                    break;
                                case DataType.INT:
                                    newConfigDto.IntParam1 = Int32.Parse(configSetting.Default);
                                    break;
                                case DataType.STRING:
                                    newConfigDto.StringParam1 = configSetting.Default;
                                    break;
                                case DataType.TEXT:
                                    newConfigDto.TextParam1 = configSetting.Default;
                                    break;
                            }
                            // ObjectId is still 0 here, so the private SetSingleConfiguration
                            // looks the entry up again by owner and name and creates a new
                            // business object when none exists.
                            SetSingleConfiguration(transaction, newConfigDto);
                            log.Info("ConfigManager: PopulateMissingDefaultConfiguration: Populate Missing Configuration Success: " + newConfigDto.ToString());
                        }
                    }

                    // The commit sits inside the found branch, so it runs only when a workgroup
                    // section existed and every missing default was written without error.
                    _bsMgr.RdbManager.CommitTransaction(transaction);
                }
                else
                {
                    // Thrown inside the try, so the finally block still closes the transaction
                    // before the exception leaves the method.
                    throw new TaraException("ConfigManager: PopulateMissingDefaultConfiguration: Can not find configs for object type 'Workgroup'");
                }
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(transaction);
            }
        }

        /// <summary>
        /// Writes the defaults of the settings that the review type's flow disables onto the review
        /// type itself, using the caller's transaction; nothing is committed or closed here.
        /// </summary>
        public virtual void OverrideReviewTypeConfigurations(RdbTransaction trans, LoginContext loginContext, int reviewTypeId)
        {
            var newAdminClient = GetNewAdminClientXmlDocument();
            var reviewType = _bsMgr.GetReviewType(loginContext, reviewTypeId);

            // The review type's ReviewFlow value names the flow; _bsMgr resolves it to the object
            // that knows which settings to disable.
            var reviewFlow = _bsMgr.GetReviewFlow(reviewType.ReviewFlow);

            // The admin-client document is passed to the flow so it can pick the disabled
            // ConfigSetting entries, including the defaults that OverrideConfigurations writes.
            var configSettings = reviewFlow.GetDisabledConfigSettings(newAdminClient);

            // Targets the review type as owner, so each written row has RefObjectType REVIEWTYPE
            // and RefObjectId reviewTypeId.
            OverrideConfigurations(trans, loginContext, ObjectType.REVIEWTYPE, reviewTypeId, configSettings);
        }

        //Only the settings matching the configSettings lists will be looked up
        private void OverrideConfigurations(RdbTransaction trans, LoginContext loginContext, ObjectType refObjectType, int refObjectId, ConfigSetting[] configsToOverride)
        {
            // Step 1: Use newAdminClient to get configsetting by refObjectType
            var settingsByName = GetConfigKeys(refObjectType).First().ConfigSettingList.ToDictionary(c => c.Name.ToLowerInvariant());

            // Step 2: Get the list of the reviewtype shared configsettings
            var sharedConfigs = GetListOfConfiguration(trans, refObjectType, refObjectId).Cast<BusinessObjects.Config>();

            // Step 3: Collect the ids of the shared configs
            var sharedConfigOwners = sharedConfigs.Select(c => c.ObjectId).ToArray();

            // Step 4: For each configdto, override with default value, then set if there are actions to do
            foreach (var configSetting in configsToOverride)
            {
                // Settings without a default carry no value to impose, so they are skipped and
                // keep whatever value the review type already resolves to.
                if (configSetting.Default != null)
                {
                    // Use the config from xml, then check if there's various types
                    var configDto = GetConfiguration(trans, loginContext, refObjectType, refObjectId, configSetting.Name);
                    // The data type comes from the owner type's own setting list, keyed by
                    // lower-cased name, rather than from the flow's setting. A disabled setting
                    // that is not listed under this owner type raises KeyNotFoundException here.
                    var dataType = settingsByName[configSetting.Name.ToLowerInvariant()].DataType;
                    // Writes the default into the fetched DTO and reports whether the stored value
                    // was different; see AssignConfigParam for the per-type comparison.
                    bool isValueDifferent = AssignConfigParam(configDto, dataType, configSetting.Default);
                    // GetConfiguration returns the row that resolves for the owner, whose
                    // RefObjectType and RefObjectId come from the database row. The row must be
                    // rewritten when that owner is not the target or when its ObjectId is not
                    // among the rows stored directly on the target. Example: review type 7
                    // resolving a workgroup row gives RefObjectType WORKGROUP, so a row for
                    // REVIEWTYPE 7 is written even when the values match.
                    bool shouldReCreate = configDto.RefObjectType != refObjectType.ToString() ||
                                          configDto.RefObjectId != refObjectId ||
                                          !sharedConfigOwners.Contains(configDto.ObjectId);

                    // Either reason alone triggers a write; when the value matches and the row
                    // already belongs to the target, nothing is saved.
                    if (isValueDifferent || shouldReCreate)
                    {
                        // With ObjectId 0 the private SetSingleConfiguration looks up or creates a
                        // row by owner type, owner id and entry name. Without the reset, a DTO
                        // that resolved to a parent owner's row would update that parent row by id
                        // instead of the target's.
                        configDto.ObjectId = 0; // Make sure config can be recreated

                        // Owner fields are overwritten so the written row belongs to the target
                        // even when the fetched DTO carried another owner.
                        configDto.RefObjectId = refObjectId;
                        configDto.RefObjectType = refObjectType.ToString();
                        // The Requested fields are set to the same target because
                        // SetSingleConfiguration first calls InitToRequestedObject, and it is
                        // these values that then decide the owner.
                        configDto.RequestedRefObjectId = refObjectId;
                        configDto.RequestedRefObjectType = refObjectType.ToString();
                        SetSingleConfiguration(trans, configDto);
                    }
                }
            }
        }

        // Helper methods
        private bool AssignConfigParam(ConfigDTO configDto, DataType? dataType, string value)
        {
            // Mutates configDto in place and returns true only when the new value differs from the
            // stored one. Example: INT with IntParam1 = 5 and value "5" returns false with no
            // change; value "10" sets IntParam1 to 10 and returns true. A null or unlisted data
            // type falls through and returns false.
            switch (dataType)
            {
                case DataType.DATE:
                {
                    // DateTime.Parse uses the current culture, so the XML default must be in a
                    // form that culture reads; a parse failure propagates to the caller.
                    DateTime newValue = DateTime.Parse(value);
                    if (configDto.DateParam1 != newValue)
                    {
                        configDto.DateParam1 = newValue;
                        return true;
                    }

                    break;
                }
                case DataType.INT:
                {
                    // int.Parse throws on empty or non-numeric text, so an INT setting needs a
                    // numeric default to be overridden.
                    int newValue = int.Parse(value);
                    if (configDto.IntParam1 != newValue)
                    {
                        configDto.IntParam1 = newValue;
                        return true;
                    }

                    break;
                }
                case DataType.STRING:
                {
                    // Plain string equality: a stored null against a default of "" counts as
                    // different and is overwritten with "".
                    if (configDto.StringParam1 != value)
                    {
                        configDto.StringParam1 = value;
                        return true;
                    }

                    break;
                }
                case DataType.TEXT:
                {
                    if (configDto.TextParam1 != value)
                    {
                        configDto.TextParam1 = value;
                        return true;
                    }

                    break;
                }
            }
            // Reached when no case matched or the value was already equal; the DTO is then
            // unchanged.
            return false;
        }

        /// <summary>
        /// Copies every entry into the shared flat map, adding new keys and replacing the value of
        /// existing ones; later GetConfig calls see the merged values.
        /// </summary>
        public void AddConfigKeys(Hashtable configKeys)
        {
            foreach (string key in configKeys.Keys)
            {
                // Indexer assignment instead of Add, so a key already present replaces its value
                // rather than throwing an ArgumentException.
                _configParams[key] = configKeys[key];
            }
        }

        /// <summary>
        /// Returns the raw map value cast to string; a key that is not present gives null rather
        /// than an exception.
        /// </summary>
        public string GetConfig(string key)
        {
            return (string)_configParams[key];
        }

        /// <summary>
        /// GetConfig gives null for absent keys; the check below decides when defaultValue replaces
        /// the value.
        /// </summary>
        public string GetConfigOrDefault(string key, string defaultValue)
        {
            string value = GetConfig(key);
            // Example: key present with value "  " or absent entirely, defaultValue "30" yields
            // "30"; a value of "15" is returned as is.
            if (value.IsNullOrWhiteSpace())
            {
                value = defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Returns a fresh array of the current keys, so later AddConfigKeys calls do not change an
        /// array already handed out; key order follows the Hashtable and is not sorted.
        /// </summary>
        internal string[] ConfigKeys
        {
            get
            {
                string[] keys = new string[_configParams.Count];
                // CopyTo fills the array sized from Count taken just before, so it must not run
                // while another call is adding keys.
                _configParams.Keys.CopyTo(keys, 0);
                return keys;
            }
        }

        /// <summary>
        /// Get the config category values from config
        /// </summary>
        /// <param name="loginContext"></param>
        /// <returns></returns>
        public List<ConfigCategory> GetConfigCategory(LoginContext loginContext)
        {
            // Categories are built in document order; each call reloads the XML, so edits to the
            // file show up without a restart.
            List<ConfigCategory> Categories = new List<ConfigCategory>();
            try
            {
                // Same path that GetNewAdminClientXmlDocument builds, assembled here inline.
                string newAdminClient = _configDir + "/" + ResourcesDirectory + "/" + ConfigManager.NewAdminClient;
                XmlDocument xmlDocEnglish = new XmlDocument();
                xmlDocEnglish.Load(newAdminClient);


                XmlNodeList categoryNodes = xmlDocEnglish.SelectNodes("configuration/categories/category");
                // Counter giving each category its 1-based position in the file; the third
                // category element gets OrderSequence 3.
                int ctr = 1;
                foreach (XmlNode categoryNode in categoryNodes)
                {
                    var objectCategoryItem = new ConfigCategory();
                    // A category without a name attribute aborts the whole read; the catch below
                    // turns that TaraException into a plain Exception.
                    if (categoryNode.Attributes["name"] == null)
                        throw new TaraException(ConfigResource.ObjectCategoryIsInvalid);
                    objectCategoryItem.Name = categoryNode.Attributes["name"] != null ? categoryNode.Attributes["name"].Value.ToString() : string.Empty;
                    objectCategoryItem.Description = categoryNode.Attributes["description"] != null ? categoryNode.Attributes["description"].Value.ToString() : string.Empty;
                    objectCategoryItem.OrderSequence = ctr;
                    Categories.Add(objectCategoryItem);

                    log.Debug(String.Format("Found object type {0}.", categoryNode.Name));
                    ctr++;
                }
            }
            catch (Exception e)
            {
                // Every failure, including a missing file, malformed XML or the invalid-category
                // check, is logged with its message and then rethrown.
                log.Error(String.Format("Failed to get config category. Exception: {0}.", e.Message));
                // The rethrown Exception carries the resource text plus the full original
                // exception string, so callers cannot catch a TaraException from this method.
                throw new Exception(ConfigResource.UnableToProcessNewAdminClientConfigCategory + ".\n" + e.ToString());
            }
            return Categories;
        }

        /// <summary>
        /// Parses the admin-client XML in two passes: first every setting definition under
        /// configuration/settings, then the object type sections whose name matches objectType,
        /// each listing settings by name. Each listed name is resolved to its definition, cloned,
        /// and given the section's category and an order number. The file is read from disk on each
        /// call.
        /// </summary>
        public List<ConfigObjectTypes> GetConfigKeys(ObjectType objectType)
        {
            List<ConfigObjectTypes> configObjectTypes = new List<ConfigObjectTypes>();

            try
            {
                string newAdminClient = _configDir + "/" + ResourcesDirectory + "/" + ConfigManager.NewAdminClient;
                XmlDocument xmlDocNewAdmin = new XmlDocument();
                xmlDocNewAdmin.Load(newAdminClient);

                // Holds every setting definition in the file, whether or not the requested object
                // type uses it, so sections can refer to them by name.
                List<ConfigSetting> settings = new List<ConfigSetting>();
                XmlNodeList settingNodes = xmlDocNewAdmin.SelectNodes("configuration/settings/setting");
                int sequence;
                foreach (XmlNode settingNode in settingNodes)
                {
                    var configSetting = new ConfigSetting
                        {
                            Name = settingNode.Attributes?["name"]?.Value ?? string.Empty,
                        };

                    // The type and datatype attributes are read without a null check, so a setting
                    // missing either raises an exception that the outer catch wraps. The value is
                    // upper-cased for the enum check and assigned only when it names a ControlType
                    // member.
                    if (Enum.IsDefined(typeof(ControlType), settingNode.Attributes["type"].Value.ToUpperInvariant()))
                        configSetting.Type =
                            (ControlType)Enum.Parse(typeof(ControlType), settingNode.Attributes["type"].Value.ToUpperInvariant(), true);

                    // Same pattern for the data type; the .Value reads further down need DataType
                    // to hold a value, so every setting needs a datatype naming a DataType member.
                    if (Enum.IsDefined(typeof(DataType), settingNode.Attributes["datatype"].Value.ToUpperInvariant()))
                        configSetting.DataType =
                            (DataType)Enum.Parse(typeof(DataType), settingNode.Attributes["datatype"].Value.ToUpperInvariant(), true);

                    // Only the literal "true" in any letter case sets the flag, since
                    // true.ToString() is "True"; "yes" or "1" leave it false, and the same rule
                    // holds for allowblank.
                    configSetting.IsGlobalSetting = false;
                    if (settingNode.Attributes["global"] != null)
                        if (string.Equals(settingNode.Attributes["global"].Value,
                                true.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            configSetting.IsGlobalSetting = true;
                        }

                    configSetting.IsAllowBlank = false;
                    if (settingNode.Attributes["allowblank"] != null)
                        if (string.Equals(settingNode.Attributes["allowblank"].Value,
                                true.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            configSetting.IsAllowBlank = true;
                        }

                    // An absent default becomes an empty string, never null;
                    // PopulateMissingDefaultConfiguration writes that empty string for STRING and
                    // TEXT settings, while INT and DATE parsing rejects it.
                    configSetting.Default = settingNode.Attributes["default"]?.Value ?? string.Empty;
                    configSetting.Display = settingNode.Attributes["display"]?.Value ?? string.Empty;
                    configSetting.Tooltip = settingNode.Attributes["tooltip"]?.Value ?? string.Empty;

                    // Minimum and maximum fall back to type-specific defaults when the attribute
                    // is absent or empty; both are kept as text.
                    if (configSetting.DataType.Value == DataType.DATE)
                    {
                        // The date fallbacks are short date strings in the current culture, from
                        // DateTime.MinValue and Utils.MaxDatabaseDateTime.
                        configSetting.Minimum = settingNode.Attributes["min"] != null && settingNode.Attributes["min"].Value != string.Empty ? settingNode.Attributes["min"].Value : DateTime.MinValue.ToShortDateString();
                        configSetting.Maximum = settingNode.Attributes["max"] != null && settingNode.Attributes["max"].Value != string.Empty ? settingNode.Attributes["max"].Value : Utils.MaxDatabaseDateTime.ToShortDateString();
                    }
                    else if (configSetting.DataType.Value == DataType.INT)
                    {
                        // Example: an INT setting with min="" and no max gets Minimum "-99999" and
                        // Maximum "99999"; min="1" would be kept as "1".
                        configSetting.Minimum = settingNode.Attributes["min"] != null && settingNode.Attributes["min"].Value != string.Empty ? settingNode.Attributes["min"].Value : (-99999).ToString();
                        configSetting.Maximum = settingNode.Attributes["max"] != null && settingNode.Attributes["max"].Value != string.Empty ? settingNode.Attributes["max"].Value : (99999).ToString();
                    }
                    else
                    {
                        // STRING, TEXT and any other data type fall back to "0" and "128".
                        configSetting.Minimum = settingNode.Attributes["min"] != null && settingNode.Attributes["min"].Value != string.Empty ? settingNode.Attributes["min"].Value : (0).ToString();
                        configSetting.Maximum = settingNode.Attributes["max"] != null && settingNode.Attributes["max"].Value != string.Empty ? settingNode.Attributes["max"].Value : (128).ToString();

                    }

                    configSetting.Caption = settingNode.Attributes["caption"]?.Value ?? string.Empty;
                    // The "d/M/yyyy" fallback applies only when the attribute is absent; format=""
                    // keeps an empty format.
                    configSetting.Format = settingNode.Attributes["format"]?.Value ?? "d/M/yyyy";
                    // Both validation flags are true only for the text "true" in any letter case;
                    // an absent attribute compares null and gives false.
                    configSetting.XssValidation = string.Equals(settingNode.Attributes["xss-validation"]?.Value, true.ToString(), StringComparison.InvariantCultureIgnoreCase);
                    configSetting.RegexValidation = string.Equals(settingNode.Attributes["regex-validation"]?.Value, true.ToString(), StringComparison.InvariantCultureIgnoreCase);

                    List<ConfigValue> configValues = new List<ConfigValue>();
                    // Each value child is one selectable option: its text attribute is the label
                    // and its inner text the stored value. A value element without text aborts the
                    // read.
                    XmlNodeList valueNodes = settingNode.SelectNodes("value");
                    foreach (XmlNode valueNode in valueNodes)
                    {
                        // Checked before building the option, since Attributes["text"].Value on a
                        // missing attribute would throw a less telling NullReferenceException.
                        if (valueNode.Attributes["text"] == null)
                            throw new TaraException(ConfigResource.SettingValueIsInvalid);

                        var configValue = new ConfigValue
                            {
                                Text = valueNode.Attributes["text"].Value,
                                Value = valueNode.InnerText,
                            };
                        configValues.Add(configValue);
                    }
                    configSetting.ConfigValueList = configValues;

                    settings.Add(configSetting);
                    log.Debug(string.Concat("Found setting ", configSetting.Name, "."));
                }
                // XPath 1.0 has no lower-case function, so translate maps the name attribute's A
                // to Z onto a to z before comparing with the lower-cased enum name. Example:
                // ObjectType.REVIEWTYPE becomes "reviewtype" and matches name="ReviewType". Only
                // ASCII letters are folded.
                XmlNodeList objectTypeNodes = xmlDocNewAdmin.SelectNodes("configuration/objecttypes/objecttype[translate(@name,'ABCDEFGHIJKLMNOPQRSTUVWXYZ','abcdefghijklmnopqrstuvwxyz')='" + objectType.ToString().ToLowerInvariant() + "']");
                if (objectTypeNodes != null)
                {
                    // Reiterate the number for this setting according to its order
                    sequence = 1;
                    // The sequence counter is set once before this loop, so numbering runs on
                    // across matching sections: two settings in the first section get 1 and 2, a
                    // setting in the second section gets 3.
                    foreach (XmlNode objectTypeNode in objectTypeNodes)
                    {
                        List<ConfigSetting> configSettings = new List<ConfigSetting>();
                        XmlNodeList settingNodes2 = objectTypeNode.SelectNodes("setting");
                        foreach (XmlNode setting in settingNodes2)
                        {
                            // A section entry without a name attribute aborts the whole read with
                            // ObjectTypeSettingInvalid, wrapped by the outer catch.
                            if (setting.Attributes["name"] == null)
                                throw new TaraException(ConfigResource.ObjectTypeSettingInvalid);

                            // Names are matched to definitions case-insensitively, and the first
                            // definition with that name wins if the settings list repeats one.
                            ConfigSetting configSettingto = settings.FirstOrDefault(s => string.Equals(s.Name, setting.Attributes["name"].Value.ToString(), StringComparison.InvariantCultureIgnoreCase));
                            if (configSettingto == null)
                                throw new TaraException(ConfigResource.ObjectTypeSettingNotInList + " = " + setting.Attributes["name"].Value.ToLowerInvariant());

                            // Clone object(for not overriding the setting)
                            ConfigSetting configSettingNew = (ConfigSetting)configSettingto.Clone();

                            // Category and order are per section, so each listed entry gets its
                            // own clone; writing them onto the shared definition would let one
                            // section's values leak into another.
                            configSettingNew.Category = setting.Attributes?["category"]?.Value ?? string.Empty;
                            // Post-increment hands out the current number and advances it for the
                            // next entry.
                            configSettingNew.OrderSequence = sequence++;

                            configSettings.Add(configSettingNew);
                        }

                        // Section names are lower-cased here, which is why callers compare them
                        // case-insensitively.
                        ConfigObjectTypes configObjectType = new ConfigObjectTypes
                            {
                                Name = objectTypeNode.Attributes?["name"].Value.ToLowerInvariant(),
                                ConfigSettingList = configSettings
                            };
                        configObjectTypes.Add(configObjectType);

                        log.Debug(string.Concat("Found object type ", configObjectType.Name, "."));
                    }
                }
            }
            catch (Exception e)
            {
                // As in GetConfigCategory, any failure is logged and rethrown as a plain Exception
                // carrying the resource text and the original exception string.
                log.Error(string.Concat("Failed to get config key. Exception: ", e.Message, "."));
                throw new Exception(ConfigResource.UnableToProcessNewAdminClientConfigSetting + ".\n" + e.ToString());
            }
            return configObjectTypes;
        }

        /// <summary>
        /// This function returns the settings and overrides the category according to the specified workflow setting
        /// </summary>
        /// <param name="reviewFlowName"></param>
        /// <returns></returns>
        public List<ConfigObjectTypes> GetConfigKeysForReviewType(string reviewFlowName)
        {
            // The document is loaded here only for the flow's use; GetConfigKeys below reads the
            // same file again on its own.
            var xmlDocNewAdmin = GetNewAdminClientXmlDocument();
            // An empty array means nothing is filtered: All over an empty sequence is true, so
            // every setting is kept when no flow name is given.
            var disabledConfigurationSettings = new ConfigSetting[0];

            // If there's a reviewflow, we will check the overriden candidates to add or remove from the config list.
            if (!string.IsNullOrEmpty(reviewFlowName))
            {
                var reviewFlow = _bsMgr.GetReviewFlow(reviewFlowName);
                disabledConfigurationSettings = reviewFlow.GetDisabledConfigSettings(xmlDocNewAdmin);
            }

            // Review type settings are the base list; the flow can only remove entries from it,
            // never add.
            var result = GetConfigKeys(ObjectType.REVIEWTYPE);
            foreach (ConfigObjectTypes configKey in result)
            {
                // Keeps a setting only if its lower-cased name equals no disabled setting's
                // lower-cased name. Example: disabled "SendSystemEmails" removes the setting named
                // "sendsystememails".
                var allowedSettings = (from config in configKey.ConfigSettingList where disabledConfigurationSettings.All(rf => rf.Name.ToLowerInvariant() != config.Name.ToLowerInvariant()) select config).ToList();
                configKey.ConfigSettingList = allowedSettings;
            }

            // If there's no reviewflow, we will return the default config list

            return result;
        }

        // Helper method that lets us deserialize the xml
        private XmlDocument GetNewAdminClientXmlDocument()
        {
            // Builds the same Resources path as GetConfigKeys and GetConfigCategory, and loads it
            // without the exception wrapping those methods apply.
            string newAdminClient = _configDir + "/" + ResourcesDirectory + "/" + ConfigManager.NewAdminClient;
            XmlDocument xmlDocNewAdmin = new XmlDocument();
            xmlDocNewAdmin.Load(newAdminClient);
            return xmlDocNewAdmin;
        }

        /// <summary>
        /// Loads one Config business object by id. A found object gets its Requested fields copied
        /// from its own owner, so they name the row's own owner rather than any caller's request; a
        /// null lookup is returned as is.
        /// </summary>
        private BusinessObjects.Config GetSingleConfiguration(RdbTransaction trans, int objectId)
        {
            var config = (BusinessObjects.Config)_bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(BusinessObjects.Config), objectId);

            if (config != null)
            {
                log.Debug(string.Format("Found config with Id {0}.", config.ObjectId));
                // Unlike GetListOfConfiguration, which copies the requested owner, this id lookup
                // has no request to record and uses the row's owner.
                config.RequestedRefObjectId = config.RefObjectId;
                config.RequestedRefObjectType = config.RefObjectType;
            }

            return config;
        }

        /// <summary>
        /// Returns only the rows stored directly on this owner, matched exactly by type and id;
        /// values that resolve from elsewhere are not included. OverrideConfigurations,
        /// CopyListOfConfiguration and DeleteListOfConfiguration work on this list.
        /// </summary>
        private IList<BusinessObjects.Config> GetListOfConfiguration(RdbTransaction trans, ObjectType objectType, int refObjectId)
        {
            IList<BusinessObjects.Config> configs;

            // The filter text is built from the enum name and the integer id; the stored type text
            // must equal the enum name as written, e.g. RefObjectType = 'REVIEWTYPE' AND
            // RefObjectId = 7.
            configs = _bsMgr.BusinessObjectManager.GetObjectList<BusinessObjects.Config>(
                trans, "Config", null, null,
                "RefObjectType = '" + objectType.ToString() + "' AND RefObjectId = " + refObjectId.ToString() + " ",
                null
                );

            foreach (BusinessObjects.Config config in configs)
            {
                if (config != null)
                {
                    log.Debug(string.Format("Found config with Id {0}.", config.ObjectId));
                    // Each row's Requested fields are set to the owner that was asked for.
                    config.RequestedRefObjectId = refObjectId;
                    config.RequestedRefObjectType = objectType.ToString();
                }
            }

            return configs;
        }

        /// <summary>
        /// Parameter order here is owner type, entry name, owner id, unlike the public overload,
        /// which takes type, id, name. Returns the row stored directly on that owner, or null.
        /// </summary>
        private BusinessObjects.Config GetSingleConfiguration(RdbTransaction trans, string objectType, string entryName, int refObjectId)
        {
            // Single quotes in type and name are doubled for the SQL string literal, and null
            // becomes an empty string. Example: entry name O'Neil is written as 'O''Neil'.
            var config = (BusinessObjects.Config)_bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(BusinessObjects.Config), "RefObjectId = " + refObjectId.ToString() + " AND RefObjectType = '" + (objectType ?? string.Empty).Replace("'", "''") + "' AND EntryName = '" + (entryName ?? string.Empty).Replace("'", "''") + "' ");

            if (config != null)
            {
                log.Debug(string.Format("Found config with Id {0}.", config.ObjectId));
                config.RequestedRefObjectId = config.RefObjectId;
                config.RequestedRefObjectType = config.RefObjectType;
            }

            return config;
        }

        /// <summary>
        /// Returns the DTO for one row by id, or null when none exists. loginContext is not
        /// consulted, so this overload runs no permission check.
        /// </summary>
        public ConfigDTO GetSingleConfiguration(LoginContext loginContext, int objectId)
        {
            // A null transaction is passed, so the read runs outside any transaction the caller
            // may hold.
            BusinessObjects.Config config = GetSingleConfiguration((RdbTransaction)null, objectId);

            if (config == null)
            {
                return null;
            }

            return (ConfigDTO)config.GetDto();
        }

        /// <summary>
        /// Permission rule: sysadmins and admins of the owner's workgroup may read; otherwise a
        /// REVIEW may be read by its owner and a SUBJECT by anyone, and all other types are
        /// rejected. The workgroup comes from the owner itself for WORKGROUP and from the review
        /// type or review for those types.
        /// </summary>
        public ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName)
        {
            // The text is upper-cased with the invariant culture so "workgroup" matches the
            // WORKGROUP member; an unknown name throws ObjectTypeIsInvalid before any lookup.
            if (!Enum.IsDefined(typeof(ObjectType), refObjectType.ToUpper(CultureInfo.InvariantCulture)))
            {
                throw new TaraException(ConfigResource.ObjectTypeIsInvalid);
            }

            ObjectType objectType = (ObjectType)Enum.Parse(typeof(ObjectType), refObjectType.ToUpper(CultureInfo.InvariantCulture));
            int workgroupId = 0;
            // For SUBJECT, and any type not listed, workgroupId stays 0 when passed to
            // IsWorkgroupAdmin below.
            if (Equals(ObjectType.WORKGROUP, objectType))
            {
                workgroupId = refObjectId;
            }
            else if (Equals(ObjectType.REVIEWTYPE, objectType))
            {
                ReviewTypeDTO reviewTypeDto = _bsMgr.GetReviewType(loginContext, refObjectId);
                workgroupId = reviewTypeDto.WorkgroupId;
            }
            else if (Equals(ObjectType.REVIEW, objectType))
            {
                ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, refObjectId);
                workgroupId = reviewDto.WorkgroupId;
            }

            // Both checks run only when needed: a sysadmin skips the workgroup admin lookup
            // entirely.
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
            {
                // Example: a non-admin reading REVIEW 42 owned by subject 9 passes when
                // loginContext.SubjectId is 9 and gets a TaraException otherwise.
                if (Equals(ObjectType.REVIEW, objectType))
                {
                    ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, refObjectId);
                    if (reviewDto.OwnerId != loginContext.SubjectId)
                    {
                        throw new TaraException(TaraUserExceptionCode.SameReviewPreparerShipRoles +
                                                ConfigResource.NoPermissionToSetConfigurationSetting);
                    }
                }
                else if (!Equals(ObjectType.SUBJECT, objectType))
                {
                    // Reached for WORKGROUP, REVIEWTYPE and other non-subject types when the
                    // caller is neither sysadmin nor admin of the resolved workgroup.
                    throw new TaraUserException(
                        TaraUserExceptionCode.YouDoNotHavePermission,
                        BSResource.BSResource284,
                        BSResource.BSResource52 + loginContext.SubjectId +
                        BSResource.BSResource285 +
                        "Object type = " + refObjectType + ", Ref Object Id = " + refObjectId
                        );
                }
            }

            // The caller's type string is passed as given, not upper-cased, while both
            // SetSingleConfiguration overloads store it upper-cased; the read goes outside any
            // transaction.
            BusinessObjects.Config config = GetSingleConfiguration(null, refObjectType, entryName, refObjectId);

            if (config == null)
            {
                return null;
            }

            return (ConfigDTO)config.GetDto();
        }

        /// <summary>
        /// Returns the rows stored directly on the owner as DTOs, after the access check and, for
        /// workgroups, an existence check. The same ACL lets a review's owner or a caller allowed
        /// to clone the review read review settings.
        /// </summary>
        public virtual ConfigDTO[] GetListOfConfiguration(LoginContext loginContext, ObjectType objectType, int refObjectId)
        {
            // Resolved only for WORKGROUP and REVIEWTYPE; REVIEW and SUBJECT keep 0 when passed to
            // IsWorkgroupAdmin.
            int workgroupId = 0;

            if (objectType == ObjectType.WORKGROUP)
            {
                workgroupId = refObjectId;
            }
            else if (objectType == ObjectType.REVIEWTYPE)
            {
                ReviewTypeDTO reviewTypeDto = _bsMgr.GetReviewType(loginContext, refObjectId);
                workgroupId = reviewTypeDto.WorkgroupId;
            }

            #region ACL              
            // Sysadmins skip every check below.
            if (!_bsMgr.IsSysAdmin(loginContext))
            {
                // Passes a workgroup admin, or for REVIEW a caller who owns the review; otherwise
                // the clone check below is the last way through.
                if (!_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) &&
                !(objectType == ObjectType.REVIEW && _bsMgr.IsReviewOwner(loginContext, refObjectId, loginContext.SubjectId)))
                {
                    // Empty branch: being allowed to clone the review grants read access to its
                    // settings.
                    if (objectType == ObjectType.REVIEW && _bsMgr.AllowDoCloneReview(loginContext, refObjectId))
                    {
                        /*pass*/
                    }
                    else
                    {
                        throw new TaraUserException(
                            TaraUserExceptionCode.YouDoNotHavePermission,
                            BSResource.BSResource284,
                            BSResource.BSResource52 + loginContext.SubjectId +
                            BSResource.BSResource285 + "Object Type = " + objectType + ", RefObjectID = " + refObjectId
                            );
                    }
                }
            }
            #endregion ACL

            // The existence check runs after the ACL, so a caller without rights gets a permission
            // error rather than learning whether the workgroup exists.
            if (objectType == ObjectType.WORKGROUP)
            {
                WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(loginContext, refObjectId);
                if (workgroup == null)
                    throw new TaraUserException(TaraUserExceptionCode.DestinationObjectNotFound,
                        BSResource.BSResource291,
                        BSResource.BSResource52 + loginContext.SubjectId +
                        BSResource.BSResource292 + refObjectId.ToString());
            }

            // Loads the rows outside any transaction, matched exactly on owner type and id.
            IList<BusinessObjects.Config> configs = GetListOfConfiguration((RdbTransaction)null, objectType, refObjectId);

            var retVal = BusinessObjectManager.BusinessObjectsToDtos<ConfigDTO>(configs).ToArray();

            log.Debug("Found config list.");

            return retVal;
        }

        /// <summary>
        /// Runs the permission check only for a non-zero owner id, then resolves the value with the
        /// transaction-only overload. Each call builds its own processedObjectTypes set for
        /// CheckConfigPermission.
        /// </summary>
        public virtual ConfigDTO GetConfiguration(RdbTransaction trans, LoginContext loginContext, ObjectType refObjectType, int refObjectId, string entryName)
        {
            log.Debug(string.Format("GetConfiguration: Start: refObjectType = {0}, refObjectId = {1},  entryName = {2}", refObjectType, refObjectId, entryName));

            // A new set per call, so nothing recorded during one permission check carries over to
            // the next call.
            HashSet<string> processedObjectTypes = new HashSet<string>();
            // An owner id of 0 skips the check entirely and goes straight to the lookup.
            if (refObjectId != 0)
            {
                log.Debug("GetConfiguration: Checking login context permission to access the config value.");
                PermissionUtils.CheckConfigPermission(_bsMgr, trans, loginContext, refObjectType, refObjectId, false, processedObjectTypes);
            }

            return GetConfiguration(trans, refObjectType, refObjectId, entryName);
        }

        /// <summary>
        /// Three paths: with no BSManager or RdbManager nothing is read and null is returned; in
        /// offline mode ConfigSettings.xml supplies the entry; otherwise SP_GetConfig does. A DTO
        /// comes back only when exactly one was collected, so zero or several rows give null.
        /// </summary>
        public virtual ConfigDTO GetConfiguration(RdbTransaction trans, ObjectType refObjectType, int refObjectId, string entryName)
        {
            List<ConfigDTO> config = new List<ConfigDTO>();
            // Both must be present; otherwise the list stays empty and the count check at the end
            // returns null.
            if (_bsMgr != null && _bsMgr.RdbManager != null)
            {
                // This asks the BSManager, not this class's own IsInOfflineMode, whether to read
                // from the offline file.
                if (_bsMgr.IsInOfflineMode())
                {
                    log.Debug("GetConfiguration: Getting config from OLC special Config Settings XML.");


                    // The offline file sits directly in the config directory, not under Resources,
                    // and a missing file raises FileNotFoundException instead of returning null.
                    string file = string.Format("{0}/{1}", _configDir, "ConfigSettings.xml");
                    if (File.Exists(file))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(file);

                        XmlNode node;
                        XmlElement root = doc.DocumentElement;
                        // Selects the first ConfigDTO child of the root whose EntryName child text
                        // equals entryName; the name is placed inside single quotes in the XPath
                        // expression.
                        node = root.SelectSingleNode(string.Format("ConfigDTO[EntryName='{0}']", entryName));
                        if (node != null)
                        {
                            using (StringReader reader = new StringReader(node.OuterXml))
                            {
                                log.Debug("GetConfiguration: Deserializing XML to configDTO.");
                                // The matched element's outer XML is deserialized as a whole
                                // ConfigDTO, so the stored element must have the shape
                                // XmlSerializer produces for that type.
                                System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(ConfigDTO));
                                ConfigDTO item = (ConfigDTO)deserializer.Deserialize(reader);

                                config.Add(item);

                            }
                        }
                        else
                        {
                            // Offline, a missing entry still yields one DTO carrying the name and
                            // requested owner with every parameter at its default, so callers get
                            // a non-null result rather than null.
                            log.Debug("GetConfiguration: Using default configDTO that cannot be found.");
                            config.Add(new ConfigDTO()
                            {
                                EntryName = entryName,
                                RequestedRefObjectId = refObjectId,
                                RequestedRefObjectType = refObjectType.ToString()
                            });
                        }
                    }
                    else
                    {
                        // Only the offline path throws for a missing file; the database path
                        // reports absence by returning null.
                        throw new FileNotFoundException(string.Format("FIle {0} cannot be found.", file));
                    }
                }
                else
                {
                    // Declared outside the try so the finally block can close whatever the
                    // procedure returned.
                    RdbSelect select = null;
                    try
                    {
                        // The procedure takes owner type, owner id and entry name as inputs plus a
                        // set of previous* inputs, all null or zero here, and three output
                        // parameters.
                        List<RdbParameter> parameters = new List<RdbParameter>();

                        RdbParameter paramObjectType = new RdbParameter() { ParameterName = "objectType", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = refObjectType };
                        parameters.Add(paramObjectType);

                        RdbParameter paramid = new RdbParameter() { ParameterName = "id", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = refObjectId };
                        parameters.Add(paramid);

                        RdbParameter paramEntryName = new RdbParameter() { ParameterName = "entryName", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = entryName };
                        parameters.Add(paramEntryName);

                        // Passed as true on every call from here, with hasPreviousValue 0 and all
                        // previous* inputs null.
                        RdbParameter paramIgnoreAllowOverride = new RdbParameter() { ParameterName = "ignoreAllowOverride", DbType = System.Data.DbType.Int32, Direction = System.Data.ParameterDirection.Input, Value = true };
                        parameters.Add(paramIgnoreAllowOverride);

                        // hasPreviousValue and the previous* inputs keep these starting values on
                        // every call from this method.
                        RdbParameter paramHasPreviousValue = new RdbParameter() { ParameterName = "hasPreviousValue", DbType = System.Data.DbType.Single, Direction = System.Data.ParameterDirection.Input, Value = 0 };
                        parameters.Add(paramHasPreviousValue);

                        RdbParameter paramPreviousConfigId = new RdbParameter() { ParameterName = "previousConfigId", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = null };
                        parameters.Add(paramPreviousConfigId);

                        RdbParameter paramPreviousAllowOverride = new RdbParameter() { ParameterName = "previousAllowOverride", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = null };
                        parameters.Add(paramPreviousAllowOverride);

                        RdbParameter paramPreviousObjectType = new RdbParameter() { ParameterName = "previousObjectType", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = null };
                        parameters.Add(paramPreviousObjectType);

                        RdbParameter paramPreviousid = new RdbParameter() { ParameterName = "previousId", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Input, Value = null };
                        parameters.Add(paramPreviousid);

                        // The output parameters are sized 50, 128 and 2000 characters but are not
                        // read after the call; Lineage is taken from the result column instead.
                        RdbParameter paramContextId = new RdbParameter() { ParameterName = "contextId", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Output, Value = null, Size = 50 };
                        parameters.Add(paramContextId);

                        RdbParameter paramContextType = new RdbParameter() { ParameterName = "contextType", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Output, Value = null, Size = 128 };
                        parameters.Add(paramContextType);

                        RdbParameter paramLineage = new RdbParameter() { ParameterName = "lineage", DbType = System.Data.DbType.String, Direction = System.Data.ParameterDirection.Output, Value = null, Size = 2000 };
                        parameters.Add(paramLineage);

                        log.Debug("GetConfiguration: Getting config from database.");
                        select = _bsMgr.RdbManager.ExecuteReaderProcedure(trans: trans, procedureName: GetConfigStoredProc, parameters: parameters);

                        // Each result row becomes one DTO; with more than one row the count check
                        // returns null, so the procedure is expected to yield at most one row per
                        // entry.
                        while (select.Reader.Read())
                        {
                            // Name and Requested fields echo the request, while RefObjectType and
                            // RefObjectId below come from the row. A caller can therefore tell
                            // whether the value belongs to the asked-for owner or to another one,
                            // as OverrideConfigurations does.
                            ConfigDTO item = new ConfigDTO() { EntryName = entryName, RequestedRefObjectId = refObjectId, RequestedRefObjectType = refObjectType.ToString() };
                            item.DateParam1 = _bsMgr.RdbManager.FetchDateTimeValue(select.Reader, "DateParam1");
                            item.DateParam2 = _bsMgr.RdbManager.FetchDateTimeValue(select.Reader, "DateParam2");
                            item.IntParam1 = _bsMgr.RdbManager.FetchIntValue(select.Reader, "IntParam1");
                            item.IntParam2 = _bsMgr.RdbManager.FetchIntValue(select.Reader, "IntParam2");
                            item.StringParam1 = _bsMgr.RdbManager.FetchStringValue(select.Reader, "StringParam1");
                            item.StringParam2 = _bsMgr.RdbManager.FetchStringValue(select.Reader, "StringParam2");
                            item.TextParam1 = _bsMgr.RdbManager.FetchStringValue(select.Reader, "TextParam1");
                            item.AllowOverride = _bsMgr.RdbManager.FetchBoolValue(select.Reader, "AllowOverride");
                            // The owner fields record which owner's row supplied the value; e.g. a
                            // request for REVIEW 42 may come back with RefObjectType WORKGROUP.
                            item.RefObjectType = _bsMgr.RdbManager.FetchStringValue(select.Reader, "RefObjectType");
                            item.RefObjectId = _bsMgr.RdbManager.FetchIntValue(select.Reader, "RefObjectId");
                            // Lineage is read as text from the row; this class only logs it and
                            // passes it on in the DTO.
                            item.Lineage = _bsMgr.RdbManager.FetchStringValue(select.Reader, "Lineage");

                            string value = "Config " + entryName + " found" +
                                                    string.Format(" DateParam1: {0}", item.DateParam1) +
                                                    string.Format(" DateParam2: {0}", item.DateParam2) +
                                                    string.Format(" IntParam1: {0}", item.IntParam1) +
                                                    string.Format(" IntParam2: {0}", item.IntParam2) +
                                                    " StringParam1: " + item.StringParam1 +
                                                    " StringParam2: " + item.StringParam2 +
                                                    " TextParam1: " + item.TextParam1 +
                                                    string.Format(" AllowOverride: {0}", item.AllowOverride) +
                                                    " RefObjectType: " + item.RefObjectType +
                                                    string.Format(" RefObjectId: {0}", item.RefObjectId) +
                                                    " Lineage: " + item.Lineage;

                            log.Debug(value);

                            config.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(string.Format("GetConfiguration: Error: refObjectType = {0}, refObjectId = {1},  entryName = {2}, Error = {3}", refObjectType, refObjectId, entryName, ex.Message));
                        // Logs the request and error, then rethrows with throw; so the original
                        // stack trace is preserved.
                        throw;
                    }
                    finally
                    {
                        // Runs on success and failure alike, releasing the reader before the
                        // method returns.
                        _bsMgr.RdbManager.CloseSelect(select);
                    }
                }
            }

            // Exactly one result is required; both an empty list and several rows fall through to
            // null.
            if (config.Count == 1)
            {

                log.Debug("GetConfiguration: End: Config found.");
                return config[0];
            }
            else
            {
                log.Debug(string.Format("GetConfiguration  Config not be found: refObjectType = {0}, refObjectId = {1},  entryName = {2}", refObjectType, refObjectId, entryName));
                return null;
            }
        }

        /// <summary>
        /// Turns a config entry into a yes/no answer: false when no entry resolves, otherwise the
        /// DTO's IsIntParam1True. The permission check of the login-aware GetConfiguration runs
        /// first.
        /// </summary>
        public bool IsPermittedByConfiguration(RdbTransaction trans, LoginContext loginContext, ObjectType refObjectType, int refObjectId, string entryName)
        {
            bool value = false;

            log.Debug(string.Format("Checking config {0}.", entryName));

            // Goes through the login-aware overload, so a non-zero owner id triggers
            // CheckConfigPermission before the lookup.
            ConfigDTO configDto = GetConfiguration(trans, loginContext, refObjectType, refObjectId, entryName);

            if (configDto != null)
            {
                log.Debug(string.Format("Config found with value {0}.", configDto.IsIntParam1True));
                value = configDto.IsIntParam1True;
            }

            return value;
        }

        /// <summary>
        /// Saves one setting after the same access rule as the public GetSingleConfiguration.
        /// Offline, it edits the matching element of ConfigSettings.xml; otherwise it finds or
        /// creates the row and saves it in its own transaction, wrapped in the pre- and
        /// post-processing pair. Returns the same DTO with ObjectId filled in.
        /// </summary>
        public virtual ConfigDTO SetSingleConfiguration(LoginContext loginContext, ConfigDTO configurationDto)
        {
            // If there's a requested object ID and type, use those instead of normal ones
            configurationDto.InitToRequestedObject();

            // InitToRequestedObject runs before this check, so validation and permission use the
            // owner after Requested values are applied.
            if (!Enum.IsDefined(typeof(ObjectType), configurationDto.RefObjectType.ToUpper(CultureInfo.InvariantCulture)))
            {
                throw new TaraException(ConfigResource.ObjectTypeIsInvalid);
            }

            ObjectType objectType = (ObjectType)Enum.Parse(typeof(ObjectType), configurationDto.RefObjectType.ToUpper(CultureInfo.InvariantCulture));
            int workgroupId = 0;
            if (Equals(ObjectType.WORKGROUP, objectType))
            {
                workgroupId = configurationDto.RefObjectId;
            }
            else if (Equals(ObjectType.REVIEWTYPE, objectType))
            {
                ReviewTypeDTO reviewTypeDto = _bsMgr.GetReviewType(loginContext, configurationDto.RefObjectId);
                workgroupId = reviewTypeDto.WorkgroupId;
            }
            else if (Equals(ObjectType.REVIEW, objectType))
            {
                ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, configurationDto.RefObjectId);
                workgroupId = reviewDto.WorkgroupId;
            }

            // Same rule as reading: sysadmin or workgroup admin, else the review's owner for
            // REVIEW, anyone for SUBJECT, and an exception for every other type.
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
            {
                if (Equals(ObjectType.REVIEW, objectType))
                {
                    ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, configurationDto.RefObjectId);
                    if (reviewDto.OwnerId != loginContext.SubjectId)
                    {
                        throw new TaraException(TaraUserExceptionCode.SameReviewPreparerShipRoles +
                                                ConfigResource.NoPermissionToSetConfigurationSetting);
                    }
                }
                else if (!Equals(ObjectType.SUBJECT, objectType))
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.YouDoNotHavePermission,
                        BSResource.BSResource284,
                        BSResource.BSResource52 + loginContext.SubjectId +
                        BSResource.BSResource285 +
                       configurationDto.RefObjectType + " (" + configurationDto.EntryName + ")");
                }
            }

            // In offline mode nothing is written to the database; only the existing element in
            // ConfigSettings.xml is changed.
            if (_bsMgr.IsInOfflineMode())
            {
                log.Debug("GetConfiguration: Getting config from OLC special Config Settings XML.");

                string file = _configDir + "/ConfigSettings.xml";
                if (File.Exists(file))
                {
                    // A null XmlResolver stops the reader from fetching external resources
                    // referenced by the file while it loads.
                    XmlTextReader reader = new XmlTextReader(file);
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();

                    doc.Load(reader);
                    // The reader is closed before doc.Save, releasing the file it holds open so
                    // the save below can write to the same path.
                    reader.Close();

                    XmlNode node;
                    XmlElement root = doc.DocumentElement;
                    // Only entries already present in the offline file can be changed; a new entry
                    // name is not added.
                    node = root.SelectSingleNode("ConfigDTO[EntryName='" + configurationDto.EntryName + "']");
                    if (node != null)
                    {
                        // Only child elements already present are updated, and AllowOverride is
                        // not among the handled names, so it is not written offline.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "StringParam1":
                                    childNode.InnerText = configurationDto.StringParam1;
                                    break;
                                case "StringParam2":
                                    childNode.InnerText = configurationDto.StringParam2;
                                    break;
                                // Dates are written in the sortable "s" form, e.g.
                                // 2000-01-31T00:00:00, independent of the current culture.
                                case "DateParam1":
                                    childNode.InnerText = configurationDto.DateParam1.ToString("s");
                                    break;
                                case "DateParam2":
                                    childNode.InnerText = configurationDto.DateParam2.ToString("s");
                                    break;
                                case "IntParam1":
                                    childNode.InnerText = configurationDto.IntParam1.ToString();
                                    break;
                                case "IntParam2":
                                    childNode.InnerText = configurationDto.IntParam2.ToString();
                                    break;
                                case "TextParam1":
                                    childNode.InnerText = configurationDto.TextParam1;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // The missing entry is only logged; no exception is thrown and the file is
                        // still saved below, unchanged.
                        log.Error("SetSingleConfiguration: Cannot set value for a configuration that is not copied over.");
                    }

                    // The whole document is written back to the same path, whether or not an entry
                    // was changed.
                    doc.Save(file);
                }
                else
                {
                    throw new FileNotFoundException("File " + file + " cannot be found.");
                }
            }
            else
            {
                BusinessObjects.Config config;

                // ObjectId 0 means find by owner and name or create; any other id loads that row
                // directly.
                if (configurationDto.ObjectId == 0)
                {
                    // Goes through the public lookup, so its permission check runs again, and the
                    // read happens outside the transaction opened below.
                    ConfigDTO originalDto = GetSingleConfiguration(loginContext, configurationDto.RefObjectType, configurationDto.RefObjectId, configurationDto.EntryName);
                    if (originalDto == null)
                    {
                        config = (BusinessObjects.Config)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(BusinessObjects.Config));
                        log.Debug("Create new config.");
                    }
                    else
                    {
                        config = GetSingleConfiguration((RdbTransaction)null, originalDto.ObjectId);
                        log.Debug(string.Format("Found config with Id {0}.", originalDto.ObjectId));
                    }
                }
                else
                {
                    config = GetSingleConfiguration((RdbTransaction)null, configurationDto.ObjectId);
                    log.Debug(string.Format("Found config with Id {0}.", configurationDto.ObjectId));
                }

                // The transaction is tied to the login context; the row lookups above ran before
                // it was opened.
                RdbTransaction transaction = _bsMgr.RdbManager.GetTransaction(loginContext);
                try
                {
                    Dictionary<string, object> preprocessParameters;
                    // Preprocessing must run before the update so it sees the values in force
                    // before this change.
                    PreprocessSingleConfigurationChange(transaction, configurationDto, out preprocessParameters);

                    config.RefObjectId = configurationDto.RefObjectId;
                    // The owner type is stored upper-cased, e.g. "reviewtype" is saved as
                    // REVIEWTYPE.
                    config.RefObjectType = configurationDto.RefObjectType.ToUpper(CultureInfo.InvariantCulture);
                    config.EntryName = configurationDto.EntryName;
                    config.StringParam1 = configurationDto.StringParam1;
                    config.StringParam2 = configurationDto.StringParam2;
                    config.IntParam1 = configurationDto.IntParam1;
                    config.IntParam2 = configurationDto.IntParam2;
                    config.DateParam1 = configurationDto.DateParam1;
                    config.DateParam2 = configurationDto.DateParam2;
                    config.TextParam1 = configurationDto.TextParam1;
                    config.AllowOverride = configurationDto.AllowOverride;

                    config.UpdateInDb(transaction);
                    // Copies back the id of the saved row, so a newly created row's id reaches the
                    // caller through the returned DTO.
                    configurationDto.ObjectId = config.ObjectId;

                    // Runs inside the same transaction, after the update, so it sees the new
                    // value.
                    PostprocessSingleConfigurationChange(transaction, configurationDto, preprocessParameters);

                    // Commit comes only after update and postprocessing both succeed; the finally
                    // block closes the transaction on every path.
                    _bsMgr.RdbManager.CommitTransaction(transaction);
                }
                finally
                {
                    _bsMgr.RdbManager.CloseTransaction(transaction);
                }
            }

            return configurationDto;
        }

        /// <summary>
        /// For MaximumPasswordAge only, records the user type and home workgroup pairs whose
        /// subject-level value is 0 before the change, under the
        /// DisabledPasswordAgeForUserTypeHomeworkgroup key. For any other entry the dictionary
        /// stays empty and postprocessing does nothing.
        /// </summary>
        private void PreprocessSingleConfigurationChange(RdbTransaction transaction, ConfigDTO configurationDTO, out Dictionary<string, object> parameters)
        {
            parameters = new Dictionary<string, object>();

            // Determine other user type home workgroup combinations if updated config is MaximumPasswordAge
            if (configurationDTO.EntryName == "MaximumPasswordAge")
            {
                // Get all currently existing user type home workgroup combination
                IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> combinations = _bsMgr.UserManager.GetDistinctUserTypesAndHomeWorkgroups(transaction);
                // Filter the combination and include only those with a valid user type
                combinations = FilterUserTypeHomeWorkgroupsByUserTypeValue(combinations,
                    (x) => !string.IsNullOrWhiteSpace(x.UserType));

                // Include only those combinations whose MaximumPasswordAge config will become 0
                combinations = FilterUserTypeHomeWorkgroupsByMaximumPasswordAgeConfigValue(transaction, combinations,
                    (x) => (x != null) && (x.IntParam1 == 0));
                // Stored as the List returned by the filter method;
                // PostprocessSingleConfigurationChange reads it back with an as List cast, which
                // yields null, and so no reset, for any other collection type.
                parameters.Add("DisabledPasswordAgeForUserTypeHomeworkgroup", combinations);
            }
        }

        /// <summary>
        /// For MaximumPasswordAge, rechecks the pairs recorded as 0 before the change and resets
        /// the password change date of every pair whose value is now above 0. Example: a pair at 0
        /// moves to 90 and its users' dates are reset; a pair already at 30 before the change was
        /// never recorded, so nothing happens to it.
        /// </summary>
        private void PostprocessSingleConfigurationChange(RdbTransaction transaction, ConfigDTO configurationDTO, Dictionary<string, object> parameters)
        {
            if (configurationDTO.EntryName == "MaximumPasswordAge")
            {
                // Get list of changed "MaximumPasswordAge" to 0
                IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> disabledPasswordAgeForUserTypeHomeworkgroup = null;
                // Get list of changed "MaximumPasswordAge" to any value above 0
                IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> enabledPasswordAgeForUserTypeHomeworkgroup = null;

                // The key is present only when preprocessing ran for MaximumPasswordAge on the
                // same DTO name.
                if (parameters.ContainsKey("DisabledPasswordAgeForUserTypeHomeworkgroup"))
                {
                    disabledPasswordAgeForUserTypeHomeworkgroup = parameters["DisabledPasswordAgeForUserTypeHomeworkgroup"] as List<UserManager.DistinctUserTypeHomeWorkgroup>;
                }

                // If combinations list of those set to 0 is not null, refresh it and trim combinations whose MaximumPasswordAge config value is above 0
                if (disabledPasswordAgeForUserTypeHomeworkgroup != null)
                {
                    // Reads the values again inside the same transaction, so the value written by
                    // the change is the one tested.
                    enabledPasswordAgeForUserTypeHomeworkgroup = FilterUserTypeHomeWorkgroupsByMaximumPasswordAgeConfigValue(transaction, disabledPasswordAgeForUserTypeHomeworkgroup,
                        (x) => (x != null) && (x.IntParam1 > 0));
                }

                // Reset PasswordChangeDate for the remaining combinations
                if (enabledPasswordAgeForUserTypeHomeworkgroup != null)
                {
                    // One timestamp, in local time, is used for every pair reset in this call.
                    DateTime currDateTime = DateTime.Now;
                    foreach (UserManager.DistinctUserTypeHomeWorkgroup row in enabledPasswordAgeForUserTypeHomeworkgroup)
                    {
                        _bsMgr.NativeUserManager.ResetPasswordChangeDateByUserTypeAndHomeWorkgroup(transaction, row.UserType, row.HomeWorkgroupId, currDateTime);
                    }
                }
            }
        }

        /// <summary>
        /// Filter User Type Home Workgroup combinations by the user type value
        /// </summary>
        /// <param name="combinations"></param>
        /// <param name="isValidUserType"></param>
        /// <returns></returns>
        public virtual List<UserManager.DistinctUserTypeHomeWorkgroup> FilterUserTypeHomeWorkgroupsByUserTypeValue(IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> combinations, Func<UserManager.DistinctUserTypeHomeWorkgroup, bool> isValidUserType)
        {
            List<UserManager.DistinctUserTypeHomeWorkgroup> validCombinations = new List<UserManager.DistinctUserTypeHomeWorkgroup>();
            foreach (UserManager.DistinctUserTypeHomeWorkgroup row in combinations)
            {
                if (isValidUserType(row))
                {
                    validCombinations.Add(row);
                }
            }
            return validCombinations;
        }

        /// <summary>
        /// Filter User Type Home Workgroup combinations by referring to the value of the MaximumPasswordAge config
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="combinations"></param>
        /// <param name="isValidConfigValue"></param>
        /// <returns></returns>
        public virtual List<UserManager.DistinctUserTypeHomeWorkgroup> FilterUserTypeHomeWorkgroupsByMaximumPasswordAgeConfigValue(RdbTransaction transaction, IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> combinations, Func<ConfigDTO, bool> isValidConfigValue)
        {
            List<UserManager.DistinctUserTypeHomeWorkgroup> validCombinations = new List<UserManager.DistinctUserTypeHomeWorkgroup>();
            foreach (UserManager.DistinctUserTypeHomeWorkgroup row in combinations)
            {
                // Passes a null login context; for a non-zero subject id the login-aware overload
                // still runs CheckConfigPermission with it.
                ConfigDTO configDTO = GetConfiguration(transaction, null, ObjectType.SUBJECT, row.FirstSubjectId,
                    "MaximumPasswordAge");
                if (isValidConfigValue(configDTO))
                {
                    validCombinations.Add(row);
                }
            }
            return validCombinations;
        }

        /// <summary>
        /// Same find-or-create and save as the public overload, without access checks or the
        /// offline branch, in the caller's transaction and without commit.
        /// PopulateMissingDefaultConfiguration, OverrideConfigurations and CopyListOfConfiguration
        /// write through it.
        /// </summary>
        private ConfigDTO SetSingleConfiguration(RdbTransaction transaction, ConfigDTO configurationDTO)
        {
            // If there's a requested object ID and type, use those instead of normal ones
            configurationDTO.InitToRequestedObject();

            if (!Enum.IsDefined(typeof(ObjectType), configurationDTO.RefObjectType.ToUpper(CultureInfo.InvariantCulture)))
            {
                throw new TaraException(ConfigResource.ObjectTypeIsInvalid);
            }

            BusinessObjects.Config config;

            // With ObjectId 0 the row is looked up by owner type, entry name and owner id inside
            // the transaction, so rows written earlier in it are found.
            if (configurationDTO.ObjectId == 0)
            {
                config = GetSingleConfiguration(transaction, configurationDTO.RefObjectType, configurationDTO.EntryName, configurationDTO.RefObjectId);
                if (config == null)
                {
                    config = (BusinessObjects.Config)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(BusinessObjects.Config));
                    log.Debug("Create new config.");
                }
                else
                {
                    log.Debug(string.Format("Found config with Id {0}.", config.ObjectId));
                }
            }
            else
            {
                config = GetSingleConfiguration(transaction, configurationDTO.ObjectId);
                log.Debug(string.Format("Found config with Id {0}.", configurationDTO.ObjectId));
            }

            Dictionary<string, object> preprocessParameters;
            // As in the public overload, preprocessing reads the old values before the update and
            // postprocessing reads the new ones after it.
            PreprocessSingleConfigurationChange(transaction, configurationDTO, out preprocessParameters);

            config.RefObjectId = configurationDTO.RefObjectId;
            config.RefObjectType = configurationDTO.RefObjectType.ToUpper(CultureInfo.InvariantCulture);
            config.EntryName = configurationDTO.EntryName;
            config.StringParam1 = configurationDTO.StringParam1;
            config.StringParam2 = configurationDTO.StringParam2;
            config.IntParam1 = configurationDTO.IntParam1;
            config.IntParam2 = configurationDTO.IntParam2;
            config.DateParam1 = configurationDTO.DateParam1;
            config.DateParam2 = configurationDTO.DateParam2;
            config.TextParam1 = configurationDTO.TextParam1;
            config.AllowOverride = configurationDTO.AllowOverride;

            config.UpdateInDb(transaction);
            configurationDTO.ObjectId = config.ObjectId;

            PostprocessSingleConfigurationChange(transaction, configurationDTO, preprocessParameters);

            return configurationDTO;
        }

        /// <summary>
        /// Checks permission on the source owner, passing true, and then copies that owner's own
        /// rows to the target owner of the same type.
        /// </summary>
        public bool CopyListOfConfiguration(LoginContext loginContext, RdbTransaction trans, ObjectType objectType, int sourceRefObjectId, int targetRefObjectId)
        {
            // The permission check covers sourceRefObjectId; the copy itself uses the caller's
            // transaction.
            PermissionUtils.CheckConfigPermission(_bsMgr, trans, loginContext, objectType, sourceRefObjectId, true, null);

            return CopyListOfConfiguration(trans, loginContext, objectType, sourceRefObjectId, targetRefObjectId);
        }

        /// <summary>
        /// Copies each row stored directly on the source owner as a new row on the target owner.
        /// Returns false on the first failure, and rows already written stay in the caller's
        /// transaction. Example: review type 3 with two rows gives two new rows on review type 8.
        /// </summary>
        private bool CopyListOfConfiguration(RdbTransaction trans, LoginContext loginContext, ObjectType objectType, int sourceRefObjectId, int targetRefObjectId)
        {
            IList<BusinessObjects.Config> configs = GetListOfConfiguration(trans, objectType, sourceRefObjectId);

            try
            {
                // Only rows stored on the source are copied; values the source resolves from other
                // owners are not.
                foreach (BusinessObjects.Config config in configs)
                {
                    ConfigDTO configDto = config.GetDto() as ConfigDTO;
                    if (configDto != null)
                    {
                        // Zero id makes the save look up the target's row by owner and name, so an
                        // existing target entry is updated and a missing one created rather than
                        // the source row being overwritten.
                        configDto.ObjectId = 0;
                        configDto.RefObjectId = targetRefObjectId;
                        // GetListOfConfiguration loaded the rows with RequestedRefObjectId set to
                        // the source id; zeroing it leaves targetRefObjectId as the owner to
                        // write.
                        configDto.RequestedRefObjectId = 0;

                        log.Debug(string.Format("Copying config with Id {0}.", config.ObjectId));
                        SetSingleConfiguration(trans, configDto);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the target id and reported as false instead of being
                // rethrown.
                log.Error("Failed to copy configuration setting. ObjectType = " + objectType.ToString().ToUpper(CultureInfo.InvariantCulture) + " RefObjectId = " + targetRefObjectId.ToString() + " Exception Message : " + ex.Message.ToString());

                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes one row by id in the given transaction, wrapped in the pre- and post-processing
        /// pair, so removing a MaximumPasswordAge row can also trigger password date resets when
        /// the value read afterwards is above 0. Errors inside the try are logged and reported as
        /// false.
        /// </summary>
        private bool DeleteSingleConfiguration(RdbTransaction trans, LoginContext loginContext, int objectId)
        {
            BusinessObjects.Config config = GetSingleConfiguration(trans, objectId);
            ConfigDTO configurationDTO = config.GetDto() as ConfigDTO;
            try
            {
                Dictionary<string, object> preprocessParameters;
                // The DTO is taken from the row before deletion, so processing sees its entry name
                // and owner after the row is gone.
                PreprocessSingleConfigurationChange(trans, configurationDTO, out preprocessParameters);

                log.Debug(string.Format("Deleting config with Id {0}.", objectId));
                // Deleted between the two processing steps so preprocessing sees the old value and
                // postprocessing the one in force afterwards.
                config.DeleteFromDb(trans, loginContext);

                PostprocessSingleConfigurationChange(trans, configurationDTO, preprocessParameters);
            }
            catch (Exception ex)
            {
                log.Error("Failed to delete configuration setting. ObjectId = " + objectId.ToString() + " Exception Message : " + ex.Message.ToString());

                return false;
            }

            return true;
        }

        /// <summary>
        /// Only sysadmins and admins of the row's workgroup may delete. The workgroup is resolved
        /// only for WORKGROUP and REVIEWTYPE rows; other types, or an id with no row, keep 0 when
        /// passed to IsWorkgroupAdmin.
        /// </summary>
        public bool DeleteSingleConfiguration(LoginContext loginContext, int objectId)
        {
            int workgroupId = 0;

            // Read through the BSManager, not this class's own overload; a null result skips the
            // type handling and leaves workgroupId 0.
            ConfigDTO configDto = _bsMgr.GetSingleConfiguration(loginContext, objectId);
            if (configDto != null)
            {
                if (!Enum.IsDefined(typeof(ObjectType), configDto.RefObjectType.ToUpper(CultureInfo.InvariantCulture)))
                {
                    throw new TaraException(ConfigResource.ObjectTypeIsInvalid);
                }

                ObjectType objectType = (ObjectType)Enum.Parse(typeof(ObjectType), configDto.RefObjectType.ToUpper(CultureInfo.InvariantCulture));
                // REVIEW and SUBJECT rows fall through, so for them workgroupId stays 0.
                if (Equals(ObjectType.WORKGROUP, objectType))
                {
                    workgroupId = configDto.RefObjectId;
                }
                else if (Equals(ObjectType.REVIEWTYPE, objectType))
                {
                    ReviewTypeDTO reviewTypeDto = _bsMgr.GetReviewType(loginContext, configDto.RefObjectId);
                    workgroupId = reviewTypeDto.WorkgroupId;
                }
            }

            // Unlike reading and writing, there is no owner exception for reviews or subjects
            // here.
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.YouDoNotHavePermission,
                    BSResource.BSResource284,
                    BSResource.BSResource52 + loginContext.SubjectId +
                    BSResource.BSResource285 +
                    "object ID = " + objectId.ToString());
            }

            // A null transaction is passed, so the delete and its processing run without a
            // transaction from this method.
            return DeleteSingleConfiguration(null, loginContext, objectId);
        }

        /// <summary>
        /// Deletes each row stored directly on the owner, with processing around each delete.
        /// Returns false at the first failure; rows deleted before it stay deleted within the
        /// caller's transaction.
        /// </summary>
        private bool DeleteListOfConfiguration(RdbTransaction trans, LoginContext loginContext, ObjectType objectType, int refObjectId)
        {
            IList<BusinessObjects.Config> configs = GetListOfConfiguration(trans, objectType, refObjectId);

            try
            {
                foreach (BusinessObjects.Config config in configs)
                {
                    ConfigDTO configDto = config.GetDto() as ConfigDTO;

                    Dictionary<string, object> preprocessParameters;
                    // Processing runs per row, so a list holding a MaximumPasswordAge row triggers
                    // the same reset logic as a single delete.
                    PreprocessSingleConfigurationChange(trans, configDto, out preprocessParameters);

                    log.Debug(string.Format("Deleting config with Id {0}.", config.ObjectId));
                    config.DeleteFromDb(trans, loginContext);

                    PostprocessSingleConfigurationChange(trans, configDto, preprocessParameters);

                }
            }
            catch (Exception ex)
            {
                // The failure is logged with owner type and id and reported as false rather than
                // rethrown.
                log.Error("Failed to delete configuration setting. ObjectType = " + objectType.ToString().ToUpper(CultureInfo.InvariantCulture) + " RefObjectId = " + refObjectId.ToString() + " Exception Message : " + ex.Message.ToString());

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks permission on the owner, passing true, before deleting every row stored on it in
        /// the caller's transaction.
        /// </summary>
        public bool DeleteListOfConfiguration(LoginContext loginContext, RdbTransaction trans, ObjectType objectType, int refObjectId)
        {
            PermissionUtils.CheckConfigPermission(_bsMgr, trans, loginContext, objectType, refObjectId, true, null);

            return DeleteListOfConfiguration(trans, loginContext, objectType, refObjectId);
        }

        /// <summary>
        /// Combines the root workgroup's AutoRefresh with the caller's own: no user entry gives the
        /// root value, -1 in either gives -1, otherwise the larger of the two. Example: root 30 and
        /// user 60 give 60; root 30 and user -1 give -1.
        /// </summary>
        public int GetAutoRefreshRate(RdbTransaction trans, LoginContext loginContext)
        {
            log.Debug(string.Format("Checking config {0}.", "AutoRefresh"));
            ConfigDTO configDTO = GetConfiguration(trans, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoRefresh");
            ConfigDTO userConfigDTO = GetConfiguration(trans, loginContext, ObjectType.SUBJECT, loginContext.SubjectId, "AutoRefresh");

            // The root value is used directly when the subject has no AutoRefresh of its own.
            if (userConfigDTO == null)
            {
                log.Debug(string.Format("Config found with value {0}.", configDTO.IntParam1));
                return configDTO.IntParam1;
            }
            else
            {
                // -1 is tested before Math.Max because the max would otherwise pick the other,
                // larger value and hide the -1.
                if (configDTO.IntParam1 == -1 || userConfigDTO.IntParam1 == -1)
                    return -1;
                log.Debug(string.Format("User config found with value {0}.", userConfigDTO.IntParam1));
                return Math.Max(configDTO.IntParam1, userConfigDTO.IntParam1);
            }
        }

        /// <summary>
        /// SendSystemEmails is looked up for the review and read as a yes/no via IsIntParam1True;
        /// the three overloads below ask the same entry for a subject, a workgroup and the root
        /// workgroup.
        /// </summary>
        public virtual bool CanSendEmailsForReview(RdbTransaction trans, LoginContext loginContext, int reviewId)
        {
            return IsPermittedByConfiguration(trans, loginContext, ObjectType.REVIEW, reviewId, "SendSystemEmails");
        }

        public bool CanSendEmailsForUser(RdbTransaction trans, LoginContext loginContext, int subjectId)
        {
            return IsPermittedByConfiguration(trans, loginContext, ObjectType.SUBJECT, subjectId, "SendSystemEmails");
        }

        public bool CanSendEmailsForWorkgroup(RdbTransaction trans, LoginContext loginContext, int workgroupId)
        {
            return IsPermittedByConfiguration(trans, loginContext, ObjectType.WORKGROUP, workgroupId, "SendSystemEmails");
        }

        /// <summary>
        /// The root workgroup variants pass a null login context and the root workgroup id to the
        /// login-aware lookup.
        /// </summary>
        public bool CanSendEmailsForRootWorkgroup(RdbTransaction trans)
        {
            return IsPermittedByConfiguration(trans, null, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "SendSystemEmails");
        }

        public bool CanSendPasswordEmailsForRootWorkgroup(RdbTransaction trans)
        {
            return IsPermittedByConfiguration(trans, null, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "SendPasswordEmails");
        }

        /// <summary>
        /// Returns the root workgroup's StringParam1 for SupportMailAddress, or null when no entry
        /// resolves.
        /// </summary>
        public string SupportMailAddressForRootWorkgroup(RdbTransaction trans)
        {
            string supportMailAddress = null;
            ConfigDTO configDto = GetConfiguration(trans, null, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "SupportMailAddress");
            if (configDto != null)
            {
                supportMailAddress = configDto.StringParam1;
            }
            return supportMailAddress;
        }

        public string SystemMailAddressForRootWorkgroup(RdbTransaction trans)
        {
            string systemMailAddress = null;

            log.Debug(string.Format("Checking config {0}.", "SystemMailAddress"));
            ConfigDTO configDto = GetConfiguration(trans, null, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "SystemMailAddress");
            if (configDto != null)
            {
                log.Debug(string.Format("Checking config with value {0}.", configDto.StringParam1));
                systemMailAddress = configDto.StringParam1;
            }

            return systemMailAddress;
        }

        /// <summary>
        /// Reads ReviewMetrics for the given workgroup as a yes/no; a missing entry gives false.
        /// </summary>
        public bool IsReviewMetricsPermitInWorkgroup(RdbTransaction trans, LoginContext loginContext, int workgroupId)
        {
            return IsPermittedByConfiguration(trans, loginContext, ObjectType.WORKGROUP, workgroupId, "ReviewMetrics");
        }

        /// <summary>
        /// Reads EnableRestoreInstructionalText for the review; a missing entry gives false,
        /// otherwise IsIntParam1True decides.
        /// </summary>
        public bool IsRestoreCCPlaceholderEnabled(RdbTransaction trans, LoginContext loginContext, int reviewId)
        {
            log.Debug(string.Format("Checking config {0}.", "EnableRestoreInstructionalText"));

            ConfigDTO config = GetConfiguration(trans, loginContext, ObjectType.REVIEW, reviewId,
                "EnableRestoreInstructionalText");

            if (config != null)
            {
                log.Debug($"Config found with value {config}.");
                return config.IsIntParam1True;
            }

            log.Debug("No config found. Returning false");

            return false;
        }

    }
}
