namespace Selnomex.Tara.QPulseSystemConnector.QPulseDocWS {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DocumentClient : System.ServiceModel.ClientBase<IDocument>, IDocument {
        
        public DocumentClient() {
        }
        
        public DocumentClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DocumentClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DocumentClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DocumentClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Document CreateNewDocument(string token, Document newDocument) {
            return base.Channel.CreateNewDocument(token, newDocument);
        }
        
        public System.Threading.Tasks.Task<Document> CreateNewDocumentAsync(string token, Document newDocument) {
            return base.Channel.CreateNewDocumentAsync(token, newDocument);
        }
        
        public Document GetDocument(string token, int documentID) {
            return base.Channel.GetDocument(token, documentID);
        }
        
        public System.Threading.Tasks.Task<Document> GetDocumentAsync(string token, int documentID) {
            return base.Channel.GetDocumentAsync(token, documentID);
        }
        
        public FolderDocument GetDocumentAndFolders(string token, int documentID) {
            return base.Channel.GetDocumentAndFolders(token, documentID);
        }
        
        public System.Threading.Tasks.Task<FolderDocument> GetDocumentAndFoldersAsync(string token, int documentID) {
            return base.Channel.GetDocumentAndFoldersAsync(token, documentID);
        }

        public Document GetDocumentByNumber(string token, string documentNumber) {
            return base.Channel.GetDocumentByNumber(token, documentNumber);
        }
        
        public System.Threading.Tasks.Task<Document> GetDocumentByNumberAsync(string token, string documentNumber) {
            return base.Channel.GetDocumentByNumberAsync(token, documentNumber);
        }
        
        public Document GetDocumentByRevisionReference(string token, string documentNumber, string documentRevisionReference) {
            return base.Channel.GetDocumentByRevisionReference(token, documentNumber, documentRevisionReference);
        }
        
        public System.Threading.Tasks.Task<Document> GetDocumentByRevisionReferenceAsync(string token, string documentNumber, string documentRevisionReference) {
            return base.Channel.GetDocumentByRevisionReferenceAsync(token, documentNumber, documentRevisionReference);
        }

        public Document GetDocumentByRevisionID(string token, int documentRevisionID) {
            return base.Channel.GetDocumentByRevisionID(token, documentRevisionID);
        }
        
        public System.Threading.Tasks.Task<Document> GetDocumentByRevisionIDAsync(string token, int documentRevisionID) {
            return base.Channel.GetDocumentByRevisionIDAsync(token, documentRevisionID);
        }
        
        public Document[] GetDocuments(string token, DocumentQuery query) {
            return base.Channel.GetDocuments(token, query);
        }
        
        public System.Threading.Tasks.Task<Document[]> GetDocumentsAsync(string token, DocumentQuery query) {
            return base.Channel.GetDocumentsAsync(token, query);
        }
        
        public int[] GetDocumentIDs(string token, DocumentQuery query) {
            return base.Channel.GetDocumentIDs(token, query);
        }
        
        public System.Threading.Tasks.Task<int[]> GetDocumentIDsAsync(string token, DocumentQuery query) {
            return base.Channel.GetDocumentIDsAsync(token, query);
        }
        
        public Document[] GetDocumentsByIDs(string token, int[] documentIDs) {
            return base.Channel.GetDocumentsByIDs(token, documentIDs);
        }
        
        public System.Threading.Tasks.Task<Document[]> GetDocumentsByIDsAsync(string token, int[] documentIDs) {
            return base.Channel.GetDocumentsByIDsAsync(token, documentIDs);
        }
        
        public DocumentSummary[] GetDocumentSummaries(string token, DocumentQuery query) {
            return base.Channel.GetDocumentSummaries(token, query);
        }
        
        public System.Threading.Tasks.Task<DocumentSummary[]> GetDocumentSummariesAsync(string token, DocumentQuery query) {
            return base.Channel.GetDocumentSummariesAsync(token, query);
        }
        
        public DocumentSummary[] GetDocumentSummariesByIDs(string token, int[] documentIDs) {
            return base.Channel.GetDocumentSummariesByIDs(token, documentIDs);
        }
        
        public System.Threading.Tasks.Task<DocumentSummary[]> GetDocumentSummariesByIDsAsync(string token, int[] documentIDs) {
            return base.Channel.GetDocumentSummariesByIDsAsync(token, documentIDs);
        }
        
        public DocumentAttachment GetDocumentAttachment(string token, int documentID) {
            return base.Channel.GetDocumentAttachment(token, documentID);
        }
        
        public System.Threading.Tasks.Task<DocumentAttachment> GetDocumentAttachmentAsync(string token, int documentID) {
            return base.Channel.GetDocumentAttachmentAsync(token, documentID);
        }

        public DocumentFolder GetDocumentFolderByID(string token, int folderID) {
            return base.Channel.GetDocumentFolderByID(token, folderID);
        }
        
