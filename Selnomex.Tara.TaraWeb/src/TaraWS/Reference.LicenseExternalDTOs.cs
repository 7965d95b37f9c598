namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class FeedbackTypeDTO {
        
        private string nameField;

        private string inheritsField;

        private string bsAdapterField;

        private string webAdapterField;

        private string ajaxRefreshHandlerField;

        private string wordRenderXSLField;

        private string reconReportRenderXSLField;

        private string triggerStyleField;

        private string styleField;

        private string tableStyleField;

        private string paragraphStyleField;

        private bool allowReplyField;

        private int maxLengthField;

        private bool enableLikeField;

        private FeedbackTypeList groupTypeField;

        private FeedbackOptionDTO[] ratingsField;

        private string wordMLOutputStyleField;

        private string wordMLNumberingOutputStyleField;

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Inherits {
            get {
                return this.inheritsField;
            }
            set {
                this.inheritsField = value;
            }
        }
        
        public string BsAdapter {
            get {
                return this.bsAdapterField;
            }
            set {
                this.bsAdapterField = value;
            }
        }
        
        public string WebAdapter {
            get {
                return this.webAdapterField;
            }
            set {
                this.webAdapterField = value;
            }
        }
        
        public string AjaxRefreshHandler {
            get {
                return this.ajaxRefreshHandlerField;
            }
            set {
                this.ajaxRefreshHandlerField = value;
            }
        }
        
        public string WordRenderXSL {
            get {
                return this.wordRenderXSLField;
            }
            set {
                this.wordRenderXSLField = value;
            }
        }
        
        public string ReconReportRenderXSL {
            get {
                return this.reconReportRenderXSLField;
            }
            set {
                this.reconReportRenderXSLField = value;
            }
        }
        
        public string TriggerStyle {
            get {
                return this.triggerStyleField;
            }
            set {
                this.triggerStyleField = value;
            }
        }
        
        public string Style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
        
        public string TableStyle {
            get {
                return this.tableStyleField;
            }
            set {
                this.tableStyleField = value;
            }
        }
        
        public string ParagraphStyle {
            get {
                return this.paragraphStyleField;
            }
            set {
                this.paragraphStyleField = value;
            }
        }
        
        public bool AllowReply {
            get {
                return this.allowReplyField;
            }
            set {
                this.allowReplyField = value;
            }
        }
        
        public int MaxLength {
            get {
                return this.maxLengthField;
            }
            set {
                this.maxLengthField = value;
            }
        }
        
        public bool EnableLike {
            get {
                return this.enableLikeField;
            }
            set {
                this.enableLikeField = value;
            }
        }
        
        public FeedbackTypeList GroupType {
            get {
                return this.groupTypeField;
            }
            set {
                this.groupTypeField = value;
            }
        }
        
        public FeedbackOptionDTO[] Ratings {
            get {
                return this.ratingsField;
            }
            set {
                this.ratingsField = value;
            }
        }
        
        public string WordMLOutputStyle {
            get {
                return this.wordMLOutputStyleField;
            }
            set {
                this.wordMLOutputStyleField = value;
            }
        }
        
        public string WordMLNumberingOutputStyle {
            get {
                return this.wordMLNumberingOutputStyleField;
            }
            set {
                this.wordMLNumberingOutputStyleField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class FeedbackOptionDTO {
        
        private string nameField;

        private string titleField;

        private string descriptionField;

        private string colorField;

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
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
        
        public string Color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class FeedbackConfigDTO {
        
        private bool isFeebackEnabledField;

        private FeedbackDTO feedbackField;

        public bool IsFeebackEnabled {
            get {
                return this.isFeebackEnabledField;
            }
            set {
                this.isFeebackEnabledField = value;
            }
        }
        
        public FeedbackDTO Feedback {
            get {
                return this.feedbackField;
            }
            set {
                this.feedbackField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ConfigEntryDTO {
        
        private string entryNameField;

        private string entryValueField;

        public string EntryName {
            get {
                return this.entryNameField;
            }
            set {
                this.entryNameField = value;
            }
        }
        
        public string EntryValue {
            get {
                return this.entryValueField;
            }
            set {
                this.entryValueField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class LoginContextDTO {
        
        private WorkgroupDTO workgroupDTOField;

        private string workgroupRoleField;

        private string composeRoleField;

        private WorkgroupDTO homeWorkgroupDTOField;

        private string homeWorkgroupRoleField;

        private WorkgroupDTO masterLicenseWorkgroupDTOField;

        private string masterLicenseWorkgroupRoleField;

        private SubjectDTO subjectDTOField;

        private SubjectExtSourceDTO subjectExtSourceField;

        private LicenseFileDTO licenseFileDTOField;

        private LicenseFileDTO masterLicenseFileDTOField;

        private string authenticatingSystemConnectorField;

        private string contextIdField;

        private string authenticationTypeField;

        private string cultureNameField;

        private UserTypeRuntimePermissionDTO userTypePermissionField;

        private object offlineWebReviewDTOsField;

        private object offlineWebReviewIdsField;

        private object offlineWebCacheTimeField;

        public WorkgroupDTO WorkgroupDTO {
            get {
                return this.workgroupDTOField;
            }
            set {
                this.workgroupDTOField = value;
            }
        }
        
        public string WorkgroupRole {
            get {
                return this.workgroupRoleField;
            }
            set {
                this.workgroupRoleField = value;
            }
        }
        
        public string ComposeRole {
            get {
                return this.composeRoleField;
            }
            set {
                this.composeRoleField = value;
            }
        }
        
        public WorkgroupDTO HomeWorkgroupDTO {
            get {
                return this.homeWorkgroupDTOField;
            }
            set {
                this.homeWorkgroupDTOField = value;
            }
        }
        
        public string HomeWorkgroupRole {
            get {
                return this.homeWorkgroupRoleField;
            }
            set {
                this.homeWorkgroupRoleField = value;
            }
        }
        
        public WorkgroupDTO MasterLicenseWorkgroupDTO {
            get {
                return this.masterLicenseWorkgroupDTOField;
            }
            set {
                this.masterLicenseWorkgroupDTOField = value;
            }
        }
        
        public string MasterLicenseWorkgroupRole {
            get {
                return this.masterLicenseWorkgroupRoleField;
            }
            set {
                this.masterLicenseWorkgroupRoleField = value;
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
        
        public SubjectExtSourceDTO SubjectExtSource {
            get {
                return this.subjectExtSourceField;
            }
            set {
                this.subjectExtSourceField = value;
            }
        }
        
        public LicenseFileDTO LicenseFileDTO {
            get {
                return this.licenseFileDTOField;
            }
            set {
                this.licenseFileDTOField = value;
            }
        }
        
        public LicenseFileDTO MasterLicenseFileDTO {
            get {
                return this.masterLicenseFileDTOField;
            }
            set {
                this.masterLicenseFileDTOField = value;
            }
        }
        
        public string AuthenticatingSystemConnector {
            get {
                return this.authenticatingSystemConnectorField;
            }
            set {
                this.authenticatingSystemConnectorField = value;
            }
        }
        
        public string ContextId {
            get {
                return this.contextIdField;
            }
            set {
                this.contextIdField = value;
            }
        }
        
        public string AuthenticationType {
            get {
                return this.authenticationTypeField;
            }
            set {
                this.authenticationTypeField = value;
            }
        }
        
        public string CultureName {
            get {
                return this.cultureNameField;
            }
            set {
                this.cultureNameField = value;
            }
        }
        
        public UserTypeRuntimePermissionDTO UserTypePermission {
            get {
                return this.userTypePermissionField;
            }
            set {
                this.userTypePermissionField = value;
            }
        }
        
        public object OfflineWebReviewDTOs {
            get {
                return this.offlineWebReviewDTOsField;
            }
            set {
                this.offlineWebReviewDTOsField = value;
            }
        }
        
        public object OfflineWebReviewIds {
            get {
                return this.offlineWebReviewIdsField;
            }
            set {
                this.offlineWebReviewIdsField = value;
            }
        }
        
        public object OfflineWebCacheTime {
            get {
                return this.offlineWebCacheTimeField;
            }
            set {
                this.offlineWebCacheTimeField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class WorkgroupDTO {
        
        private string workgroupNameField;

        private string descriptionNoteField;

        private int objectIdField;

        private int licenseIdField;

        private string extSourceField;

        private string extRefField;

        private bool isTaskgroupField;

        private bool isPublicField;

        private bool isAllMonitorField;

        private int parentWorkgroupIdField;

        public string WorkgroupName {
            get {
                return this.workgroupNameField;
            }
            set {
                this.workgroupNameField = value;
            }
        }
        
        public string DescriptionNote {
            get {
                return this.descriptionNoteField;
            }
            set {
                this.descriptionNoteField = value;
            }
        }
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int LicenseId {
            get {
                return this.licenseIdField;
            }
            set {
                this.licenseIdField = value;
            }
        }
        
        public string ExtSource {
            get {
                return this.extSourceField;
            }
            set {
                this.extSourceField = value;
            }
        }
        
        public string ExtRef {
            get {
                return this.extRefField;
            }
            set {
                this.extRefField = value;
            }
        }
        
        public bool IsTaskgroup {
            get {
                return this.isTaskgroupField;
            }
            set {
                this.isTaskgroupField = value;
            }
        }
        
        public bool IsPublic {
            get {
                return this.isPublicField;
            }
            set {
                this.isPublicField = value;
            }
        }
        
        public bool IsAllMonitor {
            get {
                return this.isAllMonitorField;
            }
            set {
                this.isAllMonitorField = value;
            }
        }
        
        public int ParentWorkgroupId {
            get {
                return this.parentWorkgroupIdField;
            }
            set {
                this.parentWorkgroupIdField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class LicenseFileDTO {
        
        private int objectIdField;

        private int parentLicenseFileIdField;

        private System.DateTime updateDateField;

        private LicenseCountDTO[] licenseCountsField;

        private LicenseFeatureDTO[] licenseFeaturesField;

        private LicenseParameterDTO[] licenseParametersField;

        private string licenseDetailsXmlField;

        private string versionField;

        private int workgroupIdField;

        private string[] hostNamesField;

        private string endDateField;

        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int ParentLicenseFileId {
            get {
                return this.parentLicenseFileIdField;
            }
            set {
                this.parentLicenseFileIdField = value;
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
        
        public LicenseCountDTO[] LicenseCounts {
            get {
                return this.licenseCountsField;
            }
            set {
                this.licenseCountsField = value;
            }
        }
        
        public LicenseFeatureDTO[] LicenseFeatures {
            get {
                return this.licenseFeaturesField;
            }
            set {
                this.licenseFeaturesField = value;
            }
        }
        
        public LicenseParameterDTO[] LicenseParameters {
            get {
                return this.licenseParametersField;
            }
            set {
                this.licenseParametersField = value;
            }
        }
        
        public string LicenseDetailsXml {
            get {
                return this.licenseDetailsXmlField;
            }
            set {
                this.licenseDetailsXmlField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public int WorkgroupId {
            get {
                return this.workgroupIdField;
            }
            set {
                this.workgroupIdField = value;
            }
        }
        
        public string[] HostNames {
            get {
                return this.hostNamesField;
            }
            set {
                this.hostNamesField = value;
            }
        }
        
        public string EndDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class LicenseCountDTO {
        
        private string licenseTypeField;

        private string levelField;

        private int licenseCountField;

        private int userCountField;

        private int sublicenseCountField;

        private string remarksField;

        public string LicenseType {
            get {
                return this.licenseTypeField;
            }
            set {
                this.licenseTypeField = value;
            }
        }
        
        public string Level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
        
        public int LicenseCount {
            get {
                return this.licenseCountField;
            }
            set {
                this.licenseCountField = value;
            }
        }
        
        public int UserCount {
            get {
                return this.userCountField;
            }
            set {
                this.userCountField = value;
            }
        }
        
        public int SublicenseCount {
            get {
                return this.sublicenseCountField;
            }
            set {
                this.sublicenseCountField = value;
            }
        }
        
        public string Remarks {
            get {
                return this.remarksField;
            }
            set {
                this.remarksField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class LicenseFeatureDTO {
        
        private string featureNameField;

        private string featureParamsField;

        public string FeatureName {
            get {
                return this.featureNameField;
            }
            set {
                this.featureNameField = value;
            }
        }
        
        public string FeatureParams {
            get {
                return this.featureParamsField;
            }
            set {
                this.featureParamsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class LicenseParameterDTO {
        
        private string parameterNameField;

        private string parameterValueField;

        public string ParameterName {
            get {
                return this.parameterNameField;
            }
            set {
                this.parameterNameField = value;
            }
        }
        
        public string ParameterValue {
            get {
                return this.parameterValueField;
            }
            set {
                this.parameterValueField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class UserTypeRuntimePermissionDTO {
        
        private bool gL_USE_BOOKMARKField;

        private bool gL_COMMENT_SELECTIONField;

        private bool gL_RECON_REPORTField;

        private bool cP_SET_STATUSField;

        private bool cP_DOWNLOAD_COPYField;

        private bool cP_NOTIFYField;

        private bool cP_SIMPLE_DELEGATEField;

        private bool cP_SUMMARY_COMMENTField;

        private bool cP_WATCHField;

        private bool rT_NAVIGATION_PANEField;

        private bool rT_NAV_MINIMISEDField;

        private bool rT_GENERAL_COMMENTField;

        private bool rT_REVIEW_PROPERTIESField;

        private bool rT_VIEW_ORIGINAL_DOCUMENTField;

        private bool rT_PAGE_LAYOUTField;

        private bool rT_TRACK_CHANGESField;

        private bool rT_USER_SETTINGField;

        private bool cMP_NOTIFYField;

        private bool cMP_SIMPLIFYField;

        private bool cMP_TINYMCE_BUTTONField;

        private bool uS_CHANGE_OWN_USER_TYPEField;

        private string help_UrlField;

        public bool GL_USE_BOOKMARK {
            get {
                return this.gL_USE_BOOKMARKField;
            }
            set {
                this.gL_USE_BOOKMARKField = value;
            }
        }
        
        public bool GL_COMMENT_SELECTION {
            get {
                return this.gL_COMMENT_SELECTIONField;
            }
            set {
                this.gL_COMMENT_SELECTIONField = value;
            }
        }
        
        public bool GL_RECON_REPORT {
            get {
                return this.gL_RECON_REPORTField;
            }
            set {
                this.gL_RECON_REPORTField = value;
            }
        }
        
        public bool CP_SET_STATUS {
            get {
                return this.cP_SET_STATUSField;
            }
            set {
                this.cP_SET_STATUSField = value;
            }
        }
        
        public bool CP_DOWNLOAD_COPY {
            get {
                return this.cP_DOWNLOAD_COPYField;
            }
            set {
                this.cP_DOWNLOAD_COPYField = value;
            }
        }
        
        public bool CP_NOTIFY {
            get {
                return this.cP_NOTIFYField;
            }
            set {
                this.cP_NOTIFYField = value;
            }
        }
        
        public bool CP_SIMPLE_DELEGATE {
            get {
                return this.cP_SIMPLE_DELEGATEField;
            }
            set {
                this.cP_SIMPLE_DELEGATEField = value;
            }
        }
        
        public bool CP_SUMMARY_COMMENT {
            get {
                return this.cP_SUMMARY_COMMENTField;
            }
            set {
                this.cP_SUMMARY_COMMENTField = value;
            }
        }
        
        public bool CP_WATCH {
            get {
                return this.cP_WATCHField;
            }
            set {
                this.cP_WATCHField = value;
            }
        }
        
        public bool RT_NAVIGATION_PANE {
            get {
                return this.rT_NAVIGATION_PANEField;
            }
            set {
                this.rT_NAVIGATION_PANEField = value;
            }
        }
        
        public bool RT_NAV_MINIMISED {
            get {
                return this.rT_NAV_MINIMISEDField;
            }
            set {
                this.rT_NAV_MINIMISEDField = value;
            }
        }
        
        public bool RT_GENERAL_COMMENT {
            get {
                return this.rT_GENERAL_COMMENTField;
            }
            set {
                this.rT_GENERAL_COMMENTField = value;
            }
        }
        
        public bool RT_REVIEW_PROPERTIES {
            get {
                return this.rT_REVIEW_PROPERTIESField;
            }
            set {
                this.rT_REVIEW_PROPERTIESField = value;
            }
        }
        
        public bool RT_VIEW_ORIGINAL_DOCUMENT {
            get {
                return this.rT_VIEW_ORIGINAL_DOCUMENTField;
            }
            set {
                this.rT_VIEW_ORIGINAL_DOCUMENTField = value;
            }
        }
        
        public bool RT_PAGE_LAYOUT {
            get {
                return this.rT_PAGE_LAYOUTField;
            }
            set {
                this.rT_PAGE_LAYOUTField = value;
            }
        }
        
        public bool RT_TRACK_CHANGES {
            get {
                return this.rT_TRACK_CHANGESField;
            }
            set {
                this.rT_TRACK_CHANGESField = value;
            }
        }
        
        public bool RT_USER_SETTING {
            get {
                return this.rT_USER_SETTINGField;
            }
            set {
                this.rT_USER_SETTINGField = value;
            }
        }
        
        public bool CMP_NOTIFY {
            get {
                return this.cMP_NOTIFYField;
            }
            set {
                this.cMP_NOTIFYField = value;
            }
        }
        
        public bool CMP_SIMPLIFY {
            get {
                return this.cMP_SIMPLIFYField;
            }
            set {
                this.cMP_SIMPLIFYField = value;
            }
        }
        
        public bool CMP_TINYMCE_BUTTON {
            get {
                return this.cMP_TINYMCE_BUTTONField;
            }
            set {
                this.cMP_TINYMCE_BUTTONField = value;
            }
        }
        
        public bool US_CHANGE_OWN_USER_TYPE {
            get {
                return this.uS_CHANGE_OWN_USER_TYPEField;
            }
            set {
                this.uS_CHANGE_OWN_USER_TYPEField = value;
            }
        }
        
        public string Help_Url {
            get {
                return this.help_UrlField;
            }
            set {
                this.help_UrlField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class SyncDataExternalUserDTO {
        
        private string fullNameField;

        private string mailAddressField;

        private string roleField;

        public string FullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
        
        public string MailAddress {
            get {
                return this.mailAddressField;
            }
            set {
                this.mailAddressField = value;
            }
        }
        
        public string Role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class SyncDataDTO {
        
        private string[] syncFailuresField;

        private SyncDataExternalUserDTO[] usersField;

        public string[] SyncFailures {
            get {
                return this.syncFailuresField;
            }
            set {
                this.syncFailuresField = value;
            }
        }
        
        public SyncDataExternalUserDTO[] Users {
            get {
                return this.usersField;
            }
            set {
                this.usersField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ExternalGroupDTO {
        
        private string nameField;

        private string workgroupExtRefField;

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string WorkgroupExtRef {
            get {
                return this.workgroupExtRefField;
            }
            set {
                this.workgroupExtRefField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public abstract partial class AbstractExternalSessionData {
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class ExternalUserDTO {
        
        private string mailAddressField;

        private string fullNameField;

        private string extSourceField;

        private string subjectRefField;

        private string extRefField;

        private bool activeField;

        public string MailAddress {
            get {
                return this.mailAddressField;
            }
            set {
                this.mailAddressField = value;
            }
        }
        
        public string FullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
        
        public string ExtSource {
            get {
                return this.extSourceField;
            }
            set {
                this.extSourceField = value;
            }
        }
        
        public string SubjectRef {
            get {
                return this.subjectRefField;
            }
            set {
                this.subjectRefField = value;
            }
        }
        
        public string ExtRef {
            get {
                return this.extRefField;
            }
            set {
                this.extRefField = value;
            }
        }
        
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class LoginArgumentDTO {
        
        private string argumentNameField;

        private bool renderAsListField;

        private string[] valuesField;

        public string ArgumentName {
            get {
                return this.argumentNameField;
            }
            set {
                this.argumentNameField = value;
            }
        }
        
        public bool RenderAsList {
            get {
                return this.renderAsListField;
            }
            set {
                this.renderAsListField = value;
            }
        }
        
        public string[] Values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public partial class SystemConnectorDTO {
        
        private string connectorNameField;

        private string sAML2LoginUrlField;

        private NameValueDTO[] loginSourcesField;

        private bool supportsImpersonationField;

        private bool isNativeConnectorField;

        private bool canChangeUserPasswordField;

        private bool hasExternalContentField;

        private bool usesExternalUsersField;

        private bool usesExternalGroupsField;

        private bool usesExternalSessionsField;

        private bool hasExitPointsField;

        private LoginArgumentDTO userArg1Field;

        private LoginArgumentDTO userArg2Field;

        private bool requiresUserArg1Field;

        private bool requiresUserArg2Field;

        private bool requiresNTImpersonationField;

        private string iconPathField;

        private bool supportsExternalInboxField;

        private bool changeOwnerNoUnlockField;

        private bool supportsExternalAnnotationsField;

        private bool supportsDisableEmailsField;

        private string connectorDisplayNameField;

        public string ConnectorName {
            get {
                return this.connectorNameField;
            }
            set {
                this.connectorNameField = value;
            }
        }
        
        public string SAML2LoginUrl {
            get {
                return this.sAML2LoginUrlField;
            }
            set {
                this.sAML2LoginUrlField = value;
            }
        }
        
        public NameValueDTO[] LoginSources {
            get {
                return this.loginSourcesField;
            }
            set {
                this.loginSourcesField = value;
            }
        }
        
        public bool SupportsImpersonation {
            get {
                return this.supportsImpersonationField;
            }
            set {
                this.supportsImpersonationField = value;
            }
        }
        
        public bool IsNativeConnector {
            get {
                return this.isNativeConnectorField;
            }
            set {
                this.isNativeConnectorField = value;
            }
        }
        
        public bool CanChangeUserPassword {
            get {
                return this.canChangeUserPasswordField;
            }
            set {
                this.canChangeUserPasswordField = value;
            }
        }
        
        public bool HasExternalContent {
            get {
                return this.hasExternalContentField;
            }
            set {
                this.hasExternalContentField = value;
            }
        }
        
        public bool UsesExternalUsers {
            get {
                return this.usesExternalUsersField;
            }
            set {
                this.usesExternalUsersField = value;
            }
        }
        
        public bool UsesExternalGroups {
            get {
                return this.usesExternalGroupsField;
            }
            set {
                this.usesExternalGroupsField = value;
            }
        }
        
        public bool UsesExternalSessions {
            get {
                return this.usesExternalSessionsField;
            }
            set {
                this.usesExternalSessionsField = value;
            }
        }
        
        public bool HasExitPoints {
            get {
                return this.hasExitPointsField;
            }
            set {
                this.hasExitPointsField = value;
            }
        }
        
        public LoginArgumentDTO UserArg1 {
            get {
                return this.userArg1Field;
            }
            set {
                this.userArg1Field = value;
            }
        }
        
        public LoginArgumentDTO UserArg2 {
            get {
                return this.userArg2Field;
            }
            set {
                this.userArg2Field = value;
            }
        }
        
        public bool RequiresUserArg1 {
            get {
                return this.requiresUserArg1Field;
            }
            set {
                this.requiresUserArg1Field = value;
            }
        }
        
        public bool RequiresUserArg2 {
            get {
                return this.requiresUserArg2Field;
            }
            set {
                this.requiresUserArg2Field = value;
            }
        }
        
        public bool RequiresNTImpersonation {
            get {
                return this.requiresNTImpersonationField;
            }
            set {
                this.requiresNTImpersonationField = value;
            }
        }
        
        public string IconPath {
            get {
                return this.iconPathField;
            }
            set {
                this.iconPathField = value;
            }
        }
        
        public bool SupportsExternalInbox {
            get {
                return this.supportsExternalInboxField;
            }
            set {
                this.supportsExternalInboxField = value;
            }
        }
        
        public bool ChangeOwnerNoUnlock {
            get {
                return this.changeOwnerNoUnlockField;
            }
            set {
                this.changeOwnerNoUnlockField = value;
            }
        }
        
        public bool SupportsExternalAnnotations {
            get {
                return this.supportsExternalAnnotationsField;
            }
            set {
                this.supportsExternalAnnotationsField = value;
            }
        }
        
        public bool SupportsDisableEmails {
            get {
                return this.supportsDisableEmailsField;
            }
            set {
                this.supportsDisableEmailsField = value;
            }
        }
        
        public string ConnectorDisplayName {
            get {
                return this.connectorDisplayNameField;
            }
            set {
                this.connectorDisplayNameField = value;
            }
        }
    }
}
