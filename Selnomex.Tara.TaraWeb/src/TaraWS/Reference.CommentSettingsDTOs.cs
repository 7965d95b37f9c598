namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class OfflineDataPackageDTO {
        
        private int reviewIdField;
        
        private string guidField;
        
        private string filePathField;
        
        private int totalNumberOfChunkField;
        
        public int ReviewId {
            get {
                return this.reviewIdField;
            }
            set {
                this.reviewIdField = value;
            }
        }
        
        public string Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        public string FilePath {
            get {
                return this.filePathField;
            }
            set {
                this.filePathField = value;
            }
        }
        
        public int TotalNumberOfChunk {
            get {
                return this.totalNumberOfChunkField;
            }
            set {
                this.totalNumberOfChunkField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class TrustedClientDTO {
        
        private int objectIdField;
        
        private string titleField;
        
        private string accessKeyField;
        
        private string serviceRefField;
        
        private string iPAddressField;
        
        private string netmaskField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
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
        
        public string AccessKey {
            get {
                return this.accessKeyField;
            }
            set {
                this.accessKeyField = value;
            }
        }
        
        public string ServiceRef {
            get {
                return this.serviceRefField;
            }
            set {
                this.serviceRefField = value;
            }
        }
        
        public string IPAddress {
            get {
                return this.iPAddressField;
            }
            set {
                this.iPAddressField = value;
            }
        }
        
        public string Netmask {
            get {
                return this.netmaskField;
            }
            set {
                this.netmaskField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class ConfigDTO {
        
        private int objectIdField;
        
        private string refObjectTypeField;
        
        private int refObjectIdField;
        
        private string entryNameField;
        
        private string stringParam1Field;
        
        private string stringParam2Field;
        
        private int intParam1Field;
        
        private int intParam2Field;
        
        private System.DateTime dateParam1Field;
        
        private System.DateTime dateParam2Field;
        
        private string textParam1Field;
        
        private string lineageField;
        
        private bool allowOverrideField;
        
        private string requestedRefObjectTypeField;
        
        private int requestedRefObjectIdField;

        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public string RefObjectType {
            get {
                return this.refObjectTypeField;
            }
            set {
                this.refObjectTypeField = value;
            }
        }
        
        public int RefObjectId {
            get {
                return this.refObjectIdField;
            }
            set {
                this.refObjectIdField = value;
            }
        }
        
        public string EntryName {
            get {
                return this.entryNameField;
            }
            set {
                this.entryNameField = value;
            }
        }
        
        public string StringParam1 {
            get {
                return this.stringParam1Field;
            }
            set {
                this.stringParam1Field = value;
            }
        }
        
        public string StringParam2 {
            get {
                return this.stringParam2Field;
            }
            set {
                this.stringParam2Field = value;
            }
        }
        
        public int IntParam1 {
            get {
                return this.intParam1Field;
            }
            set {
                this.intParam1Field = value;
            }
        }
        
        public int IntParam2 {
            get {
                return this.intParam2Field;
            }
            set {
                this.intParam2Field = value;
            }
        }
        
        public System.DateTime DateParam1 {
            get {
                return this.dateParam1Field;
            }
            set {
                this.dateParam1Field = value;
            }
        }
        
        public System.DateTime DateParam2 {
            get {
                return this.dateParam2Field;
            }
            set {
                this.dateParam2Field = value;
            }
        }
        
        public string TextParam1 {
            get {
                return this.textParam1Field;
            }
            set {
                this.textParam1Field = value;
            }
        }
        
        public string Lineage {
            get {
                return this.lineageField;
            }
            set {
                this.lineageField = value;
            }
        }
        
        public bool AllowOverride {
            get {
                return this.allowOverrideField;
            }
            set {
                this.allowOverrideField = value;
            }
        }
        
        public string RequestedRefObjectType {
            get {
                return this.requestedRefObjectTypeField;
            }
            set {
                this.requestedRefObjectTypeField = value;
            }
        }
        
        public int RequestedRefObjectId {
            get {
                return this.requestedRefObjectIdField;
            }
            set {
                this.requestedRefObjectIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class SettingsDTO {
        
        private int objectIdField;
        
        private string refObjectTypeField;
        
        private int refObjectIdField;
        
        private string entryNameField;
        
        private string stringParam1Field;
        
        private string stringParam2Field;
        
        private int intParam1Field;
        
        private int intParam2Field;
        
        private System.DateTime dateParam1Field;
        
        private System.DateTime dateParam2Field;
        
        private string textParam1Field;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public string RefObjectType {
            get {
                return this.refObjectTypeField;
            }
            set {
                this.refObjectTypeField = value;
            }
        }
        
        public int RefObjectId {
            get {
                return this.refObjectIdField;
            }
            set {
                this.refObjectIdField = value;
            }
        }
        
        public string EntryName {
            get {
                return this.entryNameField;
            }
            set {
                this.entryNameField = value;
            }
        }
        
        public string StringParam1 {
            get {
                return this.stringParam1Field;
            }
            set {
                this.stringParam1Field = value;
            }
        }
        
        public string StringParam2 {
            get {
                return this.stringParam2Field;
            }
            set {
                this.stringParam2Field = value;
            }
        }
        
        public int IntParam1 {
            get {
                return this.intParam1Field;
            }
            set {
                this.intParam1Field = value;
            }
        }
        
        public int IntParam2 {
            get {
                return this.intParam2Field;
            }
            set {
                this.intParam2Field = value;
            }
        }
        
        public System.DateTime DateParam1 {
            get {
                return this.dateParam1Field;
            }
            set {
                this.dateParam1Field = value;
            }
        }
        
        public System.DateTime DateParam2 {
            get {
                return this.dateParam2Field;
            }
            set {
                this.dateParam2Field = value;
            }
        }
        
        public string TextParam1 {
            get {
                return this.textParam1Field;
            }
            set {
                this.textParam1Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class EmailQueueEntryDTO {
        
        private int objectIdField;
        
        private System.DateTime dueDateField;
        
        private System.DateTime startDateField;
        
        private System.DateTime endDateField;
        
        private string statusField;
        
        private string serviceIdField;
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private int senderIdField;
        
        private int participantIdField;
        
        private int recipientIdField;
        
        private int reminderDaysField;
        
        private string emailTypeField;
        
        private string emailCategoryField;
        
        private string textParam1Field;
        
        private string outputTextField;
        
        private SubjectDTO senderField;
        
        private SubjectDTO recipientField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public System.DateTime DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        public System.DateTime EndDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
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
        
        public string ServiceId {
            get {
                return this.serviceIdField;
            }
            set {
                this.serviceIdField = value;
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
        
        public int SenderId {
            get {
                return this.senderIdField;
            }
            set {
                this.senderIdField = value;
            }
        }
        
        public int ParticipantId {
            get {
                return this.participantIdField;
            }
            set {
                this.participantIdField = value;
            }
        }
        
        public int RecipientId {
            get {
                return this.recipientIdField;
            }
            set {
                this.recipientIdField = value;
            }
        }
        
        public int ReminderDays {
            get {
                return this.reminderDaysField;
            }
            set {
                this.reminderDaysField = value;
            }
        }
        
        public string EmailType {
            get {
                return this.emailTypeField;
            }
            set {
                this.emailTypeField = value;
            }
        }
        
        public string EmailCategory {
            get {
                return this.emailCategoryField;
            }
            set {
                this.emailCategoryField = value;
            }
        }
        
        public string TextParam1 {
            get {
                return this.textParam1Field;
            }
            set {
                this.textParam1Field = value;
            }
        }
        
        public string OutputText {
            get {
                return this.outputTextField;
            }
            set {
                this.outputTextField = value;
            }
        }
        
        public SubjectDTO Sender {
            get {
                return this.senderField;
            }
            set {
                this.senderField = value;
            }
        }
        
        public SubjectDTO Recipient {
            get {
                return this.recipientField;
            }
            set {
                this.recipientField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class WorkgroupMemberDTO {
        
        private int objectIdField;
        
        private int workgroupIdField;
        
        private string workgroupRoleField;
        
        private string composeRoleField;
        
        private int subjectIdField;
        
        private SubjectDTO subjectDTOField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class CommentStatsDTO {
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private string paragraphIdField;
        
        private string statusField;
        
        private int subjectIdField;
        
        private string commentTypeField;
        
        private int countField;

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
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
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
        
        public string CommentType {
            get {
                return this.commentTypeField;
            }
            set {
                this.commentTypeField = value;
            }
        }
        
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class CommentStatsParamsDTO {
        
        private ListCommentParamsDTO listCommentParamsDTOField;
        
        private bool groupByReviewIdField;
        
        private bool groupByDocumentIdField;
        
        private bool groupByParagraphIdField;
        
        private bool groupByStatusField;
        
        private bool groupBySubjectIdField;
        
        private bool groupByCommentTypeField;
        
        public ListCommentParamsDTO ListCommentParamsDTO {
            get {
                return this.listCommentParamsDTOField;
            }
            set {
                this.listCommentParamsDTOField = value;
            }
        }
        
        public bool GroupByReviewId {
            get {
                return this.groupByReviewIdField;
            }
            set {
                this.groupByReviewIdField = value;
            }
        }
        
        public bool GroupByDocumentId {
            get {
                return this.groupByDocumentIdField;
            }
            set {
                this.groupByDocumentIdField = value;
            }
        }
        
        public bool GroupByParagraphId {
            get {
                return this.groupByParagraphIdField;
            }
            set {
                this.groupByParagraphIdField = value;
            }
        }
        
        public bool GroupByStatus {
            get {
                return this.groupByStatusField;
            }
            set {
                this.groupByStatusField = value;
            }
        }
        
        public bool GroupBySubjectId {
            get {
                return this.groupBySubjectIdField;
            }
            set {
                this.groupBySubjectIdField = value;
            }
        }
        
        public bool GroupByCommentType {
            get {
                return this.groupByCommentTypeField;
            }
            set {
                this.groupByCommentTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class ParagraphCommentDetailsDTO {
        
        private string paragraphIdField;
        
        private int openChangesField;
        
        private int proposedChangesField;
        
        private string paragraphTextField;
        
        private string paragraphHTMLTextField;
        
        private int[] conflictingHeadCommentIdsField;
        
        private CommentDTO[][] commentsField;
        
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
            }
        }
        
        public int OpenChanges {
            get {
                return this.openChangesField;
            }
            set {
                this.openChangesField = value;
            }
        }
        
        public int ProposedChanges {
            get {
                return this.proposedChangesField;
            }
            set {
                this.proposedChangesField = value;
            }
        }
        
        public string ParagraphText {
            get {
                return this.paragraphTextField;
            }
            set {
                this.paragraphTextField = value;
            }
        }
        
        public string ParagraphHTMLText {
            get {
                return this.paragraphHTMLTextField;
            }
            set {
                this.paragraphHTMLTextField = value;
            }
        }
        
        public int[] ConflictingHeadCommentIds {
            get {
                return this.conflictingHeadCommentIdsField;
            }
            set {
                this.conflictingHeadCommentIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfCommentDTO")]
        [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public CommentDTO[][] Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class CommentDTO {
        
        private int objectIdField;
        
        private int documentIdField;
        
        private int reviewIdField;
        
        private string paragraphIdField;
        
        private string locationField;
        
        private string effectiveLocationField;
        
        private int parentCommentIdField;
        
        private int commentNumberField;
        
        private int threadCommentIdField;
        
        private int subjectIdField;
        
        private int reconcileSubjectIdField;
        
        private string commentDataField;
        
        private string statusField;
        
        private System.DateTime createDateField;
        
        private System.DateTime updateDateField;
        
        private string commentTypeField;
        
        private string commentTextField;
        
        private string paragraphTextField;
        
        private string originalTextField;
        
        private string reconcileTextField;
        
        private string categoryTextField;
        
        private string reviewerCategoryTextField;
        
        private int attachDocumentIdField;
        
        private string attachFileNameField;
        
        private int totalAgreeField;
        
        private int totalDisagreeField;
        
        private string currentUserRatingField;
        
        private SubjectDTO subjectDTOField;
        
        private SubjectDTO reconcileSubjectDTOField;
        
        private int depthField;
        
        private bool hasChildrenField;
        
        private string previousTextField;
        
        private System.Xml.XmlNode xmlDiffField;
        
        private bool isSensitiveInfoErasedField;
        
        private CommentDTO[] otherAffectedCommentField;
        
        private int commentSequenceField;
        
        private int publishToMasterField;
        
        private int subReviewCommentIdField;
        
        private int mergedCommentIdField;
        
        private bool isNewCommentFromMergeField;
        
        private int headCommentIdField;
        
        private string headCommentTypeField;
        
        private bool isHeaderFooterField;
        
        private SubjectDTO[] agreeListField;
        
        private SubjectDTO[] disagreeListField;
        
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
        
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        public string EffectiveLocation {
            get {
                return this.effectiveLocationField;
            }
            set {
                this.effectiveLocationField = value;
            }
        }
        
        public int ParentCommentId {
            get {
                return this.parentCommentIdField;
            }
            set {
                this.parentCommentIdField = value;
            }
        }
        
        public int CommentNumber {
            get {
                return this.commentNumberField;
            }
            set {
                this.commentNumberField = value;
            }
        }
        
        public int ThreadCommentId {
            get {
                return this.threadCommentIdField;
            }
            set {
                this.threadCommentIdField = value;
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
        
        public int ReconcileSubjectId {
            get {
                return this.reconcileSubjectIdField;
            }
            set {
                this.reconcileSubjectIdField = value;
            }
        }
        
        public string CommentData {
            get {
                return this.commentDataField;
            }
            set {
                this.commentDataField = value;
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
        
        public string CommentType {
            get {
                return this.commentTypeField;
            }
            set {
                this.commentTypeField = value;
            }
        }
        
        public string CommentText {
            get {
                return this.commentTextField;
            }
            set {
                this.commentTextField = value;
            }
        }
        
        public string ParagraphText {
            get {
                return this.paragraphTextField;
            }
            set {
                this.paragraphTextField = value;
            }
        }
        
        public string OriginalText {
            get {
                return this.originalTextField;
            }
            set {
                this.originalTextField = value;
            }
        }
        
        public string ReconcileText {
            get {
                return this.reconcileTextField;
            }
            set {
                this.reconcileTextField = value;
            }
        }
        
        public string CategoryText {
            get {
                return this.categoryTextField;
            }
            set {
                this.categoryTextField = value;
            }
        }
        
        public string ReviewerCategoryText {
            get {
                return this.reviewerCategoryTextField;
            }
            set {
                this.reviewerCategoryTextField = value;
            }
        }
        
        public int AttachDocumentId {
            get {
                return this.attachDocumentIdField;
            }
            set {
                this.attachDocumentIdField = value;
            }
        }
        
        public string AttachFileName {
            get {
                return this.attachFileNameField;
            }
            set {
                this.attachFileNameField = value;
            }
        }
        
        public int TotalAgree {
            get {
                return this.totalAgreeField;
            }
            set {
                this.totalAgreeField = value;
            }
        }
        
        public int TotalDisagree {
            get {
                return this.totalDisagreeField;
            }
            set {
                this.totalDisagreeField = value;
            }
        }
        
        public string CurrentUserRating {
            get {
                return this.currentUserRatingField;
            }
            set {
                this.currentUserRatingField = value;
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
        
        public SubjectDTO ReconcileSubjectDTO {
            get {
                return this.reconcileSubjectDTOField;
            }
            set {
                this.reconcileSubjectDTOField = value;
            }
        }
        
        public int Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        public bool HasChildren {
            get {
                return this.hasChildrenField;
            }
            set {
                this.hasChildrenField = value;
            }
        }
        
        public string PreviousText {
            get {
                return this.previousTextField;
            }
            set {
                this.previousTextField = value;
            }
        }
        
        public System.Xml.XmlNode XmlDiff {
            get {
                return this.xmlDiffField;
            }
            set {
                this.xmlDiffField = value;
            }
        }
        
        public bool IsSensitiveInfoErased {
            get {
                return this.isSensitiveInfoErasedField;
            }
            set {
                this.isSensitiveInfoErasedField = value;
            }
        }
        
        public CommentDTO[] OtherAffectedComment {
            get {
                return this.otherAffectedCommentField;
            }
            set {
                this.otherAffectedCommentField = value;
            }
        }
        
        public int CommentSequence {
            get {
                return this.commentSequenceField;
            }
            set {
                this.commentSequenceField = value;
            }
        }
        
        public int PublishToMaster {
            get {
                return this.publishToMasterField;
            }
            set {
                this.publishToMasterField = value;
            }
        }
        
        public int SubReviewCommentId {
            get {
                return this.subReviewCommentIdField;
            }
            set {
                this.subReviewCommentIdField = value;
            }
        }
        
        public int MergedCommentId {
            get {
                return this.mergedCommentIdField;
            }
            set {
                this.mergedCommentIdField = value;
            }
        }
        
        public bool IsNewCommentFromMerge {
            get {
                return this.isNewCommentFromMergeField;
            }
            set {
                this.isNewCommentFromMergeField = value;
            }
        }
        
        public int HeadCommentId {
            get {
                return this.headCommentIdField;
            }
            set {
                this.headCommentIdField = value;
            }
        }
        
        public string HeadCommentType {
            get {
                return this.headCommentTypeField;
            }
            set {
                this.headCommentTypeField = value;
            }
        }
        
        public bool IsHeaderFooter {
            get {
                return this.isHeaderFooterField;
            }
            set {
                this.isHeaderFooterField = value;
            }
        }
        
        public SubjectDTO[] AgreeList {
            get {
                return this.agreeListField;
            }
            set {
                this.agreeListField = value;
            }
        }
        
        public SubjectDTO[] DisagreeList {
            get {
                return this.disagreeListField;
            }
            set {
                this.disagreeListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class CommentHistoryDTO {
        
        private int objectIdField;
        
        private int commentIdField;
        
        private int subjectIdField;
        
        private System.DateTime updateDateField;
        
        private string commentActionField;
        
        private string statusField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int CommentId {
            get {
                return this.commentIdField;
            }
            set {
                this.commentIdField = value;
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
        
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
            }
        }
        
        public string CommentAction {
            get {
                return this.commentActionField;
            }
            set {
                this.commentActionField = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class CommentLikeDTO {
        
        private int objectIdField;
        
        private int commentIdField;
        
        private int subjectIdField;
        
        private string likesField;
        
        private System.DateTime createDateField;
        
        private System.DateTime updateDateField;
        
        public int ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int CommentId {
            get {
                return this.commentIdField;
            }
            set {
                this.commentIdField = value;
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
        
        public string Likes {
            get {
                return this.likesField;
            }
            set {
                this.likesField = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class ParticipantDTO {
        
        private int objectIdField;
        
        private int reviewIdField;
        
        private int subjectIdField;
        
        private string roleField;
        
        private string statusField;
        
        private string descriptionField;
        
        private string summaryField;
        
        private System.DateTime updateDateField;
        
        private ReviewDTO reviewDTOField;
        
        private SubjectDTO subjectDTOField;
        
        private int reviewTimeField;
        
        private bool watchField;
        
        private int statusSequenceField;
        
        private string reviewZoneRoleField;
        
        private int delegatedByField;
        
        private bool managerDelegatorField;
        
        private string[] subteamListField;
        
        private string capacityField;
        
        private string opinionField;
        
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
        
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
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
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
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
        
        public string Summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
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
        
        public ReviewDTO ReviewDTO {
            get {
                return this.reviewDTOField;
            }
            set {
                this.reviewDTOField = value;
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
        
        public int ReviewTime {
            get {
                return this.reviewTimeField;
            }
            set {
                this.reviewTimeField = value;
            }
        }
        
        public bool Watch {
            get {
                return this.watchField;
            }
            set {
                this.watchField = value;
            }
        }
        
        public int StatusSequence {
            get {
                return this.statusSequenceField;
            }
            set {
                this.statusSequenceField = value;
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
        
        public int DelegatedBy {
            get {
                return this.delegatedByField;
            }
            set {
                this.delegatedByField = value;
            }
        }
        
        public bool ManagerDelegator {
            get {
                return this.managerDelegatorField;
            }
            set {
                this.managerDelegatorField = value;
            }
        }
        
        public string[] SubteamList {
            get {
                return this.subteamListField;
            }
            set {
                this.subteamListField = value;
            }
        }
        
        public string Capacity {
            get {
                return this.capacityField;
            }
            set {
                this.capacityField = value;
            }
        }
        
        public string Opinion {
            get {
                return this.opinionField;
            }
            set {
                this.opinionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class CultureDTO {
        
        private string cultureNameField;
        
        private string loginPageTitleField;
        
        private string displayDateFormatField;
        
        private string displayTimeFormatField;
        
        private string displayCultureNameField;
        
        private string defaultLogInToField;

        public string CultureName {
            get {
                return this.cultureNameField;
            }
            set {
                this.cultureNameField = value;
            }
        }
        
        public string LoginPageTitle {
            get {
                return this.loginPageTitleField;
            }
            set {
                this.loginPageTitleField = value;
            }
        }
        
        public string DisplayDateFormat {
            get {
                return this.displayDateFormatField;
            }
            set {
                this.displayDateFormatField = value;
            }
        }
        
        public string DisplayTimeFormat {
            get {
                return this.displayTimeFormatField;
            }
            set {
                this.displayTimeFormatField = value;
            }
        }
        
        public string DisplayCultureName {
            get {
                return this.displayCultureNameField;
            }
            set {
                this.displayCultureNameField = value;
            }
        }
        
        public string DefaultLogInTo {
            get {
                return this.defaultLogInToField;
            }
            set {
                this.defaultLogInToField = value;
            }
        }
    }
}
