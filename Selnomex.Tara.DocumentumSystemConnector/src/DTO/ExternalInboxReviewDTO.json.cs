namespace Selnomex.Tara.DocumentumSystemConnector.DTO {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class ExternalInboxReviewDTO {
        
        [Newtonsoft.Json.JsonPropertyAttribute("compoundReview", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string CompoundReview;
        
        [Newtonsoft.Json.JsonPropertyAttribute("deletedReview", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string DeletedReview;
        
        [Newtonsoft.Json.JsonPropertyAttribute("description", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string Description;
        
        [Newtonsoft.Json.JsonPropertyAttribute("dueDate", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public System.DateTimeOffset? DueDate;
        
        [Newtonsoft.Json.JsonPropertyAttribute("extSource", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ExtSource;
        
        [Newtonsoft.Json.JsonPropertyAttribute("includeParticipants", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public bool? IncludeParticipants;
        
        [Newtonsoft.Json.JsonPropertyAttribute("parentReviewId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int? ParentReviewId;
        
        [Newtonsoft.Json.JsonPropertyAttribute("participantFullNames", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string[] ParticipantFullNames;
        
        [Newtonsoft.Json.JsonPropertyAttribute("participantRoles", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string[] ParticipantRoles;
        
        [Newtonsoft.Json.JsonPropertyAttribute("participantStatuses", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string[] ParticipantStatuses;
        
        [Newtonsoft.Json.JsonPropertyAttribute("participantSubjectIds", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int[] ParticipantSubjectIds;
        
        [Newtonsoft.Json.JsonPropertyAttribute("reviewId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int? ReviewId;
        
        [Newtonsoft.Json.JsonPropertyAttribute("reviewOwner", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ReviewOwner;
        
        [Newtonsoft.Json.JsonPropertyAttribute("reviewStatus", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ReviewStatus;
        
        [Newtonsoft.Json.JsonPropertyAttribute("reviewTitle", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string ReviewTitle;
        
        [Newtonsoft.Json.JsonPropertyAttribute("workgroup", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public string Workgroup;
        
        [Newtonsoft.Json.JsonPropertyAttribute("workgroupId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Include)]
        public int? WorkgroupId;
    }

}
