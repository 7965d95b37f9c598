#pragma warning disable 1591

namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com", ConfigurationName="CWS.WorkflowService")]
    public interface WorkflowService {
        
        // CODEGEN: Generating message contract since the wrapper name (AcceptWorkItemRequest) of message AcceptWorkItemRequest does not match the default value (AcceptWorkItem)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/AcceptWorkItem", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/AcceptWorkItemResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        AcceptWorkItemResponse AcceptWorkItem(AcceptWorkItemRequest request);

        // CODEGEN: Generating message contract since the wrapper name (AcceptWorkItemRequest) of message AcceptWorkItemRequest does not match the default value (AcceptWorkItem)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/AcceptWorkItem", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/AcceptWorkItemResponse")]
        System.Threading.Tasks.Task<AcceptWorkItemResponse> AcceptWorkItemAsync(AcceptWorkItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ArchiveProcessRequest) of message ArchiveProcessRequest does not match the default value (ArchiveProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ArchiveProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ArchiveProcessRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ArchiveProcessResponse ArchiveProcess(ArchiveProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ArchiveProcessRequest) of message ArchiveProcessRequest does not match the default value (ArchiveProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ArchiveProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ArchiveProcessRespons" +
            "e")]
        System.Threading.Tasks.Task<ArchiveProcessResponse> ArchiveProcessAsync(ArchiveProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (CompleteWorkItemRequest) of message CompleteWorkItemRequest does not match the default value (CompleteWorkItem)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/CompleteWorkItem", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/CompleteWorkItemRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        CompleteWorkItemResponse CompleteWorkItem(CompleteWorkItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (CompleteWorkItemRequest) of message CompleteWorkItemRequest does not match the default value (CompleteWorkItem)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/CompleteWorkItem", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/CompleteWorkItemRespon" +
            "se")]
        System.Threading.Tasks.Task<CompleteWorkItemResponse> CompleteWorkItemAsync(CompleteWorkItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (CreateProcessRequest) of message CreateProcessRequest does not match the default value (CreateProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/CreateProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/CreateProcessRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        CreateProcessResponse CreateProcess(CreateProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (CreateProcessRequest) of message CreateProcessRequest does not match the default value (CreateProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/CreateProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/CreateProcessRespon" +
            "se")]
        System.Threading.Tasks.Task<CreateProcessResponse> CreateProcessAsync(CreateProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DelegateWorkItemRequest) of message DelegateWorkItemRequest does not match the default value (DelegateWorkItem)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/DelegateWorkItem", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/DelegateWorkItemResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        DelegateWorkItemResponse DelegateWorkItem(DelegateWorkItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DelegateWorkItemRequest) of message DelegateWorkItemRequest does not match the default value (DelegateWorkItem)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/DelegateWorkItem", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/DelegateWorkItemResp" +
            "onse")]
        System.Threading.Tasks.Task<DelegateWorkItemResponse> DelegateWorkItemAsync(DelegateWorkItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DeleteProcessRequest) of message DeleteProcessRequest does not match the default value (DeleteProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/DeleteProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/DeleteProcessResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        DeleteProcessResponse DeleteProcess(DeleteProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DeleteProcessRequest) of message DeleteProcessRequest does not match the default value (DeleteProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/DeleteProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/DeleteProcessResponse" +
            "")]
        System.Threading.Tasks.Task<DeleteProcessResponse> DeleteProcessAsync(DeleteProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetListProcessesResultsRequest) of message GetListProcessesResultsRequest does not match the default value (GetListProcessesResults)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetListProcessesResults", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetListProcessesRes" +
            "ultsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetListProcessesResultsResponse GetListProcessesResults(GetListProcessesResultsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetListProcessesResultsRequest) of message GetListProcessesResultsRequest does not match the default value (GetListProcessesResults)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetListProcessesResults", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetListProcessesRes" +
            "ultsResponse")]
        System.Threading.Tasks.Task<GetListProcessesResultsResponse> GetListProcessesResultsAsync(GetListProcessesResultsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessDataRequest) of message GetProcessDataRequest does not match the default value (GetProcessData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessDataRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetProcessDataResponse GetProcessData(GetProcessDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessDataRequest) of message GetProcessDataRequest does not match the default value (GetProcessData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessDataRespo" +
            "nse")]
        System.Threading.Tasks.Task<GetProcessDataResponse> GetProcessDataAsync(GetProcessDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessDefinitionRequest) of message GetProcessDefinitionRequest does not match the default value (GetProcessDefinition)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessDefinition", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessDefi" +
            "nitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetProcessDefinitionResponse GetProcessDefinition(GetProcessDefinitionRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessDefinitionRequest) of message GetProcessDefinitionRequest does not match the default value (GetProcessDefinition)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessDefinition", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessDefi" +
            "nitionResponse")]
        System.Threading.Tasks.Task<GetProcessDefinitionResponse> GetProcessDefinitionAsync(GetProcessDefinitionRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessDefinitionExRequest) of message GetProcessDefinitionExRequest does not match the default value (GetProcessDefinitionEx)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessDefinitionEx", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessDefi" +
            "nitionExResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetProcessDefinitionExResponse GetProcessDefinitionEx(GetProcessDefinitionExRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessDefinitionExRequest) of message GetProcessDefinitionExRequest does not match the default value (GetProcessDefinitionEx)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessDefinitionEx", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessDefi" +
            "nitionExResponse")]
        System.Threading.Tasks.Task<GetProcessDefinitionExResponse> GetProcessDefinitionExAsync(GetProcessDefinitionExRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessStartDataRequest) of message GetProcessStartDataRequest does not match the default value (GetProcessStartData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessStartData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessStart" +
            "DataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetProcessStartDataResponse GetProcessStartData(GetProcessStartDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessStartDataRequest) of message GetProcessStartDataRequest does not match the default value (GetProcessStartData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessStartData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessStart" +
            "DataResponse")]
        System.Threading.Tasks.Task<GetProcessStartDataResponse> GetProcessStartDataAsync(GetProcessStartDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessStatusRequest) of message GetProcessStatusRequest does not match the default value (GetProcessStatus)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessStatus", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessStatus" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetProcessStatusResponse GetProcessStatus(GetProcessStatusRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetProcessStatusRequest) of message GetProcessStatusRequest does not match the default value (GetProcessStatus)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetProcessStatus", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetProcessStatus" +
            "Response")]
        System.Threading.Tasks.Task<GetProcessStatusResponse> GetProcessStatusAsync(GetProcessStatusRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetWorkItemDataRequest) of message GetWorkItemDataRequest does not match the default value (GetWorkItemData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetWorkItemData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetWorkItemDataResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetWorkItemDataResponse GetWorkItemData(GetWorkItemDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetWorkItemDataRequest) of message GetWorkItemDataRequest does not match the default value (GetWorkItemData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetWorkItemData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetWorkItemDataResp" +
            "onse")]
        System.Threading.Tasks.Task<GetWorkItemDataResponse> GetWorkItemDataAsync(GetWorkItemDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetWorkItemDetailsRequest) of message GetWorkItemDetailsRequest does not match the default value (GetWorkItemDetails)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetWorkItemDetails", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetWorkItemDetai" +
            "lsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        GetWorkItemDetailsResponse GetWorkItemDetails(GetWorkItemDetailsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetWorkItemDetailsRequest) of message GetWorkItemDetailsRequest does not match the default value (GetWorkItemDetails)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/GetWorkItemDetails", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/GetWorkItemDetai" +
            "lsResponse")]
        System.Threading.Tasks.Task<GetWorkItemDetailsResponse> GetWorkItemDetailsAsync(GetWorkItemDetailsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ImportProcessDefinitionRequest) of message ImportProcessDefinitionRequest does not match the default value (ImportProcessDefinition)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ImportProcessDefinition", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ImportProces" +
            "sDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ImportProcessDefinitionResponse ImportProcessDefinition(ImportProcessDefinitionRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ImportProcessDefinitionRequest) of message ImportProcessDefinitionRequest does not match the default value (ImportProcessDefinition)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ImportProcessDefinition", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ImportProces" +
            "sDefinitionResponse")]
        System.Threading.Tasks.Task<ImportProcessDefinitionResponse> ImportProcessDefinitionAsync(ImportProcessDefinitionRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListProcessesRequest) of message ListProcessesRequest does not match the default value (ListProcesses)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListProcesses", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListProcessesRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ListProcessesResponse ListProcesses(ListProcessesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListProcessesRequest) of message ListProcessesRequest does not match the default value (ListProcesses)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListProcesses", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListProcessesRespons" +
            "e")]
        System.Threading.Tasks.Task<ListProcessesResponse> ListProcessesAsync(ListProcessesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListProcessHistoryRequest) of message ListProcessHistoryRequest does not match the default value (ListProcessHistory)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListProcessHistory", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListProcessHis" +
            "toryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ListProcessHistoryResponse ListProcessHistory(ListProcessHistoryRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListProcessHistoryRequest) of message ListProcessHistoryRequest does not match the default value (ListProcessHistory)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListProcessHistory", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListProcessHis" +
            "toryResponse")]
        System.Threading.Tasks.Task<ListProcessHistoryResponse> ListProcessHistoryAsync(ListProcessHistoryRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListWorkItemsRequest) of message ListWorkItemsRequest does not match the default value (ListWorkItems)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListWorkItems", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListWorkItemsRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ListWorkItemsResponse ListWorkItems(ListWorkItemsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListWorkItemsRequest) of message ListWorkItemsRequest does not match the default value (ListWorkItems)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListWorkItems", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListWorkItemsRespon" +
            "se")]
        System.Threading.Tasks.Task<ListWorkItemsResponse> ListWorkItemsAsync(ListWorkItemsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListWorkItemsExRequest) of message ListWorkItemsExRequest does not match the default value (ListWorkItemsEx)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListWorkItemsEx", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListWorkItemsExRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ListWorkItemsExResponse ListWorkItemsEx(ListWorkItemsExRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ListWorkItemsExRequest) of message ListWorkItemsExRequest does not match the default value (ListWorkItemsEx)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ListWorkItemsEx", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ListWorkItemsExRe" +
            "sponse")]
        System.Threading.Tasks.Task<ListWorkItemsExResponse> ListWorkItemsExAsync(ListWorkItemsExRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ReassignActivityRequest) of message ReassignActivityRequest does not match the default value (ReassignActivity)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ReassignActivity", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ReassignActivit" +
            "yResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ReassignActivityResponse ReassignActivity(ReassignActivityRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ReassignActivityRequest) of message ReassignActivityRequest does not match the default value (ReassignActivity)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ReassignActivity", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ReassignActivit" +
            "yResponse")]
        System.Threading.Tasks.Task<ReassignActivityResponse> ReassignActivityAsync(ReassignActivityRequest request);

        // CODEGEN: Generating message contract since the wrapper name (ResumeProcessRequest) of message ResumeProcessRequest does not match the default value (ResumeProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ResumeProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ResumeProcessRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        ResumeProcessResponse ResumeProcess(ResumeProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ResumeProcessRequest) of message ResumeProcessRequest does not match the default value (ResumeProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/ResumeProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/ResumeProcessRes" +
            "ponse")]
        System.Threading.Tasks.Task<ResumeProcessResponse> ResumeProcessAsync(ResumeProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForGroupReviewRequest) of message SendWorkItemForGroupReviewRequest does not match the default value (SendWorkItemForGroupReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForGroupReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItem" +
            "ForGroupReviewResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        SendWorkItemForGroupReviewResponse SendWorkItemForGroupReview(SendWorkItemForGroupReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForGroupReviewRequest) of message SendWorkItemForGroupReviewRequest does not match the default value (SendWorkItemForGroupReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForGroupReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItem" +
            "ForGroupReviewResponse")]
        System.Threading.Tasks.Task<SendWorkItemForGroupReviewResponse> SendWorkItemForGroupReviewAsync(SendWorkItemForGroupReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForReviewRequest) of message SendWorkItemForReviewRequest does not match the default value (SendWorkItemForReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItemFo" +
            "rReviewResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        SendWorkItemForReviewResponse SendWorkItemForReview(SendWorkItemForReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForReviewRequest) of message SendWorkItemForReviewRequest does not match the default value (SendWorkItemForReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItemFo" +
            "rReviewResponse")]
        System.Threading.Tasks.Task<SendWorkItemForReviewResponse> SendWorkItemForReviewAsync(SendWorkItemForReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForSubmapReviewRequest) of message SendWorkItemForSubmapReviewRequest does not match the default value (SendWorkItemForSubmapReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForSubmapReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItem" +
            "ForSubmapReviewResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        SendWorkItemForSubmapReviewResponse SendWorkItemForSubmapReview(SendWorkItemForSubmapReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForSubmapReviewRequest) of message SendWorkItemForSubmapReviewRequest does not match the default value (SendWorkItemForSubmapReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForSubmapReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItem" +
            "ForSubmapReviewResponse")]
        System.Threading.Tasks.Task<SendWorkItemForSubmapReviewResponse> SendWorkItemForSubmapReviewAsync(SendWorkItemForSubmapReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForUserReviewRequest) of message SendWorkItemForUserReviewRequest does not match the default value (SendWorkItemForUserReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForUserReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItemFo" +
            "rUserReviewResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        SendWorkItemForUserReviewResponse SendWorkItemForUserReview(SendWorkItemForUserReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SendWorkItemForUserReviewRequest) of message SendWorkItemForUserReviewRequest does not match the default value (SendWorkItemForUserReview)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SendWorkItemForUserReview", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SendWorkItemFo" +
            "rUserReviewResponse")]
        System.Threading.Tasks.Task<SendWorkItemForUserReviewResponse> SendWorkItemForUserReviewAsync(SendWorkItemForUserReviewRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (StartProcessRequest) of message StartProcessRequest does not match the default value (StartProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/StartProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/StartProcessResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        StartProcessResponse StartProcess(StartProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (StartProcessRequest) of message StartProcessRequest does not match the default value (StartProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/StartProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/StartProcessResp" +
            "onse")]
        System.Threading.Tasks.Task<StartProcessResponse> StartProcessAsync(StartProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (StopProcessRequest) of message StopProcessRequest does not match the default value (StopProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/StopProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/StopProcessRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        StopProcessResponse StopProcess(StopProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (StopProcessRequest) of message StopProcessRequest does not match the default value (StopProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/StopProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/StopProcessRespo" +
            "nse")]
        System.Threading.Tasks.Task<StopProcessResponse> StopProcessAsync(StopProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SuspendProcessRequest) of message SuspendProcessRequest does not match the default value (SuspendProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SuspendProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SuspendProcessR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        SuspendProcessResponse SuspendProcess(SuspendProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SuspendProcessRequest) of message SuspendProcessRequest does not match the default value (SuspendProcess)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/SuspendProcess", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/SuspendProcessR" +
            "esponse")]
        System.Threading.Tasks.Task<SuspendProcessResponse> SuspendProcessAsync(SuspendProcessRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UpdateProcessDataRequest) of message UpdateProcessDataRequest does not match the default value (UpdateProcessData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/UpdateProcessData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/UpdateProcessDat" +
            "aResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        UpdateProcessDataResponse UpdateProcessData(UpdateProcessDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UpdateProcessDataRequest) of message UpdateProcessDataRequest does not match the default value (UpdateProcessData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/UpdateProcessData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/UpdateProcessDat" +
            "aResponse")]
        System.Threading.Tasks.Task<UpdateProcessDataResponse> UpdateProcessDataAsync(UpdateProcessDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UpdateWorkItemDataRequest) of message UpdateWorkItemDataRequest does not match the default value (UpdateWorkItemData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/UpdateWorkItemData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/UpdateWorkItemDa" +
            "taResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject1))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject2))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject3))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceDataObject4))]
        UpdateWorkItemDataResponse UpdateWorkItemData(UpdateWorkItemDataRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UpdateWorkItemDataRequest) of message UpdateWorkItemDataRequest does not match the default value (UpdateWorkItemData)
        [System.ServiceModel.OperationContractAttribute(Action="urn:WorkflowService.service.livelink.opentext.com/UpdateWorkItemData", ReplyAction="urn:WorkflowService.service.livelink.opentext.com/WorkflowService/UpdateWorkItemDa" +
            "taResponse")]
        System.Threading.Tasks.Task<UpdateWorkItemDataResponse> UpdateWorkItemDataAsync(UpdateWorkItemDataRequest request);
    }
}

#pragma warning restore 1591
