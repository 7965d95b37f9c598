using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml;
using System.IO.Compression;
using Ionic.Zip;
using Selnomex.Tara.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.SystemConnectorCommon;
using Jalroro.Zalverio.Common.Pdf;
using HtmlAgilityPack;
using Selnomex.Tara.BusinessServices.OpenSpaces;
using System.Threading.Tasks;
using Selnomex.Tara.Shared;

using SendContextContract = Selnomex.Tara.TaraServiceIntf.SendContextContract;

namespace Selnomex.Tara.BusinessServices
{
    public partial class BSManager
    {
        public async Task<IReadOnlyList<ContextSearchDTO>> ContextSearchAsync(LoginContext loginContext, 
               DocMarkUpParamsDTO paramDto, int reviewId, int documentId, string originalKeyword, 
               bool chkIncludeCommentOpenChanges, bool chkCaseSensitive, bool chkAccentSensitive,
               bool chkRegularExpression, bool breakMatches)
        {
            ValidateLoginContext(loginContext, true);

            return await _reviewMgr.ContextSearchAsync(loginContext, paramDto, reviewId, documentId, originalKeyword, 
                        chkIncludeCommentOpenChanges, chkCaseSensitive, chkAccentSensitive, chkRegularExpression, breakMatches);
        }

        public bool GetReviewByReviewType(LoginContext loginContext, int reviewTypeId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.GetReviewByReviewType(loginContext, reviewTypeId);
        }

        public virtual bool AllowedToEnterClassicInterface(LoginContext loginContext, int reviewId, int documentId,
                                                            bool switchToClassicUI)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.AllowedToEnterClassicInterface(loginContext, reviewId, documentId, switchToClassicUI);
        }

