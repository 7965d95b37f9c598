namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class CultureConfigDTO {
        
        private string defaultCultureNameField;
        
        private bool useDefaultForNewUsersField;
        
        private bool enforceDefaultCultureField;
        
        private CultureDTO[] culturesField;
        
        public string DefaultCultureName {
            get {
                return this.defaultCultureNameField;
            }
            set {
                this.defaultCultureNameField = value;
            }
        }
        
        public bool UseDefaultForNewUsers {
            get {
                return this.useDefaultForNewUsersField;
            }
            set {
                this.useDefaultForNewUsersField = value;
            }
        }
        
        public bool EnforceDefaultCulture {
            get {
                return this.enforceDefaultCultureField;
            }
            set {
                this.enforceDefaultCultureField = value;
            }
        }
        
        public CultureDTO[] Cultures {
            get {
                return this.culturesField;
            }
            set {
                this.culturesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ListBookmarkParamsDTO {
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private string paragraphIdField;
        
        private bool includeSubjectDtoField;
        
        private int[] subjectIdsField;
        
        private int publicViewField;
        
        private bool generalBookmarksOnlyField;

        private bool allBookmarkField;

        private bool independentReviewOrSubteamsField;

        private bool independentReviewOrSubteamsOwnerField;
        
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
            }
        }
        
        public bool IncludeSubjectDto {
            get {
                return this.includeSubjectDtoField;
            }
            set {
                this.includeSubjectDtoField = value;
            }
        }
        
        public int[] SubjectIds {
            get {
                return this.subjectIdsField;
            }
            set {
                this.subjectIdsField = value;
            }
        }
        
        public int PublicView {
            get {
                return this.publicViewField;
            }
            set {
                this.publicViewField = value;
            }
        }
        
        public bool GeneralBookmarksOnly {
            get {
                return this.generalBookmarksOnlyField;
            }
            set {
                this.generalBookmarksOnlyField = value;
            }
        }

        public bool AllBookmark {
            get {
                return this.allBookmarkField;
            }
            set {
                this.allBookmarkField = value;
            }
        }

        public bool IndependentReviewOrSubteams {
            get {
                return this.independentReviewOrSubteamsField;
            }
            set {
                this.independentReviewOrSubteamsField = value;
            }
        }

        public bool IndependentReviewOrSubteamsOwner {
            get {
                return this.independentReviewOrSubteamsOwnerField;
            }
            set {
                this.independentReviewOrSubteamsOwnerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class BookmarkDTO {
        
        private int objectIdField;
        
        private int documentIdField;
        
        private int reviewIdField;
        
        private string paragraphIdField;
        
        private int subjectIdField;
        
        private SubjectDTO subjectDTOField;
        
        private string titleField;
        
        private string bookmarkTextField;
        
        private int publicViewField;
        
        private System.DateTime updateDateField;
        
        private string bookmarkIconField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
            }
        }
        
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        public SubjectDTO SubjectDTO {
            get {
                return this.subjectDTOField;
            }
            set {
                this.subjectDTOField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string BookmarkText {
            get {
                return this.bookmarkTextField;
            }
            set {
                this.bookmarkTextField = value;
            }
        }
        
        public int PublicView {
            get {
                return this.publicViewField;
            }
            set {
                this.publicViewField = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public string BookmarkIcon {
            get {
                return this.bookmarkIconField;
            }
            set {
                this.bookmarkIconField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class EditHistoryDTO {
        
        private int reviewIDField;
        
        private int documentIDField;
        
        private int editIdField;
        
        private int editVersionIdField;
        
        private string titleField;
        
        private int versionField;
        
        private System.DateTime updateDateField;
        
        private int modificationCountField;
        
        private string statusField;
        
        private SubjectDTO subjectDTOField;
        
        private SubjectDTO lastUpdatedBySubjectDTOField;
        
        public int ReviewID {
            get {
                return this.reviewIDField;
            }
            set {
                this.reviewIDField = value;
            }
        }
        
        public int DocumentID {
            get {
                return this.documentIDField;
            }
            set {
                this.documentIDField = value;
            }
        }
        
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        public int EditVersionId {
            get {
                return this.editVersionIdField;
            }
            set {
                this.editVersionIdField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public int ModificationCount {
            get {
                return this.modificationCountField;
            }
            set {
                this.modificationCountField = value;
            }
        }
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public SubjectDTO SubjectDTO {
            get {
                return this.subjectDTOField;
            }
            set {
                this.subjectDTOField = value;
            }
        }
        
        public SubjectDTO LastUpdatedBySubjectDTO {
            get {
                return this.lastUpdatedBySubjectDTOField;
            }
            set {
                this.lastUpdatedBySubjectDTOField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ListEditVersionDTO {
        
        private int objectIdField;
        
        private int editIdField;
        
        private int versionField;
        
        private string statusField;
        
        private bool descendingField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public bool Descending {
            get {
                return this.descendingField;
            }
            set {
                this.descendingField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ExtendedEditRoleDTO {
        
        private int editRoleIdField;
        
        private int editIdField;
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private int subjectIdField;
        
        private SubjectDTO subjectDTOField;
        
        private string startParagraphIdField;
        
        private string endParagraphIdField;
        
        private string titleField;
        
        private string descriptionField;
        
        private string reviewZoneRoleField;
        
        private System.DateTime updateDateField;
        
        private string defaultRoleForZoneField;
        
        private bool isEditInWordEnabledField;
        
        private string editInWordStatusField;
        
        private bool isContributorField;
        
        private bool checkOutField;
        
        public int EditRoleId {
            get {
                return this.editRoleIdField;
            }
            set {
                this.editRoleIdField = value;
            }
        }
        
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        public SubjectDTO SubjectDTO {
            get {
                return this.subjectDTOField;
            }
            set {
                this.subjectDTOField = value;
            }
        }
        
        public string StartParagraphId {
            get {
                return this.startParagraphIdField;
            }
            set {
                this.startParagraphIdField = value;
            }
        }
        
        public string EndParagraphId {
            get {
                return this.endParagraphIdField;
            }
            set {
                this.endParagraphIdField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string ReviewZoneRole {
            get {
                return this.reviewZoneRoleField;
            }
            set {
                this.reviewZoneRoleField = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public string DefaultRoleForZone {
            get {
                return this.defaultRoleForZoneField;
            }
            set {
                this.defaultRoleForZoneField = value;
            }
        }
        
        public bool IsEditInWordEnabled {
            get {
                return this.isEditInWordEnabledField;
            }
            set {
                this.isEditInWordEnabledField = value;
            }
        }
        
        public string EditInWordStatus {
            get {
                return this.editInWordStatusField;
            }
            set {
                this.editInWordStatusField = value;
            }
        }
        
        public bool IsContributor {
            get {
                return this.isContributorField;
            }
            set {
                this.isContributorField = value;
            }
        }
        
        public bool CheckOut {
            get {
                return this.checkOutField;
            }
            set {
                this.checkOutField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ListExtendedEditRoleDTO {
        
        private int editIdField;
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private int subjectIdField;
        
        private bool includeSubjectDtoField;
        
        private string startParagraphIdField;
        
        private string endParagraphIdField;
        
        private string editInWordStatusField;
        
        private bool notIncludeCompletedEditField;
        
        private System.DateTime updateDateField;
        
        private bool isEditInWordEnabledField;
        
        private bool isContributorField;
        
        private bool checkOutField;
        
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        public bool IncludeSubjectDto {
            get {
                return this.includeSubjectDtoField;
            }
            set {
                this.includeSubjectDtoField = value;
            }
        }
        
        public string StartParagraphId {
            get {
                return this.startParagraphIdField;
            }
            set {
                this.startParagraphIdField = value;
            }
        }
        
        public string EndParagraphId {
            get {
                return this.endParagraphIdField;
            }
            set {
                this.endParagraphIdField = value;
            }
        }
        
        public string EditInWordStatus {
            get {
                return this.editInWordStatusField;
            }
            set {
                this.editInWordStatusField = value;
            }
        }
        
        public bool NotIncludeCompletedEdit {
            get {
                return this.notIncludeCompletedEditField;
            }
            set {
                this.notIncludeCompletedEditField = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public bool IsEditInWordEnabled {
            get {
                return this.isEditInWordEnabledField;
            }
            set {
                this.isEditInWordEnabledField = value;
            }
        }
        
        public bool IsContributor {
            get {
                return this.isContributorField;
            }
            set {
                this.isContributorField = value;
            }
        }
        
        public bool CheckOut {
            get {
                return this.checkOutField;
            }
            set {
                this.checkOutField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class CellDTO {
        
        private string cellValueField;
        
        private System.Nullable<bool> isHiddenField;
        
        private System.Nullable<bool> isFormulaField;
        
        private string formulaValueField;
        
        private System.Nullable<FormulaType> formulaTypeField;
        
        public string CellValue {
            get {
                return this.cellValueField;
            }
            set {
                this.cellValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> IsHidden {
            get {
                return this.isHiddenField;
            }
            set {
                this.isHiddenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> IsFormula {
            get {
                return this.isFormulaField;
            }
            set {
                this.isFormulaField = value;
            }
        }
        
        public string FormulaValue {
            get {
                return this.formulaValueField;
            }
            set {
                this.formulaValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<FormulaType> FormulaType {
            get {
                return this.formulaTypeField;
            }
            set {
                this.formulaTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class EditRoleDTO {
        
        private int objectIdField;
        
        private int editIdField;
        
        private int subjectIdField;
        
        private string reviewZoneRoleField;
        
        private bool isContributorField;
        
        private bool checkOutField;

        private string subjectNameField;

        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        public string ReviewZoneRole {
            get {
                return this.reviewZoneRoleField;
            }
            set {
                this.reviewZoneRoleField = value;
            }
        }
        
        public bool IsContributor {
            get {
                return this.isContributorField;
            }
            set {
                this.isContributorField = value;
            }
        }
        
        public bool CheckOut {
            get {
                return this.checkOutField;
            }
            set {
                this.checkOutField = value;
            }
        }

        public string SubjectName {
            get {
                return this.subjectNameField;
            }
            set {
                this.subjectNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class EditVersionDTO {
        
        private int objectIdField;
        
        private int editIdField;
        
        private int versionField;
        
        private System.DateTime updateDateField;
        
        private int modificationCountField;
        
        private string statusField;
        
        private int replaceDocumentIdField;
        
        private int uploadedBySubjectIdField;
        
        private int lastUpdatedBySubjectIdField;
        
        private int uploadedByDelegateeSubjectIdField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int EditId {
            get {
                return this.editIdField;
            }
            set {
                this.editIdField = value;
            }
        }
        
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public int ModificationCount {
            get {
                return this.modificationCountField;
            }
            set {
                this.modificationCountField = value;
            }
        }
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public int ReplaceDocumentId {
            get {
                return this.replaceDocumentIdField;
            }
            set {
                this.replaceDocumentIdField = value;
            }
        }
        
        public int UploadedBySubjectId {
            get {
                return this.uploadedBySubjectIdField;
            }
            set {
                this.uploadedBySubjectIdField = value;
            }
        }
        
        public int LastUpdatedBySubjectId {
            get {
                return this.lastUpdatedBySubjectIdField;
            }
            set {
                this.lastUpdatedBySubjectIdField = value;
            }
        }
        
        public int UploadedByDelegateeSubjectId {
            get {
                return this.uploadedByDelegateeSubjectIdField;
            }
            set {
                this.uploadedByDelegateeSubjectIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class EditDTO {
        
        private int objectIdField;
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private int subjectIdField;
        
        private SubjectDTO subjectDTOField;
        
        private string startParagraphIdField;
        
        private string endParagraphIdField;
        
        private string titleField;
        
        private string descriptionField;
        
        private string subSectionStartParagraphIdField;
        
        private string subSectionEndParagraphIdField;
        
        private string defaultRoleForZoneField;
        
        private bool isEditInWordEnabledField;
        
        private string editInWordStatusField;
        
        private ZoneStatus zoneStatusField;
        
        private EditVersionDTO[] editVersionDTOsField;
        
        private string displayEditInWordStatusField;
        
        private EditRoleDTO[] editRoleDTOsField;
        
        private EditRoleDTO editInWordDownloadedByField;
        
        private System.DateTime createDateField;
        
        private System.DateTime updateDateField;
        
        private string[] paragraphIdsField;
        
        private string displayStartParagraphIdField;
        
        private string displayEndParagraphIdField;
        
        private string displayContributorsField;
        
        private string zoneRangeTypeField;
        
        private string originalTitleField;
        
        private string originalDescriptionField;
        
        private string originalEndParagraphIdField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        public int DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
            }
        }
        
        public SubjectDTO SubjectDTO {
            get {
                return this.subjectDTOField;
            }
            set {
                this.subjectDTOField = value;
            }
        }
        
        public string StartParagraphId {
            get {
                return this.startParagraphIdField;
            }
            set {
                this.startParagraphIdField = value;
            }
        }
        
        public string EndParagraphId {
            get {
                return this.endParagraphIdField;
            }
            set {
                this.endParagraphIdField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string subSectionStartParagraphId {
            get {
                return this.subSectionStartParagraphIdField;
            }
            set {
                this.subSectionStartParagraphIdField = value;
            }
        }
        
        public string subSectionEndParagraphId {
            get {
                return this.subSectionEndParagraphIdField;
            }
            set {
                this.subSectionEndParagraphIdField = value;
            }
        }
        
        public string DefaultRoleForZone {
            get {
                return this.defaultRoleForZoneField;
            }
            set {
                this.defaultRoleForZoneField = value;
            }
        }
        
        public bool IsEditInWordEnabled {
            get {
                return this.isEditInWordEnabledField;
            }
            set {
                this.isEditInWordEnabledField = value;
            }
        }
        
        public string EditInWordStatus {
            get {
                return this.editInWordStatusField;
            }
            set {
                this.editInWordStatusField = value;
            }
        }
        
        public ZoneStatus ZoneStatus {
            get {
                return this.zoneStatusField;
            }
            set {
                this.zoneStatusField = value;
            }
        }
        
        public EditVersionDTO[] EditVersionDTOs {
            get {
                return this.editVersionDTOsField;
            }
            set {
                this.editVersionDTOsField = value;
            }
        }
        
        public string DisplayEditInWordStatus {
            get {
                return this.displayEditInWordStatusField;
            }
            set {
                this.displayEditInWordStatusField = value;
            }
        }
        
        public EditRoleDTO[] EditRoleDTOs {
            get {
                return this.editRoleDTOsField;
            }
            set {
                this.editRoleDTOsField = value;
            }
        }
        
        public EditRoleDTO EditInWordDownloadedBy {
            get {
                return this.editInWordDownloadedByField;
            }
            set {
                this.editInWordDownloadedByField = value;
            }
        }
        
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public string[] ParagraphIds {
            get {
                return this.paragraphIdsField;
            }
            set {
                this.paragraphIdsField = value;
            }
        }
        
        public string DisplayStartParagraphId {
            get {
                return this.displayStartParagraphIdField;
            }
            set {
                this.displayStartParagraphIdField = value;
            }
        }
        
        public string DisplayEndParagraphId {
            get {
                return this.displayEndParagraphIdField;
            }
            set {
                this.displayEndParagraphIdField = value;
            }
        }

        public string DisplayContributors {
            get {
                return this.displayContributorsField;
            }
            set {
                this.displayContributorsField = value;
            }
        }

        public string ZoneRangeType {
            get {
                return this.zoneRangeTypeField;
            }
            set {
                this.zoneRangeTypeField = value;
            }
        }

        public string OriginalTitle {
            get {
                return this.originalTitleField;
            }
            set {
                this.originalTitleField = value;
            }
        }

        public string OriginalDescription {
            get {
                return this.originalDescriptionField;
            }
            set {
                this.originalDescriptionField = value;
            }
        }

        public string OriginalEndParagraphId {
            get {
                return this.originalEndParagraphIdField;
            }
            set {
                this.originalEndParagraphIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class CheckinOptionDTO {
        
        private int checkinModeField;
        
        private string descriptionField;
        
        private string extraInfoPopupField;
        
        private string versionLabelField;
        
        public int CheckinMode {
            get {
                return this.checkinModeField;
            }
            set {
                this.checkinModeField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string ExtraInfoPopup {
            get {
                return this.extraInfoPopupField;
            }
            set {
                this.extraInfoPopupField = value;
            }
        }
        
        public string VersionLabel {
            get {
                return this.versionLabelField;
            }
            set {
                this.versionLabelField = value;
            }
        }
    }
}
