/*
 * BSManager here is a thin service facade: most public methods check the caller's LoginContext
 * with ValidateLoginContext and then hand the same arguments to a manager field such as
 * _authorizationManager, _userMgr, _configMgr, _settingsMgr or _queueMgr. A few methods do real
 * work themselves. Permission checks fall back from an explicit role, to the caller's workgroup
 * membership role, to taskgroup permissions. Lockout clearing is gated on several admin tests.
 * Review configuration strings are split on ';' into arrays, and uploads are filtered by file
 * extension against a root-workgroup list. Methods without a LoginContext parameter call no
 * validation before delegating.
 */
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Bookmarks;
using static Selnomex.Tara.BSInterface.Cultures;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Security;
using System.Windows.Forms;
using BSI = Selnomex.Tara.BSInterface;
using System.Data.OracleClient;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices
{
    public partial class BSManager : BSI.BSInterface, BSI.Authentication.Methods, 
        BSI.ServerInfo.Methods,
        BSI.StatusCodes.Methods,
        BSI.Subjects.Methods,
        BSI.Workgroups.Methods,
        BSI.Authorization.Methods,
        BSI.Reviews.Methods,
        BSI.Documents.Methods,
        BSI.Participants.Methods,
        BSI.Delegate.Methods,
        BSI.DistLists.Methods,
        BSI.Feedback.Methods,
        BSI.Comments.Methods,
        BSI.Folders.Methods,
        BSI.TrustedClients.Methods,
        BSI.EmailQueues.Methods,
        BSI.SystemSettings.Methods,
        BSI.UserTypes.Methods,
        BSI.Subscription.Methods,
        BSI.SystemConnector.Methods,
        BSI.Reports.Methods,
        BSI.CommentsHistory.Methods,
        BSI.CommentsLike.Methods,
        BSI.Edits.Methods,
        BSI.EditVersions.Methods,
        BSI.Bookmarks.Methods,
        BSI.Cultures.Methods,
        BSI.BSResources.Methods,
        BSI.Events.Events,
        BSI.Archive.Methods,
        BSI.Configs.Methods,
        BSI.ReviewTypes.Methods,
        BSI.ControlSets.Methods,
        BSI.LicenseFiles.Methods,
        BSI.ReviewFlows.Methods,
        BSI.OpenSpaces.Methods,
        BSI.LogFileManagement.Methods,
        BSI.ReviewMetrics.Methods,
        BSI.Paragraphs.Methods,
        BSI.IBusinessServiceRuntime
    {
        #region DistListManager
        /// <summary>
        /// Each distribution-list call validates the LoginContext first, so an invalid context
        /// stops the call before _distListMgr reads or changes any list.
        /// </summary>
        public DistListDTO GetDistList(LoginContext loginContext, int distlistid) { ValidateLoginContext(loginContext, true); return _distListMgr.GetDistList(loginContext, distlistid); }
        public int SaveDistList(LoginContext loginContext, DistListDTO dto) { ValidateLoginContext(loginContext, true); return _distListMgr.SaveDistList(loginContext, dto); }
        public void SaveDistListEntries(LoginContext loginContext, int distListId, DistEntryDTO[] dedto) { ValidateLoginContext(loginContext, true); _distListMgr.SaveDistListEntries(loginContext, distListId, dedto); }
        public void DeleteDistListEntry(LoginContext loginContext, int objectid) { ValidateLoginContext(loginContext, true); _distListMgr.DeleteDistListEntry(loginContext, objectid); }
        public void DeleteDistList(LoginContext loginContext, int objectid) { ValidateLoginContext(loginContext, true); _distListMgr.DeleteDistList(loginContext, objectid); } 
        #endregion

        #region AuthorizationManager
        /// <summary>
        /// Resolves a permission for the caller's own subject and workgroup in a fixed order: an
        /// explicit Role first, then the role from workgroup membership, then taskgroup flags. The
        /// first source that applies decides the result.
        /// </summary>
        public virtual bool HasRequiredPermission(LoginContext loginContext, string PermissionType, string Role, string RequiredRight)
        {
            // Null and empty Role are both treated as absent; any other value, even whitespace, is
            // checked directly without looking at membership.
            if (Role != null && Role != String.Empty)
            {
                 return  _authorizationManager.HasRequiredPermission(PermissionType, Role, RequiredRight);
            }

            else 
            {
                // Looks up the membership of loginContext.SubjectId in loginContext.WorkgroupId,
                // so the result is tied to the workgroup the context is currently in.
                var workgroupMemberDto = this.GetWorkgroupMember(loginContext, loginContext.SubjectId, loginContext.WorkgroupId);
                // A member whose WorkgroupRole is null or empty falls through to the taskgroup
                // branch, the same as a non-member.
                if (workgroupMemberDto != null && workgroupMemberDto.WorkgroupRole != null && workgroupMemberDto.WorkgroupRole != String.Empty)
                {
                    return _authorizationManager.HasRequiredPermission(PermissionType, workgroupMemberDto.WorkgroupRole, RequiredRight);

                }
                else
                {
                    // check if subject is in taskgroup and has permission
                    var workgroup = GetWorkgroup(loginContext, loginContext.WorkgroupId);
                    // In a taskgroup the answer comes from PermissionFlags already carried by the
                    // LoginContext, not from a new lookup.
                    if (workgroup.IsTaskgroup)
                    {
                        return loginContext.PermissionFlags.Contains(RequiredRight);
                    }
                    // Neither a role nor taskgroup membership grants anything, so an ordinary
                    // workgroup without a member role yields false.
                    return false;
                }
            }
        }

        /// <summary>
        /// Given starting RequiredRight string, see if subject has it
        /// </summary>
        public virtual bool HasRequiredPermission(LoginContext loginContext, int SubjectId, int WorkgroupdId, string PermissionType, string Role, string RequiredRight)
        {
            // Same order as the overload above, but for an arbitrary SubjectId and WorkgroupdId
            // instead of the values in the context.
            if (Role != null && Role != String.Empty)
            {
                return _authorizationManager.HasRequiredPermission(PermissionType, Role, RequiredRight);
            }

            else 
            {
                var dtoMember = this.GetWorkgroupMember(loginContext, SubjectId, WorkgroupdId);
                if (dtoMember != null && dtoMember.WorkgroupRole != null && dtoMember.WorkgroupRole != String.Empty )
                {
                    return _authorizationManager.HasRequiredPermission(PermissionType, dtoMember.WorkgroupRole, RequiredRight);

                }
                else
                {
                    // check if subject is in taskgroup and has permission
                    var workgroup = GetWorkgroup(loginContext, WorkgroupdId);
                    // For a taskgroup the permissions are fetched from _authorizationManager for
                    // SubjectId. The answer therefore reflects that subject, not the caller's
                    // PermissionFlags.
                    if (workgroup.IsTaskgroup)
                    {
                        // Handle taskgroup
                        var taskGroupPermissionsArray = _authorizationManager.GetTaskGroupPermissions(loginContext, SubjectId, null);
                        // The set collapses duplicates and gives an exact, case-sensitive
                        // Contains. For example, fetched permissions {"Read","Read","Edit"} and
                        // RequiredRight "Edit" return true, while "edit" returns false.
                        var taskGroupPermissions = new HashSet<string>(taskGroupPermissionsArray);
                        return taskGroupPermissions.Contains(RequiredRight);
                    }
                    return false;
                }
            }
        }


        #endregion

        #region LogonDataAccess

        /// <summary>
        /// Asks _nativeUserMgr whether the user name is already taken, after validating the caller.
        /// </summary>
        public bool UserNameExists(LoginContext loginContext, string username)
        {
            ValidateLoginContext(loginContext, true);
            return _nativeUserMgr.UserNameExists(loginContext, username);        
        }

        #endregion
        #region ConfigManager

        public virtual bool IsPermittedByConfiguration(LoginContext loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName)
        {
            ValidateLoginContext(loginContext, true, true);
            // Passes null as the first argument and the validated context plus the reference
            // object and entry name to _configMgr.
            return _configMgr.IsPermittedByConfiguration(null, loginContext, refObjectType, refObjectId, entryName);
        }
        #endregion

        #region UserManager
        /// <summary>
        /// Returns whatever int _userMgr.SaveSubject reports for the saved subject.
        /// </summary>
        public  int SaveSubject(LoginContext loginContext, SubjectDTO dto) 
        { 
            ValidateLoginContext(loginContext, true); 
            return _userMgr.SaveSubject(loginContext, dto); 
        }
        public  void DeleteSubject(LoginContext loginContext, int subjectId) 
        { 
            ValidateLoginContext(loginContext, true); 
            _userMgr.DeleteSubject(loginContext, subjectId); 
        }
        /// <summary>
        /// The password and neverSendEmail flag are forwarded unchanged; how they are stored or
        /// used is decided by _userMgr.
        /// </summary>
        public  int SaveSubjectExtSource(LoginContext loginContext, int subjectId, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail)
        { 
            ValidateLoginContext(loginContext, true); 
            return _userMgr.SaveSubjectExtSource(loginContext, subjectId, subjectExtSourceDTO, password, neverSendEmail); 
        }
        public  void DeleteSubjectExtSource(LoginContext loginContext, int subjectExtSourceId) 
        { 
            ValidateLoginContext(loginContext, true); 
            _userMgr.DeleteSubjectExtSource(loginContext, subjectExtSourceId); 
        }

        /// <summary>
        /// Checks the monitor role against the workgroup the context is currently in.
        /// </summary>
        public virtual bool IsWorkgroupMonitor(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            return _authorizationManager.IsWorkgroupMonitor(loginContext, loginContext.WorkgroupId);
        }

        /// <summary>
        /// This overload decides from the role already held in the context (WorkgroupRole), not
        /// from a given workgroup id.
        /// </summary>
        public virtual bool IsWorkgroupAdmin(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            return _authorizationManager.IsWorkgroupAdmin(loginContext, loginContext.WorkgroupRole);
        }

        /// <summary>
        /// Checks a given workgroup and passes null in place of a role, leaving the role lookup to
        /// _authorizationManager.
        /// </summary>
        public virtual bool IsWorkgroupAdmin(LoginContext loginContext, int workgroupID)
        {
            ValidateLoginContext(loginContext, true, true);
            return _authorizationManager.IsWorkgroupAdmin(loginContext, workgroupID, null);
        }

        /// <summary>
        /// Owner means admin of the given home workgroup or admin of its parent workgroup. The
        /// direct admin test runs first, and the parent test only runs when it fails.
        /// </summary>
        public bool IsUserOwner(LoginContext loginContext, int homeWorkgroupId)
        {
            ValidateLoginContext(loginContext, true);
            // This calls the public overload, which validates the context again before asking
            // _authorizationManager.
            if (IsWorkgroupAdmin(loginContext, homeWorkgroupId))
                return true;
            else if (_authorizationManager.IsParentWorkgroupAdmin(loginContext, homeWorkgroupId))
                return true;
            else
                return false;
        }


        public virtual bool IsSysAdmin(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            // Result comes straight from _authorizationManager.IsSysAdmin; ClearAccountLockout
            // relies on it as its first gate.
            return _authorizationManager.IsSysAdmin(loginContext);
        }

        public bool IsMasterLicenseAdminForCurrentWorkgroup(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            // Uses the master-license workgroup id and role stored in the context, not the current
            // WorkgroupId.
            return _authorizationManager.IsLicenseAdminForWorkgroup(loginContext, loginContext.MasterLicenseWorkgroupId, loginContext.MasterLicenseWorkgroupRole);
        }

        public bool IsMasterLicenseAdminForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            
            // Loads the workgroup through the static WorkgroupManager with a null RdbTransaction,
            // then resolves its license to the master license below.
            Workgroup workgroup = WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId);
            return IsMasterLicenseAdminForSublicense(loginContext, workgroup.LicenseId);
        }
        
        /// <summary>
        /// Maps a sub-license id to its master license file, then asks whether the caller is
        /// license admin for the master's workgroup. This overload passes no role, unlike
        /// IsMasterLicenseAdminForCurrentWorkgroup.
        /// </summary>
        private bool IsMasterLicenseAdminForSublicense(LoginContext loginContext, int licenseFileId) 
        {
            // Given the internal Id of a sub-license, see if master license admin
            BSInterface.DTOs.LicenseFileDTO masterLicenseFileDto = _licenseFileMgr.GetMasterLicenseFileDtoForSublicense(null, licenseFileId);
            return _authorizationManager.IsLicenseAdminForWorkgroup(loginContext, masterLicenseFileDto.WorkgroupId);
        }

        public virtual bool IsAuthorForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _authorizationManager.IsAuthorForWorkgroup(loginContext, workgroupId);
        }
        
        public bool IsMasterReviewSubject(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            // The context is validated, but the check itself uses only subjectId.
            return _userMgr.IsMasterReviewSubject(subjectId);
        }

        public bool IsAccountLockoutEnabled(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            // Lockout helpers pass null as the first argument to _userMgr.
            return _userMgr.IsAccountLockoutEnabled(null);
        }

        public bool IsAccountLockedOut(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _userMgr.IsAccountLockedOut(null, subjectId);
        }

        public DateTime GetAccountLockoutDeadLine(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            // Returns the lockout deadline _userMgr reports for the subject.
            return _userMgr.GetAccountLockoutDeadLine(null, subjectId);
        }
        /// <summary>
        /// Clears the password lockout of a subject. The authorization test below must pass first,
        /// otherwise nothing is removed.
        /// </summary>
        public void ClearAccountLockout(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            // Only a user who may edit the subject may clear its lockout: a sysadmin, an owner of
            // its home workgroup, or a workgroup admin when EditAllUsers is on.
            if (!IsSysAdmin(loginContext)
                && !IsUserOwner(loginContext, _userMgr.GetSubject((RdbTransaction)null, subjectId, false).HomeWorkgroupId)
                && !(IsWorkgroupAdmin(loginContext) && _configMgr.IsPermittedByConfiguration(null, loginContext, BSI.Configs.ObjectType.WORKGROUP, BSI.Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers")))
            {
                // The message joins resource texts with the caller's SubjectId and the target
                // subjectId, so both ids appear in the error.
                throw new TaraUserException(TaraUserExceptionCode.NotAuthorized, BSResource.BSResource61, BSResource.BSResource52 + loginContext.SubjectId +
                    BSResource.BSResource62 + subjectId);
            }
            // Reached only after one of the three authorization alternatives held; removes the
            // stored lockout entries for the subject.
            _userMgr.RemovePasswordLockoutEntries(null, subjectId);
        }
        
        #endregion


        public bool ManageTemplateForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // Returns whether the caller may manage templates for the given workgroup, as
            // _authorizationManager decides.
            return _authorizationManager.ManageTemplateForWorkgroup(loginContext, workgroupId);
        }

        public void DeleteWorkgroupMember(LoginContext loginContext, int workgroupMemberId)
        {
            ValidateLoginContext(loginContext, true);
            // The member row is identified by its own id, not by subject and workgroup.
            _workgroupMgr.DeleteWorkgroupMember(loginContext, workgroupMemberId);
        }
        public bool HasHiddenZones(LoginContext loginContext,int reviewId, DocumentDTO document)
        {
            ValidateLoginContext(loginContext, true);
            // Delegates to the static ZoneManager with the review id and the document DTO.
            return ZoneManager.HasHiddenZones(loginContext, reviewId, document);
        }

        #region user management helpers
        public bool IsSysadminOrWorkgroupAdmin(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true, true);
            // Single combined check; callers use it instead of calling IsSysAdmin and
            // IsWorkgroupAdmin separately.
            return _authorizationManager.IsSysadminOrWorkgroupAdmin(loginContext, workgroupId);

        }
        #endregion

        #region ReviewManager


        public ParticipantPermissionDTO GetParticipantPermission(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            // Returns the participant permission DTO of the caller for the given review.
            return _reviewMgr.GetParticipantPermission(loginContext, reviewId);
        }


        #endregion

        #region QueueManager, EmailManager

        /// <summary>
        /// Email queue methods validate the caller and then delegate to _queueMgr, which decides
        /// which entries the caller may see or change.
        /// </summary>
        public virtual EmailQueueEntryDTO[] ListReviewEmailQueue(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _queueMgr.ListReviewEmailQueue(loginContext, reviewId);
        }

        public EmailQueueEntryDTO[] ListAdminEmailQueue(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _queueMgr.ListAdminEmailQueue(loginContext);
        }
        public EmailQueueEntryDTO GetEmailQueueEntry(LoginContext loginContext, int queueEntryId)
        {
            ValidateLoginContext(loginContext, true);
            return _queueMgr.GetEmailQueueEntry(loginContext, queueEntryId);
        }
        /// <summary>
        /// The status is returned as a string built by _queueMgr.
        /// </summary>
        public string CheckReviewEmailStatus(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _queueMgr.CheckReviewEmailStatus(loginContext, reviewId);
        }
        public string CheckAdminEmailStatus(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _queueMgr.CheckAdminEmailStatus(loginContext);
        }
        public void DeleteEmailQueueEntry(LoginContext loginContext, int queueEntryId)
        {
            ValidateLoginContext(loginContext, true);
            _queueMgr.DeleteEmailQueueEntry(loginContext, queueEntryId);
        }
        public int SaveEmailQueueEntry(LoginContext loginContext, EmailQueueEntryDTO emailQueueEntryDto)
        {
            ValidateLoginContext(loginContext, true);
            // Returns the int _queueMgr reports for the saved queue entry.
            return _queueMgr.SaveEmailQueueEntry(loginContext, emailQueueEntryDto);
        }

        public string GenerateReport(LoginContext loginContext, string reportType, 
            ReportParamsDTO reportParams)
        {
            ValidateLoginContext(loginContext, true);
            // The generated report is returned as a string; its format depends on reportType and
            // _reportManager.
            return _reportManager.GenerateReport(loginContext, reportType, reportParams);
        }

        public int SaveGenerateDocumentAudit(LoginContext loginContext, GenerateDocumentAuditDTO generateDocumentAuditDTO)
        {
            ValidateLoginContext(loginContext, true);
            // Stores the audit DTO through _reportManager and returns its int result.
            return _reportManager.SaveGenerateDocumentAudit(loginContext, generateDocumentAuditDTO);
        }

        /// <summary>
        /// Takes no LoginContext and validates none. It passes a fixed first argument ahead of the
        /// caller's values to _emailManager.
        /// </summary>
        public void SendGeneralEmail(string emailType, string senderEmail, string senderName, string emailTo,
            string textblock1, string textblock2, string textblock3)
        {
            _emailManager.SendGeneralEmail("SelleTra", emailType, senderEmail, senderName, emailTo, textblock1, textblock2, textblock3);
        }

        public void SendParagraphEmail(LoginContext loginContext, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine,
            string textblock)
        {
            ValidateLoginContext(loginContext, true);
            // Queues a mail about one paragraph of a document to the listed subjects via
            // _queueMgr.
            _queueMgr.SendParagraphEmail(loginContext, reviewId, documentId, paragraphId, subjectIds, subjectLine, textblock);
        }

        public void SendReviewEmail(LoginContext loginContext, int reviewId, int[] subjectIds, string subjectLine,
            string textblock)
        {
            ValidateLoginContext(loginContext, true);
            // Same as the paragraph variant but scoped to the whole review.
            _queueMgr.SendReviewEmail(loginContext, reviewId, subjectIds, subjectLine, textblock);
        }

        /// <summary>
        /// Takes no LoginContext; the send itself is done by _emailManager.SendTestEmail with no
        /// arguments.
        /// </summary>
        public void SendTestEmail()
        {
            String val = _configMgr.GetConfig("Tara.Email.SMTPPassword");
            _emailManager.SendTestEmail();
        }
        #endregion

        #region SettingsManager

        public virtual SettingsDTO[] ListSettings(LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected)
        {
            ValidateLoginContext(loginContext, true);
            // minExpected and maxExpected are forwarded unchanged to _settingsMgr.
            return _settingsMgr.ListSettings(loginContext, param, minExpected, maxExpected);
        }

        public virtual SettingsDTO GetSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone)
        {
            ValidateLoginContext(loginContext, true, true);
            // returnNewIfNone is passed through, so whether a missing entry yields null or a new
            // DTO is decided by _settingsMgr.
            return _settingsMgr.GetSettings(loginContext, refObjectType, refObjectId, entryName, returnNewIfNone);
        }

        public virtual ConfigDTO GetConfiguration(LoginContext loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName)
        {
            ValidateLoginContext(loginContext, true, true);
            // Looks up a Configs entry rather than a Settings entry; note the typed ObjectType
            // here versus the string refObjectType in GetSettings.
            return _configMgr.GetConfiguration(null, loginContext, refObjectType, refObjectId, entryName);
        }

        public SettingsDTO FindSetting(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone)
        {
            ValidateLoginContext(loginContext, true, true);
            // Like GetSettings but also matches stringParam1, for settings that share an entry
            // name.
            return _settingsMgr.FindSetting(loginContext, refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone);
        }

        public virtual void SaveSettings(LoginContext loginContext, SettingsDTO dto)
        {
            ValidateLoginContext(loginContext, true);
            _settingsMgr.SaveSettings(loginContext, dto);
        }

        public virtual void SaveSettings(LoginContext loginContext, SettingsDTO[] dtos, bool replaceAll)
        {
            ValidateLoginContext(loginContext, true);
            // replaceAll is forwarded; the batch is saved by _settingsMgr in one call.
            _settingsMgr.SaveSettings(loginContext, dtos, replaceAll);
        }

        /// <summary>
        /// Three DeleteSettings overloads: by one object id, by an array of ids (returning the int
        /// _settingsMgr reports), and by reference type, id and entry name.
        /// </summary>
        public void DeleteSettings(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            _settingsMgr.DeleteSettings(loginContext, objectId);
        }

        public int DeleteSettings(LoginContext loginContext, int[] objectId)
        {
            ValidateLoginContext(loginContext, true);
            return _settingsMgr.DeleteSettings(loginContext, objectId);
        }

        public void DeleteSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName)
        {
            ValidateLoginContext(loginContext, true);
            _settingsMgr.DeleteSettings(loginContext, refObjectType, refObjectId, entryName);
        }

        #endregion

        #region ConfigManager

        public int GetAutoRefreshRate(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            // Reads the refresh rate from configuration for the caller's context.
            return _configMgr.GetAutoRefreshRate(null, loginContext);
        }

        /// <summary>
        /// The email permission checks for review, user and workgroup each pass null as the first
        /// argument and the validated context.
        /// </summary>
        public bool CanSendEmailsForReview(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _configMgr.CanSendEmailsForReview(null, loginContext, reviewId);
        }

        public bool CanSendEmailsForUser(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            return _configMgr.CanSendEmailsForUser(null, loginContext, subjectId);
        }

        public bool CanSendEmailsForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _configMgr.CanSendEmailsForWorkgroup(null, loginContext, workgroupId);
        }

        /// <summary>
        /// Root-workgroup email helpers take no LoginContext and validate none, so they can be
        /// called before any user is logged in.
        /// </summary>
        public bool CanSendEmailsForRootWorkgroup()
        {
            return _configMgr.CanSendEmailsForRootWorkgroup(null);
        }

        public bool CanSendPasswordEmailsForRootWorkgroup() 
        {
            return _configMgr.CanSendPasswordEmailsForRootWorkgroup(null);
        }

        public string SupportMailAddressForRootWorkgroup()
        {
            return _configMgr.SupportMailAddressForRootWorkgroup(null);
        }
        public string SystemMailAddressForRootWorkgroup()
        {
            return _configMgr.SystemMailAddressForRootWorkgroup(null);
        }

        /// <summary>
        /// Reads the CommentCategory entry of the review and returns its TextParam1 split on ';'. A
        /// missing or empty entry returns an empty array, never null.
        /// </summary>
        public virtual string[] GetCommentCategory(LoginContext loginContext, int reviewId)
        {
            string[] ret = new string[0];
            var ConfigDTO = _configMgr.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "CommentCategory");
            var subCateogoryConfigDTO = _configMgr.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "CommentSubCategoryDelimiter");
            // The whitespace normalization uses StringParam1 of the CommentSubCategoryDelimiter
            // entry, so that entry is read even when it is not used.
            if (ConfigDTO != null && !string.IsNullOrEmpty(ConfigDTO.TextParam1))
            {
                var textParam1 = StringUtils.NormalizeWhiteSpace(ConfigDTO.TextParam1, subCateogoryConfigDTO.StringParam1);
                // For example, TextParam1 "Editorial;Technical" yields two categories, after
                // NormalizeWhiteSpace has run with the review's delimiter.
                ret = Selnomex.Tara.Common.Utils.SplitString(textParam1, ';');
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as GetCommentCategory but reads StringParam1 of the Capacity entry, through
        /// the ConfigManager property instead of _configMgr.
        /// </summary>
        public virtual string[] GetCapacity(LoginContext loginContext, int reviewId)
        {
            string[] ret = new string[0];
            
            var ConfigDTO = this.ConfigManager.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "Capacity");
            
            var subCateogoryConfigDTO = this.ConfigManager.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "CommentSubCategoryDelimiter");
            if (ConfigDTO != null && !string.IsNullOrEmpty(ConfigDTO.StringParam1))
            {
                var textParam1 = StringUtils.NormalizeWhiteSpace(ConfigDTO.StringParam1, subCateogoryConfigDTO.StringParam1);
                ret = Selnomex.Tara.Common.Utils.SplitString(textParam1, ';');
            }
            return ret;
            
        }


        /// <summary>
        /// Same pattern again for the Opinion entry, using StringParam1 and the sub-category
        /// delimiter.
        /// </summary>
        public virtual string[] GetOpinion(LoginContext loginContext, int reviewId)
        {
            string[] ret = new string[0];

            var ConfigDTO = this.ConfigManager.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "Opinion");

            var subCateogoryConfigDTO = this.ConfigManager.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "CommentSubCategoryDelimiter");
            if (ConfigDTO != null && !string.IsNullOrEmpty(ConfigDTO.StringParam1))
            {
                var textParam1 = StringUtils.NormalizeWhiteSpace(ConfigDTO.StringParam1, subCateogoryConfigDTO.StringParam1);
                ret = Selnomex.Tara.Common.Utils.SplitString(textParam1, ';');
            }
            return ret;

        }
        



        /// <summary>
        /// Unlike the category lists, reasons are split on ';' with no whitespace normalization; an
        /// unset entry gives an empty array.
        /// </summary>
        public string[] GetAcceptCommentReasons(LoginContext loginContext, int reviewId)
        {
            string[] ret = new string[0];
            var ConfigDTO = _configMgr.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "AcceptCommentReasons");
            if (ConfigDTO != null && !string.IsNullOrEmpty(ConfigDTO.StringParam1))
            {
                ret = Selnomex.Tara.Common.Utils.SplitString(ConfigDTO.StringParam1, ';');
            }

            return ret;
        }

        /// <summary>
        /// Mirrors GetAcceptCommentReasons for the CloseCommentReasons entry.
        /// </summary>
        public string[] GetCloseCommentReasons(LoginContext loginContext, int reviewId)
        {
            string[] ret = new string[0];
            var ConfigDTO = _configMgr.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.REVIEW, reviewId, "CloseCommentReasons");
            if (ConfigDTO != null && !string.IsNullOrEmpty(ConfigDTO.StringParam1))
            {
                ret = Selnomex.Tara.Common.Utils.SplitString(ConfigDTO.StringParam1, ';');
            }

            return ret;
        }
        #endregion

        #region  Dashboard (reviewActivity)

        public SettingsDTO[] ListReviewActivity(LoginContext loginContext,
                                                                           int participantId)
        {
            ValidateLoginContext(loginContext, true);

            // Returns the activity settings recorded for one participant.
            return _settingsMgr.ListReviewActivity(loginContext, participantId);
        }

        #endregion

        #region  Dashboard Email options

        public void UpdateReviewActivity(LoginContext loginContext, int participantId, int activityType, DateTime dateTime)
        {
            ValidateLoginContext(loginContext, true);

            // Records activityType at dateTime for the participant via _settingsMgr.
            _settingsMgr.UpdateReviewActivity(loginContext, participantId,
                                                                      activityType, dateTime);
        }

        public SettingsDTO[] ListEmailOptions(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            // Email options are listed per review.
            return _settingsMgr.ListEmailOptions(loginContext, reviewId);
        }

        #endregion
        #region Navigation pane

        /// <summary>
        /// Saves NavigationPanel settings for the current subject,
        /// adding new entries or updating the old ones
        /// </summary>
        public void SaveNavigationPanelSettings(LoginContext loginContext, SettingsDTO dto)
        {
            // The add-or-update decision is made inside _settingsMgr.
            ValidateLoginContext(loginContext, true);
            _settingsMgr.SaveNavigationPanelSettings(loginContext, dto);
        }

        #endregion

        #region Review Metrics

        public bool IsReviewMetricsPermitInWorkgroup(LoginContext loginContext, int workgroupId) 
        {
            ValidateLoginContext(loginContext, true);
            // Checks the workgroup's configuration for whether review metrics are permitted.
            return _configMgr.IsReviewMetricsPermitInWorkgroup(null, loginContext, workgroupId);
        }

        /// <summary>
        /// Reads the allowed upload extensions from the root workgroup's EnableFileFormatsForUpload
        /// entry, so the list applies system-wide. The context is passed on but not validated here.
        /// </summary>
        public string[] GetEnableFileFormatsForUpload(LoginContext loginContext)
        {
            var formats = new List<string>();
            var cfg = this.ConfigManager.GetConfiguration(null, loginContext, BSI.Configs.ObjectType.WORKGROUP, BSI.Workgroups.ROOT_WORKGROUP_ID, "EnableFileFormatsForUpload");
            // A missing entry (cfg null), a null value or a whitespace-only value leaves the list
            // empty.
            if (!string.IsNullOrWhiteSpace(cfg?.StringParam1))
            {
                formats.AddRange(Selnomex.Tara.Common.Utils.SplitString(cfg.StringParam1, ';'));
            }
            // An empty array is returned, never null, so callers can test Length.
            return formats.ToArray();
        }

        /// <summary>
        /// An empty allowed list means every format may be uploaded; otherwise the extension must
        /// match an entry ignoring case.
        /// </summary>
        public bool IsFileFormatEnabledForUpload(LoginContext loginContext, string fileName)
        {
            // The extension loses its dot and surrounding spaces: "Report.DOCX" becomes "DOCX". A
            // null file name or a name without an extension becomes "".
            var format = Path.GetExtension(fileName)?.Trim().Replace(".", string.Empty) ?? string.Empty;
            var formats = GetEnableFileFormatsForUpload(loginContext);
            // With allowed formats "docx;pdf", "Report.DOCX" matches and returns true, while
            // "notes.txt" returns false.
            return formats.Length == 0 || formats.Contains(format, StringComparer.OrdinalIgnoreCase);
        }

        public FileFormatDTO[] ListFileFormats()
        {
            // File format queries need no LoginContext and go straight to _fileFormatMgr.
            return _fileFormatMgr.ListFileFormats();
        }

        public FileFormatDTO GuessFileFormat(string fileExtension, string contentType)
        {
            // Both the extension and the content type are passed, and _fileFormatMgr picks the
            // format.
            return _fileFormatMgr.GuessFormat(fileExtension, contentType);
        }

        public virtual bool IsMSWordBaseFileFormat(string fileFormatName)
        {
            return _fileFormatMgr.IsMSWordBaseFileFormat(fileFormatName);
        }

        public virtual bool IsMSExcelBaseFileFormat(string fileFormatName)
        {
            return _fileFormatMgr.IsMSExcelBaseFileFormat(fileFormatName);
        }
        #endregion

        /// <summary>
        /// Builds a ConfigEntryDTO that exposes the value of an internal config key under a public
        /// entry name.
        /// </summary>
        private ConfigEntryDTO MakeConfigEntryFromConfig(string publicEntryName, string actualConfigName)
        {
            ConfigEntryDTO ced = new ConfigEntryDTO();
            ced.EntryName = publicEntryName;
            ced.EntryValue = GetConfig(actualConfigName);
            return ced;
        }

        /// <summary>
        /// Same as MakeConfigEntryFromConfig, but the value comes from GetConfigOrDefault with the
        /// given defaultValue.
        /// </summary>
        private ConfigEntryDTO MakeConfigEntryFromConfigOrDefault(string publicEntryName, string actualConfigName, string defaultValue)
        {
            ConfigEntryDTO ced = new ConfigEntryDTO();
            ced.EntryName = publicEntryName;
            ced.EntryValue = GetConfigOrDefault(actualConfigName, defaultValue);
            return ced;
        }
    }
}
