namespace Selnomex.Tara.LivelinkSystemConnector.CWS{
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.ServiceModel;


/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetWorkItemDetailsResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class GetWorkItemDetailsResponse {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public WorkItemDetails GetWorkItemDetailsResult;
    
    /// <remarks/>
    public GetWorkItemDetailsResponse() {
    }
    
    /// <remarks/>
    public GetWorkItemDetailsResponse(OTAuthentication OTAuthentication, WorkItemDetails GetWorkItemDetailsResult) {
        this.OTAuthentication = OTAuthentication;
        this.GetWorkItemDetailsResult = GetWorkItemDetailsResult;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ImportProcessDefinition", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ImportProcessDefinitionRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long parentID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public string name;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    public string comment;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
    public bool attachmentData;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=4)]
    public bool resetMembers;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=5)]
    public Attachment attach;
    
    /// <remarks/>
    public ImportProcessDefinitionRequest() {
    }
    
    /// <remarks/>
    public ImportProcessDefinitionRequest(OTAuthentication OTAuthentication, long parentID, string name, string comment, bool attachmentData, bool resetMembers, Attachment attach) {
        this.OTAuthentication = OTAuthentication;
        this.parentID = parentID;
        this.name = name;
        this.comment = comment;
        this.attachmentData = attachmentData;
        this.resetMembers = resetMembers;
        this.attach = attach;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ImportProcessDefinitionResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ImportProcessDefinitionResponse {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public ProcessDefinition ImportProcessDefinitionResult;
    
    /// <remarks/>
    public ImportProcessDefinitionResponse() {
    }
    
    /// <remarks/>
    public ImportProcessDefinitionResponse(OTAuthentication OTAuthentication, ProcessDefinition ImportProcessDefinitionResult) {
        this.OTAuthentication = OTAuthentication;
        this.ImportProcessDefinitionResult = ImportProcessDefinitionResult;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListProcesses", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListProcessesRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public ProcessSearchOptions options;
    
    /// <remarks/>
    public ListProcessesRequest() {
    }
    
    /// <remarks/>
    public ListProcessesRequest(OTAuthentication OTAuthentication, ProcessSearchOptions options) {
        this.OTAuthentication = OTAuthentication;
        this.options = options;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListProcessesResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListProcessesResponse {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public PageHandle ListProcessesResult;
    
    /// <remarks/>
    public ListProcessesResponse() {
    }
    
    /// <remarks/>
    public ListProcessesResponse(OTAuthentication OTAuthentication, PageHandle ListProcessesResult) {
        this.OTAuthentication = OTAuthentication;
        this.ListProcessesResult = ListProcessesResult;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListProcessHistory", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListProcessHistoryRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public long subProcessID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> activityID;
    
    /// <remarks/>
    public ListProcessHistoryRequest() {
    }
    
    /// <remarks/>
    public ListProcessHistoryRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, System.Nullable<int> activityID) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
        this.subProcessID = subProcessID;
        this.activityID = activityID;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListProcessHistoryResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListProcessHistoryResponse {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("ListProcessHistoryResult", IsNullable=true)]
    public ProcessEvent[] ListProcessHistoryResult;
    
    /// <remarks/>
    public ListProcessHistoryResponse() {
    }
    
    /// <remarks/>
    public ListProcessHistoryResponse(OTAuthentication OTAuthentication, ProcessEvent[] ListProcessHistoryResult) {
        this.OTAuthentication = OTAuthentication;
        this.ListProcessHistoryResult = ListProcessHistoryResult;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListWorkItems", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListWorkItemsRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public PageHandle pageHandle;
    
    /// <remarks/>
    public ListWorkItemsRequest() {
    }
    
    /// <remarks/>
    public ListWorkItemsRequest(OTAuthentication OTAuthentication, PageHandle pageHandle) {
        this.OTAuthentication = OTAuthentication;
        this.pageHandle = pageHandle;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListWorkItemsResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListWorkItemsResponse {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public WorkItemResult ListWorkItemsResult;
    
    /// <remarks/>
    public ListWorkItemsResponse() {
    }
    
    /// <remarks/>
    public ListWorkItemsResponse(OTAuthentication OTAuthentication, WorkItemResult ListWorkItemsResult) {
        this.OTAuthentication = OTAuthentication;
        this.ListWorkItemsResult = ListWorkItemsResult;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListWorkItemsEx", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListWorkItemsExRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public PageHandle pageHandle;
    
    /// <remarks/>
    public ListWorkItemsExRequest() {
    }
    
    /// <remarks/>
    public ListWorkItemsExRequest(OTAuthentication OTAuthentication, PageHandle pageHandle) {
        this.OTAuthentication = OTAuthentication;
        this.pageHandle = pageHandle;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ListWorkItemsExResponse", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ListWorkItemsExResponse {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public WorkItemResult ListWorkItemsExResult;
    
    /// <remarks/>
    public ListWorkItemsExResponse() {
    }
    
    /// <remarks/>
    public ListWorkItemsExResponse(OTAuthentication OTAuthentication, WorkItemResult ListWorkItemsExResult) {
        this.OTAuthentication = OTAuthentication;
        this.ListWorkItemsExResult = ListWorkItemsExResult;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ReassignActivity", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ReassignActivityRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public long subProcessID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    public int activityID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
    public long memberID;
    
    /// <remarks/>
    public ReassignActivityRequest() {
    }
    
    /// <remarks/>
    public ReassignActivityRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, long memberID) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
        this.subProcessID = subProcessID;
        this.activityID = activityID;
        this.memberID = memberID;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="ResumeProcess", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class ResumeProcessRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    public ResumeProcessRequest() {
    }
    
    /// <remarks/>
    public ResumeProcessRequest(OTAuthentication OTAuthentication, long processID) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="SendWorkItemForGroupReview", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class SendWorkItemForGroupReviewRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public long subProcessID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    public int activityID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
    public long groupID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=4)]
    public string title;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=5)]
    public string instructions;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=6)]
    public int duration;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=7)]
    public WorkItemPriority priority;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=8)]
    public GroupOptions groupOptions;
    
    /// <remarks/>
    public SendWorkItemForGroupReviewRequest() {
    }
    
    /// <remarks/>
    public SendWorkItemForGroupReviewRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, long groupID, string title, string instructions, int duration, WorkItemPriority priority, GroupOptions groupOptions) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
        this.subProcessID = subProcessID;
        this.activityID = activityID;
        this.groupID = groupID;
        this.title = title;
        this.instructions = instructions;
        this.duration = duration;
        this.priority = priority;
        this.groupOptions = groupOptions;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="SendWorkItemForReview", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class SendWorkItemForReviewRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public long subProcessID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    public int activityID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
    public long memberID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=4)]
    public string title;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=5)]
    public string instructions;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=6)]
    public int duration;
    
    /// <remarks/>
    public SendWorkItemForReviewRequest() {
    }
    
    /// <remarks/>
    public SendWorkItemForReviewRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, long memberID, string title, string instructions, int duration) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
        this.subProcessID = subProcessID;
        this.activityID = activityID;
        this.memberID = memberID;
        this.title = title;
        this.instructions = instructions;
        this.duration = duration;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="SendWorkItemForSubmapReview", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class SendWorkItemForSubmapReviewRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public long subProcessID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    public int activityID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
    public long submapID;
    
    /// <remarks/>
    public SendWorkItemForSubmapReviewRequest() {
    }
    
    /// <remarks/>
    public SendWorkItemForSubmapReviewRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, long submapID) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
        this.subProcessID = subProcessID;
        this.activityID = activityID;
        this.submapID = submapID;
    }
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="SendWorkItemForUserReview", WrapperNamespace="urn:WorkflowService.service.livelink.opentext.com", IsWrapped=true)]
public class SendWorkItemForUserReviewRequest {
    
    /// <remarks/>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:api.ecm.opentext.com")]
    public OTAuthentication OTAuthentication;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=0)]
    public long processID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=1)]
    public long subProcessID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=2)]
    public int activityID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=3)]
    public long userID;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=4)]
    public string title;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=5)]
    public string instructions;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=6)]
    public int duration;
    
    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", Order=7)]
    public WorkItemPriority priority;
    
    /// <remarks/>
    public SendWorkItemForUserReviewRequest() {
    }
    
    /// <remarks/>
    public SendWorkItemForUserReviewRequest(OTAuthentication OTAuthentication, long processID, long subProcessID, int activityID, long userID, string title, string instructions, int duration, WorkItemPriority priority) {
        this.OTAuthentication = OTAuthentication;
        this.processID = processID;
        this.subProcessID = subProcessID;
        this.activityID = activityID;
        this.userID = userID;
        this.title = title;
        this.instructions = instructions;
        this.duration = duration;
        this.priority = priority;
    }
}
}
