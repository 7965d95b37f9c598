namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DocumentManagementClient : System.ServiceModel.ClientBase<DocumentManagement>, DocumentManagement {
        
        public DocumentManagementClient() {
        }
        
        public DocumentManagementClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DocumentManagementClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DocumentManagementClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DocumentManagementClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveFromCollectionResponse DocumentManagement.RemoveFromCollection(RemoveFromCollectionRequest request) {
            return base.Channel.RemoveFromCollection(request);
        }
        
        public void RemoveFromCollection(ref OTAuthentication OTAuthentication, long collectionID, CollectionItem[] collectionItems) {
            RemoveFromCollectionRequest request = new RemoveFromCollectionRequest();
            request.OTAuthentication = OTAuthentication;
            request.collectionID = collectionID;
            request.collectionItems = collectionItems;
            RemoveFromCollectionResponse response = ((DocumentManagement)(this)).RemoveFromCollection(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RemoveFromCollectionResponse> DocumentManagement.RemoveFromCollectionAsync(RemoveFromCollectionRequest request) {
            return base.Channel.RemoveFromCollectionAsync(request);
        }
        
        public System.Threading.Tasks.Task<RemoveFromCollectionResponse> RemoveFromCollectionAsync(OTAuthentication OTAuthentication, long collectionID, CollectionItem[] collectionItems) {
            RemoveFromCollectionRequest request = new RemoveFromCollectionRequest();
            request.OTAuthentication = OTAuthentication;
            request.collectionID = collectionID;
            request.collectionItems = collectionItems;
            return ((DocumentManagement)(this)).RemoveFromCollectionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveNodeRightResponse DocumentManagement.RemoveNodeRight(RemoveNodeRightRequest request) {
            return base.Channel.RemoveNodeRight(request);
        }
        
        public void RemoveNodeRight(ref OTAuthentication OTAuthentication, long ID, NodeRight nodeRight) {
            RemoveNodeRightRequest request = new RemoveNodeRightRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.nodeRight = nodeRight;
            RemoveNodeRightResponse response = ((DocumentManagement)(this)).RemoveNodeRight(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RemoveNodeRightResponse> DocumentManagement.RemoveNodeRightAsync(RemoveNodeRightRequest request) {
            return base.Channel.RemoveNodeRightAsync(request);
        }
        
        public System.Threading.Tasks.Task<RemoveNodeRightResponse> RemoveNodeRightAsync(OTAuthentication OTAuthentication, long ID, NodeRight nodeRight) {
            RemoveNodeRightRequest request = new RemoveNodeRightRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.nodeRight = nodeRight;
            return ((DocumentManagement)(this)).RemoveNodeRightAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RenameNodeResponse DocumentManagement.RenameNode(RenameNodeRequest request) {
            return base.Channel.RenameNode(request);
        }
        
        public void RenameNode(ref OTAuthentication OTAuthentication, long ID, string newName) {
            RenameNodeRequest request = new RenameNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.newName = newName;
            RenameNodeResponse response = ((DocumentManagement)(this)).RenameNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RenameNodeResponse> DocumentManagement.RenameNodeAsync(RenameNodeRequest request) {
            return base.Channel.RenameNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<RenameNodeResponse> RenameNodeAsync(OTAuthentication OTAuthentication, long ID, string newName) {
            RenameNodeRequest request = new RenameNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.newName = newName;
            return ((DocumentManagement)(this)).RenameNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RepositionNodeResponse DocumentManagement.RepositionNode(RepositionNodeRequest request) {
            return base.Channel.RepositionNode(request);
        }
        
        public void RepositionNode(ref OTAuthentication OTAuthentication, long ID, long position) {
            RepositionNodeRequest request = new RepositionNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.position = position;
            RepositionNodeResponse response = ((DocumentManagement)(this)).RepositionNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RepositionNodeResponse> DocumentManagement.RepositionNodeAsync(RepositionNodeRequest request) {
            return base.Channel.RepositionNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<RepositionNodeResponse> RepositionNodeAsync(OTAuthentication OTAuthentication, long ID, long position) {
            RepositionNodeRequest request = new RepositionNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.position = position;
            return ((DocumentManagement)(this)).RepositionNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReserveNodeResponse DocumentManagement.ReserveNode(ReserveNodeRequest request) {
            return base.Channel.ReserveNode(request);
        }
        
        public void ReserveNode(ref OTAuthentication OTAuthentication, long ID, System.Nullable<long> userID) {
            ReserveNodeRequest request = new ReserveNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.userID = userID;
            ReserveNodeResponse response = ((DocumentManagement)(this)).ReserveNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ReserveNodeResponse> DocumentManagement.ReserveNodeAsync(ReserveNodeRequest request) {
            return base.Channel.ReserveNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<ReserveNodeResponse> ReserveNodeAsync(OTAuthentication OTAuthentication, long ID, System.Nullable<long> userID) {
            ReserveNodeRequest request = new ReserveNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.userID = userID;
            return ((DocumentManagement)(this)).ReserveNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RunReportResponse DocumentManagement.RunReport(RunReportRequest request) {
            return base.Channel.RunReport(request);
        }
        
        public ReportResult RunReport(ref OTAuthentication OTAuthentication, long reportID, DataValue[] inputs) {
            RunReportRequest request = new RunReportRequest();
            request.OTAuthentication = OTAuthentication;
            request.reportID = reportID;
            request.inputs = inputs;
            RunReportResponse response = ((DocumentManagement)(this)).RunReport(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.RunReportResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RunReportResponse> DocumentManagement.RunReportAsync(RunReportRequest request) {
            return base.Channel.RunReportAsync(request);
        }
        
        public System.Threading.Tasks.Task<RunReportResponse> RunReportAsync(OTAuthentication OTAuthentication, long reportID, DataValue[] inputs) {
            RunReportRequest request = new RunReportRequest();
            request.OTAuthentication = OTAuthentication;
            request.reportID = reportID;
            request.inputs = inputs;
            return ((DocumentManagement)(this)).RunReportAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNodeMetadataResponse DocumentManagement.SetNodeMetadata(SetNodeMetadataRequest request) {
            return base.Channel.SetNodeMetadata(request);
        }
        
        public void SetNodeMetadata(ref OTAuthentication OTAuthentication, long nodeID, Metadata metadata) {
            SetNodeMetadataRequest request = new SetNodeMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.metadata = metadata;
            SetNodeMetadataResponse response = ((DocumentManagement)(this)).SetNodeMetadata(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetNodeMetadataResponse> DocumentManagement.SetNodeMetadataAsync(SetNodeMetadataRequest request) {
            return base.Channel.SetNodeMetadataAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetNodeMetadataResponse> SetNodeMetadataAsync(OTAuthentication OTAuthentication, long nodeID, Metadata metadata) {
            SetNodeMetadataRequest request = new SetNodeMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).SetNodeMetadataAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNodeRightsResponse DocumentManagement.SetNodeRights(SetNodeRightsRequest request) {
            return base.Channel.SetNodeRights(request);
        }
        
        public void SetNodeRights(ref OTAuthentication OTAuthentication, long ID, NodeRights rights) {
            SetNodeRightsRequest request = new SetNodeRightsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.rights = rights;
            SetNodeRightsResponse response = ((DocumentManagement)(this)).SetNodeRights(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetNodeRightsResponse> DocumentManagement.SetNodeRightsAsync(SetNodeRightsRequest request) {
            return base.Channel.SetNodeRightsAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetNodeRightsResponse> SetNodeRightsAsync(OTAuthentication OTAuthentication, long ID, NodeRights rights) {
            SetNodeRightsRequest request = new SetNodeRightsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.rights = rights;
            return ((DocumentManagement)(this)).SetNodeRightsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UnlockReleaseResponse DocumentManagement.UnlockRelease(UnlockReleaseRequest request) {
            return base.Channel.UnlockRelease(request);
        }
        
        public void UnlockRelease(ref OTAuthentication OTAuthentication, long ID, long major, long minor) {
            UnlockReleaseRequest request = new UnlockReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            UnlockReleaseResponse response = ((DocumentManagement)(this)).UnlockRelease(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UnlockReleaseResponse> DocumentManagement.UnlockReleaseAsync(UnlockReleaseRequest request) {
            return base.Channel.UnlockReleaseAsync(request);
        }
        
        public System.Threading.Tasks.Task<UnlockReleaseResponse> UnlockReleaseAsync(OTAuthentication OTAuthentication, long ID, long major, long minor) {
            UnlockReleaseRequest request = new UnlockReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            return ((DocumentManagement)(this)).UnlockReleaseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UnlockVersionResponse DocumentManagement.UnlockVersion(UnlockVersionRequest request) {
            return base.Channel.UnlockVersion(request);
        }
        
        public void UnlockVersion(ref OTAuthentication OTAuthentication, long ID, long versionNum) {
            UnlockVersionRequest request = new UnlockVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            UnlockVersionResponse response = ((DocumentManagement)(this)).UnlockVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UnlockVersionResponse> DocumentManagement.UnlockVersionAsync(UnlockVersionRequest request) {
            return base.Channel.UnlockVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<UnlockVersionResponse> UnlockVersionAsync(OTAuthentication OTAuthentication, long ID, long versionNum) {
            UnlockVersionRequest request = new UnlockVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).UnlockVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UnreserveNodeResponse DocumentManagement.UnreserveNode(UnreserveNodeRequest request) {
            return base.Channel.UnreserveNode(request);
        }
        
        public void UnreserveNode(ref OTAuthentication OTAuthentication, long ID) {
            UnreserveNodeRequest request = new UnreserveNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            UnreserveNodeResponse response = ((DocumentManagement)(this)).UnreserveNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UnreserveNodeResponse> DocumentManagement.UnreserveNodeAsync(UnreserveNodeRequest request) {
            return base.Channel.UnreserveNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<UnreserveNodeResponse> UnreserveNodeAsync(OTAuthentication OTAuthentication, long ID) {
            UnreserveNodeRequest request = new UnreserveNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).UnreserveNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateCategoryResponse DocumentManagement.UpdateCategory(UpdateCategoryRequest request) {
            return base.Channel.UpdateCategory(request);
        }
        
        public AttributeGroupDefinition UpdateCategory(ref OTAuthentication OTAuthentication, long categoryID, Attribute[] attributes) {
            UpdateCategoryRequest request = new UpdateCategoryRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            request.attributes = attributes;
            UpdateCategoryResponse response = ((DocumentManagement)(this)).UpdateCategory(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.UpdateCategoryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateCategoryResponse> DocumentManagement.UpdateCategoryAsync(UpdateCategoryRequest request) {
            return base.Channel.UpdateCategoryAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateCategoryResponse> UpdateCategoryAsync(OTAuthentication OTAuthentication, long categoryID, Attribute[] attributes) {
            UpdateCategoryRequest request = new UpdateCategoryRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            request.attributes = attributes;
            return ((DocumentManagement)(this)).UpdateCategoryAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateMultilingualMetadataResponse DocumentManagement.UpdateMultilingualMetadata(UpdateMultilingualMetadataRequest request) {
            return base.Channel.UpdateMultilingualMetadata(request);
        }
        
        public void UpdateMultilingualMetadata(ref OTAuthentication OTAuthentication, long nodeID, MultilingualMetadata[] metadata) {
            UpdateMultilingualMetadataRequest request = new UpdateMultilingualMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.metadata = metadata;
            UpdateMultilingualMetadataResponse response = ((DocumentManagement)(this)).UpdateMultilingualMetadata(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateMultilingualMetadataResponse> DocumentManagement.UpdateMultilingualMetadataAsync(UpdateMultilingualMetadataRequest request) {
            return base.Channel.UpdateMultilingualMetadataAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateMultilingualMetadataResponse> UpdateMultilingualMetadataAsync(OTAuthentication OTAuthentication, long nodeID, MultilingualMetadata[] metadata) {
            UpdateMultilingualMetadataRequest request = new UpdateMultilingualMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).UpdateMultilingualMetadataAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateNodeResponse DocumentManagement.UpdateNode(UpdateNodeRequest request) {
            return base.Channel.UpdateNode(request);
        }
        
        public void UpdateNode(ref OTAuthentication OTAuthentication, Node node) {
            UpdateNodeRequest request = new UpdateNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            UpdateNodeResponse response = ((DocumentManagement)(this)).UpdateNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateNodeResponse> DocumentManagement.UpdateNodeAsync(UpdateNodeRequest request) {
            return base.Channel.UpdateNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateNodeResponse> UpdateNodeAsync(OTAuthentication OTAuthentication, Node node) {
            UpdateNodeRequest request = new UpdateNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            return ((DocumentManagement)(this)).UpdateNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateNodeRightResponse DocumentManagement.UpdateNodeRight(UpdateNodeRightRequest request) {
            return base.Channel.UpdateNodeRight(request);
        }
        
        public void UpdateNodeRight(ref OTAuthentication OTAuthentication, long ID, NodeRight nodeRight) {
            UpdateNodeRightRequest request = new UpdateNodeRightRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.nodeRight = nodeRight;
            UpdateNodeRightResponse response = ((DocumentManagement)(this)).UpdateNodeRight(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateNodeRightResponse> DocumentManagement.UpdateNodeRightAsync(UpdateNodeRightRequest request) {
            return base.Channel.UpdateNodeRightAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateNodeRightResponse> UpdateNodeRightAsync(OTAuthentication OTAuthentication, long ID, NodeRight nodeRight) {
            UpdateNodeRightRequest request = new UpdateNodeRightRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.nodeRight = nodeRight;
            return ((DocumentManagement)(this)).UpdateNodeRightAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateNodeRightsResponse DocumentManagement.UpdateNodeRights(UpdateNodeRightsRequest request) {
            return base.Channel.UpdateNodeRights(request);
        }
        
        public NodeRightUpdateInfo UpdateNodeRights(ref OTAuthentication OTAuthentication, ChunkedOperationContext context) {
            UpdateNodeRightsRequest request = new UpdateNodeRightsRequest();
            request.OTAuthentication = OTAuthentication;
            request.context = context;
            UpdateNodeRightsResponse response = ((DocumentManagement)(this)).UpdateNodeRights(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.UpdateNodeRightsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateNodeRightsResponse> DocumentManagement.UpdateNodeRightsAsync(UpdateNodeRightsRequest request) {
            return base.Channel.UpdateNodeRightsAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateNodeRightsResponse> UpdateNodeRightsAsync(OTAuthentication OTAuthentication, ChunkedOperationContext context) {
            UpdateNodeRightsRequest request = new UpdateNodeRightsRequest();
            request.OTAuthentication = OTAuthentication;
            request.context = context;
            return ((DocumentManagement)(this)).UpdateNodeRightsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateNodeRightsContextResponse DocumentManagement.UpdateNodeRightsContext(UpdateNodeRightsContextRequest request) {
            return base.Channel.UpdateNodeRightsContext(request);
        }
        
        public ChunkedOperationContext UpdateNodeRightsContext(ref OTAuthentication OTAuthentication, long nodeID, RightOperation operation, NodeRight[] rights, RightPropagation propagation) {
            UpdateNodeRightsContextRequest request = new UpdateNodeRightsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.operation = operation;
            request.rights = rights;
            request.propagation = propagation;
            UpdateNodeRightsContextResponse response = ((DocumentManagement)(this)).UpdateNodeRightsContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.UpdateNodeRightsContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateNodeRightsContextResponse> DocumentManagement.UpdateNodeRightsContextAsync(UpdateNodeRightsContextRequest request) {
            return base.Channel.UpdateNodeRightsContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateNodeRightsContextResponse> UpdateNodeRightsContextAsync(OTAuthentication OTAuthentication, long nodeID, RightOperation operation, NodeRight[] rights, RightPropagation propagation) {
            UpdateNodeRightsContextRequest request = new UpdateNodeRightsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.operation = operation;
            request.rights = rights;
            request.propagation = propagation;
            return ((DocumentManagement)(this)).UpdateNodeRightsContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateVersionResponse DocumentManagement.UpdateVersion(UpdateVersionRequest request) {
            return base.Channel.UpdateVersion(request);
        }
        
        public void UpdateVersion(ref OTAuthentication OTAuthentication, Version version) {
            UpdateVersionRequest request = new UpdateVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.version = version;
            UpdateVersionResponse response = ((DocumentManagement)(this)).UpdateVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateVersionResponse> DocumentManagement.UpdateVersionAsync(UpdateVersionRequest request) {
            return base.Channel.UpdateVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateVersionResponse> UpdateVersionAsync(OTAuthentication OTAuthentication, Version version) {
            UpdateVersionRequest request = new UpdateVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.version = version;
            return ((DocumentManagement)(this)).UpdateVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpgradeCategoryItemsResponse DocumentManagement.UpgradeCategoryItems(UpgradeCategoryItemsRequest request) {
            return base.Channel.UpgradeCategoryItems(request);
        }
        
        public CategoryItemsUpgradeInfo UpgradeCategoryItems(ref OTAuthentication OTAuthentication, ChunkedOperationContext context) {
            UpgradeCategoryItemsRequest request = new UpgradeCategoryItemsRequest();
            request.OTAuthentication = OTAuthentication;
            request.context = context;
            UpgradeCategoryItemsResponse response = ((DocumentManagement)(this)).UpgradeCategoryItems(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.UpgradeCategoryItemsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpgradeCategoryItemsResponse> DocumentManagement.UpgradeCategoryItemsAsync(UpgradeCategoryItemsRequest request) {
            return base.Channel.UpgradeCategoryItemsAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpgradeCategoryItemsResponse> UpgradeCategoryItemsAsync(OTAuthentication OTAuthentication, ChunkedOperationContext context) {
            UpgradeCategoryItemsRequest request = new UpgradeCategoryItemsRequest();
            request.OTAuthentication = OTAuthentication;
            request.context = context;
            return ((DocumentManagement)(this)).UpgradeCategoryItemsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpgradeCategoryItemsContextResponse DocumentManagement.UpgradeCategoryItemsContext(UpgradeCategoryItemsContextRequest request) {
            return base.Channel.UpgradeCategoryItemsContext(request);
        }
        
        public ChunkedOperationContext UpgradeCategoryItemsContext(ref OTAuthentication OTAuthentication, long categoryID, long version, bool addVersion) {
            UpgradeCategoryItemsContextRequest request = new UpgradeCategoryItemsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            request.version = version;
            request.addVersion = addVersion;
            UpgradeCategoryItemsContextResponse response = ((DocumentManagement)(this)).UpgradeCategoryItemsContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.UpgradeCategoryItemsContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpgradeCategoryItemsContextResponse> DocumentManagement.UpgradeCategoryItemsContextAsync(UpgradeCategoryItemsContextRequest request) {
            return base.Channel.UpgradeCategoryItemsContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpgradeCategoryItemsContextResponse> UpgradeCategoryItemsContextAsync(OTAuthentication OTAuthentication, long categoryID, long version, bool addVersion) {
            UpgradeCategoryItemsContextRequest request = new UpgradeCategoryItemsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            request.version = version;
            request.addVersion = addVersion;
            return ((DocumentManagement)(this)).UpgradeCategoryItemsContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeResponse DocumentManagement.GetNode(GetNodeRequest request) {
            return base.Channel.GetNode(request);
        }
        
        public Node GetNode(ref OTAuthentication OTAuthentication, long ID) {
            GetNodeRequest request = new GetNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            GetNodeResponse response = ((DocumentManagement)(this)).GetNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeResponse> DocumentManagement.GetNodeAsync(GetNodeRequest request) {
            return base.Channel.GetNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeResponse> GetNodeAsync(OTAuthentication OTAuthentication, long ID) {
            GetNodeRequest request = new GetNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).GetNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeAuditRecordsResponse DocumentManagement.GetNodeAuditRecords(GetNodeAuditRecordsRequest request) {
            return base.Channel.GetNodeAuditRecords(request);
        }
        
        public NodeAuditRecord[] GetNodeAuditRecords(ref OTAuthentication OTAuthentication, long ID) {
            GetNodeAuditRecordsRequest request = new GetNodeAuditRecordsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            GetNodeAuditRecordsResponse response = ((DocumentManagement)(this)).GetNodeAuditRecords(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeAuditRecordsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeAuditRecordsResponse> DocumentManagement.GetNodeAuditRecordsAsync(GetNodeAuditRecordsRequest request) {
            return base.Channel.GetNodeAuditRecordsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeAuditRecordsResponse> GetNodeAuditRecordsAsync(OTAuthentication OTAuthentication, long ID) {
            GetNodeAuditRecordsRequest request = new GetNodeAuditRecordsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).GetNodeAuditRecordsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeByGUIDResponse DocumentManagement.GetNodeByGUID(GetNodeByGUIDRequest request) {
            return base.Channel.GetNodeByGUID(request);
        }
        
        public Node GetNodeByGUID(ref OTAuthentication OTAuthentication, string guid) {
            GetNodeByGUIDRequest request = new GetNodeByGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.guid = guid;
            GetNodeByGUIDResponse response = ((DocumentManagement)(this)).GetNodeByGUID(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeByGUIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeByGUIDResponse> DocumentManagement.GetNodeByGUIDAsync(GetNodeByGUIDRequest request) {
            return base.Channel.GetNodeByGUIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeByGUIDResponse> GetNodeByGUIDAsync(OTAuthentication OTAuthentication, string guid) {
            GetNodeByGUIDRequest request = new GetNodeByGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.guid = guid;
            return ((DocumentManagement)(this)).GetNodeByGUIDAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeByNameResponse DocumentManagement.GetNodeByName(GetNodeByNameRequest request) {
            return base.Channel.GetNodeByName(request);
        }
        
        public Node GetNodeByName(ref OTAuthentication OTAuthentication, long parentID, string name) {
            GetNodeByNameRequest request = new GetNodeByNameRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            GetNodeByNameResponse response = ((DocumentManagement)(this)).GetNodeByName(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeByNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeByNameResponse> DocumentManagement.GetNodeByNameAsync(GetNodeByNameRequest request) {
            return base.Channel.GetNodeByNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeByNameResponse> GetNodeByNameAsync(OTAuthentication OTAuthentication, long parentID, string name) {
            GetNodeByNameRequest request = new GetNodeByNameRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            return ((DocumentManagement)(this)).GetNodeByNameAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeByNicknameResponse DocumentManagement.GetNodeByNickname(GetNodeByNicknameRequest request) {
            return base.Channel.GetNodeByNickname(request);
        }
        
        public Node GetNodeByNickname(ref OTAuthentication OTAuthentication, string nickname) {
            GetNodeByNicknameRequest request = new GetNodeByNicknameRequest();
            request.OTAuthentication = OTAuthentication;
            request.nickname = nickname;
            GetNodeByNicknameResponse response = ((DocumentManagement)(this)).GetNodeByNickname(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeByNicknameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeByNicknameResponse> DocumentManagement.GetNodeByNicknameAsync(GetNodeByNicknameRequest request) {
            return base.Channel.GetNodeByNicknameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeByNicknameResponse> GetNodeByNicknameAsync(OTAuthentication OTAuthentication, string nickname) {
            GetNodeByNicknameRequest request = new GetNodeByNicknameRequest();
            request.OTAuthentication = OTAuthentication;
            request.nickname = nickname;
            return ((DocumentManagement)(this)).GetNodeByNicknameAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeByPathResponse DocumentManagement.GetNodeByPath(GetNodeByPathRequest request) {
            return base.Channel.GetNodeByPath(request);
        }
        
        public Node GetNodeByPath(ref OTAuthentication OTAuthentication, long rootID, string[] pathElements) {
            GetNodeByPathRequest request = new GetNodeByPathRequest();
            request.OTAuthentication = OTAuthentication;
            request.rootID = rootID;
            request.pathElements = pathElements;
            GetNodeByPathResponse response = ((DocumentManagement)(this)).GetNodeByPath(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeByPathResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeByPathResponse> DocumentManagement.GetNodeByPathAsync(GetNodeByPathRequest request) {
            return base.Channel.GetNodeByPathAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeByPathResponse> GetNodeByPathAsync(OTAuthentication OTAuthentication, long rootID, string[] pathElements) {
            GetNodeByPathRequest request = new GetNodeByPathRequest();
            request.OTAuthentication = OTAuthentication;
            request.rootID = rootID;
            request.pathElements = pathElements;
            return ((DocumentManagement)(this)).GetNodeByPathAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeGUIDResponse DocumentManagement.GetNodeGUID(GetNodeGUIDRequest request) {
            return base.Channel.GetNodeGUID(request);
        }
        
        public string GetNodeGUID(ref OTAuthentication OTAuthentication, long nodeID) {
            GetNodeGUIDRequest request = new GetNodeGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            GetNodeGUIDResponse response = ((DocumentManagement)(this)).GetNodeGUID(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeGUIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeGUIDResponse> DocumentManagement.GetNodeGUIDAsync(GetNodeGUIDRequest request) {
            return base.Channel.GetNodeGUIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeGUIDResponse> GetNodeGUIDAsync(OTAuthentication OTAuthentication, long nodeID) {
            GetNodeGUIDRequest request = new GetNodeGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            return ((DocumentManagement)(this)).GetNodeGUIDAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeRightsResponse DocumentManagement.GetNodeRights(GetNodeRightsRequest request) {
            return base.Channel.GetNodeRights(request);
        }
        
        public NodeRights GetNodeRights(ref OTAuthentication OTAuthentication, long ID) {
            GetNodeRightsRequest request = new GetNodeRightsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            GetNodeRightsResponse response = ((DocumentManagement)(this)).GetNodeRights(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeRightsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeRightsResponse> DocumentManagement.GetNodeRightsAsync(GetNodeRightsRequest request) {
            return base.Channel.GetNodeRightsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeRightsResponse> GetNodeRightsAsync(OTAuthentication OTAuthentication, long ID) {
            GetNodeRightsRequest request = new GetNodeRightsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).GetNodeRightsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodesResponse DocumentManagement.GetNodes(GetNodesRequest request) {
            return base.Channel.GetNodes(request);
        }
        
        public Node[] GetNodes(ref OTAuthentication OTAuthentication, long[] IDs) {
            GetNodesRequest request = new GetNodesRequest();
            request.OTAuthentication = OTAuthentication;
            request.IDs = IDs;
            GetNodesResponse response = ((DocumentManagement)(this)).GetNodes(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodesResponse> DocumentManagement.GetNodesAsync(GetNodesRequest request) {
            return base.Channel.GetNodesAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodesResponse> GetNodesAsync(OTAuthentication OTAuthentication, long[] IDs) {
            GetNodesRequest request = new GetNodesRequest();
            request.OTAuthentication = OTAuthentication;
            request.IDs = IDs;
            return ((DocumentManagement)(this)).GetNodesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodesByNicknameResponse DocumentManagement.GetNodesByNickname(GetNodesByNicknameRequest request) {
            return base.Channel.GetNodesByNickname(request);
        }
        
        public Node[] GetNodesByNickname(ref OTAuthentication OTAuthentication, string[] nicknames) {
            GetNodesByNicknameRequest request = new GetNodesByNicknameRequest();
            request.OTAuthentication = OTAuthentication;
            request.nicknames = nicknames;
            GetNodesByNicknameResponse response = ((DocumentManagement)(this)).GetNodesByNickname(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodesByNicknameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodesByNicknameResponse> DocumentManagement.GetNodesByNicknameAsync(GetNodesByNicknameRequest request) {
            return base.Channel.GetNodesByNicknameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodesByNicknameResponse> GetNodesByNicknameAsync(OTAuthentication OTAuthentication, string[] nicknames) {
            GetNodesByNicknameRequest request = new GetNodesByNicknameRequest();
            request.OTAuthentication = OTAuthentication;
            request.nicknames = nicknames;
            return ((DocumentManagement)(this)).GetNodesByNicknameAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodesInContainerResponse DocumentManagement.GetNodesInContainer(GetNodesInContainerRequest request) {
            return base.Channel.GetNodesInContainer(request);
        }
        
        public Node[] GetNodesInContainer(ref OTAuthentication OTAuthentication, long containerID, GetNodesInContainerOptions options) {
            GetNodesInContainerRequest request = new GetNodesInContainerRequest();
            request.OTAuthentication = OTAuthentication;
            request.containerID = containerID;
            request.options = options;
            GetNodesInContainerResponse response = ((DocumentManagement)(this)).GetNodesInContainer(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodesInContainerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodesInContainerResponse> DocumentManagement.GetNodesInContainerAsync(GetNodesInContainerRequest request) {
            return base.Channel.GetNodesInContainerAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodesInContainerResponse> GetNodesInContainerAsync(OTAuthentication OTAuthentication, long containerID, GetNodesInContainerOptions options) {
            GetNodesInContainerRequest request = new GetNodesInContainerRequest();
            request.OTAuthentication = OTAuthentication;
            request.containerID = containerID;
            request.options = options;
            return ((DocumentManagement)(this)).GetNodesInContainerAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeTemplateResponse DocumentManagement.GetNodeTemplate(GetNodeTemplateRequest request) {
            return base.Channel.GetNodeTemplate(request);
        }
        
        public Node GetNodeTemplate(ref OTAuthentication OTAuthentication, long parentID, string nodeType) {
            GetNodeTemplateRequest request = new GetNodeTemplateRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.nodeType = nodeType;
            GetNodeTemplateResponse response = ((DocumentManagement)(this)).GetNodeTemplate(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeTemplateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeTemplateResponse> DocumentManagement.GetNodeTemplateAsync(GetNodeTemplateRequest request) {
            return base.Channel.GetNodeTemplateAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeTemplateResponse> GetNodeTemplateAsync(OTAuthentication OTAuthentication, long parentID, string nodeType) {
            GetNodeTemplateRequest request = new GetNodeTemplateRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.nodeType = nodeType;
            return ((DocumentManagement)(this)).GetNodeTemplateAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNodeTypesResponse DocumentManagement.GetNodeTypes(GetNodeTypesRequest request) {
            return base.Channel.GetNodeTypes(request);
        }
        
        public string[] GetNodeTypes(ref OTAuthentication OTAuthentication) {
            GetNodeTypesRequest request = new GetNodeTypesRequest();
            request.OTAuthentication = OTAuthentication;
            GetNodeTypesResponse response = ((DocumentManagement)(this)).GetNodeTypes(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetNodeTypesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNodeTypesResponse> DocumentManagement.GetNodeTypesAsync(GetNodeTypesRequest request) {
            return base.Channel.GetNodeTypesAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNodeTypesResponse> GetNodeTypesAsync(OTAuthentication OTAuthentication) {
            GetNodeTypesRequest request = new GetNodeTypesRequest();
            request.OTAuthentication = OTAuthentication;
            return ((DocumentManagement)(this)).GetNodeTypesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPagedNodeAuditDataResponse DocumentManagement.GetPagedNodeAuditData(GetPagedNodeAuditDataRequest request) {
            return base.Channel.GetPagedNodeAuditData(request);
        }
        
        public PagedNodeAuditData GetPagedNodeAuditData(ref OTAuthentication OTAuthentication, long ID, PageHandle pageHandle) {
            GetPagedNodeAuditDataRequest request = new GetPagedNodeAuditDataRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.pageHandle = pageHandle;
            GetPagedNodeAuditDataResponse response = ((DocumentManagement)(this)).GetPagedNodeAuditData(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetPagedNodeAuditDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPagedNodeAuditDataResponse> DocumentManagement.GetPagedNodeAuditDataAsync(GetPagedNodeAuditDataRequest request) {
            return base.Channel.GetPagedNodeAuditDataAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetPagedNodeAuditDataResponse> GetPagedNodeAuditDataAsync(OTAuthentication OTAuthentication, long ID, PageHandle pageHandle) {
            GetPagedNodeAuditDataRequest request = new GetPagedNodeAuditDataRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.pageHandle = pageHandle;
            return ((DocumentManagement)(this)).GetPagedNodeAuditDataAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReleaseResponse DocumentManagement.GetRelease(GetReleaseRequest request) {
            return base.Channel.GetRelease(request);
        }
        
        public CompoundDocRelease GetRelease(ref OTAuthentication OTAuthentication, long ID, long major, long minor) {
            GetReleaseRequest request = new GetReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            GetReleaseResponse response = ((DocumentManagement)(this)).GetRelease(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetReleaseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetReleaseResponse> DocumentManagement.GetReleaseAsync(GetReleaseRequest request) {
            return base.Channel.GetReleaseAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetReleaseResponse> GetReleaseAsync(OTAuthentication OTAuthentication, long ID, long major, long minor) {
            GetReleaseRequest request = new GetReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            return ((DocumentManagement)(this)).GetReleaseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRenditionContentsResponse DocumentManagement.GetRenditionContents(GetRenditionContentsRequest request) {
            return base.Channel.GetRenditionContents(request);
        }
        
        public Attachment GetRenditionContents(ref OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            GetRenditionContentsRequest request = new GetRenditionContentsRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            GetRenditionContentsResponse response = ((DocumentManagement)(this)).GetRenditionContents(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetRenditionContentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRenditionContentsResponse> DocumentManagement.GetRenditionContentsAsync(GetRenditionContentsRequest request) {
            return base.Channel.GetRenditionContentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRenditionContentsResponse> GetRenditionContentsAsync(OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            GetRenditionContentsRequest request = new GetRenditionContentsRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            return ((DocumentManagement)(this)).GetRenditionContentsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRenditionContentsContextResponse DocumentManagement.GetRenditionContentsContext(GetRenditionContentsContextRequest request) {
            return base.Channel.GetRenditionContentsContext(request);
        }
        
        public string GetRenditionContentsContext(ref OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            GetRenditionContentsContextRequest request = new GetRenditionContentsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            GetRenditionContentsContextResponse response = ((DocumentManagement)(this)).GetRenditionContentsContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetRenditionContentsContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRenditionContentsContextResponse> DocumentManagement.GetRenditionContentsContextAsync(GetRenditionContentsContextRequest request) {
            return base.Channel.GetRenditionContentsContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRenditionContentsContextResponse> GetRenditionContentsContextAsync(OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            GetRenditionContentsContextRequest request = new GetRenditionContentsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            return ((DocumentManagement)(this)).GetRenditionContentsContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRootNodeResponse DocumentManagement.GetRootNode(GetRootNodeRequest request) {
            return base.Channel.GetRootNode(request);
        }
        
        public Node GetRootNode(ref OTAuthentication OTAuthentication, string rootType) {
            GetRootNodeRequest request = new GetRootNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.rootType = rootType;
            GetRootNodeResponse response = ((DocumentManagement)(this)).GetRootNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetRootNodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRootNodeResponse> DocumentManagement.GetRootNodeAsync(GetRootNodeRequest request) {
            return base.Channel.GetRootNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRootNodeResponse> GetRootNodeAsync(OTAuthentication OTAuthentication, string rootType) {
            GetRootNodeRequest request = new GetRootNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.rootType = rootType;
            return ((DocumentManagement)(this)).GetRootNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRootNodeTypesResponse DocumentManagement.GetRootNodeTypes(GetRootNodeTypesRequest request) {
            return base.Channel.GetRootNodeTypes(request);
        }
        
        public string[] GetRootNodeTypes(ref OTAuthentication OTAuthentication) {
            GetRootNodeTypesRequest request = new GetRootNodeTypesRequest();
            request.OTAuthentication = OTAuthentication;
            GetRootNodeTypesResponse response = ((DocumentManagement)(this)).GetRootNodeTypes(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetRootNodeTypesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRootNodeTypesResponse> DocumentManagement.GetRootNodeTypesAsync(GetRootNodeTypesRequest request) {
            return base.Channel.GetRootNodeTypesAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRootNodeTypesResponse> GetRootNodeTypesAsync(OTAuthentication OTAuthentication) {
            GetRootNodeTypesRequest request = new GetRootNodeTypesRequest();
            request.OTAuthentication = OTAuthentication;
            return ((DocumentManagement)(this)).GetRootNodeTypesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionResponse DocumentManagement.GetVersion(GetVersionRequest request) {
            return base.Channel.GetVersion(request);
        }
        
        public Version GetVersion(ref OTAuthentication OTAuthentication, long ID, long versionNum) {
            GetVersionRequest request = new GetVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            GetVersionResponse response = ((DocumentManagement)(this)).GetVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVersionResponse> DocumentManagement.GetVersionAsync(GetVersionRequest request) {
            return base.Channel.GetVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetVersionResponse> GetVersionAsync(OTAuthentication OTAuthentication, long ID, long versionNum) {
            GetVersionRequest request = new GetVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).GetVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionByGUIDResponse DocumentManagement.GetVersionByGUID(GetVersionByGUIDRequest request) {
            return base.Channel.GetVersionByGUID(request);
        }
        
        public Version GetVersionByGUID(ref OTAuthentication OTAuthentication, string guid) {
            GetVersionByGUIDRequest request = new GetVersionByGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.guid = guid;
            GetVersionByGUIDResponse response = ((DocumentManagement)(this)).GetVersionByGUID(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetVersionByGUIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVersionByGUIDResponse> DocumentManagement.GetVersionByGUIDAsync(GetVersionByGUIDRequest request) {
            return base.Channel.GetVersionByGUIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetVersionByGUIDResponse> GetVersionByGUIDAsync(OTAuthentication OTAuthentication, string guid) {
            GetVersionByGUIDRequest request = new GetVersionByGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.guid = guid;
            return ((DocumentManagement)(this)).GetVersionByGUIDAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionContentsResponse DocumentManagement.GetVersionContents(GetVersionContentsRequest request) {
            return base.Channel.GetVersionContents(request);
        }
        
        public Attachment GetVersionContents(ref OTAuthentication OTAuthentication, long ID, long versionNum) {
            GetVersionContentsRequest request = new GetVersionContentsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            GetVersionContentsResponse response = ((DocumentManagement)(this)).GetVersionContents(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetVersionContentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVersionContentsResponse> DocumentManagement.GetVersionContentsAsync(GetVersionContentsRequest request) {
            return base.Channel.GetVersionContentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetVersionContentsResponse> GetVersionContentsAsync(OTAuthentication OTAuthentication, long ID, long versionNum) {
            GetVersionContentsRequest request = new GetVersionContentsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).GetVersionContentsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionContentsContextResponse DocumentManagement.GetVersionContentsContext(GetVersionContentsContextRequest request) {
            return base.Channel.GetVersionContentsContext(request);
        }
        
        public string GetVersionContentsContext(ref OTAuthentication OTAuthentication, long ID, long versionNum) {
            GetVersionContentsContextRequest request = new GetVersionContentsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            GetVersionContentsContextResponse response = ((DocumentManagement)(this)).GetVersionContentsContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetVersionContentsContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVersionContentsContextResponse> DocumentManagement.GetVersionContentsContextAsync(GetVersionContentsContextRequest request) {
            return base.Channel.GetVersionContentsContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetVersionContentsContextResponse> GetVersionContentsContextAsync(OTAuthentication OTAuthentication, long ID, long versionNum) {
            GetVersionContentsContextRequest request = new GetVersionContentsContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).GetVersionContentsContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionGUIDResponse DocumentManagement.GetVersionGUID(GetVersionGUIDRequest request) {
            return base.Channel.GetVersionGUID(request);
        }
        
        public string GetVersionGUID(ref OTAuthentication OTAuthentication, long nodeID, long versionNumber) {
            GetVersionGUIDRequest request = new GetVersionGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNumber = versionNumber;
            GetVersionGUIDResponse response = ((DocumentManagement)(this)).GetVersionGUID(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetVersionGUIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVersionGUIDResponse> DocumentManagement.GetVersionGUIDAsync(GetVersionGUIDRequest request) {
            return base.Channel.GetVersionGUIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetVersionGUIDResponse> GetVersionGUIDAsync(OTAuthentication OTAuthentication, long nodeID, long versionNumber) {
            GetVersionGUIDRequest request = new GetVersionGUIDRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNumber = versionNumber;
            return ((DocumentManagement)(this)).GetVersionGUIDAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListNodesResponse DocumentManagement.ListNodes(ListNodesRequest request) {
            return base.Channel.ListNodes(request);
        }
        
        public Node[] ListNodes(ref OTAuthentication OTAuthentication, long parentID, bool partialData) {
            ListNodesRequest request = new ListNodesRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.partialData = partialData;
            ListNodesResponse response = ((DocumentManagement)(this)).ListNodes(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.ListNodesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListNodesResponse> DocumentManagement.ListNodesAsync(ListNodesRequest request) {
            return base.Channel.ListNodesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListNodesResponse> ListNodesAsync(OTAuthentication OTAuthentication, long parentID, bool partialData) {
            ListNodesRequest request = new ListNodesRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.partialData = partialData;
            return ((DocumentManagement)(this)).ListNodesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListNodesByPageResponse DocumentManagement.ListNodesByPage(ListNodesByPageRequest request) {
            return base.Channel.ListNodesByPage(request);
        }
        
        public NodePageResult ListNodesByPage(ref OTAuthentication OTAuthentication, long parentID, NodePageSpecification pageSpec) {
            ListNodesByPageRequest request = new ListNodesByPageRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.pageSpec = pageSpec;
            ListNodesByPageResponse response = ((DocumentManagement)(this)).ListNodesByPage(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.ListNodesByPageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListNodesByPageResponse> DocumentManagement.ListNodesByPageAsync(ListNodesByPageRequest request) {
            return base.Channel.ListNodesByPageAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListNodesByPageResponse> ListNodesByPageAsync(OTAuthentication OTAuthentication, long parentID, NodePageSpecification pageSpec) {
            ListNodesByPageRequest request = new ListNodesByPageRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.pageSpec = pageSpec;
            return ((DocumentManagement)(this)).ListNodesByPageAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListReferencesResponse DocumentManagement.ListReferences(ListReferencesRequest request) {
            return base.Channel.ListReferences(request);
        }
        
        public Node[] ListReferences(ref OTAuthentication OTAuthentication, long ID) {
            ListReferencesRequest request = new ListReferencesRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            ListReferencesResponse response = ((DocumentManagement)(this)).ListReferences(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.ListReferencesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListReferencesResponse> DocumentManagement.ListReferencesAsync(ListReferencesRequest request) {
            return base.Channel.ListReferencesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListReferencesResponse> ListReferencesAsync(OTAuthentication OTAuthentication, long ID) {
            ListReferencesRequest request = new ListReferencesRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).ListReferencesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListReleasesResponse DocumentManagement.ListReleases(ListReleasesRequest request) {
            return base.Channel.ListReleases(request);
        }
        
        public CompoundDocRelease[] ListReleases(ref OTAuthentication OTAuthentication, long ID) {
            ListReleasesRequest request = new ListReleasesRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            ListReleasesResponse response = ((DocumentManagement)(this)).ListReleases(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.ListReleasesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListReleasesResponse> DocumentManagement.ListReleasesAsync(ListReleasesRequest request) {
            return base.Channel.ListReleasesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListReleasesResponse> ListReleasesAsync(OTAuthentication OTAuthentication, long ID) {
            ListReleasesRequest request = new ListReleasesRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).ListReleasesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListRenditionsResponse DocumentManagement.ListRenditions(ListRenditionsRequest request) {
            return base.Channel.ListRenditions(request);
        }
        
        public Version[] ListRenditions(ref OTAuthentication OTAuthentication, long nodeID, long versionNum) {
            ListRenditionsRequest request = new ListRenditionsRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            ListRenditionsResponse response = ((DocumentManagement)(this)).ListRenditions(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.ListRenditionsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListRenditionsResponse> DocumentManagement.ListRenditionsAsync(ListRenditionsRequest request) {
            return base.Channel.ListRenditionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListRenditionsResponse> ListRenditionsAsync(OTAuthentication OTAuthentication, long nodeID, long versionNum) {
            ListRenditionsRequest request = new ListRenditionsRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).ListRenditionsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LockReleaseResponse DocumentManagement.LockRelease(LockReleaseRequest request) {
            return base.Channel.LockRelease(request);
        }
        
        public void LockRelease(ref OTAuthentication OTAuthentication, long ID, long major, long minor) {
            LockReleaseRequest request = new LockReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            LockReleaseResponse response = ((DocumentManagement)(this)).LockRelease(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<LockReleaseResponse> DocumentManagement.LockReleaseAsync(LockReleaseRequest request) {
            return base.Channel.LockReleaseAsync(request);
        }
        
        public System.Threading.Tasks.Task<LockReleaseResponse> LockReleaseAsync(OTAuthentication OTAuthentication, long ID, long major, long minor) {
            LockReleaseRequest request = new LockReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            return ((DocumentManagement)(this)).LockReleaseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LockVersionResponse DocumentManagement.LockVersion(LockVersionRequest request) {
            return base.Channel.LockVersion(request);
        }
        
        public void LockVersion(ref OTAuthentication OTAuthentication, long ID, long versionNum) {
            LockVersionRequest request = new LockVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            LockVersionResponse response = ((DocumentManagement)(this)).LockVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<LockVersionResponse> DocumentManagement.LockVersionAsync(LockVersionRequest request) {
            return base.Channel.LockVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<LockVersionResponse> LockVersionAsync(OTAuthentication OTAuthentication, long ID, long versionNum) {
            LockVersionRequest request = new LockVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).LockVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveNodeResponse DocumentManagement.MoveNode(MoveNodeRequest request) {
            return base.Channel.MoveNode(request);
        }
        
        public void MoveNode(ref OTAuthentication OTAuthentication, long ID, long parentID, string newName, MoveOptions moveOptions) {
            MoveNodeRequest request = new MoveNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.parentID = parentID;
            request.newName = newName;
            request.moveOptions = moveOptions;
            MoveNodeResponse response = ((DocumentManagement)(this)).MoveNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MoveNodeResponse> DocumentManagement.MoveNodeAsync(MoveNodeRequest request) {
            return base.Channel.MoveNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<MoveNodeResponse> MoveNodeAsync(OTAuthentication OTAuthentication, long ID, long parentID, string newName, MoveOptions moveOptions) {
            MoveNodeRequest request = new MoveNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.parentID = parentID;
            request.newName = newName;
            request.moveOptions = moveOptions;
            return ((DocumentManagement)(this)).MoveNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PromoteVersionResponse DocumentManagement.PromoteVersion(PromoteVersionRequest request) {
            return base.Channel.PromoteVersion(request);
        }
        
        public Version PromoteVersion(ref OTAuthentication OTAuthentication, long ID, long versionNum, Metadata metadata) {
            PromoteVersionRequest request = new PromoteVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            request.metadata = metadata;
            PromoteVersionResponse response = ((DocumentManagement)(this)).PromoteVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.PromoteVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PromoteVersionResponse> DocumentManagement.PromoteVersionAsync(PromoteVersionRequest request) {
            return base.Channel.PromoteVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<PromoteVersionResponse> PromoteVersionAsync(OTAuthentication OTAuthentication, long ID, long versionNum, Metadata metadata) {
            PromoteVersionRequest request = new PromoteVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).PromoteVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PurgeVersionsResponse DocumentManagement.PurgeVersions(PurgeVersionsRequest request) {
            return base.Channel.PurgeVersions(request);
        }
        
        public void PurgeVersions(ref OTAuthentication OTAuthentication, long ID, int numberToKeep) {
            PurgeVersionsRequest request = new PurgeVersionsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.numberToKeep = numberToKeep;
            PurgeVersionsResponse response = ((DocumentManagement)(this)).PurgeVersions(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PurgeVersionsResponse> DocumentManagement.PurgeVersionsAsync(PurgeVersionsRequest request) {
            return base.Channel.PurgeVersionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<PurgeVersionsResponse> PurgeVersionsAsync(OTAuthentication OTAuthentication, long ID, int numberToKeep) {
            PurgeVersionsRequest request = new PurgeVersionsRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.numberToKeep = numberToKeep;
            return ((DocumentManagement)(this)).PurgeVersionsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RearrangeNodesResponse DocumentManagement.RearrangeNodes(RearrangeNodesRequest request) {
            return base.Channel.RearrangeNodes(request);
        }
        
        public void RearrangeNodes(ref OTAuthentication OTAuthentication, long ID, NodePosition[] positions) {
            RearrangeNodesRequest request = new RearrangeNodesRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.positions = positions;
            RearrangeNodesResponse response = ((DocumentManagement)(this)).RearrangeNodes(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RearrangeNodesResponse> DocumentManagement.RearrangeNodesAsync(RearrangeNodesRequest request) {
            return base.Channel.RearrangeNodesAsync(request);
        }
        
        public System.Threading.Tasks.Task<RearrangeNodesResponse> RearrangeNodesAsync(OTAuthentication OTAuthentication, long ID, NodePosition[] positions) {
            RearrangeNodesRequest request = new RearrangeNodesRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.positions = positions;
            return ((DocumentManagement)(this)).RearrangeNodesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveFavoriteResponse DocumentManagement.RemoveFavorite(RemoveFavoriteRequest request) {
            return base.Channel.RemoveFavorite(request);
        }
        
        public void RemoveFavorite(ref OTAuthentication OTAuthentication, long nodeID) {
            RemoveFavoriteRequest request = new RemoveFavoriteRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            RemoveFavoriteResponse response = ((DocumentManagement)(this)).RemoveFavorite(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RemoveFavoriteResponse> DocumentManagement.RemoveFavoriteAsync(RemoveFavoriteRequest request) {
            return base.Channel.RemoveFavoriteAsync(request);
        }
        
        public System.Threading.Tasks.Task<RemoveFavoriteResponse> RemoveFavoriteAsync(OTAuthentication OTAuthentication, long nodeID) {
            RemoveFavoriteRequest request = new RemoveFavoriteRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            return ((DocumentManagement)(this)).RemoveFavoriteAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddFavoriteResponse DocumentManagement.AddFavorite(AddFavoriteRequest request) {
            return base.Channel.AddFavorite(request);
        }
        
        public void AddFavorite(ref OTAuthentication OTAuthentication, long nodeID) {
            AddFavoriteRequest request = new AddFavoriteRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            AddFavoriteResponse response = ((DocumentManagement)(this)).AddFavorite(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddFavoriteResponse> DocumentManagement.AddFavoriteAsync(AddFavoriteRequest request) {
            return base.Channel.AddFavoriteAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddFavoriteResponse> AddFavoriteAsync(OTAuthentication OTAuthentication, long nodeID) {
            AddFavoriteRequest request = new AddFavoriteRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            return ((DocumentManagement)(this)).AddFavoriteAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddMajorVersionResponse DocumentManagement.AddMajorVersion(AddMajorVersionRequest request) {
            return base.Channel.AddMajorVersion(request);
        }
        
        public Version AddMajorVersion(ref OTAuthentication OTAuthentication, long ID, Metadata metadata, Attachment attach) {
            AddMajorVersionRequest request = new AddMajorVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            request.attach = attach;
            AddMajorVersionResponse response = ((DocumentManagement)(this)).AddMajorVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.AddMajorVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddMajorVersionResponse> DocumentManagement.AddMajorVersionAsync(AddMajorVersionRequest request) {
            return base.Channel.AddMajorVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddMajorVersionResponse> AddMajorVersionAsync(OTAuthentication OTAuthentication, long ID, Metadata metadata, Attachment attach) {
            AddMajorVersionRequest request = new AddMajorVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            request.attach = attach;
            return ((DocumentManagement)(this)).AddMajorVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddMajorVersionContextResponse DocumentManagement.AddMajorVersionContext(AddMajorVersionContextRequest request) {
            return base.Channel.AddMajorVersionContext(request);
        }
        
        public string AddMajorVersionContext(ref OTAuthentication OTAuthentication, long ID, Metadata metadata) {
            AddMajorVersionContextRequest request = new AddMajorVersionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            AddMajorVersionContextResponse response = ((DocumentManagement)(this)).AddMajorVersionContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.AddMajorVersionContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddMajorVersionContextResponse> DocumentManagement.AddMajorVersionContextAsync(AddMajorVersionContextRequest request) {
            return base.Channel.AddMajorVersionContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddMajorVersionContextResponse> AddMajorVersionContextAsync(OTAuthentication OTAuthentication, long ID, Metadata metadata) {
            AddMajorVersionContextRequest request = new AddMajorVersionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).AddMajorVersionContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddNodeRightResponse DocumentManagement.AddNodeRight(AddNodeRightRequest request) {
            return base.Channel.AddNodeRight(request);
        }
        
        public void AddNodeRight(ref OTAuthentication OTAuthentication, long ID, NodeRight nodeRight) {
            AddNodeRightRequest request = new AddNodeRightRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.nodeRight = nodeRight;
            AddNodeRightResponse response = ((DocumentManagement)(this)).AddNodeRight(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddNodeRightResponse> DocumentManagement.AddNodeRightAsync(AddNodeRightRequest request) {
            return base.Channel.AddNodeRightAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddNodeRightResponse> AddNodeRightAsync(OTAuthentication OTAuthentication, long ID, NodeRight nodeRight) {
            AddNodeRightRequest request = new AddNodeRightRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.nodeRight = nodeRight;
            return ((DocumentManagement)(this)).AddNodeRightAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddToCollectionResponse DocumentManagement.AddToCollection(AddToCollectionRequest request) {
            return base.Channel.AddToCollection(request);
        }
        
        public void AddToCollection(ref OTAuthentication OTAuthentication, long collectionID, CollectionItem[] collectionItems) {
            AddToCollectionRequest request = new AddToCollectionRequest();
            request.OTAuthentication = OTAuthentication;
            request.collectionID = collectionID;
            request.collectionItems = collectionItems;
            AddToCollectionResponse response = ((DocumentManagement)(this)).AddToCollection(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddToCollectionResponse> DocumentManagement.AddToCollectionAsync(AddToCollectionRequest request) {
            return base.Channel.AddToCollectionAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddToCollectionResponse> AddToCollectionAsync(OTAuthentication OTAuthentication, long collectionID, CollectionItem[] collectionItems) {
            AddToCollectionRequest request = new AddToCollectionRequest();
            request.OTAuthentication = OTAuthentication;
            request.collectionID = collectionID;
            request.collectionItems = collectionItems;
            return ((DocumentManagement)(this)).AddToCollectionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddVersionResponse DocumentManagement.AddVersion(AddVersionRequest request) {
            return base.Channel.AddVersion(request);
        }
        
        public Version AddVersion(ref OTAuthentication OTAuthentication, long ID, Metadata metadata, Attachment attach) {
            AddVersionRequest request = new AddVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            request.attach = attach;
            AddVersionResponse response = ((DocumentManagement)(this)).AddVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.AddVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddVersionResponse> DocumentManagement.AddVersionAsync(AddVersionRequest request) {
            return base.Channel.AddVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddVersionResponse> AddVersionAsync(OTAuthentication OTAuthentication, long ID, Metadata metadata, Attachment attach) {
            AddVersionRequest request = new AddVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            request.attach = attach;
            return ((DocumentManagement)(this)).AddVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddVersionContextResponse DocumentManagement.AddVersionContext(AddVersionContextRequest request) {
            return base.Channel.AddVersionContext(request);
        }
        
        public string AddVersionContext(ref OTAuthentication OTAuthentication, long ID, Metadata metadata) {
            AddVersionContextRequest request = new AddVersionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            AddVersionContextResponse response = ((DocumentManagement)(this)).AddVersionContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.AddVersionContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddVersionContextResponse> DocumentManagement.AddVersionContextAsync(AddVersionContextRequest request) {
            return base.Channel.AddVersionContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddVersionContextResponse> AddVersionContextAsync(OTAuthentication OTAuthentication, long ID, Metadata metadata) {
            AddVersionContextRequest request = new AddVersionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).AddVersionContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CopyNodeResponse DocumentManagement.CopyNode(CopyNodeRequest request) {
            return base.Channel.CopyNode(request);
        }
        
        public Node CopyNode(ref OTAuthentication OTAuthentication, long ID, long parentID, string newName, CopyOptions copyOptions) {
            CopyNodeRequest request = new CopyNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.parentID = parentID;
            request.newName = newName;
            request.copyOptions = copyOptions;
            CopyNodeResponse response = ((DocumentManagement)(this)).CopyNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CopyNodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CopyNodeResponse> DocumentManagement.CopyNodeAsync(CopyNodeRequest request) {
            return base.Channel.CopyNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<CopyNodeResponse> CopyNodeAsync(OTAuthentication OTAuthentication, long ID, long parentID, string newName, CopyOptions copyOptions) {
            CopyNodeRequest request = new CopyNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.parentID = parentID;
            request.newName = newName;
            request.copyOptions = copyOptions;
            return ((DocumentManagement)(this)).CopyNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateCategoryResponse DocumentManagement.CreateCategory(CreateCategoryRequest request) {
            return base.Channel.CreateCategory(request);
        }
        
        public Node CreateCategory(ref OTAuthentication OTAuthentication, long parentID, string name, string comment, Attribute[] attributes, Metadata metadata) {
            CreateCategoryRequest request = new CreateCategoryRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.attributes = attributes;
            request.metadata = metadata;
            CreateCategoryResponse response = ((DocumentManagement)(this)).CreateCategory(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateCategoryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateCategoryResponse> DocumentManagement.CreateCategoryAsync(CreateCategoryRequest request) {
            return base.Channel.CreateCategoryAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateCategoryResponse> CreateCategoryAsync(OTAuthentication OTAuthentication, long parentID, string name, string comment, Attribute[] attributes, Metadata metadata) {
            CreateCategoryRequest request = new CreateCategoryRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.attributes = attributes;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).CreateCategoryAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDocumentResponse DocumentManagement.CreateDocument(CreateDocumentRequest request) {
            return base.Channel.CreateDocument(request);
        }
        
        public Node CreateDocument(ref OTAuthentication OTAuthentication, long parentID, string name, string comment, bool advancedVersionControl, Metadata metadata, Attachment attach) {
            CreateDocumentRequest request = new CreateDocumentRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.advancedVersionControl = advancedVersionControl;
            request.metadata = metadata;
            request.attach = attach;
            CreateDocumentResponse response = ((DocumentManagement)(this)).CreateDocument(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateDocumentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateDocumentResponse> DocumentManagement.CreateDocumentAsync(CreateDocumentRequest request) {
            return base.Channel.CreateDocumentAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateDocumentResponse> CreateDocumentAsync(OTAuthentication OTAuthentication, long parentID, string name, string comment, bool advancedVersionControl, Metadata metadata, Attachment attach) {
            CreateDocumentRequest request = new CreateDocumentRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.advancedVersionControl = advancedVersionControl;
            request.metadata = metadata;
            request.attach = attach;
            return ((DocumentManagement)(this)).CreateDocumentAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDocumentContextResponse DocumentManagement.CreateDocumentContext(CreateDocumentContextRequest request) {
            return base.Channel.CreateDocumentContext(request);
        }
        
        public string CreateDocumentContext(ref OTAuthentication OTAuthentication, long parentID, string name, string comment, bool advancedVersionControl, Metadata metadata) {
            CreateDocumentContextRequest request = new CreateDocumentContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.advancedVersionControl = advancedVersionControl;
            request.metadata = metadata;
            CreateDocumentContextResponse response = ((DocumentManagement)(this)).CreateDocumentContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateDocumentContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateDocumentContextResponse> DocumentManagement.CreateDocumentContextAsync(CreateDocumentContextRequest request) {
            return base.Channel.CreateDocumentContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateDocumentContextResponse> CreateDocumentContextAsync(OTAuthentication OTAuthentication, long parentID, string name, string comment, bool advancedVersionControl, Metadata metadata) {
            CreateDocumentContextRequest request = new CreateDocumentContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.advancedVersionControl = advancedVersionControl;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).CreateDocumentContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateFolderResponse DocumentManagement.CreateFolder(CreateFolderRequest request) {
            return base.Channel.CreateFolder(request);
        }
        
        public Node CreateFolder(ref OTAuthentication OTAuthentication, long parentID, string name, string comment, Metadata metadata) {
            CreateFolderRequest request = new CreateFolderRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.metadata = metadata;
            CreateFolderResponse response = ((DocumentManagement)(this)).CreateFolder(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateFolderResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateFolderResponse> DocumentManagement.CreateFolderAsync(CreateFolderRequest request) {
            return base.Channel.CreateFolderAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateFolderResponse> CreateFolderAsync(OTAuthentication OTAuthentication, long parentID, string name, string comment, Metadata metadata) {
            CreateFolderRequest request = new CreateFolderRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).CreateFolderAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateNodeResponse DocumentManagement.CreateNode(CreateNodeRequest request) {
            return base.Channel.CreateNode(request);
        }
        
        public Node CreateNode(ref OTAuthentication OTAuthentication, Node node) {
            CreateNodeRequest request = new CreateNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            CreateNodeResponse response = ((DocumentManagement)(this)).CreateNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateNodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateNodeResponse> DocumentManagement.CreateNodeAsync(CreateNodeRequest request) {
            return base.Channel.CreateNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateNodeResponse> CreateNodeAsync(OTAuthentication OTAuthentication, Node node) {
            CreateNodeRequest request = new CreateNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            return ((DocumentManagement)(this)).CreateNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateNodeAndVersionResponse DocumentManagement.CreateNodeAndVersion(CreateNodeAndVersionRequest request) {
            return base.Channel.CreateNodeAndVersion(request);
        }
        
        public Node CreateNodeAndVersion(ref OTAuthentication OTAuthentication, Node node, Attachment attach) {
            CreateNodeAndVersionRequest request = new CreateNodeAndVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            request.attach = attach;
            CreateNodeAndVersionResponse response = ((DocumentManagement)(this)).CreateNodeAndVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateNodeAndVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateNodeAndVersionResponse> DocumentManagement.CreateNodeAndVersionAsync(CreateNodeAndVersionRequest request) {
            return base.Channel.CreateNodeAndVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateNodeAndVersionResponse> CreateNodeAndVersionAsync(OTAuthentication OTAuthentication, Node node, Attachment attach) {
            CreateNodeAndVersionRequest request = new CreateNodeAndVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            request.attach = attach;
            return ((DocumentManagement)(this)).CreateNodeAndVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateNodeAndVersionContextResponse DocumentManagement.CreateNodeAndVersionContext(CreateNodeAndVersionContextRequest request) {
            return base.Channel.CreateNodeAndVersionContext(request);
        }
        
        public string CreateNodeAndVersionContext(ref OTAuthentication OTAuthentication, Node node) {
            CreateNodeAndVersionContextRequest request = new CreateNodeAndVersionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            CreateNodeAndVersionContextResponse response = ((DocumentManagement)(this)).CreateNodeAndVersionContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateNodeAndVersionContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateNodeAndVersionContextResponse> DocumentManagement.CreateNodeAndVersionContextAsync(CreateNodeAndVersionContextRequest request) {
            return base.Channel.CreateNodeAndVersionContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateNodeAndVersionContextResponse> CreateNodeAndVersionContextAsync(OTAuthentication OTAuthentication, Node node) {
            CreateNodeAndVersionContextRequest request = new CreateNodeAndVersionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.node = node;
            return ((DocumentManagement)(this)).CreateNodeAndVersionContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateReleaseResponse DocumentManagement.CreateRelease(CreateReleaseRequest request) {
            return base.Channel.CreateRelease(request);
        }
        
        public CompoundDocRelease CreateRelease(ref OTAuthentication OTAuthentication, long ID, bool major, string releaseName) {
            CreateReleaseRequest request = new CreateReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.releaseName = releaseName;
            CreateReleaseResponse response = ((DocumentManagement)(this)).CreateRelease(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateReleaseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateReleaseResponse> DocumentManagement.CreateReleaseAsync(CreateReleaseRequest request) {
            return base.Channel.CreateReleaseAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateReleaseResponse> CreateReleaseAsync(OTAuthentication OTAuthentication, long ID, bool major, string releaseName) {
            CreateReleaseRequest request = new CreateReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.releaseName = releaseName;
            return ((DocumentManagement)(this)).CreateReleaseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateRenditionResponse DocumentManagement.CreateRendition(CreateRenditionRequest request) {
            return base.Channel.CreateRendition(request);
        }
        
        public Version CreateRendition(ref OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType, Attachment attach) {
            CreateRenditionRequest request = new CreateRenditionRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            request.attach = attach;
            CreateRenditionResponse response = ((DocumentManagement)(this)).CreateRendition(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateRenditionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateRenditionResponse> DocumentManagement.CreateRenditionAsync(CreateRenditionRequest request) {
            return base.Channel.CreateRenditionAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateRenditionResponse> CreateRenditionAsync(OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType, Attachment attach) {
            CreateRenditionRequest request = new CreateRenditionRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            request.attach = attach;
            return ((DocumentManagement)(this)).CreateRenditionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateRenditionContextResponse DocumentManagement.CreateRenditionContext(CreateRenditionContextRequest request) {
            return base.Channel.CreateRenditionContext(request);
        }
        
        public string CreateRenditionContext(ref OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            CreateRenditionContextRequest request = new CreateRenditionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            CreateRenditionContextResponse response = ((DocumentManagement)(this)).CreateRenditionContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateRenditionContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateRenditionContextResponse> DocumentManagement.CreateRenditionContextAsync(CreateRenditionContextRequest request) {
            return base.Channel.CreateRenditionContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateRenditionContextResponse> CreateRenditionContextAsync(OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            CreateRenditionContextRequest request = new CreateRenditionContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            return ((DocumentManagement)(this)).CreateRenditionContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateShortcutResponse DocumentManagement.CreateShortcut(CreateShortcutRequest request) {
            return base.Channel.CreateShortcut(request);
        }
        
        public Node CreateShortcut(ref OTAuthentication OTAuthentication, long parentID, string name, string comment, long sourceID, Metadata metadata) {
            CreateShortcutRequest request = new CreateShortcutRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.sourceID = sourceID;
            request.metadata = metadata;
            CreateShortcutResponse response = ((DocumentManagement)(this)).CreateShortcut(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateShortcutResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateShortcutResponse> DocumentManagement.CreateShortcutAsync(CreateShortcutRequest request) {
            return base.Channel.CreateShortcutAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateShortcutResponse> CreateShortcutAsync(OTAuthentication OTAuthentication, long parentID, string name, string comment, long sourceID, Metadata metadata) {
            CreateShortcutRequest request = new CreateShortcutRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.sourceID = sourceID;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).CreateShortcutAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateSimpleDocumentResponse DocumentManagement.CreateSimpleDocument(CreateSimpleDocumentRequest request) {
            return base.Channel.CreateSimpleDocument(request);
        }
        
        public long CreateSimpleDocument(ref OTAuthentication OTAuthentication, long parentID, string name, Attachment attach) {
            CreateSimpleDocumentRequest request = new CreateSimpleDocumentRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.attach = attach;
            CreateSimpleDocumentResponse response = ((DocumentManagement)(this)).CreateSimpleDocument(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateSimpleDocumentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateSimpleDocumentResponse> DocumentManagement.CreateSimpleDocumentAsync(CreateSimpleDocumentRequest request) {
            return base.Channel.CreateSimpleDocumentAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateSimpleDocumentResponse> CreateSimpleDocumentAsync(OTAuthentication OTAuthentication, long parentID, string name, Attachment attach) {
            CreateSimpleDocumentRequest request = new CreateSimpleDocumentRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.attach = attach;
            return ((DocumentManagement)(this)).CreateSimpleDocumentAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateSimpleDocumentContextResponse DocumentManagement.CreateSimpleDocumentContext(CreateSimpleDocumentContextRequest request) {
            return base.Channel.CreateSimpleDocumentContext(request);
        }
        
        public string CreateSimpleDocumentContext(ref OTAuthentication OTAuthentication, long parentID, string name) {
            CreateSimpleDocumentContextRequest request = new CreateSimpleDocumentContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            CreateSimpleDocumentContextResponse response = ((DocumentManagement)(this)).CreateSimpleDocumentContext(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateSimpleDocumentContextResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateSimpleDocumentContextResponse> DocumentManagement.CreateSimpleDocumentContextAsync(CreateSimpleDocumentContextRequest request) {
            return base.Channel.CreateSimpleDocumentContextAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateSimpleDocumentContextResponse> CreateSimpleDocumentContextAsync(OTAuthentication OTAuthentication, long parentID, string name) {
            CreateSimpleDocumentContextRequest request = new CreateSimpleDocumentContextRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            return ((DocumentManagement)(this)).CreateSimpleDocumentContextAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateSimpleFolderResponse DocumentManagement.CreateSimpleFolder(CreateSimpleFolderRequest request) {
            return base.Channel.CreateSimpleFolder(request);
        }
        
        public long CreateSimpleFolder(ref OTAuthentication OTAuthentication, long parentID, string name) {
            CreateSimpleFolderRequest request = new CreateSimpleFolderRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            CreateSimpleFolderResponse response = ((DocumentManagement)(this)).CreateSimpleFolder(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateSimpleFolderResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateSimpleFolderResponse> DocumentManagement.CreateSimpleFolderAsync(CreateSimpleFolderRequest request) {
            return base.Channel.CreateSimpleFolderAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateSimpleFolderResponse> CreateSimpleFolderAsync(OTAuthentication OTAuthentication, long parentID, string name) {
            CreateSimpleFolderRequest request = new CreateSimpleFolderRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            return ((DocumentManagement)(this)).CreateSimpleFolderAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateURLResponse DocumentManagement.CreateURL(CreateURLRequest request) {
            return base.Channel.CreateURL(request);
        }
        
        public Node CreateURL(ref OTAuthentication OTAuthentication, long parentID, string name, string comment, string location, Metadata metadata) {
            CreateURLRequest request = new CreateURLRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.location = location;
            request.metadata = metadata;
            CreateURLResponse response = ((DocumentManagement)(this)).CreateURL(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.CreateURLResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateURLResponse> DocumentManagement.CreateURLAsync(CreateURLRequest request) {
            return base.Channel.CreateURLAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateURLResponse> CreateURLAsync(OTAuthentication OTAuthentication, long parentID, string name, string comment, string location, Metadata metadata) {
            CreateURLRequest request = new CreateURLRequest();
            request.OTAuthentication = OTAuthentication;
            request.parentID = parentID;
            request.name = name;
            request.comment = comment;
            request.location = location;
            request.metadata = metadata;
            return ((DocumentManagement)(this)).CreateURLAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteNodeResponse DocumentManagement.DeleteNode(DeleteNodeRequest request) {
            return base.Channel.DeleteNode(request);
        }
        
        public void DeleteNode(ref OTAuthentication OTAuthentication, long ID) {
            DeleteNodeRequest request = new DeleteNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            DeleteNodeResponse response = ((DocumentManagement)(this)).DeleteNode(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteNodeResponse> DocumentManagement.DeleteNodeAsync(DeleteNodeRequest request) {
            return base.Channel.DeleteNodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteNodeResponse> DeleteNodeAsync(OTAuthentication OTAuthentication, long ID) {
            DeleteNodeRequest request = new DeleteNodeRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            return ((DocumentManagement)(this)).DeleteNodeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteReleaseResponse DocumentManagement.DeleteRelease(DeleteReleaseRequest request) {
            return base.Channel.DeleteRelease(request);
        }
        
        public void DeleteRelease(ref OTAuthentication OTAuthentication, long ID, long major, long minor) {
            DeleteReleaseRequest request = new DeleteReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            DeleteReleaseResponse response = ((DocumentManagement)(this)).DeleteRelease(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteReleaseResponse> DocumentManagement.DeleteReleaseAsync(DeleteReleaseRequest request) {
            return base.Channel.DeleteReleaseAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteReleaseResponse> DeleteReleaseAsync(OTAuthentication OTAuthentication, long ID, long major, long minor) {
            DeleteReleaseRequest request = new DeleteReleaseRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.major = major;
            request.minor = minor;
            return ((DocumentManagement)(this)).DeleteReleaseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteRenditionResponse DocumentManagement.DeleteRendition(DeleteRenditionRequest request) {
            return base.Channel.DeleteRendition(request);
        }
        
        public void DeleteRendition(ref OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            DeleteRenditionRequest request = new DeleteRenditionRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            DeleteRenditionResponse response = ((DocumentManagement)(this)).DeleteRendition(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteRenditionResponse> DocumentManagement.DeleteRenditionAsync(DeleteRenditionRequest request) {
            return base.Channel.DeleteRenditionAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteRenditionResponse> DeleteRenditionAsync(OTAuthentication OTAuthentication, long nodeID, long versionNum, string renditionType) {
            DeleteRenditionRequest request = new DeleteRenditionRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.versionNum = versionNum;
            request.renditionType = renditionType;
            return ((DocumentManagement)(this)).DeleteRenditionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteVersionResponse DocumentManagement.DeleteVersion(DeleteVersionRequest request) {
            return base.Channel.DeleteVersion(request);
        }
        
        public void DeleteVersion(ref OTAuthentication OTAuthentication, long ID, long versionNum) {
            DeleteVersionRequest request = new DeleteVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            DeleteVersionResponse response = ((DocumentManagement)(this)).DeleteVersion(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteVersionResponse> DocumentManagement.DeleteVersionAsync(DeleteVersionRequest request) {
            return base.Channel.DeleteVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteVersionResponse> DeleteVersionAsync(OTAuthentication OTAuthentication, long ID, long versionNum) {
            DeleteVersionRequest request = new DeleteVersionRequest();
            request.OTAuthentication = OTAuthentication;
            request.ID = ID;
            request.versionNum = versionNum;
            return ((DocumentManagement)(this)).DeleteVersionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllFavoritesResponse DocumentManagement.GetAllFavorites(GetAllFavoritesRequest request) {
            return base.Channel.GetAllFavorites(request);
        }
        
        public Node[] GetAllFavorites(ref OTAuthentication OTAuthentication) {
            GetAllFavoritesRequest request = new GetAllFavoritesRequest();
            request.OTAuthentication = OTAuthentication;
            GetAllFavoritesResponse response = ((DocumentManagement)(this)).GetAllFavorites(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetAllFavoritesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetAllFavoritesResponse> DocumentManagement.GetAllFavoritesAsync(GetAllFavoritesRequest request) {
            return base.Channel.GetAllFavoritesAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetAllFavoritesResponse> GetAllFavoritesAsync(OTAuthentication OTAuthentication) {
            GetAllFavoritesRequest request = new GetAllFavoritesRequest();
            request.OTAuthentication = OTAuthentication;
            return ((DocumentManagement)(this)).GetAllFavoritesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllMultilingualMetadataResponse DocumentManagement.GetAllMultilingualMetadata(GetAllMultilingualMetadataRequest request) {
            return base.Channel.GetAllMultilingualMetadata(request);
        }
        
        public MultilingualMetadata[] GetAllMultilingualMetadata(ref OTAuthentication OTAuthentication, long nodeID) {
            GetAllMultilingualMetadataRequest request = new GetAllMultilingualMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            GetAllMultilingualMetadataResponse response = ((DocumentManagement)(this)).GetAllMultilingualMetadata(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetAllMultilingualMetadataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetAllMultilingualMetadataResponse> DocumentManagement.GetAllMultilingualMetadataAsync(GetAllMultilingualMetadataRequest request) {
            return base.Channel.GetAllMultilingualMetadataAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetAllMultilingualMetadataResponse> GetAllMultilingualMetadataAsync(OTAuthentication OTAuthentication, long nodeID) {
            GetAllMultilingualMetadataRequest request = new GetAllMultilingualMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            return ((DocumentManagement)(this)).GetAllMultilingualMetadataAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAttributeGroupDefinitionResponse DocumentManagement.GetAttributeGroupDefinition(GetAttributeGroupDefinitionRequest request) {
            return base.Channel.GetAttributeGroupDefinition(request);
        }
        
        public AttributeGroupDefinition GetAttributeGroupDefinition(ref OTAuthentication OTAuthentication, string type, string key) {
            GetAttributeGroupDefinitionRequest request = new GetAttributeGroupDefinitionRequest();
            request.OTAuthentication = OTAuthentication;
            request.type = type;
            request.key = key;
            GetAttributeGroupDefinitionResponse response = ((DocumentManagement)(this)).GetAttributeGroupDefinition(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetAttributeGroupDefinitionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetAttributeGroupDefinitionResponse> DocumentManagement.GetAttributeGroupDefinitionAsync(GetAttributeGroupDefinitionRequest request) {
            return base.Channel.GetAttributeGroupDefinitionAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetAttributeGroupDefinitionResponse> GetAttributeGroupDefinitionAsync(OTAuthentication OTAuthentication, string type, string key) {
            GetAttributeGroupDefinitionRequest request = new GetAttributeGroupDefinitionRequest();
            request.OTAuthentication = OTAuthentication;
            request.type = type;
            request.key = key;
            return ((DocumentManagement)(this)).GetAttributeGroupDefinitionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAttributeGroupTemplateResponse DocumentManagement.GetAttributeGroupTemplate(GetAttributeGroupTemplateRequest request) {
            return base.Channel.GetAttributeGroupTemplate(request);
        }
        
        public AttributeGroup GetAttributeGroupTemplate(ref OTAuthentication OTAuthentication, string type, string key) {
            GetAttributeGroupTemplateRequest request = new GetAttributeGroupTemplateRequest();
            request.OTAuthentication = OTAuthentication;
            request.type = type;
            request.key = key;
            GetAttributeGroupTemplateResponse response = ((DocumentManagement)(this)).GetAttributeGroupTemplate(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetAttributeGroupTemplateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetAttributeGroupTemplateResponse> DocumentManagement.GetAttributeGroupTemplateAsync(GetAttributeGroupTemplateRequest request) {
            return base.Channel.GetAttributeGroupTemplateAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetAttributeGroupTemplateResponse> GetAttributeGroupTemplateAsync(OTAuthentication OTAuthentication, string type, string key) {
            GetAttributeGroupTemplateRequest request = new GetAttributeGroupTemplateRequest();
            request.OTAuthentication = OTAuthentication;
            request.type = type;
            request.key = key;
            return ((DocumentManagement)(this)).GetAttributeGroupTemplateAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCategoryDefinitionResponse DocumentManagement.GetCategoryDefinition(GetCategoryDefinitionRequest request) {
            return base.Channel.GetCategoryDefinition(request);
        }
        
        public AttributeGroupDefinition GetCategoryDefinition(ref OTAuthentication OTAuthentication, long categoryID) {
            GetCategoryDefinitionRequest request = new GetCategoryDefinitionRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            GetCategoryDefinitionResponse response = ((DocumentManagement)(this)).GetCategoryDefinition(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetCategoryDefinitionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCategoryDefinitionResponse> DocumentManagement.GetCategoryDefinitionAsync(GetCategoryDefinitionRequest request) {
            return base.Channel.GetCategoryDefinitionAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetCategoryDefinitionResponse> GetCategoryDefinitionAsync(OTAuthentication OTAuthentication, long categoryID) {
            GetCategoryDefinitionRequest request = new GetCategoryDefinitionRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            return ((DocumentManagement)(this)).GetCategoryDefinitionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCategoryDefinitionsResponse DocumentManagement.GetCategoryDefinitions(GetCategoryDefinitionsRequest request) {
            return base.Channel.GetCategoryDefinitions(request);
        }
        
        public AttributeGroupDefinition[] GetCategoryDefinitions(ref OTAuthentication OTAuthentication, long[] categoryIDs) {
            GetCategoryDefinitionsRequest request = new GetCategoryDefinitionsRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryIDs = categoryIDs;
            GetCategoryDefinitionsResponse response = ((DocumentManagement)(this)).GetCategoryDefinitions(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetCategoryDefinitionsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCategoryDefinitionsResponse> DocumentManagement.GetCategoryDefinitionsAsync(GetCategoryDefinitionsRequest request) {
            return base.Channel.GetCategoryDefinitionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetCategoryDefinitionsResponse> GetCategoryDefinitionsAsync(OTAuthentication OTAuthentication, long[] categoryIDs) {
            GetCategoryDefinitionsRequest request = new GetCategoryDefinitionsRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryIDs = categoryIDs;
            return ((DocumentManagement)(this)).GetCategoryDefinitionsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCategoryTemplateResponse DocumentManagement.GetCategoryTemplate(GetCategoryTemplateRequest request) {
            return base.Channel.GetCategoryTemplate(request);
        }
        
        public AttributeGroup GetCategoryTemplate(ref OTAuthentication OTAuthentication, long categoryID) {
            GetCategoryTemplateRequest request = new GetCategoryTemplateRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            GetCategoryTemplateResponse response = ((DocumentManagement)(this)).GetCategoryTemplate(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetCategoryTemplateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCategoryTemplateResponse> DocumentManagement.GetCategoryTemplateAsync(GetCategoryTemplateRequest request) {
            return base.Channel.GetCategoryTemplateAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetCategoryTemplateResponse> GetCategoryTemplateAsync(OTAuthentication OTAuthentication, long categoryID) {
            GetCategoryTemplateRequest request = new GetCategoryTemplateRequest();
            request.OTAuthentication = OTAuthentication;
            request.categoryID = categoryID;
            return ((DocumentManagement)(this)).GetCategoryTemplateAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMetadataLanguagesResponse DocumentManagement.GetMetadataLanguages(GetMetadataLanguagesRequest request) {
            return base.Channel.GetMetadataLanguages(request);
        }
        
        public MetadataLanguage[] GetMetadataLanguages(ref OTAuthentication OTAuthentication) {
            GetMetadataLanguagesRequest request = new GetMetadataLanguagesRequest();
            request.OTAuthentication = OTAuthentication;
            GetMetadataLanguagesResponse response = ((DocumentManagement)(this)).GetMetadataLanguages(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetMetadataLanguagesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMetadataLanguagesResponse> DocumentManagement.GetMetadataLanguagesAsync(GetMetadataLanguagesRequest request) {
            return base.Channel.GetMetadataLanguagesAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMetadataLanguagesResponse> GetMetadataLanguagesAsync(OTAuthentication OTAuthentication) {
            GetMetadataLanguagesRequest request = new GetMetadataLanguagesRequest();
            request.OTAuthentication = OTAuthentication;
            return ((DocumentManagement)(this)).GetMetadataLanguagesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMultilingualMetadataResponse DocumentManagement.GetMultilingualMetadata(GetMultilingualMetadataRequest request) {
            return base.Channel.GetMultilingualMetadata(request);
        }
        
        public MultilingualMetadata[] GetMultilingualMetadata(ref OTAuthentication OTAuthentication, long nodeID, string[] languageCodes) {
            GetMultilingualMetadataRequest request = new GetMultilingualMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.languageCodes = languageCodes;
            GetMultilingualMetadataResponse response = ((DocumentManagement)(this)).GetMultilingualMetadata(request);
            OTAuthentication = response.OTAuthentication ?? OTAuthentication;
            return response.GetMultilingualMetadataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMultilingualMetadataResponse> DocumentManagement.GetMultilingualMetadataAsync(GetMultilingualMetadataRequest request) {
            return base.Channel.GetMultilingualMetadataAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMultilingualMetadataResponse> GetMultilingualMetadataAsync(OTAuthentication OTAuthentication, long nodeID, string[] languageCodes) {
            GetMultilingualMetadataRequest request = new GetMultilingualMetadataRequest();
            request.OTAuthentication = OTAuthentication;
            request.nodeID = nodeID;
            request.languageCodes = languageCodes;
            return ((DocumentManagement)(this)).GetMultilingualMetadataAsync(request);
        }
    }
}
