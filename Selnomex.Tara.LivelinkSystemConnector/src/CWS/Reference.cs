namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StartProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public class StartProcessRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessStartData startData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("attachments")]
        public long[] attachments;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("memberRoleIDs")]
        public long[] memberRoleIDs;
        
        public StartProcessRequest() {
        }
        
        public StartProcessRequest(OTAuthentication OTAuthentication, ProcessStartData startData, long[] attachments, long[] memberRoleIDs) {
            this.OTAuthentication = OTAuthentication;
            this.startData = startData;
            this.attachments = attachments;
            this.memberRoleIDs = memberRoleIDs;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StartProcessResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public class StartProcessResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessInstance StartProcessResult;
        
        public StartProcessResponse() {
        }
        
        public StartProcessResponse(OTAuthentication OTAuthentication, ProcessInstance StartProcessResult) {
            this.OTAuthentication = OTAuthentication;
            this.StartProcessResult = StartProcessResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StopProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public class StopProcessRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        public StopProcessRequest() {
        }
        
        public StopProcessRequest(OTAuthentication OTAuthentication, long processID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SuspendProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public class SuspendProcessRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        public SuspendProcessRequest() {
        }
        
        public SuspendProcessRequest(OTAuthentication OTAuthentication, long processID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateProcessData", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public class UpdateProcessDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("applicationData", IsNullable=true)]
        public ApplicationData[] applicationData;
        
        public UpdateProcessDataRequest() {
        }
        
        public UpdateProcessDataRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, ApplicationData[] applicationData) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.applicationData = applicationData;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateWorkItemData", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public class UpdateWorkItemDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        public int activityID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("applicationData", IsNullable=true)]
        public ApplicationData[] applicationData;
        
        public UpdateWorkItemDataRequest() {
        }
        
        public UpdateWorkItemDataRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, ApplicationData[] applicationData) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.activityID = activityID;
            this.applicationData = applicationData;
        }
    }
}
