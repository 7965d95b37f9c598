namespace Selnomex.Tara.TaraWeb.TaraWS {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class FileContentDTO {
        
        private string contentTypeField;
        
        private string fileExtensionField;
        
        private string fileNameField;
        
        private byte[] dataField;
        
        private string extRefField;
        
        private string titleField;
        
        /// <remarks/>
        public string ContentType {
            get {
                return this.contentTypeField;
            }
            set {
                this.contentTypeField = value;
            }
        }
        
        /// <remarks/>
        public string FileExtension {
            get {
                return this.fileExtensionField;
            }
            set {
                this.fileExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        /// <remarks/>
        public string ExtRef {
            get {
                return this.extRefField;
            }
            set {
                this.extRefField = value;
            }
        }
        
        /// <remarks/>
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class DistEntryDTO {

private int objectIdField;

private int distListIdField;

private int subjectIdField;

private string roleField;

private bool managerDelegatorField;

private SubjectDTO subjectDTOField;

/// <remarks/>
public int ObjectId {
    get {
        return this.objectIdField;
    }
    set {
        this.objectIdField = value;
    }
}

/// <remarks/>
public int DistListId {
    get {
        return this.distListIdField;
    }
    set {
        this.distListIdField = value;
    }
}

/// <remarks/>
public int SubjectId {
    get {
        return this.subjectIdField;
    }
    set {
        this.subjectIdField = value;
    }
}

/// <remarks/>
public string Role {
    get {
        return this.roleField;
    }
    set {
        this.roleField = value;
    }
}

/// <remarks/>
public bool ManagerDelegator {
    get {
        return this.managerDelegatorField;
    }
    set {
        this.managerDelegatorField = value;
    }
}

/// <remarks/>
public SubjectDTO SubjectDTO {
    get {
        return this.subjectDTOField;
    }
    set {
        this.subjectDTOField = value;
    }
}
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class SubjectDTO {
        
        private int objectIdField;
        
        private int workgroupIdField;
        
        private string fullNameField;
        
        private string mailAddressField;
        
        private string systemRoleField;
        
        private string descriptionNoteField;
        
        private bool licenseAgreedField;
        
        private string cultureNameField;
        
        private System.DateTime lastLoginDateField;
        
        private string userTypeField;
        
        private SubjectExtSourceDTO[] loginSourcesField;
        
        private bool activeField;
        
        private int homeWorkgroupIdField;

        /// <remarks/>
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public int WorkgroupId {
            get {
                return this.workgroupIdField;
            }
            set {
                this.workgroupIdField = value;
            }
        }
        
        /// <remarks/>
        public string FullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
        
        /// <remarks/>
        public string MailAddress {
            get {
                return this.mailAddressField;
            }
            set {
                this.mailAddressField = value;
            }
        }
        
        /// <remarks/>
        public string SystemRole {
            get {
                return this.systemRoleField;
            }
            set {
                this.systemRoleField = value;
            }
        }
        
        /// <remarks/>
        public string DescriptionNote {
            get {
                return this.descriptionNoteField;
            }
            set {
                this.descriptionNoteField = value;
            }
        }
        
        /// <remarks/>
        public bool LicenseAgreed {
            get {
                return this.licenseAgreedField;
            }
            set {
                this.licenseAgreedField = value;
            }
        }
        
        /// <remarks/>
        public string CultureName {
            get {
                return this.cultureNameField;
            }
            set {
                this.cultureNameField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime LastLoginDate {
            get {
                return this.lastLoginDateField;
            }
            set {
                this.lastLoginDateField = value;
            }
        }
        
        /// <remarks/>
        public string UserType {
            get {
                return this.userTypeField;
            }
            set {
                this.userTypeField = value;
            }
        }
        
        /// <remarks/>
        public SubjectExtSourceDTO[] LoginSources {
            get {
                return this.loginSourcesField;
            }
            set {
                this.loginSourcesField = value;
            }
        }
        
        /// <remarks/>
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <remarks/>
        public int HomeWorkgroupId {
            get {
                return this.homeWorkgroupIdField;
            }
            set {
                this.homeWorkgroupIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class SubjectExtSourceDTO {
        
        private int objectIdField;
        
        private int subjectIdField;
        
        private string subjectRefField;
        
        private string extRefField;
        
        private string extSourceField;
        
        private bool activeField;

        /// <remarks/>
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        /// <remarks/>
        public string SubjectRef {
            get {
                return this.subjectRefField;
            }
            set {
                this.subjectRefField = value;
            }
        }
        
        /// <remarks/>
        public string ExtRef {
            get {
                return this.extRefField;
            }
            set {
                this.extRefField = value;
            }
        }
        
        /// <remarks/>
        public string ExtSource {
            get {
                return this.extSourceField;
            }
            set {
                this.extSourceField = value;
            }
        }
        
        /// <remarks/>
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class DistListDTO {
        
        private int objectIdField;
        
        private int ownerWorkgroupIdField;
        
        private int ownerSubjectIdField;
        
        private string titleField;

        /// <remarks/>
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public int OwnerWorkgroupId {
            get {
                return this.ownerWorkgroupIdField;
            }
            set {
                this.ownerWorkgroupIdField = value;
            }
        }
        
        /// <remarks/>
        public int OwnerSubjectId {
            get {
                return this.ownerSubjectIdField;
            }
            set {
                this.ownerSubjectIdField = value;
            }
        }
        
        /// <remarks/>
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ListParticipantParamsDTO {
        
        private int subjectIdField;
        
        private int workgroupIdField;
        
        private string[] statusField;
        
        private string[] reviewStatusField;
        
        private bool includeReviewDtoField;
        
        private bool includeOwnerDtoField;
        
        private bool includeDocumentFormatNameField;
        
        private int sortByField;
        
        private bool sortDescendingField;
        
        private string reviewTypeField;
        
        private bool excludeReviewsWhereOwnerField;
        
        private bool includeDeletedReviewsField;
        
        private bool deletedReviewsOnlyField;
        
        private string reviewTitleField;

        /// <remarks/>
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        /// <remarks/>
        public int WorkgroupId {
            get {
                return this.workgroupIdField;
            }
            set {
                this.workgroupIdField = value;
            }
        }
        
        /// <remarks/>
        public string[] Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string[] ReviewStatus {
            get {
                return this.reviewStatusField;
            }
            set {
                this.reviewStatusField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeReviewDto {
            get {
                return this.includeReviewDtoField;
            }
            set {
                this.includeReviewDtoField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeOwnerDto {
            get {
                return this.includeOwnerDtoField;
            }
            set {
                this.includeOwnerDtoField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeDocumentFormatName {
            get {
                return this.includeDocumentFormatNameField;
            }
            set {
                this.includeDocumentFormatNameField = value;
            }
        }
        
        /// <remarks/>
        public int SortBy {
            get {
                return this.sortByField;
            }
            set {
                this.sortByField = value;
            }
        }
        
        /// <remarks/>
        public bool SortDescending {
            get {
                return this.sortDescendingField;
            }
            set {
                this.sortDescendingField = value;
            }
        }
        
        /// <remarks/>
        public string ReviewType {
            get {
                return this.reviewTypeField;
            }
            set {
                this.reviewTypeField = value;
            }
        }
        
        /// <remarks/>
        public bool ExcludeReviewsWhereOwner {
            get {
                return this.excludeReviewsWhereOwnerField;
            }
            set {
                this.excludeReviewsWhereOwnerField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeDeletedReviews {
            get {
                return this.includeDeletedReviewsField;
            }
            set {
                this.includeDeletedReviewsField = value;
            }
        }
        
        /// <remarks/>
        public bool DeletedReviewsOnly {
            get {
                return this.deletedReviewsOnlyField;
            }
            set {
                this.deletedReviewsOnlyField = value;
            }
        }
        
        /// <remarks/>
        public string ReviewTitle {
            get {
                return this.reviewTitleField;
            }
            set {
                this.reviewTitleField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class DocMarkUpParamsDTO {
        
        private int documentIdField;
        
        private int reviewIdField;
        
        private int editIdField;
        
        private int subjectIdField;
        
        private bool origFormatField;
        
        private bool showMarkupField;
        
        private bool showEditField;
        
        private bool showBookmarkField;
        
        private bool showEditDownloadField;
        
        private bool includeParagraphIdsField;
        
        private string sectionIdField;
        
        private string documentPartField;
        
        private string trackedChangeModeField;
        
        private bool highlightParagraphField;
        
        private string inlineEditingField;
        
        private bool isTabletModeAllowedField;
        
        private ListCommentParamsDTO listCommentParamsDTOField;
        
        private System.Xml.XmlElement customSelectionField;
        
        private bool reconReportField;
        
        private int modificationCountField;
        
        private int editVersionField;
        
        private bool savedEditZoneField;
        
        private string vidField;
        
        private bool xmlModeField;
        
        private System.DateTime lastUpdateField;
        
        private string[] commentParaIdsField;
        
        private string[] bookmarkParaIdsField;
        
        private string[] editParaIdsField;
        
        private string[] deletedParaIdsField;
        
        private int refreshIntervalField;
        
        private bool isInOfflineModeField;
        
        private string serverVersionField;
        
        private bool referenceOnlyField;
        
        private string reviewStatusField;
        
        private string defaultReviewZoneRoleField;
        
        private bool hasContributorRightField;
        
        private bool hasAuthorRightField;
        
        private bool hasCommentRightField;
        
        private bool hasProposeChangeRightField;
        
        private bool isReviewZoneEnabledField;
        
        private bool isRequiredUpdateFieldCodeField;
        
        private string temporaryDirectoryForZipField;
        
        private string temporaryDirectoryForAllReconcileReportField;
        
        private bool hasDelegatesField;
        
        private bool protectDownloadedDocumentField;
        
        private bool showPageBordersField;
        
        private bool isHTML5ModeField;
        
        private bool isFlightModeField;
        
        private bool isCloneField;
        
        private string customTagField;
        
        private string fileTypeField;

        /// <remarks/>
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        /// <remarks/>
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        /// <remarks/>
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        /// <remarks/>
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        /// <remarks/>
        public bool OrigFormat {
            get {
                return this.origFormatField;
            }
            set {
                this.origFormatField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowMarkup {
            get {
                return this.showMarkupField;
            }
            set {
                this.showMarkupField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowEdit {
            get {
                return this.showEditField;
            }
            set {
                this.showEditField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowBookmark {
            get {
                return this.showBookmarkField;
            }
            set {
                this.showBookmarkField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowEditDownload {
            get {
                return this.showEditDownloadField;
            }
            set {
                this.showEditDownloadField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeParagraphIds {
            get {
                return this.includeParagraphIdsField;
            }
            set {
                this.includeParagraphIdsField = value;
            }
        }
        
        /// <remarks/>
        public string SectionId {
            get {
                return this.sectionIdField;
            }
            set {
                this.sectionIdField = value;
            }
        }
        
        /// <remarks/>
        public string DocumentPart {
            get {
                return this.documentPartField;
            }
            set {
                this.documentPartField = value;
            }
        }
        
        /// <remarks/>
        public string TrackedChangeMode {
            get {
                return this.trackedChangeModeField;
            }
            set {
                this.trackedChangeModeField = value;
            }
        }
        
        /// <remarks/>
        public bool HighlightParagraph {
            get {
                return this.highlightParagraphField;
            }
            set {
                this.highlightParagraphField = value;
            }
        }
        
        /// <remarks/>
        public string InlineEditing {
            get {
                return this.inlineEditingField;
            }
            set {
                this.inlineEditingField = value;
            }
        }
        
        /// <remarks/>
        public bool IsTabletModeAllowed {
            get {
                return this.isTabletModeAllowedField;
            }
            set {
                this.isTabletModeAllowedField = value;
            }
        }
        
        /// <remarks/>
        public ListCommentParamsDTO ListCommentParamsDTO {
            get {
                return this.listCommentParamsDTOField;
            }
            set {
                this.listCommentParamsDTOField = value;
            }
        }
        
        /// <remarks/>
        public System.Xml.XmlElement CustomSelection {
            get {
                return this.customSelectionField;
            }
            set {
                this.customSelectionField = value;
            }
        }
        
        /// <remarks/>
        public bool ReconReport {
            get {
                return this.reconReportField;
            }
            set {
                this.reconReportField = value;
            }
        }
        
        /// <remarks/>
        public int ModificationCount {
            get {
                return this.modificationCountField;
            }
            set {
                this.modificationCountField = value;
            }
        }
        
        /// <remarks/>
        public int EditVersion {
            get {
                return this.editVersionField;
            }
            set {
                this.editVersionField = value;
            }
        }
        
        /// <remarks/>
        public bool SavedEditZone {
            get {
                return this.savedEditZoneField;
            }
            set {
                this.savedEditZoneField = value;
            }
        }
        
        /// <remarks/>
        public string Vid {
            get {
                return this.vidField;
            }
            set {
                this.vidField = value;
            }
        }
        
        /// <remarks/>
        public bool XmlMode {
            get {
                return this.xmlModeField;
            }
            set {
                this.xmlModeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime LastUpdate {
            get {
                return this.lastUpdateField;
            }
            set {
                this.lastUpdateField = value;
            }
        }
        
        /// <remarks/>
        public string[] CommentParaIds {
            get {
                return this.commentParaIdsField;
            }
            set {
                this.commentParaIdsField = value;
            }
        }
        
        /// <remarks/>
        public string[] BookmarkParaIds {
            get {
                return this.bookmarkParaIdsField;
            }
            set {
                this.bookmarkParaIdsField = value;
            }
        }
        
        /// <remarks/>
        public string[] EditParaIds {
            get {
                return this.editParaIdsField;
            }
            set {
                this.editParaIdsField = value;
            }
        }
        
        /// <remarks/>
        public string[] DeletedParaIds {
            get {
                return this.deletedParaIdsField;
            }
            set {
                this.deletedParaIdsField = value;
            }
        }
        
        /// <remarks/>
        public int refreshInterval {
            get {
                return this.refreshIntervalField;
            }
            set {
                this.refreshIntervalField = value;
            }
        }
        
        /// <remarks/>
        public bool IsInOfflineMode {
            get {
                return this.isInOfflineModeField;
            }
            set {
                this.isInOfflineModeField = value;
            }
        }
        
        /// <remarks/>
        public string ServerVersion {
            get {
                return this.serverVersionField;
            }
            set {
                this.serverVersionField = value;
            }
        }
        
        /// <remarks/>
        public bool ReferenceOnly {
            get {
                return this.referenceOnlyField;
            }
            set {
                this.referenceOnlyField = value;
            }
        }
        
        /// <remarks/>
        public string ReviewStatus {
            get {
                return this.reviewStatusField;
            }
            set {
                this.reviewStatusField = value;
            }
        }
        
        /// <remarks/>
        public string DefaultReviewZoneRole {
            get {
                return this.defaultReviewZoneRoleField;
            }
            set {
                this.defaultReviewZoneRoleField = value;
            }
        }
        
        /// <remarks/>
        public bool HasContributorRight {
            get {
                return this.hasContributorRightField;
            }
            set {
                this.hasContributorRightField = value;
            }
        }
        
        /// <remarks/>
        public bool HasAuthorRight {
            get {
                return this.hasAuthorRightField;
            }
            set {
                this.hasAuthorRightField = value;
            }
        }
        
        /// <remarks/>
        public bool HasCommentRight {
            get {
                return this.hasCommentRightField;
            }
            set {
                this.hasCommentRightField = value;
            }
        }
        
        /// <remarks/>
        public bool HasProposeChangeRight {
            get {
                return this.hasProposeChangeRightField;
            }
            set {
                this.hasProposeChangeRightField = value;
            }
        }
        
        /// <remarks/>
        public bool IsReviewZoneEnabled {
            get {
                return this.isReviewZoneEnabledField;
            }
            set {
                this.isReviewZoneEnabledField = value;
            }
        }
        
        /// <remarks/>
        public bool IsRequiredUpdateFieldCode {
            get {
                return this.isRequiredUpdateFieldCodeField;
            }
            set {
                this.isRequiredUpdateFieldCodeField = value;
            }
        }
        
        /// <remarks/>
        public string TemporaryDirectoryForZip {
            get {
                return this.temporaryDirectoryForZipField;
            }
            set {
                this.temporaryDirectoryForZipField = value;
            }
        }
        
        /// <remarks/>
        public string TemporaryDirectoryForAllReconcileReport {
            get {
                return this.temporaryDirectoryForAllReconcileReportField;
            }
            set {
                this.temporaryDirectoryForAllReconcileReportField = value;
            }
        }
        
        /// <remarks/>
        public bool HasDelegates {
            get {
                return this.hasDelegatesField;
            }
            set {
                this.hasDelegatesField = value;
            }
        }
        
        /// <remarks/>
        public bool ProtectDownloadedDocument {
            get {
                return this.protectDownloadedDocumentField;
            }
            set {
                this.protectDownloadedDocumentField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowPageBorders {
            get {
                return this.showPageBordersField;
            }
            set {
                this.showPageBordersField = value;
            }
        }
        
        /// <remarks/>
        public bool IsHTML5Mode {
            get {
                return this.isHTML5ModeField;
            }
            set {
                this.isHTML5ModeField = value;
            }
        }
        
        /// <remarks/>
        public bool IsFlightMode {
            get {
                return this.isFlightModeField;
            }
            set {
                this.isFlightModeField = value;
            }
        }
        
        /// <remarks/>
        public bool IsClone {
            get {
                return this.isCloneField;
            }
            set {
                this.isCloneField = value;
            }
        }
        
        /// <remarks/>
        public string CustomTag {
            get {
                return this.customTagField;
            }
            set {
                this.customTagField = value;
            }
        }
        
        /// <remarks/>
        public string FileType {
            get {
                return this.fileTypeField;
            }
            set {
                this.fileTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ListCommentParamsDTO {
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private string paragraphIdField;
        
        private bool includeSubjectDtoField;
        
        private bool includeCommentLikeCountField;
        
        private bool includeCommentLikeListField;
        
        private bool headCommentsOnlyField;
        
        private string[] statusField;
        
        private string[] originalStatusField;
        
        private int loginContextSubjectIdField;
        
        private int[] subjectIdsField;
        
        private int[] replySubjectIdsField;
        
        private string[] commentCategoriesField;
        
        private System.DateTime updateDateField;
        
        private bool showTrackChangeField;
        
        private string[] commentTypesField;
        
        private bool excludeGeneralCommentsField;
        
        private bool generalCommentsOnlyField;
        
        private bool offlineCommentsOnlyField;
        
        private int offlineStartCommentIdField;
        
        private ListEditDTO listEditDTOField;
        
        private int modificationCountField;
        
        private bool includeOriginalTextForCommentsField;
        
        private bool showOpenTrackChangesField;
        
        private int objectIdField;
        
        private int[] publishToMasterField;
        
        private bool disableSortingForGeneralCommentsField;
        
        private bool updatePartialSelectionField;
        
        private bool isDownloadCopyField;
        
        private bool commentsOnlyField;
        
        private string[] forceUpdateParagraphIdsField;
        
        private bool encodeParagraphTextField;
        
        private bool allowRewriteImageUrlField;
        
        private string rootUrlField;
        
        private bool overrideSubjectIdsField;

        /// <remarks/>
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        /// <remarks/>
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        /// <remarks/>
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeSubjectDto {
            get {
                return this.includeSubjectDtoField;
            }
            set {
                this.includeSubjectDtoField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeCommentLikeCount {
            get {
                return this.includeCommentLikeCountField;
            }
            set {
                this.includeCommentLikeCountField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeCommentLikeList {
            get {
                return this.includeCommentLikeListField;
            }
            set {
                this.includeCommentLikeListField = value;
            }
        }
        
        /// <remarks/>
        public bool HeadCommentsOnly {
            get {
                return this.headCommentsOnlyField;
            }
            set {
                this.headCommentsOnlyField = value;
            }
        }
        
        /// <remarks/>
        public string[] Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string[] OriginalStatus {
            get {
                return this.originalStatusField;
            }
            set {
                this.originalStatusField = value;
            }
        }
        
        /// <remarks/>
        public int LoginContextSubjectId {
            get {
                return this.loginContextSubjectIdField;
            }
            set {
                this.loginContextSubjectIdField = value;
            }
        }
        
        /// <remarks/>
        public int[] SubjectIds {
            get {
                return this.subjectIdsField;
            }
            set {
                this.subjectIdsField = value;
            }
        }
        
        /// <remarks/>
        public int[] ReplySubjectIds {
            get {
                return this.replySubjectIdsField;
            }
            set {
                this.replySubjectIdsField = value;
            }
        }
        
        /// <remarks/>
        public string[] CommentCategories {
            get {
                return this.commentCategoriesField;
            }
            set {
                this.commentCategoriesField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowTrackChange {
            get {
                return this.showTrackChangeField;
            }
            set {
                this.showTrackChangeField = value;
            }
        }
        
        /// <remarks/>
        public string[] CommentTypes {
            get {
                return this.commentTypesField;
            }
            set {
                this.commentTypesField = value;
            }
        }
        
        /// <remarks/>
        public bool ExcludeGeneralComments {
            get {
                return this.excludeGeneralCommentsField;
            }
            set {
                this.excludeGeneralCommentsField = value;
            }
        }
        
        /// <remarks/>
        public bool GeneralCommentsOnly {
            get {
                return this.generalCommentsOnlyField;
            }
            set {
                this.generalCommentsOnlyField = value;
            }
        }
        
        /// <remarks/>
        public bool OfflineCommentsOnly {
            get {
                return this.offlineCommentsOnlyField;
            }
            set {
                this.offlineCommentsOnlyField = value;
            }
        }
        
        /// <remarks/>
        public int OfflineStartCommentId {
            get {
                return this.offlineStartCommentIdField;
            }
            set {
                this.offlineStartCommentIdField = value;
            }
        }
        
        /// <remarks/>
        public ListEditDTO ListEditDTO {
            get {
                return this.listEditDTOField;
            }
            set {
                this.listEditDTOField = value;
            }
        }
        
        /// <remarks/>
        public int ModificationCount {
            get {
                return this.modificationCountField;
            }
            set {
                this.modificationCountField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeOriginalTextForComments {
            get {
                return this.includeOriginalTextForCommentsField;
            }
            set {
                this.includeOriginalTextForCommentsField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowOpenTrackChanges {
            get {
                return this.showOpenTrackChangesField;
            }
            set {
                this.showOpenTrackChangesField = value;
            }
        }
        
        /// <remarks/>
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public int[] PublishToMaster {
            get {
                return this.publishToMasterField;
            }
            set {
                this.publishToMasterField = value;
            }
        }
        
        /// <remarks/>
        public bool DisableSortingForGeneralComments {
            get {
                return this.disableSortingForGeneralCommentsField;
            }
            set {
                this.disableSortingForGeneralCommentsField = value;
            }
        }
        
        /// <remarks/>
        public bool UpdatePartialSelection {
            get {
                return this.updatePartialSelectionField;
            }
            set {
                this.updatePartialSelectionField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDownloadCopy {
            get {
                return this.isDownloadCopyField;
            }
            set {
                this.isDownloadCopyField = value;
            }
        }
        
        /// <remarks/>
        public bool CommentsOnly {
            get {
                return this.commentsOnlyField;
            }
            set {
                this.commentsOnlyField = value;
            }
        }
        
        /// <remarks/>
        public string[] ForceUpdateParagraphIds {
            get {
                return this.forceUpdateParagraphIdsField;
            }
            set {
                this.forceUpdateParagraphIdsField = value;
            }
        }
        
        /// <remarks/>
        public bool EncodeParagraphText {
            get {
                return this.encodeParagraphTextField;
            }
            set {
                this.encodeParagraphTextField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowRewriteImageUrl {
            get {
                return this.allowRewriteImageUrlField;
            }
            set {
                this.allowRewriteImageUrlField = value;
            }
        }
        
        /// <remarks/>
        public string RootUrl {
            get {
                return this.rootUrlField;
            }
            set {
                this.rootUrlField = value;
            }
        }
        
        /// <remarks/>
        public bool OverrideSubjectIds {
            get {
                return this.overrideSubjectIdsField;
            }
            set {
                this.overrideSubjectIdsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ListEditDTO {
        
        private int objectIdField;
        
        private int excludeObjectIdField;
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private int subjectIdField;
        
        private bool includeSubjectDtoField;
        
        private string startParagraphIdField;
        
        private string endParagraphIdField;
        
        private string editInWordStatusField;
        
        private bool notIncludeCompletedEditField;
        
        private string originalEndParagraphIdField;
        
        private System.DateTime updateDateField;
        
        private bool isEditInWordEnabledField;

        /// <remarks/>
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public int ExcludeObjectId {
            get {
                return this.excludeObjectIdField;
            }
            set {
                this.excludeObjectIdField = value;
            }
        }
        
        /// <remarks/>
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        /// <remarks/>
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        /// <remarks/>
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeSubjectDto {
            get {
                return this.includeSubjectDtoField;
            }
            set {
                this.includeSubjectDtoField = value;
            }
        }
        
        /// <remarks/>
        public string StartParagraphId {
            get {
                return this.startParagraphIdField;
            }
            set {
                this.startParagraphIdField = value;
            }
        }
        
        /// <remarks/>
        public string EndParagraphId {
            get {
                return this.endParagraphIdField;
            }
            set {
                this.endParagraphIdField = value;
            }
        }
        
        /// <remarks/>
        public string EditInWordStatus {
            get {
                return this.editInWordStatusField;
            }
            set {
                this.editInWordStatusField = value;
            }
        }
        
        /// <remarks/>
        public bool NotIncludeCompletedEdit {
            get {
                return this.notIncludeCompletedEditField;
            }
            set {
                this.notIncludeCompletedEditField = value;
            }
        }
        
        /// <remarks/>
        public string OriginalEndParagraphId {
            get {
                return this.originalEndParagraphIdField;
            }
            set {
                this.originalEndParagraphIdField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        /// <remarks/>
        public bool IsEditInWordEnabled {
            get {
                return this.isEditInWordEnabledField;
            }
            set {
                this.isEditInWordEnabledField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ReviewDocumentDTO {
        
        private int objectIdField;
        
        private int reviewIdField;
        
        private ReviewDTO reviewDTOField;
        
        private int documentIdField;
        
        private DocumentDTO documentDTOField;
        
        private bool referenceOnlyField;
        
        private bool isCloneField;

        /// <remarks/>
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        /// <remarks/>
        public ReviewDTO ReviewDTO {
            get {
                return this.reviewDTOField;
            }
            set {
                this.reviewDTOField = value;
            }
        }
        
        /// <remarks/>
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        /// <remarks/>
        public DocumentDTO DocumentDTO {
            get {
                return this.documentDTOField;
            }
            set {
                this.documentDTOField = value;
            }
        }
        
        /// <remarks/>
        public bool ReferenceOnly {
            get {
                return this.referenceOnlyField;
            }
            set {
                this.referenceOnlyField = value;
            }
        }
        
        /// <remarks/>
        public bool IsClone {
            get {
                return this.isCloneField;
            }
            set {
                this.isCloneField = value;
            }
        }
    }
}
