namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:Collaboration.service.livelink.opentext.com")]
    public class TaskInfo : TaskListItem {
        
        private bool acceptorOnlyField;
        
        private long assignedToField;
        
        private string commentsField;
        
        private System.Nullable<System.DateTime> completionDateField;
        
        private System.Nullable<System.DateTime> dateAssignedField;
        
        private System.Nullable<System.DateTime> dueDateField;
        
        private string instructionsField;
        
        private long milestoneField;
        
        private TaskPriority priorityField;
        
        private System.Nullable<System.DateTime> startDateField;
        
        private TaskStatus statusField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AcceptorOnly {
            get {
                return this.acceptorOnlyField;
            }
            set {
                this.acceptorOnlyField = value;
                this.RaisePropertyChanged("AcceptorOnly");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long AssignedTo {
            get {
                return this.assignedToField;
            }
            set {
                this.assignedToField = value;
                this.RaisePropertyChanged("AssignedTo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
                this.RaisePropertyChanged("Comments");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<System.DateTime> CompletionDate {
            get {
                return this.completionDateField;
            }
            set {
                this.completionDateField = value;
                this.RaisePropertyChanged("CompletionDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<System.DateTime> DateAssigned {
            get {
                return this.dateAssignedField;
            }
            set {
                this.dateAssignedField = value;
                this.RaisePropertyChanged("DateAssigned");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<System.DateTime> DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
                this.RaisePropertyChanged("DueDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string Instructions {
            get {
                return this.instructionsField;
            }
            set {
                this.instructionsField = value;
                this.RaisePropertyChanged("Instructions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public long Milestone {
            get {
                return this.milestoneField;
            }
            set {
                this.milestoneField = value;
                this.RaisePropertyChanged("Milestone");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public TaskPriority Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("Priority");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public System.Nullable<System.DateTime> StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
                this.RaisePropertyChanged("StartDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public TaskStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:Collaboration.service.livelink.opentext.com")]
    public class TaskGroupInfo : TaskListItem {
        
        private long defaultMilestoneField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long DefaultMilestone {
            get {
                return this.defaultMilestoneField;
            }
            set {
                this.defaultMilestoneField = value;
                this.RaisePropertyChanged("DefaultMilestone");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:Collaboration.service.livelink.opentext.com")]
    public class MilestoneInfo : TaskListItem {
        
        private System.Nullable<System.DateTime> actualDateField;
        
        private int durationField;
        
        private int numActiveField;
        
        private int numCancelledField;
        
        private int numCompletedField;
        
        private int numInprocessField;
        
        private int numIssueField;
        
        private int numLateField;
        
        private int numOnHoldField;
        
        private int numPendingField;
        
        private int numTasksField;
        
        private System.Nullable<System.DateTime> originalTargetDateField;
        
        private double percentCancelledField;
        
        private double percentCompleteField;
        
        private double percentInprocessField;
        
        private double percentIssueField;
        
        private double percentLateField;
        
        private double percentOnHoldField;
        
        private double percentPendingField;
        
        private int resourcesField;
        
        private System.Nullable<System.DateTime> targetDateField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<System.DateTime> ActualDate {
            get {
                return this.actualDateField;
            }
            set {
                this.actualDateField = value;
                this.RaisePropertyChanged("ActualDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int Duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("Duration");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int NumActive {
            get {
                return this.numActiveField;
            }
            set {
                this.numActiveField = value;
                this.RaisePropertyChanged("NumActive");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int NumCancelled {
            get {
                return this.numCancelledField;
            }
            set {
                this.numCancelledField = value;
                this.RaisePropertyChanged("NumCancelled");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int NumCompleted {
            get {
                return this.numCompletedField;
            }
            set {
                this.numCompletedField = value;
                this.RaisePropertyChanged("NumCompleted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int NumInprocess {
            get {
                return this.numInprocessField;
            }
            set {
                this.numInprocessField = value;
                this.RaisePropertyChanged("NumInprocess");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int NumIssue {
            get {
                return this.numIssueField;
            }
            set {
                this.numIssueField = value;
                this.RaisePropertyChanged("NumIssue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int NumLate {
            get {
                return this.numLateField;
            }
            set {
                this.numLateField = value;
                this.RaisePropertyChanged("NumLate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int NumOnHold {
            get {
                return this.numOnHoldField;
            }
            set {
                this.numOnHoldField = value;
                this.RaisePropertyChanged("NumOnHold");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int NumPending {
            get {
                return this.numPendingField;
            }
            set {
                this.numPendingField = value;
                this.RaisePropertyChanged("NumPending");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int NumTasks {
            get {
                return this.numTasksField;
            }
            set {
                this.numTasksField = value;
                this.RaisePropertyChanged("NumTasks");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public System.Nullable<System.DateTime> OriginalTargetDate {
            get {
                return this.originalTargetDateField;
            }
            set {
                this.originalTargetDateField = value;
                this.RaisePropertyChanged("OriginalTargetDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public double PercentCancelled {
            get {
                return this.percentCancelledField;
            }
            set {
                this.percentCancelledField = value;
                this.RaisePropertyChanged("PercentCancelled");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public double PercentComplete {
            get {
                return this.percentCompleteField;
            }
            set {
                this.percentCompleteField = value;
                this.RaisePropertyChanged("PercentComplete");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public double PercentInprocess {
            get {
                return this.percentInprocessField;
            }
            set {
                this.percentInprocessField = value;
                this.RaisePropertyChanged("PercentInprocess");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public double PercentIssue {
            get {
                return this.percentIssueField;
            }
            set {
                this.percentIssueField = value;
                this.RaisePropertyChanged("PercentIssue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public double PercentLate {
            get {
                return this.percentLateField;
            }
            set {
                this.percentLateField = value;
                this.RaisePropertyChanged("PercentLate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public double PercentOnHold {
            get {
                return this.percentOnHoldField;
            }
            set {
                this.percentOnHoldField = value;
                this.RaisePropertyChanged("PercentOnHold");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public double PercentPending {
            get {
                return this.percentPendingField;
            }
            set {
                this.percentPendingField = value;
                this.RaisePropertyChanged("PercentPending");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int Resources {
            get {
                return this.resourcesField;
            }
            set {
                this.resourcesField = value;
                this.RaisePropertyChanged("Resources");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<System.DateTime> TargetDate {
            get {
                return this.targetDateField;
            }
            set {
                this.targetDateField = value;
                this.RaisePropertyChanged("TargetDate");
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSessionExpirationDateResponse", WrapperNamespace="urn:Core.service.livelink.opentext.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class GetSessionExpirationDateResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:Core.service.livelink.opentext.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> GetSessionExpirationDateResult;

        public GetSessionExpirationDateResponse() {
        }
        
        public GetSessionExpirationDateResponse(OTAuthentication OTAuthentication, System.Nullable<System.DateTime> GetSessionExpirationDateResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetSessionExpirationDateResult = GetSessionExpirationDateResult;
        }
    }
}