        public System.Threading.Tasks.Task<DocumentFolder> GetDocumentFolderByIDAsync(string token, int folderID) {
            return base.Channel.GetDocumentFolderByIDAsync(token, folderID);
        }

        public DocumentFolder[] GetDocumentFolders(string token, FolderType type) {
            return base.Channel.GetDocumentFolders(token, type);
        }
        
        public System.Threading.Tasks.Task<DocumentFolder[]> GetDocumentFoldersAsync(string token, FolderType type) {
            return base.Channel.GetDocumentFoldersAsync(token, type);
        }

        public DocumentFolder[] GetDocumentFoldersByCategory(string token, FolderType type, int categoryID) {
            return base.Channel.GetDocumentFoldersByCategory(token, type, categoryID);
        }
        
        public System.Threading.Tasks.Task<DocumentFolder[]> GetDocumentFoldersByCategoryAsync(string token, FolderType type, int categoryID) {
            return base.Channel.GetDocumentFoldersByCategoryAsync(token, type, categoryID);
        }
        
        public int[] GetDocumentIDsByFolder(string token, int folderID) {
            return base.Channel.GetDocumentIDsByFolder(token, folderID);
        }
        
        public System.Threading.Tasks.Task<int[]> GetDocumentIDsByFolderAsync(string token, int folderID) {
            return base.Channel.GetDocumentIDsByFolderAsync(token, folderID);
        }
        
        public Document[] GetDocumentsByFolder(string token, int folderID) {
            return base.Channel.GetDocumentsByFolder(token, folderID);
        }
        
        public System.Threading.Tasks.Task<Document[]> GetDocumentsByFolderAsync(string token, int folderID) {
            return base.Channel.GetDocumentsByFolderAsync(token, folderID);
        }
        
        public DocumentSummary[] GetDocumentSummariesByFolder(string token, int folderID) {
            return base.Channel.GetDocumentSummariesByFolder(token, folderID);
        }
        
        public System.Threading.Tasks.Task<DocumentSummary[]> GetDocumentSummariesByFolderAsync(string token, int folderID) {
            return base.Channel.GetDocumentSummariesByFolderAsync(token, folderID);
        }
        
        public Document AddNote(string token, int documentID, string note) {
            return base.Channel.AddNote(token, documentID, note);
        }
        
        public System.Threading.Tasks.Task<Document> AddNoteAsync(string token, int documentID, string note) {
            return base.Channel.AddNoteAsync(token, documentID, note);
        }
        
        public int[] GetDocumentIDsByWorkload(string token, DocumentWorkloadType workload) {
            return base.Channel.GetDocumentIDsByWorkload(token, workload);
        }
        
        public System.Threading.Tasks.Task<int[]> GetDocumentIDsByWorkloadAsync(string token, DocumentWorkloadType workload) {
            return base.Channel.GetDocumentIDsByWorkloadAsync(token, workload);
        }
        
        public Document[] GetDocumentsByWorkload(string token, DocumentWorkloadType workload) {
            return base.Channel.GetDocumentsByWorkload(token, workload);
        }
        
        public System.Threading.Tasks.Task<Document[]> GetDocumentsByWorkloadAsync(string token, DocumentWorkloadType workload) {
            return base.Channel.GetDocumentsByWorkloadAsync(token, workload);
        }
        
        public DocumentSummary[] GetDocumentSummariesByWorkload(string token, DocumentWorkloadType workload) {
            return base.Channel.GetDocumentSummariesByWorkload(token, workload);
        }
        
        public System.Threading.Tasks.Task<DocumentSummary[]> GetDocumentSummariesByWorkloadAsync(string token, DocumentWorkloadType workload) {
            return base.Channel.GetDocumentSummariesByWorkloadAsync(token, workload);
        }
        
        public Document AcknowledgeDocument(string token, int documentID, string userName, string password) {
            return base.Channel.AcknowledgeDocument(token, documentID, userName, password);
        }
        
        public System.Threading.Tasks.Task<Document> AcknowledgeDocumentAsync(string token, int documentID, string userName, string password) {
            return base.Channel.AcknowledgeDocumentAsync(token, documentID, userName, password);
        }
        
        public DocumentWorkload[] GetWorkloads(string token) {
            return base.Channel.GetWorkloads(token);
        }
        
        public System.Threading.Tasks.Task<DocumentWorkload[]> GetWorkloadsAsync(string token) {
            return base.Channel.GetWorkloadsAsync(token);
        }
        
        public void AddDocumentRevisionTag(string token, int revisionID, string tagSource, string tagReference, string tagText) {
            base.Channel.AddDocumentRevisionTag(token, revisionID, tagSource, tagReference, tagText);
        }
        
        public System.Threading.Tasks.Task AddDocumentRevisionTagAsync(string token, int revisionID, string tagSource, string tagReference, string tagText) {
            return base.Channel.AddDocumentRevisionTagAsync(token, revisionID, tagSource, tagReference, tagText);
        }
        
