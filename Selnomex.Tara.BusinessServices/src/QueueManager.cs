using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using log4net;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices
{
    //
    // Summary:
    //     Handles queue processing.
    public class QueueManager : IQueueManager, IOpenSpaceQueueManager
    {
        #region Constructor and Variables

        public const string ENTRY_TYPE_REGENERATE_DOCUMENT = "RegenerateDocument";
        public const string ENTRY_TYPE_PREPARE_DOCUMENT = "PrepareDocument";
        public const string ENTRY_TYPE_SEND_EMAIL = "SendEmail";
        public const string ENTRY_TYPE_PERIODIC = "Periodic";
        public const string ENTRY_TYPE_EXTERNALSYNC = "ExternalSync";
        public const string ENTRY_TYPE_DIGEST = "Digest";
        public const string ENTRY_TYPE_SYNC_OPENSPACE = "SyncOpenSpaceDetails";
        public const string ENTRY_TYPE_OPENSPACE_COMPARE_DOCUMENT = "OpenSpaceCompareDocument";
        public const string ENTRY_REVIEW_DUE = "ReviewDue";
        public const string ENTRY_PURGE_RECYCLED_REVIEW = "PurgeRecycledReview";
        public const string ENTRY_PURGE_RECYCLED_COMPOSE = "PurgeRecycledCompose";
        public const string ENTRY_AUTO_COMPLETE_REVIEW = "AutoCompleteReview";
        public const string ENTRY_AUTO_DELETE_REVIEW = "AutoDeleteReview";
        public const string ENTRY_PURGE_RECYCLE_DOCUMENT = "PurgeRecycledDocument";
        public const string ENTRY_EXTERNAL_INBOX_UPDATE = "ExternalInboxUpdate";
        public const string ENTRY_TYPE_EXTERNAL_SYNC_SINGLE_WORKGROUP = "ExternalSyncSingleWorkgroup";

        private BSManager _bsMgr;
        private RdbManager _rdbMgr;
        private BusinessObjectManager _businessObjectMgr;
        private string _remotingUrl;
        private QueueProcessor _queueProcessor;
        
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public QueueManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            _rdbMgr = bsMgr.RdbManager;
            _businessObjectMgr = bsMgr.BusinessObjectManager;
            _remotingUrl = bsMgr.GetConfig("Tara.Service.RemotingUrl");
            _queueProcessor = new QueueProcessor(this);
        }
        #endregion

        #region Process Queue Methods

        /// <summary>
        /// Do the processing required for the queue
        /// </summary>
        public void ProcessQueue(string serviceId)
        {
            _queueProcessor.ProcessQueue(serviceId);
        }

        private QueueEntry CreateQueueEntry(string entryType)
        {
            QueueEntry qe = (QueueEntry)_businessObjectMgr.CreateBusinessObject(typeof(QueueEntry));
            qe.Status = "Q";
            qe.QueueEntryType = entryType;
            qe.DueDate = DateTime.Now;
            return qe;
        }

        public void Poke()
        {
            TaraService tsService = (TaraService)Activator.GetObject(typeof(TaraService), this._remotingUrl);
            try
            {
                tsService.Poke();
            }
            catch (Exception)
            {
                //There is a problem connecting to the Service.
                //Do nothing. if Service is not running, it will pick up the new record request when it comes online.
            }
        }

        private void SaveQueueEntry(RdbTransaction trans, QueueEntry queueEntry)
        {
            queueEntry.UpdateInDb(trans);
            if (trans != null)
                trans.ContextData.Add("Poke");
            else
                Poke();
        }

        #endregion

        #region Queue Review Methods


        /// <summary>
        /// Queue the review to be deleted after a set number of days, if it is in
        /// the recycle bin
        /// </summary>
        public void QueuePurgeRecycledReview(RdbTransaction trans, int reviewId, int days)
        {
            QueueEntry queueEntry = CreateQueueEntry(ENTRY_PURGE_RECYCLED_REVIEW);
            queueEntry.ReviewId = reviewId;
            queueEntry.IntParam1 = days;
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// Queue the composed document to be deleted after a set number of days, if it is in
        /// the recycle bin
        /// </summary>
        public void QueuePurgeRecycledCompose(RdbTransaction trans, int documentId, int days)
        {
            QueueEntry queueEntry = CreateQueueEntry(ENTRY_PURGE_RECYCLED_COMPOSE);
            queueEntry.DocumentId = documentId;
            queueEntry.IntParam1 = days;
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// Queue the document to be deleted after a set number of days, if it is in
        /// the recycle bin
        /// </summary>
        public void QueuePurgeRecycledDocument(RdbTransaction trans, int documentId, int days)
        {
            QueueEntry queueEntry = CreateQueueEntry(ENTRY_PURGE_RECYCLE_DOCUMENT);
            queueEntry.DocumentId = documentId;
            queueEntry.IntParam1 = days;
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// Queue that is used to handle that Java Script that indexes and generates paragraphs numbers
        /// </summary>
        public void QueuePrepareDocument(RdbTransaction trans, int documentId, int reviewId)
        {
            QueueEntry queueEntry = CreateQueueEntry(ENTRY_TYPE_PREPARE_DOCUMENT);
            queueEntry.DocumentId = documentId;
            queueEntry.ReviewId = reviewId;
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// Queue that is used to handle that Java Script that indexes and generates paragraphs numbers. NO TRANS
        /// </summary>
        public void QueuePrepareDocument(int documentId, int reviewId)
        {
            QueuePrepareDocument(null, documentId, reviewId);
        }

        /// <summary>
        ///Queue that is used to handle the Regenerating a document During Edit.
        /// </summary>
        public void QueueRegenerateDocument(RdbTransaction trans, int documentId, string entryType, int editVersionId, int editId)
        {
            QueueEntry queueEntry = CreateQueueEntry(entryType);
            queueEntry.DocumentId = documentId;
            queueEntry.IntParam1 = editVersionId;
            queueEntry.IntParam2 = editId;
            SaveQueueEntry(trans, queueEntry);
        }

        #endregion

        #region Queue Email Methods
        /// <summary>
        /// Queue an email to be sent on a Review level
        /// </summary>
        public void QueueSendReviewEmail(
            RdbTransaction trans,
            int reviewId,
            int documentId,
            string paragraphId,
            int commentId,
            int senderSubjectId,
            int participantId,
            int recipientSubjectId,
            string emailType,
            int reminderDays,
            string subjectLine,
            string textParam)
        {
            //Check for Email flag in T_ConfigObject
            if (!_bsMgr.ConfigManager.CanSendEmailsForReview(trans, null, reviewId))
                return;

            EmailQueueEntry qe = CreateQueueEntry(ENTRY_TYPE_SEND_EMAIL).AsEmailQueueEntry;
            qe.ReviewId = reviewId;
            qe.DocumentId = documentId;
            qe.SubjectId = senderSubjectId;
            qe.ParticipantId = participantId;
            qe.RecipientId = recipientSubjectId;
            qe.ReminderDays = reminderDays;

            //If the invitation email type is InvitationReviewer or InvitationContributor then send it as an Invitation
            if (emailType == "InvitationReviewer")
            {
                emailType = "Invitation";
                qe.StringParam4 = "InvitationReviewer";
            }
            else if (emailType == "InvitationContributor")
            {
                emailType = "Invitation"; // send same email type as Invitation.
                qe.StringParam4 = "InvitationContributor";
            }
            else if (emailType == "ParagraphNotify")
            {
                //It will save paragraph ids to send Email once.
                qe.StringParam4 = paragraphId;
            }
            else if (emailType == "ReviewAutoDelete" ||
                     emailType == "ReviewAutoDeleteReminder" )
            {
                //If recycle bin enabled then move to recycle bin
                int days = _bsMgr.ConfigManager.GetConfiguration(trans, null, Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "RecyclePurgeDays").IntParam1;
                if(days!=0)
                {
                    qe.StringParam4 = "moved to the recycle bin";
                }
                else
                {
                    qe.StringParam4 = "deleted";
                }              
            }
            else if (emailType == "ReviewAutoComplete")
            {
                ConfigDTO configDTOAutoCompleteDays = _bsMgr.ConfigManager.GetConfiguration(trans, null, Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoCompleteDays");
                int days = configDTOAutoCompleteDays != null ? configDTOAutoCompleteDays.IntParam1 : -1;
                qe.IntParam2 = days;
            }
            else if (emailType == "Mention")
            {
                qe.IntParam2 = commentId;
                qe.StringParam4 = paragraphId;
            }

            qe.EmailType = emailType;
            qe.EmailCategory = "Review";
            qe.StringParam3 = subjectLine;
            //if it is a Master Review Delete then set the IntParam otherwise set the TextParam
            if (emailType == "MasterReviewDelete")
            {
                Int32 DocopenSpaceID = 0;
                Int32.TryParse(textParam, out DocopenSpaceID);
                qe.IntParam2 = DocopenSpaceID;
            }
            else
            {
                qe.TextParam1 = textParam;
            }
            
            SaveQueueEntry(trans, qe);
        }

        public virtual void QueueSendReviewEmail(
            RdbTransaction trans,
            int reviewId,
            int documentId,
            string paragraphId,
            int senderSubjectId,
            int participantId,
            int recipientSubjectId,
            string emailType,
            int reminderDays,
            string subjectLine,
            string textParam)
        {
            //If QueueSendReviewEmail with int commentID is not passing then we should intialize comment id with 0
            QueueSendReviewEmail(trans, reviewId, documentId, paragraphId, 0, senderSubjectId, participantId, recipientSubjectId, emailType, reminderDays, subjectLine, textParam);
        }

        /// <summary>
        /// Queue a message to be sent allocate, publish,revise notes
        /// </summary>
        public void QueueSendEditTypeEmail(RdbTransaction trans, int senderSubjectId, int recipientSubjectId, int reviewId, int editId, string emailTypeEdit)
        {
            //Check for Email flag in T_ConfigObject
            if (!_bsMgr.ConfigManager.CanSendEmailsForReview(trans, null, reviewId))
                return;

            //Check for Email flag in ConfigObject
            Settings objEmailTypeEditSetting = _bsMgr.SettingsManager.FindSetting(trans, "Review", reviewId, "EmailOptions", emailTypeEdit, false);
            if (objEmailTypeEditSetting != null)
            {
                Review currentReview = _bsMgr.ReviewManager.GetReview(trans, reviewId);
                int subjectID = 0;
                if (emailTypeEdit.Equals("EditAllocate"))
                {
                    subjectID = recipientSubjectId;
                }
                else if (emailTypeEdit.Equals("EditRevise"))
                {
                    subjectID = currentReview.OwnerId;
                }
                IList<Participant> participants = _bsMgr.ReviewManager.ListParticipants(trans, reviewId, subjectID, true);

                foreach (Participant objPart in participants)
                {
                    bool sendAllowed = false;
                    if (emailTypeEdit.Equals("EditAllocate"))
                    {
                        if (objPart.SubjectId == subjectID)
                        {
                            sendAllowed = true;
                        }
                    }
                    else
                    {
                        if (emailTypeEdit.Equals("EditPublish"))
                        {
                            subjectID = objPart.SubjectId;
                        }
                        sendAllowed = true;
                    }
                    if (sendAllowed && subjectID > 0)
                    {
                        EmailQueueEntry qe = CreateQueueEntry(ENTRY_TYPE_SEND_EMAIL).AsEmailQueueEntry;
                        qe.ReviewId = reviewId;
                        qe.SubjectId = currentReview.OwnerId;
                        qe.ParticipantId = objPart.ObjectId;
                        qe.RecipientId = subjectID;
                        qe.EmailType = emailTypeEdit;
                        qe.EmailCategory = "Review";
                        qe.IntParam2 = editId;
                        SaveQueueEntry(trans, qe);

                    }
                }
            }

        }

        /// <summary>
        /// Queue a one-off external sync of a single workgroup
        /// </summary>
        public void QueueSyncSingleWorkgroup(
            RdbTransaction trans,
            int workgroupId,
            int creatorId)
        {

            log.Info($"Sync queued for {workgroupId} by user {creatorId}");

            QueueEntry queueEntry = CreateQueueEntry(ENTRY_TYPE_EXTERNAL_SYNC_SINGLE_WORKGROUP);
            queueEntry.IntParam1 = workgroupId;
            queueEntry.SubjectId = creatorId;
            queueEntry.StringParam1 = "runonce";
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// check whether the external inbox queue has already been added
        /// </summary>
        public bool CheckIfExternalInboxReviewQueued(RdbTransaction trans, int reviewId)
        {
            StringBuilder sqlClause = new StringBuilder();
            sqlClause.Append("QueueEntryType=").Append(_rdbMgr.AddQuotes(ENTRY_EXTERNAL_INBOX_UPDATE))
                     .Append(" AND Status=").Append(_rdbMgr.AddQuotes("Q"))
                     .Append(" AND ReviewId = ").Append(reviewId);
            return _rdbMgr.RowExists(trans, "T_QueueEntry", sqlClause.ToString());

        }

        /// <summary>
        /// Queue External Inbox Update
        /// </summary>
        public virtual void QueueExternalInboxUpdate(RdbTransaction trans, int reviewId)
        {
            if (CheckIfExternalInboxReviewQueued(trans, reviewId))
                return; //Already Queued.

            QueueEntry qe = CreateQueueEntry(ENTRY_EXTERNAL_INBOX_UPDATE);
            qe.ReviewId = reviewId;
            SaveQueueEntry(trans, qe);
        }
        #endregion

        /// <summary>
        /// If the review has an end date set then this creates a queued process to flag the
        /// end date reached
        /// </summary>
        public void UpdateReviewEndDate(RdbTransaction trans, Review review)
        {
            //Find the queue
            QueueEntry qe;
            StringBuilder where = new StringBuilder();
            where.Append("QueueEntryType =")
                         .Append(_rdbMgr.AddQuotes(ENTRY_REVIEW_DUE))
                         .Append(" AND ")
                         .Append("ReviewId")
                         .Append("=").Append(review.ObjectId);

            qe = (QueueEntry)_businessObjectMgr.GetBusinessObject(trans, typeof(QueueEntry), where.ToString());

            if (review.EndDate == DateTime.MinValue)
            {
                if (qe != null)
                    qe.DeleteFromDb(trans, null);
            }
            else
            {
                if (qe == null)
                {
                    qe = (QueueEntry)_businessObjectMgr.CreateBusinessObject(typeof(QueueEntry));
                    qe.QueueEntryType = ENTRY_REVIEW_DUE;
                    qe.ReviewId = review.ObjectId;
                }
                if (review.EndDate != qe.DueDate)
                {
                    qe.DueDate = review.EndDate;
                    qe.Status = "Q";
                    qe.UpdateInDb(trans);
                }
            }
        }

        /// <summary>
        /// Queue an email to be sent at the Admin level.
        /// </summary>
        public void QueueSendAdminEmail(
            RdbTransaction trans,
            int subjectId,
            int recipientSubjectId,
            string emailType,
            int intParam2,
            string subjectLine,
            string textParam)
        {
            //Check for Email flag in T_ConfigObject
            if (!_bsMgr.ConfigManager.CanSendEmailsForUser(trans, null, subjectId))
                return;

            EmailQueueEntry qe = CreateQueueEntry(ENTRY_TYPE_SEND_EMAIL).AsEmailQueueEntry;
            qe.SubjectId = subjectId;
            qe.RecipientId = recipientSubjectId;
            qe.IntParam2 = intParam2;
            qe.EmailType = emailType;
            qe.EmailCategory = "Admin";
            qe.StringParam3 = subjectLine;
            qe.TextParam1 = textParam;
            SaveQueueEntry(trans, qe);

        }

        /// <summary>
        /// Queue a new user email to be sent at the Admin level.
        /// </summary>
        public void QueueSendNewUserEmail(
            RdbTransaction trans,
            int subjectId,
            int recipientSubjectId)
        {
            //Check for password Email flag for the root workgroup in T_ConfigObject
            if (!_bsMgr.ConfigManager.CanSendPasswordEmailsForRootWorkgroup(trans))
                return;

            QueueSendAdminEmail(trans, subjectId, recipientSubjectId, "NewUser", 0, null, null);
        }

        #region Delete Queue methods

        //For PurgeRecycleBin
        public void DeletePurgeRecycledReviewQueue(RdbTransaction trans, int reviewId)
        {
            StringBuilder SQL = new StringBuilder();
            SQL.Append("DELETE FROM T_QueueEntry ")
                .Append("WHERE QueueEntryType = ")
                .Append(_rdbMgr.AddQuotes(ENTRY_PURGE_RECYCLED_REVIEW))
                .Append(" AND ReviewId = ")
                .Append(reviewId);
            _rdbMgr.UpdateRows(trans, SQL.ToString());
        }

        public void DeletePurgeRecycledDocumentQueue(RdbTransaction trans, int documentId)
        {
            StringBuilder SQL = new StringBuilder();
            SQL.Append("DELETE FROM T_QueueEntry ")
                .Append("WHERE QueueEntryType = ")
                .Append(_rdbMgr.AddQuotes(ENTRY_PURGE_RECYCLE_DOCUMENT))
                .Append(" AND DocumentId = ")
                .Append(documentId);
            _rdbMgr.UpdateRows(trans, SQL.ToString());
        }

        public void DeletePurgeRecycledComposeDocumentQueue(RdbTransaction trans, int documentId)
        {
            StringBuilder SQL = new StringBuilder();
            SQL.Append("DELETE FROM T_QueueEntry ")
                .Append("WHERE QueueEntryType = ")
                .Append(_rdbMgr.AddQuotes(ENTRY_PURGE_RECYCLED_COMPOSE))
                .Append(" AND DocumentId = ")
                .Append(documentId);
            _rdbMgr.UpdateRows(trans, SQL.ToString());
        }

        /// <summary>
        /// Delete the entries when we delete a participant
        /// </summary>
        public void DeleteParticipant(RdbTransaction trans, int participantId, int reviewId)
        {
            String SQL = String.Format("DELETE FROM T_QueueEntry WHERE ReviewId = {0} AND ParticipantId = {1}", reviewId, participantId);
            _rdbMgr.UpdateRows(trans, SQL);
        }

        public void DeleteDocument(RdbTransaction trans, int documentId)
        {
            string SQL = "DELETE FROM T_QueueEntry WHERE DocumentId = " + documentId;
            _rdbMgr.UpdateRows(trans, SQL);
        }

        /// <summary>
        /// Delete Queue and Email entries related to edit object.
        /// </summary>
        public void DeleteEditQueue(RdbTransaction trans, int editVersionId, int editId)
        {
            StringBuilder SQL = new StringBuilder();
            //This is Used for Delete wholeObject , Delete just Object , Delete comment,Basically after deleting any thing under edit
            //We should also delete its corresponding entries from Queue and Mail

            if (editVersionId == 0 && editId != 0)
            {
                SQL.Append("DELETE FROM T_QueueEntry WHERE ")
                    .Append("( IntParam2=").Append(editId).Append(" )")
                    .Append(" AND ((QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                    .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditAllocate")).Append(" )")
                    .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                     .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditPublish")).Append(" )")
                      .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                     .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditRevise")).Append(" )")
                    .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_REGENERATE_DOCUMENT))
                    .Append(" ))");
            }
            else if (editVersionId != 0 && editId == 0)
            {
                SQL.Append("DELETE FROM T_QueueEntry WHERE ")
                    .Append("( IntParam1=").Append(editVersionId).Append(" )")
                    .Append(" AND ((QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                    .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditAllocate")).Append(" )")
                    .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                     .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditPublish")).Append(" )")
                      .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                     .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditRevise")).Append(" )")
                    .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_REGENERATE_DOCUMENT))
                    .Append(" ))");
            }
            else
            {
                //While Deleting No Review or any thing else that are not on the Doc no need to send Email or no need to generate doc
                SQL.Append("DELETE FROM T_QueueEntry WHERE ")
                    .Append("( IntParam1=").Append(editVersionId)
                    .Append(" AND IntParam2=").Append(editId).Append(" )")
                    .Append(" AND ((QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                    .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditAllocate")).Append(" )")
                    .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                     .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditPublish")).Append(" )")
                      .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                     .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("EditRevise")).Append(" )")
                    .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_REGENERATE_DOCUMENT))
                    .Append(" ))");
            }
            _rdbMgr.UpdateRows(trans, SQL.ToString());
        }

        /// <summary>
        /// Delete the queue entries when a Review is deleted
        /// </summary>
        public virtual void DeleteReview(RdbTransaction trans, int reviewId)
        {
            string SQL = "DELETE FROM T_QueueEntry WHERE ReviewId = " + reviewId;
            _rdbMgr.UpdateRows(trans, SQL);
        }

        /// <summary>
        /// Delete the entries when a subject is deleted
        /// </summary>
        public void DeleteSubject(RdbTransaction trans, int subjectId)
        {
            StringBuilder SQL = new StringBuilder();
            SQL.Append("DELETE FROM T_QueueEntry WHERE ")
                .Append("( SubjectId = ").Append(subjectId).Append(" )")
                .Append(" OR (QueueEntryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                .Append(" AND IntParam1=").Append(subjectId).Append(" )")
                .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                    .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("AdminError"))
                    .Append(" AND IntParam2=").Append(subjectId).Append(" )")
                .Append(" OR (QueueentryType=").Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                    .Append(" AND StringParam1=").Append(_rdbMgr.AddQuotes("Watch"))
                    .Append(" AND IntParam2=").Append(subjectId).Append(" )");

            _rdbMgr.UpdateRows(trans, SQL.ToString());
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Find email queue entries for a review, if the reviewId is 0 then find email queue entries for admin
        /// </summary>
        public EmailQueueEntryDTO[] ListReviewEmailQueue(LoginContext loginContext, int reviewId)
        {
            IList<EmailQueueEntry> queueEntries = _bsMgr.BusinessObjectManager.ListReviewEmailQueue(reviewId);
            return BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<EmailQueueEntryDTO>(queueEntries).ToArray();
        }

        /// <summary>
        /// Find all the system queue entries for Admin. (SysAdmin Level Action)
        /// </summary>
        public EmailQueueEntryDTO[] ListAdminEmailQueue(LoginContext loginContext)
        {
            if (!_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.LicensingLimitationViolated,
                    BSResource.BSResource52 + loginContext.SubjectId + LicenseResource.IsNotSysadmin, null);
            }
            IList<EmailQueueEntry> queueEntries = _bsMgr.BusinessObjectManager.ListAdminEmailQueue();
            return BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<EmailQueueEntryDTO>(queueEntries).ToArray();
        }
        /// <summary>
        /// Find email queue entry for email by its queue entryId
        /// </summary>
        public EmailQueueEntryDTO GetEmailQueueEntry(LoginContext loginContext, int queueEntryId)
        {
            EmailQueueEntry queueEntry = (EmailQueueEntry)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(EmailQueueEntry), queueEntryId);
            return (EmailQueueEntryDTO)queueEntry.GetDto();
        }

        /// <summary>
        /// Check the queue status of all Admin email queue entries. (SysAdmin Level Action)
        /// </summary>
        public string CheckAdminEmailStatus(LoginContext loginContext)
        {
            if (!_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.LicensingLimitationViolated,
                    BSResource.BSResource52 + loginContext.SubjectId + LicenseResource.IsNotSysadmin, null);
            }
            StringBuilder SQL = new StringBuilder();
            SQL.Append("SELECT DISTINCT q.Status")
                .Append(" FROM T_QueueEntry q ")
                .Append(" WHERE q.QueueEntryType=")
                .Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                .Append(" AND q.StringParam2=")
                .Append(_rdbMgr.AddQuotes("Admin"));

            string[] employeeCodes = _rdbMgr.SelectSingleColumn(null, SQL.ToString());
            return FindWorstStatus(employeeCodes);
        }

        /// <summary>
        /// Check the queue status of all review email queue entries.
        /// </summary>
        public string CheckReviewEmailStatus(LoginContext loginContext, int reviewId)
        {
            StringBuilder SQL = new StringBuilder();
            SQL.Append("SELECT DISTINCT q.Status")
                .Append(" FROM T_QueueEntry q ")
                .Append(" WHERE q.QueueEntryType=")
                .Append(_rdbMgr.AddQuotes(ENTRY_TYPE_SEND_EMAIL))
                .Append(" AND q.StringParam2=")
                .Append(_rdbMgr.AddQuotes("Review"))
                .Append(" AND q.ReviewId = ")
                .Append(reviewId);

            string[] statusValues = _rdbMgr.SelectSingleColumn(null, SQL.ToString());
            return FindWorstStatus(statusValues);
        }

        protected string FindWorstStatus(string[] statusValues)
        {
            bool bFailure = false;
            bool bQueued = false;
            bool bProcessing = false;
            bool bComplete = false;
            foreach (string stat in statusValues)
            {
                switch (stat)
                {
                    case "F":
                        bFailure = true;
                        break;
                    case "Q":
                        bQueued = true;
                        break;
                    case "P":
                        bProcessing = true;
                        break;
                    case "C":
                        bComplete = true;
                        break;
                }
            }

            if (bFailure)
                return "F";
            else if (bQueued)
                return "Q";
            else if (bProcessing)
                return "P";
            else if (bComplete)
                return "C";
            else
                return "N";
        }

        /// <summary>
        /// Cancel a queued email.
        /// </summary>
        public void DeleteEmailQueueEntry(LoginContext loginContext, int queueEntryId)
        {
            EmailQueueEntry queueEntry = (EmailQueueEntry)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(EmailQueueEntry), queueEntryId);
            queueEntry.DeleteFromDb(null, loginContext);
        }

        /// <summary>
        /// Update queue record of email status in Tara.
        /// </summary>
        public int SaveEmailQueueEntry(LoginContext loginContext, EmailQueueEntryDTO emailQueueEntryDto)
        {
            EmailQueueEntry qe = (EmailQueueEntry)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(EmailQueueEntry), emailQueueEntryDto.ObjectId);
            qe.Status = emailQueueEntryDto.Status;
            SaveQueueEntry(null, qe);
            return qe.ObjectId;
        }
        /// <summary>
        /// Sends an email on a paragraph level.
        /// </summary>

        public void SendParagraphEmail(LoginContext loginContext, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock)
        {
            RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);

            try
            {
                //Raise customized user exception message if conditions are not satisfied.
                if (!_bsMgr.ConfigManager.IsPermittedByConfiguration(trans, loginContext, ObjectType.REVIEW, reviewId, "UserEmailNotify"))
                {
                    if (!_bsMgr.ConfigManager.IsPermittedByConfiguration(trans, loginContext, ObjectType.WORKGROUP, loginContext.WorkgroupDTO.ObjectId, "ParagraphLevelNotification"))
                    {
                        throw new TaraUserException(
                            TaraUserExceptionCode.ConfigurationNotPermitted,
                            string.Format(BSResource.BSResource179, "ParagraphLevelNotification"),
                            null);
                    }
                }

                foreach (int subjectId in subjectIds)
                {
                    Participant participant = _bsMgr.ParticipantManager.GetParticipant(trans, reviewId, subjectId);

                    QueueSendReviewEmail(trans, reviewId, documentId, paragraphId, loginContext.SubjectId,
                     participant.ObjectId, subjectId, "ParagraphNotify",
                    0, subjectLine, textblock);
                }

                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Sends an email for the given subjects.
        /// </summary>
        
        public virtual void SendReviewEmail(LoginContext loginContext, int reviewId, int[] subjectIds, string subjectLine, string textblock)
        {
            RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);

            try
            {
                //Raise customized user exception message if conditions are not satisfied.
                if (!_bsMgr.ConfigManager.IsPermittedByConfiguration(trans, loginContext, ObjectType.REVIEW, reviewId, "UserEmailNotify"))
                    throw new TaraUserException(TaraUserExceptionCode.ConfigurationNotPermitted,
                        String.Format(BSResource.BSResource180, "UserEmailNotify"), null);

                foreach (int subjectId in subjectIds)
                {
                    Participant participant = _bsMgr.ParticipantManager.GetParticipant(trans, reviewId, subjectId);

                    QueueSendReviewEmail(trans, reviewId, 0, null, loginContext.SubjectId,
                        participant.ObjectId, subjectId, "ReviewNotify",
                        0, subjectLine, textblock);
                }

                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        #endregion

        #region OpenSpace Methods

        /// <summary>
        /// Queue that is used to update the Document OpenSpace details like
        /// Change the control names if they are changed in OpenSpace.
        /// Change the role details if the role is renamed in OpenSpace
        /// </summary>
        public void QueueSyncOpenSpaceDetails(RdbTransaction trans, int reviewId)
        {
            QueueEntry queueEntry = CreateQueueEntry(ENTRY_TYPE_SYNC_OPENSPACE);
            queueEntry.ReviewId = reviewId;
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// Queue that is used to update the Document OpenSpace details like
        /// Change the control names if they are changed in OpenSpace.
        /// Change the role details if the role is renamed in OpenSpace
        /// </summary>
        public void QueueSyncOpenSpaceDetails(int reviewId)
        {
            QueueSyncOpenSpaceDetails(null, reviewId);
        }

        /// <summary>
        /// Queue that is used to set the close date of the OpenSpace Document once it is a compare document
        /// </summary>
        public void QueueOpenSpaceCompareDocument(RdbTransaction trans, int documentId)
        {
            QueueEntry queueEntry = CreateQueueEntry(ENTRY_TYPE_OPENSPACE_COMPARE_DOCUMENT);
            queueEntry.DocumentId = documentId;
            SaveQueueEntry(trans, queueEntry);
        }

        /// <summary>
        /// Queue that is used to set the close date of the OpenSpace Document once it is a compare document
        /// </summary>
        public void QueueOpenSpaceCompareDocument(int documentId)
        {
            QueueOpenSpaceCompareDocument(null, documentId);
        }

        #endregion

        #region Daily Digest

        public XmlElement GetDailyDigest(int subjectId)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlResult = xmlDoc.CreateElement(ENTRY_TYPE_DIGEST);

            //Find all participant/reviews for these participants
            ListParticipantParamsDTO pDto = new ListParticipantParamsDTO() {SubjectId = subjectId, IncludeReviewDto = true, ReviewStatus = new string[] { "P", "O" }}; 
            IList<Participant> participants = this._bsMgr.ReviewManager.ListParticipantsBySubject(null, subjectId, pDto);
            bool enabled = false;
			
            foreach (Participant participant in participants)
            {
                // Don't send out for inactive workgroups
                Workgroup wg = this._bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, participant.Review.WorkgroupId);
                LicenseFileDTO licenseFile = this._bsMgr.LicenseFileManager.GetLicenseFileDto(null, wg.LicenseId);
                
                if (this._bsMgr.LicenseFileManager.HasLicenseExpired(licenseFile)) continue;

                // Found something
                enabled = true;

                CommentStatsParamsDTO statsDto = new CommentStatsParamsDTO() { ListCommentParamsDTO = new ListCommentParamsDTO() { ReviewId = participant.ReviewId, HeadCommentsOnly = true}, GroupBySubjectId = true };
                CommentStatsDTO[] stats = this._bsMgr.CommentManager.GetCommentStats(participant, participant.Review, statsDto);
                
                // Commenting information
                XmlElement xmlReview = participant.Review.GetAsXml(xmlDoc, "Review");
                xmlResult.AppendChild(xmlReview);
                
                IList<Participant> reviewParticipants = _bsMgr.ReviewManager.ListParticipants(participant.Review, participant, true);

                // Like information for every commenter in the review
                Dictionary<int, CommentLike[]> allLikes =
                    _bsMgr.CommentManager.ListAllCommentLikes(null, participant.ReviewId)
                        .GroupBy(cl => cl.SubjectId)
                        .ToDictionary(g => g.Key, g => g.ToArray());

                bool enabledCapacity = _bsMgr.ReviewManager.IsCapacityEnabled(null, participant.ReviewId);
                foreach (Participant reviewParticipant in reviewParticipants)
                {
                    // Workgroup > Review > Participant > Subject
                    // OR
                    // Workgroup > Review > Participant (no Subject) for anonymous (email only) participants
                    XmlElement xmlParticipant = reviewParticipant.GetAsXml(xmlDoc, "Participant");
                    xmlReview.AppendChild(xmlParticipant);

                    // How many comments has this subject made
                    foreach (CommentStatsDTO stat in stats.Where(stat => stat.SubjectId == reviewParticipant.SubjectId)) xmlParticipant.SetAttribute("NumComments", stat.Count.ToString());
                    
                    // Gather up likes
                    if (allLikes.ContainsKey(reviewParticipant.SubjectId))
                    {
                        CommentLike[] subjectLikes = allLikes[reviewParticipant.SubjectId];
                        int agreeTotal = subjectLikes.Count(d => d.Likes == "L");
                        int disagreeTotal = subjectLikes.Count(d => d.Likes == "D");

                        xmlParticipant.SetAttribute("NumAgree", agreeTotal.ToString());
                        xmlParticipant.SetAttribute("NumDisagree", disagreeTotal.ToString());
                    }

                    string capacityLabel = reviewParticipant.Capacity?.Trim() ?? "";
                    if (enabledCapacity && capacityLabel.Length > 0)
                    {
                        xmlParticipant.SetAttribute("ShowCapacity", true.ToString());
                    }

                    xmlParticipant.AppendChild(reviewParticipant.Subject.GetAsXml(xmlDoc, "Subject"));
                }
            }

            if (!enabled) return null;
            
            XmlElement statusCodes = this._businessObjectMgr.ObjectListToXml(this._businessObjectMgr.ListStatusCodes(), xmlDoc, "StatusCodes", "StatusCode");
            xmlResult.AppendChild(statusCodes);
            
            return xmlResult;
        }

        #endregion

        #region Document Preparation
        /// <summary>
        /// This method finds all the QueueEntry records (for the specified documentId) and in the QueueEntryType: <see cref="QueueManager.ENTRY_TYPE_PREPARE_DOCUMENT">'ENTRY_TYPE_PREPARE_DOCUMENT'</see>.
        /// Then it selects the first record (because only one qualifies) and converts the Output Text (which is a number of attempts) into a int and returns it.
        /// </summary>
        /// <param name="documentId">The document ID.</param>
        /// <returns>The number of attempts at preparing the document.</returns>
        public int GetDocumentPreparationAttemptCount(int documentId)
        {
            string entryTypeTrimmed = _bsMgr.RdbManager.AddQuotes(ENTRY_TYPE_PREPARE_DOCUMENT);

            IList<QueueEntry> queueEntryList = _bsMgr.BusinessObjectManager.GetObjectList<QueueEntry>(null, "QueueEntry", null, null, $"DocumentId = {documentId} AND QueueEntryType={entryTypeTrimmed}", null);
            return int.TryParse(queueEntryList.FirstOrDefault()?.OutputText, out int output) ? output : 0;
        }
        #endregion

        public BSManager BSManager => _bsMgr;
    }
}
