/*
 * Builds filtered lists of reviews, participants, review documents and timed-out document ids by
 * assembling SQL WHERE text in StringBuilders and passing it to the business-object and data-store
 * layers. Most list methods run one query for the main rows, then a second query with the same
 * filter joined the other way round to load related records into a dictionary keyed by object id,
 * and attach them in a loop. The child and sub-review helpers fill a ListReviewDTO and delegate to
 * ListReviews. MakeWorkgroupIdClause limits results to the caller's workgroups, and
 * AllowToImportAnnotation chains several checks that each can refuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Data;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices
{
    public partial class ReviewManager : IReviewManager
    {
        /// <summary>
        /// Only ParentReviewId is set and callerSubjectId is 0, so ListReviews adds no workgroup
        /// restriction. If the deleted flags keep false values, Deleted=0 is added and only
        /// undeleted children come back, sorted by ObjectId.
        /// </summary>
        public virtual IList<Review> ListChildReviews(RdbTransaction trans, int reviewId)
        {
            ListReviewDTO listParams = new ListReviewDTO();
            listParams.ParentReviewId = reviewId;
            return ListReviews(trans, 0,  listParams);
        }
        /// <summary>
        /// Setting both IncludeDeletedReviews and DeletedReviewsOnly makes ListReviews append
        /// Deleted=1, so only deleted children of the review are returned.
        /// </summary>
        public IList<Review> ListDeletedChildReviews(RdbTransaction trans, int reviewId)
        {
            ListReviewDTO listParams = new ListReviewDTO();
            listParams.ParentReviewId = reviewId;
            listParams.IncludeDeletedReviews = true;
            listParams.DeletedReviewsOnly = true;
            return ListReviews(trans, 0, listParams);
        }

        /// <summary>
        /// IncludeDeletedReviews is true. If DeletedReviewsOnly stays false, neither deleted branch
        /// in ListReviews matches, so deleted and undeleted sub-reviews are both returned.
        /// </summary>
        public IList<Review> ListSubReviews(RdbTransaction trans, int reviewId)
        {
            ListReviewDTO listParams = new ListReviewDTO();
            listParams.SubReviewParentId = reviewId;
            listParams.IncludeDeletedReviews = true;
            return ListReviews(trans, 0, listParams);
        }

        /// <summary>
        /// Runs two queries over the same filter. The first loads ReviewDocument rows joined to
        /// T_Document and ordered by DocSequence. The second loads the matching Document rows into
        /// a dictionary keyed by id, and the loop attaches one document to each link.
        /// </summary>
        public virtual IList<ReviewDocument> ListReviewDocuments(RdbTransaction trans, int reviewId,
            bool includeReferenceOnly, bool includeNonPrepared)
        {
            StringBuilder whereStr = new StringBuilder();
            whereStr.Append("rd.").Append("ReviewId").Append("=").Append(reviewId);
            // Reference-only links are left out unless asked for. AddQuotes(false) renders the
            // boolean as a quoted literal for the database.
            if (!includeReferenceOnly) {
                whereStr.Append(" AND rd.").Append("ReferenceOnly").Append("=")
                        .Append(_rdbMgr.AddQuotes(false));
            }
            // Without includeNonPrepared, only documents whose ConvertStatus is "C" are kept.
            if (!includeNonPrepared) {
                whereStr.Append(" AND d.").Append("ConvertStatus").Append("=")
                        .Append(_rdbMgr.AddQuotes("C"));
            }
            // This join is needed by both queries, because each of them uses both the rd and d
            // aliases.
            whereStr.Append(" AND d.").Append("ObjectId").Append("=").Append("rd.")
                    .Append("DocumentId");

            IList<ReviewDocument> reviewDocRes = _businessObjectMgr.GetObjectList<ReviewDocument>(trans,
                "ReviewDocument", "rd", "T_Document d", whereStr.ToString(),
                new OrderByElement[] { new OrderByElement("d.DocSequence", OrderByElement.Direction.ASCENDING) });

            IDictionary docD = _businessObjectMgr.GetObjectDict(trans, "Document",
                typeof(Document), "d", "T_ReviewDocument rd", whereStr.ToString(),
                null);
            // Both queries share one where string, so the document ids in reviewDocRes are the
            // keys that were loaded into docD.
            foreach(ReviewDocument rd in reviewDocRes) {
                rd.Document = (Document)docD[rd.DocumentId];
            }

            return reviewDocRes;
        }

        /// <summary>
        /// Returns the ids of documents in the review that have ConvertStatus "F" and a queue entry
        /// whose output contains the preparation failure text. Offline mode returns an empty array,
        /// not null, so callers can loop over the result without a null check.
        /// </summary>
        public int[] ListPreparationTimeoutDocumentIDs(RdbTransaction trans, int reviewId)
        {
            // document preparation isn't used when running offline.
            if ( _bsMgr.IsInOfflineMode() ) {
                return new int[0];
            }

            StringBuilder whereStr = new StringBuilder();
            whereStr.Append("rd.").Append("ReviewId").Append("=").Append(reviewId);
            whereStr.Append(" AND d.").Append("ConvertStatus").Append("=")
                .Append(_rdbMgr.AddQuotes("F"));
            // The % wildcards on both sides match the text anywhere inside OutputText.
            whereStr.Append(" AND q.").Append("OutputText").Append(" LIKE ")
                .Append(_rdbMgr.AddQuotes("%Document failed to prepare in%"));
            // Queue entries are joined to the document and to the review link. An entry only
            // counts if its document belongs to this review.
            whereStr.Append(" AND q.").Append("DocumentId").Append("=")
                .Append("d.").Append("ObjectId");
            whereStr.Append(" AND q.").Append("DocumentId").Append("=")
                .Append("rd.").Append("DocumentId");

            IList<QueueEntry> queueEntries = _businessObjectMgr.GetObjectList<QueueEntry>(trans, "QueueEntry", "q",
                "T_ReviewDocument rd, T_Document d", whereStr.ToString(), null);

            // One id is added per matching queue entry, so a document with several matching
            // entries shows up more than once.
            List<int> list = new List<int>();
            foreach (QueueEntry queueEntry in queueEntries) {
                list.Add(queueEntry.DocumentId);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Runs the checks in order and returns false at the first one that fails: config switch,
        /// review status, non-multiphase flow, modern PDF documents present, then comment or
        /// propose permission. Later lookups are skipped once an earlier check refuses.
        /// </summary>
        public bool AllowToImportAnnotation(LoginContext loginContext, int reviewId ) {
            ConfigDTO config = _bsMgr.GetConfiguration(loginContext, ObjectType.REVIEW, reviewId,
                "ImportPdfAnnotations");
            // An IntParam1 of 0 turns the feature off for this review. Any other value lets the
            // remaining checks run.
            if (config.IntParam1 == 0)
            {
                return false;
            }

            // allow only in these review states
            ReviewDTO review=this.GetReview(loginContext,reviewId);
            // Only status codes "P", "O" and "C" pass this check. Any other status refuses the
            // import.
            if ( review.Status!="P" && review.Status!="O" 
                &&review.Status!="C" ) {
                return false ;
            }
            // allow if review is not multiphase
            IReviewFlow rf = this._businessObjectMgr.BSManager.GetReviewFlow(review.ReviewFlow);
            if (rf.IsMultiphase) {
                return false ;
            }
            // allow if there are modern pdf documents available in the review
            bool filteredModernPdfExist=this.ListModernPdfDocuments(loginContext, reviewId).Any();
            if ( !filteredModernPdfExist ) {
                return false;
            }

            // allow if participant permission allows ( participant must have comment / propose permission to be able to see the 
            // annotate button , otherwise , do not see the annotate button
            ParticipantPermissionDTO participantPermission=GetParticipantPermission(loginContext, reviewId);
            // One of the two permissions is enough. The import is refused only when the
            // participant can neither comment nor propose changes.
            if ( !participantPermission.AllowComment && !participantPermission.AllowProposeChange )
            {
                return false;
            }
           
            return true;
        }

        /// <summary>
        /// Loads every review link for a document, then loads the linked reviews in a second query
        /// and attaches each one to its link.
        /// </summary>
        public IList<ReviewDocument> ListReviewDocumentsForDocument(RdbTransaction trans, int documentId)
        {
            StringBuilder whereStr = new StringBuilder();
            whereStr.Append("rd.").Append("DocumentId").Append("=").Append(documentId);

            IList<ReviewDocument> reviewDocs = _businessObjectMgr.GetObjectList<ReviewDocument>(trans,
                "ReviewDocument", "rd", null, whereStr.ToString(), null);

            // Load the associated reviews
            whereStr.Append(" AND r.").Append("ObjectId").Append("=").Append("rd.").Append("ReviewId");
            IDictionary reviewD = _businessObjectMgr.GetObjectDict(trans, "Review",
                typeof(Review), "r", "T_ReviewDocument rd", whereStr.ToString(),
                null);
            // Each link gets the review keyed by its ReviewId from the dictionary built with the
            // same document filter.
            foreach (ReviewDocument rd in reviewDocs) {
                rd.Review = (Review)reviewD[rd.ReviewId];
            }

            return reviewDocs;
        }

        /// <summary>
        /// Applies the same reference-only, prepared and join filters as ListReviewDocuments but
        /// returns plain Document objects ordered by DocSequence. Cast and ToList copy the result
        /// into a new List.
        /// </summary>
        public virtual IList<Document> ListDocuments(RdbTransaction trans, int reviewId,
            bool includeReferenceOnly, bool includeNonPrepared)
        {
            StringBuilder whereStr = new StringBuilder();
            whereStr.Append("rd.").Append("ReviewId").Append("=").Append(reviewId);
            if ( !includeReferenceOnly ) {
                whereStr.Append(" AND rd.").Append("ReferenceOnly").Append("=")
                        .Append(_rdbMgr.AddQuotes(false));
            }
            if (!includeNonPrepared)
            {
                whereStr.Append(" AND d.").Append("ConvertStatus").Append("=")
                        .Append(_rdbMgr.AddQuotes("C"));
            }
            whereStr.Append(" AND d.").Append("ObjectId").Append("=").Append("rd.").Append("DocumentId");

            return _businessObjectMgr.GetObjectList<Document>(trans, "Document",
                "d", "T_ReviewDocument rd", whereStr.ToString(),
                new OrderByElement[] { new OrderByElement("d.DocSequence", OrderByElement.Direction.ASCENDING) }).Cast<Document>().ToList();
        }

        /// <summary>
        /// Retrieves the list of image altTexts from the specific modificationCount of the offline default html for a given document.
        /// </summary>
        /// <param name="documentId">Document ID.</param>
        /// <param name="modificationCount">Offline default HTML version archived in T_FileStore before converting the original.</param>
        /// <returns>A list of image altTexts from a given offline default HTML.</returns>
        public IList ListOfflineDocumentImages(RdbTransaction trans, int documentId, int modificationCount)
        {
            // A missing document returns null. A document with no matching images returns an empty
            // list, so callers must handle both cases.
            IList res = new ArrayList();
            Document doc = GetDocument((RdbTransaction)null, documentId);

            if (doc == null) {
                return null;
            }

            // Retrieve the given modificationCount of the offline default html from the file store as XmlDocument.
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver stops the loader from resolving external resources such as DTDs
            // or external entities while it parses the stored HTML.
            xmlDoc.XmlResolver = null;
            xmlDoc.PreserveWhitespace = false;
            // The using block disposes the file-store stream as soon as Load has read it.
            using (Stream strDocAsHTML = _bsMgr.FileStore.GetFile(documentId, "html",
                                                                 "2", modificationCount)) { // offline default
                // XmlDocument.Load needs well-formed markup. HTML that is not well-formed XML
                // makes it throw XmlException.
                xmlDoc.Load(strDocAsHTML);
            }

            // Selects img elements at any depth under the root html element whose src is exactly
            // the placeholder path. All other images are ignored.
            XmlNodeList imgNodes =
                xmlDoc.SelectNodes("html//img[@src='../images/picturebox.gif']");

            foreach (XmlNode imgNode in imgNodes) {
                string nameRefImg = imgNode.Attributes["alt"].Value;
                // Images with an empty alt are skipped, so the list holds only usable alt texts.
                if (!String.IsNullOrEmpty(nameRefImg)) {
                    res.Add(nameRefImg);
                }
            }

            return res;
        }

        /// <summary>
        /// Builds the filter by string concatenation of int ids. A callerSubjectId of 0 returns
        /// every participant of the review; a nonzero value narrows it to that subject's row. Rows
        /// are ordered by the subject's FullName.
        /// </summary>
        public virtual IList<Participant> ListParticipants(RdbTransaction trans, int reviewId,
            int callerSubjectId, bool includeSubject)
        {
            string whereClause = "p.ReviewId = " + reviewId + " AND s.ObjectId = p.SubjectId";
            if ( callerSubjectId != 0 ) {
                whereClause += " AND p.SubjectId=" + callerSubjectId;
            }
            IList<DataRecord> participantRecs = _dataStore.GetRecordList(trans, "Participant",
                "p", "T_Subject s", whereClause,
                new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING) });

            IDictionary subjectD = null;
            // The subject dictionary is loaded with the same clause only when includeSubject is
            // set. Otherwise subjectD stays null and is never read, because the loop checks the
            // same flag.
            if ( includeSubject ) {
                subjectD = _dataStore.GetRecordDict(trans, "Subject", "s",
                "T_Participant p", whereClause, null);
            }

            List<Participant> participants = new List<Participant>();
            foreach( DataRecord rec in participantRecs ) {
                Participant participant = new Participant();
                participant.init(_businessObjectMgr, rec);
                if ( includeSubject ) {
                    Subject subj = new Subject();
                    subj.init(_businessObjectMgr, (DataRecord)subjectD[participant.SubjectId]);
                    participant.Subject = subj;
                }
                participants.Add(participant);
            }
            return participants;
        }

        /// <summary>
        /// Each filter is applied only when its field is nonzero or non-null. The leading "1=1"
        /// lets every later condition start with " AND " whether or not SubjectId was given.
        /// </summary>
        public IList<Participant> ListParticipantsBySubject(RdbTransaction trans, int callerSubjectId,
            ListParticipantParamsDTO listParams)
        {
            StringBuilder whereStr = new StringBuilder();

            if (listParams.SubjectId != 0) {
                whereStr.Append("p.").Append("SubjectId").Append("=")
                        .Append(listParams.SubjectId);
            } else {
                whereStr.Append("1=1");
            }

            if (listParams.Status != null) {
                whereStr.Append(" AND p.").Append("Status").Append(" IN ")
                        .Append(_rdbMgr.MakeInClause(listParams.Status));
            }

            // This join of participant to review is always added. Every r. condition below and the
            // ORDER BY on review columns depend on it.
            whereStr.Append(" AND r.").Append("ObjectId").Append("=p.")
                    .Append("ReviewId");
            if (listParams.WorkgroupId != 0) {
                whereStr.Append(" AND r.").Append("WorkgroupId").Append("=")
                        .Append(listParams.WorkgroupId);
            }
            if (listParams.ReviewStatus != null) {
                whereStr.Append(" AND r.").Append("Status").Append(" IN ")
                        .Append(_rdbMgr.MakeInClause(listParams.ReviewStatus));
            }
            // A nonzero caller id limits results to reviews in the caller's workgroups. A caller
            // in no workgroup gets the " AND 1=0" clause and an empty list.
            if (callerSubjectId != 0) {
                whereStr.Append(MakeWorkgroupIdClause(trans, "r.", callerSubjectId));
            }
            if (listParams.ReviewType != null) {
                whereStr.Append(" AND r.").Append("ReviewType").Append(" = ")
                    .Append(_rdbMgr.AddQuotes(listParams.ReviewType));
            }

            if (listParams.ReviewTitle != null)
            {
                // A title containing % is used as a LIKE pattern; otherwise it must match exactly.
                // Both forms are wrapped by MakeIgnoreCaseClause.
                if (listParams.ReviewTitle.Contains("%"))
                {
                    whereStr.Append(" AND ").Append(_rdbMgr.MakeIgnoreCaseClause("r.Title",
                        " LIKE ", _rdbMgr.AddQuotes(listParams.ReviewTitle)));
                }
                else
                {
                    whereStr.Append(" AND ").Append(_rdbMgr.MakeIgnoreCaseClause("r.Title",
                        " = ", _rdbMgr.AddQuotes(listParams.ReviewTitle)));
                }
            }

            // Ignore the reviews where the caller is the owner since there is an alternate
            // API for getting this combination from the ReviewManager
            if (listParams.ExcludeReviewsWhereOwner) {
                whereStr.Append(" AND r.").Append("OwnerId").Append("<>p.")
                        .Append("SubjectId");
            }

            // Both flags true gives only deleted reviews, and both false gives only undeleted
            // ones. IncludeDeletedReviews true with DeletedReviewsOnly false adds no Deleted
            // filter, and the reverse mix adds none either.
            if (listParams.IncludeDeletedReviews && listParams.DeletedReviewsOnly) {
                whereStr.Append(" AND r.").Append("Deleted").Append("=1");
            }
            else if (!listParams.IncludeDeletedReviews && !listParams.DeletedReviewsOnly) {
                whereStr.Append(" AND r.").Append("Deleted").Append("=0");
            }

            string sortBy;
            // A SortBy value outside the four listed columns leaves orderBy null, so rows come
            // back in whatever order the database returns them.
            switch (listParams.SortBy) {
            case (int)ListParticipantParamsDTO.SortByColumn.EndDate: sortBy = "r.EndDate"; break;
            case (int)ListParticipantParamsDTO.SortByColumn.Title: sortBy = "r.Title"; break;
            case (int)ListParticipantParamsDTO.SortByColumn.ReviewStatus: sortBy = "r.Status"; break;
            case (int)ListParticipantParamsDTO.SortByColumn.ParticipantStatus: sortBy = "p.Status"; break;
            default: sortBy = null; break;
            }
            OrderByElement[] orderBy;
            if (sortBy == null) {
                orderBy = null;
            } else {
                orderBy = new OrderByElement[] { new OrderByElement(sortBy,
                    listParams.SortDescending ? OrderByElement.Direction.DESCENDING :
                    OrderByElement.Direction.ASCENDING) };
            }

            // The filter is captured here before whereStr is extended for the owner lookup or
            // cleared for the format query. The later queries embed this snapshot rather than the
            // changed builder.
            string whereClause = whereStr.ToString();
            IList<DataRecord> participantRecs = _dataStore.GetRecordList(trans, "Participant", "p",
                "T_Review r", whereClause, orderBy);
            IDictionary reviewD = null, ownerD = null;
            Dictionary<int, string> formatNames = null;

            // Owner and format-name loading sit inside this branch, so IncludeOwnerDto and
            // IncludeDocumentFormatName have no effect unless IncludeReviewDto is also set.
            if (listParams.IncludeReviewDto) {
                reviewD = _dataStore.GetRecordDict(trans, "Review", "r",
                    "T_Participant p", whereClause, null);
                if (listParams.IncludeOwnerDto) {
                    // Only the builder changes here; whereClause already holds the earlier string,
                    // so the review dictionary and the format query are unaffected.
                    whereStr.Append(" AND o.").Append("ObjectId").Append("=r.").Append("OwnerId");
                    ownerD = _dataStore.GetRecordDict(trans, "Subject", "o", "T_Participant p, T_Review r",
                        whereStr.ToString(), null);
                }

                if (listParams.IncludeDocumentFormatName) {
                    // Clearing the builder lets it be reused for a full SELECT statement, with the
                    // saved whereClause pasted in and joined through T_ReviewDocument to
                    // T_Document.
                    whereStr.Length = 0;
                    whereStr.Append("SELECT DISTINCT r.").Append("ObjectId")
                            .Append(", d.").Append("FormatName")
                            .Append(" FROM T_Participant p, T_Review r, T_ReviewDocument rd, T_Document d")
                            .Append(" WHERE ").Append(whereClause).Append(" AND rd.").Append("ReviewId")
                            .Append("=r.").Append("ObjectId").Append(" AND d.").Append("ObjectId")
                            .Append("=rd.").Append("DocumentId");
                    formatNames = _reviewDataAccess.GetReviewFormatNames(trans, whereStr.ToString());
                }
            }

            List<Participant> participants = new List<Participant>();
            foreach (DataRecord record in participantRecs) {
                Participant participant = new Participant();
                participant.init(_businessObjectMgr, record);
                if (listParams.IncludeReviewDto) {
                    Review review = new Review();
                    review.init(_businessObjectMgr, (DataRecord)reviewD[participant.ReviewId]);
                    // Check for overdue status
                    review.CheckForOverdue(trans, _bsMgr);
                    review.UpdateStatusSequenceFromStatus();
                    participant.Review = review;

                    if (listParams.IncludeOwnerDto) {
                        Subject owner = new Subject();
                        owner.init(_businessObjectMgr, (DataRecord)ownerD[review.OwnerId]); 
                        review.OwnerSubject = owner;
                    }

                    if (listParams.IncludeDocumentFormatName) {
                        FindFormatName(formatNames, review);
                    }

                    //For additional API, sort, by getting the status sequence of the review before it is filter away.
                    if (listParams.Status != null) {
                        switch (participant.Status) {
                            case "N":
                                participant.StatusSequence = 1;
                                break;
                            case "P":
                                participant.StatusSequence = 2;
                                break;
                            case "C":
                                participant.StatusSequence = 4;
                                break;
                            case "F":
                                participant.StatusSequence = 3;
                                break;
                            case "O":
                                participant.StatusSequence = 5;
                                break;
                        }
                    }
                }
                participants.Add(participant);
            }

            return participants;
        }

        /// <summary>
        /// Loads the subject's workgroups and returns a clause starting with " AND ", ready to
        /// append. With no workgroups it returns " AND 1=0", which matches no rows, so the caller
        /// sees nothing rather than everything.
        /// </summary>
        private string MakeWorkgroupIdClause(RdbTransaction trans, string tablePrefix, int subjectId)
        {
            WorkgroupDTO[] workgroups = _bsMgr.WorkgroupManager.ListWorkgroupsForSubject(trans,
                null, subjectId, null, true, true, true, null);
            if (workgroups.Any()) {
                // Copies the workgroup ids into an array. For example, workgroups 3 and 7 give "
                // AND r.WorkgroupId IN " followed by MakeInClause of [3, 7].
                int[] objectIds = new int[workgroups.Length];
                int i = 0;
                foreach (WorkgroupDTO wrkgrp in workgroups) {
                    objectIds[i] = wrkgrp.ObjectId;
                    i++;
                }
                return " AND " + tablePrefix + "WorkgroupId IN " + _rdbMgr.MakeInClause(objectIds);
            }
            return " AND 1=0";
        }

        /// <summary>
        /// Shared query engine for the review lists. Every filter is optional, with 0 or null
        /// meaning off. The same where string is reused for the owner and format-name lookups, so
        /// the attached data covers exactly the listed reviews.
        /// </summary>
        public IList<Review> ListReviews(RdbTransaction trans, int callerSubjectId, ListReviewDTO listParams) 
        {
            //the query statement of list review and list review child is indentical except that where clause 
            // for list review child id findable
            StringBuilder whereStr = new StringBuilder();
            if (listParams.WorkgroupId != 0) {
                whereStr.Append("r.").Append("WorkgroupId").Append("=")
                        .Append(listParams.WorkgroupId);
            } else {
                whereStr.Append("1=1");
            }
            if (listParams.OwnerId != 0) {
                whereStr.Append(" AND r.").Append("OwnerId").Append("=")
                        .Append(listParams.OwnerId);
            }
            if (listParams.FolderId != 0) {
                whereStr.Append(" AND r.").Append("FolderId").Append("=")
                        .Append(listParams.FolderId);
            }
            if (listParams.Title != null) {
                // Unlike ListParticipantsBySubject, the title comparison here is not wrapped in a
                // case-insensitive clause.
                if (listParams.Title.Contains("%")) {
                    whereStr.Append(" AND r.").Append("Title").Append(" LIKE ")
                            .Append(_rdbMgr.AddQuotes(listParams.Title));
                } else {
                    whereStr.Append(" AND r.").Append("Title").Append("=")
                            .Append(_rdbMgr.AddQuotes(listParams.Title));
                }
            }

            if (listParams.Status != null) {
                whereStr.Append(" AND r.").Append("Status").Append(" IN ")
                        .Append(_rdbMgr.MakeInClause(listParams.Status));
            }
            //Filter reviews by parent review.
            if (listParams.ParentReviewId != 0) {
                whereStr.Append(" AND r.").Append("ParentReviewId").Append("=")
                        .Append(listParams.ParentReviewId);
            }
            //Filter reveiws by sub review parent.
            if (listParams.SubReviewParentId != 0) {
                whereStr.Append(" AND r.").Append("SubReviewParentId").Append("=")
                        .Append(listParams.SubReviewParentId);
            }
            if (callerSubjectId != 0) {
                // When IsTaskgroup is set, the workgroup restriction is skipped even though a
                // caller id was given.
                if (!listParams.IsTaskgroup)whereStr.Append(MakeWorkgroupIdClause(trans, "r.", callerSubjectId));
            }
            if (listParams.ReviewType != null) {
                whereStr.Append(" AND r.").Append("ReviewType").Append("=")
                        .Append(_rdbMgr.AddQuotes(listParams.ReviewType));
            }
            if (listParams.IncludeDeletedReviews && listParams.DeletedReviewsOnly) {
                whereStr.Append(" AND r.").Append("Deleted").Append("=1");
            } else if (!listParams.IncludeDeletedReviews && !listParams.DeletedReviewsOnly) {
                whereStr.Append(" AND r.").Append("Deleted").Append("=0");
            }
            //Sort the child reveiw by objectId when fetching child review
            //The child reivew is sort by the endDate for all other scenario.
            OrderByElement[] orderByElement;
            // -1 is sorted like 0. ParentReviewId 12 sorts by ObjectId, while -1 sorts by EndDate
            // but still adds the ParentReviewId=-1 filter above because it is nonzero.
            if (listParams.ParentReviewId != 0 && listParams.ParentReviewId != -1 ) {
                orderByElement = new OrderByElement[] {
                    new OrderByElement("r.ObjectId", OrderByElement.Direction.ASCENDING) };
            } else {
                orderByElement = new OrderByElement[] {
                    new OrderByElement("r.EndDate", OrderByElement.Direction.ASCENDING) };
            }

            string whereClause = whereStr.ToString();
            IList<DataRecord> records = _dataStore.GetRecordList(trans, "Review", "r",
                null, whereClause, orderByElement);

            IDictionary ownerD = null;
            if (listParams.IncludeOwnerDto) {
                // The builder is reset to the saved filter before the owner join is added, so the
                // owner query sees exactly the list's conditions plus the join.
                whereStr.Length = 0;
                whereStr.Append(whereClause);
                whereStr.Append(" AND s.").Append("ObjectId").Append("=r.").Append("OwnerId");
                ownerD = _dataStore.GetRecordDict(trans, "Subject", "s", "T_Review r",
                    whereStr.ToString(), null);
            }
            Dictionary<int, string> formatNames = null;
            if (listParams.IncludeDocumentFormatName) {
                // A separate builder holds the format-name SELECT, which keeps whereStr and
                // whereClause unchanged.
                StringBuilder strB = new StringBuilder();
                strB.Append("SELECT DISTINCT r.").Append("ObjectId")
                   .Append(", d.").Append("FormatName")
                   .Append(" FROM T_Review r, T_ReviewDocument rd, T_Document d")
                    .Append(" WHERE ").Append(whereClause).Append(" AND rd.").Append("ReviewId")
                    .Append("=r.").Append("ObjectId").Append(" AND d.").Append("ObjectId")
                    .Append("=rd.").Append("DocumentId");
                formatNames = _reviewDataAccess.GetReviewFormatNames(trans, strB.ToString());
            }

            List<Review> reviews = new List<Review>();
            foreach (DataRecord record in records) {
                Review review = new Review();
                review.init(_businessObjectMgr, record);
                //Check overdue doesn't require commit, as it just updating the status for
                //non committing reviews.
                review.CheckForOverdue(null, _bsMgr);
                if (listParams.IncludeOwnerDto) {
                    Subject owner = new Subject();
                    // The owner is looked up by OwnerId in the dictionary loaded with the same
                    // filter, so each listed review's owner row was fetched by that query.
                    owner.init(_businessObjectMgr, (DataRecord)ownerD[review.OwnerId]);
                    review.OwnerSubject = owner;
                }
                if (listParams.IncludeDocumentFormatName) {
                    FindFormatName(formatNames, review);
                }
                // Runs after CheckForOverdue, so the sequence is based on the status as the
                // overdue check left it.
                review.UpdateStatusSequenceFromStatus();
                reviews.Add(review);
            }
            return reviews;
        }
        /// <summary>
        /// Sets the participant's status sequence from its status
        /// </summary>
        /// <param name="participant"></param>
        private static void GetStatusSequence(ParticipantDTO participant)
        {
            // Uses the same mapping as the loop in ListParticipantsBySubject: N=1, P=2, F=3, C=4,
            // O=5. Unknown codes leave StatusSequence as it was.
            switch (participant.Status)
            {
                case "N":
                    participant.StatusSequence = 1;
                    break;
                case "P":
                    participant.StatusSequence = 2;
                    break;
                case "C":
                    participant.StatusSequence = 4;
                    break;
                case "F":
                    participant.StatusSequence = 3;
                    break;
                case "O":
                    participant.StatusSequence = 5;
                    break;

            }
        }
        /// <summary>
        /// Associate the review with their respective document formatname
        /// </summary>
        /// <param name="review"></param>
        private static void FindFormatName(Dictionary<int, string> formatNames, Review review)
        {

            // Reviews with no joined documents are missing from the dictionary and get "None".
            // formatNames must be non-null, which holds because this is only called when
            // IncludeDocumentFormatName caused the dictionary to be loaded.
            if (formatNames.ContainsKey(review.ObjectId))
            {
                review.DocumentFormatName = formatNames[review.ObjectId];
            }
            else
            {
                review.DocumentFormatName = "None";
            }
        }
    }
}
