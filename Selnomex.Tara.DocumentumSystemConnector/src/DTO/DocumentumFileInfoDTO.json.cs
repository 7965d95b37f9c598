namespace Selnomex.Tara.DocumentumSystemConnector.DTO {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class DocumentumFileInfoDTO {
        
        [Newtonsoft.Json.JsonPropertyAttribute("chronicleId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ChronicleId;
        
        [Newtonsoft.Json.JsonPropertyAttribute("contentType", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ContentType;
        
        [Newtonsoft.Json.JsonPropertyAttribute("docId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string DocId;
        
        [Newtonsoft.Json.JsonPropertyAttribute("docType", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string DocType;
        
        [Newtonsoft.Json.JsonPropertyAttribute("extRef", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ExtRef;
        
        [Newtonsoft.Json.JsonPropertyAttribute("fileExtension", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string FileExtension;
        
        [Newtonsoft.Json.JsonPropertyAttribute("fileName", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string FileName;
        
        [Newtonsoft.Json.JsonPropertyAttribute("isVirtualDocument", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public bool IsVirtualDocument;
        
        [Newtonsoft.Json.JsonPropertyAttribute("lockState", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int LockState;
        
        [Newtonsoft.Json.JsonPropertyAttribute("title", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string Title;
        
        [Newtonsoft.Json.JsonPropertyAttribute("userPermission", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int UserPermission;
        
        [Newtonsoft.Json.JsonPropertyAttribute("versionLabel", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string VersionLabel;
        
        [Newtonsoft.Json.JsonPropertyAttribute("versionLabels", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string[] VersionLabels;
        
        [Newtonsoft.Json.JsonPropertyAttribute("versionObjectId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string VersionObjectId;

        public static explicit operator DocumentumFileInfoDTO(DocumentumRemotingLayer.DocumentumFileInfo dctmFileInfo)
        {
            return new DocumentumFileInfoDTO
            {
                ChronicleId = dctmFileInfo.ChronicleId,
                ContentType = dctmFileInfo.ContentType,
                DocId = dctmFileInfo.DocId,
                DocType = dctmFileInfo.DocType,
                ExtRef = dctmFileInfo.ExtRef,
                FileExtension = dctmFileInfo.FileExtension,
                FileName = dctmFileInfo.FileName,
                IsVirtualDocument = dctmFileInfo.IsVirtualDocument,
                LockState = dctmFileInfo.LockState,
                Title = dctmFileInfo.Title,
                UserPermission = dctmFileInfo.UserPermission,
                VersionLabel = dctmFileInfo.VersionLabel,
                VersionLabels = dctmFileInfo.VersionLabels,
                VersionObjectId = dctmFileInfo.VersionObjectId,
            };
        }

    }

    public static class DocumentumFileInfoExtensions
    {
        public static DocumentumFileInfoDTO[] ToDocumentumFileInfoDTOs(this DocumentumRemotingLayer.DocumentumFileInfo[] dctmThunkFileInfos)
        {
            var ret = new DocumentumFileInfoDTO[dctmThunkFileInfos.Length];
            for (int idx = 0; idx < dctmThunkFileInfos.Length; idx++)
                ret[idx] = (DocumentumFileInfoDTO)dctmThunkFileInfos[idx];

            return ret;
        }
    }
}
