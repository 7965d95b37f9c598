namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AcceptWorkItem", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class AcceptWorkItemRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        public int activityID;
        
        public AcceptWorkItemRequest() {
        }
        
        public AcceptWorkItemRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.activityID = activityID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ArchiveProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class ArchiveProcessRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        public ArchiveProcessRequest() {
        }
        
        public ArchiveProcessRequest(OTAuthentication OTAuthentication, long processID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CompleteWorkItem", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class CompleteWorkItemRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        public int activityID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
        public string disposition;
        
        public CompleteWorkItemRequest() {
        }
        
        public CompleteWorkItemRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, string disposition) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.activityID = activityID;
            this.disposition = disposition;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class CreateProcessRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessDefinition processDef;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public string processName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("attachments")]
        public long[] attachments;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("memberRoleIDs")]
        public long[] memberRoleIDs;
        
        public CreateProcessRequest() {
        }
        
        public CreateProcessRequest(OTAuthentication OTAuthentication, ProcessDefinition processDef, string processName, long[] attachments, long[] memberRoleIDs) {
            this.OTAuthentication = OTAuthentication;
            this.processDef = processDef;
            this.processName = processName;
            this.attachments = attachments;
            this.memberRoleIDs = memberRoleIDs;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateProcessResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class CreateProcessResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessInstance CreateProcessResult;
        
        public CreateProcessResponse() {
        }
        
        public CreateProcessResponse(OTAuthentication OTAuthentication, ProcessInstance CreateProcessResult) {
            this.OTAuthentication = OTAuthentication;
            this.CreateProcessResult = CreateProcessResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DelegateWorkItem", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class DelegateWorkItemRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        public int activityID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
        public long memberID;
        
        public DelegateWorkItemRequest() {
        }
        
        public DelegateWorkItemRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, long memberID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.activityID = activityID;
            this.memberID = memberID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class DeleteProcessRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        public DeleteProcessRequest() {
        }
        
        public DeleteProcessRequest(OTAuthentication OTAuthentication, long processID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetListProcessesResults", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetListProcessesResultsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public PageHandle pageHandle;
        
        public GetListProcessesResultsRequest() {
        }
        
        public GetListProcessesResultsRequest(OTAuthentication OTAuthentication, PageHandle pageHandle) {
            this.OTAuthentication = OTAuthentication;
            this.pageHandle = pageHandle;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetListProcessesResultsResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetListProcessesResultsResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessResult GetListProcessesResultsResult;
        
        public GetListProcessesResultsResponse() {
        }
        
        public GetListProcessesResultsResponse(OTAuthentication OTAuthentication, ProcessResult GetListProcessesResultsResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetListProcessesResultsResult = GetListProcessesResultsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessData", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        public GetProcessDataRequest() {
        }
        
        public GetProcessDataRequest(OTAuthentication OTAuthentication, long processID, long subProcessID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessDataResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessDataResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GetProcessDataResult", IsNullable=true)]
        public ApplicationData[] GetProcessDataResult;
        
        public GetProcessDataResponse() {
        }
        
        public GetProcessDataResponse(OTAuthentication OTAuthentication, ApplicationData[] GetProcessDataResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetProcessDataResult = GetProcessDataResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessDefinition", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessDefinitionRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long objectID;
        
        public GetProcessDefinitionRequest() {
        }
        
        public GetProcessDefinitionRequest(OTAuthentication OTAuthentication, long objectID) {
            this.OTAuthentication = OTAuthentication;
            this.objectID = objectID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessDefinitionResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessDefinitionResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessDefinition GetProcessDefinitionResult;
        
        public GetProcessDefinitionResponse() {
        }
        
        public GetProcessDefinitionResponse(OTAuthentication OTAuthentication, ProcessDefinition GetProcessDefinitionResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetProcessDefinitionResult = GetProcessDefinitionResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessDefinitionEx", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessDefinitionExRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long objectID;
        
        public GetProcessDefinitionExRequest() {
        }
        
        public GetProcessDefinitionExRequest(OTAuthentication OTAuthentication, long objectID) {
            this.OTAuthentication = OTAuthentication;
            this.objectID = objectID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessDefinitionExResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessDefinitionExResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessDefinition GetProcessDefinitionExResult;
        
        public GetProcessDefinitionExResponse() {
        }
        
        public GetProcessDefinitionExResponse(OTAuthentication OTAuthentication, ProcessDefinition GetProcessDefinitionExResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetProcessDefinitionExResult = GetProcessDefinitionExResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessStartData", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessStartDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long objectID;
        
        public GetProcessStartDataRequest() {
        }
        
        public GetProcessStartDataRequest(OTAuthentication OTAuthentication, long objectID) {
            this.OTAuthentication = OTAuthentication;
            this.objectID = objectID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessStartDataResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessStartDataResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessStartData GetProcessStartDataResult;
        
        public GetProcessStartDataResponse() {
        }
        
        public GetProcessStartDataResponse(OTAuthentication OTAuthentication, ProcessStartData GetProcessStartDataResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetProcessStartDataResult = GetProcessStartDataResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessStatus", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessStatusRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        public GetProcessStatusRequest() {
        }
        
        public GetProcessStatusRequest(OTAuthentication OTAuthentication, long processID, long subProcessID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProcessStatusResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetProcessStatusResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public ProcessInstance GetProcessStatusResult;
        
        public GetProcessStatusResponse() {
        }
        
        public GetProcessStatusResponse(OTAuthentication OTAuthentication, ProcessInstance GetProcessStatusResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetProcessStatusResult = GetProcessStatusResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetWorkItemData", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetWorkItemDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        public int activityID;
        
        public GetWorkItemDataRequest() {
        }
        
        public GetWorkItemDataRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.activityID = activityID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetWorkItemDataResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetWorkItemDataResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GetWorkItemDataResult", IsNullable=true)]
        public ApplicationData[] GetWorkItemDataResult;
        
        public GetWorkItemDataResponse() {
        }
        
        public GetWorkItemDataResponse(OTAuthentication OTAuthentication, ApplicationData[] GetWorkItemDataResult) {
            this.OTAuthentication = OTAuthentication;
            this.GetWorkItemDataResult = GetWorkItemDataResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetWorkItemDetails", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
    public partial class GetWorkItemDetailsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
        public OTAuthentication OTAuthentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
        public long processID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
        public long subProcessID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
        public int activityID;
        
        public GetWorkItemDetailsRequest() {
        }
        
        public GetWorkItemDetailsRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID) {
            this.OTAuthentication = OTAuthentication;
            this.processID = processID;
            this.subProcessID = subProcessID;
            this.activityID = activityID;
        }
    }
}
