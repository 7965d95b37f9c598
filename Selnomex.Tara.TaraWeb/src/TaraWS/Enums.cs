namespace Selnomex.Tara.TaraWeb.TaraWS {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public enum FeedbackTypeList {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Rating,
        
        /// <remarks/>
        Bullet,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public enum FormulaType {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        STANDALONE,
        
        /// <remarks/>
        MASTER,
        
        /// <remarks/>
        REFERENCE,
        
        /// <remarks/>
        Array,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public enum ObjectType {
        
        /// <remarks/>
        REVIEW,
        
        /// <remarks/>
        SUBJECT,
        
        /// <remarks/>
        WORKGROUP,
        
        /// <remarks/>
        REVIEWTYPE,
        
        /// <remarks/>
        USERTYPE,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public enum OfflineReviewCommentSyncError {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        PARAGRAPH_ID_NOT_FOUND,
        
        /// <remarks/>
        EDITZONE_ERROR,
        
        /// <remarks/>
        REVIEWZONE_ERROR,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://selnomex.com/tara/taraws")]
    public enum ZoneStatus {
        
        /// <remarks/>
        CannotGetStatus,
        
        /// <remarks/>
        Generating,
        
        /// <remarks/>
        Failed,
        
        /// <remarks/>
        Published,
        
        /// <remarks/>
        PublishedReadOnly,
        
        /// <remarks/>
        DownloadedForEditing,
        
        /// <remarks/>
        NotStarted,
        
        /// <remarks/>
        Completed,
        
        /// <remarks/>
        New,
        
        /// <remarks/>
        OK,
        
        /// <remarks/>
        Available,
        
        /// <remarks/>
        Pending,
        
        /// <remarks/>
        Awaiting,
        
        /// <remarks/>
        Locked,
        
        /// <remarks/>
        LockedByMonitor,
        
        /// <remarks/>
        InLock,
        
        /// <remarks/>
        ReadOnly,
        
        /// <remarks/>
        SharedForEditing,
        
        /// <remarks/>
        PendingForward,
        
        /// <remarks/>
        PendingForwardBack,
        
        /// <remarks/>
        Released,
        
        /// <remarks/>
        Returned,
        
        /// <remarks/>
        CancelDigestMismatchReset,
    }
}
