/*
 * Runs a select and turns each row into a DataRecord. Column 0 holds the integer id, and the
 * remaining columns map in order onto the record type's FieldTypes values. A row whose id was
 * already seen is skipped and counted. The select is closed in a finally block, so it is released
 * even when reading throws.
 */
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.DataAccess
{
    public class RecordListProvider
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly RdbManager _rdbMgr;

        public RecordListProvider(RdbManager rdbManager)
        {
            _rdbMgr = rdbManager;
        }

        internal virtual List<DataRecord> GetRecordList(RdbTransaction trans,
            RecordTypeInfo recordTypeInfo, string sqlCmd)
        {
            var reclist = new List<DataRecord>();
            RdbSelect rs = _rdbMgr.GetSelect(trans, sqlCmd);

            try
            {
                // The first row for an id wins, and later rows with the same id are dropped
                // entirely.
                var isExistingSet = new HashSet<int>();
                var totalRecords = 0;
                var removedDuplicates = 0;
                while (rs.Reader.Read())
                {
                    totalRecords++;
                    var id = rs.Reader.GetInt32(0);
                    if (isExistingSet.Contains(id))
                    {
                        removedDuplicates++;
                        continue;
                    }
                    
                    isExistingSet.Add(id);
                    var rec = new DataRecord(recordTypeInfo.Name, id);
                    // Starts at 1 because column 0 is the id. The select's column order must match
                    // the enumeration order of FieldTypes.Values.
                    var rdrFldIdx = 1;
                    foreach (FieldInfo fi in recordTypeInfo.FieldTypes.Values)
                    {
                        rec.SetProperty(fi.FieldName,
                            FetchRdbValue(fi.FieldType, rs.Reader, rdrFldIdx));
                        rdrFldIdx++;
                    }

                    // The record was just loaded, so it is marked clean and as already present in
                    // the database.
                    rec.Dirty = false;
                    rec.Exists = true;
                    reclist.Add(rec);
                }

                // For example, five rows with ids 1, 2, 2, 3, 3 give three records and log
                // "removed 2 duplicates out of 5".
                if (removedDuplicates > 0)
                    log.Info($"removed {removedDuplicates} duplicates out of {totalRecords} from SQL {sqlCmd}");

                return reclist;
            }
            finally
            {
                _rdbMgr.CloseSelect(rs);
            }
        }

        /// <summary>
        /// TEXT is read like STRING, DATE and DATETIME both go through FetchDateTimeValue, and any
        /// other type yields null.
        /// </summary>
        private object FetchRdbValue(FieldInfo.FieldTypes fieldType, System.Data.IDataReader rdr, int i)
        {
            switch (fieldType)
            {
                case FieldInfo.FieldTypes.STRING:
                case FieldInfo.FieldTypes.TEXT:
                    return _rdbMgr.FetchStringValue(rdr, i);
                case FieldInfo.FieldTypes.INT:
                    return _rdbMgr.FetchIntValue(rdr, i);
                case FieldInfo.FieldTypes.BOOL:
                    return _rdbMgr.FetchBoolValue(rdr, i);
                case FieldInfo.FieldTypes.DATE:
                case FieldInfo.FieldTypes.DATETIME:
                    return _rdbMgr.FetchDateTimeValue(rdr, i);
                default:
                    return null;
            }
        }
    }
}