        /// <summary>
        /// Returns <code>true</code> if the given review and document can be shown in NUI (modern CAW)
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentId"></param>
        /// <param name="switchToNewUI"></param>
        /// <returns></returns>
        public virtual bool AllowedToEnterNewInterface(LoginContext loginContext, int reviewId, int? documentId, bool? switchToNewUI)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.AllowedToEnterNewInterface(loginContext, reviewId, documentId, switchToNewUI);
        }

        public virtual bool IsModernUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsModernUISupportedFileFormats(loginContext, reviewId, documentId);
        }

        /// <summary>
        /// Compose and Review mode, return <code>true</code> only if the given review only allow to 
        /// enter classic UI that has supported file formats
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentId"></param>
        /// <returns></returns>
        public virtual bool IsClassicUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsClassicUISupportedFileFormats(loginContext, reviewId, documentId);
        }

        /// <summary>
        /// Returns 'true' if all the base documents are MS Word for the given review.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <returns></returns>
        public bool IsAllMSWordBaseDocumentsInReview(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsAllMSWordBaseDocumentsInReview(loginContext, reviewId);
        }

        /// <summary>
        /// Returns <code>true</code> if the given document is a Pdf document of type compose, other document type will return false. 
        /// </summary>               
        /// <returns></returns>
        public virtual bool IsPccDocument(LoginContext loginContext, DocumentDTO documentDto)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsPccDocument(documentDto);
        }

        /// <summary>
        /// Returns 'true' if the incoming document is a Pdf document and type is review. Other types will return false.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="documentDto"></param>
        /// <returns></returns>
        public virtual bool IsModernPdfDocument(LoginContext loginContext, DocumentDTO documentDto)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsModernPdfDocument(documentDto);
        }

        public virtual bool IsFeedbackDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsFeedbackDocument(loginContext, documentId);
        }

        public virtual bool TreatEachProposeChangeUnique(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.TreatEachProposeChangeUnique(loginContext, documentId);
        }

        public virtual bool HasEditZonesInDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.HasEditZonesInDocument(loginContext, reviewId, documentId);
        }

        /// <summary>
        /// Returns true if the incoming ReviewId, comments are included in the throttle count, and at least one subteam is a viewing subteam
        /// </summary>
        public bool AllowToImportAnnotation(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.AllowToImportAnnotation(loginContext, reviewId);
        }

        #region Edit Zone

        /// <summary>
        /// Returns 'true' if the current subject have at least a subteam role of 
        /// review coordinator, contributor or editor on the incoming document.
        /// </summary>
        public virtual bool AllowDoZone(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.AllowDoZone(null, loginContext.SubjectId, reviewId, documentId);
        }

        /// <summary>
        /// Returns 'true' if the current subject have at least a subteam role of 
        /// review coordinator, contributor or editor on the incoming document.
        /// </summary>
        public virtual bool AllowZoneActions(LoginContext loginContext,int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.AllowZoneActions(null, loginContext.SubjectId, reviewId, documentId);
        }

        public virtual bool AllowZoneByReviewAndDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.AllowZoneByReviewAndDocument(null, loginContext.SubjectId, reviewId, documentId);
        }

         /// <summary>
        /// Returns 'true' if the sibject is a workgroup monitor,  or if the subject is a review coordinator of 
        /// any subteam, or if the subject is a contributor/editor.
        /// </summary>
        public virtual bool AllowShowZone(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            bool isWorkgroupMonitor = IsWorkgroupMonitor(loginContext);

            return ZoneManager.AllowShowZone(null, loginContext.SubjectId, reviewId, documentId, isWorkgroupMonitor);
        }

        public virtual bool IsReviewWithObsoleteDocumentServerVersion(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsReviewWithObsoleteDocumentServerVersion(loginContext, reviewId);
        }

        public virtual bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsModernUISupportedDocumentServerVersion(loginContext, documentId);
        }

        public virtual bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, DocumentDTO documentDto)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.IsModernUISupportedDocumentServerVersion(documentDto);
        }

        public void SaveSubteams(LoginContext loginContext, int reviewId, SubteamDTO[] subteams)
        {
            ValidateLoginContext(loginContext, true);

            PermissionUtils.CheckReviewSettingsPermission(this, null, loginContext, reviewId, true);

            _reviewMgr.SaveSubteams(loginContext, reviewId, subteams);
        }

        public SubteamDTO[] ListSubteams(LoginContext loginContext, int reviewId, bool includeParticipantDtos = true)
        {
            ValidateLoginContext(loginContext, true);

            return _reviewMgr.ListSubteams(loginContext, reviewId, includeParticipantDtos);
        }

        public void DeleteEdit(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.DeleteZone(null, editId);
        }

        public void CompleteEdit(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.CompleteZone(null, editId, loginContext.SubjectId);            
        }

        public void RemoveEditZone(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.RemoveEditZone(null, editId);            
        }

        public void RemoveReviewZone(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.RemoveReviewZone(null, editId);            
        }

        /// <summary>
        /// Currently used only by the "View History" UI, which does not offer the  possibility of locking a zone.
        /// </summary>
        public virtual int SaveEdit(LoginContext loginContext, EditDTO editDto)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.SaveZone(null, editDto);          
        }

        public int SaveZoneAndRoles(LoginContext loginContext, EditDTO zone)
        {
            ValidateLoginContext(loginContext, true);
            ValidateReviewNotCompleted(zone.ReviewId);
            if (zone.ObjectId != 0)
            {
                ValidateZoneCanBeEdited(zone.ObjectId);
            }

            return  ZoneManager.SaveZoneAndRoles(null, zone, loginContext.SubjectId);
        }

       /// <summary>
       /// Checks if a zone has locked RESP status.  If the locked property is 0, the zone is not locked and will be saved.
       /// </summary>
       /// <param name="loginContext"></param>
       /// <param name="editDto"></param>
       public int SaveEditZone(LoginContext loginContext, EditDTO editDto)
       {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.SaveEditZone(null, editDto);
        }
        
        public int SaveReviewZone(LoginContext loginContext, EditDTO editDto)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.SaveReviewZone(null, editDto);
        }
        
        public EditDTO GetEdit(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.GetZone(null, editId);
        }

        public virtual EditDTO[] ListEdits(LoginContext loginContext, ListEditDTO listEditDto)
        {            
            ValidateLoginContext(loginContext, true);

            return ZoneManager.ListZones(null, listEditDto).ToArray();
        }

        public virtual ExtendedEditRoleDTO[] ListExtendedEditRoles(LoginContext loginContext, ListExtendedEditRoleDTO listEditDto)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.ListExtendedEditRoles(null, listEditDto).ToArray();
        }

        public virtual int SaveEditRole(LoginContext loginContext, EditRoleDTO EditRoleDTO)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.SaveEditRole(null, EditRoleDTO);
        }
        
        public void UpdateEditZoneRoles(LoginContext loginContext, int editId, IEnumerable<int> subjectIds)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.UpdateEditZoneRoles(null, editId, subjectIds, loginContext.SubjectId);
        }

        /// <summary>
        /// Locks a zone, so the zone data stored in the zone_data_protected table, will not be deleted when the zone is deleted, or removed.
        /// </summary>      
        /// <param name="loginContext"></param>
        /// <param name="editId"></param>
        public void CheckOutEditZone(LoginContext loginContext, int editId, int subjectId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.CheckOutEditZone(null, editId, subjectId);             
        }

        /// <summary>
        /// Unlocks a zone, and removes the data stored in the zone_data_protected table.
        /// </summary>        
        /// <param name="loginContext"></param>
        /// <param name="editId"></param>
        public void UncheckOutEditZone(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.UncheckOutEditZone(null, editId);            
        }

        public void ResetEditZone(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.ResetEditZone(null, editId);
        }      

        /// <summary>
        /// Returns true if the logged in user is the same user that checked out the given zone.  Zone must be checked out in order for this function to return true, if the zone is not checked out an exception will be returned.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="editId"></param>
        /// <returns></returns>
        public bool IsZoneCheckOutUser(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.IsCheckOutUser(null, editId, loginContext.SubjectId);
        }

        public bool IsZoneCheckedOut(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.IsZoneCheckedOut(null, editId);
        }

        public bool IsZoneExclusiveContributor(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.IsExclusiveContributor(null, editId, loginContext.SubjectId);
        }

        /// <summary>
        /// Returns the complete edit role DTO with given id
        /// </summary>
        public virtual EditRoleDTO GetEditRole(LoginContext loginContext, int editRoleId)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.GetEditRole(null, editRoleId);
        }

        public virtual EditRoleDTO[] ListParticipantEditRole(LoginContext loginContext, ListEditRoleDTO editRoleParams)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.ListEditRoles(null, editRoleParams).ToArray();
        }
        #endregion

        #region Zone Versioning Code 

        /// <summary>
        /// This function is used to get the edit version details of the given id.
        /// </summary>        
        /// <param name="loginContext"></param>
        /// <param name="editVersionId"></param>
        /// <returns></returns>
        public EditVersionDTO GetEditVersion(LoginContext loginContext, int editVersionId)
        {
            ValidateLoginContext(loginContext, true);
            
            return ZoneManager.GetEditVersion(null, editVersionId);
        }

        /// <summary>
        /// Passing the filter conditions to query this table(EDIT_VERSION) to get matched records.
        /// </summary>       
        /// <param name="loginContext"></param>
        /// <param name="listEditVersionDto"></param>
        /// <returns></returns>
        public EditVersionDTO[] ListEditVersions(LoginContext loginContext, ListEditVersionDTO listEditVersionDto)
        {
            ValidateLoginContext(loginContext, true);
            
            return ZoneManager.ListEditVersions(null, listEditVersionDto).ToArray();
        }

        /// <summary>
        /// This function is to get the list of edit_history records
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentId"></param>
        /// <returns></returns>
        public virtual EditHistoryDTO[] ListEditHistory(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);

            return _editMgr.ListEditHistory(loginContext, reviewId, documentId);
        }

        public void SaveEditVersion(LoginContext loginContext, EditVersionDTO editVersionDto)
        {
            ValidateLoginContext(loginContext, true);

            editVersionDto.LastUpdatedBySubjectId = loginContext.SubjectId;

            ZoneManager.SaveEditVersion(null, editVersionDto);
        }

        /// <summary>
        /// This function is called by clicking the Revert button from the history window
        /// </summary>        
        /// <param name="loginContext"></param>
        /// <param name="editVersionId"></param>
        /// <param name="returnXml"></param>
        /// <returns></returns>
        public string RevertEditVersion(LoginContext loginContext, int editVersionId,out XmlDocument returnXml)
        {
            ValidateLoginContext(loginContext, true);
            
            return _editMgr.RevertEditVersion(loginContext, editVersionId, out returnXml);
        }

        public EditVersionDTO ProcessEditVersion(LoginContext loginContext, int editId, int editVersionId, string status, XmlDocument xdoc, string fileName)
        {
            ValidateLoginContext(loginContext, true);

            return _editMgr.ProcessEditVersion(loginContext, editId, editVersionId, status, xdoc, fileName);
        }

        public void DeleteEditVersion(LoginContext loginContext, int editVersionId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.DeleteEditVersionAndQueue(null, editVersionId);
        }

        public void CopyReviewZones(LoginContext loginContext, int reviewId, EditDTO[] editsDto, bool copyForSubReview)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.CopyReviewZones(null, reviewId, loginContext.SubjectId, editsDto, copyForSubReview);
        }

        public EditRoleDTO GetSubjectEditRoleByEditId(LoginContext loginContext, int editId)
        {
            return ZoneManager.GetEditRoleByEditIdAndSubjectId(null, editId, loginContext.SubjectId);
        }

        #endregion

        public virtual IEnumerable<EditDTO> GetReviewZones(LoginContext loginContext, int reviewId, int documentId, int modificationCount, int subjectId, DateTime updateDate)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.GetZones(null, reviewId, documentId, modificationCount, subjectId, updateDate);
        }

        public virtual bool HasDeletedZones(LoginContext loginContext, int reviewId, int documentId, IEnumerable<int> currentZoneIds)
        {
            ValidateLoginContext(loginContext, true);

            return ZoneManager.HasDeletedZones(null, reviewId, documentId, currentZoneIds);
        }

        public void SaveZoneAsReadOnly(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.SaveZoneAsReadOnly(null, editId, loginContext.SubjectId);
        }

        public void SaveZoneAsAllowComments(LoginContext loginContext, int editId)
        {
            ValidateLoginContext(loginContext, true);

            ZoneManager.SaveZoneAsAllowComments(null, editId, loginContext.SubjectId);
        }

        public ParagraphZonePermissionDTO GetDefaultParagraphZonePermission(LoginContext loginContext,
                                                                                int subjectId, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            
            // Get permission set.
            var permissionSet = ZoneManager.GetDefaultZonePermissionSet(null, subjectId, reviewId);
            var isOwner = _reviewMgr.IsReviewOwner(reviewId, subjectId);

            // Transform to DTO.
            return permissionSet?.ToParagraphZonePermissionDTO(isOwner);
        }

        public IEnumerable<ParagraphZonePermissionDTO> GetParagraphZonePermissions(LoginContext loginContext,                                                                                        
                                                                                   int subjectId, int reviewId,
                                                                                   int documentId, int modificationCount)
        {
            ValidateLoginContext(loginContext, true);

            // Get default permissions.
            var defaultPermissionSet = ZoneManager.GetDefaultZonePermissionSet(null, subjectId, reviewId);
            
            // Get zone permissions.
            var permissionSets = ZoneManager.GetParagraphZonePermissionSets(null, subjectId, reviewId, documentId, modificationCount, defaultPermissionSet) ;
            var isOwner = _reviewMgr.IsReviewOwner(reviewId, subjectId);
            foreach (var permissionSetKvp in permissionSets)
            {
                var zonePermission = permissionSetKvp.Value.ToParagraphZonePermissionDTO(isOwner);
                zonePermission.ParagraphId = permissionSetKvp.Key;
                yield return zonePermission;
            }
        }
    }
}
