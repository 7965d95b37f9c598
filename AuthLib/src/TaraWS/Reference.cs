namespace AuthLib.TaraWS {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class DocMarkUpParamsDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        private TaraWS.ListCommentParamsDTO listCommentParamsDTOField;
        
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

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
                this.RaisePropertyChanged("DocumentId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
                this.RaisePropertyChanged("ReviewId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
                this.RaisePropertyChanged("EditId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
                this.RaisePropertyChanged("SubjectId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool OrigFormat {
            get {
                return this.origFormatField;
            }
            set {
                this.origFormatField = value;
                this.RaisePropertyChanged("OrigFormat");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool ShowMarkup {
            get {
                return this.showMarkupField;
            }
            set {
                this.showMarkupField = value;
                this.RaisePropertyChanged("ShowMarkup");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool ShowEdit {
            get {
                return this.showEditField;
            }
            set {
                this.showEditField = value;
                this.RaisePropertyChanged("ShowEdit");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool ShowBookmark {
            get {
                return this.showBookmarkField;
            }
            set {
                this.showBookmarkField = value;
                this.RaisePropertyChanged("ShowBookmark");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool ShowEditDownload {
            get {
                return this.showEditDownloadField;
            }
            set {
                this.showEditDownloadField = value;
                this.RaisePropertyChanged("ShowEditDownload");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool IncludeParagraphIds {
            get {
                return this.includeParagraphIdsField;
            }
            set {
                this.includeParagraphIdsField = value;
                this.RaisePropertyChanged("IncludeParagraphIds");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string SectionId {
            get {
                return this.sectionIdField;
            }
            set {
                this.sectionIdField = value;
                this.RaisePropertyChanged("SectionId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string DocumentPart {
            get {
                return this.documentPartField;
            }
            set {
                this.documentPartField = value;
                this.RaisePropertyChanged("DocumentPart");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string TrackedChangeMode {
            get {
                return this.trackedChangeModeField;
            }
            set {
                this.trackedChangeModeField = value;
                this.RaisePropertyChanged("TrackedChangeMode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool HighlightParagraph {
            get {
                return this.highlightParagraphField;
            }
            set {
                this.highlightParagraphField = value;
                this.RaisePropertyChanged("HighlightParagraph");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string InlineEditing {
            get {
                return this.inlineEditingField;
            }
            set {
                this.inlineEditingField = value;
                this.RaisePropertyChanged("InlineEditing");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool IsTabletModeAllowed {
            get {
                return this.isTabletModeAllowedField;
            }
            set {
                this.isTabletModeAllowedField = value;
                this.RaisePropertyChanged("IsTabletModeAllowed");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public TaraWS.ListCommentParamsDTO ListCommentParamsDTO {
            get {
                return this.listCommentParamsDTOField;
            }
            set {
                this.listCommentParamsDTOField = value;
                this.RaisePropertyChanged("ListCommentParamsDTO");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public System.Xml.XmlElement CustomSelection {
            get {
                return this.customSelectionField;
            }
            set {
                this.customSelectionField = value;
                this.RaisePropertyChanged("CustomSelection");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public bool ReconReport {
            get {
                return this.reconReportField;
            }
            set {
                this.reconReportField = value;
                this.RaisePropertyChanged("ReconReport");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int ModificationCount {
            get {
                return this.modificationCountField;
            }
            set {
                this.modificationCountField = value;
                this.RaisePropertyChanged("ModificationCount");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int EditVersion {
            get {
                return this.editVersionField;
            }
            set {
                this.editVersionField = value;
                this.RaisePropertyChanged("EditVersion");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public bool SavedEditZone {
            get {
                return this.savedEditZoneField;
            }
            set {
                this.savedEditZoneField = value;
                this.RaisePropertyChanged("SavedEditZone");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string Vid {
            get {
                return this.vidField;
            }
            set {
                this.vidField = value;
                this.RaisePropertyChanged("Vid");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public bool XmlMode {
            get {
                return this.xmlModeField;
            }
            set {
                this.xmlModeField = value;
                this.RaisePropertyChanged("XmlMode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public System.DateTime LastUpdate {
            get {
                return this.lastUpdateField;
            }
            set {
                this.lastUpdateField = value;
                this.RaisePropertyChanged("LastUpdate");
            }
        }
        [System.Xml.Serialization.XmlArrayAttribute(Order=25)]
        public string[] CommentParaIds {
            get {
                return this.commentParaIdsField;
            }
            set {
                this.commentParaIdsField = value;
                this.RaisePropertyChanged("CommentParaIds");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=26)]
        public string[] BookmarkParaIds {
            get {
                return this.bookmarkParaIdsField;
            }
            set {
                this.bookmarkParaIdsField = value;
                this.RaisePropertyChanged("BookmarkParaIds");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=27)]
        public string[] EditParaIds {
            get {
                return this.editParaIdsField;
            }
            set {
                this.editParaIdsField = value;
                this.RaisePropertyChanged("EditParaIds");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=28)]
        public string[] DeletedParaIds {
            get {
                return this.deletedParaIdsField;
            }
            set {
                this.deletedParaIdsField = value;
                this.RaisePropertyChanged("DeletedParaIds");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public int refreshInterval {
            get {
                return this.refreshIntervalField;
            }
            set {
                this.refreshIntervalField = value;
                this.RaisePropertyChanged("refreshInterval");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool IsInOfflineMode {
            get {
                return this.isInOfflineModeField;
            }
            set {
                this.isInOfflineModeField = value;
                this.RaisePropertyChanged("IsInOfflineMode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string ServerVersion {
            get {
                return this.serverVersionField;
            }
            set {
                this.serverVersionField = value;
                this.RaisePropertyChanged("ServerVersion");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public bool ReferenceOnly {
            get {
                return this.referenceOnlyField;
            }
            set {
                this.referenceOnlyField = value;
                this.RaisePropertyChanged("ReferenceOnly");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string ReviewStatus {
            get {
                return this.reviewStatusField;
            }
            set {
                this.reviewStatusField = value;
                this.RaisePropertyChanged("ReviewStatus");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public string DefaultReviewZoneRole {
            get {
                return this.defaultReviewZoneRoleField;
            }
            set {
                this.defaultReviewZoneRoleField = value;
                this.RaisePropertyChanged("DefaultReviewZoneRole");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public bool HasContributorRight {
            get {
                return this.hasContributorRightField;
            }
            set {
                this.hasContributorRightField = value;
                this.RaisePropertyChanged("HasContributorRight");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public bool HasAuthorRight {
            get {
                return this.hasAuthorRightField;
            }
            set {
                this.hasAuthorRightField = value;
                this.RaisePropertyChanged("HasAuthorRight");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public bool HasCommentRight {
            get {
                return this.hasCommentRightField;
            }
            set {
                this.hasCommentRightField = value;
                this.RaisePropertyChanged("HasCommentRight");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public bool HasProposeChangeRight {
            get {
                return this.hasProposeChangeRightField;
            }
            set {
                this.hasProposeChangeRightField = value;
                this.RaisePropertyChanged("HasProposeChangeRight");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public bool IsReviewZoneEnabled {
            get {
                return this.isReviewZoneEnabledField;
            }
            set {
                this.isReviewZoneEnabledField = value;
                this.RaisePropertyChanged("IsReviewZoneEnabled");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public bool IsRequiredUpdateFieldCode {
            get {
                return this.isRequiredUpdateFieldCodeField;
            }
            set {
                this.isRequiredUpdateFieldCodeField = value;
                this.RaisePropertyChanged("IsRequiredUpdateFieldCode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public string TemporaryDirectoryForZip {
            get {
                return this.temporaryDirectoryForZipField;
            }
            set {
                this.temporaryDirectoryForZipField = value;
                this.RaisePropertyChanged("TemporaryDirectoryForZip");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public string TemporaryDirectoryForAllReconcileReport {
            get {
                return this.temporaryDirectoryForAllReconcileReportField;
            }
            set {
                this.temporaryDirectoryForAllReconcileReportField = value;
                this.RaisePropertyChanged("TemporaryDirectoryForAllReconcileReport");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public bool HasDelegates {
            get {
                return this.hasDelegatesField;
            }
            set {
                this.hasDelegatesField = value;
                this.RaisePropertyChanged("HasDelegates");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public bool ProtectDownloadedDocument {
            get {
                return this.protectDownloadedDocumentField;
            }
            set {
                this.protectDownloadedDocumentField = value;
                this.RaisePropertyChanged("ProtectDownloadedDocument");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public bool ShowPageBorders {
            get {
                return this.showPageBordersField;
            }
            set {
                this.showPageBordersField = value;
                this.RaisePropertyChanged("ShowPageBorders");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public bool IsHTML5Mode {
            get {
                return this.isHTML5ModeField;
            }
            set {
                this.isHTML5ModeField = value;
                this.RaisePropertyChanged("IsHTML5Mode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public bool IsFlightMode {
            get {
                return this.isFlightModeField;
            }
            set {
                this.isFlightModeField = value;
                this.RaisePropertyChanged("IsFlightMode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public bool IsClone {
            get {
                return this.isCloneField;
            }
            set {
                this.isCloneField = value;
                this.RaisePropertyChanged("IsClone");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public string CustomTag {
            get {
                return this.customTagField;
            }
            set {
                this.customTagField = value;
                this.RaisePropertyChanged("CustomTag");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public string FileType {
            get {
                return this.fileTypeField;
            }
            set {
                this.fileTypeField = value;
                this.RaisePropertyChanged("FileType");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class ListCommentParamsDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private string paragraphIdField;
        
        private bool includeSubjectDtoField;
        
        private bool includeCommentLikeCountField;
        
        private bool includeCommentLikeListField;
        
        private bool headCommentsOnlyField;
        
        private string[] statusField;
        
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
        
        private TaraWS.ListEditDTO listEditDTOField;
        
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

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
                this.RaisePropertyChanged("ReviewId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
                this.RaisePropertyChanged("DocumentId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
                this.RaisePropertyChanged("ParagraphId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool IncludeSubjectDto {
            get {
                return this.includeSubjectDtoField;
            }
            set {
                this.includeSubjectDtoField = value;
                this.RaisePropertyChanged("IncludeSubjectDto");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool IncludeCommentLikeCount {
            get {
                return this.includeCommentLikeCountField;
            }
            set {
                this.includeCommentLikeCountField = value;
                this.RaisePropertyChanged("IncludeCommentLikeCount");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool IncludeCommentLikeList {
            get {
                return this.includeCommentLikeListField;
            }
            set {
                this.includeCommentLikeListField = value;
                this.RaisePropertyChanged("IncludeCommentLikeList");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool HeadCommentsOnly {
            get {
                return this.headCommentsOnlyField;
            }
            set {
                this.headCommentsOnlyField = value;
                this.RaisePropertyChanged("HeadCommentsOnly");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=7)]
        public string[] Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int LoginContextSubjectId {
            get {
                return this.loginContextSubjectIdField;
            }
            set {
                this.loginContextSubjectIdField = value;
                this.RaisePropertyChanged("LoginContextSubjectId");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        public int[] SubjectIds {
            get {
                return this.subjectIdsField;
            }
            set {
                this.subjectIdsField = value;
                this.RaisePropertyChanged("SubjectIds");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        public int[] ReplySubjectIds {
            get {
                return this.replySubjectIdsField;
            }
            set {
                this.replySubjectIdsField = value;
                this.RaisePropertyChanged("ReplySubjectIds");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=11)]
        public string[] CommentCategories {
            get {
                return this.commentCategoriesField;
            }
            set {
                this.commentCategoriesField = value;
                this.RaisePropertyChanged("CommentCategories");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
                this.RaisePropertyChanged("UpdateDate");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool ShowTrackChange {
            get {
                return this.showTrackChangeField;
            }
            set {
                this.showTrackChangeField = value;
                this.RaisePropertyChanged("ShowTrackChange");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=14)]
        public string[] CommentTypes {
            get {
                return this.commentTypesField;
            }
            set {
                this.commentTypesField = value;
                this.RaisePropertyChanged("CommentTypes");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool ExcludeGeneralComments {
            get {
                return this.excludeGeneralCommentsField;
            }
            set {
                this.excludeGeneralCommentsField = value;
                this.RaisePropertyChanged("ExcludeGeneralComments");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool GeneralCommentsOnly {
            get {
                return this.generalCommentsOnlyField;
            }
            set {
                this.generalCommentsOnlyField = value;
                this.RaisePropertyChanged("GeneralCommentsOnly");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public bool OfflineCommentsOnly {
            get {
                return this.offlineCommentsOnlyField;
            }
            set {
                this.offlineCommentsOnlyField = value;
                this.RaisePropertyChanged("OfflineCommentsOnly");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int OfflineStartCommentId {
            get {
                return this.offlineStartCommentIdField;
            }
            set {
                this.offlineStartCommentIdField = value;
                this.RaisePropertyChanged("OfflineStartCommentId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public TaraWS.ListEditDTO ListEditDTO {
            get {
                return this.listEditDTOField;
            }
            set {
                this.listEditDTOField = value;
                this.RaisePropertyChanged("ListEditDTO");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int ModificationCount {
            get {
                return this.modificationCountField;
            }
            set {
                this.modificationCountField = value;
                this.RaisePropertyChanged("ModificationCount");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public bool IncludeOriginalTextForComments {
            get {
                return this.includeOriginalTextForCommentsField;
            }
            set {
                this.includeOriginalTextForCommentsField = value;
                this.RaisePropertyChanged("IncludeOriginalTextForComments");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public bool ShowOpenTrackChanges {
            get {
                return this.showOpenTrackChangesField;
            }
            set {
                this.showOpenTrackChangesField = value;
                this.RaisePropertyChanged("ShowOpenTrackChanges");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
                this.RaisePropertyChanged("ObjectId");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=24)]
        public int[] PublishToMaster {
            get {
                return this.publishToMasterField;
            }
            set {
                this.publishToMasterField = value;
                this.RaisePropertyChanged("PublishToMaster");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public bool DisableSortingForGeneralComments {
            get {
                return this.disableSortingForGeneralCommentsField;
            }
            set {
                this.disableSortingForGeneralCommentsField = value;
                this.RaisePropertyChanged("DisableSortingForGeneralComments");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public bool UpdatePartialSelection {
            get {
                return this.updatePartialSelectionField;
            }
            set {
                this.updatePartialSelectionField = value;
                this.RaisePropertyChanged("UpdatePartialSelection");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public bool IsDownloadCopy {
            get {
                return this.isDownloadCopyField;
            }
            set {
                this.isDownloadCopyField = value;
                this.RaisePropertyChanged("IsDownloadCopy");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public bool CommentsOnly {
            get {
                return this.commentsOnlyField;
            }
            set {
                this.commentsOnlyField = value;
                this.RaisePropertyChanged("CommentsOnly");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=29)]
        public string[] ForceUpdateParagraphIds {
            get {
                return this.forceUpdateParagraphIdsField;
            }
            set {
                this.forceUpdateParagraphIdsField = value;
                this.RaisePropertyChanged("ForceUpdateParagraphIds");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool EncodeParagraphText {
            get {
                return this.encodeParagraphTextField;
            }
            set {
                this.encodeParagraphTextField = value;
                this.RaisePropertyChanged("EncodeParagraphText");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public bool AllowRewriteImageUrl {
            get {
                return this.allowRewriteImageUrlField;
            }
            set {
                this.allowRewriteImageUrlField = value;
                this.RaisePropertyChanged("AllowRewriteImageUrl");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string RootUrl {
            get {
                return this.rootUrlField;
            }
            set {
                this.rootUrlField = value;
                this.RaisePropertyChanged("RootUrl");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public bool OverrideSubjectIds {
            get {
                return this.overrideSubjectIdsField;
            }
            set {
                this.overrideSubjectIdsField = value;
                this.RaisePropertyChanged("OverrideSubjectIds");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class ListEditDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int objectIdField;
        
        private int excludeObjectIdField;
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private int subjectIdField;
        
        private bool includeSubjectDtoField;
        
        private string startParagraphIdField;
        
        private string endParagraphIdField;
        
        private string statusField;
        
        private bool notIncludeCompletedEditField;
        
        private string originalEndParagraphIdField;
        
        private string zoneTypeField;
        
        private System.DateTime updateDateField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
                this.RaisePropertyChanged("ObjectId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ExcludeObjectId {
            get {
                return this.excludeObjectIdField;
            }
            set {
                this.excludeObjectIdField = value;
                this.RaisePropertyChanged("ExcludeObjectId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
                this.RaisePropertyChanged("ReviewId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
                this.RaisePropertyChanged("DocumentId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
                this.RaisePropertyChanged("SubjectId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool IncludeSubjectDto {
            get {
                return this.includeSubjectDtoField;
            }
            set {
                this.includeSubjectDtoField = value;
                this.RaisePropertyChanged("IncludeSubjectDto");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string StartParagraphId {
            get {
                return this.startParagraphIdField;
            }
            set {
                this.startParagraphIdField = value;
                this.RaisePropertyChanged("StartParagraphId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string EndParagraphId {
            get {
                return this.endParagraphIdField;
            }
            set {
                this.endParagraphIdField = value;
                this.RaisePropertyChanged("EndParagraphId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool NotIncludeCompletedEdit {
            get {
                return this.notIncludeCompletedEditField;
            }
            set {
                this.notIncludeCompletedEditField = value;
                this.RaisePropertyChanged("NotIncludeCompletedEdit");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string OriginalEndParagraphId {
            get {
                return this.originalEndParagraphIdField;
            }
            set {
                this.originalEndParagraphIdField = value;
                this.RaisePropertyChanged("OriginalEndParagraphId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string ZoneType {
            get {
                return this.zoneTypeField;
            }
            set {
                this.zoneTypeField = value;
                this.RaisePropertyChanged("ZoneType");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
                this.RaisePropertyChanged("UpdateDate");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
