/*
 * Reads and writes DataRecords in relational tables named T_ plus the record type, using field
 * metadata loaded from a record-type config file. Queries go through SqlBuilder for the SELECT
 * text and through RecordListProvider to turn results into records, and the single-record and
 * dictionary lookups are built on that list query. Saves choose INSERT or UPDATE from the record's
 * Exists flag. ID and counter allocation increments a database column and reads it back. Most
 * methods run inside a caller-supplied RdbTransaction, while NewObjectId and LastCommentNumber
 * open, commit and close their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using log4net;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.DataAccess {
	public class DataStore : IDataStore {
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly RdbManager _rdbMgr;
		private readonly RecordTypeList _recordTypeList;
		private readonly SqlBuilder _sqlBuilder;
		private readonly RecordListProvider _recordListProvider;

		public DataStore(BSManager bsMgr, RecordListProvider recordListProvider) {
			_rdbMgr = bsMgr.RdbManager;
			// The config path is ConfigDir, then "/Resources/", then the file name held under the
			// Tara.RecordTypes.Config setting.
			var recordTypeConfigFilename = bsMgr.ConfigDir + "/Resources/" + bsMgr.GetConfig("Tara.RecordTypes.Config");
			_recordTypeList = new RecordTypeList(recordTypeConfigFilename, bsMgr);
			_sqlBuilder = new SqlBuilder(_rdbMgr);
			_recordListProvider = recordListProvider;
		}

        public DataStore()
        {
        }

		public DataRecord CreateRecord(string recordType) {
			// The base NewObjectId draws and commits the ID in a separate transaction, so the ID
			// is used up even if the new record is never saved.
			int objectId = NewObjectId(recordType);
			return new DataRecord(recordType, objectId);
		}

		/// <summary>
		/// No ID is allocated here; the caller supplies it.
		/// </summary>
		public DataRecord MakeBlankRecord(string recordType, int objectId) {
			return new DataRecord(recordType, objectId);
		}

		/// <summary>Get the DataRecord with the specified identification.</summary>
		public DataRecord GetRecord(RdbTransaction trans, string recordType, int objectId) {
			return GetRecord(trans, recordType, "ObjectId=" + objectId);
		}

		public virtual DataRecord GetRecord(RdbTransaction trans, string recordType, string key, string value) {
			// The database manager quotes the value, while the key is inserted into the clause as
			// given.
			return GetRecord(trans, recordType, key + "=" + _rdbMgr.AddQuotes(value));
		}

		public DataRecord GetRecord(RdbTransaction trans, string recordType, string whereClause) {
			var rs = GetRecordList(trans, recordType, whereClause);
			// More than one match throws a TaraException, and no match returns null.
			if (rs.Count>1 ) {
				throw new TaraException(BSResource.BSResource22 + recordType + BSResource.BSResource23 + whereClause);
			}
			return rs.Count==0 ? null : rs[0];
		}

		/// <summary>Get record list by a specific where-clause</summary>
		public IList<DataRecord> GetRecordList(RdbTransaction trans, string recordType, string whereClause) {
			return GetRecordList(trans, recordType, null, null, whereClause, null);
		}

		public virtual IList<DataRecord> GetRecordList(RdbTransaction trans, string recordType, string whereClause, OrderByElement[] orderByClause) {
			return GetRecordList(trans, recordType, null, null, whereClause, orderByClause);
		}

		/// <summary>Get record list for an index ordered dictionary</summary>
		public IDictionary GetRecordDict(RdbTransaction trans, string recordType, string whereClause) {
			return GetRecordDict(trans, recordType, null, null, whereClause, null);
		}

		/// <summary>Get record list for an index ordered dictionary</summary>
		public IDictionary GetRecordDict(RdbTransaction trans, string recordType, string tableAlias, string fromClause, string whereClause, string indexProperty) {
			var list = GetRecordList(trans, recordType, tableAlias, fromClause, whereClause, null);
			IDictionary indexedDict = new Hashtable(list.Count);
			foreach (var rec in list) {
				object objectId;
				//The property named "ObjectId" shouldn't be stored in _props, 
				//use _objectId property; therefore, check this specific property name
				//and get indexID from the Objectid property
				if (indexProperty == null || indexProperty.Equals("ObjectId")) {
					objectId = rec.ObjectId;
				}
				else {
					objectId = rec.GetUntypedProperty(indexProperty);
				}
				// Hashtable.Add throws on a duplicate or null key, so the index property must be
				// unique and present on every record returned.
				indexedDict.Add(objectId, rec);
			}
			return indexedDict;
		}

		public virtual IList<DataRecord> GetRecordList(RdbTransaction trans, string recordType, string tableAlias, string fromClause, string whereClause, OrderByElement[] orderByClause) {
			var recordTypeInfo = _recordTypeList.GetRecordTypeInfo(recordType);
			var sqlStmt = _sqlBuilder.BuildSelect(recordTypeInfo, tableAlias, fromClause, whereClause, orderByClause);
			return _recordListProvider.GetRecordList(trans, recordTypeInfo, sqlStmt);
		}
		/// <summary>Count number of records for specified type by where clause</summary>
		public int CountRecords(RdbTransaction trans, string recordType, string whereClause) {
			var sql = new StringBuilder();
			// Counts rows of T_<recordType>. The whereClause is required here because WHERE is
			// always appended.
			sql.Append("SELECT COUNT(*) FROM T_").Append(recordType).Append(" WHERE ").Append(whereClause);
			var select = _rdbMgr.GetSelect(trans, sql.ToString());
			try {
				if (select.Reader.Read()) {
					return select.Reader.GetInt32(0);
				}
				// When no row can be read, the count is 0.
				return 0;
			}
			finally {
				// The finally block closes the select even if the read throws.
				_rdbMgr.CloseSelect(select);
			}
		}

		public virtual void UpdateInDb(RdbTransaction trans, DataRecord rec) {
			// Exists decides the statement. A false flag means the row has not been written yet,
			// so it is inserted and then flagged as existing, and the next save becomes an update.
			if (rec.Exists) {
				UpdateRecordInDb(trans, rec);
				rec.Dirty = false;
			}
			else {
				InsertRecordInDb(trans, rec);
				rec.Dirty = false;
				rec.Exists = true;
			}
		}


		private void UpdateRecordInDb(RdbTransaction trans, DataRecord rec) {
			var recordTypeInfo = _recordTypeList.GetRecordTypeInfo(rec.RecordType);
			var cmdAndParams = _sqlBuilder.BuildUpdate(rec, recordTypeInfo);
			_rdbMgr.UpdateSingleRow(trans, cmdAndParams.SqlCmd, cmdAndParams.Parameters);
		}

		private void InsertRecordInDb(RdbTransaction trans, DataRecord rec) {
			var recordTypeInfo = _recordTypeList.GetRecordTypeInfo(rec.RecordType);
			var cmdAndParams = _sqlBuilder.BuildInsert(rec, recordTypeInfo);
			_rdbMgr.UpdateSingleRow(trans, cmdAndParams.SqlCmd, cmdAndParams.Parameters);
		}

		public void DeleteFromDb(RdbTransaction trans, DataRecord rec) {
			var sql = new StringBuilder();
			sql.Append("DELETE FROM T_").Append(rec.RecordType).Append(" WHERE ObjectId=").Append(rec.ObjectId);
			_rdbMgr.UpdateSingleRow(trans, sql.ToString());
		}

		/// <summary>
		/// Each element is mapped through GetDto, and the foreach cast throws if an element is not
		/// a DataRecord.
		/// </summary>
		public ArrayList RecordListToDtoList(IList records, Type dtoType) {
			var toReturn = new ArrayList(records.Count);
			foreach (DataRecord rec in records) {
				toReturn.Add(rec.GetDto(dtoType));
			}
			return toReturn;
		}

		public object[] RecordListToDtoArray(IList records, Type dtoType) {
			// ToArray(dtoType) builds an array typed as dtoType, and the cast to object[] holds
			// for reference-type DTOs.
			return (object[]) RecordListToDtoList(records, dtoType).ToArray(dtoType);
		}

		public XmlElement RecordToXml(XmlDocument doc, string elementName, DataRecord rec) {
			return _recordTypeList.RecordToXml(doc, elementName, rec);
		}

        public System.Xml.Linq.XElement RecordToXml(string elementName, DataRecord rec) {
            return _recordTypeList.RecordToXml(elementName, rec);
        }

        public virtual int NewObjectId(string recordType) {
			// A dedicated transaction commits the counter increment independently of any
			// transaction the caller holds.
			var trans = _rdbMgr.GetTransaction();
			RdbSelect select = null;
			string whereClause = " WHERE RecordType=" + _rdbMgr.AddQuotes(recordType);
			try {
				// The column is incremented first and then read back in the same transaction, so
				// the value returned is the one this call reserved.
				string sql = "UPDATE T_Sequencer SET NextId = NextId + 1" + whereClause;
				var rowsNum = _rdbMgr.UpdateRows(trans, sql);
				if (rowsNum == 0) {
					// no rows updated, so insert
					sql = "INSERT INTO T_Sequencer (RecordType, NextId) VALUES (" + _rdbMgr.AddQuotes(recordType) + ", 100)";
                    _rdbMgr.UpdateSingleRow(trans, sql);
				}
				sql = "SELECT NextId FROM T_Sequencer" + whereClause;
				select = _rdbMgr.GetSelect(trans, sql);
                select.Reader.Read();
				var nextId = select.Reader.GetInt32(0);
				_rdbMgr.CloseSelect(select);
				
				// The commit happens before returning; the finally block only releases the select
				// and the transaction.
				_rdbMgr.CommitTransaction(trans);
				return nextId;
			}
            finally
            {
                _rdbMgr.CloseSelect(select);
				_rdbMgr.CloseTransaction(trans);
			}
		}

		public int LastCommentNumber(int reviewId) {
			var trans = _rdbMgr.GetTransaction();
			RdbSelect select = null;
			string whereClause = " WHERE ObjectId=" + reviewId;
			try {
				// Uses the same increment-then-read pattern as NewObjectId, but on the review's
				// LastCommentNumber column. For example, a stored 7 becomes 8 and 8 is returned.
				string sql = "UPDATE T_Review SET LastCommentNumber = LastCommentNumber + 1" + whereClause;
				_rdbMgr.UpdateRows(trans, sql);
				sql = "SELECT LastCommentNumber FROM T_Review" + whereClause;
				select = _rdbMgr.GetSelect(trans, sql);
				select.Reader.Read();
				var lastCommentNumber = select.Reader.GetInt32(0);
				_rdbMgr.CloseSelect(select);
				_rdbMgr.CommitTransaction(trans);
				return lastCommentNumber;
			}
            finally
            {
                _rdbMgr.CloseSelect(select);
				_rdbMgr.CloseTransaction(trans);
			}
		}

		/// <summary>
		/// Uses the caller's transaction and neither commits nor closes it, so the increment stays
		/// pending until the caller commits.
		/// </summary>
		public int LastParagraphNumber(RdbTransaction trans, int documentId) {
            RdbSelect select = null;
            var whereClause = String.Format(" WHERE ObjectId={0}", documentId);
            try
            {
                var sql = "UPDATE T_Document SET LastParagraphNumber = LastParagraphNumber + 1" + whereClause;
                _rdbMgr.UpdateRows(trans, sql);
                sql = "SELECT LastParagraphNumber FROM T_Document" + whereClause;
                select = _rdbMgr.GetSelect(trans, sql);
                select.Reader.Read();
                return select.Reader.GetInt32(0);
            }
            finally
            {
                // Only the select is released here, because the transaction belongs to the caller.
                _rdbMgr.CloseSelect(select);
            }
		}
	}
}
