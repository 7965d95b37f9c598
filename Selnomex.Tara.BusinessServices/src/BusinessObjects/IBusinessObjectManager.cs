using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using Selnomex.Tara.BSInterface;

using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.DataAccess;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;

using static Selnomex.Tara.BSInterface.Configs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Manages creation, retrieval and listing of business objects.
    /// </summary>
    public interface IBusinessObjectManager
    {
        /// <summary>
        /// The BSManager that this object manager belongs to.
        /// </summary>
        BSManager BSManager { get; }

        /// <summary>
        /// Creates a new Business Object of the specified type.
        /// </summary>
        /// <param name="type">type of the Business Object.</param>
        /// <returns></returns>
        BusinessObject CreateBusinessObject(System.Type type);
        
        /// <summary>
        /// Creates a new Business Object of the specified type.
        /// </summary>
        /// <typeparam name="T">One of the types defined in the BusinessObjects namespace. eg. Review</typeparam>
        /// <returns></returns>
        T CreateBusinessObject<T>() where T : BusinessObject, new();
        
        /// <summary>
        /// Gets one BusinessObject from table of the specified type. Returns null if not found.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="type"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        BusinessObject GetBusinessObject(RdbTransaction trans, System.Type type, int objectId);

        /// <summary>
        /// whereClause is raw SQL text added to the query, so callers must build it from known
        /// values.
        /// </summary>
        BusinessObject GetBusinessObject(RdbTransaction trans, System.Type type, string whereClause);

        /// <summary>
        /// Gets one BusinessObject from table of the specified type. Returns null if not found.
        /// </summary>
        /// <typeparam name="T">One of the types defined in the BusinessObjects namespace. eg. Review</typeparam>
        /// <param name="trans"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        T GetBusinessObject<T>(RdbTransaction trans, int objectId) where T : BusinessObject, new();

        /// <summary>
        /// Gets one stored edit version by its id. GetLastEditVersion gets the latest version for
        /// an edit id.
        /// </summary>
        BusinessObject GetEditVersion(RdbTransaction trans, System.Type type, int editVersionId);

        BusinessObject GetLastEditVersion(RdbTransaction trans, System.Type type, int editId);

        /// <summary>
        /// SequenceChanges is the step through the document sequence from the current document.
        /// </summary>
        IList<Document> GetNextDocumentInSequence(RdbTransaction trans, int CurrentDocumentId, int SequenceChanges);

        IList<Document> GetNextDocumentListInSequence(RdbTransaction trans, int CurrentDocumentId, int SequenceChanges);
        
        /// <summary>
        /// Returns objects keyed by the value of indexProperty, built from raw SQL from and where
        /// fragments.
        /// </summary>
        IDictionary GetObjectDict(RdbTransaction trans, string recordType, System.Type type, string tableAlias, string fromClause, string whereClause, string indexProperty);

        /// <summary>
        /// Gets a list of BusinesObject instances of the specified type from the database according to the From and Where clauses.
        /// </summary>
        /// <typeparam name="T">One of the types defined in the BusinessObjects namespace. eg. Review</typeparam>
        /// <param name="trans"></param>
        /// <param name="recordType"></param>
        /// <param name="tableAlias"></param>
        /// <param name="fromClause"></param>
        /// <param name="whereClause"></param>
        /// <param name="orderByClause"></param>
        /// <returns></returns>
        IList<T> GetObjectList<T>(RdbTransaction trans, string recordType, string tableAlias, string fromClause, string whereClause, OrderByElement[] orderByClause) where T : BusinessObject;

        /// <summary>
        /// Pending e-mails for administrators; ListReviewEmailQueue gives those for one review.
        /// </summary>
        IList<EmailQueueEntry> ListAdminEmailQueue();

        /// <summary>
        /// Ids of all comments on a document.
        /// </summary>
        int[] ListCommentIds(RdbTransaction trans, int documentId);

        /// <summary>
        /// Lists the entries of a distribution list.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="trans"></param>
        /// <param name="distListId"></param>
        /// <param name="showInactiveUsers"></param>
        /// <param name="refObjectType">The type of Review or Document that the subject will be added as a review/document participant</param>
        /// <param name="refObjectId">The object id of the review or document that the subject will be added as a review/document participant</param>
        /// <param name="requiredRight">The right that the subject must have in order to be added as a review participant</param>
        /// <returns></returns>
        IList<DistEntry> ListDistEntries(LoginContext loginContext, RdbTransaction trans, int distListId, bool showInactiveUsers, ObjectType refObjectType, int refObjectId, string requiredRight = "");

        /// <summary>
        /// 
        /// This method returns documents in a workgroup that the caller subject has access to.        
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        IList<Document> ListDocuments(RdbTransaction trans, int workgroupId);
        /// <summary>
        /// Same as the two-argument overload, limited to one folder.
        /// </summary>
        IList<Document> ListDocuments(RdbTransaction trans, int workgroupId, int folderId);

        /// <summary>
        /// Reference-data lists that take no transaction.
        /// </summary>
        IList<PermissionSet> ListPermissionSets();

        /// <summary>
        /// The three purge queues hold recycled authors, documents and reviews that are waiting to
        /// be purged.
        /// </summary>
        IList<QueueEntry> ListPurgeRecycleAuthorQueue(RdbTransaction trans);

        IList<QueueEntry> ListPurgeRecycleDocumentQueue(RdbTransaction trans);

        IList<QueueEntry> ListPurgeRecycledReviewQueue(RdbTransaction trans);

        /// <summary>
        /// Recycle-bin documents, by workgroup and optionally by folder.
        /// </summary>
        IList<Document> ListRecycleBinDocuments(RdbTransaction trans, int workgroupId);
        IList<Document> ListRecycleBinDocuments(RdbTransaction trans, int workgroupId, int folderId);
        IList<EmailQueueEntry> ListReviewEmailQueue(int reviewId);
        IList<StatusCode> ListStatusCodes();

        /// <summary>
        /// Returns a mock BusinessObject of the specified type. It can not be saved.
        /// </summary>
        /// <param name="type">type of the Business Object.</param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        BusinessObject MakeBlankBusinessObject(System.Type type, int objectId);

        /// <summary>
        /// Returns a mock BusinessObject of the specified type. It can not be saved.
        /// </summary>
        /// <typeparam name="T">One of the types defined in the BusinessObjects namespace. eg. Review</typeparam>
        /// <param name="objectId"></param>
        /// <returns></returns>
        T MakeBlankBusinessObject<T>(int objectId) where T : BusinessObject, new();

        /// <summary>
        /// Writes one element per object under a top element created in doc.
        /// </summary>
        XmlElement ObjectListToXml<T>(IList<T> objects, XmlDocument doc, string topElementName, string eachElementName) where T : BusinessObject;

        /// <summary>
        /// Maps raw data records onto business objects of type T.
        /// </summary>
        IList<T> RecordListToObjectList<T>(IList<DataRecord> records) where T : BusinessObject;

        /// <summary>
        /// Counts rows of the given type that match a raw SQL where clause.
        /// </summary>
        int GetCount(RdbTransaction trans, System.Type type, string whereClause);
    }
}
