/*
 * Declares the zone contract: three one-letter zone type codes, sentinel paragraph and zone ids,
 * the inherited-role marker, and the Methods interface. The interface covers saving, checking out,
 * completing, removing and listing zones and their roles. Paragraph ids are strings, so range and
 * text lookups take a paragraphId string or start and end ids, and ranges come back as string
 * arrays.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface {
  //Edits

  public class Edits {

    public const string TYPE_EDITZONE = "E";
    public const string TYPE_REVIEWZONE = "R";
    public const string TYPE_CONTENTZONE = "C";

    /// <summary>
    /// NO_PARAGRAPH is the string "-1" because paragraph ids are strings, while DEFAULT_ZONE_ID is
    /// the int -1 because zone ids are ints; the two are not interchangeable.
    /// </summary>
    public const string NO_PARAGRAPH = "-1";
    public const int DEFAULT_ZONE_ID = -1;

    public const string ROLE_INHERIT = "Inherit";

    public interface Methods {
      //zone
      int SaveEdit(LoginContext loginContext, EditDTO editDto);
      int SaveZoneAndRoles(LoginContext loginContext, EditDTO zone);
      int SaveEditZone(LoginContext loginContext, EditDTO editDto);
      int SaveReviewZone(LoginContext loginContext, EditDTO editDto);

      void UpdateEditZoneRoles(LoginContext loginContext, int editId, IEnumerable<int> subjectIds);
      
      /// <summary>
      /// Check-out names the subject to check out to; the state is queried separately by
      /// IsZoneCheckOutUser and IsZoneCheckedOut, and UncheckOutEditZone needs only the zone id.
      /// </summary>
      void CheckOutEditZone(LoginContext loginContext, int editId, int subjectId);

      void ResetEditZone(LoginContext loginContext, int editId);

      void UncheckOutEditZone(LoginContext loginContext, int editId);

      bool IsZoneCheckOutUser(LoginContext loginContext, int editId);

      bool IsZoneCheckedOut(LoginContext loginContext, int editId);

      bool IsZoneExclusiveContributor(LoginContext loginContext, int editId);

      void DeleteEdit(LoginContext loginContext, int editId);

      void CompleteEdit(LoginContext loginContext, int editId);

      void RemoveEditZone(LoginContext loginContext, int editId);


      void RemoveReviewZone(LoginContext loginContext, int editId);

      EditDTO GetEdit(LoginContext loginContext, int editId);

      EditDTO[] ListEdits(LoginContext loginContext, ListEditDTO listEditDto);

      //zone role
      ExtendedEditRoleDTO[] ListExtendedEditRoles(LoginContext loginContext, ListExtendedEditRoleDTO listEditDto);

      EditRoleDTO[] ListParticipantEditRole(LoginContext loginContext, ListEditRoleDTO EditRoleDTO);

      EditRoleDTO GetEditRole(LoginContext loginContext, int EditRoleId);

      int SaveEditRole(LoginContext loginContext, EditRoleDTO EditRoleDTO);

      EditDTO GetSmartEditRange(LoginContext loginContext, int documentId, int modificationCount, string paragraphId, bool returnSection);

      bool ValidateSmartEditRange(LoginContext loginContext, int documentId, EditDTO edit, EditDTO[] editsDto);

      CellDTO GetExcelResultText(LoginContext loginContext, int documentId, int modificationCount, string paragraphId);

      //document sequencing
      string[] GetExistingRange(LoginContext loginContext, int documentId, EditDTO edit);

      /// <summary>
      /// A range can be requested from an EditDTO or from explicit start and end paragraph ids;
      /// both overloads return the ids as a string array.
      /// </summary>
      string[] GetExistingRange(LoginContext loginContext, int documentId, string startId, string endId);

      EditHistoryDTO[] ListEditHistory(LoginContext loginContext, int reviewId, int documentId);

      void DeleteAllReviewZonesAndRole(LoginContext loginContext, int reviewId);

      bool HasHiddenZones(LoginContext loginContext, int reviewId, DocumentDTO documentDto);

      void CopyReviewZones(LoginContext loginContext, int reviewId, EditDTO[] editsDto, bool copyForSubReview);

      EditRoleDTO GetSubjectEditRoleByEditId(LoginContext loginContext, int editId);

      IEnumerable<EditDTO> GetReviewZones(LoginContext loginContext, int reviewId, int documentId, int modificationCount, int subjectId, DateTime updateDate);

      /// <summary>
      /// Takes the zone ids the caller currently holds, so the answer is relative to that set.
      /// </summary>
      bool HasDeletedZones(LoginContext loginContext, int reviewId, int documentId, IEnumerable<int> currentZoneIds);

      void SaveZoneAsReadOnly(LoginContext loginContext, int editId);

      void SaveZoneAsAllowComments(LoginContext loginContext, int editId);

      ParagraphZonePermissionDTO GetDefaultParagraphZonePermission(LoginContext loginContext, int subjectId, int reviewId);

      IEnumerable<ParagraphZonePermissionDTO> GetParagraphZonePermissions(LoginContext loginContext, int subjectId, int reviewId, int documentId, int modificationCount);
      
    }
  }
}
