namespace AuthLib.TaraWS {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://selnomex.com/tara/taraws", ConfigurationName="TaraWS.TaraWSSoap")]
    public interface TaraWSSoap
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWordML2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaveWordML2(string loginContextId, string documentId, string editId, FileContentDTO fc, string status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWordML2", ReplyAction="*")]
        System.Threading.Tasks.Task<string> SaveWordML2Async(string loginContextId, string documentId, string editId, FileContentDTO fc, string status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetEdit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditDTO GetEdit(string loginContextId, int editId, string zoneType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetEdit", ReplyAction="*")]
        System.Threading.Tasks.Task<EditDTO> GetEditAsync(string loginContextId, int editId, string zoneType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSmartEditRange", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditDTO GetSmartEditRange(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSmartEditRange", ReplyAction="*")]
        System.Threading.Tasks.Task<EditDTO> GetSmartEditRangeAsync(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateSmartEditRange", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool ValidateSmartEditRange(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateSmartEditRange", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> ValidateSmartEditRangeAsync(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExcelResultText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CellDTO GetExcelResultText(string loginContextId, int documentId, int modificationCount, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExcelResultText", ReplyAction="*")]
        System.Threading.Tasks.Task<CellDTO> GetExcelResultTextAsync(string loginContextId, int documentId, int modificationCount, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExistingRange", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetExistingRange(string loginContextId, int documentId, EditDTO edit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExistingRange", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> GetExistingRangeAsync(string loginContextId, int documentId, EditDTO edit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEdits", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditDTO[] ListEdits(string loginContextId, ListEditDTO listEditDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEdits", ReplyAction="*")]
        System.Threading.Tasks.Task<EditDTO[]> ListEditsAsync(string loginContextId, ListEditDTO listEditDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEditRole", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditDTO[] ListEditRole(string loginContextId, ListEditDTO listEditDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEditRole", ReplyAction="*")]
        System.Threading.Tasks.Task<EditDTO[]> ListEditRoleAsync(string loginContextId, ListEditDTO listEditDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEditVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditVersionDTO[] ListEditVersions(string loginContextId, ListEditVersionDTO listEditVersionDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEditVersions", ReplyAction="*")]
        System.Threading.Tasks.Task<EditVersionDTO[]> ListEditVersionsAsync(string loginContextId, ListEditVersionDTO listEditVersionDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEditHistory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditHistoryDTO[] ListEditHistory(string loginContextId, int reviewId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEditHistory", ReplyAction="*")]
        System.Threading.Tasks.Task<EditHistoryDTO[]> ListEditHistoryAsync(string loginContextId, int reviewId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEdit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveEdit(string loginContextId, EditDTO editDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEdit", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveEditAsync(string loginContextId, EditDTO editDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEdit1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveEdit1(string loginContextId, EditDTO editDto, bool existingContributor);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEdit1", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveEdit1Async(string loginContextId, EditDTO editDto, bool existingContributor);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEditVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveEditVersion(string loginContextId, EditVersionDTO EditVersionDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEditVersion", ReplyAction="*")]
        System.Threading.Tasks.Task SaveEditVersionAsync(string loginContextId, EditVersionDTO EditVersionDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteEditVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteEditVersion(string loginContextId, int editVersionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteEditVersion", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteEditVersionAsync(string loginContextId, int editVersionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteEdit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteEdit(string loginContextId, int editId, string zoneType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteEdit", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteEditAsync(string loginContextId, int editId, string zoneType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HandleEditZoneStatusChange", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void HandleEditZoneStatusChange(string loginContextId, int reviewId, string zoneType, string zoneStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HandleEditZoneStatusChange", ReplyAction="*")]
        System.Threading.Tasks.Task HandleEditZoneStatusChangeAsync(string loginContextId, int reviewId, string zoneType, string zoneStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CopyReviewZones", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void CopyReviewZones(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CopyReviewZones", ReplyAction="*")]
        System.Threading.Tasks.Task CopyReviewZonesAsync(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveBookmark", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveBookmark(string loginContextId, BookmarkDTO bookmarkDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveBookmark", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveBookmarkAsync(string loginContextId, BookmarkDTO bookmarkDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetBookmark", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BookmarkDTO GetBookmark(string loginContextId, int bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetBookmark", ReplyAction="*")]
        System.Threading.Tasks.Task<BookmarkDTO> GetBookmarkAsync(string loginContextId, int bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteBookmark", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteBookmark(string loginContextId, int bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteBookmark", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteBookmarkAsync(string loginContextId, int bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListBookmarks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BookmarkDTO[] ListBookmarks(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListBookmarks", ReplyAction="*")]
        System.Threading.Tasks.Task<BookmarkDTO[]> ListBookmarksAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListBookmarkHistory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BookmarkDTO[] ListBookmarkHistory(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListBookmarkHistory", ReplyAction="*")]
        System.Threading.Tasks.Task<BookmarkDTO[]> ListBookmarkHistoryAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCultureConfig", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CultureConfigDTO GetCultureConfig(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCultureConfig", ReplyAction="*")]
        System.Threading.Tasks.Task<CultureConfigDTO> GetCultureConfigAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EmbedReviewPane", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool EmbedReviewPane(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EmbedReviewPane", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> EmbedReviewPaneAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EmbedReviewCanBeOverridden", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool EmbedReviewCanBeOverridden(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EmbedReviewCanBeOverridden", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> EmbedReviewCanBeOverriddenAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SearchReviews", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantDTO[] SearchReviews(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SearchReviews", ReplyAction="*")]
        System.Threading.Tasks.Task<ParticipantDTO[]> SearchReviewsAsync(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWarnings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetWarnings(string loginContextId, int warningType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWarnings", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetWarningsAsync(string loginContextId, int warningType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/UsesSuperUserForCheckout", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool UsesSuperUserForCheckout(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/UsesSuperUserForCheckout", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> UsesSuperUserForCheckoutAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/TransformMarkUpText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string TransformMarkUpText(string loginContextId, System.Xml.XmlNode xmlDiff);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/TransformMarkUpText", ReplyAction="*")]
        System.Threading.Tasks.Task<string> TransformMarkUpTextAsync(string loginContextId, System.Xml.XmlNode xmlDiff);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/TransformMarkUpText2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string TransformMarkUpText2(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/TransformMarkUpText2", ReplyAction="*")]
        System.Threading.Tasks.Task<string> TransformMarkUpText2Async(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/TransformMarkUpText3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string TransformMarkUpText3(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/TransformMarkUpText3", ReplyAction="*")]
        System.Threading.Tasks.Task<string> TransformMarkUpText3Async(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackType", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FeedbackTypeDTO GetFeedbackType(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackType", ReplyAction="*")]
        System.Threading.Tasks.Task<FeedbackTypeDTO> GetFeedbackTypeAsync(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackOptionList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FeedbackOptionDTO[] GetFeedbackOptionList(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackOptionList", ReplyAction="*")]
        System.Threading.Tasks.Task<FeedbackOptionDTO[]> GetFeedbackOptionListAsync(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackResultList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentDTO[] GetFeedbackResultList(string loginContextId, int reviewId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackResultList", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentDTO[]> GetFeedbackResultListAsync(string loginContextId, int reviewId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveCommentLike", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveCommentLike(string loginContextId, CommentLikeDTO commentLikeDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveCommentLike", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveCommentLikeAsync(string loginContextId, CommentLikeDTO commentLikeDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentLike", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentLikeDTO GetCommentLike(string loginContextId, int commentLikeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentLike", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentLikeDTO> GetCommentLikeAsync(string loginContextId, int commentLikeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentLikeBySubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentLikeDTO GetCommentLikeBySubject(string loginContextId, int commentId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentLikeBySubject", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentLikeDTO> GetCommentLikeBySubjectAsync(string loginContextId, int commentId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentLikes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentLikeDTO[] ListCommentLikes(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentLikes", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentLikeDTO[]> ListCommentLikesAsync(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsFlightModeFeatureLicensed", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsFlightModeFeatureLicensed(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsFlightModeFeatureLicensed", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsFlightModeFeatureLicensedAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetUserTypeRuntimePermission", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(string accessKey, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetUserTypeRuntimePermission", ReplyAction="*")]
        System.Threading.Tasks.Task<UserTypeRuntimePermissionDTO> GetUserTypeRuntimePermissionAsync(string accessKey, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsContainSubWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsContainSubWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsContainSubWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsContainSubWorkgroupAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAllWorkgroups", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] ListAllWorkgroups(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAllWorkgroups", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> ListAllWorkgroupsAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListComments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentDTO[] ListComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListComments", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentDTO[]> ListCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListPermissibleComments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentDTO[] ListPermissibleComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListPermissibleComments", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentDTO[]> ListPermissibleCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentIds", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int[] ListCommentIds(string loginContextId, int documentId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentIds", ReplyAction="*")]
        System.Threading.Tasks.Task<int[]> ListCommentIdsAsync(string loginContextId, int documentId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentHistory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentHistoryDTO[] ListCommentHistory(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentHistory", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentHistoryDTO[]> ListCommentHistoryAsync(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentHistory2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentHistoryDTO[] ListCommentHistory2(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentHistory2", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentHistoryDTO[]> ListCommentHistory2Async(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentHistoryForDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentHistoryDTO[] ListCommentHistoryForDocument(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentHistoryForDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentHistoryDTO[]> ListCommentHistoryForDocumentAsync(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentsByThreadForParagraph", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ListCommentsByThreadForParagraphResponse ListCommentsByThreadForParagraph(ListCommentsByThreadForParagraphRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentsByThreadForParagraph", ReplyAction="*")]
        System.Threading.Tasks.Task<ListCommentsByThreadForParagraphResponse> ListCommentsByThreadForParagraphAsync(ListCommentsByThreadForParagraphRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentsByThreadForDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ListCommentsByThreadForDocumentResponse ListCommentsByThreadForDocument(ListCommentsByThreadForDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListCommentsByThreadForDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<ListCommentsByThreadForDocumentResponse> ListCommentsByThreadForDocumentAsync(ListCommentsByThreadForDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParagraphCommentDetails", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParagraphCommentDetails", ReplyAction="*")]
        System.Threading.Tasks.Task<ParagraphCommentDetailsDTO[]> GetParagraphCommentDetailsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveComment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveComment(string loginContextId, CommentDTO commentDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveComment", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveCommentAsync(string loginContextId, CommentDTO commentDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveComment2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool SaveComment2(string loginContextId, CommentDTO[] lstCommentDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveComment2", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> SaveComment2Async(string loginContextId, CommentDTO[] lstCommentDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateComment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OfflineReviewCommentSyncError ValidateComment(string loginContextId, CommentDTO[] lstCommentDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateComment", ReplyAction="*")]
        System.Threading.Tasks.Task<OfflineReviewCommentSyncError> ValidateCommentAsync(string loginContextId, CommentDTO[] lstCommentDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CopyReviewComments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void CopyReviewComments(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CopyReviewComments", ReplyAction="*")]
        System.Threading.Tasks.Task CopyReviewCommentsAsync(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteComment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteComment(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteComment", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteCommentAsync(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetComment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentDTO GetComment(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetComment", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentDTO> GetCommentAsync(string loginContextId, int commentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentStats", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CommentStatsDTO[] GetCommentStats(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentStats", ReplyAction="*")]
        System.Threading.Tasks.Task<CommentStatsDTO[]> GetCommentStatsAsync(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasParticipantRight", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasParticipantRight(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasParticipantRight", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasParticipantRightAsync(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasParticipantRight1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasParticipantRight1(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasParticipantRight1", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasParticipantRight1Async(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsReviewOwner", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsReviewOwner(string loginContextId, int reviewId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsReviewOwner", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsReviewOwnerAsync(string loginContextId, int reviewId, int subjectId);

        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasRequiredPermission", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasRequiredPermission(string loginContextId, string PermissionType, string Role, string RequiredRight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasRequiredPermission", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasRequiredPermissionAsync(string loginContextId, string PermissionType, string Role, string RequiredRight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasRequiredPermission1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasRequiredPermission1(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasRequiredPermission1", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasRequiredPermission1Async(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasTakeControlOfReviewRight", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasTakeControlOfReviewRight(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasTakeControlOfReviewRight", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasTakeControlOfReviewRightAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SubjectInWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool SubjectInWorkgroup(string loginContextId, SubjectDTO subjectDto, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SubjectInWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> SubjectInWorkgroupAsync(string loginContextId, SubjectDTO subjectDto, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupsForSubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] ListWorkgroupsForSubject(string loginContextId, int subjectId, string workgroupPermission, bool includeMember);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupsForSubject", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> ListWorkgroupsForSubjectAsync(string loginContextId, int subjectId, string workgroupPermission, bool includeMember);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupsForSubject1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] ListWorkgroupsForSubject1(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupsForSubject1", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> ListWorkgroupsForSubject1Async(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupsVisibleForSubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] ListWorkgroupsVisibleForSubject(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupsVisibleForSubject", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> ListWorkgroupsVisibleForSubjectAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupMember", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupMemberDTO GetWorkgroupMember(string loginContextId, int workgroupMemberId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupMember", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupMemberDTO> GetWorkgroupMemberAsync(string loginContextId, int workgroupMemberId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupRoleForSubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetWorkgroupRoleForSubject(string loginContextId, int subjectId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupRoleForSubject", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetWorkgroupRoleForSubjectAsync(string loginContextId, int subjectId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupMembers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupMemberDTO[] ListWorkgroupMembers(string loginContextId, int workgroupId, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupMembers", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupMemberDTO[]> ListWorkgroupMembersAsync(string loginContextId, int workgroupId, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupMembers1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupMemberDTO[] ListWorkgroupMembers1(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListWorkgroupMembers1", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupMemberDTO[]> ListWorkgroupMembers1Async(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveWorkgroup(string loginContextId, WorkgroupDTO ddto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveWorkgroupAsync(string loginContextId, WorkgroupDTO ddto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO GetWorkgroup(string loginContextId, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO> GetWorkgroupAsync(string loginContextId, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupAncestors", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] GetWorkgroupAncestors(string loginContextId, int workgroupId, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupAncestors", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> GetWorkgroupAncestorsAsync(string loginContextId, int workgroupId, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupDescendents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] GetWorkgroupDescendents(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupDescendents", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> GetWorkgroupDescendentsAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupByName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO GetWorkgroupByName(string loginContextId, string workgroupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupByName", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO> GetWorkgroupByNameAsync(string loginContextId, string workgroupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetChildTaskgroupByName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO GetChildTaskgroupByName(string loginContextId, int workgroupId, string workgroupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetChildTaskgroupByName", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO> GetChildTaskgroupByNameAsync(string loginContextId, int workgroupId, string workgroupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteWorkgroup(string loginContextId, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteWorkgroupAsync(string loginContextId, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewEmailQueue", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EmailQueueEntryDTO[] ListReviewEmailQueue(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewEmailQueue", ReplyAction="*")]
        System.Threading.Tasks.Task<EmailQueueEntryDTO[]> ListReviewEmailQueueAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAdminEmailQueue", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EmailQueueEntryDTO[] ListAdminEmailQueue(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAdminEmailQueue", ReplyAction="*")]
        System.Threading.Tasks.Task<EmailQueueEntryDTO[]> ListAdminEmailQueueAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetEmailQueueEntry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EmailQueueEntryDTO GetEmailQueueEntry(string loginContextId, int queueEntryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetEmailQueueEntry", ReplyAction="*")]
        System.Threading.Tasks.Task<EmailQueueEntryDTO> GetEmailQueueEntryAsync(string loginContextId, int queueEntryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckReviewEmailStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CheckReviewEmailStatus(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckReviewEmailStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CheckReviewEmailStatusAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckAdminEmailStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CheckAdminEmailStatus(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckAdminEmailStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CheckAdminEmailStatusAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteEmailQueueEntry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteEmailQueueEntry(string loginContextId, int queueEntryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteEmailQueueEntry", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteEmailQueueEntryAsync(string loginContextId, int queueEntryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEmailQueueEntry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveEmailQueueEntry(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveEmailQueueEntry", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveEmailQueueEntryAsync(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendParagraphEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SendParagraphEmail(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendParagraphEmail", ReplyAction="*")]
        System.Threading.Tasks.Task SendParagraphEmailAsync(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendReviewEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SendReviewEmail(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendReviewEmail", ReplyAction="*")]
        System.Threading.Tasks.Task SendReviewEmailAsync(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SettingsDTO[] ListSettings(string loginContextId, SettingsDTO param, int minExpected, int maxExpected);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListSettings", ReplyAction="*")]
        System.Threading.Tasks.Task<SettingsDTO[]> ListSettingsAsync(string loginContextId, SettingsDTO param, int minExpected, int maxExpected);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SettingsDTO GetSettings(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSettings", ReplyAction="*")]
        System.Threading.Tasks.Task<SettingsDTO> GetSettingsAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ConfigDTO GetConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetConfiguration", ReplyAction="*")]
        System.Threading.Tasks.Task<ConfigDTO> GetConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPermittedByConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsPermittedByConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPermittedByConfiguration", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsPermittedByConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FindSetting", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SettingsDTO FindSetting(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FindSetting", ReplyAction="*")]
        System.Threading.Tasks.Task<SettingsDTO> FindSettingAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveSettings(string loginContextId, SettingsDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSettings", ReplyAction="*")]
        System.Threading.Tasks.Task SaveSettingsAsync(string loginContextId, SettingsDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSettings1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveSettings1(string loginContextId, SettingsDTO[] dtos, bool replaceAll);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSettings1", ReplyAction="*")]
        System.Threading.Tasks.Task SaveSettings1Async(string loginContextId, SettingsDTO[] dtos, bool replaceAll);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteSettings(string loginContextId, int objectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSettings", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteSettingsAsync(string loginContextId, int objectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSettings1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteSettings1(string loginContextId, string refObjectType, int refObjectId, string entryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSettings1", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteSettings1Async(string loginContextId, string refObjectType, int refObjectId, string entryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetOfflineSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SettingsDTO GetOfflineSettings(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetOfflineSettings", ReplyAction="*")]
        System.Threading.Tasks.Task<SettingsDTO> GetOfflineSettingsAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAutoRefreshRate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int GetAutoRefreshRate(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAutoRefreshRate", ReplyAction="*")]
        System.Threading.Tasks.Task<int> GetAutoRefreshRateAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanSendEmailsForReview(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForReview", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanSendEmailsForReviewAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanSendEmailsForUser(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForUser", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanSendEmailsForUserAsync(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanSendEmailsForWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanSendEmailsForWorkgroupAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForRootWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanSendEmailsForRootWorkgroup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendEmailsForRootWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanSendEmailsForRootWorkgroupAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendPasswordEmailsForRootWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanSendPasswordEmailsForRootWorkgroup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanSendPasswordEmailsForRootWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanSendPasswordEmailsForRootWorkgroupAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SupportMailAddressForRootWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SupportMailAddressForRootWorkgroup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SupportMailAddressForRootWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<string> SupportMailAddressForRootWorkgroupAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SystemMailAddressForRootWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SystemMailAddressForRootWorkgroup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SystemMailAddressForRootWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<string> SystemMailAddressForRootWorkgroupAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentCategory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetCommentCategory(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCommentCategory", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> GetCommentCategoryAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAcceptCommentReasons", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetAcceptCommentReasons(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAcceptCommentReasons", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> GetAcceptCommentReasonsAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCloseCommentReasons", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetCloseCommentReasons(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCloseCommentReasons", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> GetCloseCommentReasonsAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewActivity", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SettingsDTO[] ListReviewActivity(string loginContextId, int participantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewActivity", ReplyAction="*")]
        System.Threading.Tasks.Task<SettingsDTO[]> ListReviewActivityAsync(string loginContextId, int participantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/UpdateReviewActivity", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void UpdateReviewActivity(string loginContextId, int participantId, int activityType, System.DateTime dateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/UpdateReviewActivity", ReplyAction="*")]
        System.Threading.Tasks.Task UpdateReviewActivityAsync(string loginContextId, int participantId, int activityType, System.DateTime dateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEmailOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SettingsDTO[] ListEmailOptions(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListEmailOptions", ReplyAction="*")]
        System.Threading.Tasks.Task<SettingsDTO[]> ListEmailOptionsAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLicenseFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO GetLicenseFile(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLicenseFile", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO> GetLicenseFileAsync(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetMasterLicenseFileForSublicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO GetMasterLicenseFileForSublicense(string loginContextId, int sublicenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetMasterLicenseFileForSublicense", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO> GetMasterLicenseFileForSublicenseAsync(string loginContextId, int sublicenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ExtractLicenseFileFromXml", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO ExtractLicenseFileFromXml(string loginContextId, string licenseDetailXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ExtractLicenseFileFromXml", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO> ExtractLicenseFileFromXmlAsync(string loginContextId, string licenseDetailXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetRootLicenseFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO GetRootLicenseFile(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetRootLicenseFile", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO> GetRootLicenseFileAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsLicenseFileInGracePeriod", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsLicenseFileInGracePeriod(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsLicenseFileInGracePeriod", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsLicenseFileInGracePeriodAsync(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsLicenseFileInBlacklist", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsLicenseFileInBlacklist(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsLicenseFileInBlacklist", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsLicenseFileInBlacklistAsync(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasSelleTraContributorLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasSelleTraContributorLicense(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasSelleTraContributorLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasSelleTraContributorLicenseAsync(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllSublicenseFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO[] GetAllSublicenseFiles(string loginContextId, int masterLicenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllSublicenseFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO[]> GetAllSublicenseFilesAsync(string loginContextId, int masterLicenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLicenseFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO[] GetLicenseFiles(string loginContextId, int[] licenseFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLicenseFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO[]> GetLicenseFilesAsync(string loginContextId, int[] licenseFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllMasterLicenseFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO[] GetAllMasterLicenseFiles(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllMasterLicenseFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO[]> GetAllMasterLicenseFilesAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllLicenseFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseFileDTO[] GetAllLicenseFiles(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllLicenseFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseFileDTO[]> GetAllLicenseFilesAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllSuballocations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseCountDTO[] GetAllSuballocations(string loginContextId, int parentLicenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAllSuballocations", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseCountDTO[]> GetAllSuballocationsAsync(string loginContextId, int parentLicenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLicenseFileConsumptionCounts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LicenseCountDTO[] GetLicenseFileConsumptionCounts(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLicenseFileConsumptionCounts", ReplyAction="*")]
        System.Threading.Tasks.Task<LicenseCountDTO[]> GetLicenseFileConsumptionCountsAsync(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSublicenseFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveSublicenseFile(string loginContextId, LicenseFileDTO licenseFileDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSublicenseFile", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveSublicenseFileAsync(string loginContextId, LicenseFileDTO licenseFileDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveMasterLicenseFileXml", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveMasterLicenseFileXml(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveMasterLicenseFileXml", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveMasterLicenseFileXmlAsync(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteLicenseFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteLicenseFile(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteLicenseFile", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteLicenseFileAsync(string loginContextId, int licenseFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSignatureVerified", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSignatureVerified(string loginContextId, string licenseDetailsXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSignatureVerified", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSignatureVerifiedAsync(string loginContextId, string licenseDetailsXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasLicenseExpired", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool HasLicenseExpired(string loginContextId, LicenseFileDTO licenseFileDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/HasLicenseExpired", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> HasLicenseExpiredAsync(string loginContextId, LicenseFileDTO licenseFileDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanCreateSubLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanCreateSubLicense(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanCreateSubLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanCreateSubLicenseAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanCreateMasterLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool CanCreateMasterLicense(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CanCreateMasterLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> CanCreateMasterLicenseAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetTrustedClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TrustedClientDTO GetTrustedClient(string loginContextId, int trustedClientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetTrustedClient", ReplyAction="*")]
        System.Threading.Tasks.Task<TrustedClientDTO> GetTrustedClientAsync(string loginContextId, int trustedClientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateTrustedClient1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void ValidateTrustedClient1(string loginContextId, string serviceRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateTrustedClient1", ReplyAction="*")]
        System.Threading.Tasks.Task ValidateTrustedClient1Async(string loginContextId, string serviceRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListTrustedClients", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TrustedClientDTO[] ListTrustedClients(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListTrustedClients", ReplyAction="*")]
        System.Threading.Tasks.Task<TrustedClientDTO[]> ListTrustedClientsAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveTrustedClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveTrustedClient(string loginContextId, TrustedClientDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveTrustedClient", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveTrustedClientAsync(string loginContextId, TrustedClientDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteTrustedClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteTrustedClient(string loginContextId, int trustedClientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteTrustedClient", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteTrustedClientAsync(string loginContextId, int trustedClientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/MakeOfflineDataPacket", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        MakeOfflineDataPacketResponse MakeOfflineDataPacket(MakeOfflineDataPacketRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/MakeOfflineDataPacket", ReplyAction="*")]
        System.Threading.Tasks.Task<MakeOfflineDataPacketResponse> MakeOfflineDataPacketAsync(MakeOfflineDataPacketRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetOfflineClientWeb", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetOfflineClientWebResponse GetOfflineClientWeb(GetOfflineClientWebRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetOfflineClientWeb", ReplyAction="*")]
        System.Threading.Tasks.Task<GetOfflineClientWebResponse> GetOfflineClientWebAsync(GetOfflineClientWebRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSystemConnectorDTO", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SystemConnectorDTO GetSystemConnectorDTO(string accessKey, string sysconname);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSystemConnectorDTO", ReplyAction="*")]
        System.Threading.Tasks.Task<SystemConnectorDTO> GetSystemConnectorDTOAsync(string accessKey, string sysconname);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsLockedWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsLockedWorkgroup(string accessKey, string sysconname, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsLockedWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsLockedWorkgroupAsync(string accessKey, string sysconname, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/PrettyPrintExtSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PrettyPrintExtSource(string accessKey, string sysconname, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/PrettyPrintExtSource", ReplyAction="*")]
        System.Threading.Tasks.Task<string> PrettyPrintExtSourceAsync(string accessKey, string sysconname, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DisplayIcons", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string DisplayIcons(string accessKey, string sysconname, string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DisplayIcons", ReplyAction="*")]
        System.Threading.Tasks.Task<string> DisplayIconsAsync(string accessKey, string sysconname, string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetContent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FileContentDTO GetContent(string loginContextId, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetContent", ReplyAction="*")]
        System.Threading.Tasks.Task<FileContentDTO> GetContentAsync(string loginContextId, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SyncWorkgroups", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] SyncWorkgroups(string loginContextId, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SyncWorkgroups", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> SyncWorkgroupsAsync(string loginContextId, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsInOfflineMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsInOfflineMode(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsInOfflineMode", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsInOfflineModeAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupMember1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupMemberDTO GetWorkgroupMember1(string loginContextId, int subjectid, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetWorkgroupMember1", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupMemberDTO> GetWorkgroupMember1Async(string loginContextId, int subjectid, int workgroupid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/RenderWorkgroupNames", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WorkgroupDTO[] RenderWorkgroupNames(string loginContextId, WorkgroupDTO[] workgroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/RenderWorkgroupNames", ReplyAction="*")]
        System.Threading.Tasks.Task<WorkgroupDTO[]> RenderWorkgroupNamesAsync(string loginContextId, WorkgroupDTO[] workgroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FindExternalUsers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExternalUserDTO[] FindExternalUsers(string loginContextId, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FindExternalUsers", ReplyAction="*")]
        System.Threading.Tasks.Task<ExternalUserDTO[]> FindExternalUsersAsync(string loginContextId, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListSubjectsByExtSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO[] ListSubjectsByExtSource(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListSubjectsByExtSource", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO[]> ListSubjectsByExtSourceAsync(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExternalUserDTO GetUser(string loginContextId, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetUser", ReplyAction="*")]
        System.Threading.Tasks.Task<ExternalUserDTO> GetUserAsync(string loginContextId, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/LoginSysadminIntoExternalSystem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AbstractExternalSessionData LoginSysadminIntoExternalSystem(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/LoginSysadminIntoExternalSystem", ReplyAction="*")]
        System.Threading.Tasks.Task<AbstractExternalSessionData> LoginSysadminIntoExternalSystemAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/LogoutSysadminFromExternalSystem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void LogoutSysadminFromExternalSystem(string loginContextId, string extSource, AbstractExternalSessionData externalSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/LogoutSysadminFromExternalSystem", ReplyAction="*")]
        System.Threading.Tasks.Task LogoutSysadminFromExternalSystemAsync(string loginContextId, string extSource, AbstractExternalSessionData externalSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FindExternalGroups", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExternalGroupDTO[] FindExternalGroups(string loginContextId, string extSource, string groupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FindExternalGroups", ReplyAction="*")]
        System.Threading.Tasks.Task<ExternalGroupDTO[]> FindExternalGroupsAsync(string loginContextId, string extSource, string groupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ExternalGroupMembers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SyncDataDTO ExternalGroupMembers(string loginContextId, string extSource, string[] extRefs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ExternalGroupMembers", ReplyAction="*")]
        System.Threading.Tasks.Task<SyncDataDTO> ExternalGroupMembersAsync(string loginContextId, string extSource, string[] extRefs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExternalFileSelectionPopupURL", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetExternalFileSelectionPopupURL(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExternalFileSelectionPopupURL", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetExternalFileSelectionPopupURLAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocTypeMapping", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetDocTypeMapping(string loginContextId, string extSource, string docType, string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocTypeMapping", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetDocTypeMappingAsync(string loginContextId, string extSource, string docType, string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForRoot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsPleaseComposeLicensedForRoot(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForRoot", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForRootAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForCurrentUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsPleaseComposeLicensedForCurrentUser(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForCurrentUser", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForCurrentUserAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsPleaseComposeLicensedForUser(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForUser", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForUserAsync(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsPleaseComposeLicensedForWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsPleaseComposeLicensedForWorkgroupAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForRoot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSelleTraLicensedForRoot(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForRoot", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSelleTraLicensedForRootAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForCurrentUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSelleTraLicensedForCurrentUser(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForCurrentUser", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSelleTraLicensedForCurrentUserAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSelleTraLicensedForUser(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForUser", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSelleTraLicensedForUserAsync(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSelleTraLicensedForWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSelleTraLicensedForWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSelleTraLicensedForWorkgroupAsync(string loginContextId, int workgroupId);

        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckinDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CheckinDocument(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckinDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CheckinDocumentAsync(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsDocumentCheckedOut", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsDocumentCheckedOut(string loginContextId, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsDocumentCheckedOut", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsDocumentCheckedOutAsync(string loginContextId, string extSource, string extRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCheckinActions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckinOptionDTO[] GetCheckinActions(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetCheckinActions", ReplyAction="*")]
        System.Threading.Tasks.Task<CheckinOptionDTO[]> GetCheckinActionsAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExternalCheckinUrl", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetExternalCheckinUrl(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetExternalCheckinUrl", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetExternalCheckinUrlAsync(string loginContextId, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWordML", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaveWordML(string loginContextId, System.Xml.XmlNode xdoc, string status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWordML", ReplyAction="*")]
        System.Threading.Tasks.Task<string> SaveWordMLAsync(string loginContextId, System.Xml.XmlNode xdoc, string status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/Login1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Login1(string accessKey, string connectorContext, string username, string password, string userArg1, string userArg2, string authenticator);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/Login1", ReplyAction="*")]
        System.Threading.Tasks.Task<string> Login1Async(string accessKey, string connectorContext, string username, string password, string userArg1, string userArg2, string authenticator);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/Login2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Login2(string accessKey, string extSource, string authenticator, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/Login2", ReplyAction="*")]
        System.Threading.Tasks.Task<string> Login2Async(string accessKey, string extSource, string authenticator, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/LoginAs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string LoginAs(string accessKey, string loginContextId, int subjectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/LoginAs", ReplyAction="*")]
        System.Threading.Tasks.Task<string> LoginAsAsync(string accessKey, string loginContextId, int subjectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLoginContext", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LoginContextDTO GetLoginContext(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLoginContext", ReplyAction="*")]
        System.Threading.Tasks.Task<LoginContextDTO> GetLoginContextAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/Logout", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void Logout(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/Logout", ReplyAction="*")]
        System.Threading.Tasks.Task LogoutAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLoginToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetLoginToken(string loginContextId, string authenticator, int expiryMinutes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLoginToken", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetLoginTokenAsync(string loginContextId, string authenticator, int expiryMinutes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckPasswordStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int CheckPasswordStatus(string accessKey, string extSource, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CheckPasswordStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<int> CheckPasswordStatusAsync(string accessKey, string extSource, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void ChangeWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task ChangeWorkgroupAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeHomeWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void ChangeHomeWorkgroup(string loginContextId, int homeWorkgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeHomeWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task ChangeHomeWorkgroupAsync(string loginContextId, int homeWorkgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendPasswordEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SendPasswordEmail(string accessKey, string emailAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendPasswordEmail", ReplyAction="*")]
        System.Threading.Tasks.Task SendPasswordEmailAsync(string accessKey, string emailAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeEmailAddress", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ChangeEmailAddress(string accessKey, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeEmailAddress", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ChangeEmailAddressAsync(string accessKey, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangePassword", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void ChangePassword(string accessKey, string token, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangePassword", ReplyAction="*")]
        System.Threading.Tasks.Task ChangePasswordAsync(string accessKey, string token, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetServerVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetServerVersion(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetServerVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetServerVersionAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetServerRevision", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetServerRevision(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetServerRevision", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetServerRevisionAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsValidVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsValidVersion(string accessKey, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsValidVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsValidVersionAsync(string accessKey, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetServerConfig", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ConfigEntryDTO[] GetServerConfig(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetServerConfig", ReplyAction="*")]
        System.Threading.Tasks.Task<ConfigEntryDTO[]> GetServerConfigAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackConfig", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FeedbackConfigDTO GetFeedbackConfig(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackConfig", ReplyAction="*")]
        System.Threading.Tasks.Task<FeedbackConfigDTO> GetFeedbackConfigAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackConfigForDocumentUploader", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool GetFeedbackConfigForDocumentUploader(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFeedbackConfigForDocumentUploader", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> GetFeedbackConfigForDocumentUploaderAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetPDFPluginCompatibilityConfig", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetPDFPluginCompatibilityConfig(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetPDFPluginCompatibilityConfig", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetPDFPluginCompatibilityConfigAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListFileFormats", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FileFormatDTO[] ListFileFormats(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListFileFormats", ReplyAction="*")]
        System.Threading.Tasks.Task<FileFormatDTO[]> ListFileFormatsAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GuessFileFormat", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FileFormatDTO GuessFileFormat(string accessKey, string fileExtension, string contentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GuessFileFormat", ReplyAction="*")]
        System.Threading.Tasks.Task<FileFormatDTO> GuessFileFormatAsync(string accessKey, string fileExtension, string contentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListStatusCodes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        StatusCodeDTO[] ListStatusCodes(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListStatusCodes", ReplyAction="*")]
        System.Threading.Tasks.Task<StatusCodeDTO[]> ListStatusCodesAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendGeneralEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SendGeneralEmail(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendGeneralEmail", ReplyAction="*")]
        System.Threading.Tasks.Task SendGeneralEmailAsync(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateTrustedClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ValidateTrustedClient", ReplyAction="*")]
        System.Threading.Tasks.Task ValidateTrustedClientAsync(string accessKey, string ipAddress, string serviceRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListSystemConnectors", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SystemConnectorDTO[] ListSystemConnectors(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListSystemConnectors", ReplyAction="*")]
        System.Threading.Tasks.Task<SystemConnectorDTO[]> ListSystemConnectorsAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListLoginMethods", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LoginMethodDTO[] ListLoginMethods(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListLoginMethods", ReplyAction="*")]
        System.Threading.Tasks.Task<LoginMethodDTO[]> ListLoginMethodsAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLoginMethod", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LoginMethodDTO GetLoginMethod(string accessKey, string extSource, string authenticator);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetLoginMethod", ReplyAction="*")]
        System.Threading.Tasks.Task<LoginMethodDTO> GetLoginMethodAsync(string accessKey, string extSource, string authenticator);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FillParticipantColor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode FillParticipantColor(string accessKey, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FillParticipantColor", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> FillParticipantColorAsync(string accessKey, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipantColor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetParticipantColor(string accessKey, int subjectId, System.Xml.XmlNode colorMap);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipantColor", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetParticipantColorAsync(string accessKey, int subjectId, System.Xml.XmlNode colorMap);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListPermissionSets", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PermissionSetDTO[] ListPermissionSets(string accessKey, string permissionType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListPermissionSets", ReplyAction="*")]
        System.Threading.Tasks.Task<PermissionSetDTO[]> ListPermissionSetsAsync(string accessKey, string permissionType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GenerateReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GenerateReport(string loginContextId, string reportType, ReportParamsDTO reportParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GenerateReport", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GenerateReportAsync(string loginContextId, string reportType, ReportParamsDTO reportParams);
    
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ReviewDefaultReason", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ReviewDefaultReason(string loginContextId, string reasonCode, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ReviewDefaultReason", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ReviewDefaultReasonAsync(string loginContextId, string reasonCode, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EncryptPassword", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string EncryptPassword(string loginContextId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EncryptPassword", ReplyAction="*")]
        System.Threading.Tasks.Task<string> EncryptPasswordAsync(string loginContextId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveSubject(string loginContextId, SubjectDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSubject", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveSubjectAsync(string loginContextId, SubjectDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteSubject(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSubject", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteSubjectAsync(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSubjectExtSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveSubjectExtSource(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSubjectExtSource", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveSubjectExtSourceAsync(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSubjectExtSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteSubjectExtSource(string loginContextId, int subjectExtSourceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteSubjectExtSource", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteSubjectExtSourceAsync(string loginContextId, int subjectExtSourceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsWorkgroupMonitor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsWorkgroupMonitor(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsWorkgroupMonitor", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsWorkgroupMonitorAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsWorkgroupAdmin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsWorkgroupAdmin(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsWorkgroupAdmin", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsWorkgroupAdminAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsWorkgroupAdmin2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsWorkgroupAdmin2(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsWorkgroupAdmin2", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsWorkgroupAdmin2Async(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsUserOwner", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsUserOwner(string loginContextId, int homeWorkgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsUserOwner", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsUserOwnerAsync(string loginContextId, int homeWorkgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSysAdmin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSysAdmin(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSysAdmin", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSysAdminAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSysAdminLoginOnly", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsSysAdminLoginOnly();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsSysAdminLoginOnly", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsSysAdminLoginOnlyAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsMasterLicenseAdminForCurrentWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsMasterLicenseAdminForCurrentWorkgroup(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsMasterLicenseAdminForCurrentWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsMasterLicenseAdminForCurrentWorkgroupAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsMasterLicenseAdminForWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsMasterLicenseAdminForWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsMasterLicenseAdminForWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsMasterLicenseAdminForWorkgroupAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsAuthorForWorkgroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsAuthorForWorkgroup(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/IsAuthorForWorkgroup", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsAuthorForWorkgroupAsync(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/UserNameExists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool UserNameExists(string loginContextId, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/UserNameExists", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> UserNameExistsAsync(string loginContextId, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteWorkgroupMember", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteWorkgroupMember(string loginContextId, int workgroupMemberId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteWorkgroupMember", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteWorkgroupMemberAsync(string loginContextId, int workgroupMemberId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetNBSPReplacementEntity", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetNBSPReplacementEntity(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetNBSPReplacementEntity", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetNBSPReplacementEntityAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubject(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubject", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectAsync(string loginContextId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubject1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubject1(string loginContextId, int subjectId, bool populateSubjectExtSources);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubject1", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubject1Async(string loginContextId, int subjectId, bool populateSubjectExtSources);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectByEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubjectByEmail(string loginContextId, string emailAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectByEmail", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectByEmailAsync(string loginContextId, string emailAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectByEmail1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubjectByEmail1(string loginContextId, string emailAddress, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectByEmail1", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectByEmail1Async(string loginContextId, string emailAddress, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectRef", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubjectBySubjectRef(string loginContextId, string subjectRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectRef", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectRefAsync(string loginContextId, string subjectRef);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectRef1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubjectBySubjectRef1(string loginContextId, string subjectRef, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectRef1", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectRef1Async(string loginContextId, string subjectRef, string extSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectRef2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubjectBySubjectRef2(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectRef2", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectRef2Async(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectExtSourceId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubjectDTO GetSubjectBySubjectExtSourceId(string loginContextId, int subjectExtSourceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectBySubjectExtSourceId", ReplyAction="*")]
        System.Threading.Tasks.Task<SubjectDTO> GetSubjectBySubjectExtSourceIdAsync(string loginContextId, int subjectExtSourceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectEditRoleByEditId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetSubjectEditRoleByEditId(string loginContextId, int editId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSubjectEditRoleByEditId", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetSubjectEditRoleByEditIdAsync(string loginContextId, int editId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FormatDateForDisplay", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string FormatDateForDisplay(string loginContextId, System.DateTime date, bool showTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/FormatDateForDisplay", ReplyAction="*")]
        System.Threading.Tasks.Task<string> FormatDateForDisplayAsync(string loginContextId, System.DateTime date, bool showTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWorkgroupMember", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveWorkgroupMember(string loginContextId, WorkgroupMemberDTO ddto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveWorkgroupMember", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveWorkgroupMemberAsync(string loginContextId, WorkgroupMemberDTO ddto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListFolders", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FolderDTO[] ListFolders(string loginContextId, int workgroupId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListFolders", ReplyAction="*")]
        System.Threading.Tasks.Task<FolderDTO[]> ListFoldersAsync(string loginContextId, int workgroupId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FolderDTO GetFolder(string loginContextId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFolder", ReplyAction="*")]
        System.Threading.Tasks.Task<FolderDTO> GetFolderAsync(string loginContextId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFolderPath", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FolderDTO[] GetFolderPath(string loginContextId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetFolderPath", ReplyAction="*")]
        System.Threading.Tasks.Task<FolderDTO[]> GetFolderPathAsync(string loginContextId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveFolder(string loginContextId, FolderDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveFolder", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveFolderAsync(string loginContextId, FolderDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteFolder(string loginContextId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteFolder", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteFolderAsync(string loginContextId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveReview(string loginContextId, ReviewDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveReview", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveReviewAsync(string loginContextId, ReviewDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSearchReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDTO GetSearchReview(string loginContextId, int reviewId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetSearchReview", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDTO> GetSearchReviewAsync(string loginContextId, int reviewId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDTO GetReview(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReview", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDTO> GetReviewAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviews", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDTO[] ListReviews(string loginContextId, ListReviewDTO listReviewDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviews", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDTO[]> ListReviewsAsync(string loginContextId, ListReviewDTO listReviewDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListChildReviews", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDTO[] ListChildReviews(string loginContextId, int reviewId, bool includeDeleted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListChildReviews", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDTO[]> ListChildReviewsAsync(string loginContextId, int reviewId, bool includeDeleted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSubReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveSubReview(string loginContextId, int reviewId, int subReviewWorkgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveSubReview", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveSubReviewAsync(string loginContextId, int reviewId, int subReviewWorkgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteReview(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteReview", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteReviewAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/RestoreReview", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void RestoreReview(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/RestoreReview", ReplyAction="*")]
        System.Threading.Tasks.Task RestoreReviewAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendReconciliationEmails", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SendReconciliationEmails(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SendReconciliationEmails", ReplyAction="*")]
        System.Threading.Tasks.Task SendReconciliationEmailsAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeReviewOwner", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ChangeReviewOwner(string loginContextId, int reviewId, int newOwnerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ChangeReviewOwner", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ChangeReviewOwnerAsync(string loginContextId, int reviewId, int newOwnerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CreateDiffDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int CreateDiffDocument(string loginContextId, int oldDocumentId, int newDocumentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/CreateDiffDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<int> CreateDiffDocumentAsync(string loginContextId, int oldDocumentId, int newDocumentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveAutoLink", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveAutoLink(string loginContextId, int reviewId, int linkedReviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveAutoLink", ReplyAction="*")]
        System.Threading.Tasks.Task SaveAutoLinkAsync(string loginContextId, int reviewId, int linkedReviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAutoLink", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int GetAutoLink(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetAutoLink", ReplyAction="*")]
        System.Threading.Tasks.Task<int> GetAutoLinkAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveReviewDocSequence", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool SaveReviewDocSequence(string loginContextId, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveReviewDocSequence", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> SaveReviewDocSequenceAsync(string loginContextId, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveDocument(string loginContextId, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveDocumentAsync(string loginContextId, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveCommentAttachment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveCommentAttachment(string loginContextId, DocumentDTO documentDto, FileContentDTO[] fileContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveCommentAttachment", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveCommentAttachmentAsync(string loginContextId, DocumentDTO documentDto, FileContentDTO[] fileContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteDocument(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteDocument", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteDocumentAsync(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteReviewDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteReviewDocument(string loginContextId, int reviewId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteReviewDocument", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteReviewDocumentAsync(string loginContextId, int reviewId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentDTO GetDocument(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentDTO> GetDocumentAsync(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocument2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentDTO GetDocument2(string loginContextId, int documentId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocument2", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentDTO> GetDocument2Async(string loginContextId, int documentId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReviewDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDocumentDTO GetReviewDocument(string loginContextId, int reviewId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReviewDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDocumentDTO> GetReviewDocumentAsync(string loginContextId, int reviewId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocumentContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetDocumentContentsResponse GetDocumentContents(GetDocumentContentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDocumentContents", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDocumentContentsResponse> GetDocumentContentsAsync(GetDocumentContentsRequest request);
    
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/isPdfDocumentWithMap", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool isPdfDocumentWithMap(string loginContextId, string formatName, int documentId, int modificationCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/isPdfDocumentWithMap", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> isPdfDocumentWithMapAsync(string loginContextId, string formatName, int documentId, int modificationCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetEditVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditVersionDTO GetEditVersion(string loginContextId, int editVersionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetEditVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<EditVersionDTO> GetEditVersionAsync(string loginContextId, int editVersionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ProcessEditVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EditVersionDTO ProcessEditVersion(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ProcessEditVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<EditVersionDTO> ProcessEditVersionAsync(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetShortReconReportAsWord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetShortReconReportAsWordResponse GetShortReconReportAsWord(GetShortReconReportAsWordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetShortReconReportAsWord", ReplyAction="*")]
        System.Threading.Tasks.Task<GetShortReconReportAsWordResponse> GetShortReconReportAsWordAsync(GetShortReconReportAsWordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconReportAsWord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetReconReportAsWordResponse GetReconReportAsWord(GetReconReportAsWordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconReportAsWord", ReplyAction="*")]
        System.Threading.Tasks.Task<GetReconReportAsWordResponse> GetReconReportAsWordAsync(GetReconReportAsWordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconReportAsWordDocumentContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetReconReportAsWordDocumentContentsResponse GetReconReportAsWordDocumentContents(GetReconReportAsWordDocumentContentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconReportAsWordDocumentContents", ReplyAction="*")]
        System.Threading.Tasks.Task<GetReconReportAsWordDocumentContentsResponse> GetReconReportAsWordDocumentContentsAsync(GetReconReportAsWordDocumentContentsRequest request);
    
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconReportAsWordDocumentContents2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetReconReportAsWordDocumentContents21 GetReconReportAsWordDocumentContents1(GetReconReportAsWordDocumentContents2 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconReportAsWordDocumentContents2", ReplyAction="*")]
        System.Threading.Tasks.Task<GetReconReportAsWordDocumentContents21> GetReconReportAsWordDocumentContents1Async(GetReconReportAsWordDocumentContents2 request);
    
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewDocuments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDocumentDTO[] ListReviewDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewDocuments", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDocumentDTO[]> ListReviewDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewDocumentsForDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDocumentDTO[] ListReviewDocumentsForDocument(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewDocumentsForDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDocumentDTO[]> ListReviewDocumentsForDocumentAsync(string loginContextId, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewDocumentsForCloning", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReviewDocumentDTO[] ListReviewDocumentsForCloning(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListReviewDocumentsForCloning", ReplyAction="*")]
        System.Threading.Tasks.Task<ReviewDocumentDTO[]> ListReviewDocumentsForCloningAsync(string loginContextId, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDocuments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentDTO[] ListDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDocuments", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentDTO[]> ListDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDocuments1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentDTO[] ListDocuments1(string loginContextId, int workgroupId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDocuments1", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentDTO[]> ListDocuments1Async(string loginContextId, int workgroupId, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetTableOfContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlElement GetTableOfContents(string loginContextId, int documentid, int reviewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetTableOfContents", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlElement> GetTableOfContentsAsync(string loginContextId, int documentid, int reviewId);

        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetImageFromDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FileContentDTO GetImageFromDocument(string loginContextId, int documentId, int modificationCount, string imageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetImageFromDocument", ReplyAction="*")]
        System.Threading.Tasks.Task<FileContentDTO> GetImageFromDocumentAsync(string loginContextId, int documentId, int modificationCount, string imageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParagraphText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetParagraphText(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParagraphText", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetParagraphTextAsync(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetHeaderText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetHeaderText(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetHeaderText", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetHeaderTextAsync(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetTitleText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetTitleText(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetTitleText", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetTitleTextAsync(string loginContextId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconcileReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlElement GetReconcileReport(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetReconcileReport", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlElement> GetReconcileReportAsync(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GenerateAuditReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlElement GenerateAuditReport(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GenerateAuditReport", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Xml.XmlElement> GenerateAuditReportAsync(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipant", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantDTO GetParticipant(string loginContextId, int participantId, bool includeReviewDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipant", ReplyAction="*")]
        System.Threading.Tasks.Task<ParticipantDTO> GetParticipantAsync(string loginContextId, int participantId, bool includeReviewDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipant1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantDTO GetParticipant1(string loginContextId, int reviewId, int subjectId, bool includeReviewDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipant1", ReplyAction="*")]
        System.Threading.Tasks.Task<ParticipantDTO> GetParticipant1Async(string loginContextId, int reviewId, int subjectId, bool includeReviewDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListParticipants", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantDTO[] ListParticipants(string loginContextId, int reviewId, bool includeSubjectDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListParticipants", ReplyAction="*")]
        System.Threading.Tasks.Task<ParticipantDTO[]> ListParticipantsAsync(string loginContextId, int reviewId, bool includeSubjectDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListParticipantsBySubject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantDTO[] ListParticipantsBySubject(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListParticipantsBySubject", ReplyAction="*")]
        System.Threading.Tasks.Task<ParticipantDTO[]> ListParticipantsBySubjectAsync(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListParticipantsParagraphWatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantDTO[] ListParticipantsParagraphWatch(string loginContextId, int reviewId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListParticipantsParagraphWatch", ReplyAction="*")]
        System.Threading.Tasks.Task<ParticipantDTO[]> ListParticipantsParagraphWatchAsync(string loginContextId, int reviewId, int documentId, string paragraphId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveParticipant", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveParticipant(string loginContextId, ParticipantDTO participantDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveParticipant", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveParticipantAsync(string loginContextId, ParticipantDTO participantDto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteParticipant", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteParticipant(string loginContextId, int participantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteParticipant", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteParticipantAsync(string loginContextId, int participantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipantsSubReviewCountByReviewId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int GetParticipantsSubReviewCountByReviewId(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetParticipantsSubReviewCountByReviewId", ReplyAction="*")]
        System.Threading.Tasks.Task<int> GetParticipantsSubReviewCountByReviewIdAsync(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview);

        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistLists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistListDTO[] ListDistLists(string loginContextId, int workgroupId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistLists", ReplyAction="*")]
        System.Threading.Tasks.Task<DistListDTO[]> ListDistListsAsync(string loginContextId, int workgroupId, int subjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistLists1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistListDTO[] ListDistLists1(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistLists1", ReplyAction="*")]
        System.Threading.Tasks.Task<DistListDTO[]> ListDistLists1Async(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAllDistLists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistListDTO[] ListAllDistLists(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAllDistLists", ReplyAction="*")]
        System.Threading.Tasks.Task<DistListDTO[]> ListAllDistListsAsync(string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAllDistLists2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistListDTO[] ListAllDistLists2(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListAllDistLists2", ReplyAction="*")]
        System.Threading.Tasks.Task<DistListDTO[]> ListAllDistLists2Async(string loginContextId, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDistList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistListDTO GetDistList(string loginContextId, int distlistid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/GetDistList", ReplyAction="*")]
        System.Threading.Tasks.Task<DistListDTO> GetDistListAsync(string loginContextId, int distlistid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveDistList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveDistList(string loginContextId, DistListDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveDistList", ReplyAction="*")]
        System.Threading.Tasks.Task<int> SaveDistListAsync(string loginContextId, DistListDTO dto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteDistListEntry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteDistListEntry(string loginContextId, int objectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteDistListEntry", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteDistListEntryAsync(string loginContextId, int objectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteDistList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteDistList(string loginContextId, int objectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/DeleteDistList", ReplyAction="*")]
        System.Threading.Tasks.Task DeleteDistListAsync(string loginContextId, int objectid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistEntries", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistEntryDTO[] ListDistEntries(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistEntries", ReplyAction="*")]
        System.Threading.Tasks.Task<DistEntryDTO[]> ListDistEntriesAsync(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistEntries1", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DistEntryDTO[] ListDistEntries1(string loginContextId, string searchString, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/ListDistEntries1", ReplyAction="*")]
        System.Threading.Tasks.Task<DistEntryDTO[]> ListDistEntries1Async(string loginContextId, string searchString, int workgroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveDistListEntries", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveDistListEntries(string loginContextId, int distListId, DistEntryDTO[] dedto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/SaveDistListEntries", ReplyAction="*")]
        System.Threading.Tasks.Task SaveDistListEntriesAsync(string loginContextId, int distListId, DistEntryDTO[] dedto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EnableTrustedClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void EnableTrustedClient(string accessKey, string loginContextId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selnomex.com/tara/taraws/EnableTrustedClient", ReplyAction="*")]
        System.Threading.Tasks.Task EnableTrustedClientAsync(string accessKey, string loginContextId);
    }
}
