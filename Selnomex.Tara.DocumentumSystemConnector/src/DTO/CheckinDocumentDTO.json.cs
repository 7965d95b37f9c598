namespace Selnomex.Tara.DocumentumSystemConnector.DTO {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class CheckinDocumentDTO {
        
        [Newtonsoft.Json.JsonPropertyAttribute("checkInDescription", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string CheckInDescription;
        
        [Newtonsoft.Json.JsonPropertyAttribute("checkinMode", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int? CheckinMode;
        
        [Newtonsoft.Json.JsonPropertyAttribute("contents", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public global::Selnomex.Tara.BSInterface.DTOs.FileContentDTO Contents;
        
        [Newtonsoft.Json.JsonPropertyAttribute("extSource", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ExtSource;
        
        [Newtonsoft.Json.JsonPropertyAttribute("extraInfo", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ExtraInfo;
        
        [Newtonsoft.Json.JsonPropertyAttribute("objectId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ObjectId;
        
        [Newtonsoft.Json.JsonPropertyAttribute("setCurrentIfNoLabel", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string SetCurrentIfNoLabel;
    }

}
