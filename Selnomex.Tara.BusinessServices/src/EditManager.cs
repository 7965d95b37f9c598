/*
 * Saves, lists and reverts the versions of an edit zone, which is one editable part of a document
 * in a review. The SaveWordML overloads take an upload in one of three forms: a WordML
 * XmlDocument, a FileContentDTO, or an attachment file in a temp subfolder. Each one checks the
 * upload, writes it to a temp folder, runs the "MSWord.Prepare" conversion and hands the result to
 * ProcessEditVersion. In a single transaction, ProcessEditVersion combines the requested action
 * with the current version's status to create or replace a version row. It then sets the zone's
 * EditInWordStatus, stores the file and can queue a document regeneration. ListEditHistory reads
 * version rows through raw SQL, and RevertEditVersion deletes the versions that come after a
 * chosen one. The manager references copied from BSManager in the constructor are the only state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Jalroro.Zalverio.Common.Pdf;
using System.Drawing.Imaging;
using Selnomex.Tara.TaraServiceIntf;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;
using static Selnomex.Tara.Common.ExceptionCode;
using System.Globalization;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Reaches the database, file store, conversion, queue and other managers through the BSManager
    /// given to its constructor. Its fields are set only in the constructors, so each call depends
    /// only on its arguments and on stored data.
    /// </summary>
    public class EditManager : IEditManager
    {
        /// <summary>
        /// The entry point for reviews, documents, participants, users, zones, the file store, file
        /// conversion and the regeneration queue.
        /// </summary>
        private BSManager _bsMgr;
        /// <summary>
        /// Supplies the raw SQL select used by ListEditHistory and the disposable transactions that
        /// ProcessEditVersion and RevertEditVersion commit.
        /// </summary>
        private RdbManager _rdbMgr;
        /// <summary>
        /// Loads and creates the EditVersion business objects, both by id and as the last version
        /// of an edit.
        /// </summary>
        private BusinessObjectManager _businessObjectMgr;
        /// <summary>
        /// Record store that ListLinkEditVersion queries directly by table name, where clause and
        /// sort order.
        /// </summary>
        private DataStore _dataStore;

        /// <summary>
        /// Has a public setter, so an instance built with the parameterless constructor can be
        /// given a zone data access afterwards. It saves edits and edit roles and lists edit
        /// versions.
        /// </summary>
        public IZoneDataAccess ZoneDataAccess { get; set; }

        public const string ZONE_TYPE_EDITZONE = "E";
        public const string ZONE_TYPE_REVIEWZONE = "R";
        public const string ZONE_TYPE_CONTENTZONE = "C";
        public const string DEFAULT_REVIEWZONE = "DefaultReviewZone";

        /// <summary>
        /// Chosen in ProcessEditVersion from the action and the current status. CREATE_NEW_VERSION
        /// inserts a row with the version number plus one. REPLACE_VERSION and CREATE_FIRST_VERSION
        /// rewrite the existing row. NONE writes no version row at all.
        /// </summary>
        private enum versionType
        {
            NONE = 0,
            CREATE_FIRST_VERSION = 1,
            CREATE_NEW_VERSION = 2,
            REPLACE_VERSION = 3
        }

        /// <summary>
        /// Uses the RdbManager that the BSManager already holds, so selects and transactions share
        /// its connection setup.
        /// </summary>
        public EditManager(BSManager bsMgr)
            : this(bsMgr, bsMgr.RdbManager)
        {
        }

        /// <summary>
        /// Copies the business object manager, data store and zone data access out of bsMgr once.
        /// Later changes to those properties on bsMgr are not seen here.
        /// </summary>
        public EditManager(BSManager bsMgr, RdbManager rdbManager)
        {
            _bsMgr = bsMgr;
            _rdbMgr = rdbManager;
            _businessObjectMgr = _bsMgr.BusinessObjectManager;
            _dataStore = _bsMgr.DataStore;
            ZoneDataAccess = _bsMgr.ZoneDataAccess;
        }

        /// <summary>
        /// Leaves every field and ZoneDataAccess null.
        /// </summary>
        public EditManager()
        {

        }

        /// <summary>
        /// Reads without a transaction and returns the DTO form, or null when no version has that
        /// id.
        /// </summary>
        protected EditVersionDTO GetEditVersion(LoginContext loginContext, int editVersionId)
        {
            EditVersion obj = GetEditVersion((RdbTransaction)null, editVersionId);

            if (obj == null)
                return null;
            return (EditVersionDTO)obj.GetDto();
        }

        /// <summary>
        /// The transaction may be null, as it is in the DTO overload above.
        /// </summary>
        protected EditVersion GetEditVersion(RdbTransaction trans, int editVersionId)
        {
            return (EditVersion)_businessObjectMgr.GetEditVersion(trans,typeof(EditVersion), editVersionId);
        }

        /// <summary>
        /// Returns the edit's last version, or null when the edit has none yet; ProcessEditVersion
        /// uses that null to detect a first save.
        /// </summary>
        protected EditVersion GetLastEditVersion(RdbTransaction trans, int editId)
        {
            return (EditVersion)_businessObjectMgr.GetLastEditVersion(trans,typeof(EditVersion), editId);
        }

        /// <summary>
        /// Adds a zero-version row that stands for the review's starting state. It is added only
        /// when at least one real version row was found, so an empty result stays empty.
        /// </summary>
        public EditHistoryDTO[] ListEditHistory(LoginContext loginContext, int reviewId, int documentId)
        {
            ReviewDTO review = _bsMgr.GetReview(loginContext, reviewId);
            SubjectDTO subject = _bsMgr.GetSubject(loginContext, review.OwnerId, false);
            IList<EditHistoryDTO> list = ListEditHistory((RdbTransaction)null, reviewId, documentId);

            // The query orders real rows by edit update date, newest first, so this row always
            // ends up last. Its UpdateDate is the review start date and its uploader is the review
            // owner.
            if (list.Count > 0)
            {
                EditHistoryDTO dto = new EditHistoryDTO();
                dto.ModificationCount = 0;
                dto.DocumentID = documentId;
                dto.ReviewID = reviewId;
                dto.Status = "";
                dto.Title = "";
                dto.SubjectDTO = subject;
                dto.LastUpdatedBySubjectDTO = new SubjectDTO() { FullName = "", ObjectId = 0 };
                dto.UpdateDate = review.StartDate;
                dto.Version = 0;
                list.Add(dto);
            }

            // Copies the list into an array in the same order, with the synthetic row at the end.
            EditHistoryDTO[] dtoArray = new EditHistoryDTO[list.Count];
            Int32 i = 0;
            foreach (EditHistoryDTO dto in list)
            {
                dtoArray[i] = dto;
                i++;
            }

            return dtoArray;
        }

        /// <summary>
        /// Returns every version of the same edit whose number is equal to or greater than the
        /// given one, sorted by ObjectId. RevertEditVersion deletes all of these except the version
        /// being reverted to.
        /// </summary>
        protected IList<EditVersion> ListLinkEditVersion(RdbTransaction trans, EditVersionDTO editversiondto)
        {
            StringBuilder whereClause = new StringBuilder();

            // Both values are ints, so the appended text is only digits. For example, EditId 7 and
            // Version 3 produce " EditId=7 AND Version>=3".
            whereClause.Append(" ").Append("EditId").Append("=").Append(editversiondto.EditId);
            whereClause.Append(" AND ").Append("Version").Append(">=").Append(editversiondto.Version);

            // Ascending ObjectId gives rows in creation order when ids are assigned in increasing
            // order.
            OrderByElement[] orderByElements = new OrderByElement[] 
										{ 
											new OrderByElement("ObjectId", OrderByElement.Direction.ASCENDING)  
										};

            IList<DataRecord> recordSet = _dataStore.GetRecordList(trans, "EditVersion", whereClause.ToString(), orderByElements);
            List<EditVersion> EditVersionList = new List<EditVersion>();
            foreach (DataRecord dataRecord in recordSet)
            {
                EditVersion obj = new EditVersion();
                obj.init(_businessObjectMgr, dataRecord);
                EditVersionList.Add(obj);
            }

            return EditVersionList;
        }

        /// <summary>
        /// Joins each edit to its versions and keeps only versions with status P, PF or R. A
        /// documentId of 0 lists every document in the review; otherwise only edits of that
        /// document are listed.
        /// </summary>
        public IList<EditHistoryDTO> ListEditHistory(RdbTransaction trans, int reviewId, int documentId)
        {
            //List edits according to reviewId and documentId
            // Get all edits for reviewId.            
            StringBuilder sqlCmd = new StringBuilder();

            // The column order here fixes the reader indexes used below: 0 EditId, 1
            // EditVersionId, 3 Title, 5 Version, 6 UpdateDate, 7 version status, 8 ReviewId, 9
            // ModificationCount, 10 DocumentID, 11 uploader, 12 last updater.
            sqlCmd.Append("select T_Edit.ObjectId as EditId,T_EditVersion.ObjectId as EditVersionId,T_Edit.EditInWordStatus as EditStatus,T_Edit.Title,T_Edit.Description,");
            sqlCmd.Append("T_EditVersion.Version,T_EditVersion.UpdateDate,T_EditVersion.Status as EditVersionStatus,T_Edit.ReviewId,T_EditVersion.ModificationCount,T_Edit.DocumentID, ");
            sqlCmd.Append("T_EditVersion.UploadedBySubjectId, T_EditVersion.LastUpdatedBySubjectId ");
            sqlCmd.Append("from T_Edit,T_EditVersion where T_Edit.ReviewId=");
            sqlCmd.Append(reviewId.ToString());

            // Both branches add the same join and status filter. The only difference is the extra
            // documentId condition.
            if (documentId != 0)
            {
                sqlCmd.Append(" and T_Edit.ObjectId = T_EditVersion.EditId and T_Edit.documentId =" + documentId.ToString());
                sqlCmd.Append(" and T_EditVersion.Status in('P','PF','R')");
            }
            else
            {
                sqlCmd.Append(" and T_Edit.ObjectId = T_EditVersion.EditId");
                sqlCmd.Append(" and T_EditVersion.Status in('P','PF','R')");
            }
            // Sorts by the edit's update date, not the version's, so all versions of one edit are
            // grouped by when the edit last changed.
            sqlCmd.Append(" Order By T_Edit.UpdateDate DESC");

            List<EditHistoryDTO> listEditHistory = new List<EditHistoryDTO>();

            // The select must be closed on every path, which is why the read loop below sits in
            // try/finally.
            RdbSelect sel = _rdbMgr.GetSelect(sqlCmd.ToString());

            try
            {
                while (sel.Reader.Read())
                {
                    EditHistoryDTO dto = new EditHistoryDTO();

                    dto.EditId = Convert.ToInt32(sel.Reader.GetValue(0));
                    dto.EditVersionId = Convert.ToInt32(sel.Reader.GetValue(1));
                    dto.Title = sel.Reader.GetValue(3).ToString();
                    dto.Version = Convert.ToInt32(sel.Reader.GetValue(5));
                    dto.UpdateDate = (DateTime)sel.Reader.GetValue(6);
                    dto.Status = sel.Reader.GetValue(7).ToString();
                    dto.ReviewID = Convert.ToInt32(sel.Reader.GetValue(8));
                    dto.ModificationCount = Convert.ToInt32(sel.Reader.GetValue(9));
                    dto.DocumentID = Convert.ToInt32(sel.Reader.GetValue(10));

                    // A non-numeric or zero uploader id is shown as "Multiple contributors". An id
                    // that is numeric and non-zero but matches no subject is shown with an empty
                    // name instead.
                    if (sel.Reader.GetValue(11) != null && Utils.IsNumber(sel.Reader.GetValue(11).ToString()) && Convert.ToInt32(sel.Reader.GetValue(11)) != 0)
                    {
                        Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, Convert.ToInt32(sel.Reader.GetValue(11)), false);
                        dto.SubjectDTO = subject != null ? (SubjectDTO)subject.GetDto() : new SubjectDTO() { FullName = "", ObjectId = 0 };
                    }
                    else
                    {
                        dto.SubjectDTO = new SubjectDTO() { FullName = "Multiple contributors", ObjectId = 0 };
                    }

                    // The last updater falls back to an empty subject both when the id is missing
                    // or zero and when no subject matches it.
                    if (Utils.IsNumber(sel.Reader.GetValue(12).ToString()) && Convert.ToInt32(sel.Reader.GetValue(12)) != 0)
                    {
                        Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, Convert.ToInt32(sel.Reader.GetValue(12)), false);
                        if (subject != null)
                        {
                            dto.LastUpdatedBySubjectDTO = (SubjectDTO)subject.GetDto();
                        }
                        else
                        {
                            SubjectDTO subj = new SubjectDTO() { FullName = "", ObjectId = 0 };
                            dto.LastUpdatedBySubjectDTO = subj;
                        }
                    }
                    else
                    {
                        SubjectDTO subj = new SubjectDTO() { FullName = "", ObjectId = 0 };
                        dto.LastUpdatedBySubjectDTO = subj;
                    }


                    listEditHistory.Add(dto);
                }
            }
            finally
            {
                // Runs even when a conversion or a subject lookup throws partway through the rows.
                _rdbMgr.CloseSelect(sel);
            }

            return listEditHistory;
        }

        /***
         * Process an edit version version.
         * Available actions are:
         * S - Save a new version, Forward doc to next participant and release zone.
         * R - Save a new version, Return doc to previous participant and release zone.
         * P - Save a new version, Forward doc to next participant.
         * PF - Save a new version, Forward doc to next participant and lock it for them (don't release the zone).
         * RS - Save a version and release zone.
         * Actions for TARA 3.0
         * PS - Save replace current edit and forward doc to next participant.
         * PFS - Save replace current edit, forward doc to next participant and lock it for them (don't release the zone).
         * Actions for Updating TARA to version 3.5
         * Remove PF and FS PF and PFS - Save replace current edit, forward doc to next participant and lock it for them (don't release the zone).
         */
        public EditVersionDTO ProcessEditVersion(LoginContext loginContext, int editId, int editVersionId, string action, XmlDocument xdoc, string fileName)
        {
            // Every database write below joins this transaction. Both the normal return and the
            // early return after a failed file store commit it explicitly.
            using (IDisposableRdbTransaction trans = _rdbMgr.GetDisposableRdbTransaction(null, null))
            {
                versionType editVersionType = versionType.NONE;
                String candidateStatus = "";
                String zoneStatus = "";
                EditVersion candidateVersion;

                //Get the edit version object
                if (editVersionId != 0)
                    candidateVersion = GetEditVersion(trans, editVersionId);
                else
                    candidateVersion = GetLastEditVersion(trans, editId);

                // nextVersion is recomputed only when a new version row is inserted; the default
                // of 1 serves the first-version path.
                bool firstVersion = false;
                int nextVersion = 1;
                EditVersionDTO saveVersion = new EditVersionDTO();

                // With no existing version, a row with version 1 and status "S" is inserted right
                // away. The action switch then sees status "S" and picks CREATE_FIRST_VERSION,
                // which rewrites that same row.
                if (candidateVersion == null)
                {
                    firstVersion = true;
                    nextVersion = 1;
                    saveVersion.EditId = editId;
                    saveVersion.Version = nextVersion;
                    saveVersion.Status = "S";
                    saveVersion.UpdateDate = DateTime.Now;
                    // The returned id is kept so that the REPLACE or FIRST path below updates this
                    // row instead of inserting another.
                    saveVersion.ObjectId = SaveEditVersion(trans, loginContext, saveVersion);
                    zoneStatus = "";
                }
                else
                {
                    firstVersion = false;
                    // Copies the stored version into a DTO. Later steps change only the DTO and
                    // write it back through SaveEditVersion.
                    saveVersion.EditId = candidateVersion.EditId;
                    saveVersion.Status = candidateVersion.Status;
                    saveVersion.Version = candidateVersion.Version;
                    saveVersion.ObjectId = candidateVersion.ObjectId;
                    saveVersion.UploadedBySubjectId = candidateVersion.UploadedBySubjectId;
                }

                // Example: action "P" on version 3 with status "R" gives CREATE_NEW_VERSION,
                // candidate status "G" and zone status "G". That inserts version 4 with status
                // "G", sets the zone to "G" and queues a regeneration. Any action or status pair
                // not matched below leaves the type NONE and both statuses blank.
                switch (action)
                {
                    // An empty candidateStatus keeps the stored status. Saving over an "S" or "F"
                    // version therefore only refreshes its date, counter and file.
                    case "S"://Save the document his-self.
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.REPLACE_VERSION;
                            }
                            candidateStatus = "";
                        }
                        else if (saveVersion.Status == "R" || saveVersion.Status == "G" || saveVersion.Status == "P" || firstVersion)
                        {
                            editVersionType = versionType.CREATE_NEW_VERSION;
                            candidateStatus = "S";
                            zoneStatus = "";
                        }
                        break;
                    // Returning sets the version status to "G" but leaves zoneStatus blank, so the
                    // zone goes back to "E" further down.
                    case "R":
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.REPLACE_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "";
                        }
                        else if (saveVersion.Status == "R" || saveVersion.Status == "G" || saveVersion.Status == "P" || firstVersion)
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.CREATE_NEW_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "";
                        }
                        break;
                    // Matches "R" but sets zone status "G" instead of leaving it blank.
                    case "P":
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.REPLACE_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "G";
                        }
                        else if (saveVersion.Status == "R" || saveVersion.Status == "G" || saveVersion.Status == "P" || firstVersion)
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.CREATE_NEW_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "G";
                        }
                        break;
                    // Unlike "P", a current status of "R" here replaces that version in place
                    // rather than adding a new one.
                    case "PF":
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.REPLACE_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "L";
                        }
                        else if (saveVersion.Status == "R" || saveVersion.Status == "G" || saveVersion.Status == "P" || firstVersion)
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else if (saveVersion.Status == "R")
                            {
                                editVersionType = versionType.REPLACE_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.CREATE_NEW_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "L";
                        }
                        break;
                    // Handles only "S" or "F" versions. From any other status, nothing about the
                    // version changes, yet the zone is still reset to "E" and the file is stored.
                    case "RS"://Save a version and release zone
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            if (firstVersion)
                            {
                                editVersionType = versionType.CREATE_FIRST_VERSION;
                            }
                            else
                            {
                                editVersionType = versionType.REPLACE_VERSION;
                            }
                            candidateStatus = "G";
                            zoneStatus = "";
                        }
                        break;
                    // Never creates a version. From "S" or "F" it behaves like "P" with
                    // REPLACE_VERSION; from "R" it writes status "P" to both the version and the
                    // zone.
                    case "PS":
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            editVersionType = versionType.REPLACE_VERSION;
                            candidateStatus = "G";
                            zoneStatus = "G";
                        }
                        else if (saveVersion.Status == "R")
                        {
                            editVersionType = versionType.REPLACE_VERSION;
                            candidateStatus = "P";
                            zoneStatus = "P";
                        }
                        break;
                    // From "R", the version gets "PF" and the zone gets "F". That differs from
                    // "PS", which uses "P" for both.
                    case "PFS":
                        if (saveVersion.Status == "S" || saveVersion.Status == "F")
                        {
                            editVersionType = versionType.REPLACE_VERSION;
                            candidateStatus = "G";
                            zoneStatus = "L";
                        }
                        else if (saveVersion.Status == "R")
                        {
                            editVersionType = versionType.REPLACE_VERSION;
                            candidateStatus = "PF";
                            zoneStatus = "F";
                        }
                        break;
                }

                // The edit zone with its edit roles, document id and review id. The steps below
                // use it both for the checkout change and for the file name.
                EditDTO zone = _bsMgr.ZoneManager.GetEditZone(trans, editId);

                // For the forwarding actions, clears the check-out flag on the first role that has
                // it set, so the zone is no longer held by that participant.
                if (zone != null && (action == "P" || action == "PF" || action == "PS" || action == "PFS")) //release checkout flag
                {
                    ListEditRoleDTO listCond = new ListEditRoleDTO() { EditId = editId, CheckOut = true };
                    EditRoleDTO checkOutRole = zone.EditRoleDTOs.FirstOrDefault(r => r.CheckOut);
                    if (checkOutRole != null)
                    {
                        checkOutRole.CheckOut = false;
                        ZoneDataAccess.SaveEditRole(trans, checkOutRole);
                    }
                }

                // The document's current ModificationCount goes onto the version row being
                // written. Its ServerVersion decides which file format is stored.
                DocumentDTO docResult = _bsMgr.GetDocument(loginContext, zone.DocumentId, zone.ReviewId);

                // Example: stored version 5 gives a new row with version 6. ObjectId is reset to 0
                // so that SaveEditVersion creates a new object instead of overwriting version 5.
                if (editVersionType == versionType.CREATE_NEW_VERSION)
                {
                    //storing the new version into the database
                    saveVersion.ObjectId = 0;
                    saveVersion.EditId = editId;
                    nextVersion = saveVersion.Version + 1;
                    saveVersion.Version = nextVersion;
                    saveVersion.Status = candidateStatus;
                    saveVersion.UpdateDate = DateTime.Now;
                    saveVersion.ModificationCount = docResult.ModificationCount;
                    saveVersion.ObjectId = SaveEditVersion(trans, loginContext, saveVersion);
                }

                // The FIRST path rewrites the row inserted at the top of this method; REPLACE
                // rewrites the loaded version.
                if (editVersionType == versionType.REPLACE_VERSION || editVersionType == versionType.CREATE_FIRST_VERSION)
                {
                    saveVersion.UpdateDate = DateTime.Now;
                    saveVersion.ModificationCount = docResult.ModificationCount;
                    if (candidateStatus != "")
                        saveVersion.Status = candidateStatus; //if the status is blank its mean that no need to update status, because its just a xml update.
                    SaveEditVersion(trans, loginContext, saveVersion);
                }


                // A blank zoneStatus always resets the zone to "E", so every action not listed
                // above also writes "E".
                if (zoneStatus != "")
                {
                    zone.EditInWordStatus = zoneStatus;
                    ZoneDataAccess.SaveEdit(trans, zone);
                }
                else
                {
                    // "E" is the status that both SaveWordML validations require before they
                    // accept an upload.
                    zone.EditInWordStatus = "E";
                    ZoneDataAccess.SaveEdit(trans, zone);
                }

                //Save the document wordml
                if (Utils.CompareVersionStrings(docResult.ServerVersion, "4.2.0") >= 0)
                {
                    // The file is named with saveVersion.Version, so it belongs to whichever
                    // version row was written above. An empty fileName skips storing and counts as
                    // success.
                    if (!StoreDocxEditFromTemp(zone.DocumentId, saveVersion.Version, zone.ObjectId, fileName))
                    {
                        // A failed store marks the version "F" and commits. The version and zone
                        // changes above are kept, and no regeneration is queued.
                        saveVersion.UpdateDate = DateTime.Now;
                        saveVersion.Status = "F";
                        SaveEditVersion(trans, loginContext, saveVersion);

                        trans.Commit();
                        return saveVersion;
                    }
                }
                else if (xdoc != null)
                {
                    // Used only for documents older than 4.2.0 and only when a converted
                    // XmlDocument was passed. Otherwise nothing is stored on this branch.
                    ZoneFileStoreAccess zoneFsAccess = new ZoneFileStoreAccess(_bsMgr.FileStore);
                    if (!zoneFsAccess.StoreWordMl(zone.DocumentId, saveVersion.Version, zone.ObjectId, xdoc))
                    {
                        saveVersion.UpdateDate = DateTime.Now;
                        saveVersion.Status = "F";
                        SaveEditVersion(trans, loginContext, saveVersion);

                        trans.Commit();
                        return saveVersion;
                    }
                }

                //zoneFsAccess.StoreWordMl is dependent on _bsMgr.QueueManager and therefor it needs to be perform before it call regenerateDocQueue
                if (candidateStatus == "G")
                {
                    // Only a "G" candidate queues regeneration, and it runs after the file is
                    // stored so the queued work can read it.
                    _bsMgr.QueueManager.QueueRegenerateDocument(trans, zone.DocumentId, "RegenerateDocument", saveVersion.ObjectId, saveVersion.EditId);
                }

                // A blank candidateStatus leaves the stored status unchanged, so the caller may
                // get back "S", "F" or any earlier status.
                trans.Commit();
                return saveVersion;
            }
        }

        /// <summary>
        /// Copies the temp file into the document's file store as
        /// "{documentId}.edit_{editId}.{version}.docx". For example, document 12, edit 7 and
        /// version 3 become "12.edit_7.3.docx".
        /// </summary>
        private bool StoreDocxEditFromTemp(int documentId, int version, int editId, string tempFileName)
        {
            try
            {
                // An empty name means there is nothing to store, and the method still returns
                // true.
                if (tempFileName != string.Empty)
                {
                    var fileName = documentId + ".edit_" + editId + "." + version + ".docx";
                    _bsMgr.FileStore.StoreFile(documentId, fileName, tempFileName);
                }
            }
            catch (TaraException)
            {
                // Only TaraException becomes false. Any other exception from the file store
                // propagates and ends the caller's using block without a commit.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inserts when dto.ObjectId is 0 and otherwise loads and overwrites that row. The id is
        /// returned so callers can keep writing to the same row.
        /// </summary>
        protected int SaveEditVersion(RdbTransaction transaction, LoginContext loginContext, EditVersionDTO dto)
        {
            EditVersion ev;

            if (dto.ObjectId == 0)
            {
                ev = (EditVersion)_businessObjectMgr.CreateBusinessObject(typeof(EditVersion));
            }
            else
            {
                ev = GetEditVersion(transaction, dto.ObjectId);
            }

            ev.Status = dto.Status;
            ev.UpdateDate = dto.UpdateDate;
            ev.Version = dto.Version;
            ev.EditId = dto.EditId;
            ev.ModificationCount = dto.ModificationCount;
            ev.ReplaceDocumentId = dto.ReplaceDocumentId;
            ev.UploadedBySubjectId = dto.UploadedBySubjectId;
            // The last updater always comes from the caller's login, never from the DTO.
            ev.LastUpdatedBySubjectId = loginContext.SubjectId;
            ev.UpdateInDb(transaction);

            // ProcessEditVersion stores this id in saveVersion.ObjectId, and the regeneration
            // queue entry and later saves use it.
            return ev.ObjectId;
        }

        /***
         * Process a wordml file posted by the wordML add in.
         * Additional actions added:
         * Remove PF and FS PF and PFS - Save replace current edit, forward doc to next participant and lock it for them (don't release the zone).
         */
        public string SaveWordML(LoginContext loginContext, XmlDocument xdoc, string status)
        {
            //wordDocument
            //		{urn:schemas-microsoft-com:office:office}CustomDocumentProperties
            //		/o:ReviewId
            //		/o:DocumentId
            //		/o:SubjectId
            //		/o:ObjectId
            //  <o:DocumentProperties>
            //    <o:TemplateLinkForWrite>bbb</o:TemplateLinkForWrite>
            //  </o:DocumentProperties>
            //  <o:CustomDocumentProperties>
            //    <o:TARASourceDocument dt:dt="string">aaa</o:TARASourceDocument>
            //  </o:CustomDocumentProperties>
            //		/w:body
            //			/w:p
            //				/w:pPr
            //					/w:bookmarkStart
            //						/w:name="TARA_ORIGINAL_PARAGRAPH_ID_E_38989"
            string review_id = "";
            // The four ids come from the custom document properties as text. Any that are absent
            // stay as empty strings.
            string document_id = "";
            string subject_id = "";
            string object_id = "";
            try
            {
                // If either element is missing, the indexers return null and the loop throws. The
                // catch below then turns that into an "F-" message.
                XmlElement customDocProps = xdoc["w:wordDocument"]["o:CustomDocumentProperties"];
                foreach (XmlNode childcustomDocProps in customDocProps.ChildNodes)
                {
                    // Names are lower-cased with the invariant culture, so "o:ReviewId" and
                    // "o:reviewid" both match.
                    switch (childcustomDocProps.Name.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "o:reviewid":
                            review_id = childcustomDocProps.InnerText;
                            break;
                        case "o:documentid":
                            document_id = childcustomDocProps.InnerText;
                            break;
                        case "o:subjectid":
                            subject_id = childcustomDocProps.InnerText;
                            break;
                        case "o:objectid"://get the edit id
                            object_id = childcustomDocProps.InnerText;
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                // Every failure from this method is a string starting with "F-", so callers can
                // tell failures apart by prefix.
                return "F-" + err.Message;
            }
            // The object id is the edit id. Without it, no zone can be found.
            if (object_id == "")
            {
                return "F-" + BSResource.BSResource139; //"Edit Id is Missing";
            }

            //Check if the wordml valid.
            EditDTO zone = _bsMgr.ZoneManager.GetEditZone(null, Convert.ToInt32(object_id));
            // Looks the zone up without a transaction, before any file is written.
            if (zone == null)
            {
                return "F-" + BSResource.BSResource140; //"Edit is invalid"
            }

            // A zone downloaded by someone else is refused. A zone with no downloader recorded
            // passes this check.
            if (zone.EditInWordDownloadedBy != null)
            {
                if (zone.EditInWordDownloadedBy.SubjectId != loginContext.SubjectId)
                {
                    return "F-" + BSResource.BSResource141; //"Job has been already downloaded by another participant or is currently opened in Word."
                }
            }

            // Accepts the upload only while the zone is in "E", the status ProcessEditVersion
            // writes for saves that do not forward.
            if (zone.EditInWordStatus != "E")
            {
                return "F-" + BSResource.BSResource142; //"Zone status is not in downloaded mode"
            }

            // The review id comes from the document's own properties, not from the zone.
            ReviewDTO review = _bsMgr.GetReview(loginContext, Convert.ToInt32(review_id));

            if (review == null)
            {
                return "F-" + BSResource.BSResource144; //"Review has been deleted or access is denied"
            }

            // A review with status "T" takes no further uploads.
            if (review.Status == "T")
            {
                return "F-" + BSResource.BSResource143; //"Review has been terminated"
            }

            //END Validation

            //Create the file folder.
            string tempFolder = _bsMgr.GetTempFilename("doc" + document_id, "dir");
            // A fresh folder per call, named after the document. It holds the WordML, the
            // conversion output and the log.
            System.IO.Directory.CreateDirectory(tempFolder);

            // Writes a log in the temp folder, with a copy location under the application's
            // data/log directory.
            FileLogger log = new FileLogger(tempFolder, document_id + "_Log", _bsMgr.AppDir + "/data/log");
            log.Log("---------------------------------------------------------------------------");
            log.Log("Document ID:" + document_id);
            log.Log("Time Start Processing:" + DateTime.Now);

            //Save the Word ML.
            string fileName = System.IO.Path.GetFileName(_bsMgr.GetTempFilename("tmpword", "xml"));
            // Keeps only the generated file name and places it inside the new folder, so the
            // conversion reads from and writes to one directory.
            fileName = tempFolder + "/" + fileName;

            xdoc.PreserveWhitespace = true;
            // PreserveWhitespace is set before saving so that the text runs written to disk keep
            // their spacing.
            xdoc.Save(fileName);

            //call TaraOfficeService conversion
            XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");
            // The converter is expected to write its result next to the input, with ".xml"
            // appended to the input file name. That path is loaded just below.
            FileParameter[] outFiles = _bsMgr.FileConversionManager.PerformFileConversion(log, "MSWord.Prepare", System.IO.Path.GetDirectoryName(fileName),
                new FileParameter[] { new FileParameter(null, System.IO.Path.GetFileName(fileName)) }, conversionOptions);

            //Translate the Word ML to document.
            XmlDocument outdoc = new XmlDocument();
            outdoc.PreserveWhitespace = false;
            // A missing or malformed conversion result throws here, before any version is written.
            outdoc.Load(fileName + ".xml");

            // Passes 0 as the version id so that the edit's last version is used, and passes an
            // empty file name so that only the WordML branch can store the file.
            EditVersionDTO result = ProcessEditVersion(loginContext, zone.ObjectId, 0, status, outdoc, "");

            log.Log("Time Stop Processing:" + DateTime.Now);

            // Removes the temp folder only after ProcessEditVersion has stored the file.
            Utils.DeleteDirectorySilent(tempFolder);
            return result.Status;
        }


        /***
        * Process a WordML file posted by the Auto Collator.
       */
        public string SaveWordML(LoginContext loginContext, string documentId, string editId, FileContentDTO fc, string status, bool returnAsErrorCode = false)
        {
            // Use PublishZoneValidation() to validate the request.
            PublishZoneValidationErrorCode statusCode = PublishZoneValidation(loginContext, status, editId, documentId);

            // Status "S" yields SKIP_VALIDATION, which is not SUCCESS, so this overload returns a
            // failure for "S" before doing any work.
            if (statusCode != PublishZoneValidationErrorCode.SUCCESS)
            {
                // The third overload asks for the raw enum name. Other callers get an "F-"
                // message.
                return returnAsErrorCode ? statusCode.ToString() : TranslatePublishZoneStatusCode(statusCode);
            }

            // The review id is taken from the zone, not from the request, and it is then used for
            // the document lookup and the log.
            EditDTO zone = _bsMgr.ZoneManager.GetEditZone(null, Convert.ToInt32(editId)); // zone is not null so we are safe here.
            int reviewId = zone.ReviewId;

            //Create the file folder.
            string tempFolder = _bsMgr.GetTempFilename("doc" + documentId, "dir");
            System.IO.Directory.CreateDirectory(tempFolder);

            FileLogger log = new FileLogger(tempFolder, documentId + "_Log", _bsMgr.AppDir + "/data/log");
            log.Log("---------------------------------------------------------------------------");
            log.Log("EditManager.SaveWordML-Begin");
            log.Log("Document ID:" + documentId);
            log.Log("Review ID:" + reviewId);
            log.Log("Paragraph ID:From " + zone.StartParagraphId + " to " + zone.EndParagraphId);
            log.Log("Time Start Processing:" + DateTime.Now);

            //Save the Word ML.
            string fileName = System.IO.Path.GetFileName(_bsMgr.GetTempFilename("tmpword", fc.FileExtension.Substring(1)));
            fileName = tempFolder + "/" + fileName;
            // Overwrites the DTO's file name with the temp path, so the caller's FileContentDTO is
            // changed.
            fc.FileName = fileName;

            // The stream is closed in finally so the file is released before the conversion opens
            // it.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            try
            {
                Utils.CopyStream(new System.IO.MemoryStream(fc.Data), fs);
            }
            finally
            {
                fs.Close();
            }

            // Fetches the document to read its ServerVersion, which selects the .docx path or the
            // WordML path.
            DocumentDTO curDoc = _bsMgr.GetDocument(loginContext, Convert.ToInt32(documentId), reviewId); // ignore the whether locking the doc or not

            //call TaraOfficeService conversion
            XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");


            EditVersionDTO result;
            // For server version 4.2.0 or later, the uploaded file itself, converted to .docx when
            // needed, is stored. No WordML is loaded.
            if (Utils.CompareVersionStrings(curDoc.ServerVersion, "4.2.0") >= 0)
            {
                // A .docx file skips conversion and is stored exactly as uploaded.
                if (fc.FileExtension != ".docx")
                {
                    // Asks MSWord.Prepare to save as .docx. The first output file's name is then
                    // used as the file to store.
                    conversionOptions.SetAttribute("saveAsDocx", bool.TrueString);

                    log.Log("EditManager.SaveWordML-Conversion to .docx format-Begin");
                    FileParameter[] outDocxFiles = _bsMgr.FileConversionManager.PerformFileConversion(log, "MSWord.Prepare", tempFolder,
                        new FileParameter[] { new FileParameter(null, System.IO.Path.GetFileName(fileName)) }, conversionOptions);
                    log.Log("EditManager.SaveWordML-Conversion to .docx format-End");
                    fileName = tempFolder + "/" + outDocxFiles[0].FileName;
                }

                // Passes a null XmlDocument, so ProcessEditVersion can store the file only through
                // the .docx branch.
                result = ProcessEditVersion(loginContext, zone.ObjectId, 0, status, null, fileName);
                // Runs after ProcessEditVersion has committed, in its own write without a
                // transaction. It marks the caller as uploader of the edit's last version.
                SetCurrentUploader(loginContext, zone.ObjectId);
            }
            else
            {
                log.Log("about to run file conversion");
                // Older documents go through the WordML conversion, and its ".xml" output is
                // loaded for ProcessEditVersion.
                FileParameter[] outFiles = _bsMgr.FileConversionManager.PerformFileConversion(log, "MSWord.Prepare", System.IO.Path.GetDirectoryName(fileName),
                    new FileParameter[] { new FileParameter(null, System.IO.Path.GetFileName(fileName)) }, conversionOptions);

                log.Log("file conversion completed");

                //Translate the Word ML to document.
                XmlDocument outdoc = new XmlDocument();
                outdoc.PreserveWhitespace = false;
                outdoc.Load(fileName + ".xml");

                result = ProcessEditVersion(loginContext, zone.ObjectId, 0, status, outdoc, "");
                SetCurrentUploader(loginContext, zone.ObjectId);
            }

            log.Log("Time Stop Processing:" + DateTime.Now);

            // The folder is deleted only on this path. Exceptions thrown earlier leave it in
            // place.
            Utils.DeleteDirectorySilent(tempFolder);
            log.Log("EditManager.SaveWordML-End");
            return result.Status;
        }

        /// <summary>
        /// Process a WordML file posted by the Outlook Add-in.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="documentId"></param>
        /// <param name="editId"></param>
        /// <param name="fileName">Should include entire path including temp folder</param>
        /// <param name="tempFolder">Temp folder to be deleted from bs agent</param>
        /// <param name="status"></param>
        /// <returns></returns>
        public string SaveWordML(LoginContext loginContext, string documentId, string editId, string fileName, string tempFolder, string status)
        {
            // Resolves tempFolder under the configured temp directory, or throws ArgumentException
            // before anything is read.
            string tempPath = GetTempSubfolderPath(tempFolder);
            try
            {
                // Only the extension of fileName is used. The content is always read from
                // "attachment" plus that extension inside the temp folder.
                var extension = Path.GetExtension(fileName)?.ToLower(CultureInfo.InvariantCulture);

                var fileContent = new FileContentDTO
                {
                    FileName = documentId + extension,
                    FileExtension = extension
                };

                // The byte array is read in full and the stream closed before SaveWordML rewrites
                // the data into its own temp folder.
                using (var fs = new FileStream(Path.Combine(tempPath, "attachment" + extension), FileMode.Open))
                {
                    fileContent.Data = FileUtils.StreamToByteArray(fs);
                }

                // Asks for raw status codes, so a validation failure comes back as the enum name
                // and not as an "F-" message.
                return SaveWordML(loginContext, documentId, editId, fileContent, status, true);
            }
            finally
            {
                // Deletes the caller's temp folder whether SaveWordML succeeded, failed or threw.
                Utils.DeleteDirectorySilent(tempPath);
            }
        }

        /// <summary>
        /// Returns the full path of tempFolder and requires it to lie strictly inside the temp
        /// directory. An empty TempDir means the current directory.
        /// </summary>
        private string GetTempSubfolderPath(string tempFolder)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(_bsMgr.TempDir) ? "." : _bsMgr.TempDir);
            // GetFullPath collapses ".." segments. With base "/srv/tmp", the value "../etc"
            // becomes "/srv/etc", and the prefix check then rejects it. A rooted tempFolder
            // replaces the base in Combine and is checked in the same way.
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, tempFolder));
            // The trailing separator stops a sibling such as "/srv/tmp2" from matching "/srv/tmp".
            // It also means an empty tempFolder, which resolves to the base itself, is rejected.
            string basePrefix = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison ignores case, so a path that differs from the base only in letter
            // case is still accepted.
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Temp folder must be located inside the temp directory.", "tempFolder");
            return fullPath;
        }

        /***
         * Revert Edit.
         */
        public string RevertEditVersion(LoginContext loginContext, Int32 editVersionId, out XmlDocument returnXml)
        {

            // Later-version rows and files are removed inside this transaction. The transaction is
            // committed only after the reverted WordML has loaded.
            using (IDisposableRdbTransaction trans = _rdbMgr.GetDisposableRdbTransaction(null, null))
            {
                // Set first, so every early return leaves the out value null.
                returnXml = null;
                // The target version is read outside the transaction; the returned string reports
                // when it does not exist.
                EditVersionDTO version = GetEditVersion(loginContext, editVersionId);

                if (version == null)
                {
                    return BSResource.BSResource145; //"Version does not exist.";
                }

                ListEditVersionDTO cond = new ListEditVersionDTO();
                cond.EditId = version.EditId;
                IList<EditVersionDTO> list = ZoneDataAccess.ListEditVersions(trans, cond);

                // Example: a revert to version 2 is refused if version 3 or later has status P, R,
                // PF or G. If the later versions are all "S" or "F", they are deleted.
                foreach (EditVersionDTO dto in list)
                {
                    if (dto.Version > version.Version)
                    {
                        if (dto.Status == "P" || dto.Status == "R" ||
                            dto.Status == "PF" || dto.Status == "G")
                        {
                            return BSResource.BSResource146; //"Edit has been released.";
                        }
                    }
                }

                //Get the document Id and edit Id involved in this version.
                EditDTO edit = _bsMgr.ZoneManager.GetEditZone(trans, version.EditId);

                //Get the list of edit version.
                IList<EditVersion> updVer = ListLinkEditVersion(trans, version);
                // The list includes the target version itself, because ListLinkEditVersion uses
                // >=. Skipping its ObjectId keeps that one row.
                foreach (EditVersion ev in updVer)
                {
                    if (ev.ObjectId != editVersionId)
                    {
                        //File izzit exists to perform the processing?.
                        try
                        {
                            // Errors from the file delete are swallowed, so a missing file does
                            // not stop the row from being deleted.
                            _bsMgr.FileStore.DeleteFile(edit.DocumentId, "edit_" + ev.EditId, ev.Version.ToString(), 0);
                        }
                        catch (System.Exception)
                        {
                        }
                        ev.DeleteFromDb(trans, loginContext);
                    }
                }

                XmlDocument xdoc = new XmlDocument();
                // Loads the target version's WordML file. A missing file throws here, before the
                // commit, so the deletions are not kept.
                xdoc.Load(new ZoneFileStoreAccess(_bsMgr.FileStore).GetWordMlFileName(edit.DocumentId, version.Version, edit.ObjectId, ".xml"));
                returnXml = xdoc;
                trans.Commit();
                return BSResource.BSResource147;  //"Edit has been reverted.";

            }
        }

        /// <summary>
        /// Reads and writes outside any transaction. An edit that has no version yet makes this
        /// fail.
        /// </summary>
        private void SetCurrentUploader(LoginContext loginContext, int editId)
        {
            EditVersion editVersion = GetLastEditVersion(null, editId);
            editVersion.UploadedBySubjectId = loginContext.SubjectId;
            editVersion.UpdateInDb();
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns the first failing code. SUCCESS means the
        /// edit exists and is in "E", and that the caller is a participant who downloaded it. It
        /// also means the zone is Released, Returned or Pending, the review is usable, the edit is
        /// inside the border and the caller's role allows the action.
        /// </summary>
        private PublishZoneValidationErrorCode PublishZoneValidation(LoginContext loginContext, string status, string editId, string documentId)
        {
            // If the requested status is S, no validation is necessary
            if ("S" == status)
                return PublishZoneValidationErrorCode.SKIP_VALIDATION;

            // Get document
            int docId = Convert.ToInt32(documentId);
            // The document must exist, even though later checks use the zone's review id.
            BusinessObjects.Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, docId);

            // A missing document, a missing zone and a role outside the contributor list all
            // report INVALID_INPUT.
            if (document == null)
                return PublishZoneValidationErrorCode.INVALID_INPUT;

            // Return if EditId is empty
            if (editId == "")
                return PublishZoneValidationErrorCode.EDIT_ID_MISSING;

            // Get edit
            EditDTO zone = _bsMgr.ZoneManager.GetEditZone(null, Convert.ToInt32(editId));

            // The edit id is parsed only after the empty check above.
            if (zone == null)
                return PublishZoneValidationErrorCode.INVALID_INPUT;

            // Matches the "E" requirement of the WordML overload, which skips this validation.
            if (zone.EditInWordStatus != "E")
                return PublishZoneValidationErrorCode.WRONG_ZONE_STATUS;

            // A null participant means the caller is not part of the review that owns the zone.
            ParticipantDTO crntParticipant = _bsMgr.GetParticipant(loginContext, zone.ReviewId, loginContext.SubjectId, true);

            if (crntParticipant == null)
                return PublishZoneValidationErrorCode.NONPARTICIPANTS;

            /// Edit can be published only to person who downloaded it.
            if (zone.EditInWordDownloadedBy == null || zone.EditInWordDownloadedBy.SubjectId != loginContext.SubjectId)
                return PublishZoneValidationErrorCode.ACCESS_DENIED;

            // The zone status is derived from all of the zone's versions together with its
            // EditInWordStatus.
            ZoneStatus zoneStatus = SharedUtils.GetZoneStatus(zone.EditVersionDTOs.ToArray(), zone.EditInWordStatus);
            if (zoneStatus != ZoneStatus.Released && zoneStatus != ZoneStatus.Returned && zoneStatus != ZoneStatus.Pending)
                return PublishZoneValidationErrorCode.ACCESS_CONFLICT;

            //Review status validation 
            ReviewDTO review = _bsMgr.GetReview(loginContext, Convert.ToInt32(zone.ReviewId));

            // Covers both a deleted review and a review the caller cannot access.
            if (review == null)
                return PublishZoneValidationErrorCode.INVALID_REVIEW;

            if (review.Status == "T")
                return PublishZoneValidationErrorCode.REVIEW_TERMINATED;

            //Edit border check.
            if (!_bsMgr.AllowZoneActions(loginContext, zone.ReviewId, Convert.ToInt32(documentId)))
                return PublishZoneValidationErrorCode.EDIT_OUTSIDE_BORDER;

            //Role & Permission check
            List<string> contributorRoles = new List<string> { "Contributor", "Owner-Contributor", "Author-Contributor", "Super-Contributor" };
            // Only these four role names can publish. The names must match exactly.
            if (!contributorRoles.Contains(crntParticipant.Role))
                return PublishZoneValidationErrorCode.INVALID_INPUT;

            // Permissions are looked up by the participant's role name.
            Selnomex.Tara.Shared.PermissionSet crntParticipantPermission = _bsMgr.PermissionSets.GetReviewRole(crntParticipant.Role);

            //Action Validation
            if (status == "PF")
            {
                // "PF" is refused for Contributor and Author-Contributor. A Super-Contributor is
                // refused only when the zone has more than one contributor role.
                if (crntParticipantPermission.Title == "Author-Contributor" || crntParticipantPermission.Title == "Contributor")
                {
                    return PublishZoneValidationErrorCode.ACTION_FORBIDDEN;
                }
                else if (crntParticipantPermission.Title == "Super-Contributor" && zone.EditRoleDTOs.Count(x => x.IsContributor) > 1)
                {
                    return PublishZoneValidationErrorCode.ACTION_FORBIDDEN;
                }
            }

            //the text Reviewer has been modified/changed/add because of any28. the permission is changed as every one has the complete permission (excluding reviewer).
            if (crntParticipantPermission == null || (!crntParticipantPermission.HasAuthorPermission && review.Status == "C"))
                return PublishZoneValidationErrorCode.REVIEW_TERMINATED;

            // Only this value lets SaveWordML continue. SKIP_VALIDATION is treated as a failure
            // there.
            return PublishZoneValidationErrorCode.SUCCESS;
        }

        /// <summary>
        /// Maps each code to a message prefixed with "F-". Codes not listed, such as
        /// EDIT_OUTSIDE_BORDER, ACCESS_CONFLICT and SUCCESS, fall through to the generic message.
        /// </summary>
        private string TranslatePublishZoneStatusCode(PublishZoneValidationErrorCode statusCode)
        {
            // Translate PublishZoneValidationErrorCode to a user readable message

            switch (statusCode)
            {
                case PublishZoneValidationErrorCode.SKIP_VALIDATION: // For backward compabiliy
                    return "F-" + BSResource.CannotCompleteAction; // generic status failed message?
                case PublishZoneValidationErrorCode.EDIT_ID_MISSING:
                    return "F-" + BSResource.BSResource139;
                case PublishZoneValidationErrorCode.WRONG_ZONE_STATUS:
                    return "F-" + BSResource.BSResource142;
                case PublishZoneValidationErrorCode.ACCESS_DENIED:
                    return "F-" + BSResource.BSResource141;
                case PublishZoneValidationErrorCode.INVALID_REVIEW:
                    return "F-" + BSResource.BSResource144;
                case PublishZoneValidationErrorCode.REVIEW_TERMINATED:
                    return "F-" + BSResource.BSResource143;
                case PublishZoneValidationErrorCode.ACTION_FORBIDDEN:
                    return "F-" + BSResource.CannotCompleteAction;
                // INVALID_INPUT, which covers a missing document, a missing zone or a role outside
                // the contributor list, is reported with the ActionIsConflicts text.
                case PublishZoneValidationErrorCode.INVALID_INPUT:
                    return "F-" + BSResource.ActionIsConflicts;
                case PublishZoneValidationErrorCode.NONPARTICIPANTS:
                    return "F-" + BSResource.NotAParticipant;
                default:
                    return "F-" + BSResource.CannotCompleteAction; // generic message?
            }
        }
    }
}
