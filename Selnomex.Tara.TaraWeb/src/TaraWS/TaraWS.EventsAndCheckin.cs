/*
 * Exposes operations of a remote SOAP web service as methods on a client proxy, each reachable
 * three ways: a blocking call, a Begin/End pair built on IAsyncResult, or an Async method whose
 * outcome arrives later as an event. The arguments are packed in parameter order into an object
 * array and passed to the inherited Invoke, BeginInvoke or InvokeAsync, and the reply comes back
 * as an object array whose first element is cast to the return type. For the event-based path,
 * each operation has one SendOrPostCallback field, created on first use and shared by later calls.
 * That callback routes every completion to a private dispatcher, which wraps the raw results in a
 * typed event-args object and raises the matching public event. The long run of event declarations
 * supplies the subscription points for this pattern across the service's many operations.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Each declaration below is a field-like event typed by its own delegate. It stays null
        /// until a handler is attached with += and returns to null once the last handler is removed
        /// with -=. Dispatchers such as OnCheckinDocumentOperationCompleted test for exactly that
        /// null before raising.
        /// </summary>
        public event ListCommentsByThreadForParagraphCompletedEventHandler ListCommentsByThreadForParagraphCompleted;
        
        /// <summary>
        /// The paragraph-level and document-level listings are separate events, so a handler
        /// attached to one is never invoked when the other is raised.
        /// </summary>
        public event ListCommentsByThreadForDocumentCompletedEventHandler ListCommentsByThreadForDocumentCompleted;
        
        public event GetParagraphCommentDetailsCompletedEventHandler GetParagraphCommentDetailsCompleted;
        
        public event SaveCommentCompletedEventHandler SaveCommentCompleted;
        
        /// <summary>
        /// A numeric suffix marks a distinct event with its own delegate type. Subscribing to
        /// SaveCommentCompleted does not subscribe to SaveComment2Completed, and the same holds for
        /// every suffixed pair in this list; a caller using both variants must attach a handler to
        /// each.
        /// </summary>
        public event SaveComment2CompletedEventHandler SaveComment2Completed;
        
        public event ValidateCommentCompletedEventHandler ValidateCommentCompleted;
        
        public event CopyReviewCommentsCompletedEventHandler CopyReviewCommentsCompleted;
        
        public event DeleteCommentCompletedEventHandler DeleteCommentCompleted;
        
        public event GetCommentCompletedEventHandler GetCommentCompleted;
        
        public event GetCommentStatsCompletedEventHandler GetCommentStatsCompleted;
        
        /// <summary>
        /// When several handlers are attached to one event, the multicast delegate invokes them in
        /// the order they were added. An exception thrown by one handler stops the handlers after
        /// it from running for that raise.
        /// </summary>
        public event HasParticipantRightCompletedEventHandler HasParticipantRightCompleted;
        
        public event HasParticipantRight1CompletedEventHandler HasParticipantRight1Completed;
        
        public event IsReviewOwnerCompletedEventHandler IsReviewOwnerCompleted;
        
        public event HasRequiredPermissionCompletedEventHandler HasRequiredPermissionCompleted;
        
        public event HasRequiredPermission1CompletedEventHandler HasRequiredPermission1Completed;
        
        public event HasTakeControlOfReviewRightCompletedEventHandler HasTakeControlOfReviewRightCompleted;
        
        public event SubjectInWorkgroupCompletedEventHandler SubjectInWorkgroupCompleted;
        
        /// <summary>
        /// One event serves every call of its operation, so a caller that starts several calls of
        /// the same operation tells their results apart by the userState it passed in. As the
        /// checkin dispatcher shows, that value comes back unchanged as UserState in the event
        /// args.
        /// </summary>
        public event ListWorkgroupsForSubjectCompletedEventHandler ListWorkgroupsForSubjectCompleted;
        
        public event ListWorkgroupsForSubject1CompletedEventHandler ListWorkgroupsForSubject1Completed;
        
        public event ListWorkgroupsVisibleForSubjectCompletedEventHandler ListWorkgroupsVisibleForSubjectCompleted;
        
        public event GetWorkgroupMemberCompletedEventHandler GetWorkgroupMemberCompleted;
        
        public event GetWorkgroupRoleForSubjectCompletedEventHandler GetWorkgroupRoleForSubjectCompleted;
        
        public event ListWorkgroupMembersCompletedEventHandler ListWorkgroupMembersCompleted;
        
        public event ListWorkgroupMembers1CompletedEventHandler ListWorkgroupMembers1Completed;
        
        public event SaveWorkgroupCompletedEventHandler SaveWorkgroupCompleted;
        
        public event GetWorkgroupCompletedEventHandler GetWorkgroupCompleted;
        
        public event GetWorkgroupAncestorsCompletedEventHandler GetWorkgroupAncestorsCompleted;
        
        public event GetWorkgroupDescendentsCompletedEventHandler GetWorkgroupDescendentsCompleted;
        
        public event GetWorkgroupByNameCompletedEventHandler GetWorkgroupByNameCompleted;
        
        public event GetChildTaskgroupByNameCompletedEventHandler GetChildTaskgroupByNameCompleted;
        
        public event DeleteWorkgroupCompletedEventHandler DeleteWorkgroupCompleted;
        
        /// <summary>
        /// Raising a field-like event is only possible from code inside this class, including its
        /// other partial parts. Outside code can attach and detach handlers but cannot trigger any
        /// of these completions itself.
        /// </summary>
        public event ListReviewEmailQueueCompletedEventHandler ListReviewEmailQueueCompleted;
        
        public event ListAdminEmailQueueCompletedEventHandler ListAdminEmailQueueCompleted;
        
        public event GetEmailQueueEntryCompletedEventHandler GetEmailQueueEntryCompleted;
        
        public event CheckReviewEmailStatusCompletedEventHandler CheckReviewEmailStatusCompleted;
        
        public event CheckAdminEmailStatusCompletedEventHandler CheckAdminEmailStatusCompleted;
        
        public event DeleteEmailQueueEntryCompletedEventHandler DeleteEmailQueueEntryCompleted;
        
        public event SaveEmailQueueEntryCompletedEventHandler SaveEmailQueueEntryCompleted;
        
        public event SendParagraphEmailCompletedEventHandler SendParagraphEmailCompleted;
        
        public event SendReviewEmailCompletedEventHandler SendReviewEmailCompleted;
        
        /// <summary>
        /// Handlers should be attached before the matching Async call is made. A dispatcher reads
        /// its event only at the moment it runs, so a handler attached after that moment never sees
        /// the earlier result; it is not replayed.
        /// </summary>
        public event ListSettingsCompletedEventHandler ListSettingsCompleted;
        
        public event GetSettingsCompletedEventHandler GetSettingsCompleted;
        
        public event GetConfigurationCompletedEventHandler GetConfigurationCompleted;
        
        public event IsPermittedByConfigurationCompletedEventHandler IsPermittedByConfigurationCompleted;
        
        public event FindSettingCompletedEventHandler FindSettingCompleted;
        
        public event SaveSettingsCompletedEventHandler SaveSettingsCompleted;
        
        public event SaveSettings1CompletedEventHandler SaveSettings1Completed;
        
        public event DeleteSettingsCompletedEventHandler DeleteSettingsCompleted;
        
        /// <summary>
        /// Attaching the same handler twice makes it run twice per raise, and a single -= removes
        /// only the last matching instance, leaving the other still attached.
        /// </summary>
        public event DeleteSettings1CompletedEventHandler DeleteSettings1Completed;
        
        public event GetOfflineSettingsCompletedEventHandler GetOfflineSettingsCompleted;
        
        public event GetAutoRefreshRateCompletedEventHandler GetAutoRefreshRateCompleted;
        
        public event CanSendEmailsForReviewCompletedEventHandler CanSendEmailsForReviewCompleted;
        
        public event CanSendEmailsForUserCompletedEventHandler CanSendEmailsForUserCompleted;
        
        public event CanSendEmailsForWorkgroupCompletedEventHandler CanSendEmailsForWorkgroupCompleted;
        
        public event CanSendEmailsForRootWorkgroupCompletedEventHandler CanSendEmailsForRootWorkgroupCompleted;
        
        public event CanSendPasswordEmailsForRootWorkgroupCompletedEventHandler CanSendPasswordEmailsForRootWorkgroupCompleted;
        
        public event SupportMailAddressForRootWorkgroupCompletedEventHandler SupportMailAddressForRootWorkgroupCompleted;
        
        public event SystemMailAddressForRootWorkgroupCompletedEventHandler SystemMailAddressForRootWorkgroupCompleted;
        
        public event GetCommentCategoryCompletedEventHandler GetCommentCategoryCompleted;
        
        public event GetCapacityCompletedEventHandler GetCapacityCompleted;
        
        public event GetOpinionCompletedEventHandler GetOpinionCompleted;
        
        public event GetAcceptCommentReasonsCompletedEventHandler GetAcceptCommentReasonsCompleted;
        
        public event GetCloseCommentReasonsCompletedEventHandler GetCloseCommentReasonsCompleted;
        
        public event ListReviewActivityCompletedEventHandler ListReviewActivityCompleted;
        
        public event UpdateReviewActivityCompletedEventHandler UpdateReviewActivityCompleted;
        
        public event ListEmailOptionsCompletedEventHandler ListEmailOptionsCompleted;
        
        /// <summary>
        /// A handler can detach itself with -= while it is running. The invocation list captured
        /// when the event was raised is immutable, so that raise still finishes as it began, and
        /// the removal takes effect on the next raise.
        /// </summary>
        public event GetLicenseFileCompletedEventHandler GetLicenseFileCompleted;
        
        public event GetMasterLicenseFileForSublicenseCompletedEventHandler GetMasterLicenseFileForSublicenseCompleted;
        
        public event ExtractLicenseFileFromXmlCompletedEventHandler ExtractLicenseFileFromXmlCompleted;
        
        public event GetRootLicenseFileCompletedEventHandler GetRootLicenseFileCompleted;
        
        public event IsLicenseFileInGracePeriodCompletedEventHandler IsLicenseFileInGracePeriodCompleted;
        
        public event IsLicenseFileInBlacklistCompletedEventHandler IsLicenseFileInBlacklistCompleted;
        
        public event HasSelleTraContributorLicenseCompletedEventHandler HasSelleTraContributorLicenseCompleted;
        
        public event GetAllSublicenseFilesCompletedEventHandler GetAllSublicenseFilesCompleted;
        
        public event GetLicenseFilesCompletedEventHandler GetLicenseFilesCompleted;
        
        public event GetAllMasterLicenseFilesCompletedEventHandler GetAllMasterLicenseFilesCompleted;
        
        public event GetAllLicenseFilesCompletedEventHandler GetAllLicenseFilesCompleted;
        
        public event GetAllSuballocationsCompletedEventHandler GetAllSuballocationsCompleted;
        
        public event GetLicenseFileConsumptionCountsCompletedEventHandler GetLicenseFileConsumptionCountsCompleted;
        
        public event SaveSublicenseFileCompletedEventHandler SaveSublicenseFileCompleted;
        
        public event SaveMasterLicenseFileXmlCompletedEventHandler SaveMasterLicenseFileXmlCompleted;
        
        public event DeleteLicenseFileCompletedEventHandler DeleteLicenseFileCompleted;
        
        public event IsSignatureVerifiedCompletedEventHandler IsSignatureVerifiedCompleted;
        
        public event HasLicenseExpiredCompletedEventHandler HasLicenseExpiredCompleted;
        
        public event CanCreateSubLicenseCompletedEventHandler CanCreateSubLicenseCompleted;
        
        public event CanCreateMasterLicenseCompletedEventHandler CanCreateMasterLicenseCompleted;
        
        /// <summary>
        /// Handlers receive the proxy itself as sender, as the dispatchers below pass this. One
        /// handler attached to several of these events can therefore cast the sender and call back
        /// into the same client instance.
        /// </summary>
        public event GetTrustedClientCompletedEventHandler GetTrustedClientCompleted;
        
        public event ValidateTrustedClient1CompletedEventHandler ValidateTrustedClient1Completed;
        
        public event ListTrustedClientsCompletedEventHandler ListTrustedClientsCompleted;
        
        public event SaveTrustedClientCompletedEventHandler SaveTrustedClientCompleted;
        
        public event DeleteTrustedClientCompletedEventHandler DeleteTrustedClientCompleted;
        
        public event MakeOfflineDataPacketCompletedEventHandler MakeOfflineDataPacketCompleted;
        
        public event PrepareOfflineDataPackageCompletedEventHandler PrepareOfflineDataPackageCompleted;
        
        public event DownloadOfflineDataPackagePartCompletedEventHandler DownloadOfflineDataPackagePartCompleted;
        
        public event DeleteOfflineDataPackageCompletedEventHandler DeleteOfflineDataPackageCompleted;
        
        public event GetOfflineClientWebCompletedEventHandler GetOfflineClientWebCompleted;
        
        public event GetSystemConnectorDTOCompletedEventHandler GetSystemConnectorDTOCompleted;
        
        public event IsLockedWorkgroupCompletedEventHandler IsLockedWorkgroupCompleted;
        
        public event PrettyPrintExtSourceCompletedEventHandler PrettyPrintExtSourceCompleted;
        
        public event DisplayIconsCompletedEventHandler DisplayIconsCompleted;
        
        public event GetContentCompletedEventHandler GetContentCompleted;
        
        /// <summary>
        /// A lambda attached with += cannot be removed by writing an identical-looking lambda with
        /// -=, because a lambda at another place in the source becomes a different delegate. Keep a
        /// reference to the delegate in order to detach it later.
        /// </summary>
        public event SyncWorkgroupsCompletedEventHandler SyncWorkgroupsCompleted;
        
        public event IsInOfflineModeCompletedEventHandler IsInOfflineModeCompleted;
        
        public event GetWorkgroupMember1CompletedEventHandler GetWorkgroupMember1Completed;
        
        public event RenderWorkgroupNamesCompletedEventHandler RenderWorkgroupNamesCompleted;
        
        public event FindExternalUsersCompletedEventHandler FindExternalUsersCompleted;
        
        public event ListSubjectsByExtSourceCompletedEventHandler ListSubjectsByExtSourceCompleted;
        
        public event GetExternalUserCompletedEventHandler GetExternalUserCompleted;
        
        public event LoginSysadminIntoExternalSystemCompletedEventHandler LoginSysadminIntoExternalSystemCompleted;
        
        public event LogoutSysadminFromExternalSystemCompletedEventHandler LogoutSysadminFromExternalSystemCompleted;
        
        public event FindExternalGroupsCompletedEventHandler FindExternalGroupsCompleted;
        
        public event ExternalGroupMembersCompletedEventHandler ExternalGroupMembersCompleted;
        
        public event GetExternalFileSelectionPopupURLCompletedEventHandler GetExternalFileSelectionPopupURLCompleted;
        
        public event GetDocTypeMappingCompletedEventHandler GetDocTypeMappingCompleted;
        
        public event IsPleaseComposeLicensedForRootCompletedEventHandler IsPleaseComposeLicensedForRootCompleted;
        
        public event IsPleaseComposeLicensedForCurrentUserCompletedEventHandler IsPleaseComposeLicensedForCurrentUserCompleted;
        
        public event IsPleaseComposeLicensedForUserCompletedEventHandler IsPleaseComposeLicensedForUserCompleted;
        
        public event IsPleaseComposeLicensedForWorkgroupCompletedEventHandler IsPleaseComposeLicensedForWorkgroupCompleted;
        
        public event IsSelleTraLicensedForRootCompletedEventHandler IsSelleTraLicensedForRootCompleted;
        
        public event IsSelleTraLicensedForCurrentUserCompletedEventHandler IsSelleTraLicensedForCurrentUserCompleted;
        
        public event IsSelleTraLicensedForUserCompletedEventHandler IsSelleTraLicensedForUserCompleted;
        
        public event IsSelleTraLicensedForWorkgroupCompletedEventHandler IsSelleTraLicensedForWorkgroupCompleted;
        
        /// <summary>
        /// Completion handlers stay attached across calls. A handler added once keeps running for
        /// every later completion of that operation until it is removed. Code that adds a handler
        /// before each call, without removing it, ends up with the handler running once per
        /// addition.
        /// </summary>
        public event Login1CompletedEventHandler Login1Completed;
        
        public event Login2CompletedEventHandler Login2Completed;
        
        public event LoginAsCompletedEventHandler LoginAsCompleted;
        
        public event GetLoginContextCompletedEventHandler GetLoginContextCompleted;
        
        public event LogoutCompletedEventHandler LogoutCompleted;
        
        public event GetLoginTokenCompletedEventHandler GetLoginTokenCompleted;
        
        public event CheckPasswordStatusCompletedEventHandler CheckPasswordStatusCompleted;
        
        public event ChangeWorkgroupCompletedEventHandler ChangeWorkgroupCompleted;
        
        public event ChangeHomeWorkgroupCompletedEventHandler ChangeHomeWorkgroupCompleted;
        
        public event SendPasswordEmailCompletedEventHandler SendPasswordEmailCompleted;
        
        public event ChangeEmailAddressCompletedEventHandler ChangeEmailAddressCompleted;
        
        public event ChangePasswordCompletedEventHandler ChangePasswordCompleted;
        
        public event GetServerVersionCompletedEventHandler GetServerVersionCompleted;
        
        public event GetServerRevisionCompletedEventHandler GetServerRevisionCompleted;
        
        public event IsValidVersionCompletedEventHandler IsValidVersionCompleted;
        
        public event GetServerConfigCompletedEventHandler GetServerConfigCompleted;
        
        public event GetFeedbackConfigCompletedEventHandler GetFeedbackConfigCompleted;
        
        public event GetFeedbackConfigForDocumentUploaderCompletedEventHandler GetFeedbackConfigForDocumentUploaderCompleted;
        
        public event GetPDFPluginCompatibilityConfigCompletedEventHandler GetPDFPluginCompatibilityConfigCompleted;
        
        public event ListFileFormatsCompletedEventHandler ListFileFormatsCompleted;
        
        public event IsFileFormatEnabledForUploadCompletedEventHandler IsFileFormatEnabledForUploadCompleted;
        
        public event GuessFileFormatCompletedEventHandler GuessFileFormatCompleted;
        
        public event ListStatusCodesCompletedEventHandler ListStatusCodesCompleted;
        
        public event SendGeneralEmailCompletedEventHandler SendGeneralEmailCompleted;
        
        public event ValidateTrustedClientCompletedEventHandler ValidateTrustedClientCompleted;
        
        public event ListSystemConnectorsCompletedEventHandler ListSystemConnectorsCompleted;
        
        /// <summary>
        /// The proxy holds a reference to each attached handler's target. A subscriber therefore
        /// stays reachable for as long as the proxy does, unless it detaches.
        /// </summary>
        public event ListLoginMethodsCompletedEventHandler ListLoginMethodsCompleted;
        
        public event GetLoginMethodCompletedEventHandler GetLoginMethodCompleted;
        
        public event FillParticipantColorCompletedEventHandler FillParticipantColorCompleted;
        
        public event GetParticipantColorCompletedEventHandler GetParticipantColorCompleted;
        
        public event ListPermissionSetsCompletedEventHandler ListPermissionSetsCompleted;
        
        public event GenerateReportCompletedEventHandler GenerateReportCompleted;
        
        public event ReviewDefaultReasonCompletedEventHandler ReviewDefaultReasonCompleted;
        
        public event EncryptPasswordCompletedEventHandler EncryptPasswordCompleted;
        
        public event SaveSubjectCompletedEventHandler SaveSubjectCompleted;
        
        public event DeleteSubjectCompletedEventHandler DeleteSubjectCompleted;
        
        public event SaveSubjectExtSourceCompletedEventHandler SaveSubjectExtSourceCompleted;
        
        public event DeleteSubjectExtSourceCompletedEventHandler DeleteSubjectExtSourceCompleted;
        
        public event IsWorkgroupMonitorCompletedEventHandler IsWorkgroupMonitorCompleted;
        
        public event IsWorkgroupAdminCompletedEventHandler IsWorkgroupAdminCompleted;
        
        public event IsWorkgroupAdmin2CompletedEventHandler IsWorkgroupAdmin2Completed;
        
        public event IsUserOwnerCompletedEventHandler IsUserOwnerCompleted;
        
        public event IsSysAdminCompletedEventHandler IsSysAdminCompleted;
        
        public event IsSysAdminLoginOnlyCompletedEventHandler IsSysAdminLoginOnlyCompleted;
        
        public event IsMasterLicenseAdminForCurrentWorkgroupCompletedEventHandler IsMasterLicenseAdminForCurrentWorkgroupCompleted;
        
        public event IsMasterLicenseAdminForWorkgroupCompletedEventHandler IsMasterLicenseAdminForWorkgroupCompleted;
        
        public event IsAuthorForWorkgroupCompletedEventHandler IsAuthorForWorkgroupCompleted;
        
        public event UserNameExistsCompletedEventHandler UserNameExistsCompleted;
        
        public event DeleteWorkgroupMemberCompletedEventHandler DeleteWorkgroupMemberCompleted;
        
        public event GetNBSPReplacementEntityCompletedEventHandler GetNBSPReplacementEntityCompleted;
        
        public event GetSubjectCompletedEventHandler GetSubjectCompleted;
        
        public event GetSubject1CompletedEventHandler GetSubject1Completed;
        
        public event GetSubjectByEmailCompletedEventHandler GetSubjectByEmailCompleted;
        
        public event GetSubjectByEmail1CompletedEventHandler GetSubjectByEmail1Completed;
        
        public event GetSubjectBySubjectRefCompletedEventHandler GetSubjectBySubjectRefCompleted;
        
        public event GetSubjectBySubjectRef1CompletedEventHandler GetSubjectBySubjectRef1Completed;
        
        public event GetSubjectBySubjectRef2CompletedEventHandler GetSubjectBySubjectRef2Completed;
        
        public event GetSubjectBySubjectExtSourceIdCompletedEventHandler GetSubjectBySubjectExtSourceIdCompleted;
        
        public event GetSubjectEditRoleByEditIdCompletedEventHandler GetSubjectEditRoleByEditIdCompleted;
        
        public event FormatDateForDisplayCompletedEventHandler FormatDateForDisplayCompleted;

        public event SaveWorkgroupMemberCompletedEventHandler SaveWorkgroupMemberCompleted;

        public event ListFoldersCompletedEventHandler ListFoldersCompleted;
        
        public event GetFolderCompletedEventHandler GetFolderCompleted;

        public event GetFolderPathCompletedEventHandler GetFolderPathCompleted;

        public event SaveFolderCompletedEventHandler SaveFolderCompleted;
        
        public event DeleteFolderCompletedEventHandler DeleteFolderCompleted;
        
        /// <summary>
        /// Handlers run on the thread that runs the dispatcher. For calls started through
        /// InvokeAsync, that is the synchronization context captured when the call began. A call
        /// started on a UI thread therefore gets its completion back on that UI thread, and a
        /// long-running handler there delays other work posted to the same context.
        /// </summary>
        public event SaveReviewCompletedEventHandler SaveReviewCompleted;
        
        public event GetSearchReviewCompletedEventHandler GetSearchReviewCompleted;
        
        public event GetReviewCompletedEventHandler GetReviewCompleted;
        
        public event ListReviewsCompletedEventHandler ListReviewsCompleted;
        
        public event ListChildReviewsCompletedEventHandler ListChildReviewsCompleted;
        
        public event SaveSubReviewCompletedEventHandler SaveSubReviewCompleted;

        public event DeleteReviewCompletedEventHandler DeleteReviewCompleted;

        public event RestoreReviewCompletedEventHandler RestoreReviewCompleted;

        public event SendReconciliationEmailsCompletedEventHandler SendReconciliationEmailsCompleted;
        
        public event ChangeReviewOwnerCompletedEventHandler ChangeReviewOwnerCompleted;

        public event CreateDiffDocumentCompletedEventHandler CreateDiffDocumentCompleted;

        public event SaveAutoLinkCompletedEventHandler SaveAutoLinkCompleted;
        
        public event GetAutoLinkCompletedEventHandler GetAutoLinkCompleted;
        
        public event SaveReviewDocSequenceCompletedEventHandler SaveReviewDocSequenceCompleted;
        
        public event SaveDocumentCompletedEventHandler SaveDocumentCompleted;
        
        public event SaveCommentAttachmentCompletedEventHandler SaveCommentAttachmentCompleted;

        public event DeleteDocumentCompletedEventHandler DeleteDocumentCompleted;

        public event DeleteReviewDocumentCompletedEventHandler DeleteReviewDocumentCompleted;
        
        /// <summary>
        /// An exception thrown inside a handler propagates out of the dispatcher that raised the
        /// event, on the context that ran it. It does not reach the code that started the
        /// asynchronous call.
        /// </summary>
        public event GetDocumentCompletedEventHandler GetDocumentCompleted;
        
        public event GetDocument2CompletedEventHandler GetDocument2Completed;
        
        public event GetReviewDocumentCompletedEventHandler GetReviewDocumentCompleted;
        
        public event GetDocumentContentsCompletedEventHandler GetDocumentContentsCompleted;
        
        public event isPdfDocumentWithMapCompletedEventHandler isPdfDocumentWithMapCompleted;

        public event GetEditVersionCompletedEventHandler GetEditVersionCompleted;

        public event ProcessEditVersionCompletedEventHandler ProcessEditVersionCompleted;

        public event GetShortReconReportAsWordCompletedEventHandler GetShortReconReportAsWordCompleted;

        public event GetReconReportAsWordCompletedEventHandler GetReconReportAsWordCompleted;

        public event ListReviewDocumentsCompletedEventHandler ListReviewDocumentsCompleted;

        public event ListReviewDocumentsForDocumentCompletedEventHandler ListReviewDocumentsForDocumentCompleted;

        public event ListReviewDocumentsForCloningCompletedEventHandler ListReviewDocumentsForCloningCompleted;

        public event ListDocumentsCompletedEventHandler ListDocumentsCompleted;
        
        public event ListDocuments1CompletedEventHandler ListDocuments1Completed;
        
        public event GetTableOfContentsCompletedEventHandler GetTableOfContentsCompleted;
        
        public event GetImageFromDocumentCompletedEventHandler GetImageFromDocumentCompleted;
        
        public event GetParagraphTextCompletedEventHandler GetParagraphTextCompleted;
        
        public event GetHeaderTextCompletedEventHandler GetHeaderTextCompleted;
        
        public event GetTitleTextCompletedEventHandler GetTitleTextCompleted;
                
        public event GetReconcileReportCompletedEventHandler GetReconcileReportCompleted;
                
        public event GenerateAuditReportCompletedEventHandler GenerateAuditReportCompleted;
        
        public event GetParticipantCompletedEventHandler GetParticipantCompleted;
        
        public event GetParticipant1CompletedEventHandler GetParticipant1Completed;
        
        public event ListParticipantsCompletedEventHandler ListParticipantsCompleted;
        
        public event ListParticipantsBySubjectCompletedEventHandler ListParticipantsBySubjectCompleted;

        public event ListParticipantsParagraphWatchCompletedEventHandler ListParticipantsParagraphWatchCompleted;

        public event SaveParticipantCompletedEventHandler SaveParticipantCompleted;

        public event DeleteParticipantCompletedEventHandler DeleteParticipantCompleted;
        
        public event GetParticipantsSubReviewCountByReviewIdCompletedEventHandler GetParticipantsSubReviewCountByReviewIdCompleted;
        
        public event ListDistListsCompletedEventHandler ListDistListsCompleted;
        
        public event ListDistLists1CompletedEventHandler ListDistLists1Completed;
        
        public event ListAllDistListsCompletedEventHandler ListAllDistListsCompleted;
        
        public event ListAllDistLists2CompletedEventHandler ListAllDistLists2Completed;
        
        public event GetDistListCompletedEventHandler GetDistListCompleted;
        
        public event SaveDistListCompletedEventHandler SaveDistListCompleted;

        public event DeleteDistListEntryCompletedEventHandler DeleteDistListEntryCompleted;

        public event DeleteDistListCompletedEventHandler DeleteDistListCompleted;
        
        public event ListDistEntriesCompletedEventHandler ListDistEntriesCompleted;
        
        public event ListDistEntries1CompletedEventHandler ListDistEntries1Completed;
        
        public event SaveDistListEntriesCompletedEventHandler SaveDistListEntriesCompleted;
        
        public event ListCommentsCompletedEventHandler ListCommentsCompleted;
        
        /// <summary>
        /// For the checkin operations below, the dispatcher builds the typed args named by each
        /// event's delegate from the raw InvokeCompletedEventArgs fields, passed in the order
        /// Results, Error, Cancelled, UserState.
        /// </summary>
        public event EnableTrustedClientCompletedEventHandler EnableTrustedClientCompleted;

        /// <summary>
        /// Sends a CheckinDocument request and blocks until the reply arrives. The attribute sets
        /// the SOAP action and the namespace for both request and response. With Literal use and
        /// Wrapped style, the eight arguments become child elements of one wrapper element named
        /// after the operation, and FileContentDTO is serialized as a nested element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CheckinDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckinDocument(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid) {
            // Invoke finds this method's SOAP metadata by the string name, so the string must
            // match the method name exactly. The array must list the arguments in parameter order,
            // because each position is serialized as the parameter it lines up with. A SOAP error
            // reply or a transport failure surfaces as an exception thrown here, not as a return
            // value.
            object[] results = this.Invoke("CheckinDocument", new object[] {
                        loginContextId,
                        extSource,
                        extRef,
                        checkinMode,
                        contents,
                        extraInfo,
                        reviewid,
                        documentid});
            // The reply values arrive as an array with the return value first, so results[0] holds
            // the string the service returned.
            return ((string)(results[0]));
        }

        /// <summary>
        /// Starts the same request without blocking and returns an IAsyncResult at once. If
        /// callback is given, it runs when the reply is in, and asyncState is carried on the
        /// returned IAsyncResult. The caller must pass that IAsyncResult to EndCheckinDocument to
        /// obtain the string or the exception.
        /// </summary>
        public System.IAsyncResult BeginCheckinDocument(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckinDocument", new object[] {
                        loginContextId,
                        extSource,
                        extRef,
                        checkinMode,
                        contents,
                        extraInfo,
                        reviewid,
                        documentid}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun with BeginCheckinDocument. It blocks if the reply has not yet
        /// arrived and rethrows any error raised while sending or receiving the request.
        /// </summary>
        public string EndCheckinDocument(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Overload for callers that need no state. It forwards null as userState, so a handler
        /// cannot tell two such outstanding calls apart by UserState.
        /// </summary>
        public void CheckinDocumentAsync(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid) {
            this.CheckinDocumentAsync(loginContextId, extSource, extRef, checkinMode, contents, extraInfo, reviewid, documentid, null);
        }
        
        /// <summary>
        /// Event-based start that returns at once and delivers the outcome later through
        /// CheckinDocumentCompleted. For example, two calls with userState values A and B are each
        /// dispatched with their own UserState, A or B, in whichever order their replies complete.
        /// </summary>
        public void CheckinDocumentAsync(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid, object userState) {
            // The dispatch delegate is created on the first call and reused by every later one.
            // All CheckinDocument completions therefore pass through
            // OnCheckinDocumentOperationCompleted without allocating a new callback per call.
            if ((this.CheckinDocumentOperationCompleted == null)) {
                this.CheckinDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckinDocumentOperationCompleted);
            }
            // InvokeAsync captures the current synchronization context, sends the request, and
            // posts the completion through the stored callback to that context. The userState
            // travels with the call and reappears as InvokeCompletedEventArgs.UserState.
            this.InvokeAsync("CheckinDocument", new object[] {
                        loginContextId,
                        extSource,
                        extRef,
                        checkinMode,
                        contents,
                        extraInfo,
                        reviewid,
                        documentid}, this.CheckinDocumentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each completed CheckinDocumentAsync call, receiving the
        /// InvokeCompletedEventArgs produced by InvokeAsync. If no handler is attached, the
        /// outcome, including any error, is dropped without notice.
        /// </summary>
        private void OnCheckinDocumentOperationCompleted(object arg) {
            if ((this.CheckinDocumentCompleted != null)) {
                // The cast holds because InvokeAsync passes this callback an
                // InvokeCompletedEventArgs. Its Results field is the reply array, Error holds any
                // exception, and Cancelled tells whether the call was aborted.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers read the returned string through the typed args. They should check
                // Error and Cancelled first, since a failed or aborted call leaves Results without
                // a usable value.
                this.CheckinDocumentCompleted(this, new CheckinDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Asks the service whether the document identified by the external source and reference is
        /// checked out. The same Literal, Wrapped SOAP binding applies, with three child elements
        /// in the wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsDocumentCheckedOut", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsDocumentCheckedOut(string loginContextId, string extSource, string extRef) {
            // The three arguments go in parameter order. Swapping extSource and extRef here would
            // still compile but would send each value under the other's element name.
            object[] results = this.Invoke("IsDocumentCheckedOut", new object[] {
                        loginContextId,
                        extSource,
                        extRef});
            // The first reply value is unboxed to bool and reflects the server's answer at the
            // time the reply was produced.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the same query. It must be paired with EndIsDocumentCheckedOut on
        /// the returned IAsyncResult to collect the answer.
        /// </summary>
        public System.IAsyncResult BeginIsDocumentCheckedOut(string loginContextId, string extSource, string extRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsDocumentCheckedOut", new object[] {
                        loginContextId,
                        extSource,
                        extRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool, blocking until the reply arrives if needed, and rethrows any error
        /// raised by the request.
        /// </summary>
        public bool EndIsDocumentCheckedOut(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the four-argument overload with a null userState.
        /// </summary>
        public void IsDocumentCheckedOutAsync(string loginContextId, string extSource, string extRef) {
            this.IsDocumentCheckedOutAsync(loginContextId, extSource, extRef, null);
        }
        
        /// <summary>
        /// Starts the query and reports the result through IsDocumentCheckedOutCompleted, using the
        /// same lazily created, shared callback arrangement as the checkin call.
        /// </summary>
        public void IsDocumentCheckedOutAsync(string loginContextId, string extSource, string extRef, object userState) {
            if ((this.IsDocumentCheckedOutOperationCompleted == null)) {
                this.IsDocumentCheckedOutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsDocumentCheckedOutOperationCompleted);
            }
            // The completion reaches the dispatcher on the synchronization context captured here.
            // A call started on a UI thread can therefore have its handler update controls
            // directly.
            this.InvokeAsync("IsDocumentCheckedOut", new object[] {
                        loginContextId,
                        extSource,
                        extRef}, this.IsDocumentCheckedOutOperationCompleted, userState);
        }
        
        /// <summary>
        /// Dispatches each completed IsDocumentCheckedOut call. With no subscriber, the answer or
        /// error is discarded.
        /// </summary>
        private void OnIsDocumentCheckedOutOperationCompleted(object arg) {
            if ((this.IsDocumentCheckedOutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the same four fields in this operation's own args type, through which
                // handlers read the bool.
                this.IsDocumentCheckedOutCompleted(this, new IsDocumentCheckedOutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches the checkin options the service offers for one external source, returned as an
        /// array of CheckinOptionDTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCheckinActions", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CheckinOptionDTO[] GetCheckinActions(string loginContextId, string extSource) {
            // Only the login context and the source are sent, with no document identity. The
            // options returned therefore depend on those two values and on server-side state
            // alone.
            object[] results = this.Invoke("GetCheckinActions", new object[] {
                        loginContextId,
                        extSource});
            // results[0] is cast to the DTO array. The objects are built from the reply elements,
            // so changing them locally has no effect on the service.
            return ((CheckinOptionDTO[])(results[0]));
        }
        
        /// <summary>
        /// Begins the options request without blocking. The array is obtained later from
        /// EndGetCheckinActions.
        /// </summary>
        public System.IAsyncResult BeginGetCheckinActions(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCheckinActions", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until completion if necessary, then returns the array or rethrows the request's
        /// error.
        /// </summary>
        public CheckinOptionDTO[] EndGetCheckinActions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CheckinOptionDTO[])(results[0]));
        }
        
        /// <summary>
        /// Forwards to the three-argument overload with a null userState.
        /// </summary>
        public void GetCheckinActionsAsync(string loginContextId, string extSource) {
            this.GetCheckinActionsAsync(loginContextId, extSource, null);
        }
        
        /// <summary>
        /// Event-based start. The outcome reaches GetCheckinActionsCompleted through the dispatcher
        /// below.
        /// </summary>
        public void GetCheckinActionsAsync(string loginContextId, string extSource, object userState) {
            // The first call allocates the delegate, and later calls reuse the same instance.
            if ((this.GetCheckinActionsOperationCompleted == null)) {
                this.GetCheckinActionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCheckinActionsOperationCompleted);
            }
            this.InvokeAsync("GetCheckinActions", new object[] {
                        loginContextId,
                        extSource}, this.GetCheckinActionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetCheckinActionsCompleted only when a handler is attached. Otherwise the options
        /// array or the error is dropped.
        /// </summary>
        private void OnGetCheckinActionsOperationCompleted(object arg) {
            if ((this.GetCheckinActionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCheckinActionsCompleted(this, new GetCheckinActionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Asks the service for a checkin URL for the given external source. The reply carries a
        /// single string value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetExternalCheckinUrl", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetExternalCheckinUrl(string loginContextId, string extSource) {
            // Arguments follow the signature order, loginContextId first and then extSource, since
            // Invoke maps each position to a parameter.
            object[] results = this.Invoke("GetExternalCheckinUrl", new object[] {
                        loginContextId,
                        extSource});
            // The first reply value is the string the service returned.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of the URL request. The string is collected by passing the returned
        /// IAsyncResult to EndGetExternalCheckinUrl.
        /// </summary>
        public System.IAsyncResult BeginGetExternalCheckinUrl(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalCheckinUrl", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the reply arrives if needed, then returns the string or rethrows the error
        /// from the request.
        /// </summary>
        public string EndGetExternalCheckinUrl(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Shorter overload that passes a null userState on to the four-argument overload, which
        /// starts the event-based call.
        /// </summary>
        public void GetExternalCheckinUrlAsync(string loginContextId, string extSource) {
            this.GetExternalCheckinUrlAsync(loginContextId, extSource, null);
        }
    }
}
