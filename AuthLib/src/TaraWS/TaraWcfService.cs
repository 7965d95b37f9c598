namespace AuthLib.TaraWS {
    using System;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public class WorkgroupMemberDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int objectIdField;
        
        private int workgroupIdField;
        
        private string workgroupRoleField;
        
        private string composeRoleField;
        
        private int subjectIdField;
        
        private SubjectDTO subjectDTOField;
        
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
        public int WorkgroupId {
            get {
                return this.workgroupIdField;
            }
            set {
                this.workgroupIdField = value;
                this.RaisePropertyChanged("WorkgroupId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string WorkgroupRole {
            get {
                return this.workgroupRoleField;
            }
            set {
                this.workgroupRoleField = value;
                this.RaisePropertyChanged("WorkgroupRole");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string ComposeRole {
            get {
                return this.composeRoleField;
            }
            set {
                this.composeRoleField = value;
                this.RaisePropertyChanged("ComposeRole");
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
        public SubjectDTO SubjectDTO {
            get {
                return this.subjectDTOField;
            }
            set {
                this.subjectDTOField = value;
                this.RaisePropertyChanged("SubjectDTO");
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
    public class CommentStatsDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int reviewIdField;
        
        private int documentIdField;
        
        private string paragraphIdField;
        
        private string statusField;
        
        private int subjectIdField;
        
        private string commentTypeField;
        
        private int countField;
        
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
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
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
        public string CommentType {
            get {
                return this.commentTypeField;
            }
            set {
                this.commentTypeField = value;
                this.RaisePropertyChanged("CommentType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
                this.RaisePropertyChanged("Count");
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
    public class CommentStatsParamsDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ListCommentParamsDTO listCommentParamsDTOField;
        
        private bool groupByReviewIdField;
        
        private bool groupByDocumentIdField;
        
        private bool groupByParagraphIdField;
        
        private bool groupByStatusField;
        
        private bool groupBySubjectIdField;
        
        private bool groupByCommentTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ListCommentParamsDTO ListCommentParamsDTO {
            get {
                return this.listCommentParamsDTOField;
            }
            set {
                this.listCommentParamsDTOField = value;
                this.RaisePropertyChanged("ListCommentParamsDTO");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool GroupByReviewId {
            get {
                return this.groupByReviewIdField;
            }
            set {
                this.groupByReviewIdField = value;
                this.RaisePropertyChanged("GroupByReviewId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool GroupByDocumentId {
            get {
                return this.groupByDocumentIdField;
            }
            set {
                this.groupByDocumentIdField = value;
                this.RaisePropertyChanged("GroupByDocumentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool GroupByParagraphId {
            get {
                return this.groupByParagraphIdField;
            }
            set {
                this.groupByParagraphIdField = value;
                this.RaisePropertyChanged("GroupByParagraphId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool GroupByStatus {
            get {
                return this.groupByStatusField;
            }
            set {
                this.groupByStatusField = value;
                this.RaisePropertyChanged("GroupByStatus");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool GroupBySubjectId {
            get {
                return this.groupBySubjectIdField;
            }
            set {
                this.groupBySubjectIdField = value;
                this.RaisePropertyChanged("GroupBySubjectId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool GroupByCommentType {
            get {
                return this.groupByCommentTypeField;
            }
            set {
                this.groupByCommentTypeField = value;
                this.RaisePropertyChanged("GroupByCommentType");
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
    public class ParagraphCommentDetailsDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string paragraphIdField;
        
        private int openChangesField;
        
        private int proposedChangesField;
        
        private string paragraphTextField;

        private string paragraphHTMLTextField;
        
        private int[] conflictingHeadCommentIdsField;
        
        private CommentDTO[][] commentsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
                this.RaisePropertyChanged("ParagraphId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int OpenChanges {
            get {
                return this.openChangesField;
            }
            set {
                this.openChangesField = value;
                this.RaisePropertyChanged("OpenChanges");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int ProposedChanges {
            get {
                return this.proposedChangesField;
            }
            set {
                this.proposedChangesField = value;
                this.RaisePropertyChanged("ProposedChanges");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string ParagraphText {
            get {
                return this.paragraphTextField;
            }
            set {
                this.paragraphTextField = value;
                this.RaisePropertyChanged("ParagraphText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ParagraphHTMLText {
            get {
                return this.paragraphHTMLTextField;
            }
            set {
                this.paragraphHTMLTextField = value;
                this.RaisePropertyChanged("ParagraphHTMLText");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public int[] ConflictingHeadCommentIds {
            get {
                return this.conflictingHeadCommentIdsField;
            }
            set {
                this.conflictingHeadCommentIdsField = value;
                this.RaisePropertyChanged("ConflictingHeadCommentIds");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfCommentDTO")]
        [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public CommentDTO[][] Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
                this.RaisePropertyChanged("Comments");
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
    public class CommentDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        private int headCommentIdField;
        
        private string headCommentTypeField;
        
        private bool isHeaderFooterField;
        
        private SubjectDTO[] agreeListField;
        
        private SubjectDTO[] disagreeListField;
        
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
        public string ParagraphId {
            get {
                return this.paragraphIdField;
            }
            set {
                this.paragraphIdField = value;
                this.RaisePropertyChanged("ParagraphId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
                this.RaisePropertyChanged("Location");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string EffectiveLocation {
            get {
                return this.effectiveLocationField;
            }
            set {
                this.effectiveLocationField = value;
                this.RaisePropertyChanged("EffectiveLocation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int ParentCommentId {
            get {
                return this.parentCommentIdField;
            }
            set {
                this.parentCommentIdField = value;
                this.RaisePropertyChanged("ParentCommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int CommentNumber {
            get {
                return this.commentNumberField;
            }
            set {
                this.commentNumberField = value;
                this.RaisePropertyChanged("CommentNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int ThreadCommentId {
            get {
                return this.threadCommentIdField;
            }
            set {
                this.threadCommentIdField = value;
                this.RaisePropertyChanged("ThreadCommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
                this.RaisePropertyChanged("SubjectId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int ReconcileSubjectId {
            get {
                return this.reconcileSubjectIdField;
            }
            set {
                this.reconcileSubjectIdField = value;
                this.RaisePropertyChanged("ReconcileSubjectId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string CommentData {
            get {
                return this.commentDataField;
            }
            set {
                this.commentDataField = value;
                this.RaisePropertyChanged("CommentData");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
                this.RaisePropertyChanged("UpdateDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string CommentType {
            get {
                return this.commentTypeField;
            }
            set {
                this.commentTypeField = value;
                this.RaisePropertyChanged("CommentType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string CommentText {
            get {
                return this.commentTextField;
            }
            set {
                this.commentTextField = value;
                this.RaisePropertyChanged("CommentText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string ParagraphText {
            get {
                return this.paragraphTextField;
            }
            set {
                this.paragraphTextField = value;
                this.RaisePropertyChanged("ParagraphText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string OriginalText {
            get {
                return this.originalTextField;
            }
            set {
                this.originalTextField = value;
                this.RaisePropertyChanged("OriginalText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string ReconcileText {
            get {
                return this.reconcileTextField;
            }
            set {
                this.reconcileTextField = value;
                this.RaisePropertyChanged("ReconcileText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string CategoryText {
            get {
                return this.categoryTextField;
            }
            set {
                this.categoryTextField = value;
                this.RaisePropertyChanged("CategoryText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string ReviewerCategoryText {
            get {
                return this.reviewerCategoryTextField;
            }
            set {
                this.reviewerCategoryTextField = value;
                this.RaisePropertyChanged("ReviewerCategoryText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public int AttachDocumentId {
            get {
                return this.attachDocumentIdField;
            }
            set {
                this.attachDocumentIdField = value;
                this.RaisePropertyChanged("AttachDocumentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string AttachFileName {
            get {
                return this.attachFileNameField;
            }
            set {
                this.attachFileNameField = value;
                this.RaisePropertyChanged("AttachFileName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public int TotalAgree {
            get {
                return this.totalAgreeField;
            }
            set {
                this.totalAgreeField = value;
                this.RaisePropertyChanged("TotalAgree");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public int TotalDisagree {
            get {
                return this.totalDisagreeField;
            }
            set {
                this.totalDisagreeField = value;
                this.RaisePropertyChanged("TotalDisagree");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string CurrentUserRating {
            get {
                return this.currentUserRatingField;
            }
            set {
                this.currentUserRatingField = value;
                this.RaisePropertyChanged("CurrentUserRating");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public SubjectDTO SubjectDTO {
            get {
                return this.subjectDTOField;
            }
            set {
                this.subjectDTOField = value;
                this.RaisePropertyChanged("SubjectDTO");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public SubjectDTO ReconcileSubjectDTO {
            get {
                return this.reconcileSubjectDTOField;
            }
            set {
                this.reconcileSubjectDTOField = value;
                this.RaisePropertyChanged("ReconcileSubjectDTO");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public int Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
                this.RaisePropertyChanged("Depth");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool HasChildren {
            get {
                return this.hasChildrenField;
            }
            set {
                this.hasChildrenField = value;
                this.RaisePropertyChanged("HasChildren");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string PreviousText {
            get {
                return this.previousTextField;
            }
            set {
                this.previousTextField = value;
                this.RaisePropertyChanged("PreviousText");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public System.Xml.XmlNode XmlDiff {
            get {
                return this.xmlDiffField;
            }
            set {
                this.xmlDiffField = value;
                this.RaisePropertyChanged("XmlDiff");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public bool IsSensitiveInfoErased {
            get {
                return this.isSensitiveInfoErasedField;
            }
            set {
                this.isSensitiveInfoErasedField = value;
                this.RaisePropertyChanged("IsSensitiveInfoErased");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=34)]
        public CommentDTO[] OtherAffectedComment {
            get {
                return this.otherAffectedCommentField;
            }
            set {
                this.otherAffectedCommentField = value;
                this.RaisePropertyChanged("OtherAffectedComment");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public int CommentSequence {
            get {
                return this.commentSequenceField;
            }
            set {
                this.commentSequenceField = value;
                this.RaisePropertyChanged("CommentSequence");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public int PublishToMaster {
            get {
                return this.publishToMasterField;
            }
            set {
                this.publishToMasterField = value;
                this.RaisePropertyChanged("PublishToMaster");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int SubReviewCommentId {
            get {
                return this.subReviewCommentIdField;
            }
            set {
                this.subReviewCommentIdField = value;
                this.RaisePropertyChanged("SubReviewCommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public int MergedCommentId {
            get {
                return this.mergedCommentIdField;
            }
            set {
                this.mergedCommentIdField = value;
                this.RaisePropertyChanged("MergedCommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int HeadCommentId {
            get {
                return this.headCommentIdField;
            }
            set {
                this.headCommentIdField = value;
                this.RaisePropertyChanged("HeadCommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public string HeadCommentType {
            get {
                return this.headCommentTypeField;
            }
            set {
                this.headCommentTypeField = value;
                this.RaisePropertyChanged("HeadCommentType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public bool IsHeaderFooter {
            get {
                return this.isHeaderFooterField;
            }
            set {
                this.isHeaderFooterField = value;
                this.RaisePropertyChanged("IsHeaderFooter");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=42)]
        public SubjectDTO[] AgreeList {
            get {
                return this.agreeListField;
            }
            set {
                this.agreeListField = value;
                this.RaisePropertyChanged("AgreeList");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=43)]
        public SubjectDTO[] DisagreeList {
            get {
                return this.disagreeListField;
            }
            set {
                this.disagreeListField = value;
                this.RaisePropertyChanged("DisagreeList");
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
    public class CommentHistoryDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int objectIdField;
        
        private int commentIdField;
        
        private int subjectIdField;
        
        private System.DateTime updateDateField;
        
        private string commentActionField;
        
        private string statusField;
        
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
        public int CommentId {
            get {
                return this.commentIdField;
            }
            set {
                this.commentIdField = value;
                this.RaisePropertyChanged("CommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
                this.RaisePropertyChanged("SubjectId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime UpdateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
                this.RaisePropertyChanged("UpdateDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string CommentAction {
            get {
                return this.commentActionField;
            }
            set {
                this.commentActionField = value;
                this.RaisePropertyChanged("CommentAction");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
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
    public class CommentLikeDTO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int objectIdField;
        
        private int commentIdField;
        
        private int subjectIdField;
        
        private string likesField;
        
        private System.DateTime createDateField;
        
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
        public int CommentId {
            get {
                return this.commentIdField;
            }
            set {
                this.commentIdField = value;
                this.RaisePropertyChanged("CommentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int SubjectId {
            get {
                return this.subjectIdField;
            }
            set {
                this.subjectIdField = value;
                this.RaisePropertyChanged("SubjectId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Likes {
            get {
                return this.likesField;
            }
            set {
                this.likesField = value;
                this.RaisePropertyChanged("Likes");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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
