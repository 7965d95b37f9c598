/*
 * Maps database records to business objects and back. Each factory or lookup builds the object
 * with Activator or new(), reads its RecordType to ask the DataStore for a blank, new or fetched
 * DataRecord, and binds the two with init(this, record). List methods build SQL where clauses from
 * the PROP_ column constants and pass them to the DataStore. The rows that come back go through
 * RecordListToObjectList, or a hand-written loop, to become typed objects. Distribution-list and
 * email-queue listings also run a second query that loads related Subject rows, which are attached
 * to each entry by id. Status codes are loaded once and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml;
using System.Text;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Cache.DataCache;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
	/// <summary>
	/// This class is the access point for business object manipulation.
	/// </summary>
	public class BusinessObjectManager : IBusinessObjectManager
	{
		/// <summary>
		/// Taken from the BSManager in the main constructor; every record lookup goes through
		/// _dataStore, while _rdbMgr is used for quoting literals and running raw selects.
		/// </summary>
		private BSManager _bsMgr;
		private DataStore _dataStore;
		private RdbManager _rdbMgr;

		public const string REPORT_TYPE_USAGE = "UsageReport";
		public const string REPORT_TYPE_LICENSE = "LicenseReport";
		public const string REPORT_TYPE_COMPOSE = "ComposeReport";
		public const string REPORT_TYPE_CONTENTADMIN = "ContentAdministratorReport";
		public const string REPORT_TYPE_FULLCOMPOSE = "FullComposeReport";
		public const string REPORT_TYPE_CONTENTLINKING = "ContentLinkingReport";

		/// <summary>
		/// Record type names; the queries below form table names by prefixing "T_", so
		/// RECORD_TYPE_DOCUMENT becomes T_Document and RECORD_TYPE_COMMENT becomes T_Comment.
		/// </summary>
		public const string RECORD_TYPE_NATIVE_USER = "NativeUser";
		public const string RECORD_TYPE_PREVIOUS_PASSWORD = "PreviousPassword";
		public const string RECORD_TYPE_SUBJECT = "Subject";
		public const string RECORD_TYPE_REVIEW = "Review";
		public const string RECORD_TYPE_DOCUMENT = "Document";
		public const string RECORD_TYPE_REVIEW_DOCUMENT = "ReviewDocument";
		public const string RECORD_TYPE_PARTICIPANT = "Participant";
		public const string RECORD_TYPE_PARAGRAPH = "Paragraph";
		public const string RECORD_TYPE_COMMENT = "Comment";
		public const string RECORD_TYPE_COMMENT_HISTORY = "CommentHistory";
		public const string RECORD_TYPE_EDIT = "Edit";
		public const string RECORD_TYPE_DISTLIST = "DistList";
		public const string RECORD_TYPE_DISTENTRY = "DistEntry";
		public const string RECORD_TYPE_STATUS_CODE = "StatusCode";
		public const string RECORD_TYPE_PERMISSION_SET = "PermissionSet";
		public const string RECORD_TYPE_EDIT_ROLE = "EditRole";
		public const string RECORD_TYPE_WORKGROUPMEMBER = "WorkgroupMember";
		public const string RECORD_TYPE_WORKGROUP = "Workgroup";
		public const string RECORD_TYPE_QUEUE_ENTRY = "QueueEntry";
		public const string RECORD_TYPE_LICENSE = "License";
		public const string RECORD_TYPE_SETTINGS = "Settings";
		public const string RECORD_TYPE_CONFIG = "Config";
		public const string RECORD_TYPE_SYSTEM = "System";
		public const string RECORD_TYPE_FOLDER = "Folder";
		public const string RECORD_TYPE_TRUSTED_CLIENT = "TrustedClient";
		public const string RECORD_TYPE_EDIT_VERSION = "EditVersion";
		public const string RECORD_TYPE_BOOKMARK = "Bookmark";
		public const string RECORD_TYPE_GENERATE_DOCUMENT_AUDIT = "GenDocAudit";
		public const string RECORD_TYPE_GENERATE_DOCUMENT_FRAGMENT_AUDIT = "GenDocFragmentAudit";
		public const string RECORD_TYPE_USER_TYPE = "UserType";
		public const string RECORD_TYPE_REVIEWTYPE = "ReviewType";
		public const string RECORD_TYPE_SUBJECT_EXT_SOURCE = "SubjectExtSource";
		public const string RECORD_TYPE_COMMENT_LIKE = "CommentLike";
		public const string RECORD_TYPE_LICENSE_FILE = "LicenseFile";
		public const string RECORD_TYPE_REVIEW_METRICS = "ReviewMetrics";
		public const string RECORD_TYPE_REVIEW_METRICS_VALUE = "ReviewMetricsValue";

		/// <summary>
		/// Column names used to build where and order-by clauses. Some share a value, such as
		/// PROP_REVIEWFLOW and PROP_REVIEW_FLOW ("ReviewFlow"), or PROP_PUBLIC and
		/// PROP_WORKGROUP_IS_PUBLIC ("IsPublic"), so either name yields the same column.
		/// </summary>
		public const string PROP_OBJECT_ID = "ObjectId";
		public const string PROP_BASIC_STATUS = "BasicStatus";
		public const string PROP_CONTENT_TYPE = "ContentType";
		public const string PROP_CREATE_DATE = "CreateDate";
		public const string PROP_DESCRIPTION = "Description";
		public const string PROP_DIST_LIST_ID = "DistListId";
		public const string PROP_WORKGROUP_NAME = "WorkgroupName";
		public const string PROP_WORKGROUP_ID = "WorkgroupId";
		public const string PROP_HOME_WORKGROUP_ID = "HomeWorkgroupId";
		public const string PROP_LICENSEID = "LicenseId";
		public const string PROP_IS_TASKGROUP = "IsTaskgroup";
		public const string PROP_WORKGROUP_IS_PUBLIC = "IsPublic";
		public const string PROP_WORKGROUP_IS_ALL_MONITOR = "IsAllMonitor";
		public const string PROP_WORKGROUP_PARENT_WORKGROUP_ID = "ParentWorkgroupId";
		public const string PROP_WORKGROUP_ROLE = "WorkgroupRole";
		public const string PROP_COMPOSE_ROLE = "ComposeRole";
		public const string PROP_END_DATE = "EndDate";
		public const string PROP_CLOSE_DATE = "CloseDate";
		public const string PROP_COMPLETE_DATE = "CompleteDate";
		public const string PROP_FORMAT_NAME = "FormatName";
		public const string PROP_TOC_LEVEL = "TocLevel";
		public const string PROP_DOC_SEQUENCE = "DocSequence";
		public const string PROP_REFERENCE_ONLY = "ReferenceOnly";
		public const string PROP_FILE_NAME = "FileName";
		public const string PROP_FULL_NAME = "FullName";
		public const string PROP_DESCRIPTION_NOTE = "DescriptionNote";
		public const string PROP_MAIL_ADDRESS = "MailAddress";
		public const string PROP_MAIL_ADDRESSL = "MailAddressL";
		public const string PROP_LICENSE_AGREED = "LicenseAgreed";
		public const string PROP_CULTURE_NAME = "CultureName";
		public const string PROP_OWNER_ID = "OwnerId";
		public const string PROP_INDEPENDENT = "Independent";
		public const string PROP_PASSWORD = "Password";
		public const string PROP_REVIEW_ID = "ReviewId";
		public const string PROP_ROLE = "Role";
		public const string PROP_START_DATE = "StartDate";
		public const string PROP_LAST_LOGIN_DATE = "LastLoginDate";
		public const string PROP_STATUS = "Status";
		public const string PROP_REVIEWTYPE = "ReviewType";
		public const string PROP_STATUS_TYPE = "StatusType";
		public const string PROP_SUBJECT_ID = "SubjectId";
		public const string PROP_UPLOADED_BY_SUBJECT_ID = "UploadedBySubjectId";
		public const string PROP_LAST_UPDATED_BY_SUBJECT_ID = "LastUpdatedBySubjectId";
		public const string PROP_RECONCILE_SUBJECT_ID = "ReconcileSubjectId";
		public const string PROP_COMMENT_DATA = "CommentData";
		public const string PROP_SUBJECT_REF = "SubjectRef";
		public const string PROP_SUBJECT_REFL = "SubjectRefL";
		public const string PROP_TITLE = "Title";
		public const string PROP_OWNER_SUBJECT_ID = "OwnerSubjectId";
		public const string PROP_OWNER_WORKGROUP_ID = "OwnerWorkgroupId";
		public const string PROP_UPDATE_DATE = "UpdateDate";
		public const string PROP_PASSWORD_CHANGE_DATE = "PasswordChangeDate";
		public const string PROP_USERNAME = "Username";
		public const string PROP_PERMISSION_TYPE = "PermissionType";
		public const string PROP_PERMISSION_FLAGS = "PermissionFlags";
		public const string PROP_PRODUCT = "Product";
		public const string PROP_INTERNAL = "Internal";
		public const string PROP_REVIEWZONE_ROLE = "ReviewZoneRole";
		public const string PROP_DOCUMENT_ID = "DocumentId";
		public const string PROP_PARAGRAPH_ID = "ParagraphId";
		public const string PROP_LOCATION = "Location";
		public const string PROP_PARENT_COMMENT_ID = "ParentCommentId";
		public const string PROP_THREAD_COMMENT_ID = "ThreadCommentId";
		public const string PROP_COMMENT_TYPE = "CommentType";
		public const string PROP_COMMENT_TEXT = "CommentText";
		public const string PROP_COMMENT_ACTION = "CommentAction";
		public const string PROP_PARAGRAPH_TEXT = "ParagraphText";
		public const string PROP_ORIGINAL_TEXT = "OriginalText";
		public const string PROP_RECONCILE_TEXT = "ReconcileText";
		public const string PROP_CATEGORY_TEXT = "CategoryText";
		public const string PROP_REVIEWERCATEGORY_TEXT = "ReviewerCategoryText";
		public const string PROP_COMMENTSEQUENCE_TEXT = "CommentSequence";
		public const string PROP_SYSTEM_ROLE = "SystemRole";
		public const string PROP_EXT_REF = "ExtRef";
		public const string PROP_EXT_SOURCE = "ExtSource";
		public const string PROP_SUMMARY = "Summary";
		public const string PROP_QUEUE_ENTRY_TYPE = "QueueEntryType";
		public const string PROP_DUE_DATE = "DueDate";
		public const string PROP_REPEAT_INTERVAL = "RepeatInterval";
		public const string PROP_PARTICIPANT_ID = "ParticipantId";
		public const string PROP_CONVERT_STATUS = "ConvertStatus";
		public const string PROP_OUTPUT_TEXT = "OutputText";
		public const string PROP_STRING_PARAM1 = "StringParam1";
		public const string PROP_STRING_PARAM2 = "StringParam2";
		public const string PROP_STRING_PARAM3 = "StringParam3";
		public const string PROP_STRING_PARAM4 = "StringParam4";
		public const string PROP_TEXT_PARAM1 = "TextParam1";
		public const string PROP_INT_PARAM1 = "IntParam1";
		public const string PROP_INT_PARAM2 = "IntParam2";
		public const string PROP_DATE_PARAM1 = "DateParam1";
		public const string PROP_DATE_PARAM2 = "DateParam2";
		public const string PROP_EMAIL_TYPE = "EmailType";
		public const string PROP_NUM_DAYS = "NumDays";
		public const string PROP_PROCESSED = "Processed";
		public const string PROP_CUSTOMER_NAME = "CustomerName";
		public const string PROP_ACTIVE = "Active";
		public const string PROP_EVALUATION = "Evaluation";
		public const string PROP_REF_OBJECT_TYPE = "RefObjectType";
		public const string PROP_REF_OBJECT_ID = "RefObjectId";
		public const string PROP_ENTRY_NAME = "EntryName";
		public const string PROP_FOLDER_ID = "FolderId";
		public const string PROP_ACCESS_KEY = "AccessKey";
		public const string PROP_SERVICE_REF = "ServiceRef";
		public const string PROP_IP_ADDRESS = "IPAddress";
		public const string PROP_NETMASK = "Netmask";
		public const string PROP_SERVER_VERSION = "ServerVersion";
		public const string PROP_DURATION = "Duration";
		public const string PROP_PARENT_REVIEW_ID = "ParentReviewId";
		public const string PROP_REVIEW_TIME = "ReviewTime";
		public const string PROP_COMMENT_ID = "CommentId";
		public const string PROP_START_PARAGRAPH_ID = "StartParagraphId";
		public const string PROP_END_PARAGRAPH_ID = "EndParagraphId";
		public const string PROP_LAST_COMMENT_NUMBER = "LastCommentNumber";
		public const string PROP_COMMENT_NUMBER = "CommentNumber";
		public const string PROP_EDIT_ID = "EditId";
		public const string PROP_VERSION = "Version";
		public const string PROP_BOOKMARK_TEXT = "BookmarkText";
		public const string PROP_PUBLIC_VIEW = "PublicView";
		public const string PROP_MODIFICATION_COUNT = "ModificationCount";
		public const string PROP_DOCUMENT_TYPE = "DocumentType";
		public const string PROP_DOCUMENT_TAGS = "Tags";
		public const string PROP_REPLACE_DOCUMENT_ID = "ReplaceDocumentId";
		public const string PROP_READ_ONLY_REVIEW_ZONE = "ReadOnly";
		public const string PROP_ATTACHEMENT_DOCUMENT_ID = "AttachDocumentId";
		public const string PROP_ATTACHEMENT_DOCUMENT_NAME = "AttachFileName";
		public const string PROP_SERVICE_ID = "ServiceId";
		public const string PROP_DELETED = "Deleted";
		public const string PROP_LOCALIZE_EXT = "SC_";
		public const string PROP_GENERATE_DATE = "GenerateDate";
		public const string PROP_GENERATE_DOCUMENT_TITLE = "GenDocTitle";
		public const string PROP_TEMPLATE_DOCUMENT_ID = "TemplateDocumentId";
		public const string PROP_TEMPLATE_DOCUMENT_TITLE = "TemplateDocumentTitle";
		public const string PROP_TEMPLATE_DOCUMENT_ALWAYSCREATEREVIEW = "AlwaysCreateReview";
		public const string PROP_GENERATE_DOCUMENT_AUDIT_ID = "GenDocAuditId";
		public const string PROP_FRAGMENT_DOCUMENT_ID = "FragmentDocumentId";
		public const string PROP_FRAGMENT_DOCUMENT_TITLE = "FragmentDocumentTitle";
		public const string PROP_PUBLISH_STATUS = "PublishStatus";
		public const string PROP_MANAGER_DELEGATOR = "ManagerDelegator";
		public const string PROP_DELEGATED_BY = "DelegatedBy";
		public const string PROP_DISABLED_FEATURE_FLAGS = "DisabledFeatureFlags";
		public const string PROP_HELP_URL = "HelpURL";
		public const string PROP_USER_TYPE = "UserType";
		public const string PROP_LIKES = "Likes";
		public const string PROP_IS_CLONE = "IsClone";
		public const string PROP_SUB_REVIEW_PARENT_ID = "SubReviewParentId";
		public const string PROP_PUBLISH_TO_MASTER = "PublishToMaster";
		public const string PROP_SUB_REVIEW_COMMENT_ID = "SubReviewCommentId";
		public const string PROP_ALLOW_OVERRIDE = "AllowOverride";
		public const string PROP_LINEAGE = "Lineage";
		public const string PROP_PARENT_REVIEWTYPE_ID = "ParentReviewTypeId";
		public const string PROP_REVIEWTYPE_NAME = "ReviewTypeName";
		public const string PROP_REVIEWTYPE_ID = "ReviewTypeId";
		public const string PROP_REVIEWFLOW = "ReviewFlow";
		public const string PROP_PARENT_LICENSE_FILE_ID = "ParentLicenseFileId";
		public const string PROP_LICENSE_DETAILS_XML = "LicenseDetailsXml";
		public const string PROP_MERGED_COMMENT_ID = "MergedCommentId";
		public const string PROP_ADVANCED_SETTING = "AdvancedSetting";
		public const string PROP_PCC_GUID = "PccGuid";
		public const string PROP_SUBTEAM = "Subteam";
		public const string PROP_REVIEW_TYPE_DESCRIPTION = "ReviewTypeDescription";
		public const string PROP_REVIEW_FLOW = "ReviewFlow";
		public const string PROP_IS_ENABLED = "IsEnabled";
		public const string PROP_DEFAULT_ROLE_FOR_ZONE = "DefaultRoleForZone";
		public const string PROP_IS_EDIT_IN_WORD_ENABLED = "IsEditInWordEnabled";
		public const string PROP_EDIT_IN_WORD_STATUS = "EditInWordStatus";
		public const string PROP_IS_CONTRIBUTOR = "IsContributor";
		public const string PROP_CHECK_OUT = "CheckOut";
		public const string PROP_CAPACITY = "Capacity";
		public const string PROP_OPINION = "Opinion";
		public const string PROP_PUBLIC = "IsPublic";
		public const string PROP_NAME = "Name";
		public const string PROP_SEQUENCE = "Sequence";
		public const string PROP_IS_MANDATORY = "IsMandatory";
		public const string PROP_REVIEW_METRICS_TYPE = "Type";
		public const string PROP_REVIEW_METRICS_DEFINITION = "Definition";
		public const string PROP_REVIEW_METRICS_VALUE = "MetricsValue";
		public const string PROP_REVIEWMETRICS_ID = "ReviewMetricsId";
		public const string PROP_PARENT_PARAGRAPH_ID = "ParentParagraphId";
		public const string PROP_PARAGRAPH_VIEW_HTML = "ParagraphViewHtml";
		public const string PROP_PARAGRAPH_EDIT_HTML = "ParagraphEditHtml";
		public const string PROP_POSITION = "Position";
		public const string PROP_PARAGRAPH_TYPE = "ParagraphType";
		public const string PROP_SOURCE_PARAGRAPH_ID = "SourceParagraphId";
		public const string PROP_LAST_PARAGRAPH_NUMBER = "LastParagraphNumber";
		public const string PROP_PARAGRAPH_NUMBER = "ParagraphNumber";

		/// <summary>
		/// Lazily filled by LoadStatusCodes and then kept for the life of this instance; nothing
		/// here clears or reloads it.
		/// </summary>
		private IList<StatusCode> _allStatusCodes;

		/// <summary>
		/// Copies the DataStore and RdbManager out of the BSManager once, so later changes to those
		/// BSManager properties are not seen by this instance.
		/// </summary>
		public BusinessObjectManager(BSManager bsMgr)
		{
			_bsMgr = bsMgr;
			_dataStore = _bsMgr.DataStore;
			_rdbMgr = _bsMgr.RdbManager;
		}

		/// <summary>
		/// Leaves the BSManager, DataStore and RdbManager unset, so any member that queries the
		/// database throws a NullReferenceException on an instance built this way.
		/// </summary>
		public BusinessObjectManager()
		{
		}
		public BSManager BSManager
		{
			get
			{
				return _bsMgr;
			}
		}
		/// <summary>
		/// Creates a BusinessObject of the specified type. This method should
		/// only be used for new objects that do not already exist in the database.
		/// The type specified is a type which derives from BusinessObject.
		/// The new BusinessObject will not automatically be saved to the database.
		/// </summary>
		public BusinessObject CreateBusinessObject(Type type)
		{
			// The cast throws InvalidCastException if the type does not derive from
			// BusinessObject, and Activator needs a public parameterless constructor. RecordType
			// is read before init, so it must not depend on the bound record.
			BusinessObject bo = (BusinessObject) (Activator.CreateInstance(type));
			DataRecord rec = _dataStore.CreateRecord(bo.RecordType);
			// Binding the record to this manager lets the object reach the manager later; the
			// record exists only in memory until saved.
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Generic version of CreateBusinessObject(Type type).
		/// </summary>
		public T CreateBusinessObject<T>() where T : BusinessObject, new()
		{
			T bo = new T();
			DataRecord rec = _dataStore.CreateRecord(bo.RecordType);
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Creates a BusinessObject of the specified type with the given object Id.
		/// This method should only be used for new objects that do not already exist in the database.
		/// The type specified is a type which derives from BusinessObject.
		/// The new BusinessObject will not automatically be saved to the database.
		/// </summary>
		public BusinessObject MakeBlankBusinessObject(Type type, int objectId)
		{
			BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));
			// Unlike CreateRecord, the blank record is given the caller's objectId up front, so
			// the caller must pick an id that does not collide with an existing row.
			DataRecord rec = _dataStore.MakeBlankRecord(bo.RecordType, objectId);
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Generic version of MakeBlankBusinessObject(type, objectId).
		/// </summary>
		public T MakeBlankBusinessObject<T>(int objectId) where T : BusinessObject, new()
		{
			T bo = new T();
			DataRecord rec = _dataStore.MakeBlankRecord(bo.RecordType, objectId);
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Gets the BusinessObject of the specified type with the given object id from the database.
		/// </summary>
		public virtual BusinessObject GetBusinessObject(RdbTransaction trans, Type type, int objectId)
		{
			BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));
			DataRecord rec = _dataStore.GetRecord(trans, bo.RecordType, objectId);
			// No matching row gives null, not an exception, so callers must check for null before
			// use.
			if (rec == null)
			{
				return null;
			}
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Generic version of GetBusinessObject(type, objectId).
		/// </summary>
		public virtual T GetBusinessObject<T>(RdbTransaction trans, int objectId) where T : BusinessObject, new()
		{
			T bo = new T();
			DataRecord rec = _dataStore.GetRecord(trans, bo.RecordType, objectId);
			if (rec == null)
			{
				return null;
			}
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Gets the BusinessObject of the specified type with the given generic where clause from the database.
		/// </summary>
		public virtual BusinessObject GetBusinessObject(RdbTransaction trans, Type type, string whereClause)
		{
			BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));
			// The where clause is passed through unchanged, so it must name columns of this record
			// type's table; if several rows match, the DataStore decides which record comes back.
			DataRecord rec = _dataStore.GetRecord(trans, bo.RecordType, whereClause);
			if (rec == null)
			{
				return null;
			}
			bo.init(this, rec);
			return bo;
		}

		/// <summary>
		/// Converts a seq of BusinessObjects to a list of DTOs.
		/// </summary>
		public static IList<T> BusinessObjectsToDtos<T>(IEnumerable<BusinessObject> objects)
		{

			// ToList forces the conversion immediately. Cast throws InvalidCastException as soon
			// as any object's DTO is not a T.
			return objects.Select(o => o.GetDto()).Cast<T>().ToList();
		}

		/// <summary>
		/// Converts a list of DataRecord objects into a list of BusinessObject objects.
		/// </summary>
		public virtual IList<T> RecordListToObjectList<T>(IList<DataRecord> records) where T : BusinessObject
		{
			// Each record gets a fresh T through Activator, so T needs a public parameterless
			// constructor even though the constraint does not demand new(). An empty input list
			// gives an empty result.
			List<T> business_objects = new List<T>();
			foreach(DataRecord rec in records)
			{
				T bo = Activator.CreateInstance<T>();
				bo.init(this, rec);
				business_objects.Add(bo);
			}

			return business_objects;
		}

		public XmlElement ObjectListToXml<T>(IList<T> objects, XmlDocument doc,
											 string topElementName, string eachElementName) where T : BusinessObject
		{
			// CreateElement only creates the node; the returned element is not attached to doc, so
			// the caller must append it where it belongs. Each object contributes one child named
			// eachElementName, in list order.
			XmlElement topElement = doc.CreateElement(topElementName);
			foreach (T obj in objects)
			{
				topElement.AppendChild(obj.GetAsXml(doc, eachElementName));
			}

			return topElement;
		}

		/// <summary>
		/// Gets the EditVersion BusinessObject with the given id.
		/// </summary>
		public BusinessObject GetEditVersion(RdbTransaction trans, Type type, int editVersionId)
		{
			BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));
			// Filters on the primary key, so at most one row is expected; the descending order
			// only matters if several rows come back, and then the first one is used.
			IList<DataRecord> list = _dataStore.GetRecordList(trans, bo.RecordType,
				"ObjectId=" + editVersionId.ToString(),
				new OrderByElement[] { new OrderByElement("T_EditVersion.ObjectId", OrderByElement.Direction.DESCENDING) });
			if (list.Count == 0)
			{
				return null;
			}
			bo.init(this, list[0]);
			return bo;
		}

		/// <summary>
		/// Gets the last version of an EditVersion BusinessObject for the given edit.
		/// </summary>
		public BusinessObject GetLastEditVersion(RdbTransaction trans, Type type, int editId)
		{
			BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));
			// All versions of the edit are returned newest-id-first, so list[0] is the version
			// with the highest ObjectId. For example, versions 101, 105 and 103 of edit 9 yield
			// 105.
			IList<DataRecord> list = _dataStore.GetRecordList(trans, bo.RecordType,
				"EditId=" + editId.ToString(),
				new OrderByElement[] { new OrderByElement("T_EditVersion.ObjectId", OrderByElement.Direction.DESCENDING) });
			if (list.Count == 0)
			{
				return null;
			}
			bo.init(this, list[0]);
			return bo;
		}

		/// <summary>
		/// Gets the list of Business Objects resulting from running the specified query.
		/// This call can be used to list all the comments for a document where:
		/// 
		/// recordType is "Comment"
		/// tableAlias is "p"
		/// fromClause is "T_Comment p,T_Paragraph d"
		/// whereClause is "d.DocumentId=1940755154 AND c.ParagraphId=d.ObjectId"
		/// </summary> 
		public virtual IList<T> GetObjectList<T>(RdbTransaction trans, string recordType, string tableAlias, string fromClause,
			string whereClause, OrderByElement[] orderByClause)  where T : BusinessObject
		{
			// The from clause and where clause are passed through unchanged, so the aliases they
			// use must agree with tableAlias.
			IList<DataRecord> recList = _dataStore.GetRecordList(trans, recordType, tableAlias, fromClause, whereClause, orderByClause);
            return RecordListToObjectList<T>(recList);
		}

		/// <summary>
		/// Gets a hashtable of Business Objects resulting from running the specified query.
		/// Sample use is for list of workgroupmembers who are contributors so that can work out 
		/// if to overwrite their role when merging.
		///     hash = _bsMgr.BusinessObjectManager.GetObjectDict(null, "WorkgroupMember", typeof(WorkgroupMember), "wm", "T_WorkgroupMember wm",
		///							string.Format(CultureInfo.InvariantCulture, "wm.WorkgroupId = {0} AND wm.IsContributor=1", targetReview.WorkgroupId),
		///							null,
		///							"SubjectId"
		///							);
		///		IDictionary resultDict = _bsMgr.WorkgroupMemberDA.ListDistListMembers(trans, objectId, type, tableAlias, fromClause,
		///			string.Format(CultureInfo.InvariantCulture, "r.DistListId = {0} AND de.SubjectId = s.ObjectId AND wm.SubjectId=s.ObjectId AND wm.WorkgroupId = {1} ", objectId, refObjectId),
		///			"de.DistListId");
		/// </summary> 
		public virtual IDictionary GetObjectDict(RdbTransaction trans, string recordType,  Type type,
			string tableAlias, string fromClause, string whereClause, string indexProperty)
		{
			// Each DataRecord is wrapped as the given type while keeping the dictionary key
			// produced by the DataStore, so callers can look objects up by the value of
			// indexProperty.
			IDictionary recList = _dataStore.GetRecordDict(trans, recordType, tableAlias, fromClause, 
				whereClause, indexProperty);

			IDictionary botObjects = new Hashtable();
			foreach (DictionaryEntry rec in recList)
			{
				BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));

				bo.init(this, (DataRecord)rec.Value);
				botObjects[rec.Key] = bo;
			}

			return botObjects;
		}

		public IList<Document> ListDocuments(RdbTransaction trans, 
											 int workgroupId)
		{
			// Builds, for workgroup 12, "ReviewId=<NO_REVIEW> AND WorkgroupId=12 AND (Deleted= 0
			// OR Deleted IS NULL)". The NULL test makes rows with no Deleted flag count as not
			// deleted. Results are sorted by Title.
			StringBuilder whereClause = new StringBuilder();

			whereClause.Append(PROP_REVIEW_ID).Append("=").Append(Reviews.NO_REVIEW);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_WORKGROUP_ID).Append("=").Append(workgroupId);
            whereClause.Append(" AND (").Append(PROP_DELETED).Append("= 0");
            whereClause.Append(" OR ").Append(PROP_DELETED).Append(" IS NULL)");

			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_DOCUMENT, whereClause.ToString(),
				new OrderByElement[] { new OrderByElement(PROP_TITLE, OrderByElement.Direction.ASCENDING) });
			return RecordListToObjectList<Document>(recList);
		}

		public IList<Document> ListDocuments(RdbTransaction trans, 
											 int workgroupId, int folderId)
		{
			// Same filter as the workgroup-only overload plus FolderId, so only documents directly
			// in that folder match; documents in other folders of the workgroup are excluded.
			StringBuilder whereClause = new StringBuilder();

			whereClause.Append(PROP_REVIEW_ID).Append("=").Append(Reviews.NO_REVIEW);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_WORKGROUP_ID).Append("=").Append(workgroupId);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_FOLDER_ID).Append("=").Append(folderId);
            whereClause.Append(" AND (").Append(PROP_DELETED).Append("= 0");
            whereClause.Append(" OR ").Append(PROP_DELETED).Append(" IS NULL)");

			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_DOCUMENT, whereClause.ToString(),
				new OrderByElement[] { new OrderByElement(PROP_TITLE, OrderByElement.Direction.ASCENDING) });
			return RecordListToObjectList<Document>(recList);
		}

		public IList<Document> ListRecycleBinDocuments(RdbTransaction trans,
			int workgroupId, int folderId)
		{
			// The recycle bin is the reverse of ListDocuments: only rows with Deleted exactly 1
			// match, so a NULL Deleted never appears here.
			StringBuilder whereClause = new StringBuilder();

			whereClause.Append(PROP_REVIEW_ID).Append("=").Append(Reviews.NO_REVIEW);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_WORKGROUP_ID).Append("=").Append(workgroupId);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_FOLDER_ID).Append("=").Append(folderId);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_DELETED).Append("=1");

			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_DOCUMENT, whereClause.ToString(),
				new OrderByElement[] { new OrderByElement(PROP_TITLE, OrderByElement.Direction.ASCENDING) });
			return RecordListToObjectList<Document>(recList);
		}

		public IList<Document> ListRecycleBinDocuments(RdbTransaction trans,
			int workgroupId)
		{
			// Like the folder overload but across every folder of the workgroup.
			StringBuilder whereClause = new StringBuilder();

			whereClause.Append(PROP_REVIEW_ID).Append("=").Append(Reviews.NO_REVIEW);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_WORKGROUP_ID).Append("=").Append(workgroupId);
			whereClause.Append(" AND ");
			whereClause.Append(PROP_DELETED).Append("=1");

			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_DOCUMENT, whereClause.ToString(),
				new OrderByElement[] { new OrderByElement(PROP_TITLE, OrderByElement.Direction.ASCENDING) });
			return RecordListToObjectList<Document>(recList);
		}

		public IList<StatusCode> ListStatusCodes()
		{
			// The first call pays for a database read; later calls return the same cached list
			// instance, so callers sharing it should not modify it.
			LoadStatusCodes();
			return _allStatusCodes;
		}
		/// <summary>
		/// Double-checked locking: the outer test skips the lock once loaded, and the inner test
		/// stops a second thread that waited on the lock from querying again. The query runs with
		/// no transaction and a null where clause, so every StatusCode row is loaded.
		/// </summary>
		private void LoadStatusCodes()
		{
			if (_allStatusCodes == null)
			{
				lock (this)
				{
					if (_allStatusCodes == null)
					{
						IList<DataRecord> recList = _dataStore.GetRecordList(null,
							RECORD_TYPE_STATUS_CODE, null);

						_allStatusCodes = RecordListToObjectList<StatusCode>(recList);
					}
				}
			}
		}

		public IList<DistEntry> ListDistEntries(LoginContext loginContext, RdbTransaction trans, 
			int distListId, bool showInactiveUsers, ObjectType refObjectType, int refObjectId,
			string requiredRight = "")
		{
			// For list 40 with inactive users hidden this starts as "de.DistListId = 40 AND
			// s.ObjectId = de.SubjectId AND s.Active=1". The same clause is reused by both queries
			// below, so it may only use the aliases s, de and wm.
			string whereClause = "de.DistListId = " + distListId.ToString() + " AND " + 
					"s.ObjectId = de.SubjectId";
			if (!showInactiveUsers)
			{
				whereClause += " AND s.Active=1 ";
			}

			// Check if List of Members for a taskgroup and restrict list, otherwise add workgroupmember role to see if pick administrator
			if (refObjectType == ObjectType.WORKGROUP && refObjectId > 0)
			{
				whereClause += (" AND wm.WorkgroupId = " + refObjectId + " AND " + 
					"s.ObjectId = wm.SubjectId "); 
			}
			else
			{
				whereClause += " AND " + 
					"s.ObjectId = wm.SubjectId "; 
			}

			IList<DataRecord> recList;
			// The main records change with the target. For a workgroup they are DistEntry rows
			// ordered by name then role; otherwise they are WorkgroupMember rows ordered by name.
			// The tables listed in fromClause are the other two of the three aliases.
			if (refObjectType == ObjectType.WORKGROUP)
			{
				recList = _dataStore.GetRecordList(trans, 
					RECORD_TYPE_DISTENTRY, "de", "T_Subject s,T_WorkgroupMember wm", 
					whereClause,
					new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING),
					new OrderByElement("wm.WorkgroupRole", OrderByElement.Direction.ASCENDING) });

			}
			else
			{
				recList = _dataStore.GetRecordList(trans, 
					RECORD_TYPE_WORKGROUPMEMBER, "wm", "T_Subject s,T_DistEntry de",
					whereClause,
					new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING) });
			}

			// Loads the subjects matched by the same filter, so each returned entry can be given
			// its Subject without a query per row.
			IDictionary userDict = _dataStore.GetRecordDict(trans,
				RECORD_TYPE_SUBJECT, "s", "T_DistEntry de,T_WorkgroupMember wm", 
				whereClause, null);

			// ToDictionary throws ArgumentException if two subject records share an ObjectId.
			var subjects = userDict.Cast<DictionaryEntry>().
				Select(rec =>  
					{ var s = new Subject(); s.init(this, (DataRecord)rec.Value); return s; } ).ToDictionary(s => s.ObjectId);

			// GetOwnerId returns a non-zero owner only for reviews, so the rights filter below
			// only applies when distributing to a review.
			var ownerId = GetOwnerId(loginContext, refObjectType, refObjectId);

			// A bit dodgy but our only option to work around problem of not knowing what review we are distributing to 
			// if it is a task list or a subreview, so need to get its workgroupid.
			int workgroupId = int.MinValue;
			// Stays int.MinValue unless the target is a workgroup. The fetcher is built once per
			// call and shared by every rights check in the loop.
			if (refObjectType == ObjectType.WORKGROUP)
			{
				workgroupId = refObjectId;
			}

			ISubjectWorkgroupMemberFetcher subjectWorkgroupMemberFetcher =
				new SubjectWorkgroupMemberFetcherWithCache(this._bsMgr.PermissionSets, this._bsMgr , workgroupId, subjects.Values);

			// Filter in code only needed when need to check for taskgroup role for owner
			bool allowed;
			var entrysToRemove = new List<DistEntry>();
			foreach (DataRecord rec in recList)
			{
				allowed = true;
				// A blank requiredRight, or no owner, keeps every row.
				if (!string.IsNullOrWhiteSpace(requiredRight) && ownerId > 0)
				{
					allowed = HasOwnerOrAuthorRight(loginContext, rec, ownerId, requiredRight, subjectWorkgroupMemberFetcher);
				}
				// Only include as an entry if not the owner as owner gets picked above.
				if (allowed)
				{
					var entry = new DistEntry();
					entry.init(this, rec);
					// The indexer throws KeyNotFoundException if an entry's SubjectId is missing
					// from the subjects loaded above.
					entry.Subject = subjects[entry.SubjectId];
					entrysToRemove.Add(entry);
				}
			}
			return entrysToRemove;		
		}

		public IList<PermissionSet> ListPermissionSets()
		{
			IList<DataRecord> recList = _dataStore.GetRecordList(null,
				RECORD_TYPE_PERMISSION_SET, null);
			return RecordListToObjectList<PermissionSet>(recList);
		}

		/// <summary>
		/// Normalises an email address filter (to get approximately matching email addresses).
		/// 
		/// 1. Replaces * with % (as needed by SQL)
		/// 2. Adds single quotes for SQL.
		/// </summary>
		private string AddLikeOperators(string emailAddress)
		{
			// The pattern is quoted by AddQuotes after * is turned into %, so "*@example.org"
			// becomes a quoted "%@example.org" for a LIKE comparison.
			return _bsMgr.RdbManager.AddQuotes(emailAddress.Replace('*', '%'));
		}

		/// <summary>
		/// Used on DistList screen to only list entries (user/groups) for whom we have check out rights.
		/// 
		/// Taskgroup owners are excluded.
		/// 
		/// </summary>
		internal bool HasOwnerOrAuthorRight(LoginContext loginContext, DataRecord rec, int ownerId, string requiredRight,
			ISubjectWorkgroupMemberFetcher subjectWorkgroupMemberFetcher)
		{
			// The record is read as a WorkgroupMember to get WorkgroupRole and SubjectId.
			WorkgroupMember wm = new WorkgroupMember();
            wm.init(this, rec);
			var hasRight = false;
			// Could not GetDtoList might be a security member
			if (wm.WorkgroupRole == null || wm.WorkgroupRole.Trim() == string.Empty)
			{
				var securityMemberPermissionsFlags = 
					new HashSet<string>(_bsMgr.AuthorizationManager.GetTaskGroupPermissions(loginContext, wm.SubjectId, subjectWorkgroupMemberFetcher));
				if (securityMemberPermissionsFlags.Count > 0)
				{
					hasRight = securityMemberPermissionsFlags.Contains(requiredRight);
				}
			}
			else
			{
				// A non-blank role is matched by a case-insensitive substring test. For example,
				// role "Author" and requiredRight "author" compare "AUTHOR" with "AUTHOR" and
				// pass.
				hasRight = wm.WorkgroupRole.ToUpper(CultureInfo.InvariantCulture).Contains(requiredRight.ToUpper(CultureInfo.InvariantCulture));
			}
			// The owner is always excluded, whatever rights they hold.
			if (ownerId == wm.SubjectId || !hasRight)
			{
				return false;
			}
			return true;
		}

		internal int GetOwnerId(LoginContext loginContext, ObjectType refObjectType, int refObjectId)
		{
			// Any type other than REVIEW returns 0, which callers treat as "no owner".
			int ownerId = 0;

			if (refObjectType == ObjectType.REVIEW)
			{
				ReviewDTO review = _bsMgr.GetReview(loginContext, refObjectId);
				ownerId = review.OwnerId;
			}
			return ownerId;
		}

		public IList<EmailQueueEntry> ListReviewEmailQueue(int reviewId)
		{
			StringBuilder whereClause = new StringBuilder();

			// For review 7 this gives "q.QueueEntryType='SendEmail' AND q.StringParam2='Review'
			// AND q.ReviewId=7", assuming AddQuotes wraps the value in single quotes.
			whereClause.Append("q.").Append(PROP_QUEUE_ENTRY_TYPE).
				Append("=").Append(_rdbMgr.AddQuotes("SendEmail"));
			whereClause.Append(" AND q.").Append(PROP_STRING_PARAM2).
				Append("=").Append(_rdbMgr.AddQuotes(RECORD_TYPE_REVIEW));
			whereClause.Append(" AND q.").Append(PROP_REVIEW_ID).
				Append("=").Append(reviewId);

			IList<DataRecord> recList = _dataStore.GetRecordList(null,
				RECORD_TYPE_QUEUE_ENTRY, "q", null, whereClause.ToString(), 
				new OrderByElement[] { new OrderByElement("q.DueDate", OrderByElement.Direction.ASCENDING) }); 

			// The subject join is appended only after the queue query has run, because that query
			// has no s alias. The extended clause then loads every subject that is the SubjectId
			// or IntParam1 of a matching entry.
			whereClause.Append(" AND (s.ObjectId = q.SubjectId OR s.ObjectId = q.IntParam1)");

			IDictionary userDict = _dataStore.GetRecordDict(null,
				RECORD_TYPE_SUBJECT, "s", "T_QueueEntry q", whereClause.ToString(),null);

			List<EmailQueueEntry> list = new List<EmailQueueEntry>();
			foreach(DataRecord rec in recList)
			{
				EmailQueueEntry entry = new EmailQueueEntry();
				entry.init(this, rec);
				// An id of 0 means no recipient or sender, so no lookup is made. A non-zero id
				// whose subject was not loaded gives a null record to init.
				if (entry.RecipientId != 0)
				{
					Subject recipient = new Subject();
					recipient.init(this, (DataRecord)userDict[entry.RecipientId]);
					entry.Recipient = recipient;
				}
				if (entry.SenderId != 0)
				{
					Subject sender = new Subject();
					sender.init(this, (DataRecord)userDict[entry.SenderId]);
					entry.Sender = sender;
				}

				list.Add(entry);
			}

			return list;
		}
		
		public IList<EmailQueueEntry> ListAdminEmailQueue()
		{
			StringBuilder whereClause = new StringBuilder();

			// The same flow as ListReviewEmailQueue, but it selects admin emails of any review and
			// applies no ordering.
			whereClause.Append("q.").Append(PROP_QUEUE_ENTRY_TYPE).
				Append("=").Append(_rdbMgr.AddQuotes("SendEmail"));
			whereClause.Append(" AND q.").Append(PROP_STRING_PARAM2).
				Append("=").Append(_rdbMgr.AddQuotes("Admin"));

			IList<DataRecord> recList = _dataStore.GetRecordList(null,
				RECORD_TYPE_QUEUE_ENTRY, "q", null, whereClause.ToString(),	null); 

			// Appended after the queue query for the same reason as in ListReviewEmailQueue: the
			// first query has no s alias.
			whereClause.Append(" AND (s.ObjectId = q.SubjectId OR s.ObjectId = q.IntParam1)");

			IDictionary userDict = _dataStore.GetRecordDict(null,
				RECORD_TYPE_SUBJECT, "s", "T_QueueEntry q", whereClause.ToString(),null);

			List<EmailQueueEntry> list = new List<EmailQueueEntry>();
			foreach(DataRecord rec in recList)
			{
				EmailQueueEntry entry = new EmailQueueEntry();
				entry.init(this, rec);
				if (entry.RecipientId != 0)
				{
					Subject recipient = new Subject();
					recipient.init(this, (DataRecord)userDict[entry.RecipientId]);
					entry.Recipient = recipient;
				}
				if (entry.SenderId != 0)
				{
					Subject sender = new Subject();
					sender.init(this, (DataRecord)userDict[entry.SenderId]);
					entry.Sender = sender;
				}

				list.Add(entry);
			}

			return list;
		}

		public IList<QueueEntry> ListPurgeRecycleDocumentQueue(RdbTransaction trans)
		{
			StringBuilder whereClause = new StringBuilder();

			// Selects every queue entry of type PurgeRecycledDocument, in whatever order the
			// database returns them.
			whereClause.Append("q.").Append(PROP_QUEUE_ENTRY_TYPE).
				Append("=").Append(_rdbMgr.AddQuotes("PurgeRecycledDocument"));

			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_QUEUE_ENTRY, "q", null, whereClause.ToString(), null);	
			
			List<QueueEntry> list = new List<QueueEntry>();
			foreach(DataRecord rec in recList)
			{
				QueueEntry entry = new QueueEntry();
				entry.init(this, rec);
				list.Add(entry);
			}

			return list;
		}

		public IList<QueueEntry> ListPurgeRecycleAuthorQueue(RdbTransaction trans)
		{
			StringBuilder whereClause = new StringBuilder();

			// Same as ListPurgeRecycleDocumentQueue but for PurgeRecycledCompose entries.
			whereClause.Append("q.").Append(PROP_QUEUE_ENTRY_TYPE).
				Append("=").Append(_rdbMgr.AddQuotes("PurgeRecycledCompose"));

			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_QUEUE_ENTRY, "q", null, whereClause.ToString(), null);	
			
			List<QueueEntry> list = new List<QueueEntry>();
			foreach(DataRecord rec in recList)
			{
				QueueEntry entry = new QueueEntry();
				entry.init(this, rec);
				list.Add(entry);
			}

			return list;
		}

		public IList<QueueEntry> ListPurgeRecycledReviewQueue(RdbTransaction trans)
		{
			List<QueueEntry> list = new List<QueueEntry>();
			StringBuilder whereClause = new StringBuilder();

			// Same shape again, for PurgeRecycledReview entries.
			whereClause.Append("q.").Append(PROP_QUEUE_ENTRY_TYPE).
				Append("=").Append(_rdbMgr.AddQuotes("PurgeRecycledReview"));
			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
				RECORD_TYPE_QUEUE_ENTRY, "q", null, whereClause.ToString(), null);	

			foreach(DataRecord rec in recList)
			{
				QueueEntry entry = new QueueEntry();
				entry.init(this, rec);
				list.Add(entry);
			}

			return list;
		}

		#region new copy methods

		public IList<Document> GetNextDocumentInSequence(RdbTransaction trans, int CurrentDocumentId, int SequenceChanges)
		{
			StringBuilder whereClause = new StringBuilder();
			// Both subqueries read the current document's row: one for its ReviewId, one for its
			// DocSequence plus the offset. With sequence 3 and SequenceChanges -1 this matches
			// documents in the same review at sequence 2. The result can be empty at either end of
			// the sequence, or hold more than one document if sequences repeat.
			whereClause.Append(PROP_REVIEW_ID).Append(" = ").Append("(")
				.Append("SELECT ").Append(PROP_REVIEW_ID).Append(" FROM ").Append("T_").Append(BusinessObjectManager.RECORD_TYPE_DOCUMENT).Append(" d ")
				.Append(" WHERE ").Append(PROP_OBJECT_ID).Append(" = ").Append(CurrentDocumentId).Append(")")
				.Append(" AND ").Append(PROP_DOC_SEQUENCE).Append(" = ").Append("(").Append("SELECT ")
				.Append(PROP_DOC_SEQUENCE).Append(" + ").Append(SequenceChanges).Append(" ")
				.Append("FROM ").Append("T_").Append(BusinessObjectManager.RECORD_TYPE_DOCUMENT).Append(" d ")
				.Append("WHERE ").Append(PROP_OBJECT_ID).Append(" = ").Append(CurrentDocumentId).Append(")");
			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
			   BusinessObjectManager.RECORD_TYPE_DOCUMENT, whereClause.ToString(), null);

			return RecordListToObjectList<Document>(recList);


		}
		public IList<Document> GetNextDocumentListInSequence(RdbTransaction trans, int CurrentDocumentId, int SequenceChanges)
		{
			StringBuilder whereClause = new StringBuilder();
			// Matches every document in the same review whose DocSequence is at least the current
			// one plus 1, sorted ascending. With the current document at sequence 3 this returns
			// sequences 4, 5 and on.
			whereClause.Append(PROP_REVIEW_ID).Append(" = ").Append("(")
				.Append("SELECT ").Append(PROP_REVIEW_ID).Append(" FROM ").Append("T_").Append(BusinessObjectManager.RECORD_TYPE_DOCUMENT).Append(" d ")
				.Append(" WHERE ").Append(PROP_OBJECT_ID).Append(" = ").Append(CurrentDocumentId).Append(")")
				.Append(" AND ").Append(PROP_DOC_SEQUENCE).Append(" >= ").Append("(").Append("SELECT ")
				.Append(PROP_DOC_SEQUENCE).Append(" + 1 ").Append(" ")
				.Append("FROM ").Append("T_").Append(BusinessObjectManager.RECORD_TYPE_DOCUMENT).Append(" d ")
				.Append("WHERE ").Append(PROP_OBJECT_ID).Append(" = ").Append(CurrentDocumentId).Append(")");
			IList<DataRecord> recList = _dataStore.GetRecordList(trans,
			   BusinessObjectManager.RECORD_TYPE_DOCUMENT, whereClause.ToString(), new OrderByElement[] { new OrderByElement(PROP_DOC_SEQUENCE, OrderByElement.Direction.ASCENDING) });

			return RecordListToObjectList<Document>(recList);


		}

		public int[] ListCommentIds(RdbTransaction trans, int documentId)
		{
			var paragraphIds = new List<int>();
			var whereClause = new StringBuilder();

			// Builds, for document 5, "SELECT ObjectId FROM T_Comment c WHERE DocumentId = 5" and
			// runs it directly rather than through the DataStore, so no comment objects are built.
			whereClause.Append("SELECT ").Append(PROP_OBJECT_ID).Append(" FROM ").Append("T_").Append(BusinessObjectManager.RECORD_TYPE_COMMENT).Append(" c ")
				.Append(" WHERE ").Append(PROP_DOCUMENT_ID)
				.Append(" = ").Append(documentId);

			RdbSelect select = _rdbMgr.GetSelect(trans, whereClause.ToString());
			try
			{
				while (select.Reader.Read())
				{
					// Column 0 must be a 32-bit integer, or GetInt32 throws.
					int id = select.Reader.GetInt32(0);
					paragraphIds.Add(id);
				}
			}
			finally
			{
				// The finally block closes the select even when reading throws, so the reader is
				// not left open.
				_rdbMgr.CloseSelect(select);
			}
			// Distinct drops repeated ids and keeps first-seen order.
			return paragraphIds.Distinct().ToArray();
		}
		#endregion

		public int GetCount(RdbTransaction trans, Type type, string whereClause)
		{
			// The instance is built only to learn its RecordType; the count itself comes from the
			// DataStore using the caller's where clause.
			BusinessObject bo = (BusinessObject)(Activator.CreateInstance(type));
			return _dataStore.CountRecords(trans, bo.RecordType, whereClause);
		}
	}

}
