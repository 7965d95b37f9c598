/*
 * Stores one generic settings entry, found by its reference type, reference id and entry name,
 * with spare string, int, date and text columns. The public constants spell out the record type,
 * each column name and the known entry names, so callers can build queries and records without
 * repeating string literals. Each property reads and writes the same column name that its constant
 * holds, so renaming a column means changing the constant and the property string together.
 */
using System;

using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Generic settings row keyed by RefObjectType, RefObjectId and EntryName. Its meaning comes
    /// from callers through the typed parameter slots.
    /// </summary>
    public class Settings : BusinessObject
    {
        /// <summary>
        /// Record type and column names, for building where clauses and order lists.
        /// </summary>
        public const string TABLE_NAME = "Settings";
        /// <summary>
        /// No property in this class reads ObjectId. It is the row key held by the base record,
        /// listed here so it can be used in where clauses like the other column names.
        /// </summary>
        public const string OBJECT_ID = "ObjectId";
        public const string REF_OBJECT_TYPE = "RefObjectType";
        public const string REF_OBJECT_ID = "RefObjectId";
        public const string ENTRY_NAME = "EntryName";
        public const string STRING_PARAM_1 = "StringParam1";
        public const string STRING_PARAM_2 = "StringParam2";
        public const string INT_PARAM_1 = "IntParam1";
        public const string INT_PARAM_2 = "IntParam2";
        public const string DATE_PARAM_1 = "DateParam1";
        public const string DATE_PARAM_2 = "DateParam2";
        public const string TEXT_PARAM_1 = "TextParam1";

        /// <summary>
        /// Entry names; an EmailOptions entry holds one of the EMAIL_* kinds in StringParam1.
        /// </summary>
        public const string EMAIL_OPTIONS = "EmailOptions";
        /// <summary>
        /// These four kinds are values stored in StringParam1 of an EmailOptions entry. To find one
        /// option, a lookup has to match both EntryName and StringParam1, for example EmailOptions
        /// together with Reminder.
        /// </summary>
        public const string EMAIL_FINISHED = "Finished";
        public const string EMAIL_REMINDER = "Reminder";
        public const string EMAIL_INVITATION = "Invitation";
        public const string EMAIL_REVIEW_OVERDUE = "ReviewOverdue";
        public const string COMPARE_LINK = "CompareLink";
        public const string REVIEW_ACTIVITY = "ReviewActivity";
        /// <summary>
        /// These two are aliases of the system settings entry names. A per-object entry and a
        /// system-wide entry therefore share the same EntryName string, and changing the
        /// SystemSettings constant changes both.
        /// </summary>
        public const string NAVIGAION_PANEL = SystemSettings.ENTRY_NAME_NAVIGATION_PANEL;
        public const string PASSWORD_LOCKOUT = SystemSettings.ENTRY_PASSWORD_LOCKOUT;

        #region constructor

        public Settings ()
        {
            _dtoType = typeof(SettingsDTO);
            _recordType = "Settings";	
		}

        #endregion

        #region property

        /// <summary>
        /// RefObjectType, RefObjectId and EntryName together locate an entry. A query that leaves
        /// out any one of them can match several rows.
        /// </summary>
        public string RefObjectType
        {
            get
            {
                return getProperty("RefObjectType");
            }

            set
            {
                setProperty("RefObjectType", value);
            }
        }

        public int RefObjectId
        {
            get
            {
                return getIntProperty("RefObjectId");
            }

            set
            {
                setProperty("RefObjectId", value);
            }
        }

        public string EntryName
        {
            get
            {
                return getProperty("EntryName");
            }

            set
            {
                setProperty("EntryName", value);
            }
        }

        /// <summary>
        /// The string, int, date and text slots are untyped storage. Each EntryName decides which
        /// slots it uses.
        /// </summary>
        public string StringParam1
        {
            get
            {
                return getProperty("StringParam1");
            }

            set
            {
                setProperty("StringParam1", value);
            }
        }

        public string StringParam2
        {
            get
            {
                return getProperty("StringParam2");
            }

            set
            {
                setProperty("StringParam2", value);
            }
        }

        /// <summary>
        /// The int and date slots go through getIntProperty and getDateTimeProperty. What an unset
        /// column returns is decided by those base helpers, not here.
        /// </summary>
        public int IntParam1
        {
            get
            {
                return getIntProperty("IntParam1");
            }

            set
            {
                setProperty("IntParam1", value);
            }
        }

        public int IntParam2
        {
            get
            {
                return getIntProperty("IntParam2");
            }

            set
            {
                setProperty("IntParam2", value);
            }
        }

        public DateTime DateParam1
        {
            get
            {
                return getDateTimeProperty("DateParam1");
            }

            set
            {
                setProperty("DateParam1", value);
            }
        }

        public DateTime DateParam2
        {
            get
            {
                return getDateTimeProperty("DateParam2");
            }

            set
            {
                setProperty("DateParam2", value);
            }
        }

        public string TextParam1
        {
            get
            {
                return getProperty("TextParam1");
            }

            set
            {
                setProperty("TextParam1", value);
            }
        }

        #endregion

    }
}
