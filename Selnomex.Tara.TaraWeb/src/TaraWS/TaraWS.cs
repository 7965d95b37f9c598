namespace Selnomex.Tara.TaraWeb.TaraWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TaraWSSoap", Namespace="http://selnomex.com/tara/taraws")]
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CheckinDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsDocumentCheckedOutOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCheckinActionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetExternalCheckinUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveWordMLOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveWordML2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEditOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSmartEditRangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateSmartEditRangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetExcelResultTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetExistingRangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListEditsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListEditRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListEditVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListEditHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveEditOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveEdit1OperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveEditVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteEditVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteEditOperationCompleted;
        
        private System.Threading.SendOrPostCallback CopyReviewZonesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveBookmarkOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBookmarkOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteBookmarkOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListBookmarksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListBookmarkHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCultureConfigOperationCompleted;
        
        private System.Threading.SendOrPostCallback EmbedReviewPaneOperationCompleted;
        
        private System.Threading.SendOrPostCallback EmbedReviewCanBeOverriddenOperationCompleted;
        
        private System.Threading.SendOrPostCallback SearchReviewsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWarningsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UsesSuperUserForCheckoutOperationCompleted;
        
        private System.Threading.SendOrPostCallback TransformMarkUpTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback TransformMarkUpText2OperationCompleted;
        
        private System.Threading.SendOrPostCallback TransformMarkUpText3OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeedbackTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeedbackOptionListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeedbackResultListOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveCommentLikeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommentLikeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommentLikeBySubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentLikesOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFlightModeFeatureLicensedOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserTypeRuntimePermissionOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsContainSubWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListAllWorkgroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListPermissibleCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentHistory2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentHistoryForDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentsByThreadForParagraphOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentsByThreadForDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetParagraphCommentDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveComment2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback CopyReviewCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommentStatsOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasParticipantRightOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasParticipantRight1OperationCompleted;
        
        private System.Threading.SendOrPostCallback IsReviewOwnerOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasRequiredPermissionOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasRequiredPermission1OperationCompleted;
        
        private System.Threading.SendOrPostCallback HasTakeControlOfReviewRightOperationCompleted;
        
        private System.Threading.SendOrPostCallback SubjectInWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWorkgroupsForSubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWorkgroupsForSubject1OperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWorkgroupsVisibleForSubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupMemberOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupRoleForSubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWorkgroupMembersOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWorkgroupMembers1OperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupAncestorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupDescendentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetChildTaskgroupByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListReviewEmailQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListAdminEmailQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEmailQueueEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckReviewEmailStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckAdminEmailStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteEmailQueueEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveEmailQueueEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendParagraphEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendReviewEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPermittedByConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindSettingOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSettings1OperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSettings1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOfflineSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAutoRefreshRateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanSendEmailsForReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanSendEmailsForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanSendEmailsForWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanSendEmailsForRootWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanSendPasswordEmailsForRootWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback SupportMailAddressForRootWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback SystemMailAddressForRootWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommentCategoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCapacityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOpinionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAcceptCommentReasonsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCloseCommentReasonsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListReviewActivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateReviewActivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListEmailOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicenseFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMasterLicenseFileForSublicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExtractLicenseFileFromXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRootLicenseFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsLicenseFileInGracePeriodOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsLicenseFileInBlacklistOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasSelleTraContributorLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllSublicenseFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicenseFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllMasterLicenseFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllLicenseFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllSuballocationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicenseFileConsumptionCountsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSublicenseFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveMasterLicenseFileXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteLicenseFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSignatureVerifiedOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasLicenseExpiredOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanCreateSubLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanCreateMasterLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrustedClientOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateTrustedClient1OperationCompleted;
        
        private System.Threading.SendOrPostCallback ListTrustedClientsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveTrustedClientOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteTrustedClientOperationCompleted;
        
        private System.Threading.SendOrPostCallback MakeOfflineDataPacketOperationCompleted;
        
        private System.Threading.SendOrPostCallback PrepareOfflineDataPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadOfflineDataPackagePartOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOfflineDataPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOfflineClientWebOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSystemConnectorDTOOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsLockedWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback PrettyPrintExtSourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback DisplayIconsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback SyncWorkgroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsInOfflineModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkgroupMember1OperationCompleted;
        
        private System.Threading.SendOrPostCallback RenderWorkgroupNamesOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindExternalUsersOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListSubjectsByExtSourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetExternalUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoginSysadminIntoExternalSystemOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogoutSysadminFromExternalSystemOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindExternalGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExternalGroupMembersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetExternalFileSelectionPopupURLOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocTypeMappingOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPleaseComposeLicensedForRootOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPleaseComposeLicensedForCurrentUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPleaseComposeLicensedForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPleaseComposeLicensedForWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSelleTraLicensedForRootOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSelleTraLicensedForCurrentUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSelleTraLicensedForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSelleTraLicensedForWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback Login1OperationCompleted;
        
        private System.Threading.SendOrPostCallback Login2OperationCompleted;
        
        private System.Threading.SendOrPostCallback LoginAsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLoginContextOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogoutOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLoginTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckPasswordStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeHomeWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendPasswordEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeEmailAddressOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangePasswordOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServerVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServerRevisionOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsValidVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServerConfigOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeedbackConfigOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeedbackConfigForDocumentUploaderOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPDFPluginCompatibilityConfigOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListFileFormatsOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFileFormatEnabledForUploadOperationCompleted;
        
        private System.Threading.SendOrPostCallback GuessFileFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListStatusCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendGeneralEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateTrustedClientOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListSystemConnectorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListLoginMethodsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLoginMethodOperationCompleted;
        
        private System.Threading.SendOrPostCallback FillParticipantColorOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetParticipantColorOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListPermissionSetsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReviewDefaultReasonOperationCompleted;
        
        private System.Threading.SendOrPostCallback EncryptPasswordOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSubjectExtSourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSubjectExtSourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsWorkgroupMonitorOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsWorkgroupAdminOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsWorkgroupAdmin2OperationCompleted;
        
        private System.Threading.SendOrPostCallback IsUserOwnerOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSysAdminOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsSysAdminLoginOnlyOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsMasterLicenseAdminForCurrentWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsMasterLicenseAdminForWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsAuthorForWorkgroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback UserNameExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteWorkgroupMemberOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNBSPReplacementEntityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubject1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectByEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectByEmail1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectBySubjectRefOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectBySubjectRef1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectBySubjectRef2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectBySubjectExtSourceIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectEditRoleByEditIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback FormatDateForDisplayOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveWorkgroupMemberOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListFoldersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFolderOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFolderPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveFolderOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteFolderOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSearchReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListReviewsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListChildReviewsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSubReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback RestoreReviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendReconciliationEmailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeReviewOwnerOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateDiffDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveAutoLinkOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAutoLinkOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveReviewDocSequenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveCommentAttachmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteReviewDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocument2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReviewDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocumentContentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback isPdfDocumentWithMapOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEditVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProcessEditVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetShortReconReportAsWordOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReconReportAsWordOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListReviewDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListReviewDocumentsForDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListReviewDocumentsForCloningOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListDocuments1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTableOfContentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetImageFromDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetParagraphTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetHeaderTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTitleTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReconcileReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateAuditReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetParticipantOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetParticipant1OperationCompleted;
        
        private System.Threading.SendOrPostCallback ListParticipantsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListParticipantsBySubjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListParticipantsParagraphWatchOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveParticipantOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteParticipantOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetParticipantsSubReviewCountByReviewIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListDistListsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListDistLists1OperationCompleted;
        
        private System.Threading.SendOrPostCallback ListAllDistListsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListAllDistLists2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDistListOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveDistListOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDistListEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDistListOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListDistEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListDistEntries1OperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveDistListEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnableTrustedClientOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public TaraWS() {
            this.Url = "http://localhost/TaraWeb/Services/TaraWS.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event CheckinDocumentCompletedEventHandler CheckinDocumentCompleted;
        
        public event IsDocumentCheckedOutCompletedEventHandler IsDocumentCheckedOutCompleted;
        
        public event GetCheckinActionsCompletedEventHandler GetCheckinActionsCompleted;
        
        public event GetExternalCheckinUrlCompletedEventHandler GetExternalCheckinUrlCompleted;
        
        public event SaveWordMLCompletedEventHandler SaveWordMLCompleted;
        
        public event SaveWordML2CompletedEventHandler SaveWordML2Completed;
        
        public event GetEditCompletedEventHandler GetEditCompleted;
        
        public event GetSmartEditRangeCompletedEventHandler GetSmartEditRangeCompleted;
        
        public event ValidateSmartEditRangeCompletedEventHandler ValidateSmartEditRangeCompleted;
        
        public event GetExcelResultTextCompletedEventHandler GetExcelResultTextCompleted;
        
        public event GetExistingRangeCompletedEventHandler GetExistingRangeCompleted;
        
        public event ListEditsCompletedEventHandler ListEditsCompleted;
        
        public event ListEditRoleCompletedEventHandler ListEditRoleCompleted;
        
        public event ListEditVersionsCompletedEventHandler ListEditVersionsCompleted;
        
        public event ListEditHistoryCompletedEventHandler ListEditHistoryCompleted;
        
        public event SaveEditCompletedEventHandler SaveEditCompleted;
        
        public event SaveEdit1CompletedEventHandler SaveEdit1Completed;
        
        public event SaveEditVersionCompletedEventHandler SaveEditVersionCompleted;
        
        public event DeleteEditVersionCompletedEventHandler DeleteEditVersionCompleted;
        
        public event DeleteEditCompletedEventHandler DeleteEditCompleted;
        
        public event CopyReviewZonesCompletedEventHandler CopyReviewZonesCompleted;
        
        public event SaveBookmarkCompletedEventHandler SaveBookmarkCompleted;
        
        public event GetBookmarkCompletedEventHandler GetBookmarkCompleted;
        
        public event DeleteBookmarkCompletedEventHandler DeleteBookmarkCompleted;
        
        public event ListBookmarksCompletedEventHandler ListBookmarksCompleted;
        
        public event ListBookmarkHistoryCompletedEventHandler ListBookmarkHistoryCompleted;
        
        public event GetCultureConfigCompletedEventHandler GetCultureConfigCompleted;
        
        public event EmbedReviewPaneCompletedEventHandler EmbedReviewPaneCompleted;
        
        public event EmbedReviewCanBeOverriddenCompletedEventHandler EmbedReviewCanBeOverriddenCompleted;
        
        public event SearchReviewsCompletedEventHandler SearchReviewsCompleted;
        
        public event GetWarningsCompletedEventHandler GetWarningsCompleted;
        
        public event UsesSuperUserForCheckoutCompletedEventHandler UsesSuperUserForCheckoutCompleted;
        
        public event TransformMarkUpTextCompletedEventHandler TransformMarkUpTextCompleted;
        
        public event TransformMarkUpText2CompletedEventHandler TransformMarkUpText2Completed;
        
        public event TransformMarkUpText3CompletedEventHandler TransformMarkUpText3Completed;
        
        public event GetFeedbackTypeCompletedEventHandler GetFeedbackTypeCompleted;
        
        public event GetFeedbackOptionListCompletedEventHandler GetFeedbackOptionListCompleted;
        
        public event GetFeedbackResultListCompletedEventHandler GetFeedbackResultListCompleted;
        
        public event SaveCommentLikeCompletedEventHandler SaveCommentLikeCompleted;
        
        public event GetCommentLikeCompletedEventHandler GetCommentLikeCompleted;
        
        public event GetCommentLikeBySubjectCompletedEventHandler GetCommentLikeBySubjectCompleted;
        
        public event ListCommentLikesCompletedEventHandler ListCommentLikesCompleted;
        
        public event IsFlightModeFeatureLicensedCompletedEventHandler IsFlightModeFeatureLicensedCompleted;
        
        public event GetUserTypeRuntimePermissionCompletedEventHandler GetUserTypeRuntimePermissionCompleted;
        
        public event IsContainSubWorkgroupCompletedEventHandler IsContainSubWorkgroupCompleted;
        
        public event ListAllWorkgroupsCompletedEventHandler ListAllWorkgroupsCompleted;
        
        public event ListPermissibleCommentsCompletedEventHandler ListPermissibleCommentsCompleted;
        
        public event ListCommentIdsCompletedEventHandler ListCommentIdsCompleted;
        
        public event ListCommentHistoryCompletedEventHandler ListCommentHistoryCompleted;
        
        public event ListCommentHistory2CompletedEventHandler ListCommentHistory2Completed;
        
        public event ListCommentHistoryForDocumentCompletedEventHandler ListCommentHistoryForDocumentCompleted;
    }
}
