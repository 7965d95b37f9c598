namespace AuthLib.TaraWS {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TaraWSSoapClient :  System.ServiceModel.ClientBase<TaraWSSoap>, TaraWSSoap {
        
        public TaraWSSoapClient() {
        }
        
        public TaraWSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TaraWSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TaraWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TaraWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string SaveWordML2(string loginContextId, string documentId, string editId, FileContentDTO fc, string status) {
            return base.Channel.SaveWordML2(loginContextId, documentId, editId, fc, status);
        }
        
        public System.Threading.Tasks.Task<string> SaveWordML2Async(string loginContextId, string documentId, string editId, FileContentDTO fc, string status) {
            return base.Channel.SaveWordML2Async(loginContextId, documentId, editId, fc, status);
        }
        
        public EditDTO GetEdit(string loginContextId, int editId, string zoneType) {
            return base.Channel.GetEdit(loginContextId, editId, zoneType);
        }
        
        public System.Threading.Tasks.Task<EditDTO> GetEditAsync(string loginContextId, int editId, string zoneType) {
            return base.Channel.GetEditAsync(loginContextId, editId, zoneType);
        }
        
        public EditDTO GetSmartEditRange(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection) {
            return base.Channel.GetSmartEditRange(loginContextId, documentId, modificationCount, paragraphId, returnSection);
        }
        
        public System.Threading.Tasks.Task<EditDTO> GetSmartEditRangeAsync(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection) {
            return base.Channel.GetSmartEditRangeAsync(loginContextId, documentId, modificationCount, paragraphId, returnSection);
        }
        
        public bool ValidateSmartEditRange(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto) {
            return base.Channel.ValidateSmartEditRange(loginContextId, documentId, edit, editsDto);
        }
        
        public System.Threading.Tasks.Task<bool> ValidateSmartEditRangeAsync(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto) {
            return base.Channel.ValidateSmartEditRangeAsync(loginContextId, documentId, edit, editsDto);
        }
        
        public CellDTO GetExcelResultText(string loginContextId, int documentId, int modificationCount, string paragraphId) {
            return base.Channel.GetExcelResultText(loginContextId, documentId, modificationCount, paragraphId);
        }
        
        public System.Threading.Tasks.Task<CellDTO> GetExcelResultTextAsync(string loginContextId, int documentId, int modificationCount, string paragraphId) {
            return base.Channel.GetExcelResultTextAsync(loginContextId, documentId, modificationCount, paragraphId);
        }
        
        public string[] GetExistingRange(string loginContextId, int documentId, EditDTO edit) {
            return base.Channel.GetExistingRange(loginContextId, documentId, edit);
        }
        
        public System.Threading.Tasks.Task<string[]> GetExistingRangeAsync(string loginContextId, int documentId, EditDTO edit) {
            return base.Channel.GetExistingRangeAsync(loginContextId, documentId, edit);
        }
        
        public EditDTO[] ListEdits(string loginContextId, ListEditDTO listEditDto) {
            return base.Channel.ListEdits(loginContextId, listEditDto);
        }
        
        public System.Threading.Tasks.Task<EditDTO[]> ListEditsAsync(string loginContextId, ListEditDTO listEditDto) {
            return base.Channel.ListEditsAsync(loginContextId, listEditDto);
        }
        
        public EditDTO[] ListEditRole(string loginContextId, ListEditDTO listEditDto) {
            return base.Channel.ListEditRole(loginContextId, listEditDto);
        }
        
        public System.Threading.Tasks.Task<EditDTO[]> ListEditRoleAsync(string loginContextId, ListEditDTO listEditDto) {
            return base.Channel.ListEditRoleAsync(loginContextId, listEditDto);
        }
        
        public EditVersionDTO[] ListEditVersions(string loginContextId, ListEditVersionDTO listEditVersionDto) {
            return base.Channel.ListEditVersions(loginContextId, listEditVersionDto);
        }
        
        public System.Threading.Tasks.Task<EditVersionDTO[]> ListEditVersionsAsync(string loginContextId, ListEditVersionDTO listEditVersionDto) {
            return base.Channel.ListEditVersionsAsync(loginContextId, listEditVersionDto);
        }
        
        public EditHistoryDTO[] ListEditHistory(string loginContextId, int reviewId, int documentId) {
            return base.Channel.ListEditHistory(loginContextId, reviewId, documentId);
        }
        
        public System.Threading.Tasks.Task<EditHistoryDTO[]> ListEditHistoryAsync(string loginContextId, int reviewId, int documentId) {
            return base.Channel.ListEditHistoryAsync(loginContextId, reviewId, documentId);
        }
        
        public int SaveEdit(string loginContextId, EditDTO editDto) {
            return base.Channel.SaveEdit(loginContextId, editDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveEditAsync(string loginContextId, EditDTO editDto) {
            return base.Channel.SaveEditAsync(loginContextId, editDto);
        }
        
        public int SaveEdit1(string loginContextId, EditDTO editDto, bool existingContributor) {
            return base.Channel.SaveEdit1(loginContextId, editDto, existingContributor);
        }
        
        public System.Threading.Tasks.Task<int> SaveEdit1Async(string loginContextId, EditDTO editDto, bool existingContributor) {
            return base.Channel.SaveEdit1Async(loginContextId, editDto, existingContributor);
        }
        
        public void SaveEditVersion(string loginContextId, EditVersionDTO EditVersionDto) {
            base.Channel.SaveEditVersion(loginContextId, EditVersionDto);
        }
        
        public System.Threading.Tasks.Task SaveEditVersionAsync(string loginContextId, EditVersionDTO EditVersionDto) {
            return base.Channel.SaveEditVersionAsync(loginContextId, EditVersionDto);
        }
        
        public void DeleteEditVersion(string loginContextId, int editVersionId) {
            base.Channel.DeleteEditVersion(loginContextId, editVersionId);
        }
        
        public System.Threading.Tasks.Task DeleteEditVersionAsync(string loginContextId, int editVersionId) {
            return base.Channel.DeleteEditVersionAsync(loginContextId, editVersionId);
        }
        
        public void DeleteEdit(string loginContextId, int editId, string zoneType) {
            base.Channel.DeleteEdit(loginContextId, editId, zoneType);
        }
        
        public System.Threading.Tasks.Task DeleteEditAsync(string loginContextId, int editId, string zoneType) {
            return base.Channel.DeleteEditAsync(loginContextId, editId, zoneType);
        }
        
        public void HandleEditZoneStatusChange(string loginContextId, int reviewId, string zoneType, string zoneStatus) {
            base.Channel.HandleEditZoneStatusChange(loginContextId, reviewId, zoneType, zoneStatus);
        }
        
        public System.Threading.Tasks.Task HandleEditZoneStatusChangeAsync(string loginContextId, int reviewId, string zoneType, string zoneStatus) {
            return base.Channel.HandleEditZoneStatusChangeAsync(loginContextId, reviewId, zoneType, zoneStatus);
        }
        
        public void CopyReviewZones(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview) {
            base.Channel.CopyReviewZones(loginContextId, reviewId, editsDto, copyForSubReview);
        }
        
        public System.Threading.Tasks.Task CopyReviewZonesAsync(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview) {
            return base.Channel.CopyReviewZonesAsync(loginContextId, reviewId, editsDto, copyForSubReview);
        }
        
        public int SaveBookmark(string loginContextId, BookmarkDTO bookmarkDto) {
            return base.Channel.SaveBookmark(loginContextId, bookmarkDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveBookmarkAsync(string loginContextId, BookmarkDTO bookmarkDto) {
            return base.Channel.SaveBookmarkAsync(loginContextId, bookmarkDto);
        }
        
        public BookmarkDTO GetBookmark(string loginContextId, int bookmarkId) {
            return base.Channel.GetBookmark(loginContextId, bookmarkId);
        }
        
        public System.Threading.Tasks.Task<BookmarkDTO> GetBookmarkAsync(string loginContextId, int bookmarkId) {
            return base.Channel.GetBookmarkAsync(loginContextId, bookmarkId);
        }
        
        public void DeleteBookmark(string loginContextId, int bookmarkId) {
            base.Channel.DeleteBookmark(loginContextId, bookmarkId);
        }
        
        public System.Threading.Tasks.Task DeleteBookmarkAsync(string loginContextId, int bookmarkId) {
            return base.Channel.DeleteBookmarkAsync(loginContextId, bookmarkId);
        }
        
        public BookmarkDTO[] ListBookmarks(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            return base.Channel.ListBookmarks(loginContextId, listBookmarkParamsDto);
        }
        
        public System.Threading.Tasks.Task<BookmarkDTO[]> ListBookmarksAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            return base.Channel.ListBookmarksAsync(loginContextId, listBookmarkParamsDto);
        }
        
        public BookmarkDTO[] ListBookmarkHistory(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            return base.Channel.ListBookmarkHistory(loginContextId, listBookmarkParamsDto);
        }
        
        public System.Threading.Tasks.Task<BookmarkDTO[]> ListBookmarkHistoryAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            return base.Channel.ListBookmarkHistoryAsync(loginContextId, listBookmarkParamsDto);
        }
        
        public CultureConfigDTO GetCultureConfig(string accessKey) {
            return base.Channel.GetCultureConfig(accessKey);
        }
        
        public System.Threading.Tasks.Task<CultureConfigDTO> GetCultureConfigAsync(string accessKey) {
            return base.Channel.GetCultureConfigAsync(accessKey);
        }
        
        public bool EmbedReviewPane(string loginContextId, string extSource) {
            return base.Channel.EmbedReviewPane(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<bool> EmbedReviewPaneAsync(string loginContextId, string extSource) {
            return base.Channel.EmbedReviewPaneAsync(loginContextId, extSource);
        }
        
        public bool EmbedReviewCanBeOverridden(string loginContextId, string extSource) {
            return base.Channel.EmbedReviewCanBeOverridden(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<bool> EmbedReviewCanBeOverriddenAsync(string loginContextId, string extSource) {
            return base.Channel.EmbedReviewCanBeOverriddenAsync(loginContextId, extSource);
        }
        
        public ParticipantDTO[] SearchReviews(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted) {
            return base.Channel.SearchReviews(loginContextId, filterBy, searchAllWorkgroups, searchDeleted);
        }
        
        public System.Threading.Tasks.Task<ParticipantDTO[]> SearchReviewsAsync(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted) {
            return base.Channel.SearchReviewsAsync(loginContextId, filterBy, searchAllWorkgroups, searchDeleted);
        }
        
        public string GetWarnings(string loginContextId, int warningType) {
            return base.Channel.GetWarnings(loginContextId, warningType);
        }
        
        public System.Threading.Tasks.Task<string> GetWarningsAsync(string loginContextId, int warningType) {
            return base.Channel.GetWarningsAsync(loginContextId, warningType);
        }
        
        public bool UsesSuperUserForCheckout(string loginContextId, string extSource) {
            return base.Channel.UsesSuperUserForCheckout(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<bool> UsesSuperUserForCheckoutAsync(string loginContextId, string extSource) {
            return base.Channel.UsesSuperUserForCheckoutAsync(loginContextId, extSource);
        }
        
        public string TransformMarkUpText(string loginContextId, System.Xml.XmlNode xmlDiff) {
            return base.Channel.TransformMarkUpText(loginContextId, xmlDiff);
        }
        
        public System.Threading.Tasks.Task<string> TransformMarkUpTextAsync(string loginContextId, System.Xml.XmlNode xmlDiff) {
            return base.Channel.TransformMarkUpTextAsync(loginContextId, xmlDiff);
        }
        
        public string TransformMarkUpText2(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged) {
            return base.Channel.TransformMarkUpText2(loginContextId, xmlDiff, showMerged);
        }
        
        public System.Threading.Tasks.Task<string> TransformMarkUpText2Async(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged) {
            return base.Channel.TransformMarkUpText2Async(loginContextId, xmlDiff, showMerged);
        }
        
        public string TransformMarkUpText3(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode) {
            return base.Channel.TransformMarkUpText3(loginContextId, xmlDiff, colorMap, paragraphColor, isRecon, showMerged, displayImage, isClassicMode);
        }
        
        public System.Threading.Tasks.Task<string> TransformMarkUpText3Async(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode) {
            return base.Channel.TransformMarkUpText3Async(loginContextId, xmlDiff, colorMap, paragraphColor, isRecon, showMerged, displayImage, isClassicMode);
        }
        
        public FeedbackTypeDTO GetFeedbackType(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetFeedbackType(loginContextId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<FeedbackTypeDTO> GetFeedbackTypeAsync(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetFeedbackTypeAsync(loginContextId, documentId, paragraphId);
        }
        
        public FeedbackOptionDTO[] GetFeedbackOptionList(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetFeedbackOptionList(loginContextId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<FeedbackOptionDTO[]> GetFeedbackOptionListAsync(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetFeedbackOptionListAsync(loginContextId, documentId, paragraphId);
        }
        
        public CommentDTO[] GetFeedbackResultList(string loginContextId, int reviewId, int documentId, string paragraphId) {
            return base.Channel.GetFeedbackResultList(loginContextId, reviewId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<CommentDTO[]> GetFeedbackResultListAsync(string loginContextId, int reviewId, int documentId, string paragraphId) {
            return base.Channel.GetFeedbackResultListAsync(loginContextId, reviewId, documentId, paragraphId);
        }
        
        public int SaveCommentLike(string loginContextId, CommentLikeDTO commentLikeDto) {
            return base.Channel.SaveCommentLike(loginContextId, commentLikeDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveCommentLikeAsync(string loginContextId, CommentLikeDTO commentLikeDto) {
            return base.Channel.SaveCommentLikeAsync(loginContextId, commentLikeDto);
        }
        
        public CommentLikeDTO GetCommentLike(string loginContextId, int commentLikeId) {
            return base.Channel.GetCommentLike(loginContextId, commentLikeId);
        }
        
        public System.Threading.Tasks.Task<CommentLikeDTO> GetCommentLikeAsync(string loginContextId, int commentLikeId) {
            return base.Channel.GetCommentLikeAsync(loginContextId, commentLikeId);
        }
        
        public CommentLikeDTO GetCommentLikeBySubject(string loginContextId, int commentId, int subjectId) {
            return base.Channel.GetCommentLikeBySubject(loginContextId, commentId, subjectId);
        }
        
        public System.Threading.Tasks.Task<CommentLikeDTO> GetCommentLikeBySubjectAsync(string loginContextId, int commentId, int subjectId) {
            return base.Channel.GetCommentLikeBySubjectAsync(loginContextId, commentId, subjectId);
        }
        
        public CommentLikeDTO[] ListCommentLikes(string loginContextId, int commentId) {
            return base.Channel.ListCommentLikes(loginContextId, commentId);
        }
        
        public System.Threading.Tasks.Task<CommentLikeDTO[]> ListCommentLikesAsync(string loginContextId, int commentId) {
            return base.Channel.ListCommentLikesAsync(loginContextId, commentId);
        }
        
        public bool IsFlightModeFeatureLicensed(string loginContextId) {
            return base.Channel.IsFlightModeFeatureLicensed(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsFlightModeFeatureLicensedAsync(string loginContextId) {
            return base.Channel.IsFlightModeFeatureLicensedAsync(loginContextId);
        }
        
        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(string accessKey, int subjectId) {
            return base.Channel.GetUserTypeRuntimePermission(accessKey, subjectId);
        }
        
        public System.Threading.Tasks.Task<UserTypeRuntimePermissionDTO> GetUserTypeRuntimePermissionAsync(string accessKey, int subjectId) {
            return base.Channel.GetUserTypeRuntimePermissionAsync(accessKey, subjectId);
        }
        
        public bool IsContainSubWorkgroup(string loginContextId, int workgroupId) {
            return base.Channel.IsContainSubWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsContainSubWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.IsContainSubWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public WorkgroupDTO[] ListAllWorkgroups(string loginContextId) {
            return base.Channel.ListAllWorkgroups(loginContextId);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> ListAllWorkgroupsAsync(string loginContextId) {
            return base.Channel.ListAllWorkgroupsAsync(loginContextId);
        }
        
        public CommentDTO[] ListComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            return base.Channel.ListComments(loginContextId, listCommentParamsDto);
        }
        
        public System.Threading.Tasks.Task<CommentDTO[]> ListCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            return base.Channel.ListCommentsAsync(loginContextId, listCommentParamsDto);
        }
        
        public CommentDTO[] ListPermissibleComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            return base.Channel.ListPermissibleComments(loginContextId, listCommentParamsDto);
        }
        
        public System.Threading.Tasks.Task<CommentDTO[]> ListPermissibleCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            return base.Channel.ListPermissibleCommentsAsync(loginContextId, listCommentParamsDto);
        }
        
        public int[] ListCommentIds(string loginContextId, int documentId, int reviewId) {
            return base.Channel.ListCommentIds(loginContextId, documentId, reviewId);
        }
        
        public System.Threading.Tasks.Task<int[]> ListCommentIdsAsync(string loginContextId, int documentId, int reviewId) {
            return base.Channel.ListCommentIdsAsync(loginContextId, documentId, reviewId);
        }
        
        public CommentHistoryDTO[] ListCommentHistory(string loginContextId, int commentId) {
            return base.Channel.ListCommentHistory(loginContextId, commentId);
        }
        
        public System.Threading.Tasks.Task<CommentHistoryDTO[]> ListCommentHistoryAsync(string loginContextId, int commentId) {
            return base.Channel.ListCommentHistoryAsync(loginContextId, commentId);
        }
        
        public CommentHistoryDTO[] ListCommentHistory2(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.ListCommentHistory2(loginContextId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<CommentHistoryDTO[]> ListCommentHistory2Async(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.ListCommentHistory2Async(loginContextId, documentId, paragraphId);
        }
        
        public CommentHistoryDTO[] ListCommentHistoryForDocument(string loginContextId, int documentId) {
            return base.Channel.ListCommentHistoryForDocument(loginContextId, documentId);
        }
        
        public System.Threading.Tasks.Task<CommentHistoryDTO[]> ListCommentHistoryForDocumentAsync(string loginContextId, int documentId) {
            return base.Channel.ListCommentHistoryForDocumentAsync(loginContextId, documentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListCommentsByThreadForParagraphResponse TaraWSSoap.ListCommentsByThreadForParagraph(ListCommentsByThreadForParagraphRequest request) {
            return base.Channel.ListCommentsByThreadForParagraph(request);
        }
        
        public CommentDTO[][] ListCommentsByThreadForParagraph(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            ListCommentsByThreadForParagraphRequest inValue = new ListCommentsByThreadForParagraphRequest();
            inValue.loginContextId = loginContextId;
            inValue.listCommentParamsDto = listCommentParamsDto;
            ListCommentsByThreadForParagraphResponse retVal = ((TaraWSSoap)(this)).ListCommentsByThreadForParagraph(inValue);
            return retVal.ListCommentsByThreadForParagraphResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListCommentsByThreadForParagraphResponse> TaraWSSoap.ListCommentsByThreadForParagraphAsync(ListCommentsByThreadForParagraphRequest request) {
            return base.Channel.ListCommentsByThreadForParagraphAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListCommentsByThreadForParagraphResponse> ListCommentsByThreadForParagraphAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            ListCommentsByThreadForParagraphRequest inValue = new ListCommentsByThreadForParagraphRequest();
            inValue.loginContextId = loginContextId;
            inValue.listCommentParamsDto = listCommentParamsDto;
            return ((TaraWSSoap)(this)).ListCommentsByThreadForParagraphAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListCommentsByThreadForDocumentResponse TaraWSSoap.ListCommentsByThreadForDocument(ListCommentsByThreadForDocumentRequest request) {
            return base.Channel.ListCommentsByThreadForDocument(request);
        }
        
        public CommentDTO[][][] ListCommentsByThreadForDocument(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            ListCommentsByThreadForDocumentRequest inValue = new ListCommentsByThreadForDocumentRequest();
            inValue.loginContextId = loginContextId;
            inValue.listCommentParamsDto = listCommentParamsDto;
            ListCommentsByThreadForDocumentResponse retVal = ((TaraWSSoap)(this)).ListCommentsByThreadForDocument(inValue);
            return retVal.ListCommentsByThreadForDocumentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListCommentsByThreadForDocumentResponse> TaraWSSoap.ListCommentsByThreadForDocumentAsync(ListCommentsByThreadForDocumentRequest request) {
            return base.Channel.ListCommentsByThreadForDocumentAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListCommentsByThreadForDocumentResponse> ListCommentsByThreadForDocumentAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            ListCommentsByThreadForDocumentRequest inValue = new ListCommentsByThreadForDocumentRequest();
            inValue.loginContextId = loginContextId;
            inValue.listCommentParamsDto = listCommentParamsDto;
            return ((TaraWSSoap)(this)).ListCommentsByThreadForDocumentAsync(inValue);
        }
        
        public ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText) {
            return base.Channel.GetParagraphCommentDetails(loginContextId, listCommentParamsDto, originalText);
        }
        
        public System.Threading.Tasks.Task<ParagraphCommentDetailsDTO[]> GetParagraphCommentDetailsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText) {
            return base.Channel.GetParagraphCommentDetailsAsync(loginContextId, listCommentParamsDto, originalText);
        }
        
        public int SaveComment(string loginContextId, CommentDTO commentDto) {
            return base.Channel.SaveComment(loginContextId, commentDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveCommentAsync(string loginContextId, CommentDTO commentDto) {
            return base.Channel.SaveCommentAsync(loginContextId, commentDto);
        }
        
        public bool SaveComment2(string loginContextId, CommentDTO[] lstCommentDto) {
            return base.Channel.SaveComment2(loginContextId, lstCommentDto);
        }
        
        public System.Threading.Tasks.Task<bool> SaveComment2Async(string loginContextId, CommentDTO[] lstCommentDto) {
            return base.Channel.SaveComment2Async(loginContextId, lstCommentDto);
        }
        
        public OfflineReviewCommentSyncError ValidateComment(string loginContextId, CommentDTO[] lstCommentDto) {
            return base.Channel.ValidateComment(loginContextId, lstCommentDto);
        }
        
        public System.Threading.Tasks.Task<OfflineReviewCommentSyncError> ValidateCommentAsync(string loginContextId, CommentDTO[] lstCommentDto) {
            return base.Channel.ValidateCommentAsync(loginContextId, lstCommentDto);
        }
        
        public void CopyReviewComments(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId) {
            base.Channel.CopyReviewComments(loginContextId, param, toReviewId, toSubReview, documentId);
        }
        
        public System.Threading.Tasks.Task CopyReviewCommentsAsync(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId) {
            return base.Channel.CopyReviewCommentsAsync(loginContextId, param, toReviewId, toSubReview, documentId);
        }
        
        public void DeleteComment(string loginContextId, int commentId) {
            base.Channel.DeleteComment(loginContextId, commentId);
        }
        
        public System.Threading.Tasks.Task DeleteCommentAsync(string loginContextId, int commentId) {
            return base.Channel.DeleteCommentAsync(loginContextId, commentId);
        }
        
        public CommentDTO GetComment(string loginContextId, int commentId) {
            return base.Channel.GetComment(loginContextId, commentId);
        }
        
        public System.Threading.Tasks.Task<CommentDTO> GetCommentAsync(string loginContextId, int commentId) {
            return base.Channel.GetCommentAsync(loginContextId, commentId);
        }
        
        public CommentStatsDTO[] GetCommentStats(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto) {
            return base.Channel.GetCommentStats(loginContextId, commentStatsParamsDto);
        }
        
        public System.Threading.Tasks.Task<CommentStatsDTO[]> GetCommentStatsAsync(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto) {
            return base.Channel.GetCommentStatsAsync(loginContextId, commentStatsParamsDto);
        }
        
        public bool HasParticipantRight(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission) {
            return base.Channel.HasParticipantRight(loginContextId, reviewId, subjectId, participantId, requiredPermission);
        }
        
        public System.Threading.Tasks.Task<bool> HasParticipantRightAsync(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission) {
            return base.Channel.HasParticipantRightAsync(loginContextId, reviewId, subjectId, participantId, requiredPermission);
        }
        
        public bool HasParticipantRight1(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission) {
            return base.Channel.HasParticipantRight1(loginContextId, reviewId, documentId, subjectId, participantId, requiredPermission);
        }
        
        public System.Threading.Tasks.Task<bool> HasParticipantRight1Async(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission) {
            return base.Channel.HasParticipantRight1Async(loginContextId, reviewId, documentId, subjectId, participantId, requiredPermission);
        }
        
        public bool IsReviewOwner(string loginContextId, int reviewId, int subjectId) {
            return base.Channel.IsReviewOwner(loginContextId, reviewId, subjectId);
        }
        
        public System.Threading.Tasks.Task<bool> IsReviewOwnerAsync(string loginContextId, int reviewId, int subjectId) {
            return base.Channel.IsReviewOwnerAsync(loginContextId, reviewId, subjectId);
        }
        
        public bool HasRequiredPermission(string loginContextId, string PermissionType, string Role, string RequiredRight) {
            return base.Channel.HasRequiredPermission(loginContextId, PermissionType, Role, RequiredRight);
        }
        
        public System.Threading.Tasks.Task<bool> HasRequiredPermissionAsync(string loginContextId, string PermissionType, string Role, string RequiredRight) {
            return base.Channel.HasRequiredPermissionAsync(loginContextId, PermissionType, Role, RequiredRight);
        }
        
        public bool HasRequiredPermission1(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight) {
            return base.Channel.HasRequiredPermission1(loginContextId, SubjectId, WorkgroupId, PermissionType, Role, RequiredRight);
        }
        
        public System.Threading.Tasks.Task<bool> HasRequiredPermission1Async(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight) {
            return base.Channel.HasRequiredPermission1Async(loginContextId, SubjectId, WorkgroupId, PermissionType, Role, RequiredRight);
        }
        
        public bool HasTakeControlOfReviewRight(string loginContextId, int reviewId) {
            return base.Channel.HasTakeControlOfReviewRight(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<bool> HasTakeControlOfReviewRightAsync(string loginContextId, int reviewId) {
            return base.Channel.HasTakeControlOfReviewRightAsync(loginContextId, reviewId);
        }
        
        public bool SubjectInWorkgroup(string loginContextId, SubjectDTO subjectDto, int workgroupid) {
            return base.Channel.SubjectInWorkgroup(loginContextId, subjectDto, workgroupid);
        }
        
        public System.Threading.Tasks.Task<bool> SubjectInWorkgroupAsync(string loginContextId, SubjectDTO subjectDto, int workgroupid) {
            return base.Channel.SubjectInWorkgroupAsync(loginContextId, subjectDto, workgroupid);
        }
        
        public WorkgroupDTO[] ListWorkgroupsForSubject(string loginContextId, int subjectId, string workgroupPermission, bool includeMember) {
            return base.Channel.ListWorkgroupsForSubject(loginContextId, subjectId, workgroupPermission, includeMember);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> ListWorkgroupsForSubjectAsync(string loginContextId, int subjectId, string workgroupPermission, bool includeMember) {
            return base.Channel.ListWorkgroupsForSubjectAsync(loginContextId, subjectId, workgroupPermission, includeMember);
        }
        
        public WorkgroupDTO[] ListWorkgroupsForSubject1(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup) {
            return base.Channel.ListWorkgroupsForSubject1(loginContextId, subjectId, workgroupPermission, includeMember, includeTaskgroup);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> ListWorkgroupsForSubject1Async(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup) {
            return base.Channel.ListWorkgroupsForSubject1Async(loginContextId, subjectId, workgroupPermission, includeMember, includeTaskgroup);
        }
        
        public WorkgroupDTO[] ListWorkgroupsVisibleForSubject(string loginContextId) {
            return base.Channel.ListWorkgroupsVisibleForSubject(loginContextId);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> ListWorkgroupsVisibleForSubjectAsync(string loginContextId) {
            return base.Channel.ListWorkgroupsVisibleForSubjectAsync(loginContextId);
        }
        
        public WorkgroupMemberDTO GetWorkgroupMember(string loginContextId, int workgroupMemberId) {
            return base.Channel.GetWorkgroupMember(loginContextId, workgroupMemberId);
        }
        
        public System.Threading.Tasks.Task<WorkgroupMemberDTO> GetWorkgroupMemberAsync(string loginContextId, int workgroupMemberId) {
            return base.Channel.GetWorkgroupMemberAsync(loginContextId, workgroupMemberId);
        }
        
        public string GetWorkgroupRoleForSubject(string loginContextId, int subjectId, int workgroupId) {
            return base.Channel.GetWorkgroupRoleForSubject(loginContextId, subjectId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<string> GetWorkgroupRoleForSubjectAsync(string loginContextId, int subjectId, int workgroupId) {
            return base.Channel.GetWorkgroupRoleForSubjectAsync(loginContextId, subjectId, workgroupId);
        }
        
        public WorkgroupMemberDTO[] ListWorkgroupMembers(string loginContextId, int workgroupId, bool showInactiveUsers) {
            return base.Channel.ListWorkgroupMembers(loginContextId, workgroupId, showInactiveUsers);
        }
        
        public System.Threading.Tasks.Task<WorkgroupMemberDTO[]> ListWorkgroupMembersAsync(string loginContextId, int workgroupId, bool showInactiveUsers) {
            return base.Channel.ListWorkgroupMembersAsync(loginContextId, workgroupId, showInactiveUsers);
        }
        
        public WorkgroupMemberDTO[] ListWorkgroupMembers1(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers) {
            return base.Channel.ListWorkgroupMembers1(loginContextId, workgroupId, ownerId, permissionType, requiredRight, showInactiveUsers);
        }
        
        public System.Threading.Tasks.Task<WorkgroupMemberDTO[]> ListWorkgroupMembers1Async(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers) {
            return base.Channel.ListWorkgroupMembers1Async(loginContextId, workgroupId, ownerId, permissionType, requiredRight, showInactiveUsers);
        }
        
        public int SaveWorkgroup(string loginContextId, WorkgroupDTO ddto) {
            return base.Channel.SaveWorkgroup(loginContextId, ddto);
        }
        
        public System.Threading.Tasks.Task<int> SaveWorkgroupAsync(string loginContextId, WorkgroupDTO ddto) {
            return base.Channel.SaveWorkgroupAsync(loginContextId, ddto);
        }
        
        public WorkgroupDTO GetWorkgroup(string loginContextId, int workgroupid) {
            return base.Channel.GetWorkgroup(loginContextId, workgroupid);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO> GetWorkgroupAsync(string loginContextId, int workgroupid) {
            return base.Channel.GetWorkgroupAsync(loginContextId, workgroupid);
        }
        
        public WorkgroupDTO[] GetWorkgroupAncestors(string loginContextId, int workgroupId, bool includeRoot) {
            return base.Channel.GetWorkgroupAncestors(loginContextId, workgroupId, includeRoot);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> GetWorkgroupAncestorsAsync(string loginContextId, int workgroupId, bool includeRoot) {
            return base.Channel.GetWorkgroupAncestorsAsync(loginContextId, workgroupId, includeRoot);
        }
        
        public WorkgroupDTO[] GetWorkgroupDescendents(string loginContextId, int workgroupId) {
            return base.Channel.GetWorkgroupDescendents(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> GetWorkgroupDescendentsAsync(string loginContextId, int workgroupId) {
            return base.Channel.GetWorkgroupDescendentsAsync(loginContextId, workgroupId);
        }
        
        public WorkgroupDTO GetWorkgroupByName(string loginContextId, string workgroupName) {
            return base.Channel.GetWorkgroupByName(loginContextId, workgroupName);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO> GetWorkgroupByNameAsync(string loginContextId, string workgroupName) {
            return base.Channel.GetWorkgroupByNameAsync(loginContextId, workgroupName);
        }
        
        public WorkgroupDTO GetChildTaskgroupByName(string loginContextId, int workgroupId, string workgroupName) {
            return base.Channel.GetChildTaskgroupByName(loginContextId, workgroupId, workgroupName);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO> GetChildTaskgroupByNameAsync(string loginContextId, int workgroupId, string workgroupName) {
            return base.Channel.GetChildTaskgroupByNameAsync(loginContextId, workgroupId, workgroupName);
        }
        
        public void DeleteWorkgroup(string loginContextId, int workgroupid) {
            base.Channel.DeleteWorkgroup(loginContextId, workgroupid);
        }
        
        public System.Threading.Tasks.Task DeleteWorkgroupAsync(string loginContextId, int workgroupid) {
            return base.Channel.DeleteWorkgroupAsync(loginContextId, workgroupid);
        }
        
        public EmailQueueEntryDTO[] ListReviewEmailQueue(string loginContextId, int reviewId) {
            return base.Channel.ListReviewEmailQueue(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<EmailQueueEntryDTO[]> ListReviewEmailQueueAsync(string loginContextId, int reviewId) {
            return base.Channel.ListReviewEmailQueueAsync(loginContextId, reviewId);
        }
        
        public EmailQueueEntryDTO[] ListAdminEmailQueue(string loginContextId) {
            return base.Channel.ListAdminEmailQueue(loginContextId);
        }
        
        public System.Threading.Tasks.Task<EmailQueueEntryDTO[]> ListAdminEmailQueueAsync(string loginContextId) {
            return base.Channel.ListAdminEmailQueueAsync(loginContextId);
        }
        
        public EmailQueueEntryDTO GetEmailQueueEntry(string loginContextId, int queueEntryId) {
            return base.Channel.GetEmailQueueEntry(loginContextId, queueEntryId);
        }
        
        public System.Threading.Tasks.Task<EmailQueueEntryDTO> GetEmailQueueEntryAsync(string loginContextId, int queueEntryId) {
            return base.Channel.GetEmailQueueEntryAsync(loginContextId, queueEntryId);
        }
        
        public string CheckReviewEmailStatus(string loginContextId, int reviewId) {
            return base.Channel.CheckReviewEmailStatus(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<string> CheckReviewEmailStatusAsync(string loginContextId, int reviewId) {
            return base.Channel.CheckReviewEmailStatusAsync(loginContextId, reviewId);
        }
        
        public string CheckAdminEmailStatus(string loginContextId) {
            return base.Channel.CheckAdminEmailStatus(loginContextId);
        }
        
        public System.Threading.Tasks.Task<string> CheckAdminEmailStatusAsync(string loginContextId) {
            return base.Channel.CheckAdminEmailStatusAsync(loginContextId);
        }
        
        public void DeleteEmailQueueEntry(string loginContextId, int queueEntryId) {
            base.Channel.DeleteEmailQueueEntry(loginContextId, queueEntryId);
        }
        
        public System.Threading.Tasks.Task DeleteEmailQueueEntryAsync(string loginContextId, int queueEntryId) {
            return base.Channel.DeleteEmailQueueEntryAsync(loginContextId, queueEntryId);
        }
        
        public int SaveEmailQueueEntry(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto) {
            return base.Channel.SaveEmailQueueEntry(loginContextId, emailQueueEntryDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveEmailQueueEntryAsync(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto) {
            return base.Channel.SaveEmailQueueEntryAsync(loginContextId, emailQueueEntryDto);
        }
        
        public void SendParagraphEmail(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock) {
            base.Channel.SendParagraphEmail(loginContextId, reviewId, documentId, paragraphId, subjectIds, subjectLine, textblock);
        }
        
        public System.Threading.Tasks.Task SendParagraphEmailAsync(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock) {
            return base.Channel.SendParagraphEmailAsync(loginContextId, reviewId, documentId, paragraphId, subjectIds, subjectLine, textblock);
        }
        
        public void SendReviewEmail(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock) {
            base.Channel.SendReviewEmail(loginContextId, reviewId, subjectIds, subjectLine, textblock);
        }
        
        public System.Threading.Tasks.Task SendReviewEmailAsync(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock) {
            return base.Channel.SendReviewEmailAsync(loginContextId, reviewId, subjectIds, subjectLine, textblock);
        }
        
        public SettingsDTO[] ListSettings(string loginContextId, SettingsDTO param, int minExpected, int maxExpected) {
            return base.Channel.ListSettings(loginContextId, param, minExpected, maxExpected);
        }
        
        public System.Threading.Tasks.Task<SettingsDTO[]> ListSettingsAsync(string loginContextId, SettingsDTO param, int minExpected, int maxExpected) {
            return base.Channel.ListSettingsAsync(loginContextId, param, minExpected, maxExpected);
        }
        
        public SettingsDTO GetSettings(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone) {
            return base.Channel.GetSettings(loginContextId, refObjectType, refObjectId, entryName, returnNewIfNone);
        }
        
        public System.Threading.Tasks.Task<SettingsDTO> GetSettingsAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone) {
            return base.Channel.GetSettingsAsync(loginContextId, refObjectType, refObjectId, entryName, returnNewIfNone);
        }
        
        public ConfigDTO GetConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            return base.Channel.GetConfiguration(loginContextId, refObjectType, refObjectId, entryName);
        }
        
        public System.Threading.Tasks.Task<ConfigDTO> GetConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            return base.Channel.GetConfigurationAsync(loginContextId, refObjectType, refObjectId, entryName);
        }
        
        public bool IsPermittedByConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            return base.Channel.IsPermittedByConfiguration(loginContextId, refObjectType, refObjectId, entryName);
        }
        
        public System.Threading.Tasks.Task<bool> IsPermittedByConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            return base.Channel.IsPermittedByConfigurationAsync(loginContextId, refObjectType, refObjectId, entryName);
        }
        
        public SettingsDTO FindSetting(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone) {
            return base.Channel.FindSetting(loginContextId, refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone);
        }
        
        public System.Threading.Tasks.Task<SettingsDTO> FindSettingAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone) {
            return base.Channel.FindSettingAsync(loginContextId, refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone);
        }
        
        public void SaveSettings(string loginContextId, SettingsDTO dto) {
            base.Channel.SaveSettings(loginContextId, dto);
        }
        
        public System.Threading.Tasks.Task SaveSettingsAsync(string loginContextId, SettingsDTO dto) {
            return base.Channel.SaveSettingsAsync(loginContextId, dto);
        }
        
        public void SaveSettings1(string loginContextId, SettingsDTO[] dtos, bool replaceAll) {
            base.Channel.SaveSettings1(loginContextId, dtos, replaceAll);
        }
        
        public System.Threading.Tasks.Task SaveSettings1Async(string loginContextId, SettingsDTO[] dtos, bool replaceAll) {
            return base.Channel.SaveSettings1Async(loginContextId, dtos, replaceAll);
        }
        
        public void DeleteSettings(string loginContextId, int objectid) {
            base.Channel.DeleteSettings(loginContextId, objectid);
        }
        
        public System.Threading.Tasks.Task DeleteSettingsAsync(string loginContextId, int objectid) {
            return base.Channel.DeleteSettingsAsync(loginContextId, objectid);
        }
        
        public void DeleteSettings1(string loginContextId, string refObjectType, int refObjectId, string entryName) {
            base.Channel.DeleteSettings1(loginContextId, refObjectType, refObjectId, entryName);
        }
        
        public System.Threading.Tasks.Task DeleteSettings1Async(string loginContextId, string refObjectType, int refObjectId, string entryName) {
            return base.Channel.DeleteSettings1Async(loginContextId, refObjectType, refObjectId, entryName);
        }
        
        public SettingsDTO GetOfflineSettings(string loginContextId, int reviewId) {
            return base.Channel.GetOfflineSettings(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<SettingsDTO> GetOfflineSettingsAsync(string loginContextId, int reviewId) {
            return base.Channel.GetOfflineSettingsAsync(loginContextId, reviewId);
        }
        
        public int GetAutoRefreshRate(string loginContextId) {
            return base.Channel.GetAutoRefreshRate(loginContextId);
        }
        
        public System.Threading.Tasks.Task<int> GetAutoRefreshRateAsync(string loginContextId) {
            return base.Channel.GetAutoRefreshRateAsync(loginContextId);
        }
        
        public bool CanSendEmailsForReview(string loginContextId, int reviewId) {
            return base.Channel.CanSendEmailsForReview(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<bool> CanSendEmailsForReviewAsync(string loginContextId, int reviewId) {
            return base.Channel.CanSendEmailsForReviewAsync(loginContextId, reviewId);
        }
        
        public bool CanSendEmailsForUser(string loginContextId, int subjectId) {
            return base.Channel.CanSendEmailsForUser(loginContextId, subjectId);
        }
        
        public System.Threading.Tasks.Task<bool> CanSendEmailsForUserAsync(string loginContextId, int subjectId) {
            return base.Channel.CanSendEmailsForUserAsync(loginContextId, subjectId);
        }
        
        public bool CanSendEmailsForWorkgroup(string loginContextId, int workgroupId) {
            return base.Channel.CanSendEmailsForWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> CanSendEmailsForWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.CanSendEmailsForWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public bool CanSendEmailsForRootWorkgroup() {
            return base.Channel.CanSendEmailsForRootWorkgroup();
        }
        
        public System.Threading.Tasks.Task<bool> CanSendEmailsForRootWorkgroupAsync() {
            return base.Channel.CanSendEmailsForRootWorkgroupAsync();
        }
        
        public bool CanSendPasswordEmailsForRootWorkgroup() {
            return base.Channel.CanSendPasswordEmailsForRootWorkgroup();
        }
        
        public System.Threading.Tasks.Task<bool> CanSendPasswordEmailsForRootWorkgroupAsync() {
            return base.Channel.CanSendPasswordEmailsForRootWorkgroupAsync();
        }
        
        public string SupportMailAddressForRootWorkgroup() {
            return base.Channel.SupportMailAddressForRootWorkgroup();
        }
        
        public System.Threading.Tasks.Task<string> SupportMailAddressForRootWorkgroupAsync() {
            return base.Channel.SupportMailAddressForRootWorkgroupAsync();
        }
        
        public string SystemMailAddressForRootWorkgroup() {
            return base.Channel.SystemMailAddressForRootWorkgroup();
        }
        
        public System.Threading.Tasks.Task<string> SystemMailAddressForRootWorkgroupAsync() {
            return base.Channel.SystemMailAddressForRootWorkgroupAsync();
        }
        
        public string[] GetCommentCategory(string loginContextId, int reviewId) {
            return base.Channel.GetCommentCategory(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<string[]> GetCommentCategoryAsync(string loginContextId, int reviewId) {
            return base.Channel.GetCommentCategoryAsync(loginContextId, reviewId);
        }
        
        public string[] GetAcceptCommentReasons(string loginContextId, int reviewId) {
            return base.Channel.GetAcceptCommentReasons(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<string[]> GetAcceptCommentReasonsAsync(string loginContextId, int reviewId) {
            return base.Channel.GetAcceptCommentReasonsAsync(loginContextId, reviewId);
        }
        
        public string[] GetCloseCommentReasons(string loginContextId, int reviewId) {
            return base.Channel.GetCloseCommentReasons(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<string[]> GetCloseCommentReasonsAsync(string loginContextId, int reviewId) {
            return base.Channel.GetCloseCommentReasonsAsync(loginContextId, reviewId);
        }
        
        public SettingsDTO[] ListReviewActivity(string loginContextId, int participantId) {
            return base.Channel.ListReviewActivity(loginContextId, participantId);
        }
        
        public System.Threading.Tasks.Task<SettingsDTO[]> ListReviewActivityAsync(string loginContextId, int participantId) {
            return base.Channel.ListReviewActivityAsync(loginContextId, participantId);
        }
        
        public void UpdateReviewActivity(string loginContextId, int participantId, int activityType, System.DateTime dateTime) {
            base.Channel.UpdateReviewActivity(loginContextId, participantId, activityType, dateTime);
        }
        
        public System.Threading.Tasks.Task UpdateReviewActivityAsync(string loginContextId, int participantId, int activityType, System.DateTime dateTime) {
            return base.Channel.UpdateReviewActivityAsync(loginContextId, participantId, activityType, dateTime);
        }
        
        public SettingsDTO[] ListEmailOptions(string loginContextId, int reviewId) {
            return base.Channel.ListEmailOptions(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<SettingsDTO[]> ListEmailOptionsAsync(string loginContextId, int reviewId) {
            return base.Channel.ListEmailOptionsAsync(loginContextId, reviewId);
        }
        
        public LicenseFileDTO GetLicenseFile(string loginContextId, int licenseFileId) {
            return base.Channel.GetLicenseFile(loginContextId, licenseFileId);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO> GetLicenseFileAsync(string loginContextId, int licenseFileId) {
            return base.Channel.GetLicenseFileAsync(loginContextId, licenseFileId);
        }
        
        public LicenseFileDTO GetMasterLicenseFileForSublicense(string loginContextId, int sublicenseFileId) {
            return base.Channel.GetMasterLicenseFileForSublicense(loginContextId, sublicenseFileId);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO> GetMasterLicenseFileForSublicenseAsync(string loginContextId, int sublicenseFileId) {
            return base.Channel.GetMasterLicenseFileForSublicenseAsync(loginContextId, sublicenseFileId);
        }
        
        public LicenseFileDTO ExtractLicenseFileFromXml(string loginContextId, string licenseDetailXml) {
            return base.Channel.ExtractLicenseFileFromXml(loginContextId, licenseDetailXml);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO> ExtractLicenseFileFromXmlAsync(string loginContextId, string licenseDetailXml) {
            return base.Channel.ExtractLicenseFileFromXmlAsync(loginContextId, licenseDetailXml);
        }
        
        public LicenseFileDTO GetRootLicenseFile(string loginContextId) {
            return base.Channel.GetRootLicenseFile(loginContextId);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO> GetRootLicenseFileAsync(string loginContextId) {
            return base.Channel.GetRootLicenseFileAsync(loginContextId);
        }
        
        public bool IsLicenseFileInGracePeriod(string loginContextId, int licenseFileId) {
            return base.Channel.IsLicenseFileInGracePeriod(loginContextId, licenseFileId);
        }
        
        public System.Threading.Tasks.Task<bool> IsLicenseFileInGracePeriodAsync(string loginContextId, int licenseFileId) {
            return base.Channel.IsLicenseFileInGracePeriodAsync(loginContextId, licenseFileId);
        }
        
        public bool IsLicenseFileInBlacklist(string loginContextId, int licenseFileId) {
            return base.Channel.IsLicenseFileInBlacklist(loginContextId, licenseFileId);
        }
        
        public System.Threading.Tasks.Task<bool> IsLicenseFileInBlacklistAsync(string loginContextId, int licenseFileId) {
            return base.Channel.IsLicenseFileInBlacklistAsync(loginContextId, licenseFileId);
        }
        
        public bool HasSelleTraContributorLicense(string loginContextId, int licenseFileId) {
            return base.Channel.HasSelleTraContributorLicense(loginContextId, licenseFileId);
        }
        
        public System.Threading.Tasks.Task<bool> HasSelleTraContributorLicenseAsync(string loginContextId, int licenseFileId) {
            return base.Channel.HasSelleTraContributorLicenseAsync(loginContextId, licenseFileId);
        }
        
        public LicenseFileDTO[] GetAllSublicenseFiles(string loginContextId, int masterLicenseFileId) {
            return base.Channel.GetAllSublicenseFiles(loginContextId, masterLicenseFileId);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO[]> GetAllSublicenseFilesAsync(string loginContextId, int masterLicenseFileId) {
            return base.Channel.GetAllSublicenseFilesAsync(loginContextId, masterLicenseFileId);
        }
        
        public LicenseFileDTO[] GetLicenseFiles(string loginContextId, int[] licenseFileIds) {
            return base.Channel.GetLicenseFiles(loginContextId, licenseFileIds);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO[]> GetLicenseFilesAsync(string loginContextId, int[] licenseFileIds) {
            return base.Channel.GetLicenseFilesAsync(loginContextId, licenseFileIds);
        }
        
        public LicenseFileDTO[] GetAllMasterLicenseFiles(string loginContextId) {
            return base.Channel.GetAllMasterLicenseFiles(loginContextId);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO[]> GetAllMasterLicenseFilesAsync(string loginContextId) {
            return base.Channel.GetAllMasterLicenseFilesAsync(loginContextId);
        }
        
        public LicenseFileDTO[] GetAllLicenseFiles(string loginContextId) {
            return base.Channel.GetAllLicenseFiles(loginContextId);
        }
        
        public System.Threading.Tasks.Task<LicenseFileDTO[]> GetAllLicenseFilesAsync(string loginContextId) {
            return base.Channel.GetAllLicenseFilesAsync(loginContextId);
        }
        
        public LicenseCountDTO[] GetAllSuballocations(string loginContextId, int parentLicenseFileId) {
            return base.Channel.GetAllSuballocations(loginContextId, parentLicenseFileId);
        }
        
        public System.Threading.Tasks.Task<LicenseCountDTO[]> GetAllSuballocationsAsync(string loginContextId, int parentLicenseFileId) {
            return base.Channel.GetAllSuballocationsAsync(loginContextId, parentLicenseFileId);
        }
        
        public LicenseCountDTO[] GetLicenseFileConsumptionCounts(string loginContextId, int licenseFileId) {
            return base.Channel.GetLicenseFileConsumptionCounts(loginContextId, licenseFileId);
        }
        
        public System.Threading.Tasks.Task<LicenseCountDTO[]> GetLicenseFileConsumptionCountsAsync(string loginContextId, int licenseFileId) {
            return base.Channel.GetLicenseFileConsumptionCountsAsync(loginContextId, licenseFileId);
        }
        
        public int SaveSublicenseFile(string loginContextId, LicenseFileDTO licenseFileDto) {
            return base.Channel.SaveSublicenseFile(loginContextId, licenseFileDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveSublicenseFileAsync(string loginContextId, LicenseFileDTO licenseFileDto) {
            return base.Channel.SaveSublicenseFileAsync(loginContextId, licenseFileDto);
        }
        
        public int SaveMasterLicenseFileXml(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId) {
            return base.Channel.SaveMasterLicenseFileXml(loginContextId, workgroupId, licenseDetailsXml, existingObjectId);
        }
        
        public System.Threading.Tasks.Task<int> SaveMasterLicenseFileXmlAsync(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId) {
            return base.Channel.SaveMasterLicenseFileXmlAsync(loginContextId, workgroupId, licenseDetailsXml, existingObjectId);
        }
        
        public void DeleteLicenseFile(string loginContextId, int licenseFileId) {
            base.Channel.DeleteLicenseFile(loginContextId, licenseFileId);
        }
        
        public System.Threading.Tasks.Task DeleteLicenseFileAsync(string loginContextId, int licenseFileId) {
            return base.Channel.DeleteLicenseFileAsync(loginContextId, licenseFileId);
        }
        
        public bool IsSignatureVerified(string loginContextId, string licenseDetailsXml) {
            return base.Channel.IsSignatureVerified(loginContextId, licenseDetailsXml);
        }
        
        public System.Threading.Tasks.Task<bool> IsSignatureVerifiedAsync(string loginContextId, string licenseDetailsXml) {
            return base.Channel.IsSignatureVerifiedAsync(loginContextId, licenseDetailsXml);
        }
        
        public bool HasLicenseExpired(string loginContextId, LicenseFileDTO licenseFileDto) {
            return base.Channel.HasLicenseExpired(loginContextId, licenseFileDto);
        }
        
        public System.Threading.Tasks.Task<bool> HasLicenseExpiredAsync(string loginContextId, LicenseFileDTO licenseFileDto) {
            return base.Channel.HasLicenseExpiredAsync(loginContextId, licenseFileDto);
        }
        
        public bool CanCreateSubLicense(string loginContextId, int workgroupId) {
            return base.Channel.CanCreateSubLicense(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> CanCreateSubLicenseAsync(string loginContextId, int workgroupId) {
            return base.Channel.CanCreateSubLicenseAsync(loginContextId, workgroupId);
        }
        
        public bool CanCreateMasterLicense(string loginContextId, int workgroupId) {
            return base.Channel.CanCreateMasterLicense(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> CanCreateMasterLicenseAsync(string loginContextId, int workgroupId) {
            return base.Channel.CanCreateMasterLicenseAsync(loginContextId, workgroupId);
        }
        
        public TrustedClientDTO GetTrustedClient(string loginContextId, int trustedClientId) {
            return base.Channel.GetTrustedClient(loginContextId, trustedClientId);
        }
        
        public System.Threading.Tasks.Task<TrustedClientDTO> GetTrustedClientAsync(string loginContextId, int trustedClientId) {
            return base.Channel.GetTrustedClientAsync(loginContextId, trustedClientId);
        }
        
        public void ValidateTrustedClient1(string loginContextId, string serviceRef) {
            base.Channel.ValidateTrustedClient1(loginContextId, serviceRef);
        }
        
        public System.Threading.Tasks.Task ValidateTrustedClient1Async(string loginContextId, string serviceRef) {
            return base.Channel.ValidateTrustedClient1Async(loginContextId, serviceRef);
        }
        
        public TrustedClientDTO[] ListTrustedClients(string loginContextId) {
            return base.Channel.ListTrustedClients(loginContextId);
        }
        
        public System.Threading.Tasks.Task<TrustedClientDTO[]> ListTrustedClientsAsync(string loginContextId) {
            return base.Channel.ListTrustedClientsAsync(loginContextId);
        }
        
        public int SaveTrustedClient(string loginContextId, TrustedClientDTO dto) {
            return base.Channel.SaveTrustedClient(loginContextId, dto);
        }
        
        public System.Threading.Tasks.Task<int> SaveTrustedClientAsync(string loginContextId, TrustedClientDTO dto) {
            return base.Channel.SaveTrustedClientAsync(loginContextId, dto);
        }
        
        public void DeleteTrustedClient(string loginContextId, int trustedClientId) {
            base.Channel.DeleteTrustedClient(loginContextId, trustedClientId);
        }
        
        public System.Threading.Tasks.Task DeleteTrustedClientAsync(string loginContextId, int trustedClientId) {
            return base.Channel.DeleteTrustedClientAsync(loginContextId, trustedClientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MakeOfflineDataPacketResponse TaraWSSoap.MakeOfflineDataPacket(MakeOfflineDataPacketRequest request) {
            return base.Channel.MakeOfflineDataPacket(request);
        }
        
        public byte[] MakeOfflineDataPacket(string loginContextId, int reviewId) {
            MakeOfflineDataPacketRequest inValue = new MakeOfflineDataPacketRequest();
            inValue.loginContextId = loginContextId;
            inValue.reviewId = reviewId;
            MakeOfflineDataPacketResponse retVal = ((TaraWSSoap)(this)).MakeOfflineDataPacket(inValue);
            return retVal.MakeOfflineDataPacketResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MakeOfflineDataPacketResponse> TaraWSSoap.MakeOfflineDataPacketAsync(MakeOfflineDataPacketRequest request) {
            return base.Channel.MakeOfflineDataPacketAsync(request);
        }
        
        public System.Threading.Tasks.Task<MakeOfflineDataPacketResponse> MakeOfflineDataPacketAsync(string loginContextId, int reviewId) {
            MakeOfflineDataPacketRequest inValue = new MakeOfflineDataPacketRequest();
            inValue.loginContextId = loginContextId;
            inValue.reviewId = reviewId;
            return ((TaraWSSoap)(this)).MakeOfflineDataPacketAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetOfflineClientWebResponse TaraWSSoap.GetOfflineClientWeb(GetOfflineClientWebRequest request) {
            return base.Channel.GetOfflineClientWeb(request);
        }
        
        public byte[] GetOfflineClientWeb(string loginContextId) {
            GetOfflineClientWebRequest inValue = new GetOfflineClientWebRequest();
            inValue.loginContextId = loginContextId;
            GetOfflineClientWebResponse retVal = ((TaraWSSoap)(this)).GetOfflineClientWeb(inValue);
            return retVal.GetOfflineClientWebResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetOfflineClientWebResponse> TaraWSSoap.GetOfflineClientWebAsync(GetOfflineClientWebRequest request) {
            return base.Channel.GetOfflineClientWebAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetOfflineClientWebResponse> GetOfflineClientWebAsync(string loginContextId) {
            GetOfflineClientWebRequest inValue = new GetOfflineClientWebRequest();
            inValue.loginContextId = loginContextId;
            return ((TaraWSSoap)(this)).GetOfflineClientWebAsync(inValue);
        }
        
        public SystemConnectorDTO GetSystemConnectorDTO(string accessKey, string sysconname) {
            return base.Channel.GetSystemConnectorDTO(accessKey, sysconname);
        }
        
        public System.Threading.Tasks.Task<SystemConnectorDTO> GetSystemConnectorDTOAsync(string accessKey, string sysconname) {
            return base.Channel.GetSystemConnectorDTOAsync(accessKey, sysconname);
        }
        
        public bool IsLockedWorkgroup(string accessKey, string sysconname, string extSource, string extRef) {
            return base.Channel.IsLockedWorkgroup(accessKey, sysconname, extSource, extRef);
        }
        
        public System.Threading.Tasks.Task<bool> IsLockedWorkgroupAsync(string accessKey, string sysconname, string extSource, string extRef) {
            return base.Channel.IsLockedWorkgroupAsync(accessKey, sysconname, extSource, extRef);
        }
        
        public string PrettyPrintExtSource(string accessKey, string sysconname, string extSource, string extRef) {
            return base.Channel.PrettyPrintExtSource(accessKey, sysconname, extSource, extRef);
        }
        
        public System.Threading.Tasks.Task<string> PrettyPrintExtSourceAsync(string accessKey, string sysconname, string extSource, string extRef) {
            return base.Channel.PrettyPrintExtSourceAsync(accessKey, sysconname, extSource, extRef);
        }
        
        public string DisplayIcons(string accessKey, string sysconname, string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef) {
            return base.Channel.DisplayIcons(accessKey, sysconname, objectType, textToDisplay, extSource, extRef, ownerExtRef);
        }
        
        public System.Threading.Tasks.Task<string> DisplayIconsAsync(string accessKey, string sysconname, string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef) {
            return base.Channel.DisplayIconsAsync(accessKey, sysconname, objectType, textToDisplay, extSource, extRef, ownerExtRef);
        }
        
        public FileContentDTO GetContent(string loginContextId, string extSource, string extRef) {
            return base.Channel.GetContent(loginContextId, extSource, extRef);
        }
        
        public System.Threading.Tasks.Task<FileContentDTO> GetContentAsync(string loginContextId, string extSource, string extRef) {
            return base.Channel.GetContentAsync(loginContextId, extSource, extRef);
        }
        
        public string[] SyncWorkgroups(string loginContextId, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue) {
            return base.Channel.SyncWorkgroups(loginContextId, extSource, workgroupids, syncAllUsersFromExtSource, useQueue);
        }
        
        public System.Threading.Tasks.Task<string[]> SyncWorkgroupsAsync(string loginContextId, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue) {
            return base.Channel.SyncWorkgroupsAsync(loginContextId, extSource, workgroupids, syncAllUsersFromExtSource, useQueue);
        }
        
        public bool IsInOfflineMode(string accessKey) {
            return base.Channel.IsInOfflineMode(accessKey);
        }
        
        public System.Threading.Tasks.Task<bool> IsInOfflineModeAsync(string accessKey) {
            return base.Channel.IsInOfflineModeAsync(accessKey);
        }
        
        public WorkgroupMemberDTO GetWorkgroupMember1(string loginContextId, int subjectid, int workgroupid) {
            return base.Channel.GetWorkgroupMember1(loginContextId, subjectid, workgroupid);
        }
        
        public System.Threading.Tasks.Task<WorkgroupMemberDTO> GetWorkgroupMember1Async(string loginContextId, int subjectid, int workgroupid) {
            return base.Channel.GetWorkgroupMember1Async(loginContextId, subjectid, workgroupid);
        }
        
        public WorkgroupDTO[] RenderWorkgroupNames(string loginContextId, WorkgroupDTO[] workgroups) {
            return base.Channel.RenderWorkgroupNames(loginContextId, workgroups);
        }
        
        public System.Threading.Tasks.Task<WorkgroupDTO[]> RenderWorkgroupNamesAsync(string loginContextId, WorkgroupDTO[] workgroups) {
            return base.Channel.RenderWorkgroupNamesAsync(loginContextId, workgroups);
        }
        
        public ExternalUserDTO[] FindExternalUsers(string loginContextId, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers) {
            return base.Channel.FindExternalUsers(loginContextId, extSource, emailAddress, userName, fullName, showInactiveUsers);
        }
        
        public System.Threading.Tasks.Task<ExternalUserDTO[]> FindExternalUsersAsync(string loginContextId, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers) {
            return base.Channel.FindExternalUsersAsync(loginContextId, extSource, emailAddress, userName, fullName, showInactiveUsers);
        }
        
        public SubjectDTO[] ListSubjectsByExtSource(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId) {
            return base.Channel.ListSubjectsByExtSource(loginContextId, extSource, emailAddress, userName, fullName, externalId);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO[]> ListSubjectsByExtSourceAsync(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId) {
            return base.Channel.ListSubjectsByExtSourceAsync(loginContextId, extSource, emailAddress, userName, fullName, externalId);
        }
        
        public ExternalUserDTO GetUser(string loginContextId, string extSource, string extRef) {
            return base.Channel.GetUser(loginContextId, extSource, extRef);
        }
        
        public System.Threading.Tasks.Task<ExternalUserDTO> GetUserAsync(string loginContextId, string extSource, string extRef) {
            return base.Channel.GetUserAsync(loginContextId, extSource, extRef);
        }
        
        public AbstractExternalSessionData LoginSysadminIntoExternalSystem(string loginContextId, string extSource) {
            return base.Channel.LoginSysadminIntoExternalSystem(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<AbstractExternalSessionData> LoginSysadminIntoExternalSystemAsync(string loginContextId, string extSource) {
            return base.Channel.LoginSysadminIntoExternalSystemAsync(loginContextId, extSource);
        }
        
        public void LogoutSysadminFromExternalSystem(string loginContextId, string extSource, AbstractExternalSessionData externalSession) {
            base.Channel.LogoutSysadminFromExternalSystem(loginContextId, extSource, externalSession);
        }
        
        public System.Threading.Tasks.Task LogoutSysadminFromExternalSystemAsync(string loginContextId, string extSource, AbstractExternalSessionData externalSession) {
            return base.Channel.LogoutSysadminFromExternalSystemAsync(loginContextId, extSource, externalSession);
        }
        
        public ExternalGroupDTO[] FindExternalGroups(string loginContextId, string extSource, string groupName) {
            return base.Channel.FindExternalGroups(loginContextId, extSource, groupName);
        }
        
        public System.Threading.Tasks.Task<ExternalGroupDTO[]> FindExternalGroupsAsync(string loginContextId, string extSource, string groupName) {
            return base.Channel.FindExternalGroupsAsync(loginContextId, extSource, groupName);
        }
        
        public SyncDataDTO ExternalGroupMembers(string loginContextId, string extSource, string[] extRefs) {
            return base.Channel.ExternalGroupMembers(loginContextId, extSource, extRefs);
        }
        
        public System.Threading.Tasks.Task<SyncDataDTO> ExternalGroupMembersAsync(string loginContextId, string extSource, string[] extRefs) {
            return base.Channel.ExternalGroupMembersAsync(loginContextId, extSource, extRefs);
        }
        
        public string GetExternalFileSelectionPopupURL(string loginContextId, string extSource) {
            return base.Channel.GetExternalFileSelectionPopupURL(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<string> GetExternalFileSelectionPopupURLAsync(string loginContextId, string extSource) {
            return base.Channel.GetExternalFileSelectionPopupURLAsync(loginContextId, extSource);
        }
        
        public string GetDocTypeMapping(string loginContextId, string extSource, string docType, string fileName) {
            return base.Channel.GetDocTypeMapping(loginContextId, extSource, docType, fileName);
        }
        
        public System.Threading.Tasks.Task<string> GetDocTypeMappingAsync(string loginContextId, string extSource, string docType, string fileName) {
            return base.Channel.GetDocTypeMappingAsync(loginContextId, extSource, docType, fileName);
        }
        
        public bool IsPleaseComposeLicensedForRoot(string accessKey) {
            return base.Channel.IsPleaseComposeLicensedForRoot(accessKey);
        }
        
        public System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForRootAsync(string accessKey) {
            return base.Channel.IsPleaseComposeLicensedForRootAsync(accessKey);
        }
        
        public bool IsPleaseComposeLicensedForCurrentUser(string loginContextId) {
            return base.Channel.IsPleaseComposeLicensedForCurrentUser(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForCurrentUserAsync(string loginContextId) {
            return base.Channel.IsPleaseComposeLicensedForCurrentUserAsync(loginContextId);
        }
        
        public bool IsPleaseComposeLicensedForUser(string loginContextId, int subjectId) {
            return base.Channel.IsPleaseComposeLicensedForUser(loginContextId, subjectId);
        }
        
        public System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForUserAsync(string loginContextId, int subjectId) {
            return base.Channel.IsPleaseComposeLicensedForUserAsync(loginContextId, subjectId);
        }
        
        public bool IsPleaseComposeLicensedForWorkgroup(string loginContextId, int workgroupId) {
            return base.Channel.IsPleaseComposeLicensedForWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.IsPleaseComposeLicensedForWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public bool IsSelleTraLicensedForRoot(string accessKey) {
            return base.Channel.IsSelleTraLicensedForRoot(accessKey);
        }
        
        public System.Threading.Tasks.Task<bool> IsSelleTraLicensedForRootAsync(string accessKey) {
            return base.Channel.IsSelleTraLicensedForRootAsync(accessKey);
        }
        
        public bool IsSelleTraLicensedForCurrentUser(string loginContextId) {
            return base.Channel.IsSelleTraLicensedForCurrentUser(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsSelleTraLicensedForCurrentUserAsync(string loginContextId) {
            return base.Channel.IsSelleTraLicensedForCurrentUserAsync(loginContextId);
        }
        
        public bool IsSelleTraLicensedForUser(string loginContextId, int subjectId) {
            return base.Channel.IsSelleTraLicensedForUser(loginContextId, subjectId);
        }
        
        public System.Threading.Tasks.Task<bool> IsSelleTraLicensedForUserAsync(string loginContextId, int subjectId) {
            return base.Channel.IsSelleTraLicensedForUserAsync(loginContextId, subjectId);
        }
        
        public bool IsSelleTraLicensedForWorkgroup(string loginContextId, int workgroupId) {
            return base.Channel.IsSelleTraLicensedForWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsSelleTraLicensedForWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.IsSelleTraLicensedForWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public string CheckinDocument(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid) {
            return base.Channel.CheckinDocument(loginContextId, extSource, extRef, checkinMode, contents, extraInfo, reviewid, documentid);
        }
        
        public System.Threading.Tasks.Task<string> CheckinDocumentAsync(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid) {
            return base.Channel.CheckinDocumentAsync(loginContextId, extSource, extRef, checkinMode, contents, extraInfo, reviewid, documentid);
        }
        
        public bool IsDocumentCheckedOut(string loginContextId, string extSource, string extRef) {
            return base.Channel.IsDocumentCheckedOut(loginContextId, extSource, extRef);
        }
        
        public System.Threading.Tasks.Task<bool> IsDocumentCheckedOutAsync(string loginContextId, string extSource, string extRef) {
            return base.Channel.IsDocumentCheckedOutAsync(loginContextId, extSource, extRef);
        }
        
        public CheckinOptionDTO[] GetCheckinActions(string loginContextId, string extSource) {
            return base.Channel.GetCheckinActions(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<CheckinOptionDTO[]> GetCheckinActionsAsync(string loginContextId, string extSource) {
            return base.Channel.GetCheckinActionsAsync(loginContextId, extSource);
        }
        
        public string GetExternalCheckinUrl(string loginContextId, string extSource) {
            return base.Channel.GetExternalCheckinUrl(loginContextId, extSource);
        }
        
        public System.Threading.Tasks.Task<string> GetExternalCheckinUrlAsync(string loginContextId, string extSource) {
            return base.Channel.GetExternalCheckinUrlAsync(loginContextId, extSource);
        }
        
        public string SaveWordML(string loginContextId, System.Xml.XmlNode xdoc, string status) {
            return base.Channel.SaveWordML(loginContextId, xdoc, status);
        }
        
        public System.Threading.Tasks.Task<string> SaveWordMLAsync(string loginContextId, System.Xml.XmlNode xdoc, string status) {
            return base.Channel.SaveWordMLAsync(loginContextId, xdoc, status);
        }
        
        public string Login1(string accessKey, string connectorContext, string username, string password, string userArg1, string userArg2, string authenticator) {
            return base.Channel.Login1(accessKey, connectorContext, username, password, userArg1, userArg2, authenticator);
        }
        
        public System.Threading.Tasks.Task<string> Login1Async(string accessKey, string connectorContext, string username, string password, string userArg1, string userArg2, string authenticator) {
            return base.Channel.Login1Async(accessKey, connectorContext, username, password, userArg1, userArg2, authenticator);
        }
        
        public string Login2(string accessKey, string extSource, string authenticator, string token) {
            return base.Channel.Login2(accessKey, extSource, authenticator, token);
        }
        
        public System.Threading.Tasks.Task<string> Login2Async(string accessKey, string extSource, string authenticator, string token) {
            return base.Channel.Login2Async(accessKey, extSource, authenticator, token);
        }
        
        public string LoginAs(string accessKey, string loginContextId, int subjectid) {
            return base.Channel.LoginAs(accessKey, loginContextId, subjectid);
        }
        
        public System.Threading.Tasks.Task<string> LoginAsAsync(string accessKey, string loginContextId, int subjectid) {
            return base.Channel.LoginAsAsync(accessKey, loginContextId, subjectid);
        }
        
        public LoginContextDTO GetLoginContext(string loginContextId) {
            return base.Channel.GetLoginContext(loginContextId);
        }
        
        public System.Threading.Tasks.Task<LoginContextDTO> GetLoginContextAsync(string loginContextId) {
            return base.Channel.GetLoginContextAsync(loginContextId);
        }
        
        public void Logout(string loginContextId) {
            base.Channel.Logout(loginContextId);
        }
        
        public System.Threading.Tasks.Task LogoutAsync(string loginContextId) {
            return base.Channel.LogoutAsync(loginContextId);
        }
        
        public string GetLoginToken(string loginContextId, string authenticator, int expiryMinutes) {
            return base.Channel.GetLoginToken(loginContextId, authenticator, expiryMinutes);
        }
        
        public System.Threading.Tasks.Task<string> GetLoginTokenAsync(string loginContextId, string authenticator, int expiryMinutes) {
            return base.Channel.GetLoginTokenAsync(loginContextId, authenticator, expiryMinutes);
        }
        
        public int CheckPasswordStatus(string accessKey, string extSource, string username) {
            return base.Channel.CheckPasswordStatus(accessKey, extSource, username);
        }
        
        public System.Threading.Tasks.Task<int> CheckPasswordStatusAsync(string accessKey, string extSource, string username) {
            return base.Channel.CheckPasswordStatusAsync(accessKey, extSource, username);
        }
        
        public void ChangeWorkgroup(string loginContextId, int workgroupId) {
            base.Channel.ChangeWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task ChangeWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.ChangeWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public void ChangeHomeWorkgroup(string loginContextId, int homeWorkgroupId) {
            base.Channel.ChangeHomeWorkgroup(loginContextId, homeWorkgroupId);
        }
        
        public System.Threading.Tasks.Task ChangeHomeWorkgroupAsync(string loginContextId, int homeWorkgroupId) {
            return base.Channel.ChangeHomeWorkgroupAsync(loginContextId, homeWorkgroupId);
        }
        
        public void SendPasswordEmail(string accessKey, string emailAddress) {
            base.Channel.SendPasswordEmail(accessKey, emailAddress);
        }
        
        public System.Threading.Tasks.Task SendPasswordEmailAsync(string accessKey, string emailAddress) {
            return base.Channel.SendPasswordEmailAsync(accessKey, emailAddress);
        }
        
        public string ChangeEmailAddress(string accessKey, string token) {
            return base.Channel.ChangeEmailAddress(accessKey, token);
        }
        
        public System.Threading.Tasks.Task<string> ChangeEmailAddressAsync(string accessKey, string token) {
            return base.Channel.ChangeEmailAddressAsync(accessKey, token);
        }
        
        public void ChangePassword(string accessKey, string token, string newPassword) {
            base.Channel.ChangePassword(accessKey, token, newPassword);
        }
        
        public System.Threading.Tasks.Task ChangePasswordAsync(string accessKey, string token, string newPassword) {
            return base.Channel.ChangePasswordAsync(accessKey, token, newPassword);
        }
        
        public string GetServerVersion(string accessKey) {
            return base.Channel.GetServerVersion(accessKey);
        }
        
        public System.Threading.Tasks.Task<string> GetServerVersionAsync(string accessKey) {
            return base.Channel.GetServerVersionAsync(accessKey);
        }
        
        public string GetServerRevision(string accessKey) {
            return base.Channel.GetServerRevision(accessKey);
        }
        
        public System.Threading.Tasks.Task<string> GetServerRevisionAsync(string accessKey) {
            return base.Channel.GetServerRevisionAsync(accessKey);
        }
        
        public bool IsValidVersion(string accessKey, string version) {
            return base.Channel.IsValidVersion(accessKey, version);
        }
        
        public System.Threading.Tasks.Task<bool> IsValidVersionAsync(string accessKey, string version) {
            return base.Channel.IsValidVersionAsync(accessKey, version);
        }
        
        public ConfigEntryDTO[] GetServerConfig(string accessKey) {
            return base.Channel.GetServerConfig(accessKey);
        }
        
        public System.Threading.Tasks.Task<ConfigEntryDTO[]> GetServerConfigAsync(string accessKey) {
            return base.Channel.GetServerConfigAsync(accessKey);
        }
        
        public FeedbackConfigDTO GetFeedbackConfig(string accessKey) {
            return base.Channel.GetFeedbackConfig(accessKey);
        }
        
        public System.Threading.Tasks.Task<FeedbackConfigDTO> GetFeedbackConfigAsync(string accessKey) {
            return base.Channel.GetFeedbackConfigAsync(accessKey);
        }
        
        public bool GetFeedbackConfigForDocumentUploader(string loginContextId, int reviewId) {
            return base.Channel.GetFeedbackConfigForDocumentUploader(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<bool> GetFeedbackConfigForDocumentUploaderAsync(string loginContextId, int reviewId) {
            return base.Channel.GetFeedbackConfigForDocumentUploaderAsync(loginContextId, reviewId);
        }
        
        public string GetPDFPluginCompatibilityConfig(string accessKey) {
            return base.Channel.GetPDFPluginCompatibilityConfig(accessKey);
        }
        
        public System.Threading.Tasks.Task<string> GetPDFPluginCompatibilityConfigAsync(string accessKey) {
            return base.Channel.GetPDFPluginCompatibilityConfigAsync(accessKey);
        }
        
        public FileFormatDTO[] ListFileFormats(string accessKey) {
            return base.Channel.ListFileFormats(accessKey);
        }
        
        public System.Threading.Tasks.Task<FileFormatDTO[]> ListFileFormatsAsync(string accessKey) {
            return base.Channel.ListFileFormatsAsync(accessKey);
        }
        
        public FileFormatDTO GuessFileFormat(string accessKey, string fileExtension, string contentType) {
            return base.Channel.GuessFileFormat(accessKey, fileExtension, contentType);
        }
        
        public System.Threading.Tasks.Task<FileFormatDTO> GuessFileFormatAsync(string accessKey, string fileExtension, string contentType) {
            return base.Channel.GuessFileFormatAsync(accessKey, fileExtension, contentType);
        }
        
        public StatusCodeDTO[] ListStatusCodes(string accessKey) {
            return base.Channel.ListStatusCodes(accessKey);
        }
        
        public System.Threading.Tasks.Task<StatusCodeDTO[]> ListStatusCodesAsync(string accessKey) {
            return base.Channel.ListStatusCodesAsync(accessKey);
        }
        
        public void SendGeneralEmail(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3) {
            base.Channel.SendGeneralEmail(accessKey, emailType, senderEmail, senderName, emailTo, textblock1, textblock2, textblock3);
        }
        
        public System.Threading.Tasks.Task SendGeneralEmailAsync(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3) {
            return base.Channel.SendGeneralEmailAsync(accessKey, emailType, senderEmail, senderName, emailTo, textblock1, textblock2, textblock3);
        }
        
        public void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef) {
            base.Channel.ValidateTrustedClient(accessKey, ipAddress, serviceRef);
        }
        
        public System.Threading.Tasks.Task ValidateTrustedClientAsync(string accessKey, string ipAddress, string serviceRef) {
            return base.Channel.ValidateTrustedClientAsync(accessKey, ipAddress, serviceRef);
        }
        
        public SystemConnectorDTO[] ListSystemConnectors(string accessKey) {
            return base.Channel.ListSystemConnectors(accessKey);
        }
        
        public System.Threading.Tasks.Task<SystemConnectorDTO[]> ListSystemConnectorsAsync(string accessKey) {
            return base.Channel.ListSystemConnectorsAsync(accessKey);
        }
        
        public LoginMethodDTO[] ListLoginMethods(string accessKey) {
            return base.Channel.ListLoginMethods(accessKey);
        }
        
        public System.Threading.Tasks.Task<LoginMethodDTO[]> ListLoginMethodsAsync(string accessKey) {
            return base.Channel.ListLoginMethodsAsync(accessKey);
        }
        
        public LoginMethodDTO GetLoginMethod(string accessKey, string extSource, string authenticator) {
            return base.Channel.GetLoginMethod(accessKey, extSource, authenticator);
        }
        
        public System.Threading.Tasks.Task<LoginMethodDTO> GetLoginMethodAsync(string accessKey, string extSource, string authenticator) {
            return base.Channel.GetLoginMethodAsync(accessKey, extSource, authenticator);
        }
        
        public System.Xml.XmlNode FillParticipantColor(string accessKey, int reviewId) {
            return base.Channel.FillParticipantColor(accessKey, reviewId);
        }
        
        public System.Threading.Tasks.Task<System.Xml.XmlNode> FillParticipantColorAsync(string accessKey, int reviewId) {
            return base.Channel.FillParticipantColorAsync(accessKey, reviewId);
        }
        
        public string GetParticipantColor(string accessKey, int subjectId, System.Xml.XmlNode colorMap) {
            return base.Channel.GetParticipantColor(accessKey, subjectId, colorMap);
        }
        
        public System.Threading.Tasks.Task<string> GetParticipantColorAsync(string accessKey, int subjectId, System.Xml.XmlNode colorMap) {
            return base.Channel.GetParticipantColorAsync(accessKey, subjectId, colorMap);
        }
        
        public PermissionSetDTO[] ListPermissionSets(string accessKey, string permissionType) {
            return base.Channel.ListPermissionSets(accessKey, permissionType);
        }
        
        public System.Threading.Tasks.Task<PermissionSetDTO[]> ListPermissionSetsAsync(string accessKey, string permissionType) {
            return base.Channel.ListPermissionSetsAsync(accessKey, permissionType);
        }
        
        public string GenerateReport(string loginContextId, string reportType, ReportParamsDTO reportParams) {
            return base.Channel.GenerateReport(loginContextId, reportType, reportParams);
        }
        
        public System.Threading.Tasks.Task<string> GenerateReportAsync(string loginContextId, string reportType, ReportParamsDTO reportParams) {
            return base.Channel.GenerateReportAsync(loginContextId, reportType, reportParams);
        }
        
        public string ReviewDefaultReason(string loginContextId, string reasonCode, int reviewId) {
            return base.Channel.ReviewDefaultReason(loginContextId, reasonCode, reviewId);
        }
        
        public System.Threading.Tasks.Task<string> ReviewDefaultReasonAsync(string loginContextId, string reasonCode, int reviewId) {
            return base.Channel.ReviewDefaultReasonAsync(loginContextId, reasonCode, reviewId);
        }
        
        public string EncryptPassword(string loginContextId, string password) {
            return base.Channel.EncryptPassword(loginContextId, password);
        }
        
        public System.Threading.Tasks.Task<string> EncryptPasswordAsync(string loginContextId, string password) {
            return base.Channel.EncryptPasswordAsync(loginContextId, password);
        }
        
        public int SaveSubject(string loginContextId, SubjectDTO dto) {
            return base.Channel.SaveSubject(loginContextId, dto);
        }
        
        public System.Threading.Tasks.Task<int> SaveSubjectAsync(string loginContextId, SubjectDTO dto) {
            return base.Channel.SaveSubjectAsync(loginContextId, dto);
        }
        
        public void DeleteSubject(string loginContextId, int subjectId) {
            base.Channel.DeleteSubject(loginContextId, subjectId);
        }
        
        public System.Threading.Tasks.Task DeleteSubjectAsync(string loginContextId, int subjectId) {
            return base.Channel.DeleteSubjectAsync(loginContextId, subjectId);
        }
        
        public int SaveSubjectExtSource(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail) {
            return base.Channel.SaveSubjectExtSource(loginContextId, subjectid, subjectExtSourceDTO, password, neverSendEmail);
        }
        
        public System.Threading.Tasks.Task<int> SaveSubjectExtSourceAsync(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail) {
            return base.Channel.SaveSubjectExtSourceAsync(loginContextId, subjectid, subjectExtSourceDTO, password, neverSendEmail);
        }
        
        public void DeleteSubjectExtSource(string loginContextId, int subjectExtSourceId) {
            base.Channel.DeleteSubjectExtSource(loginContextId, subjectExtSourceId);
        }
        
        public System.Threading.Tasks.Task DeleteSubjectExtSourceAsync(string loginContextId, int subjectExtSourceId) {
            return base.Channel.DeleteSubjectExtSourceAsync(loginContextId, subjectExtSourceId);
        }
        
        public bool IsWorkgroupMonitor(string loginContextId) {
            return base.Channel.IsWorkgroupMonitor(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsWorkgroupMonitorAsync(string loginContextId) {
            return base.Channel.IsWorkgroupMonitorAsync(loginContextId);
        }
        
        public bool IsWorkgroupAdmin(string loginContextId) {
            return base.Channel.IsWorkgroupAdmin(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsWorkgroupAdminAsync(string loginContextId) {
            return base.Channel.IsWorkgroupAdminAsync(loginContextId);
        }
        
        public bool IsWorkgroupAdmin2(string loginContextId, int workgroupId) {
            return base.Channel.IsWorkgroupAdmin2(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsWorkgroupAdmin2Async(string loginContextId, int workgroupId) {
            return base.Channel.IsWorkgroupAdmin2Async(loginContextId, workgroupId);
        }
        
        public bool IsUserOwner(string loginContextId, int homeWorkgroupId) {
            return base.Channel.IsUserOwner(loginContextId, homeWorkgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsUserOwnerAsync(string loginContextId, int homeWorkgroupId) {
            return base.Channel.IsUserOwnerAsync(loginContextId, homeWorkgroupId);
        }
        
        public bool IsSysAdmin(string loginContextId) {
            return base.Channel.IsSysAdmin(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsSysAdminAsync(string loginContextId) {
            return base.Channel.IsSysAdminAsync(loginContextId);
        }
        
        public bool IsSysAdminLoginOnly() {
            return base.Channel.IsSysAdminLoginOnly();
        }
        
        public System.Threading.Tasks.Task<bool> IsSysAdminLoginOnlyAsync() {
            return base.Channel.IsSysAdminLoginOnlyAsync();
        }
        
        public bool IsMasterLicenseAdminForCurrentWorkgroup(string loginContextId) {
            return base.Channel.IsMasterLicenseAdminForCurrentWorkgroup(loginContextId);
        }
        
        public System.Threading.Tasks.Task<bool> IsMasterLicenseAdminForCurrentWorkgroupAsync(string loginContextId) {
            return base.Channel.IsMasterLicenseAdminForCurrentWorkgroupAsync(loginContextId);
        }
        
        public bool IsMasterLicenseAdminForWorkgroup(string loginContextId, int workgroupId) {
            return base.Channel.IsMasterLicenseAdminForWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsMasterLicenseAdminForWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.IsMasterLicenseAdminForWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public bool IsAuthorForWorkgroup(string loginContextId, int workgroupId) {
            return base.Channel.IsAuthorForWorkgroup(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<bool> IsAuthorForWorkgroupAsync(string loginContextId, int workgroupId) {
            return base.Channel.IsAuthorForWorkgroupAsync(loginContextId, workgroupId);
        }
        
        public bool UserNameExists(string loginContextId, string username) {
            return base.Channel.UserNameExists(loginContextId, username);
        }
        
        public System.Threading.Tasks.Task<bool> UserNameExistsAsync(string loginContextId, string username) {
            return base.Channel.UserNameExistsAsync(loginContextId, username);
        }
        
        public void DeleteWorkgroupMember(string loginContextId, int workgroupMemberId) {
            base.Channel.DeleteWorkgroupMember(loginContextId, workgroupMemberId);
        }
        
        public System.Threading.Tasks.Task DeleteWorkgroupMemberAsync(string loginContextId, int workgroupMemberId) {
            return base.Channel.DeleteWorkgroupMemberAsync(loginContextId, workgroupMemberId);
        }
        
        public string GetNBSPReplacementEntity(string loginContextId) {
            return base.Channel.GetNBSPReplacementEntity(loginContextId);
        }
        
        public System.Threading.Tasks.Task<string> GetNBSPReplacementEntityAsync(string loginContextId) {
            return base.Channel.GetNBSPReplacementEntityAsync(loginContextId);
        }
        
        public SubjectDTO GetSubject(string loginContextId, int subjectId) {
            return base.Channel.GetSubject(loginContextId, subjectId);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectAsync(string loginContextId, int subjectId) {
            return base.Channel.GetSubjectAsync(loginContextId, subjectId);
        }
        
        public SubjectDTO GetSubject1(string loginContextId, int subjectId, bool populateSubjectExtSources) {
            return base.Channel.GetSubject1(loginContextId, subjectId, populateSubjectExtSources);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubject1Async(string loginContextId, int subjectId, bool populateSubjectExtSources) {
            return base.Channel.GetSubject1Async(loginContextId, subjectId, populateSubjectExtSources);
        }
        
        public SubjectDTO GetSubjectByEmail(string loginContextId, string emailAddress) {
            return base.Channel.GetSubjectByEmail(loginContextId, emailAddress);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectByEmailAsync(string loginContextId, string emailAddress) {
            return base.Channel.GetSubjectByEmailAsync(loginContextId, emailAddress);
        }
        
        public SubjectDTO GetSubjectByEmail1(string loginContextId, string emailAddress, string extSource) {
            return base.Channel.GetSubjectByEmail1(loginContextId, emailAddress, extSource);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectByEmail1Async(string loginContextId, string emailAddress, string extSource) {
            return base.Channel.GetSubjectByEmail1Async(loginContextId, emailAddress, extSource);
        }
        
        public SubjectDTO GetSubjectBySubjectRef(string loginContextId, string subjectRef) {
            return base.Channel.GetSubjectBySubjectRef(loginContextId, subjectRef);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectRefAsync(string loginContextId, string subjectRef) {
            return base.Channel.GetSubjectBySubjectRefAsync(loginContextId, subjectRef);
        }
        
        public SubjectDTO GetSubjectBySubjectRef1(string loginContextId, string subjectRef, string extSource) {
            return base.Channel.GetSubjectBySubjectRef1(loginContextId, subjectRef, extSource);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectRef1Async(string loginContextId, string subjectRef, string extSource) {
            return base.Channel.GetSubjectBySubjectRef1Async(loginContextId, subjectRef, extSource);
        }
        
        public SubjectDTO GetSubjectBySubjectRef2(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources) {
            return base.Channel.GetSubjectBySubjectRef2(loginContextId, subjectRef, extSource, populateSubjectExtSources);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectRef2Async(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources) {
            return base.Channel.GetSubjectBySubjectRef2Async(loginContextId, subjectRef, extSource, populateSubjectExtSources);
        }
        
        public SubjectDTO GetSubjectBySubjectExtSourceId(string loginContextId, int subjectExtSourceId) {
            return base.Channel.GetSubjectBySubjectExtSourceId(loginContextId, subjectExtSourceId);
        }
        
        public System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectExtSourceIdAsync(string loginContextId, int subjectExtSourceId) {
            return base.Channel.GetSubjectBySubjectExtSourceIdAsync(loginContextId, subjectExtSourceId);
        }
        
        public string GetSubjectEditRoleByEditId(string loginContextId, int editId) {
            return base.Channel.GetSubjectEditRoleByEditId(loginContextId, editId);
        }
        
        public System.Threading.Tasks.Task<string> GetSubjectEditRoleByEditIdAsync(string loginContextId, int editId) {
            return base.Channel.GetSubjectEditRoleByEditIdAsync(loginContextId, editId);
        }
        
        public string FormatDateForDisplay(string loginContextId, System.DateTime date, bool showTime) {
            return base.Channel.FormatDateForDisplay(loginContextId, date, showTime);
        }
        
        public System.Threading.Tasks.Task<string> FormatDateForDisplayAsync(string loginContextId, System.DateTime date, bool showTime) {
            return base.Channel.FormatDateForDisplayAsync(loginContextId, date, showTime);
        }
        
        public int SaveWorkgroupMember(string loginContextId, WorkgroupMemberDTO ddto) {
            return base.Channel.SaveWorkgroupMember(loginContextId, ddto);
        }
        
        public System.Threading.Tasks.Task<int> SaveWorkgroupMemberAsync(string loginContextId, WorkgroupMemberDTO ddto) {
            return base.Channel.SaveWorkgroupMemberAsync(loginContextId, ddto);
        }
        
        public FolderDTO[] ListFolders(string loginContextId, int workgroupId, int folderId) {
            return base.Channel.ListFolders(loginContextId, workgroupId, folderId);
        }
        
        public System.Threading.Tasks.Task<FolderDTO[]> ListFoldersAsync(string loginContextId, int workgroupId, int folderId) {
            return base.Channel.ListFoldersAsync(loginContextId, workgroupId, folderId);
        }
        
        public FolderDTO GetFolder(string loginContextId, int folderId) {
            return base.Channel.GetFolder(loginContextId, folderId);
        }
        
        public System.Threading.Tasks.Task<FolderDTO> GetFolderAsync(string loginContextId, int folderId) {
            return base.Channel.GetFolderAsync(loginContextId, folderId);
        }
        
        public FolderDTO[] GetFolderPath(string loginContextId, int folderId) {
            return base.Channel.GetFolderPath(loginContextId, folderId);
        }
        
        public System.Threading.Tasks.Task<FolderDTO[]> GetFolderPathAsync(string loginContextId, int folderId) {
            return base.Channel.GetFolderPathAsync(loginContextId, folderId);
        }
        
        public int SaveFolder(string loginContextId, FolderDTO dto) {
            return base.Channel.SaveFolder(loginContextId, dto);
        }
        
        public System.Threading.Tasks.Task<int> SaveFolderAsync(string loginContextId, FolderDTO dto) {
            return base.Channel.SaveFolderAsync(loginContextId, dto);
        }
        
        public void DeleteFolder(string loginContextId, int folderId) {
            base.Channel.DeleteFolder(loginContextId, folderId);
        }
        
        public System.Threading.Tasks.Task DeleteFolderAsync(string loginContextId, int folderId) {
            return base.Channel.DeleteFolderAsync(loginContextId, folderId);
        }
        
        public int SaveReview(string loginContextId, ReviewDTO dto) {
            return base.Channel.SaveReview(loginContextId, dto);
        }
        
        public System.Threading.Tasks.Task<int> SaveReviewAsync(string loginContextId, ReviewDTO dto) {
            return base.Channel.SaveReviewAsync(loginContextId, dto);
        }
        
        public ReviewDTO GetSearchReview(string loginContextId, int reviewId, int workgroupId) {
            return base.Channel.GetSearchReview(loginContextId, reviewId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<ReviewDTO> GetSearchReviewAsync(string loginContextId, int reviewId, int workgroupId) {
            return base.Channel.GetSearchReviewAsync(loginContextId, reviewId, workgroupId);
        }
        
        public ReviewDTO GetReview(string loginContextId, int reviewId) {
            return base.Channel.GetReview(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<ReviewDTO> GetReviewAsync(string loginContextId, int reviewId) {
            return base.Channel.GetReviewAsync(loginContextId, reviewId);
        }
        
        public ReviewDTO[] ListReviews(string loginContextId, ListReviewDTO listReviewDto) {
            return base.Channel.ListReviews(loginContextId, listReviewDto);
        }
        
        public System.Threading.Tasks.Task<ReviewDTO[]> ListReviewsAsync(string loginContextId, ListReviewDTO listReviewDto) {
            return base.Channel.ListReviewsAsync(loginContextId, listReviewDto);
        }
        
        public ReviewDTO[] ListChildReviews(string loginContextId, int reviewId, bool includeDeleted) {
            return base.Channel.ListChildReviews(loginContextId, reviewId, includeDeleted);
        }
        
        public System.Threading.Tasks.Task<ReviewDTO[]> ListChildReviewsAsync(string loginContextId, int reviewId, bool includeDeleted) {
            return base.Channel.ListChildReviewsAsync(loginContextId, reviewId, includeDeleted);
        }
        
        public int SaveSubReview(string loginContextId, int reviewId, int subReviewWorkgroupId) {
            return base.Channel.SaveSubReview(loginContextId, reviewId, subReviewWorkgroupId);
        }
        
        public System.Threading.Tasks.Task<int> SaveSubReviewAsync(string loginContextId, int reviewId, int subReviewWorkgroupId) {
            return base.Channel.SaveSubReviewAsync(loginContextId, reviewId, subReviewWorkgroupId);
        }
        
        public void DeleteReview(string loginContextId, int reviewId) {
            base.Channel.DeleteReview(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task DeleteReviewAsync(string loginContextId, int reviewId) {
            return base.Channel.DeleteReviewAsync(loginContextId, reviewId);
        }
        
        public void RestoreReview(string loginContextId, int reviewId) {
            base.Channel.RestoreReview(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task RestoreReviewAsync(string loginContextId, int reviewId) {
            return base.Channel.RestoreReviewAsync(loginContextId, reviewId);
        }
        
        public void SendReconciliationEmails(string loginContextId, int reviewId) {
            base.Channel.SendReconciliationEmails(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task SendReconciliationEmailsAsync(string loginContextId, int reviewId) {
            return base.Channel.SendReconciliationEmailsAsync(loginContextId, reviewId);
        }
        
        public string ChangeReviewOwner(string loginContextId, int reviewId, int newOwnerId) {
            return base.Channel.ChangeReviewOwner(loginContextId, reviewId, newOwnerId);
        }
        
        public System.Threading.Tasks.Task<string> ChangeReviewOwnerAsync(string loginContextId, int reviewId, int newOwnerId) {
            return base.Channel.ChangeReviewOwnerAsync(loginContextId, reviewId, newOwnerId);
        }
        
        public int CreateDiffDocument(string loginContextId, int oldDocumentId, int newDocumentId) {
            return base.Channel.CreateDiffDocument(loginContextId, oldDocumentId, newDocumentId);
        }
        
        public System.Threading.Tasks.Task<int> CreateDiffDocumentAsync(string loginContextId, int oldDocumentId, int newDocumentId) {
            return base.Channel.CreateDiffDocumentAsync(loginContextId, oldDocumentId, newDocumentId);
        }
        
        public void SaveAutoLink(string loginContextId, int reviewId, int linkedReviewId) {
            base.Channel.SaveAutoLink(loginContextId, reviewId, linkedReviewId);
        }
        
        public System.Threading.Tasks.Task SaveAutoLinkAsync(string loginContextId, int reviewId, int linkedReviewId) {
            return base.Channel.SaveAutoLinkAsync(loginContextId, reviewId, linkedReviewId);
        }
        
        public int GetAutoLink(string loginContextId, int reviewId) {
            return base.Channel.GetAutoLink(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<int> GetAutoLinkAsync(string loginContextId, int reviewId) {
            return base.Channel.GetAutoLinkAsync(loginContextId, reviewId);
        }
        
        public bool SaveReviewDocSequence(string loginContextId, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO) {
            return base.Channel.SaveReviewDocSequence(loginContextId, reviewId, lstDocumentSequenceDTO);
        }
        
        public System.Threading.Tasks.Task<bool> SaveReviewDocSequenceAsync(string loginContextId, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO) {
            return base.Channel.SaveReviewDocSequenceAsync(loginContextId, reviewId, lstDocumentSequenceDTO);
        }
        
        public int SaveDocument(string loginContextId, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents) {
            return base.Channel.SaveDocument(loginContextId, documentDto, reviewDocumentDto, fileContents);
        }
        
        public System.Threading.Tasks.Task<int> SaveDocumentAsync(string loginContextId, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents) {
            return base.Channel.SaveDocumentAsync(loginContextId, documentDto, reviewDocumentDto, fileContents);
        }
        
        public int SaveCommentAttachment(string loginContextId, DocumentDTO documentDto, FileContentDTO[] fileContents) {
            return base.Channel.SaveCommentAttachment(loginContextId, documentDto, fileContents);
        }
        
        public System.Threading.Tasks.Task<int> SaveCommentAttachmentAsync(string loginContextId, DocumentDTO documentDto, FileContentDTO[] fileContents) {
            return base.Channel.SaveCommentAttachmentAsync(loginContextId, documentDto, fileContents);
        }
        
        public void DeleteDocument(string loginContextId, int documentId) {
            base.Channel.DeleteDocument(loginContextId, documentId);
        }
        
        public System.Threading.Tasks.Task DeleteDocumentAsync(string loginContextId, int documentId) {
            return base.Channel.DeleteDocumentAsync(loginContextId, documentId);
        }
        
        public void DeleteReviewDocument(string loginContextId, int reviewId, int documentId) {
            base.Channel.DeleteReviewDocument(loginContextId, reviewId, documentId);
        }
        
        public System.Threading.Tasks.Task DeleteReviewDocumentAsync(string loginContextId, int reviewId, int documentId) {
            return base.Channel.DeleteReviewDocumentAsync(loginContextId, reviewId, documentId);
        }
        
        public DocumentDTO GetDocument(string loginContextId, int documentId) {
            return base.Channel.GetDocument(loginContextId, documentId);
        }
        
        public System.Threading.Tasks.Task<DocumentDTO> GetDocumentAsync(string loginContextId, int documentId) {
            return base.Channel.GetDocumentAsync(loginContextId, documentId);
        }
        
        public DocumentDTO GetDocument2(string loginContextId, int documentId, int reviewId) {
            return base.Channel.GetDocument2(loginContextId, documentId, reviewId);
        }
        
        public System.Threading.Tasks.Task<DocumentDTO> GetDocument2Async(string loginContextId, int documentId, int reviewId) {
            return base.Channel.GetDocument2Async(loginContextId, documentId, reviewId);
        }
        
        public ReviewDocumentDTO GetReviewDocument(string loginContextId, int reviewId, int documentId) {
            return base.Channel.GetReviewDocument(loginContextId, reviewId, documentId);
        }
        
        public System.Threading.Tasks.Task<ReviewDocumentDTO> GetReviewDocumentAsync(string loginContextId, int reviewId, int documentId) {
            return base.Channel.GetReviewDocumentAsync(loginContextId, reviewId, documentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDocumentContentsResponse TaraWSSoap.GetDocumentContents(GetDocumentContentsRequest request) {
            return base.Channel.GetDocumentContents(request);
        }
        
        public byte[] GetDocumentContents(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO) {
            GetDocumentContentsRequest inValue = new GetDocumentContentsRequest();
            inValue.loginContextId = loginContextId;
            inValue.docMarkUpParamsDTO = docMarkUpParamsDTO;
            GetDocumentContentsResponse retVal = ((TaraWSSoap)(this)).GetDocumentContents(inValue);
            return retVal.GetDocumentContentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDocumentContentsResponse> TaraWSSoap.GetDocumentContentsAsync(GetDocumentContentsRequest request) {
            return base.Channel.GetDocumentContentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetDocumentContentsResponse> GetDocumentContentsAsync(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO) {
            GetDocumentContentsRequest inValue = new GetDocumentContentsRequest();
            inValue.loginContextId = loginContextId;
            inValue.docMarkUpParamsDTO = docMarkUpParamsDTO;
            return ((TaraWSSoap)(this)).GetDocumentContentsAsync(inValue);
        }
        
        public bool isPdfDocumentWithMap(string loginContextId, string formatName, int documentId, int modificationCount) {
            return base.Channel.isPdfDocumentWithMap(loginContextId, formatName, documentId, modificationCount);
        }
        
        public System.Threading.Tasks.Task<bool> isPdfDocumentWithMapAsync(string loginContextId, string formatName, int documentId, int modificationCount) {
            return base.Channel.isPdfDocumentWithMapAsync(loginContextId, formatName, documentId, modificationCount);
        }
        
        public EditVersionDTO GetEditVersion(string loginContextId, int editVersionId) {
            return base.Channel.GetEditVersion(loginContextId, editVersionId);
        }
        
        public System.Threading.Tasks.Task<EditVersionDTO> GetEditVersionAsync(string loginContextId, int editVersionId) {
            return base.Channel.GetEditVersionAsync(loginContextId, editVersionId);
        }
        
        public EditVersionDTO ProcessEditVersion(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName) {
            return base.Channel.ProcessEditVersion(loginContextId, editId, editVersionId, status, xdoc, fileName);
        }
        
        public System.Threading.Tasks.Task<EditVersionDTO> ProcessEditVersionAsync(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName) {
            return base.Channel.ProcessEditVersionAsync(loginContextId, editId, editVersionId, status, xdoc, fileName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetShortReconReportAsWordResponse TaraWSSoap.GetShortReconReportAsWord(GetShortReconReportAsWordRequest request) {
            return base.Channel.GetShortReconReportAsWord(request);
        }
        
        public byte[] GetShortReconReportAsWord(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            GetShortReconReportAsWordRequest inValue = new GetShortReconReportAsWordRequest();
            inValue.loginContextId = loginContextId;
            inValue.commentSelection = commentSelection;
            inValue.reviewId = reviewId;
            inValue.supportRichText = supportRichText;
            inValue.paramDto = paramDto;
            GetShortReconReportAsWordResponse retVal = ((TaraWSSoap)(this)).GetShortReconReportAsWord(inValue);
            return retVal.GetShortReconReportAsWordResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetShortReconReportAsWordResponse> TaraWSSoap.GetShortReconReportAsWordAsync(GetShortReconReportAsWordRequest request) {
            return base.Channel.GetShortReconReportAsWordAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetShortReconReportAsWordResponse> GetShortReconReportAsWordAsync(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            GetShortReconReportAsWordRequest inValue = new GetShortReconReportAsWordRequest();
            inValue.loginContextId = loginContextId;
            inValue.commentSelection = commentSelection;
            inValue.reviewId = reviewId;
            inValue.supportRichText = supportRichText;
            inValue.paramDto = paramDto;
            return ((TaraWSSoap)(this)).GetShortReconReportAsWordAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReconReportAsWordResponse TaraWSSoap.GetReconReportAsWord(GetReconReportAsWordRequest request) {
            return base.Channel.GetReconReportAsWord(request);
        }
        
        public byte[] GetReconReportAsWord(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            GetReconReportAsWordRequest inValue = new GetReconReportAsWordRequest();
            inValue.loginContextId = loginContextId;
            inValue.commentSelection = commentSelection;
            inValue.reviewId = reviewId;
            inValue.supportRichText = supportRichText;
            inValue.paramDto = paramDto;
            GetReconReportAsWordResponse retVal = ((TaraWSSoap)(this)).GetReconReportAsWord(inValue);
            return retVal.GetReconReportAsWordResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetReconReportAsWordResponse> TaraWSSoap.GetReconReportAsWordAsync(GetReconReportAsWordRequest request) {
            return base.Channel.GetReconReportAsWordAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetReconReportAsWordResponse> GetReconReportAsWordAsync(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            GetReconReportAsWordRequest inValue = new GetReconReportAsWordRequest();
            inValue.loginContextId = loginContextId;
            inValue.commentSelection = commentSelection;
            inValue.reviewId = reviewId;
            inValue.supportRichText = supportRichText;
            inValue.paramDto = paramDto;
            return ((TaraWSSoap)(this)).GetReconReportAsWordAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReconReportAsWordDocumentContentsResponse TaraWSSoap.GetReconReportAsWordDocumentContents(GetReconReportAsWordDocumentContentsRequest request) {
            return base.Channel.GetReconReportAsWordDocumentContents(request);
        }
        
        public byte[] GetReconReportAsWordDocumentContents(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, bool supportRichText, System.Xml.XmlElement summaryEl, System.Xml.XmlElement reportParamEL) {
            GetReconReportAsWordDocumentContentsRequest inValue = new GetReconReportAsWordDocumentContentsRequest();
            inValue.loginContextId = loginContextId;
            inValue.docMarkUpParamsDTO = docMarkUpParamsDTO;
            inValue.supportRichText = supportRichText;
            inValue.summaryEl = summaryEl;
            inValue.reportParamEL = reportParamEL;
            GetReconReportAsWordDocumentContentsResponse retVal = ((TaraWSSoap)(this)).GetReconReportAsWordDocumentContents(inValue);
            return retVal.GetReconReportAsWordDocumentContentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetReconReportAsWordDocumentContentsResponse> TaraWSSoap.GetReconReportAsWordDocumentContentsAsync(GetReconReportAsWordDocumentContentsRequest request) {
            return base.Channel.GetReconReportAsWordDocumentContentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetReconReportAsWordDocumentContentsResponse> GetReconReportAsWordDocumentContentsAsync(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, bool supportRichText, System.Xml.XmlElement summaryEl, System.Xml.XmlElement reportParamEL) {
            GetReconReportAsWordDocumentContentsRequest inValue = new GetReconReportAsWordDocumentContentsRequest();
            inValue.loginContextId = loginContextId;
            inValue.docMarkUpParamsDTO = docMarkUpParamsDTO;
            inValue.supportRichText = supportRichText;
            inValue.summaryEl = summaryEl;
            inValue.reportParamEL = reportParamEL;
            return ((TaraWSSoap)(this)).GetReconReportAsWordDocumentContentsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReconReportAsWordDocumentContents21 TaraWSSoap.GetReconReportAsWordDocumentContents1(GetReconReportAsWordDocumentContents2 request) {
            return base.Channel.GetReconReportAsWordDocumentContents1(request);
        }
        
        public byte[] GetReconReportAsWordDocumentContents1(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, bool supportRichText, bool isShortReport, System.Xml.XmlElement summaryEl, System.Xml.XmlElement reportParamEL) {
            GetReconReportAsWordDocumentContents2 inValue = new GetReconReportAsWordDocumentContents2();
            inValue.loginContextId = loginContextId;
            inValue.docMarkUpParamsDTO = docMarkUpParamsDTO;
            inValue.supportRichText = supportRichText;
            inValue.isShortReport = isShortReport;
            inValue.summaryEl = summaryEl;
            inValue.reportParamEL = reportParamEL;
            GetReconReportAsWordDocumentContents21 retVal = ((TaraWSSoap)(this)).GetReconReportAsWordDocumentContents1(inValue);
            return retVal.GetReconReportAsWordDocumentContents2Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetReconReportAsWordDocumentContents21> TaraWSSoap.GetReconReportAsWordDocumentContents1Async(GetReconReportAsWordDocumentContents2 request) {
            return base.Channel.GetReconReportAsWordDocumentContents1Async(request);
        }
        
        public System.Threading.Tasks.Task<GetReconReportAsWordDocumentContents21> GetReconReportAsWordDocumentContents1Async(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, bool supportRichText, bool isShortReport, System.Xml.XmlElement summaryEl, System.Xml.XmlElement reportParamEL) {
            GetReconReportAsWordDocumentContents2 inValue = new GetReconReportAsWordDocumentContents2();
            inValue.loginContextId = loginContextId;
            inValue.docMarkUpParamsDTO = docMarkUpParamsDTO;
            inValue.supportRichText = supportRichText;
            inValue.isShortReport = isShortReport;
            inValue.summaryEl = summaryEl;
            inValue.reportParamEL = reportParamEL;
            return ((TaraWSSoap)(this)).GetReconReportAsWordDocumentContents1Async(inValue);
        }
        
        public ReviewDocumentDTO[] ListReviewDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            return base.Channel.ListReviewDocuments(loginContextId, reviewId, includeReferenceOnly, includeNonPrepared);
        }
        
        public System.Threading.Tasks.Task<ReviewDocumentDTO[]> ListReviewDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            return base.Channel.ListReviewDocumentsAsync(loginContextId, reviewId, includeReferenceOnly, includeNonPrepared);
        }
        
        public ReviewDocumentDTO[] ListReviewDocumentsForDocument(string loginContextId, int documentId) {
            return base.Channel.ListReviewDocumentsForDocument(loginContextId, documentId);
        }
        
        public System.Threading.Tasks.Task<ReviewDocumentDTO[]> ListReviewDocumentsForDocumentAsync(string loginContextId, int documentId) {
            return base.Channel.ListReviewDocumentsForDocumentAsync(loginContextId, documentId);
        }
        
        public ReviewDocumentDTO[] ListReviewDocumentsForCloning(string loginContextId, int reviewId) {
            return base.Channel.ListReviewDocumentsForCloning(loginContextId, reviewId);
        }
        
        public System.Threading.Tasks.Task<ReviewDocumentDTO[]> ListReviewDocumentsForCloningAsync(string loginContextId, int reviewId) {
            return base.Channel.ListReviewDocumentsForCloningAsync(loginContextId, reviewId);
        }
        
        public DocumentDTO[] ListDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            return base.Channel.ListDocuments(loginContextId, reviewId, includeReferenceOnly, includeNonPrepared);
        }
        
        public System.Threading.Tasks.Task<DocumentDTO[]> ListDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            return base.Channel.ListDocumentsAsync(loginContextId, reviewId, includeReferenceOnly, includeNonPrepared);
        }
        
        public DocumentDTO[] ListDocuments1(string loginContextId, int workgroupId, int folderId) {
            return base.Channel.ListDocuments1(loginContextId, workgroupId, folderId);
        }
        
        public System.Threading.Tasks.Task<DocumentDTO[]> ListDocuments1Async(string loginContextId, int workgroupId, int folderId) {
            return base.Channel.ListDocuments1Async(loginContextId, workgroupId, folderId);
        }
        
        public System.Xml.XmlElement GetTableOfContents(string loginContextId, int documentid, int reviewId) {
            return base.Channel.GetTableOfContents(loginContextId, documentid, reviewId);
        }
        
        public System.Threading.Tasks.Task<System.Xml.XmlElement> GetTableOfContentsAsync(string loginContextId, int documentid, int reviewId) {
            return base.Channel.GetTableOfContentsAsync(loginContextId, documentid, reviewId);
        }
        
        public FileContentDTO GetImageFromDocument(string loginContextId, int documentId, int modificationCount, string imageId) {
            return base.Channel.GetImageFromDocument(loginContextId, documentId, modificationCount, imageId);
        }
        
        public System.Threading.Tasks.Task<FileContentDTO> GetImageFromDocumentAsync(string loginContextId, int documentId, int modificationCount, string imageId) {
            return base.Channel.GetImageFromDocumentAsync(loginContextId, documentId, modificationCount, imageId);
        }
        
        public string GetParagraphText(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetParagraphText(loginContextId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<string> GetParagraphTextAsync(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetParagraphTextAsync(loginContextId, documentId, paragraphId);
        }
        
        public string GetHeaderText(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetHeaderText(loginContextId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<string> GetHeaderTextAsync(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetHeaderTextAsync(loginContextId, documentId, paragraphId);
        }
        
        public string GetTitleText(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetTitleText(loginContextId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<string> GetTitleTextAsync(string loginContextId, int documentId, string paragraphId) {
            return base.Channel.GetTitleTextAsync(loginContextId, documentId, paragraphId);
        }
        
        public System.Xml.XmlElement GetReconcileReport(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted) {
            return base.Channel.GetReconcileReport(loginContextId, param, showLinks, unformatted);
        }
        
        public System.Threading.Tasks.Task<System.Xml.XmlElement> GetReconcileReportAsync(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted) {
            return base.Channel.GetReconcileReportAsync(loginContextId, param, showLinks, unformatted);
        }
        
        public System.Xml.XmlElement GenerateAuditReport(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options) {
            return base.Channel.GenerateAuditReport(loginContextId, documentId, reviewId, options);
        }
        
        public System.Threading.Tasks.Task<System.Xml.XmlElement> GenerateAuditReportAsync(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options) {
            return base.Channel.GenerateAuditReportAsync(loginContextId, documentId, reviewId, options);
        }
        
        public ParticipantDTO GetParticipant(string loginContextId, int participantId, bool includeReviewDto) {
            return base.Channel.GetParticipant(loginContextId, participantId, includeReviewDto);
        }
        
        public System.Threading.Tasks.Task<ParticipantDTO> GetParticipantAsync(string loginContextId, int participantId, bool includeReviewDto) {
            return base.Channel.GetParticipantAsync(loginContextId, participantId, includeReviewDto);
        }
        
        public ParticipantDTO GetParticipant1(string loginContextId, int reviewId, int subjectId, bool includeReviewDto) {
            return base.Channel.GetParticipant1(loginContextId, reviewId, subjectId, includeReviewDto);
        }
        
        public System.Threading.Tasks.Task<ParticipantDTO> GetParticipant1Async(string loginContextId, int reviewId, int subjectId, bool includeReviewDto) {
            return base.Channel.GetParticipant1Async(loginContextId, reviewId, subjectId, includeReviewDto);
        }
        
        public ParticipantDTO[] ListParticipants(string loginContextId, int reviewId, bool includeSubjectDto) {
            return base.Channel.ListParticipants(loginContextId, reviewId, includeSubjectDto);
        }
        
        public System.Threading.Tasks.Task<ParticipantDTO[]> ListParticipantsAsync(string loginContextId, int reviewId, bool includeSubjectDto) {
            return base.Channel.ListParticipantsAsync(loginContextId, reviewId, includeSubjectDto);
        }
        
        public ParticipantDTO[] ListParticipantsBySubject(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto) {
            return base.Channel.ListParticipantsBySubject(loginContextId, listParticipantParamsDto);
        }
        
        public System.Threading.Tasks.Task<ParticipantDTO[]> ListParticipantsBySubjectAsync(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto) {
            return base.Channel.ListParticipantsBySubjectAsync(loginContextId, listParticipantParamsDto);
        }
        
        public ParticipantDTO[] ListParticipantsParagraphWatch(string loginContextId, int reviewId, int documentId, string paragraphId) {
            return base.Channel.ListParticipantsParagraphWatch(loginContextId, reviewId, documentId, paragraphId);
        }
        
        public System.Threading.Tasks.Task<ParticipantDTO[]> ListParticipantsParagraphWatchAsync(string loginContextId, int reviewId, int documentId, string paragraphId) {
            return base.Channel.ListParticipantsParagraphWatchAsync(loginContextId, reviewId, documentId, paragraphId);
        }
        
        public int SaveParticipant(string loginContextId, ParticipantDTO participantDto) {
            return base.Channel.SaveParticipant(loginContextId, participantDto);
        }
        
        public System.Threading.Tasks.Task<int> SaveParticipantAsync(string loginContextId, ParticipantDTO participantDto) {
            return base.Channel.SaveParticipantAsync(loginContextId, participantDto);
        }
        
        public void DeleteParticipant(string loginContextId, int participantId) {
            base.Channel.DeleteParticipant(loginContextId, participantId);
        }
        
        public System.Threading.Tasks.Task DeleteParticipantAsync(string loginContextId, int participantId) {
            return base.Channel.DeleteParticipantAsync(loginContextId, participantId);
        }
        
        public int GetParticipantsSubReviewCountByReviewId(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview) {
            return base.Channel.GetParticipantsSubReviewCountByReviewId(loginContextId, subjectId, reviewId, excludeCompletedReview);
        }
        
        public System.Threading.Tasks.Task<int> GetParticipantsSubReviewCountByReviewIdAsync(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview) {
            return base.Channel.GetParticipantsSubReviewCountByReviewIdAsync(loginContextId, subjectId, reviewId, excludeCompletedReview);
        }
        
        public DistListDTO[] ListDistLists(string loginContextId, int workgroupId, int subjectId) {
            return base.Channel.ListDistLists(loginContextId, workgroupId, subjectId);
        }
        
        public System.Threading.Tasks.Task<DistListDTO[]> ListDistListsAsync(string loginContextId, int workgroupId, int subjectId) {
            return base.Channel.ListDistListsAsync(loginContextId, workgroupId, subjectId);
        }
        
        public DistListDTO[] ListDistLists1(string loginContextId, int workgroupId) {
            return base.Channel.ListDistLists1(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<DistListDTO[]> ListDistLists1Async(string loginContextId, int workgroupId) {
            return base.Channel.ListDistLists1Async(loginContextId, workgroupId);
        }
        
        public DistListDTO[] ListAllDistLists(string loginContextId) {
            return base.Channel.ListAllDistLists(loginContextId);
        }
        
        public System.Threading.Tasks.Task<DistListDTO[]> ListAllDistListsAsync(string loginContextId) {
            return base.Channel.ListAllDistListsAsync(loginContextId);
        }
        
        public DistListDTO[] ListAllDistLists2(string loginContextId, int workgroupId) {
            return base.Channel.ListAllDistLists2(loginContextId, workgroupId);
        }
        
        public System.Threading.Tasks.Task<DistListDTO[]> ListAllDistLists2Async(string loginContextId, int workgroupId) {
            return base.Channel.ListAllDistLists2Async(loginContextId, workgroupId);
        }
        
        public DistListDTO GetDistList(string loginContextId, int distlistid) {
            return base.Channel.GetDistList(loginContextId, distlistid);
        }
        
        public System.Threading.Tasks.Task<DistListDTO> GetDistListAsync(string loginContextId, int distlistid) {
            return base.Channel.GetDistListAsync(loginContextId, distlistid);
        }
        
        public int SaveDistList(string loginContextId, DistListDTO dto) {
            return base.Channel.SaveDistList(loginContextId, dto);
        }
        
        public System.Threading.Tasks.Task<int> SaveDistListAsync(string loginContextId, DistListDTO dto) {
            return base.Channel.SaveDistListAsync(loginContextId, dto);
        }
        
        public void DeleteDistListEntry(string loginContextId, int objectid) {
            base.Channel.DeleteDistListEntry(loginContextId, objectid);
        }
        
        public System.Threading.Tasks.Task DeleteDistListEntryAsync(string loginContextId, int objectid) {
            return base.Channel.DeleteDistListEntryAsync(loginContextId, objectid);
        }
        
        public void DeleteDistList(string loginContextId, int objectid) {
            base.Channel.DeleteDistList(loginContextId, objectid);
        }
        
        public System.Threading.Tasks.Task DeleteDistListAsync(string loginContextId, int objectid) {
            return base.Channel.DeleteDistListAsync(loginContextId, objectid);
        }
        
        public DistEntryDTO[] ListDistEntries(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers) {
            return base.Channel.ListDistEntries(loginContextId, distListId, workgroupId, showInactiveUsers);
        }
        
        public System.Threading.Tasks.Task<DistEntryDTO[]> ListDistEntriesAsync(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers) {
            return base.Channel.ListDistEntriesAsync(loginContextId, distListId, workgroupId, showInactiveUsers);
        }
        
        public DistEntryDTO[] ListDistEntries1(string loginContextId, string searchString, int workgroupId) {
            return base.Channel.ListDistEntries1(loginContextId, searchString, workgroupId);
        }
        
        public System.Threading.Tasks.Task<DistEntryDTO[]> ListDistEntries1Async(string loginContextId, string searchString, int workgroupId) {
            return base.Channel.ListDistEntries1Async(loginContextId, searchString, workgroupId);
        }
        
        public void SaveDistListEntries(string loginContextId, int distListId, DistEntryDTO[] dedto) {
            base.Channel.SaveDistListEntries(loginContextId, distListId, dedto);
        }
        
        public System.Threading.Tasks.Task SaveDistListEntriesAsync(string loginContextId, int distListId, DistEntryDTO[] dedto) {
            return base.Channel.SaveDistListEntriesAsync(loginContextId, distListId, dedto);
        }
        
        public void EnableTrustedClient(string accessKey, string loginContextId) {
            base.Channel.EnableTrustedClient(accessKey, loginContextId);
        }
        
        public System.Threading.Tasks.Task EnableTrustedClientAsync(string accessKey, string loginContextId) {
            return base.Channel.EnableTrustedClientAsync(accessKey, loginContextId);
        }
    }
}
