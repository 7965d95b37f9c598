/*
 * Defines plain data holders for configuration: categories, object types with their settings, and
 * settings with their selectable values. All fields are public, and the only logic is
 * ConfigSetting's clone.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface
{
    #region ConfigCategory
    
    public class ConfigCategory
    {
        public string Name;
        public string Description;
        public int OrderSequence;
    }
    #endregion

    #region ConfigObjectTypes

    public class ConfigObjectTypes
    {
        public string Name;
        public List<ConfigSetting> ConfigSettingList;
    }
    #endregion

    #region ConfigSetting
    
    public class ConfigSetting : ICloneable
    {
        /// <summary>
        /// The object type a setting is looked up on, by level.
        /// </summary>
        public static class Level
        {
            /// <summary>
            /// Because this value is const, it is compiled into every assembly that reads it.
            /// </summary>
            public const Configs.ObjectType ReviewSetting = Configs.ObjectType.REVIEW;
        }

        public string Name;
        public Configs.ControlType? Type;
        public Configs.DataType? DataType;
        public string Default;
        public string Display;
        public string Caption;
        public string Tooltip;
        public List<ConfigValue> ConfigValueList;
        /// <summary>
        /// Minimum and Maximum are held as strings, so any numeric range check must parse them
        /// first.
        /// </summary>
        public string Minimum;
        public string Maximum;
        public int OrderSequence;
        public string Format;
        public bool IsGlobalSetting;
        public bool IsAllowBlank;
        public string Category;
        public bool XssValidation;
        public bool RegexValidation;
        public Object Clone()
        {
            // MemberwiseClone is shallow: the copy shares the same ConfigValueList instance, so
            // adding to or removing from one list changes the other. The strings and nullable
            // enums need no deeper copy.
            return this.MemberwiseClone();
        }
    }
    

    #endregion

    #region ConfigValue
    
    public class ConfigValue
    {
        public string Text;
        public string Value;
    }
    

    #endregion
}
