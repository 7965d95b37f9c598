namespace Selnomex.Tara.DocumentumSystemConnector.DTO {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class NoteToObjectDTO {
        
        [Newtonsoft.Json.JsonPropertyAttribute("contentType", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ContentType;
        
        [Newtonsoft.Json.JsonPropertyAttribute("fileData", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public byte[] FileData;
        
        [Newtonsoft.Json.JsonPropertyAttribute("objectId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ObjectId;
        
        [Newtonsoft.Json.JsonPropertyAttribute("objectName", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ObjectName;
    }

}
