/*
 * Serves client configuration, culture and feedback settings, and passes folder, feedback tooltip,
 * user type, review type and licensing calls on to their managers. Most interface methods first
 * call ValidateLoginContext and then make one call on a manager field such as _folderMgr,
 * _userTypeMgr, _reviewTypeManager or _licenseFileMgr, handing on the login context only where
 * that manager method takes it. Licensing reads add an admin check on a license or workgroup
 * before the read. The two license save methods open an Rdb transaction, write and check inside
 * it, commit, close it in finally, and then run a periodic license check with no transaction. The
 * Check methods that take an RdbTransaction do no login validation and leave the transaction to
 * their caller.
 */
namespace Selnomex.Tara.BusinessServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Web;
    using System.Xml.XPath;

    using log4net;

    using Newtonsoft.Json;

    using Selnomex.Tara.BSInterface;
    using Selnomex.Tara.BSInterface.DTOs;
    using static Selnomex.Tara.BSInterface.Paragraphs;
    using static Selnomex.Tara.BSInterface.Reviews;
    using Selnomex.Tara.BusinessServices.BusinessObjects;
    using Selnomex.Tara.BusinessServices.Licensing;
    using Selnomex.Tara.BusinessServices.Rdb;
    using Selnomex.Tara.Common;


    public partial class BSManager : BSInterface
    {
        #region Interface implementation

        /// <summary>
        /// Builds the settings list sent to clients, each entry pairing a client-side key with a
        /// server configuration key; the first entries use short aliases, while the Tara.* entries
        /// use the server key as the client key too. It takes no login context, and entries appear
        /// in the order they are added.
        /// </summary>
        public ConfigEntryDTO[] GetServerConfig()
        {
            var configs = new List<ConfigEntryDTO>();
            
            configs.Add(MakeConfigEntryFromConfig("HelpURL", "Tara.Support.HelpURL"));
            configs.Add(MakeConfigEntryFromConfig("RootUrl", "Tara.Email.RootUrl"));
            configs.Add(MakeConfigEntryFromConfig("DefaultSubjectEncoding", "Tara.Text.Encoding"));
            configs.Add(MakeConfigEntryFromConfig("ToolTipsDelay", "Tara.Web.ToolTipsDelay"));
            configs.Add(MakeConfigEntryFromConfig("HighlightToolTipsDelay", "Tara.Web.HighlightToolTipsDelay"));
            configs.Add(MakeConfigEntryFromConfig("ToolbarDelay", "Tara.Web.ToolbarDelay"));
            configs.Add(MakeConfigEntryFromConfig("ToolbarExpandDelay", "Tara.Web.ToolbarExpandDelay"));
            configs.Add(MakeConfigEntryFromConfig("ToolbarTimeoutDelay", "Tara.Web.ToolbarTimeoutDelay"));
            configs.Add(MakeConfigEntryFromConfig("Tara.Email.PasswordLinkExpiry", "Tara.Email.PasswordLinkExpiry"));
            configs.Add(MakeConfigEntryFromConfig("Tara.Review.CountDownTimerRefreshPeriod", "Tara.Review.CountDownTimerRefreshPeriod"));

            // AllowClassicInterface goes through the OrDefault variant with the string "false" as
            // its fallback, unlike the entries above.
            configs.Add(MakeConfigEntryFromConfigOrDefault("Tara.Review.AllowClassicInterface", "Tara.Review.AllowClassicInterface", "false"));

            // The two offline client settings are appended only in offline mode, so an online
            // server returns 11 entries (10 plain ones plus AllowClassicInterface) and an offline
            // one returns 13.
            if (this.IsInOfflineMode())
            {
                configs.Add(MakeConfigEntryFromConfig("Tara.OfflineClient.CallbackURL", "Tara.OfflineClient.CallbackURL"));
                configs.Add(MakeConfigEntryFromConfig("Tara.Offline.Client.NextId", "Tara.Offline.Client.NextId"));
            }

            return configs.ToArray();
        }

        #region Culture

        /// <summary>
        /// Returns the culture configuration held by _cultureManager; no login context is taken or
        /// checked.
        /// </summary>
        public CultureConfigDTO GetCultureConfig()
        {
            return _cultureManager.CultureConfig;
        }
        #endregion
        #region Feedback
        /// <summary>
        /// Virtual and without a login context; GetFeedbackConfigForDocumentUploader reads it
        /// through this method, so an override changes that result too.
        /// </summary>
        public virtual FeedbackConfigDTO GetFeedbackConfig()
        {
            return _feedbackMgr.FeedbackConfig;
        }
        /// <summary>
        /// The loginContext parameter is neither validated nor passed on; the two nulls fill the
        /// first two arguments of IsPermittedByConfiguration, and the review is identified by
        /// REVIEW plus reviewId.
        /// </summary>
        public bool GetFeedbackConfigForDocumentUploader(LoginContext loginContext, int reviewId)
        {
            bool result = this.ConfigManager.IsPermittedByConfiguration(null, null, Configs.ObjectType.REVIEW, reviewId, "AllowFeedback");
            // Both conditions must hold: a review whose AllowFeedback configuration permits
            // feedback still yields false when IsFeebackEnabled is false. The configuration check
            // always runs first, and the global flag is read only when it returned true.
            return result && this.GetFeedbackConfig().IsFeebackEnabled;
        }


        #endregion
        #region Browse Folder Methods
        /// <summary>
        /// The folder methods validate the caller, then pass the login context on to _folderMgr
        /// along with the workgroup or folder ids.
        /// </summary>
        public FolderDTO[] ListFolders(LoginContext loginContext, int workgroupId, int folderId)
        {
            ValidateLoginContext(loginContext, true);
            return _folderMgr.ListFolders(loginContext, workgroupId, folderId);
        }
        public FolderDTO GetFolder(LoginContext loginContext, int folderId)
        {
            ValidateLoginContext(loginContext, true);
            return _folderMgr.GetFolder(loginContext, folderId);
        }

        /// <summary>
        /// Returns the folders making up the path for folderId, in whatever order _folderMgr
        /// produces.
        /// </summary>
        public FolderDTO[] GetFolderPath(LoginContext loginContext, int folderId)
        {
            ValidateLoginContext(loginContext, true);
            return _folderMgr.GetFolderPath(loginContext, folderId);
        }

        /// <summary>
        /// Returns the int that _folderMgr.SaveFolder gives back for the saved folder.
        /// </summary>
        public int SaveFolder(LoginContext loginContext, FolderDTO dto)
        {
            ValidateLoginContext(loginContext, true);
            return _folderMgr.SaveFolder(loginContext, dto);
        }

        public void DeleteFolder(LoginContext loginContext, int folderId)
        {
            ValidateLoginContext(loginContext, true);
            _folderMgr.DeleteFolder(loginContext, folderId);
        }
        #endregion
        #region Mobile View Feedback Tooltip Methods
        /// <summary>
        /// The feedback tooltip methods identify a paragraph by document id plus string paragraph
        /// id; GetFeedbackType, GetFeedbackParagraphListing and CanFeedback pass only ids, while
        /// the others also pass the login context to _feedbackMgr.
        /// </summary>
        public FeedbackTypeDTO GetFeedbackType(LoginContext loginContext, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            return _feedbackMgr.GetFeedbackType(documentId, paragraphId);
        }

        public List<FeedbackOptionDTO> GetFeedbackOptionList(LoginContext loginContext, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            return _feedbackMgr.GetFeedbackOptionList(loginContext, documentId, paragraphId);
        }

        /// <summary>
        /// Unlike the type and option lookups, results are scoped by reviewId as well as by
        /// document and paragraph.
        /// </summary>
        public List<CommentDTO> GetFeedbackResultList(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            return _feedbackMgr.GetFeedbackResultList(loginContext, reviewId, documentId, paragraphId);
        }

        public List<FeedbackParagraphDTO> GetFeedbackParagraphListing(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _feedbackMgr.GetFeedbackParagraphListing(documentId);
        }

        public bool CanFeedback(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            return _feedbackMgr.CanFeedback(reviewId, documentId, paragraphId);
        }

        public int GetLatestSequenceNumber(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            return _feedbackMgr.GetLatestSequenceNumber(loginContext, reviewId, documentId, paragraphId);
        }

        /// <summary>
        /// RejectAllOpenItem and OpenAllRejectItem act on one paragraph of one document within a
        /// review and return nothing.
        /// </summary>
        public void RejectAllOpenItem(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            _feedbackMgr.RejectAllOpenItem(loginContext, reviewId, documentId, paragraphId);
        }

        public void OpenAllRejectItem(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            _feedbackMgr.OpenAllRejectItem(loginContext, reviewId, documentId, paragraphId);
        }
        #endregion

        #region UserTypes
        public UserTypeDTO[] ListUserTypes(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.ListUserTypes(loginContext);
        }

        /// <summary>
        /// The login context is checked but not passed on, so the manager call itself does not
        /// depend on the caller.
        /// </summary>
        public UserTypeFlagDTO[] GetAllUserTypeFlags(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetAllUserTypeFlags();
        }

        public UserTypeDTO GetUserType(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetUserType(objId);
        }
        /// <summary>
        /// Overload of the id lookup that finds the user type by its title instead.
        /// </summary>
        public UserTypeDTO GetUserType(LoginContext loginContext, string title)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetUserType(title);
        }

        public UserTypeFlagDTO[] GetFlagsFromUserType(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetFlagsFromUserType(objId);
        }

        /// <summary>
        /// SaveUserType targets an existing objId; the AddUserType overloads below differ in that
        /// the flags version returns nothing, while the title-only version returns the int from the
        /// manager.
        /// </summary>
        public void SaveUserType(LoginContext loginContext, UserTypeFlagDTO[] flags, int objId, String helpUrl)
        {
            ValidateLoginContext(loginContext, true);
            _userTypeMgr.SaveUserType(flags, objId, helpUrl);
        }

        public void AddUserType(LoginContext loginContext, UserTypeFlagDTO[] flags, string title, string helpUrl)
        {
            ValidateLoginContext(loginContext, true);
            _userTypeMgr.AddUserType(flags, title, helpUrl);
        }
        public int AddUserType(LoginContext loginContext, string title)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.AddUserType(title);
        }

        /// <summary>
        /// DeleteUserType hands the login context to the manager, unlike RenameUserType and
        /// ResetUserType, which pass only ids and values.
        /// </summary>
        public void DeleteUserType(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            _userTypeMgr.DeleteUserType(loginContext, objId);
        }

        public bool IsUserTypeTitleExistInDB(LoginContext loginContext, string title)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.IsUserTypeTitleExistInDB(title);
        }

        public string GetUserTypeHelpURL(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetUserTypeHelpURL(objId);
        }

        public int NoOfUsersInUserType(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.NoOfUsersInUserType(objId);
        }

        public void RenameUserType(LoginContext loginContext, int objId, String newName)
        {
            ValidateLoginContext(loginContext, true);
            _userTypeMgr.RenameUserType(objId, newName);
        }

        public void ResetUserType(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            _userTypeMgr.ResetUserType(objId);
        }

        public bool IsUserAbleToChangeUserType(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.IsUserAbleToChangeUserType(loginContext);
        }

        public string GetListOfUsersForTooltip(LoginContext loginContext, int objId)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetListOfUsersForTooltip(objId);
        }

        /// <summary>
        /// Neither GetUserTypeRuntimePermission overload calls ValidateLoginContext; this one gives
        /// the context to the manager, the next looks up any subjectId with no login context at
        /// all.
        /// </summary>
        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(LoginContext loginContext)
        {
            return _userTypeMgr.GetUserTypeRuntimePermission(loginContext);
        }

        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(int subjectId)
        {
            return _userTypeMgr.GetUserTypeRuntimePermission(subjectId);
        }

        public UserTypeDTO GetCurrentUserUserType(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _userTypeMgr.GetCurrentUserUserType(loginContext);
        }
        #endregion
        # region Review Type Methods
        /// <summary>
        /// The review type methods validate the caller and forward to _reviewTypeManager; several
        /// are virtual, so subclasses can change them.
        /// </summary>
        public virtual string GetReviewTypeName(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetReviewTypeName(objectId);
        }

        public string GetReviewFlowByReviewType(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetReviewFlowByReviewType(objectId);
        }

        /// <summary>
        /// Same as calling the three-argument overload with Workgroups.WORKGROUP_ID_NONE as
        /// workgroupId.
        /// </summary>
        public ReviewTypeDTO GetReviewType(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetReviewType(loginContext, objectId, Workgroups.WORKGROUP_ID_NONE);
        }

        public ReviewTypeDTO GetReviewType(LoginContext loginContext, int objectId, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetReviewType(loginContext, objectId, workgroupId);
        }

        public virtual bool IsReviewTypeNameExists(LoginContext loginContext, string reviewTypeName, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.IsReviewTypeNameExists(loginContext, reviewTypeName, workgroupId);
        }

        public ReviewTypeDTO[] GetListOfReviewType(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetListOfReviewType(loginContext, workgroupId);
        }

        public ReviewTypeDTO[] GetListOfChildReviewType(LoginContext loginContext, int reviewTypeId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetListOfChildReviewType(loginContext, reviewTypeId);
        }

        public virtual ReviewTypeDTO SetReviewType(LoginContext loginContext, ReviewTypeDTO reviewTypeDTO)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.SetReviewType(loginContext, reviewTypeDTO);
        }

        public bool DeleteReviewType(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.DeleteReviewType(loginContext, objectId);
        }

        public bool HasAssociatedChildReviewType(LoginContext loginContext, int reviewTypeId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.HasAssociatedChildReviewType(loginContext, reviewTypeId);
        }

        public ReviewTypeDTO[] GetReviewTypeAncestors(LoginContext loginContext, int reviewTypeId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.GetReviewTypeAncestors(loginContext, reviewTypeId);
        }

        /// <summary>
        /// Passes false as the manager's third argument; ListAllAncestorReviewTypes exposes its
        /// flag as isEnabledOnly, which defaults to false.
        /// </summary>
        public virtual ReviewTypeDTO[] ListAllReviewTypes(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.ListAllReviewTypes(loginContext, workgroupId, false);
        }

        public virtual ReviewTypeDTO[] ListAllAncestorReviewTypes(LoginContext loginContext, int workgroupId, bool isEnabledOnly = false)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewTypeManager.ListAllAncestorReviewTypes(loginContext, workgroupId, isEnabledOnly);
        }

        #endregion

        #region Licensing
        /// <summary>
        /// Only the login context is checked here, with no admin check; the null sits in the
        /// position where SaveSublicenseFile passes its open transaction.
        /// </summary>
        public LicenseFileDTO GetLicenseFile(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.GetLicenseFileDto(null, licenseFileId);
        }

        /// <summary>
        /// The caller must be master license admin for the sublicense id before its master license
        /// is returned.
        /// </summary>
        public LicenseFileDTO GetMasterLicenseFileForSublicense(LoginContext loginContext, int sublicenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsMasterLicenseAdmin(loginContext, sublicenseFileId);
            return _licenseFileMgr.GetMasterLicenseFileDtoForSublicense(null, sublicenseFileId);
        }

        /// <summary>
        /// Takes only the XML string and hands it to _licenseFileMgr, with no transaction argument
        /// or admin check.
        /// </summary>
        public LicenseFileDTO ExtractLicenseFileFromXml(LoginContext loginContext, String licenseDetailXml)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.ExtractLicenseFileFromXml(licenseDetailXml);
        }

        /// <summary>
        /// Passes 1, the root license id noted on GetAllLicenseFiles, as the license to check admin
        /// rights against.
        /// </summary>
        public LicenseFileDTO GetRootLicenseFile(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsMasterLicenseAdmin(loginContext, 1);
            return _licenseFileMgr.GetRootLicenseFileDto(null);
        }

        public bool IsLicenseFileInGracePeriod(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.IsLicenseFileInGracePeriod(licenseFileId);
        }

        /// <summary>
        /// The two blacklist methods call ValidateLoginContext with false rather than the true used
        /// elsewhere; the flags true, true, false go positionally to IsLicenseFileInBlacklist.
        /// </summary>
        public bool IsLicenseFileInBlacklist(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, false);
            return _licenseFileMgr.IsLicenseFileInBlacklist(null, licenseFileId, true, true, false);
        }

        public string GetLicenseFileBlacklistRemarks(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, false);
            return _licenseFileMgr.GetLicenseFileBlacklistRemarks(licenseFileId);
        }

        /// <summary>
        /// The cast gives the null argument the type RdbTransaction for overload resolution.
        /// </summary>
        public bool HasSelleTraContributorLicense(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.HasSelleTraContributorLicense((RdbTransaction)null, licenseFileId);
        }

        /// <summary>
        /// Requires ValidateIsLicenseAdmin on the master license, whereas GetAllSuballocations
        /// requires the stricter-named ValidateIsMasterLicenseAdmin on the parent.
        /// </summary>
        public List<LicenseFileDTO> GetAllSublicenseFiles(LoginContext loginContext, int masterLicenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsLicenseAdmin(loginContext, masterLicenseFileId);
            return _licenseFileMgr.GetAllSublicenseFileDtos(null, masterLicenseFileId);
        }

        /// <summary>
        /// The root admin check applies whatever ids are requested, so even one sublicense id needs
        /// root license admin rights.
        /// </summary>
        public List<LicenseFileDTO> GetLicenseFiles(LoginContext loginContext, int[] licenseFileIds)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsMasterLicenseAdmin(loginContext, 1);
            return _licenseFileMgr.GetLicenseFileDtos(null, licenseFileIds);
        }

        public List<LicenseFileDTO> GetAllLicenseFiles(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsMasterLicenseAdmin(loginContext, 1);  // root license with ID 1
            return _licenseFileMgr.GetAllLicenseFileDtos(null);
        }

        public List<LicenseFileDTO> GetAllMasterLicenseFiles(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsMasterLicenseAdmin(loginContext, 1);  // root license with ID 1
            return _licenseFileMgr.GetAllMasterLicenseFileDtos(null);
        }

        public List<LicenseCountDTO> GetAllSuballocations(LoginContext loginContext, int parentLicenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsMasterLicenseAdmin(loginContext, parentLicenseFileId);
            return _licenseFileMgr.GetAllSuballocations(null, parentLicenseFileId);
        }

        public List<LicenseCountDTO> GetLicenseFileConsumptionCounts(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsLicenseAdmin(loginContext, licenseFileId);
            return _licenseFileMgr.GetLicenseFileConsumptionCounts((RdbTransaction)null, licenseFileId);
        }

        /// <summary>
        /// Finds the license file of each review participant, including the subject (0 is passed as
        /// the second argument), keeps only those whose SelleTraLicenseType is "Active", and checks
        /// each license once. Example: three participants on Active license 5 and one on a
        /// non-active license 7 lead to a single check of license 5. The caller owns the
        /// transaction.
        /// </summary>
        public void CheckLicenseFileCountExceededForReview(RdbTransaction transaction, int reviewId)
        {
            var participantList = _reviewMgr.ListParticipants(transaction, reviewId, 0, includeSubject: true);
            HashSet<int> licenseFileIdList = new HashSet<int>();
            foreach (var participant in participantList)
            {
                var licenseFileDto = this.GetLicenseFileForSubject(transaction, participant.SubjectId);
                // String == is ordinal and case-sensitive, so only the exact text "Active" counts.
                if (licenseFileDto.SelleTraLicenseType == "Active")
                {
                    licenseFileIdList.Add(licenseFileDto.ObjectId);
                }
            }
            this.CheckLicenseFileCountExceeded(transaction, licenseFileIdList.ToList());
        }

        /// <summary>
        /// Checks ids in list order; an empty list does nothing, a repeated id is checked again,
        /// and if a check throws the later ids are not checked.
        /// </summary>
        public void CheckLicenseFileCountExceeded(RdbTransaction transaction, List<int> licenseFileIdList)
        {
            foreach (var licenseFileId in licenseFileIdList)
            {
                _licenseFileMgr.CheckHasLicenseCountExceeded(transaction, licenseFileId);
            }
        }

        /// <summary>
        /// Resolves the subject's license file first, then asks the manager about that license for
        /// the given role; the overload below also passes a review type.
        /// </summary>
        public void CheckCanUserConsumeLicense(RdbTransaction transaction, int subjectId, string role)
        {
            var licenseFileDto = this.GetLicenseFileForSubject(transaction, subjectId);
            _licenseFileMgr.CheckCanUserConsumeLicense(transaction, licenseFileDto.ObjectId, subjectId, role);
        }

        public void CheckCanUserConsumeLicense(RdbTransaction transaction, int subjectId, string role, string reviewType)
        {
            var licenseFileDto = this.GetLicenseFileForSubject(transaction, subjectId);
            _licenseFileMgr.CheckCanUserConsumeLicense(transaction, licenseFileDto.ObjectId, subjectId, role, reviewType);
        }

        public int SaveSublicenseFile(LoginContext loginContext, LicenseFileDTO licenseFileDto)
        {
            ValidateLoginContext(loginContext, true);
            // The admin check runs before a transaction is opened, so a rejected caller never
            // starts one.
            ValidateIsMasterLicenseAdminForWorkgroup(loginContext, licenseFileDto.WorkgroupId);

            // The transaction is taken outside the try, so if GetTransaction fails there is
            // nothing for finally to close.
            RdbTransaction transaction = _rdbManager.GetTransaction(loginContext);
            int newLicenseId;
            try
            {
                
                // This check sits inside the try, so the exception from CreateException still
                // passes through finally and the transaction is closed without a commit.
                if (!this.CanCreateSubLicense(loginContext, licenseFileDto.WorkgroupId))
                {
                    LicenseFileError error = new LicenseFileError
                    {
                        HasError = true,
                        Reason = "Invalid permission to create sub license",
                        Details = "Permission to create sub license",
                        AdditionalData = string.Format("WorkgroupId: {0}", licenseFileDto.WorkgroupId)
                    };
                    throw _licenseFileMgr.CreateException(error);
                }

                
                // The workgroup's current license id is captured before the save so descendants
                // still using it can be moved to the new sublicense.
                var workgroup = _workgroupMgr.GetWorkgroup(transaction, licenseFileDto.WorkgroupId);
                var oldLicenseId = workgroup.LicenseId;

                newLicenseId = _licenseFileMgr.SaveSublicenseFile(transaction, licenseFileDto);

                // The workgroup is pointed at the new sublicense and saved within the same
                // transaction.
                workgroup.LicenseId = newLicenseId;
                _workgroupMgr.SaveWorkgroup(transaction, (WorkgroupDTO)workgroup.GetDto());

                // Each descendant is handled in one of two ways. Example: the workgroup had
                // license 10 and the new sublicense is 25; a descendant on license 10 moves to 25,
                // one on license 12 whose parent is 10 gets parent 25, and one on license 14 whose
                // parent is 3 is left as is.
                var descendantWorkgroups = _workgroupMgr.GetWorkgroupDescendents(transaction, licenseFileDto.WorkgroupId);
                foreach (var descendantWorkgroup in descendantWorkgroups)
                {
                    if (descendantWorkgroup.LicenseId == oldLicenseId)
                    {
                        descendantWorkgroup.LicenseId = newLicenseId;
                        _workgroupMgr.SaveWorkgroup(transaction, descendantWorkgroup);
                    }
                    else
                    {
                        // Despite its name, this holds the descendant workgroup's own license; it
                        // is its ParentLicenseFileId that gets compared with the old id.
                        LicenseFileDTO parentLicenseDTO = _licenseFileMgr.GetLicenseFileDto(transaction, descendantWorkgroup.LicenseId);
                        // Is child license?
                        if (parentLicenseDTO.ParentLicenseFileId == oldLicenseId)
                        {
                            parentLicenseDTO.ParentLicenseFileId = newLicenseId;
                            // The re-parented license is saved through SaveSublicenseFile, and its
                            // link to the new parent is checked at once.
                            _licenseFileMgr.SaveSublicenseFile(transaction, parentLicenseDTO);
                            _licenseFileMgr.CheckIsParentChildLicenseRelationshipIntegrityIntact(transaction, parentLicenseDTO.ObjectId);
                        }
                    }
                }

                // check parentLicense count exceeded
                if (licenseFileDto.ParentLicenseFileId > 0)
                {
                    // Runs only when the sublicense has a parent id above 0: the parent's count is
                    // checked, then the new license's link to its parent.
                    _licenseFileMgr.CheckHasLicenseCountExceeded(transaction, licenseFileDto.ParentLicenseFileId);
                    _licenseFileMgr.CheckIsParentChildLicenseRelationshipIntegrityIntact(transaction, newLicenseId);
                }

                // check license integrity
                _licenseFileMgr.CheckIsLicenseIntegrityIntact(transaction, newLicenseId);

                // Commit comes after every check, so any check that throws leaves the changes
                // uncommitted.
                _rdbManager.CommitTransaction(transaction);
            }
            finally
            {
                // Runs whether or not the commit happened.
                _rdbManager.CloseTransaction(transaction);
            }

            // Runs after the transaction is closed and with a null transaction, and only on
            // success, because any earlier exception leaves the method first.
            _licenseFileMgr.CheckAllLicensePeriodic(null, true, true, true);

            return newLicenseId;
        }

        /// <summary>
        /// An existingObjectId of 0 means a new master license, which needs workgroup admin or
        /// sysadmin rights; any other value needs master license admin rights for the workgroup.
        /// Both paths call ValidateSaveMasterLicense, differing only in isNewMasterLicense.
        /// </summary>
        public int SaveMasterLicenseFileXml(LoginContext loginContext, int workgroupId, string licenseDetailsXml, int existingObjectId)
        {
            ValidateLoginContext(loginContext, true);

            if (existingObjectId == 0)
            {
                if (!this.IsWorkgroupAdmin(loginContext, workgroupId) && !this.IsSysAdmin(loginContext))
                {
                    // The message joins a resource text, the caller's subject id and the
                    // not-sysadmin resource text.
                    throw new TaraUserException(
                        TaraUserExceptionCode.LicenseAdmins,
                        App_GlobalResources.BSResource.BSResource52 + loginContext.SubjectId + Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource.IsNotSysadmin,
                        null);
                }
                
                this.ValidateSaveMasterLicense(loginContext, licenseDetailsXml, workgroupId, isNewMasterLicense: true);
            }
            else
            {
                ValidateIsMasterLicenseAdminForWorkgroup(loginContext, workgroupId);

                ValidateSaveMasterLicense(loginContext, licenseDetailsXml, workgroupId, false);
            }

            // Same transaction pattern as SaveSublicenseFile: save and integrity check inside the
            // try, commit, close in finally, then the periodic check outside.
            RdbTransaction transaction = _rdbManager.GetTransaction(loginContext);
            int licenseFileId;
            try
            {
                // existingObjectId is passed through unchanged, together with workgroupId and the
                // raw XML.
                licenseFileId = _licenseFileMgr.SaveMasterLicenseFileXml(transaction, workgroupId, licenseDetailsXml, existingObjectId);

                _licenseFileMgr.CheckIsLicenseIntegrityIntact(transaction, licenseFileId);

                _rdbManager.CommitTransaction(transaction);
            }
            finally
            {
                 _rdbManager.CloseTransaction(transaction);
            }

            _licenseFileMgr.CheckAllLicensePeriodic(null, true, true, true);

            return licenseFileId;
        }
        #endregion

        #endregion
    }
}
