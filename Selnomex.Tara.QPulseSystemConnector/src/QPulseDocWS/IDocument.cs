namespace Selnomex.Tara.QPulseSystemConnector.QPulseDocWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/", ConfigurationName="QPulseDocWS.IDocument")]
    public interface IDocument {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/CreateNewDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/CreateNewDocumentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/CreateNewDocumentServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document CreateNewDocument(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document newDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/CreateNewDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/CreateNewDocumentResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> CreateNewDocumentAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document newDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document GetDocument(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> GetDocumentAsync(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAndFolders", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAndFoldersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAndFoldersServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.FolderDocument GetDocumentAndFolders(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAndFolders", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAndFoldersResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.FolderDocument> GetDocumentAndFoldersAsync(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByNumber", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByNumberResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByNumberServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document GetDocumentByNumber(string token, string documentNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByNumber", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByNumberResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> GetDocumentByNumberAsync(string token, string documentNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionReference", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionReferenceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionReferenceService" +
            "FaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document GetDocumentByRevisionReference(string token, string documentNumber, string documentRevisionReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionReference", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionReferenceResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> GetDocumentByRevisionReferenceAsync(string token, string documentNumber, string documentRevisionReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionID", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionIDResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionIDServiceFaultFau" +
            "lt", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document GetDocumentByRevisionID(string token, int documentRevisionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionID", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentByRevisionIDResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> GetDocumentByRevisionIDAsync(string token, int documentRevisionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocuments", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[] GetDocuments(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentQuery query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocuments", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[]> GetDocumentsAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentQuery query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDs", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsServiceFaultFault", Name="ServiceFault")]
        int[] GetDocumentIDs(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentQuery query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDs", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsResponse")]
        System.Threading.Tasks.Task<int[]> GetDocumentIDsAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentQuery query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByIDs", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByIDsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByIDsServiceFaultFa" +
            "ult", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[] GetDocumentsByIDs(string token, int[] documentIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByIDs", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByIDsResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[]> GetDocumentsByIDsAsync(string token, int[] documentIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummaries", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesServiceFaultFaul" +
            "t", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[] GetDocumentSummaries(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentQuery query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummaries", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[]> GetDocumentSummariesAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentQuery query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByIDs", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByIDsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByIDsServiceFault" +
            "Fault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[] GetDocumentSummariesByIDs(string token, int[] documentIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByIDs", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByIDsResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[]> GetDocumentSummariesByIDsAsync(string token, int[] documentIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAttachment", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAttachmentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAttachmentServiceFa" +
            "ultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentAttachment GetDocumentAttachment(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAttachment", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentAttachmentResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentAttachment> GetDocumentAttachmentAsync(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolderByID", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolderByIDResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolderByIDServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentFolder GetDocumentFolderByID(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolderByID", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolderByIDResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentFolder> GetDocumentFolderByIDAsync(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolders", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersServiceFaultFau" +
            "lt", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentFolder[] GetDocumentFolders(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.FolderType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFolders", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentFolder[]> GetDocumentFoldersAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.FolderType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersByCategory", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersByCategoryRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersByCategorySe" +
            "rviceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentFolder[] GetDocumentFoldersByCategory(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.FolderType type, int categoryID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersByCategory", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentFoldersByCategoryRespons" +
            "e")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentFolder[]> GetDocumentFoldersByCategoryAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.FolderType type, int categoryID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByFolder", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByFolderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByFolderServiceFaultFa" +
            "ult", Name="ServiceFault")]
        int[] GetDocumentIDsByFolder(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByFolder", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByFolderResponse")]
        System.Threading.Tasks.Task<int[]> GetDocumentIDsByFolderAsync(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByFolder", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByFolderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByFolderServiceFaultFau" +
            "lt", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[] GetDocumentsByFolder(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByFolder", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByFolderResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[]> GetDocumentsByFolderAsync(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByFolder", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByFolderRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByFolder" +
            "ServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[] GetDocumentSummariesByFolder(string token, int folderID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByFolder", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByFolderRe" +
            "sponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[]> GetDocumentSummariesByFolderAsync(string token, int folderID);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddNote", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddNoteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddNoteServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document AddNote(string token, int documentID, string note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddNote", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddNoteResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> AddNoteAsync(string token, int documentID, string note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByWorkload", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByWorkloadResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByWorkloadServiceFault" +
            "Fault", Name="ServiceFault")]
        int[] GetDocumentIDsByWorkload(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkloadType workload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByWorkload", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentIDsByWorkloadResponse")]
        System.Threading.Tasks.Task<int[]> GetDocumentIDsByWorkloadAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkloadType workload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByWorkload", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByWorkloadResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByWorkloadServiceFaul" +
            "tFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[] GetDocumentsByWorkload(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkloadType workload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByWorkload", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentsByWorkloadResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document[]> GetDocumentsByWorkloadAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkloadType workload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByWorkload", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByWorkloadR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesBy" +
            "WorkloadServiceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[] GetDocumentSummariesByWorkload(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkloadType workload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByWorkload", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetDocumentSummariesByWorkloadR" +
            "esponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentSummary[]> GetDocumentSummariesByWorkloadAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkloadType workload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AcknowledgeDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AcknowledgeDocumentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AcknowledgeDocumentServiceFaultFa" +
            "ult", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document AcknowledgeDocument(string token, int documentID, string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AcknowledgeDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AcknowledgeDocumentResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> AcknowledgeDocumentAsync(string token, int documentID, string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetWorkloads", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetWorkloadsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetWorkloadsServiceFaultFault" +
            "", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkload[] GetWorkloads(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetWorkloads", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/GetWorkloadsResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentWorkload[]> GetWorkloadsAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddDocumentRevisionTag", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddDocumentRevisionTagRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddDocumentRevisionTagServi" +
            "ceFaultFault", Name="ServiceFault")]
        void AddDocumentRevisionTag(string token, int revisionID, string tagSource, string tagReference, string tagText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddDocumentRevisionTag", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddDocumentRevisionTagRespon" +
            "se")]
        System.Threading.Tasks.Task AddDocumentRevisionTagAsync(string token, int revisionID, string tagSource, string tagReference, string tagText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/RemoveDocumentRevisionTag", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/RemoveDocumentRevisionTagRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/RemoveDocumentRevisionTagSe" +
            "rviceFaultFault", Name="ServiceFault")]
        void RemoveDocumentRevisionTag(string token, int revisionID, int tagID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/RemoveDocumentRevisionTag", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/RemoveDocumentRevisionTagRespo" +
            "nse")]
        System.Threading.Tasks.Task RemoveDocumentRevisionTagAsync(string token, int revisionID, int tagID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagSourc" +
            "e", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagSourc" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagSo" +
            "urceServiceFaultFault", Name="ServiceFault")]
        void UpdateDocumentRevisionTagSource(string token, int revisionID, int tagID, string tagSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagSourc" +
            "e", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagSourc" +
            "eResponse")]
        System.Threading.Tasks.Task UpdateDocumentRevisionTagSourceAsync(string token, int revisionID, int tagID, string tagSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagReferenc" +
            "e", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagReferenc" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagRe" +
            "ferenceServiceFaultFault", Name="ServiceFault")]
        void UpdateDocumentRevisionTagReference(string token, int revisionID, int tagID, string tagReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagReferenc" +
            "e", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagReferenc" +
            "eResponse")]
        System.Threading.Tasks.Task UpdateDocumentRevisionTagReferenceAsync(string token, int revisionID, int tagID, string tagReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagText", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagTextResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagTe" +
            "xtServiceFaultFault", Name="ServiceFault")]
        void UpdateDocumentRevisionTagText(string token, int revisionID, int tagID, string tagText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagText", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/UpdateDocumentRevisionTagTextResp" +
            "onse")]
        System.Threading.Tasks.Task UpdateDocumentRevisionTagTextAsync(string token, int revisionID, int tagID, string tagText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/ReviseDocumentToActive", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/ReviseDocumentToActiveRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/ReviseDocumentToActiveServ" +
            "iceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document ReviseDocumentToActive(string token, int documentID, string newRevisionReference, System.DateTime activeDate, string changeDetails, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentStatusType deactivatedRevisionStatus, bool keepCopyHoldersFromCurrentRevision);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/ReviseDocumentToActive", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/ReviseDocumentToActiveRespo" +
            "nse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> ReviseDocumentToActiveAsync(string token, int documentID, string newRevisionReference, System.DateTime activeDate, string changeDetails, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentStatusType deactivatedRevisionStatus, bool keepCopyHoldersFromCurrentRevision);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddUrlAttachmentItem", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddUrlAttachmentItemRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddUrlAttachmentItemService" +
            "FaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document AddUrlAttachmentItem(string token, int revisionID, string newURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddUrlAttachmentItem", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/AddUrlAttachmentItemRespons" +
            "e")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> AddUrlAttachmentItemAsync(string token, int revisionID, string newURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DistributeActiveDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DistributeActiveDocumentResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DistributeActiveDocumentSer" +
            "viceFaultFault", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document DistributeActiveDocument(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DistributeActiveDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DistributeActiveDocumentResponse" +
            "")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> DistributeActiveDocumentAsync(string token, int documentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DeactivateDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DeactivateDocumentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DeactivateDocumentServiceFaultFa" +
            "ult", Name="ServiceFault")]
        Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document DeactivateDocument(string token, int documentID, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentStatusType status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DeactivateDocument", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DeactivateDocumentResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.Document> DeactivateDocumentAsync(string token, int documentID, Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.DocumentStatusType status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckOut", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckOutResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckOutServiceFaultFa" +
            "ult", Name="ServiceFault")]
        bool DocumentCheckOut(string token, int revisionId, string externalId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckOut", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckOutResponse")]
        System.Threading.Tasks.Task<bool> DocumentCheckOutAsync(string token, int revisionId, string externalId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckIn", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckInResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckInServiceFaultFau" +
            "lt", Name="ServiceFault")]
        bool DocumentCheckIn(string token, int revisionId, string externalId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckIn", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/IDocument/DocumentCheckInResponse")]
        System.Threading.Tasks.Task<bool> DocumentCheckInAsync(string token, int revisionId, string externalId);
    }
}
