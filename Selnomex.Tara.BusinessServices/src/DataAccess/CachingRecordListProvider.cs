/*
 * Caches the record lists returned by the base provider, keyed only by the SQL text, and empties
 * the whole cache whenever the RDB manager raises DatabaseUpdated. Lookup, fill and clear all lock
 * the same dictionary. Callers get back the same list instance that is held in the cache.
 */
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.DataAccess
{
    public class CachingRecordListProvider : RecordListProvider
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Dictionary<string, List<DataRecord>> _cachedResults = new Dictionary<string, List<DataRecord>>();

        public CachingRecordListProvider(RdbManager rdbManager) : base(rdbManager)
        {
            // The handler is attached for the manager's lifetime, so any database update clears
            // every cached query.
            rdbManager.DatabaseUpdated += (sender, args) => ClearCache();
        }

        private void ClearCache()
        {
            log.Debug("Clearing the cache");
            lock (_cachedResults)
                _cachedResults.Clear();
        }

        internal override List<DataRecord> GetRecordList(RdbTransaction trans,
            RecordTypeInfo recordTypeInfo, string sqlCmd)
        {
            lock (_cachedResults)
            {
                if (_cachedResults.ContainsKey(sqlCmd))
                {
                    log.Debug("Returning cached result for " + sqlCmd);
                    return _cachedResults[sqlCmd];
                }

                // The base query runs while the lock is held, so concurrent callers wait rather
                // than run the same SQL twice.
                List<DataRecord> list = base.GetRecordList(trans, recordTypeInfo, sqlCmd);
                _cachedResults[sqlCmd] = list;

                return list;
            }
        }
    }
}