        public void RemoveDocumentRevisionTag(string token, int revisionID, int tagID) {
            base.Channel.RemoveDocumentRevisionTag(token, revisionID, tagID);
        }
        
        public System.Threading.Tasks.Task RemoveDocumentRevisionTagAsync(string token, int revisionID, int tagID) {
            return base.Channel.RemoveDocumentRevisionTagAsync(token, revisionID, tagID);
        }
        
        public void UpdateDocumentRevisionTagSource(string token, int revisionID, int tagID, string tagSource) {
            base.Channel.UpdateDocumentRevisionTagSource(token, revisionID, tagID, tagSource);
        }
        
        public System.Threading.Tasks.Task UpdateDocumentRevisionTagSourceAsync(string token, int revisionID, int tagID, string tagSource) {
            return base.Channel.UpdateDocumentRevisionTagSourceAsync(token, revisionID, tagID, tagSource);
        }
        
        public void UpdateDocumentRevisionTagReference(string token, int revisionID, int tagID, string tagReference) {
            base.Channel.UpdateDocumentRevisionTagReference(token, revisionID, tagID, tagReference);
        }
        
        public System.Threading.Tasks.Task UpdateDocumentRevisionTagReferenceAsync(string token, int revisionID, int tagID, string tagReference) {
            return base.Channel.UpdateDocumentRevisionTagReferenceAsync(token, revisionID, tagID, tagReference);
        }
        
        public void UpdateDocumentRevisionTagText(string token, int revisionID, int tagID, string tagText) {
            base.Channel.UpdateDocumentRevisionTagText(token, revisionID, tagID, tagText);
        }
        
        public System.Threading.Tasks.Task UpdateDocumentRevisionTagTextAsync(string token, int revisionID, int tagID, string tagText) {
            return base.Channel.UpdateDocumentRevisionTagTextAsync(token, revisionID, tagID, tagText);
        }
        
        public Document ReviseDocumentToActive(string token, int documentID, string newRevisionReference, System.DateTime activeDate, string changeDetails, DocumentStatusType deactivatedRevisionStatus, bool keepCopyHoldersFromCurrentRevision) {
            return base.Channel.ReviseDocumentToActive(token, documentID, newRevisionReference, activeDate, changeDetails, deactivatedRevisionStatus, keepCopyHoldersFromCurrentRevision);
        }
        
        public System.Threading.Tasks.Task<Document> ReviseDocumentToActiveAsync(string token, int documentID, string newRevisionReference, System.DateTime activeDate, string changeDetails, DocumentStatusType deactivatedRevisionStatus, bool keepCopyHoldersFromCurrentRevision) {
            return base.Channel.ReviseDocumentToActiveAsync(token, documentID, newRevisionReference, activeDate, changeDetails, deactivatedRevisionStatus, keepCopyHoldersFromCurrentRevision);
        }
        
        public Document AddUrlAttachmentItem(string token, int revisionID, string newURL) {
            return base.Channel.AddUrlAttachmentItem(token, revisionID, newURL);
        }
        
        public System.Threading.Tasks.Task<Document> AddUrlAttachmentItemAsync(string token, int revisionID, string newURL) {
            return base.Channel.AddUrlAttachmentItemAsync(token, revisionID, newURL);
        }
        
        public Document DistributeActiveDocument(string token, int documentID) {
            return base.Channel.DistributeActiveDocument(token, documentID);
        }
        
        public System.Threading.Tasks.Task<Document> DistributeActiveDocumentAsync(string token, int documentID) {
            return base.Channel.DistributeActiveDocumentAsync(token, documentID);
        }
        
        public Document DeactivateDocument(string token, int documentID, DocumentStatusType status) {
            return base.Channel.DeactivateDocument(token, documentID, status);
        }
        
        public System.Threading.Tasks.Task<Document> DeactivateDocumentAsync(string token, int documentID, DocumentStatusType status) {
            return base.Channel.DeactivateDocumentAsync(token, documentID, status);
        }
        
        public bool DocumentCheckOut(string token, int revisionId, string externalId) {
            return base.Channel.DocumentCheckOut(token, revisionId, externalId);
        }
        
        public System.Threading.Tasks.Task<bool> DocumentCheckOutAsync(string token, int revisionId, string externalId) {
            return base.Channel.DocumentCheckOutAsync(token, revisionId, externalId);
        }
        
        public bool DocumentCheckIn(string token, int revisionId, string externalId) {
            return base.Channel.DocumentCheckIn(token, revisionId, externalId);
        }
        
        public System.Threading.Tasks.Task<bool> DocumentCheckInAsync(string token, int revisionId, string externalId) {
            return base.Channel.DocumentCheckInAsync(token, revisionId, externalId);
        }
    }
}
