/*
 * Builds a SQL command for one record while tracking any bind parameters it needs. Callers append
 * their own SQL text to StringBuilder and call AppendParameter for each field. They then read
 * SqlCmd and Parameters. A TEXT field with a non-null value is sent as a numbered parameter, and
 * every other field is written inline as a quoted literal produced by the RDB manager. Parameters
 * stays null until the first TEXT parameter is added.
 */
using System.Collections.Generic;
using System.Text;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.DataAccess
{
    internal class CommandAndParameters
    {
        private readonly RdbManager _rdbMgr;
        private readonly DataRecord _rec;
        /// <summary>
        /// Created lazily, so it is null when no TEXT parameter was appended.
        /// </summary>
        private List<string> _parameters;

        public StringBuilder StringBuilder { get; private set; }

        public CommandAndParameters(RdbManager rdbManager, DataRecord rec)
        {
            _rdbMgr = rdbManager;
            _rec = rec;
            StringBuilder = new StringBuilder();
        }

        public void AppendParameter(FieldInfo fieldInfo)
        {
            // When inserting into/ updating of Oracle BLOB column (Provide a value bigger than 4000.), the insert throw exception
            // as exceed maximum allowed 4000 character. 
            // As we do not use utl_rawValue, that's why we specialize it here.
            // Only TEXT field (BLOB on database) will be treat as parameter.
            if (fieldInfo.FieldType == FieldInfo.FieldTypes.TEXT && (_rec.GetProperty(fieldInfo.FieldName) != null))
            {
                if (_parameters == null)
                {
                    _parameters = new List<string>();
                }

                _parameters.Add(_rec.GetProperty(fieldInfo.FieldName));
                // The number is the count after adding, so parameters are 1-based: the first TEXT
                // field gets MakeParameterName(1) and the second gets MakeParameterName(2).
                StringBuilder.Append(_rdbMgr.MakeParameterName(_parameters.Count));
            }
            else
            {
                // This branch also handles a TEXT field whose value is null, which goes through
                // the STRING/TEXT case of QuoteRdbValue.
                StringBuilder.Append(QuoteRdbValue(fieldInfo));
            }
        }

        /// <summary>
        /// Reads the field from the record with the getter that matches its type and formats it as
        /// a literal. An unknown type returns null, and StringBuilder.Append then adds nothing.
        /// </summary>
        private string QuoteRdbValue(FieldInfo fieldInfo)
        {
            switch (fieldInfo.FieldType)
            {
                case FieldInfo.FieldTypes.STRING:
                case FieldInfo.FieldTypes.TEXT:
                    {
                        var sValue = _rec.GetProperty(fieldInfo.FieldName);
                        return _rdbMgr.AddQuotes(sValue);
                    }
                case FieldInfo.FieldTypes.INT:
                    {
                        var iValue = _rec.GetIntProperty(fieldInfo.FieldName);
                        return iValue.ToString();
                    }
                case FieldInfo.FieldTypes.BOOL:
                    {
                        var bValue = _rec.GetBoolProperty(fieldInfo.FieldName);
                        return _rdbMgr.AddQuotes(bValue);
                    }
                case FieldInfo.FieldTypes.DATE:
                    {
                        var dtValue = _rec.GetDateTimeProperty(fieldInfo.FieldName);
                        // DATE and DATETIME use the same AddQuotes overload, with false here and
                        // true for DATETIME.
                        return _rdbMgr.AddQuotes(dtValue, false);
                    }
                case FieldInfo.FieldTypes.DATETIME:
                    {
                        var dtValue = _rec.GetDateTimeProperty(fieldInfo.FieldName);
                        return _rdbMgr.AddQuotes(dtValue, true);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a new string from the builder on each access.
        /// </summary>
        public string SqlCmd => StringBuilder.ToString();

        public List<string> Parameters => _parameters;
    }
}
