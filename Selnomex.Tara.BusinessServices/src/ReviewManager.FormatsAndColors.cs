/*
 * Covers the ReviewManager's participant lists, a per-participant color map, document-format
 * checks used to pick a UI, PDF classification, and review ownership and auto-progress queries.
 * Participant data comes from other ListParticipants overloads and is turned into DTOs.
 * FillParticipantColor builds an XML color document, and GetParticipantColor reads from a document
 * in that layout. All three format checks go through VerifyDocumentsFormatForModernUI, which loads
 * the review's documents and applies a predicate to each document and its position. Every PDF
 * classification overload ends in the DTO overloads, which test PccGuid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices
{
  public partial class ReviewManager : IReviewManager
  {
    /// <summary>
    /// Adds login sources on top of the three-argument overload. Those sources are stored on
    /// SubjectDTO, so asking for them without includeSubjectDto is rejected before any data is
    /// loaded.
    /// </summary>
    public virtual ParticipantDTO[] ListParticipants(int subjectId, int reviewId, bool includeSubjectDto, bool includeSubjectExtSourceDto)
    {
      if (!includeSubjectDto && includeSubjectExtSourceDto)
        throw new TaraException("Error value parameters: 'includeSubjectDto' flag must be true to include SubjectExtSourceDto");

      ParticipantDTO[] participants = ListParticipants(subjectId, reviewId, includeSubjectDto);
      if (includeSubjectDto && includeSubjectExtSourceDto)
      {
        // Makes one batched lookup for all distinct subject ids rather than one per participant.
        // ToArray materializes the result so the per-participant Where below does not run the
        // query again.
        var subjectExtSources = _bsMgr.UserManager.ListSubjectExtSourceBySubjectIds(participants.Select(x => x.SubjectId).Distinct().ToArray()).ToArray();
        // The projection changes the existing participant objects and returns them, so the result
        // holds the same instances the inner overload returned.
        return participants.Select(participant =>
        {
          // A participant with no matching source gets an empty array, not null.
          participant.SubjectDTO.LoginSources = subjectExtSources.Where(y => y.SubjectId.Equals(participant.SubjectId)).ToArray();
          return participant;
        })
        .ToArray();
      }

      return participants;
    }

    public virtual ParticipantDTO[] ListAllParticipants(int reviewId, bool includeSubjectDto)
    {
      IList<Participant> participants = ListParticipants(null, reviewId, 0, includeSubjectDto);
      // Converts the business objects returned by the four-argument overload into DTOs.
      return BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO>(participants).ToArray();
    }
    
    public ParticipantDTO[] ListParticipantsBySubject(LoginContext loginContext, ListParticipantParamsDTO listParams)
    {
      int subjectId;

      // Sysadmins and workgroup monitors pass subject id 0. Every other caller is limited to their
      // own subject id.
      if (_bsMgr.IsSysAdmin(loginContext) || _bsMgr.IsWorkgroupMonitor(loginContext))
      {
        subjectId = 0;
      }
      else
      {
        subjectId = loginContext.SubjectId;
      }

      var participants = this.ListParticipantsBySubject(null, subjectId, listParams);

      return BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO>(participants).ToArray();

    }

    /// <summary>
    /// A participant is flagged by their "Watch" setting. In mode 1 they qualify only if they wrote
    /// at least one comment on this paragraph. In mode 2 they always qualify. A missing setting or
    /// any other value leaves them unflagged.
    /// </summary>
    public ParticipantDTO[] ListParticipantsParagraphWatch(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
    {
      IList comments = null;
      var participants = this.ListParticipants(loginContext, reviewId, true);

      foreach (var participant in participants)
      {
        var toAdd = false;
        var setting = _bsMgr.FindSetting(loginContext, "Participant", participant.ObjectId, "Watch", null, false);
        if (setting != null)
        {
          if (setting.IntParam1 == 1 /* on my paragraphs */)
          {
            // Comments are fetched only when the first mode-1 participant is reached, then reused
            // for the rest of the loop. If nobody uses mode 1, no comment query runs.
            if (comments == null)
            {
              var listCommentParams = new ListCommentParamsDTO();
              listCommentParams.ReviewId = reviewId;
              listCommentParams.DocumentId = documentId;
              listCommentParams.ParagraphId = paragraphId;
              comments = _bsMgr.ListComments(loginContext, listCommentParams);
            }

            foreach (CommentDTO comment in comments)
            {
              if (comment.SubjectId == participant.SubjectId)
              {
                toAdd = true;
                break;
              }
            }
          }
          else if (setting.IntParam1 == 2 /* on everything the review */)
          {
            toAdd = true;
          }
        }

        // Watch is always assigned, so participants who do not qualify are explicitly set to
        // false.
        participant.Watch = toAdd;
        if (toAdd)
        {
          // The display name itself is changed, so callers showing FullName will see the suffix.
          participant.SubjectDTO.FullName = participant.SubjectDTO.FullName + " (watching)";
        }
      }

      return participants;
    }

    /// <summary>
    /// Assigns configured colors to participants in list order, cycling when there are more
    /// participants than colors. An extra entry with subjectId -1 holds the master review color.
    /// </summary>
    public XmlDocument FillParticipantColor(int ReviewId)
    {
      int colorIndex;
      XmlNodeList colorConfigList = _bsMgr.ColorMap.SelectNodes("configuration/colors/color");
      XmlDocument newColorDoc = new XmlDocument();
      XmlElement rootEl = newColorDoc.CreateElement("colors");
      newColorDoc.AppendChild(rootEl);

      Action<int, string> AppendColorToDoc = (int subjectId, string color) => {
        XmlElement newColorEL = newColorDoc.CreateElement("color");
        rootEl.AppendChild(newColorEL);
        newColorEL.SetAttribute("colorCode", color);
        newColorEL.SetAttribute("subjectId", subjectId.ToString());
      };

      IList participants = _bsMgr.ReviewManager.ListAllParticipants(ReviewId, false);
      int participaantsCount = participants.Count;
      int configListCount = colorConfigList.Count;

      // The index is 1-based to match the cycling arithmetic. Every access subtracts 1 for the
      // 0-based lists.
      for (int participantIndex = 1; participantIndex <= participaantsCount; participantIndex++)
      {
        if (participantIndex > configListCount)
        {
          // Example with 3 configured colors: participant 4 gives 4 % 3 = 1, so color 1.
          // Participant 6 gives 0, which the next line maps to color 3. Five participants
          // therefore get colors 1, 2, 3, 1, 2.
          colorIndex = participantIndex % configListCount;
          if (colorIndex == 0) colorIndex = configListCount;
        }
        else
        {
          colorIndex = participantIndex;
        }

        // ListAllParticipants returns a ParticipantDTO array, so the non-generic IList elements
        // can be cast back to ParticipantDTO.
        ParticipantDTO tempPDTO = (ParticipantDTO)participants[participantIndex - 1];
        // The color code is the text of the configured color node's first child.
        AppendColorToDoc(tempPDTO.SubjectId, colorConfigList[colorIndex - 1].FirstChild.Value);
      }

      XmlNode settingsElement = _bsMgr.ColorMap.SelectSingleNode("configuration/settings/defaultMasterReviewColor");
      // The fallback "black" is used when the settings node or its color attribute is absent.
      if (settingsElement == null || settingsElement.Attributes["color"] == null)
      {
        AppendColorToDoc(-1, "black");
      }
      else
      {
        AppendColorToDoc(-1, settingsElement.Attributes["color"].Value);
      }

      return newColorDoc;
    }

    /// <summary>
    /// Pass -1 to read the master review entry. An unknown subject returns "Black".
    /// </summary>
    public string GetParticipantColor(int subjectId, XmlDocument colorMap)
    {
      string query = "colors/color[@subjectId='" + subjectId + "']";
      XmlNode tempNode = colorMap.SelectSingleNode(query);
      return (tempNode != null ? tempNode.Attributes["colorCode"].Value.ToString() : "Black");
    }

    /// <summary>
    /// Counts sub-reviews of reviewId owned by subjectId. When excludeCompletedReview is set, only
    /// statuses P, O and C are counted. Otherwise no status filter is applied.
    /// </summary>
    public int GetParticipantsSubReviewCountByReviewId(int subjectId, int reviewId, bool excludeCompletedReview)
    {
      ListReviewDTO dto = new ListReviewDTO();
      dto.OwnerId = subjectId;
      dto.SubReviewParentId = reviewId;
      if (excludeCompletedReview)
      {
        dto.Status = new[] { "P", "O", "C" };
      }
      return ListReviews(null, 0, dto).Count;
    }

    /// <summary>
    /// Only one document is judged. That is the first document when documentId is null or 0,
    /// otherwise the document with that id. Every other document passes. A PDF without a PccGuid
    /// fails, and any other format must be in the supported list. If no document matches, or the
    /// review has none, the result is true.
    /// </summary>
    public bool IsModernUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId)
    {
      bool checkFirstDocument = !documentId.HasValue || documentId == 0;
      var supportedFileFormats = _bsMgr.FileFormatManager.ModernUISupportedFileFormats;

      return VerifyDocumentsFormatForModernUI(loginContext, reviewId, (reviewDoc, i) => {
        DocumentDTO document = reviewDoc.DocumentDTO;
        if ((i == 0 && checkFirstDocument) || (document.ObjectId == documentId))
        {
          if (document.FormatName == "PDF" && string.IsNullOrWhiteSpace(document.PccGuid))
          {
              return false;
          }
          return supportedFileFormats.Contains(document.FormatName);
        }
        else
        {
          return true;
        }
      });
    }

    public bool IsClassicUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId)
    {
      bool checkFirstDocument = !documentId.HasValue || documentId == 0;

      // Mirrors the modern check for PDFs: a PDF with a PccGuid fails. Any other target document
      // passes, whatever its format.
      return VerifyDocumentsFormatForModernUI(loginContext, reviewId, (reviewDoc, i) => {
        DocumentDTO document = reviewDoc.DocumentDTO;
        if ((i == 0 && checkFirstDocument) || (document.ObjectId == documentId))
        {
          if (document.FormatName == "PDF" && !string.IsNullOrWhiteSpace(document.PccGuid))
          {
              return false;
          }
        }
        return true;
      });
    }

    public bool IsAllMSWordBaseDocumentsInReview(LoginContext loginContext, int reviewId)
    {
      string[] msWordBaseFileFormats = FileFormatManager.ListOfMSWordBaseFileFormats;
      // Unlike the two checks above, every document in the review must be in the MS Word based
      // list. A review with no documents returns true.
      return VerifyDocumentsFormatForModernUI(loginContext, reviewId, (reviewDoc, i) => msWordBaseFileFormats.Contains(reviewDoc.DocumentDTO.FormatName));
    }

    private bool VerifyDocumentsFormatForModernUI(LoginContext loginContext, int reviewId, Func<ReviewDocumentDTO, int, bool> validation)
    {
      ReviewDocumentDTO[] reviewDocuments = this.ListReviewDocuments(loginContext, reviewId, true, true);
      // Pairs each document with its zero-based position, so "first document" depends on the order
      // ListReviewDocuments returns. All stops at the first false.
      return reviewDocuments.Select((x, i) => (x, i)).All(x => validation(x.x, x.i));
    }

    /// <summary>
    /// Check whether the document is PCC-pdf (MP-compatible pdf) or not
    /// </summary>
    /// <param name="documentDto"></param>
    /// <returns></returns>
    public bool IsPccDocument(DocumentDTO documentDto)
    {
      // Any modern PDF counts unless its PccGuid is exactly "ICSPDF".
      return IsModernPdfDocument(documentDto)
        && documentDto.PccGuid != "ICSPDF";
    }

    /// <summary>
    /// Check whether the document is MP editable pdf or not
    /// </summary>
    /// <param name="documentDto"></param>
    /// <returns></returns>
    public bool IsModernPdfDocument(DocumentDTO documentDto)
    {
      // A null DTO gives false through the null-conditional access.
      return !string.IsNullOrWhiteSpace(documentDto?.PccGuid);
    }

    /// <summary>
    /// Check whether the document is PCC-pdf or not
    /// MP compatible documents -> pass
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public bool IsPccDocument(Document document)
    {
      if (document != null)
      {
        // If GetDto does not return a DocumentDTO, the cast yields null and the DTO overload
        // returns false.
        var documentDto = document.GetDto() as DocumentDTO;
        return this.IsPccDocument(documentDto);
      }

      return false;
    }

    /// <summary>
    /// Check whether the document is MP editable pdf or not
    /// MP compatible documents -> pass
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public bool IsModernPdfDocument(Document document)
    {
      if (document != null)
      {
        var documentDto = document.GetDto() as DocumentDTO;
        return this.IsModernPdfDocument(documentDto);
      }

      return false;
    }

    /// <summary>
    /// To check whether is MP editable pdf or not
    /// </summary>
    /// <param name="loginContext"></param>
    /// <param name="documentId"></param>
    /// <returns></returns>
    public virtual bool IsPccDocument(LoginContext loginContext, int documentId)
    {
      var document = GetDocument(loginContext, documentId);
      return this.IsPccDocument(document);
    }

    public virtual bool IsModernPdfDocument(LoginContext loginContext, int documentId)
    {
      var document = GetDocument(loginContext, documentId);
      return this.IsModernPdfDocument(document);
    }

    public bool IsFeedbackDocument(LoginContext loginContext, int documentId)
    {
      var document = GetDocument(loginContext, documentId);
      // Only the exact document type code "FB" qualifies.
      return document.DocumentType == "FB";
    }

    public virtual bool TreatEachProposeChangeUnique(LoginContext loginContext, int documentId)
    {
      var document = GetDocument(loginContext, documentId);
      // Same PccGuid test as IsModernPdfDocument, but the format name must also be "PDF".
      return document.FormatName == "PDF"
        && !string.IsNullOrWhiteSpace(document.PccGuid);
    }

    public virtual bool TreatEachProposeChangeUnique(RdbTransaction trans, int documentId)
    {
      // Same test as the overload above, but the document is read through the given transaction.
      var document = GetDocument(trans, documentId);
      return document.FormatName == "PDF"
        && !string.IsNullOrWhiteSpace(document.PccGuid);
    }

    public virtual bool IsReviewManagerDelegator(RdbTransaction trans, LoginContext loginContext, int reviewId)
    {
      var testPerson = ParticipantMgr.GetParticipant(trans, reviewId, loginContext.SubjectId);
      // Returns false both when the caller is not a participant of the review and when the
      // participant's ManagerDelegator flag is off.
      if (testPerson == null || !testPerson.ManagerDelegator) return false;
      return true;
    }

    public virtual bool IsReviewOwner(int reviewId, int subjectId)
    {
      // The review is read without a transaction. A missing review yields false.
      var currentReview = GetReview((RdbTransaction)null, reviewId);
      if (currentReview != null)
      {
        return IsOwnerOfReview(currentReview.OwnerId, subjectId);
      }
      return false;
    }

    private bool IsOwnerOfReview(int ownerId, int subjectId)
    {
      if (subjectId == ownerId) return true;
      else return false;
    }

    /// <summary>
    /// Returns true only for a phase, meaning a review whose ParentReviewId is not -1, that is not
    /// the last child of its parent. Its configuration must also enable the mode named by
    /// progressSetting, "Complete" or "EndDate". Any other progressSetting value returns false.
    /// </summary>
    public bool IsReviewAutoProgress(int reviewId, string progressSetting)
    {
      var review = GetReview((RdbTransaction)null, reviewId);
      if (review != null && review.ParentReviewId != -1)
      {
        IList<Review> reviews = _bsMgr.ReviewManager.ListChildReviews(null, review.ParentReviewId);
        log.Debug("Checks if current phase has auto progress on complete or end date reached");
        log.Debug(string.Format("Current review Id: {0}", reviewId.ToString()));
        log.Debug(string.Format("Current review's parent Id: {0}", review.ParentReviewId.ToString()));
        log.Debug(string.Format("Review auto progresses on: {0}", progressSetting));
        log.Debug(string.Format("Number of phases: {0}", reviews.Count.ToString()));
        if (reviews.Count > 0)
        {
          // The last phase is whichever review comes last in the order ListChildReviews returns.
          if (reviews[reviews.Count - 1].ObjectId == review.ObjectId)
          {
            log.Debug("Never progress last phase of a review.");
          }
          else
          {
            // The reviewer-complete configuration is read even when progressSetting is "EndDate".
            // It only decides the result when the setting is "Complete".
            var autoProgressComplete = _bsMgr.ConfigManager.GetConfiguration(null, null,
              ObjectType.REVIEW, review.ObjectId, "AutoProgressReviewersComplete");
            if (autoProgressComplete != null)
            {
              log.Debug(string.Format("Automatic progress when reviewers complete is: {0}", autoProgressComplete.IsIntParam1True));
              if (progressSetting == "Complete" && autoProgressComplete.IsIntParam1True)
              {
                log.Debug("IsReviewAutoProgress() is true");
                return true;
              }
            }

            var autoProgressEnddate = _bsMgr.ConfigManager.GetConfiguration(null, null,
              ObjectType.REVIEW, review.ObjectId, "AutoProgressDueDate");
            if (autoProgressEnddate != null)
            {
              log.Debug(string.Format("Automatic progress when due date reached is: {0}", autoProgressEnddate.IsIntParam1True));
              if (progressSetting == "EndDate" && autoProgressEnddate.IsIntParam1True)
              {
                log.Debug("IsReviewAutoProgress() is true");
                return true;
              }
            }
          }
        }
      }
      log.Debug("IsReviewAutoProgress() is false");
      return false;
    }

    /// <summary>
    /// Returns true when the caller is the one who delegated this participant, or when the caller
    /// is this participant acting in the "Delegated" role.
    /// </summary>
    private bool IsSavingForSimpleDelegation(LoginContext loginContext, ParticipantDTO dto)
    {
      bool isParticipantSaveAction;
      if (loginContext.SubjectId == dto.DelegatedBy)
      {
        isParticipantSaveAction = true;
      }
      else
      {
        isParticipantSaveAction = false;
      }
      bool isDelegateGiveOpinionOrTakenback;
      if ((loginContext.SubjectId == dto.SubjectId)
        &&
        (dto.Role == "Delegated"))
      {
        isDelegateGiveOpinionOrTakenback = true;
      }
      else
      {
        isDelegateGiveOpinionOrTakenback = false;
      }
      return isParticipantSaveAction || isDelegateGiveOpinionOrTakenback;
    }
  }
}
