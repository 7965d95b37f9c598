/*
 * Declares record-based data access keyed by record-type strings: records are created, fetched,
 * counted, listed, updated or deleted within an RdbTransaction, and can be turned into DTOs or
 * XML. Queries take where, from and table-alias clauses as raw strings, so callers build those
 * fragments themselves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.DataAccess
{
    public interface IDataStore
    {
        int CountRecords(RdbTransaction trans, string recordType, string whereClause);
        /// <summary>
        /// CreateRecord takes only the record type, while MakeBlankRecord also takes an explicit
        /// objectId.
        /// </summary>
        DataRecord CreateRecord(string recordType);
        void DeleteFromDb(RdbTransaction trans, DataRecord rec);
        DataRecord GetRecord(RdbTransaction trans, string recordType, int objectId);
        DataRecord GetRecord(RdbTransaction trans, string recordType, string whereClause);
        DataRecord GetRecord(RdbTransaction trans, string recordType, string key, string value);
        IDictionary GetRecordDict(RdbTransaction trans, string recordType, string whereClause);
        IDictionary GetRecordDict(RdbTransaction trans, string recordType, string tableAlias, string fromClause, string whereClause,
            string indexProperty);

        IList<DataRecord> GetRecordList(RdbTransaction trans, string recordType, string whereClause);
        IList<DataRecord> GetRecordList(RdbTransaction trans, string recordType, string whereClause, OrderByElement[] orderByClause);
        IList<DataRecord> GetRecordList(RdbTransaction trans, string recordType, string tableAlias, string fromClause, string whereClause, OrderByElement[] orderByClause);
        /// <summary>
        /// Takes no transaction, unlike LastParagraphNumber, which runs inside the caller's
        /// transaction.
        /// </summary>
        int LastCommentNumber(int reviewId);
        DataRecord MakeBlankRecord(string recordType, int objectId);
        int NewObjectId(string recordType);
        /// <summary>
        /// Two shapes of the same conversion: an object array sized to the records, or a growable
        /// ArrayList.
        /// </summary>
        object[] RecordListToDtoArray(IList records, System.Type dtoType);
        ArrayList RecordListToDtoList(IList records, System.Type dtoType);
        /// <summary>
        /// The XElement overload stands alone, while the XmlElement overload must be built against
        /// the given XmlDocument, which owns the new element.
        /// </summary>
        XElement RecordToXml(string elementName, DataRecord rec);
        XmlElement RecordToXml(XmlDocument doc, string elementName, DataRecord rec);
        void UpdateInDb(RdbTransaction trans, DataRecord rec);
        int LastParagraphNumber(RdbTransaction trans, int documentId);
    }
}
