/*
 * Handles removing, recycling and restoring review documents, and creating, updating and deleting
 * review participants. DeleteReviewDocument either drops only the review-to-document link or
 * passes the document on to DeleteDocument. For "CF" and "TD" documents, DeleteDocument first
 * soft-deletes through SendDocumentToRecycleBin and deletes permanently on a later call, while
 * RestoreDocument clears the soft delete and its queued purge. The public SaveParticipant opens a
 * transaction around the transactional overload, which checks access, licenses, invitations, watch
 * settings and exit points, and calls HandleReviewerStatusChange when a reviewer finishes. Subteam
 * membership is stored on each participant as a semicolon-joined string that SaveSubteams writes
 * and ListSubteams reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.BusinessObjects;

using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
  public partial class ReviewManager : IReviewManager
  {
    /// <summary>
    /// Reads the document through the login-context overload first, then reloads the business
    /// object without a transaction, sets PublishStatus to "N" and saves it outside any
    /// transaction. Returns false only when that first lookup gives null.
    /// </summary>
    public bool UndoPublishTemplateDocument(LoginContext loginContext, int documentId)
    {            
      DocumentDTO doc = GetDocument(loginContext, documentId);

      if (doc != null)
      {
        Selnomex.Tara.BusinessServices.BusinessObjects.Document documentBO = 
                                GetDocument((Rdb.RdbTransaction)null, documentId);
        documentBO.PublishStatus = "N";
        documentBO.UpdateInDb();

        return true;
      }

      return false;
    }

    public bool IsTemplateDocumentPublished(LoginContext loginContext, int documentId)
    {
      DocumentDTO doc = GetDocument(loginContext, documentId);

      // Only the exact value "P" counts as published, so the "N" written by
      // UndoPublishTemplateDocument reads as unpublished.
      if (doc.PublishStatus == "P") 
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Reverses SendDocumentToRecycleBin: in one transaction it clears the Deleted flag and removes
    /// the pending purge queue entry, so the recycled document is no longer purged later. If the
    /// document is not found, nothing is written.
    /// </summary>
    public void RestoreDocument(LoginContext loginContext, int documentId)
    {
      Rdb.RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);

      try
      {
        Document doc = GetDocument((Rdb.RdbTransaction)null, documentId);

        if (doc != null)
        {
          // A ReviewId of -1 or 0 means the document has no review, which skips the right check
          // and the completion check.
          if (doc.ReviewId != -1 && doc.ReviewId != 0)
          {
            if (!HasParticipantRight(loginContext, doc.ReviewId, loginContext.SubjectId, 0, "CREATEREVIEW"))
            {
              throw new TaraUserException(TaraUserExceptionCode.BadAccess,
                 App_GlobalResources.BSResource.BSResource212, (App_GlobalResources.BSResource.BSResource213
                  + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource214 + documentId));
            }

            Review review = GetReview((Rdb.RdbTransaction)null, doc.ReviewId);
            CheckReviewNotComplete(review, BSResource.CannotRestoreDocumentAsReviewCompleted);
          }

          doc.Deleted = 0;
          doc.UpdateInDb(trans);

          // The queue entry removed depends on the document type: "CF" and "TD" documents use the
          // compose-document purge queue and other types use the general one.
          if (doc.DocumentType == "CF" || doc.DocumentType == "TD")
          {
            _bsMgr.QueueManager.DeletePurgeRecycledComposeDocumentQueue(trans, documentId);
          }
          else
          {
            _bsMgr.QueueManager.DeletePurgeRecycledDocumentQueue(trans, documentId);
          }

          // Commit is reached only when the document exists and every check passed. The finally
          // block closes the transaction in every case, including when the right check throws.
          _rdbMgr.CommitTransaction(trans);
        }
      }
      finally
      {
        _rdbMgr.CloseTransaction(trans);
      }
    }

    /// <summary>
    /// Soft delete: sets Deleted to 1 and queues a purge after the number of days in the root
    /// workgroup's RecyclePurgeDays setting. Example: with 30 days the flag is set, the purge is
    /// queued with 30 and the transaction commits. With 0 days recycling is off, and the document
    /// is deleted at once through DeleteFromDb with a null transaction, so trans is closed without
    /// commit.
    /// </summary>
    private void SendDocumentToRecycleBin(LoginContext loginContext, int documentId)
    {
      Rdb.RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);

      try
      {
        Document doc = GetDocument((Rdb.RdbTransaction)null, documentId);

        int purgeDays = -1;

        if (doc != null)
        {
          if (doc.ReviewId != -1 && doc.ReviewId != 0)
          {
            if (!HasParticipantRight(loginContext, doc.ReviewId, loginContext.SubjectId, 0, "CREATEREVIEW"))
            {
              throw new TaraUserException(TaraUserExceptionCode.BadAccess,
                  App_GlobalResources.BSResource.BSResource212, (App_GlobalResources.BSResource.BSResource213
                  + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource214 + documentId));
            }

            Review review = GetReview((Rdb.RdbTransaction)null, doc.ReviewId);
            CheckReviewNotComplete(review, BSResource.CannotDeleteDocumentAsReviewCompleted);
          }

          // The purge period always comes from the root workgroup's configuration, whatever
          // workgroup or review the document belongs to.
          purgeDays = _bsMgr.ConfigManager.GetConfiguration(null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "RecyclePurgeDays").IntParam1;

          if (purgeDays != 0)
          {
            doc.Deleted = 1;
            doc.UpdateInDb(trans);

            _bsMgr.QueueManager.QueuePurgeRecycledDocument(trans, documentId, purgeDays);

            _rdbMgr.CommitTransaction(trans);
          }
          else
          {
            doc.DeleteFromDb(null, loginContext);
          }
        }
      }
      finally
      {
        _rdbMgr.CloseTransaction(trans);
      }
    }

    /// <summary>
    /// Returns silently when the document does not exist. For "CF" and "TD" documents, a call on a
    /// live document (Deleted 0) sends it to the recycle bin and a call on a recycled one (Deleted
    /// 1) deletes it permanently; any other Deleted value changes nothing. Documents of any other
    /// type are deleted outright. Afterwards the review flow named by the review's ReviewFlow is
    /// told about the deletion.
    /// </summary>
    public void DeleteDocument(LoginContext loginContext, int documentId)
    {
      Document doc = GetDocument((Rdb.RdbTransaction)null, documentId);

      if (doc == null) return;
      Review review = null;

      if (doc.ReviewId != -1 && doc.ReviewId != 0)
      {
        if (!HasParticipantRight(loginContext, doc.ReviewId, loginContext.SubjectId, 0, "CREATEREVIEW"))
        {
          throw new TaraUserException(TaraUserExceptionCode.BadAccess,
              App_GlobalResources.BSResource.BSResource212, (App_GlobalResources.BSResource.BSResource213
              + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource214 + documentId));
        }

        review = GetReview((Rdb.RdbTransaction)null, doc.ReviewId);

        // A ParentReviewId of -1 marks a top-level review, and only those get the completion check
        // here.
        if (review.ParentReviewId == -1)
        {
          CheckReviewNotComplete(review, BSResource.CannotDeleteDocumentAsReviewCompleted);
        }
      }

      if (doc.DocumentType == "CF" || doc.DocumentType == "TD")
      {
        if (doc.Deleted == 0)
        {
          SendDocumentToRecycleBin(loginContext, documentId);
        }
        else if (doc.Deleted == 1)
        {
            doc.DeleteFromDb(null, loginContext);
        }
      }
      else
      {
          doc.DeleteFromDb(null, loginContext);
      }

      // review is set only when the document belonged to a review, and the flow hook runs after
      // either recycling or permanent deletion.
      if (review != null)
      {
        _bsMgr.GetReviewFlow(review.ReviewFlow).OnDocumentDeleted(review.ObjectId, documentId);
      }
    }

    /// <summary>
    /// Does nothing when there is no link between the review and the document. If the document is
    /// linked to more than one review, or this link is a clone, only the link row is removed.
    /// Otherwise the whole document goes through DeleteDocument, with its right checks and
    /// recycle-bin handling.
    /// </summary>
    public void DeleteReviewDocument(LoginContext loginContext,
        int reviewId, int documentId)
    {
      ReviewDocument rd = GetReviewDocument((Rdb.RdbTransaction)null, reviewId, documentId);

      if (rd != null)
      {
        if (ListReviewDocumentsForDocument(loginContext, documentId).Length > 1
          || rd.IsClone)
        {
          rd.DeleteFromDb(null, loginContext);
          // The links are counted again after the delete. Example: with 2 links, one is removed, 1
          // remains and the document is kept; a clone that was the only link leaves 0, so the
          // document is deleted.
          DeleteUnusedDocumentAfterUpdatedReviewDocument(loginContext, documentId);
        }
        else
        {

          DeleteDocument(loginContext, documentId);

        }
      }
    }

    private void DeleteUnusedDocumentAfterUpdatedReviewDocument(LoginContext loginContext, int documentId)
    {
      // Uses the transaction overload with a null transaction. Only a count of zero remaining
      // links triggers DeleteDocument.
      IList<ReviewDocument> docs = ListReviewDocumentsForDocument((Rdb.RdbTransaction)null, documentId);

      if (docs.Count == 0)
      {
        DeleteDocument(loginContext, documentId);
      }
    }

    /// <summary>
    /// Calls the transactional overload with reviewBeingTransfered false. The commit runs only if
    /// that call returns without an exception, and the transaction is closed either way.
    /// </summary>
    public int SaveParticipant(LoginContext loginContext, ParticipantDTO dto)
    {
      Rdb.RdbTransaction trans = null;

      try
      {
        trans = _rdbMgr.GetTransaction(loginContext);
        int result = SaveParticipant(trans, loginContext, dto, false);
        _rdbMgr.CommitTransaction(trans);
        return result;
      }
      finally
      {
        _rdbMgr.CloseTransaction(trans);
      }
    }

    /// <summary>
    /// Turns the input, where each subteam lists its participants, into a map from participant
    /// ObjectId to subteam names. Each participant of the review is then given the distinct names,
    /// sorted and joined with ";", or null if they appear in no subteam. Only rows whose stored
    /// string differs are written. Example: a participant listed under "Beta" and "Alpha" is stored
    /// as "Alpha;Beta".
    /// </summary>
    public void SaveSubteams(LoginContext loginContext, int reviewId, SubteamDTO[] subteams)
    {
      Rdb.RdbTransaction trans = null;

      Review review = GetReview((Rdb.RdbTransaction)null, reviewId);
      // The completion check runs before any transaction is opened, so a completed review throws
      // before anything is written.
      CheckReviewNotComplete(review, BSResource.CannotUpdateReviewAsReviewCompleted);

      try
      {
        // A participant listed twice under the same subteam gets a repeated name here, and
        // Distinct removes it below.
        Dictionary<int, string[]> subteamNameDict = subteams.SelectMany(s =>
          s.Participants.Select(p => new { ObjectId = p.ObjectId, SubteamName = s.SubteamName })
        ).GroupBy(ps => ps.ObjectId, ps => ps.SubteamName).ToDictionary(g => g.Key, g => g.ToArray());

        // Participants are read without a transaction before one is opened, and the changes are
        // written inside it.
        var participants = ListParticipants((Rdb.RdbTransaction)null, reviewId, 0, false).Cast<Participant>();

        trans = _rdbMgr.GetTransaction(loginContext);

        foreach (var p in participants)
        {
          if (subteamNameDict.ContainsKey(p.ObjectId))
          {
            string[] newSubteams = subteamNameDict[p.ObjectId];
            //sort the subteam to save string
            string newSubteamString = (newSubteams.Any()) ?
              String.Join(";", newSubteams.Distinct().OrderBy(s => s)) : null;

            // Sorting makes the stored string independent of input order, so input that only
            // differs in order causes no write.
            if (p.Subteams != newSubteamString)
            {
              p.Subteams = newSubteamString;
              p.UpdateInDb(trans);
            }
          }
          else if (p.Subteams != null)
          {
            // Participants missing from every input subteam lose their membership. Ones already
            // null are skipped to avoid a needless write.
            p.Subteams = null;
            p.UpdateInDb(trans);
          }
        }

        _rdbMgr.CommitTransaction(trans);
      }
      finally
      {
        _rdbMgr.CloseTransaction(trans);
      }
    }

    /// <summary>
    /// Rebuilds the subteams from each participant's SubteamList, one SubteamDTO per distinct name,
    /// ordered by name. Distinct is required because ToDictionary throws on a duplicate key. When
    /// includeParticipantDtos is false, every Participants list stays empty.
    /// </summary>
    public SubteamDTO[] ListSubteams(LoginContext loginContext, int reviewId, bool includeParticipantDtos = true)
    {
      ParticipantDTO[] participants = ListParticipants(loginContext, reviewId, true);

      Dictionary<string, SubteamDTO> subteamDict = participants.SelectMany(p => p.SubteamList).Distinct()
        .ToDictionary(s => s, s => new SubteamDTO() { ReviewId = reviewId, SubteamName = s, Participants = new List<ParticipantDTO>() });
      if (includeParticipantDtos)
      {
        foreach (ParticipantDTO p in participants)
        {
          foreach (string s in p.SubteamList)
          {
            // Every name in SubteamList was collected into the dictionary above, so this lookup
            // always finds an entry.
            SubteamDTO sub = subteamDict[s];
            sub.Participants.Add(p);
          }
        }
      }

      return subteamDict.Values.OrderBy(s => s.SubteamName).ToArray();
    }

    /// <summary>
    /// An ObjectId of 0 creates a new participant from the DTO. Otherwise the stored participant is
    /// loaded, and its own ReviewId, not the DTO's, picks the review. Saving is allowed for the
    /// review owner, the participant themself, a manager delegator, a review transfer or a simple
    /// delegation; anyone else gets ParticipantBadAccess. Then come the completion check, the field
    /// copy, the save and the side effects, and the participant's ObjectId is returned.
    /// </summary>
    public virtual int SaveParticipant(Rdb.RdbTransaction trans, LoginContext loginContext, ParticipantDTO dto,
      bool reviewBeingTransfered)
    {
      Review review;
      Participant participant;

      bool bSendInvite = false;
      bool bDefaultWatch = false;
      string newInvitationType = null;

      if (dto.ObjectId == 0)
      {
        review = GetReview(trans, dto.ReviewId);
        participant = (Participant)_businessObjectMgr.CreateBusinessObject(typeof(Participant));
      }
      else
      {
        participant = GetParticipant(trans, dto.ObjectId);
        review = GetReview(trans, participant.ReviewId);
      }

      bool isOwner = review.OwnerId == loginContext.SubjectId;
      // check if participant is trying to modify own record
      bool canModify = isOwner || participant.SubjectId == loginContext.SubjectId;
      // if not then determine if user is manager delegator

      bool isManagerDelegator = IsReviewManagerDelegator(trans, loginContext, review.ObjectId);
      // A review transfer skips every access check, but the completion check below still applies.
      if (!canModify && !isManagerDelegator && !reviewBeingTransfered)
      {
        if (!IsSavingForSimpleDelegation(loginContext, dto))
            {
            throw new TaraUserException(TaraUserExceptionCode.ParticipantBadAccess, 
                App_GlobalResources.BSResource.BSResource215,
                App_GlobalResources.BSResource.BSResource52 + loginContext.SubjectId
              + App_GlobalResources.BSResource.BSResource216 + review.ObjectId);
            }          
        }

  
      CheckReviewNotComplete(review, BSResource.CannotUpdateParticipantsAsReviewCompleted);

      bool capChanged = false;

      if (dto.ObjectId == 0)
      {
        participant.ReviewId = dto.ReviewId;
        participant.SubjectId = dto.SubjectId;

        // A new participant gets status "N" when the DTO gives no status.
        if (dto.Status == null) participant.Status = "N";
        else participant.Status = dto.Status;

        // dtoRole is used only for the license check; the stored Role below comes from dto.Role
        // unchanged. For a manager delegator, a role containing "Contributor" stays as is,
        // "Author" becomes "Author-Contributor", and any other role, for example "Viewer", becomes
        // "Contributor".
        string dtoRole = dto.Role;

        if (dto.ManagerDelegator)
        {
          if (dtoRole.Contains("Contributor"))
          {
          }
          else if (dtoRole.Contains("Author"))
          {
            dtoRole += "-Contributor";
          }
          else
          {
            dtoRole = "Contributor";
          }
        }

        // License consumption is checked only for subjects whose license type is "Active".
        LicenseFileDTO subjectLicense = _bsMgr.GetLicenseFileForSubject(loginContext, participant.SubjectId);
        if (subjectLicense.SelleTraLicenseType == "Active")
        {
          _bsMgr.CheckCanUserConsumeLicense(trans, participant.SubjectId, dtoRole, review.ReviewType);
        }

        // Adding the review owner turns on a default watch when emails can be sent for the review;
        // the Settings row is written after the participant is saved.
        if (dto.SubjectId == review.OwnerId)
        {
          if (_bsMgr.ConfigManager.CanSendEmailsForReview(trans, loginContext, dto.ReviewId))
          {
            bDefaultWatch = true;
          }
        }

        // An invitation is considered only for review status "P" or "O" with invitations enabled.
        // CheckInvitationType picks the type from whether dto.Role has CONTRIBUTE permission, and
        // a null result means no email is queued.
        if (review.Status.Equals("P") ||
          review.Status.Equals("O"))
        {
          if (InvitationsEnabled(trans, review.ObjectId))
          {
            bool isContributor = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", dto.Role, "CONTRIBUTE");
            string invitationType = CheckInvitationType(trans, review.ObjectId, dto.SubjectId, isContributor);

            newInvitationType = invitationType;
          }
        }
      }
      else
      {
        // Any status change on an existing participant sets bSendInvite. That flag only triggers
        // the external inbox notification further down, not an email.
        if (participant.Status != dto.Status)
        {
          bSendInvite = true;
        }

        // Must run before participant.Status is overwritten, because it compares the stored status
        // with the DTO's status to detect a change to "C".
        HandleReviewerStatusChange(loginContext, trans, dto, review, participant);

        participant.Status = dto.Status;

        // A change of role or manager-delegator flag sets capChanged, which runs a license count
        // check after the save.
        if (participant.Role != dto.Role || participant.ManagerDelegator != dto.ManagerDelegator)
        {
          capChanged = true;
        }
      }

      participant.ReviewZoneRole = dto.ReviewZoneRole;
      participant.Role = dto.Role;
      participant.Description = dto.Description;
      participant.Summary = dto.Summary;
      participant.ReviewTime = dto.ReviewTime;
      participant.UpdateDate = DateTime.Now;
      participant.ManagerDelegator = dto.ManagerDelegator;
      participant.DelegatedBy = dto.DelegatedBy;
      participant.Capacity = dto.Capacity;
      participant.Opinion = dto.Opinion;

      // Both checks use the values just copied from the DTO, so the new role decides whether
      // subteams are kept.
      bool isReviewOwner = (review.OwnerId == participant.SubjectId);
      bool isOwnerOrAuthor = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", participant.Role, "AUTHOR");

      //If currently adding participants to the basket for a subteam review
      if (!isReviewOwner && !isOwnerOrAuthor && dto.SubteamList.Count > 0)
        participant.Subteams = String.Join(";", dto.SubteamList);
      else
      {
        // Owners and participants with AUTHOR permission never keep subteams, and other
        // participants with an empty SubteamList are cleared as well.
        participant.Subteams = null;
      }

      // The save comes before the email, license and watch steps, which use participant.ObjectId.
      participant.UpdateInDb(trans);

      if (newInvitationType != null)
      {
        _bsMgr.QueueManager.QueueSendReviewEmail(trans,
          review.ObjectId, 0, null, loginContext.SubjectId,
          participant.ObjectId, participant.SubjectId,
          newInvitationType, 0, null, null);
      }

      if (capChanged)
      {
        LicenseFileDTO subjectLicense = _bsMgr.GetLicenseFileForSubject(loginContext, participant.SubjectId);
        if (subjectLicense.SelleTraLicenseType == "Active")
        {
          // The count is checked after the save so that the changed role is included.
          _bsMgr.LicenseFileManager.CheckHasLicenseCountExceeded(trans, subjectLicense.ObjectId);
        }
      }

      if (bDefaultWatch)
      {
        // The watch row takes IntParam1 from the review's DefaultWatch setting, with IntParam2
        // fixed at 1.
        Settings watchSettings = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));

        watchSettings.RefObjectType = "Participant";
        watchSettings.RefObjectId = participant.ObjectId;
        watchSettings.EntryName = "Watch";
        watchSettings.IntParam1 = _bsMgr.ConfigManager.GetConfiguration(trans, loginContext, ObjectType.REVIEW, review.ObjectId, "DefaultWatch").IntParam1;
        watchSettings.IntParam2 = 1;
        watchSettings.UpdateInDb(trans);
      }

      // Gathers the input for the add-participant exit point: whether the review's workgroup is
      // locked, the subject's DTO and the review's document DTOs.
      Workgroup w = _bsMgr.WorkgroupManager.GetWorkgroup(trans, review.WorkgroupId);
      bool locked = _bsMgr.IsLockedWorkgroup(w.ExtSource, w.ExtRef);
      SubjectDTO subjectDTO = (SubjectDTO)_bsMgr.UserManager.GetSubject(trans, participant.SubjectId, false).GetDto();
      var reviewDocumentsBOs = ListDocuments(trans, dto.ReviewId, true, true);
      var reviewDocsDTOs = BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(reviewDocumentsBOs).ToArray();

      // The non-short-circuit | evaluates both operands; the exit point runs for new participants
      // and for review transfers.
      if ((dto.ObjectId == 0) | reviewBeingTransfered)
      {
        log.Debug("Invoking add parti exit point form SaveParticipant");
        // True when any review document has the same ExtSource as the workgroup; it reaches the
        // exit point as true only if the workgroup is also locked.
        bool hasLimitedViewableDocuments = reviewDocsDTOs.Select(t => t.ExtSource).Contains(w.ExtSource);
        _bsMgr.RunAddParticipantExitPoint(loginContext, locked && hasLimitedViewableDocuments, subjectDTO, reviewDocsDTOs);
      }

      // External inbox copies are updated for new participants and for status changes.
      if ((bSendInvite == true) || (dto.ObjectId == 0))
      {
        log.Debug("Replicate participant change in any external copies of the inbox, review: " + review.ObjectId.ToString());
        _bsMgr.NotifyExternalInboxUpdate(loginContext, trans, loginContext.SubjectExtSourceDTO.ExtSource, participant.ReviewId);
      }
      return participant.ObjectId;
    }

    /// <summary>
    /// Acts only outside offline mode, and only when a participant other than the review owner
    /// changes to "C". Once every other non-owner, non-Viewer participant is also "C", it queues a
    /// "Finished" email to the owner if that email option is set. For a sub-review with
    /// auto-progress, it sets the review to "T" unless mandatory metrics are empty or an edit zone
    /// has not passed.
    /// </summary>
    private void HandleReviewerStatusChange(LoginContext loginContext, Rdb.RdbTransaction trans, ParticipantDTO dto, Review review, Participant participant)
    {
      if (_bsMgr.IsInOfflineMode()) return;

      if (dto.Status.Equals("C"))
      {
        if (!participant.Status.Equals("C"))
        {
          if (participant.SubjectId == review.OwnerId)
          {
            // don't count owner as finished
          }
          else
          {
            bool sendEmails;

            if (!_bsMgr.ConfigManager.CanSendEmailsForReview(trans, loginContext, review.ObjectId))
            {
              sendEmails = false;
            }
            else
            {
              SettingsDTO settings = new SettingsDTO();
              settings.RefObjectType = "Review";
              settings.RefObjectId = review.ObjectId;
              settings.EntryName = "EmailOptions";
              settings.StringParam1 = "Finished";
              // Asks for a matching EmailOptions "Finished" setting; emails are sent only when
              // exactly one row comes back.
              IList<Settings> sl = _bsMgr.SettingsManager.ListSettings(trans, null, settings, 0, 1, null);
              sendEmails = (sl.Count == 1);
            }

            bool autoProgress = false;

            // Only sub-reviews, where ParentReviewId is not -1, are checked for auto-progress to
            // "Complete".
            if (review.ParentReviewId != -1)
            {
              autoProgress = IsReviewAutoProgress(review.ObjectId, "Complete");
            }

            if (sendEmails || autoProgress)
            {
              IList<Participant> parts = ListParticipants(trans, dto.ReviewId, 0, false);

              bool allCompleted = true;
              // Any matching participant clears the flag. The participant being saved is left out
              // because its stored status is not yet "C". Example: three reviewers, two already
              // "C", and the third finishing now gives allCompleted true.
              foreach (Participant part in parts.Where(p => p.ObjectId != participant.ObjectId &&
                                                            p.SubjectId != review.OwnerId &&
                                                            !p.Status.Equals("C") &&
                                                            p.Role != "Viewer"))
              {
                allCompleted = false;
              }

              if (allCompleted)
              {
                if (sendEmails)
                {
                  _bsMgr.QueueManager.QueueSendReviewEmail(trans,
                    participant.ReviewId, 0, null, review.OwnerId,
                    participant.ObjectId, review.OwnerId,
                    "Finished", 0, null, null);
                }

                if (autoProgress)
                {
                  if (_bsMgr.HasEmptyMandatoryReviewMetrics(loginContext, review.ObjectId))
                  {
                    // stop processing; relay on ReviewMetric business services to report this
                    return;
                  }

                  ListEditDTO listEdits = new ListEditDTO();
                  listEdits.ReviewId = review.ObjectId;
                  listEdits.IsEditInWordEnabled = true; // That is, get all edit zones for review
                  EditDTO[] editZones = _bsMgr.ListEdits(loginContext, listEdits);

                  // All returns true on an empty array, so a review with no edit zones passes.
                  bool isEditZonesAllPassed = editZones.All(editZone => editZone.EditInWordStatus == "F");

                  if (isEditZonesAllPassed)
                  {
                    bool allowAttachmentOrReportGenerationFailures = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, review.ObjectId, "ReviewFailedDocument");

                    // Moves the review to status "T"; the ReviewFailedDocument setting decides
                    // whether failures in attachments or report generation are allowed.
                    UpdateReview(trans, review, "T", allowAttachmentOrReportGenerationFailures, loginContext);

                    //we need to complete all children reviews of the parent
                    review.CompleteAllSubReviews(trans);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Requires the CREATEREVIEW right or manager-delegator status, plus a review that is not
    /// complete. Unless configuration allows it, a participant with comments is refused with
    /// Conflict. Then the subject's edit roles in every edit zone of the review are removed, the
    /// participant is deleted and external inboxes are notified; each write passes a null
    /// transaction rather than sharing one.
    /// </summary>
    public void DeleteParticipant(LoginContext loginContext, int participantId)
    {
      Participant participant = GetParticipant((Rdb.RdbTransaction)null, participantId);

      bool isOwner = HasParticipantRight(loginContext, participant.ReviewId, loginContext.SubjectId, 0, "CREATEREVIEW");

      bool isManagerDelegator = IsReviewManagerDelegator(null, loginContext, participant.ReviewId);

      if (!isOwner && !isManagerDelegator)
      {
        throw new TaraUserException(TaraUserExceptionCode.BadAccess, 
            App_GlobalResources.BSResource.BSResource217,
            (App_GlobalResources.BSResource.BSResource218 
            + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource219 + participantId));
      }

      Review review = GetReview((Rdb.RdbTransaction)null, participant.ReviewId);
      CheckReviewNotComplete(review, BSResource.CannotDeleteParticipantsAsReviewCompleted);

      ListCommentParamsDTO cc = new ListCommentParamsDTO();
      cc.ReviewId = participant.ReviewId;
      cc.SubjectIds = new int[] { participant.SubjectId };
      // The comments are fetched before the setting is read but only matter when the setting does
      // not allow deletion.
      CommentDTO[] comments = _bsMgr.ListComments(loginContext, cc);

      bool allowDeleteParticipantWithComments = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, participant.ReviewId, "DeleteParticipantWithComments");

      if (!allowDeleteParticipantWithComments)
      {
        if (comments.Length > 0)
        {
          throw new TaraUserException(TaraUserExceptionCode.Conflict,
            App_GlobalResources.BSResource.BSResource220,
            (App_GlobalResources.BSResource.BSResource218
            + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource219 + participantId));
        }
      }

      ListEditDTO ledto = new ListEditDTO();
      ledto.ReviewId = participant.ReviewId;

      // The participant's edit roles are removed from every edit zone before the participant row
      // is deleted.
      foreach (EditDTO editDTO in _bsMgr.ListEdits(loginContext, ledto))
      {
        ListEditRoleDTO dto = new ListEditRoleDTO();
        dto.SubjectId = participant.SubjectId;
        dto.EditId = editDTO.ObjectId;
        this.ZoneMgr.DeleteEditRoles(null, dto);
      }
      participant.DeleteFromDb(null, loginContext);

      log.Debug("Replicate participant deletion in any external copies of the inbox, review: " + review.ObjectId.ToString());
      _bsMgr.NotifyExternalInboxUpdate(loginContext, null, loginContext.SubjectExtSourceDTO.ExtSource, participant.ReviewId);
    }
  }
}
