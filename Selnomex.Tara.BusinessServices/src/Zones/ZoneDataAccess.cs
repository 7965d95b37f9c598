/*
 * Reads and writes edits, their versions and their role assignments, always inside a
 * caller-supplied RdbTransaction that every method takes and passes on. Single objects are loaded
 * by id through BusinessObjectManager and turned into DTOs. Lists are fetched as DataRecords from
 * DataStore with a where clause built from a list-parameter DTO, wrapped in business objects and
 * then converted. ListExtendedEditRoles instead runs one hand-built SQL join through RdbManager
 * and fills DTOs straight from the reader. Save methods update an existing object or create a new
 * one, and delete methods look the object up first and do nothing when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Zones
{
	//
	// The DataAccess class for the Review business objects. You should use this class for all data
	// access within your business object class and for queries within the bloc itself.
	//
    public class ZoneDataAccess : IZoneDataAccess
    {
        /// <summary>
        /// The three collaborators are set by the constructor but have public setters.
        /// BusinessObjectManager loads, creates and converts business objects, DataStore fetches
        /// filtered records by object type, and RdbManager runs raw SQL and quotes literals for it.
        /// </summary>
        public BusinessObjectManager BusinessObjectManager { get; set; }
        public DataStore DataStore { get; set; }
        public RdbManager RdbManager { get; set; }

        public ZoneDataAccess(BusinessObjectManager businessObjectManager, DataStore dataStore, RdbManager rdbManager)
        {
            BusinessObjectManager = businessObjectManager;
            DataStore = dataStore;
            RdbManager = rdbManager;
        }
        #region Edit

        /// <summary>
        /// Returns null when no edit has that id, because the null-conditional skips GetDto, and
        /// also when the DTO is not an EditDTO.
        /// </summary>
        public EditDTO GetEdit(RdbTransaction trans, int editId)
        {
            return GetEditObject(trans, editId)?.GetDto() as EditDTO;
        }

        /// <summary>
        /// Returns the edit serialized under the given element name, or null when no edit has that
        /// id.
        /// </summary>
        public XElement GetEditAsXml(RdbTransaction trans, int editId, string elementName)
        {
            return GetEditObject(trans, editId)?.GetAsXml(elementName);
        }

    public IList<EditDTO> ListEdits(RdbTransaction trans, ListEditDTO listEditParams)
        {
            string fromClause;
            string whereClause;
            // Both clauses come back together: the where clause names T_EditVersion columns
            // exactly when the from clause is non-null.
            BuildListEditStrings(listEditParams, out fromClause, out whereClause);

            // The column is qualified with T_Edit so the same ordering works in both query shapes
            // below.
            OrderByElement[] orderByElements ={ new OrderByElement("T_Edit.StartParagraphId", OrderByElement.Direction.ASCENDING) };
            IList<DataRecord> recordList;
            // DateTime.MinValue marks an unset date. Any later date switches to the overload that
            // also takes T_Edit and the extra from clause, which the joined where clause needs;
            // otherwise a plain query on the Edit type runs.
            if (listEditParams.UpdateDate > DateTime.MinValue)
                recordList = DataStore.GetRecordList(trans, "Edit", "T_Edit", fromClause, whereClause, orderByElements);
            else
                recordList = DataStore.GetRecordList(trans, "Edit", whereClause, orderByElements);

            List<Edit> businessObjectList = new List<Edit>();
            // Each record is wrapped in an Edit and initialized with the manager before
            // BusinessObjectsToDtos converts the whole list in query order.
            foreach (DataRecord record in recordList)
            {
                Edit editObject = new Edit();
                editObject.init(BusinessObjectManager, record);
                businessObjectList.Add(editObject);
            }

            return BusinessObjectManager.BusinessObjectsToDtos<EditDTO>(businessObjectList);
        }

        /// <summary>
        /// Upserts an edit. ObjectId 0 always creates. A nonzero id that matches no edit also falls
        /// through to create, so the returned id can differ from the one passed in.
        /// </summary>
        public int SaveEdit(RdbTransaction trans, EditDTO editDto)
        {
            Edit editObject = null;
            if (editDto.ObjectId != 0)
            {
                editObject = GetEditObject(trans, editDto.ObjectId);
            }

            if (editObject == null)
            {
                // DocumentId, ReviewId and CreateDate are set only here, for a new edit. Saving an
                // existing edit leaves them unchanged even if the DTO carries other values.
                editObject = BusinessObjectManager.CreateBusinessObject<Edit>();
                editObject.DocumentId = editDto.DocumentId;
                editObject.ReviewId = editDto.ReviewId;
                editObject.CreateDate = DateTime.Now;
            }

            editObject.StartParagraphId = editDto.StartParagraphId;
            editObject.EndParagraphId = editDto.EndParagraphId;
            editObject.Title = editDto.Title;
            editObject.Description = editDto.Description;
            editObject.SubjectId = editDto.SubjectId;
            // A null status becomes "P"; an empty string is kept as it is.
            editObject.EditInWordStatus = editDto.EditInWordStatus ?? "P";
            editObject.DefaultRoleForZone = editDto.DefaultRoleForZone;
            editObject.IsEditInWordEnabled = editDto.IsEditInWordEnabled;
            editObject.UpdateDate = DateTime.Now;
            // The id is returned only after UpdateInDb has written the object within trans.
            editObject.UpdateInDb(trans);
            return editObject.ObjectId;
        }

        public void DeleteEdit(RdbTransaction trans, int editId)
        {
            Edit editObject = GetEditObject(trans, editId);
            // Deleting an id that matches nothing is a no-op rather than an error.
            if (editObject == null) return;
            editObject.DeleteFromDb(trans, null);
        }

        #endregion

        #region EditVersion

        /// <summary>
        /// Follows the same upsert pattern as SaveEdit. Every field, EditId included, is copied
        /// from the DTO on both create and update, and no create date is set.
        /// </summary>
        public int SaveEditVersion(RdbTransaction trans, EditVersionDTO editVersionDto)
        {
            EditVersion editVersionObject = null;
            if (editVersionDto.ObjectId != 0)
            {
                editVersionObject = GetEditVersionObject(trans, editVersionDto.ObjectId);
            }

            if (editVersionObject == null)
            {
                editVersionObject = BusinessObjectManager.CreateBusinessObject<EditVersion>();
            }

            editVersionObject.Status = editVersionDto.Status;
            editVersionObject.Version = editVersionDto.Version;
            editVersionObject.EditId = editVersionDto.EditId;
            editVersionObject.ModificationCount = editVersionDto.ModificationCount;
            editVersionObject.ReplaceDocumentId = editVersionDto.ReplaceDocumentId;
            editVersionObject.UploadedBySubjectId = editVersionDto.UploadedBySubjectId;
            editVersionObject.LastUpdatedBySubjectId = editVersionDto.LastUpdatedBySubjectId;
            editVersionObject.UpdateDate = DateTime.Now;
            editVersionObject.UpdateInDb(trans);
            return editVersionObject.ObjectId;
        }

        public EditVersionDTO GetEditVersion(RdbTransaction trans, int editVersionId)
        {
            return GetEditVersionObject(trans, editVersionId)?.GetDto() as EditVersionDTO;
        }

        /// <summary>
        /// Applies the filters built by ListEditVersionObjects and converts the results to DTOs in
        /// that order.
        /// </summary>
        public IList<EditVersionDTO> ListEditVersions(RdbTransaction trans, ListEditVersionDTO listEditVersionParams)
        {
            return BusinessObjectManager.BusinessObjectsToDtos<EditVersionDTO>(
                ListEditVersionObjects(trans, listEditVersionParams));
        }

        public void DeleteEditVersion(RdbTransaction trans, int editVersionId)
        {
            EditVersion editVersionObject = GetEditVersionObject(trans, editVersionId);
            // A missing version is skipped silently, as with DeleteEdit.
            if (editVersionObject == null) return;
            editVersionObject.DeleteFromDb(trans, null);
        }

        #endregion

        #region EditRole

        public EditRoleDTO GetEditRole(RdbTransaction trans, int editRoleId)
        {
            return GetEditRoleObject(trans, editRoleId)?.GetDto() as EditRoleDTO;
        }

        public IList<EditRoleDTO> ListEditRoles(RdbTransaction trans, ListEditRoleDTO listEditRoleParams)
        {
            // Applies the filters built by ListEditRoleObjects, in ascending ObjectId order.
            return BusinessObjectManager.BusinessObjectsToDtos<EditRoleDTO>(ListEditRoleObjects(trans, listEditRoleParams));
        }

        /// <summary>
        /// Builds one SQL join of T_Edit with T_EditRole, and with T_EditVersion when a date is
        /// given. Each result row is one edit paired with one of its role rows, read straight into
        /// ExtendedEditRoleDTO.
        /// </summary>
        public IList<ExtendedEditRoleDTO> ListExtendedEditRoles(RdbTransaction trans,
            ListExtendedEditRoleDTO listExtendedEditRoleParams)
        {
            //Optimize using a single query rather than ListEdits ListEditRoles 
            StringBuilder sqlStr = new StringBuilder();

            sqlStr.Append(
                "select T_Edit.ObjectId as EditId, ReviewId, DocumentId, StartParagraphId, EndParagraphId, EditInWordStatus, IsEditInWordEnabled, T_EditRole.SubjectId, ReviewZoneRole, Title, Description, DefaultRoleForZone, T_EditRole.ObjectId  as EditRoleId, IsContributor, CheckOut");
            sqlStr.Append(" from T_Edit ");

            // DateTime.MinValue means no date filter. The flag drives both the version join and
            // the final date condition, which must agree because that condition names
            // T_EditVersion.
            var hasUpdateDate = listExtendedEditRoleParams.UpdateDate > DateTime.MinValue;
            if (hasUpdateDate)
            {
                // With this join, an edit with several versions yields one row per version and
                // role pair.
                sqlStr.Append(" left outer join T_EditVersion on T_Edit.ObjectId=T_EditVersion.EditId");
            }

            sqlStr.Append(" left outer join T_EditRole on T_Edit.ObjectId=T_EditRole.EditId");
            // "1=1" lets every optional filter below start with AND whether or not any came before
            // it.
            sqlStr.Append(" where 1=1 ");

            if (listExtendedEditRoleParams.IsEditInWordEnabled)
                sqlStr.Append("AND T_Edit.IsEditInWordEnabled= 1");
            // Edits whose status is "F" are left out.
            if (listExtendedEditRoleParams.NotIncludeCompletedEdit)
                sqlStr.Append(" AND T_Edit.EditInWordStatus <>").Append(RdbManager.AddQuotes("F"));
            if (listExtendedEditRoleParams.ReviewId != 0)
                sqlStr.Append(" AND T_Edit.ReviewId=").Append(listExtendedEditRoleParams.ReviewId);
            if (listExtendedEditRoleParams.DocumentId != 0)
                sqlStr.Append(" AND T_Edit.DocumentId=").Append(listExtendedEditRoleParams.DocumentId);
            // This filter is on T_EditRole.EditId, so edits without any role row drop out when it
            // is set.
            if (listExtendedEditRoleParams.EditId != 0)
                sqlStr.Append(" AND T_EditRole.EditId=").Append(listExtendedEditRoleParams.EditId);
            if (listExtendedEditRoleParams.SubjectId != 0)
            {
                sqlStr.Append(" AND T_EditRole.SubjectId")
                    .Append("=")
                    .Append(listExtendedEditRoleParams.SubjectId);
            }
            if (!string.IsNullOrEmpty(listExtendedEditRoleParams.StartParagraphId))
            {
                sqlStr.Append(" AND T_Edit.StartParagraphId")
                    .Append("=")
                    .Append(RdbManager.AddQuotes(listExtendedEditRoleParams.StartParagraphId));
            }
            if (!string.IsNullOrEmpty(listExtendedEditRoleParams.EndParagraphId))
            {
                sqlStr.Append(" AND T_Edit.EndParagraphId")
                    .Append("=")
                    .Append(RdbManager.AddQuotes(listExtendedEditRoleParams.EndParagraphId));
            }
            // Unlike the paragraph filters, the status value is an exclusion: only rows whose
            // status differs from it are kept.
            if (!string.IsNullOrEmpty(listExtendedEditRoleParams.EditInWordStatus))
            {
                sqlStr.Append(" AND T_Edit.EditInWordStatus")
                    .Append("!=")
                    .Append(RdbManager.AddQuotes(listExtendedEditRoleParams.EditInWordStatus));
            }

            if (listExtendedEditRoleParams.IsContributor)
                sqlStr.Append("AND T_EditRole.IsContributor= 1");

            if (listExtendedEditRoleParams.CheckOut)
                sqlStr.Append("AND T_EditRole.CheckOut= 1");

            // Keeps a row when either the edit or the joined version was updated after the given
            // date. The parentheses keep the OR inside the AND chain.
            if (hasUpdateDate)
            {
                sqlStr.Append(" AND (T_Edit.UpdateDate")
                    .Append(">")
                    .Append(RdbManager.AddQuotes(listExtendedEditRoleParams.UpdateDate, true));
                sqlStr.Append(" OR T_EditVersion.UpdateDate")
                    .Append(">")
                    .Append(RdbManager.AddQuotes(listExtendedEditRoleParams.UpdateDate, true))
                    .Append(")");
            }

            sqlStr.Append(" order by T_Edit.StartParagraphId ASC");

            var resultRecords = new List<ExtendedEditRoleDTO>();
            // The select holds an open reader. The finally block closes it through RdbManager even
            // when reading or converting a column throws.
            RdbSelect select = RdbManager.GetSelect(trans, sqlStr.ToString());
            try
            {
                while (select.Reader.Read())
                {
                    var edit = new ExtendedEditRoleDTO();
                    // Columns are read by the aliases in the select list: EditId is
                    // T_Edit.ObjectId and EditRoleId is T_EditRole.ObjectId.
                    edit.EditId = Convert.ToInt32(select.Reader["EditId"]);
                    edit.ReviewId = Convert.ToInt32(select.Reader["ReviewId"]);
                    edit.DocumentId = Convert.ToInt32(select.Reader["DocumentId"]);
                    edit.StartParagraphId = Convert.ToString(select.Reader["StartParagraphId"]);
                    edit.EndParagraphId = Convert.ToString(select.Reader["EndParagraphId"]);
                    edit.EditInWordStatus = Convert.ToString(select.Reader["EditInWordStatus"]);
                    edit.IsEditInWordEnabled = Convert.ToBoolean(select.Reader["IsEditInWordEnabled"]);
                    edit.SubjectId = Convert.ToInt32(select.Reader["SubjectId"]);
                    edit.ReviewZoneRole = Convert.ToString(select.Reader["ReviewZoneRole"]);
                    edit.Title = Convert.ToString(select.Reader["Title"]);
                    edit.Description = Convert.ToString(select.Reader["Description"]);
                    edit.DefaultRoleForZone = Convert.ToString(select.Reader["DefaultRoleForZone"]);
                    edit.EditRoleId = Convert.ToInt32(select.Reader["EditRoleId"]);
                    edit.IsContributor = Convert.ToBoolean(select.Reader["IsContributor"]);
                    edit.CheckOut = Convert.ToBoolean(select.Reader["CheckOut"]);

                    resultRecords.Add(edit);
                }
            }
            finally
            {
                RdbManager.CloseSelect(select);
            }
            return resultRecords;
        }

        /// <summary>
        /// Upserts a role assignment with the same create-when-missing rule as SaveEdit. All five
        /// fields are copied from the DTO in both cases.
        /// </summary>
        public int SaveEditRole(RdbTransaction trans, EditRoleDTO editRoleDto)
        {
            EditRole editRoleObject = null;
            if (editRoleDto.ObjectId != 0)
            {
                editRoleObject = GetEditRoleObject(trans, editRoleDto.ObjectId);
            }

            if (editRoleObject == null)
            {
                editRoleObject = BusinessObjectManager.CreateBusinessObject<EditRole>();
            }

            editRoleObject.EditId = editRoleDto.EditId;
            editRoleObject.SubjectId = editRoleDto.SubjectId;
            editRoleObject.ReviewZoneRole = editRoleDto.ReviewZoneRole;
            editRoleObject.IsContributor = editRoleDto.IsContributor;
            editRoleObject.CheckOut = editRoleDto.CheckOut;
            editRoleObject.UpdateInDb(trans);
            return editRoleObject.ObjectId;
        }

        public void DeleteEditRole(RdbTransaction trans, int editRoleId)
        {
            EditRole editRoleObject = GetEditRoleObject(trans, editRoleId);
            if (editRoleObject == null) return;
            editRoleObject.DeleteFromDb(trans, null);
        }

        /// <summary>
        /// Deletes every role that ListEditRoleObjects matches, one at a time within trans. With
        /// all filters at their defaults the where clause is just 1=1, so every role row is
        /// deleted.
        /// </summary>
        public void DeleteEditRoles(RdbTransaction trans, ListEditRoleDTO listEditRoleParams)
        {
            IList<EditRole> listEditRoles = ListEditRoleObjects(trans, listEditRoleParams);

            foreach (EditRole editRole in listEditRoles)
            {
                editRole.DeleteFromDb(trans, null);
            }

            return;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Loads an edit by id. Callers treat a null result as not found.
        /// </summary>
        protected Edit GetEditObject(RdbTransaction trans, int editId)
        {
            return BusinessObjectManager.GetBusinessObject<Edit>(trans, editId);
        }

        /// <summary>
        /// Builds the where clause from the filter DTO. A nonzero ObjectId starts it, otherwise
        /// "1=1", and each other filter adds an AND term only when set. Example: ObjectId 0, EditId
        /// 8 and Version 2 give "1=1 AND EditId=8 AND Version=2".
        /// </summary>
        protected IList<EditVersion> ListEditVersionObjects(RdbTransaction trans, ListEditVersionDTO listEditVersionParams)
        {
            StringBuilder whereClause = new StringBuilder();
            if (listEditVersionParams.ObjectId != 0)
                whereClause.Append("ObjectId").Append("=").Append(listEditVersionParams.ObjectId);
            else
                whereClause.Append("1=1");

            // Only a positive EditId filters. Zero or negative values are ignored, whereas the
            // role filters test for nonzero.
            if (listEditVersionParams.EditId > 0)
                whereClause.Append(" AND ").Append("EditId").Append("=").Append(listEditVersionParams.EditId);
            if (listEditVersionParams.Version != 0)
                whereClause.Append(" AND ").Append("Version").Append("=").Append(listEditVersionParams.Version);
            if (!string.IsNullOrEmpty(listEditVersionParams.Status))
            {
                whereClause.Append(" AND ").Append("Status").Append("=")
                    .Append(RdbManager.AddQuotes(listEditVersionParams.Status)).Append(" ");
            }

            // Descending only reverses ObjectId order; there is no other sort key.
            OrderByElement.Direction direction = listEditVersionParams.Descending
                ? OrderByElement.Direction.DESCENDING
                : OrderByElement.Direction.ASCENDING;
            OrderByElement[] orderByElements = { new OrderByElement("ObjectId", direction) };
            IList<DataRecord> recordList = DataStore.GetRecordList(trans, "EditVersion", whereClause.ToString(), orderByElements);

            List<EditVersion> businessObjectList = new List<EditVersion>();
            foreach (DataRecord record in recordList)
            {
                EditVersion editVersionObject = new EditVersion();
                editVersionObject.init(BusinessObjectManager, record);
                businessObjectList.Add(editVersionObject);
            }
            return businessObjectList;
        }

        protected EditVersion GetEditVersionObject(RdbTransaction trans, int editVersionId)
        {
            return BusinessObjectManager.GetBusinessObject(trans, typeof(EditVersion), editVersionId) as EditVersion;
        }

        protected EditRole GetEditRoleObject(RdbTransaction trans, int editRoleId)
        {
            return BusinessObjectManager.GetBusinessObject(trans, typeof(EditRole), editRoleId) as EditRole;
        }

        /// <summary>
        /// Boolean filters narrow the result only when true, so IsContributor false returns
        /// contributors and others alike. Example: EditId 5 with IsContributor true gives "1=1 AND
        /// EditId=5 AND IsContributor= 1".
        /// </summary>
        protected IList<EditRole> ListEditRoleObjects(RdbTransaction trans, ListEditRoleDTO listEditRoleParams)
        {
            StringBuilder whereClause = new StringBuilder();
            if (listEditRoleParams.ObjectId != 0)
                whereClause.Append("ObjectId").Append("=").Append(listEditRoleParams.ObjectId);
            else
                whereClause.Append("1=1");

            if (listEditRoleParams.EditId != 0)
                whereClause.Append(" AND ").Append("EditId").Append("=").Append(listEditRoleParams.EditId);
            if (listEditRoleParams.SubjectId != 0)
                whereClause.Append(" AND ").Append("SubjectId").Append("=").Append(listEditRoleParams.SubjectId);
            if (listEditRoleParams.IsContributor)
                whereClause.Append(" AND ").Append("IsContributor").Append("= 1");
            if (listEditRoleParams.CheckOut)
                whereClause.Append(" AND ").Append("CheckOut").Append("= 1");

            OrderByElement[] orderByElements = { new OrderByElement("ObjectId", OrderByElement.Direction.ASCENDING) };
            IList<DataRecord> recordList = DataStore.GetRecordList(trans, "EditRole", whereClause.ToString(), orderByElements);

            List<EditRole> businessObjectList = new List<EditRole>();
            foreach (DataRecord record in recordList)
            {
                EditRole editRoleObject = new EditRole();
                editRoleObject.init(BusinessObjectManager, record);
                businessObjectList.Add(editRoleObject);
            }
            return businessObjectList;
        }

        /// <summary>
        /// Produces the from and where strings for ListEdits. When UpdateDate is set, T_EditVersion
        /// joins the query and every edit column gets the T_Edit. prefix, since both tables share
        /// names such as ObjectId and UpdateDate.
        /// </summary>
        protected void BuildListEditStrings(ListEditDTO param, out string from, out string where)
        {
            bool joinVersions = false;
            string prefix = "";
            if (param.UpdateDate > DateTime.MinValue)
            {
                joinVersions = true;
                prefix = "T_Edit.";
            }

            StringBuilder whereClause = new StringBuilder();
            // ObjectId takes precedence over ExcludeObjectId, which applies only when ObjectId is
            // 0. The "1=1" fallback needs no prefix.
            if (param.ObjectId != 0)
                whereClause.Append(prefix).Append("ObjectId").Append("=").Append(param.ObjectId);
            else if (param.ExcludeObjectId != 0)
                whereClause.Append(prefix).Append("ObjectId").Append("<>").Append(param.ExcludeObjectId);
            else
                whereClause.Append("1=1");

            if (param.IsEditInWordEnabled)
                whereClause.Append(" AND ").Append(prefix).Append("IsEditInWordEnabled").Append("= 1");
            if (param.NotIncludeCompletedEdit)
                whereClause.Append(" AND ").Append(prefix).Append("EditInWordStatus").Append("<>").Append(RdbManager.AddQuotes("F"));
            if (param.ReviewId != 0)
                whereClause.Append(" AND ").Append(prefix).Append("ReviewId").Append("=").Append(param.ReviewId);
            if (param.DocumentId != 0)
                whereClause.Append(" AND ").Append(prefix).Append("DocumentId").Append("=").Append(param.DocumentId);
            if (!string.IsNullOrEmpty(param.StartParagraphId))
                whereClause.Append(" AND ").Append(prefix).Append("StartParagraphId").Append("=").Append(RdbManager.AddQuotes(param.StartParagraphId));
            if (!string.IsNullOrEmpty(param.EndParagraphId))
                whereClause.Append(" AND ").Append(prefix).Append("EndParagraphId").Append("=").Append(RdbManager.AddQuotes(param.EndParagraphId));
            // As in ListExtendedEditRoles, a status value excludes rows having that status.
            if (!string.IsNullOrEmpty(param.EditInWordStatus))
                whereClause.Append(" AND ").Append(prefix).Append("EditInWordStatus").Append("!=").Append(RdbManager.AddQuotes(param.EditInWordStatus));

            // from stays null when no date is given. ListEdits then picks the single-table
            // overload by the same UpdateDate test.
            from = null;
            if (joinVersions)
            {
                from = "T_EditVersion";
                // The join is written as an equality in the where clause, so only edits with at
                // least one version updated after the date match. Unlike ListExtendedEditRoles,
                // the edit's own UpdateDate is not checked. Example: ReviewId 7 plus a date give
                // "1=1 AND T_Edit.ReviewId=7 AND T_Edit.ObjectId= T_EditVersion.EditId AND
                // T_EditVersion.UpdateDate>" followed by the quoted date.
                whereClause.Append(" AND T_Edit.").Append("ObjectId").Append("= T_").Append("EditVersion").Append(".").Append("EditId");
                whereClause.Append(" AND T_EditVersion.").Append("UpdateDate").Append(">").Append(RdbManager.AddQuotes(param.UpdateDate, true));
            }
            where = whereClause.ToString();
        }

        #endregion
    }
}
