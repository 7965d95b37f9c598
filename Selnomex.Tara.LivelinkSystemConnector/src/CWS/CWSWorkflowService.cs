namespace Selnomex.Tara.LivelinkSystemConnector.CWS
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com")]
    public enum ActionOnComplete {
        
        /// <remarks/>
        ArchiveOnComplete,
        
        /// <remarks/>
        DeleteOnComplete,
        
        /// <remarks/>
        NotSet,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com")]
    public enum ActivityStatus {
        
        /// <remarks/>
        Deleted,
        
        /// <remarks/>
        Done,
        
        /// <remarks/>
        Executing,
        
        /// <remarks/>
        Finished,
        
        /// <remarks/>
        Killed,
        
        /// <remarks/>
        Ready,
        
        /// <remarks/>
        ReadyBackground,
        
        /// <remarks/>
        SendingOn,
        
        /// <remarks/>
        Started,
        
        /// <remarks/>
        Suspended,
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Waiting,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com")]
    public enum ActivitySubtype {
        
        /// <remarks/>
        Conditional,
        
        /// <remarks/>
        Initiator,
        
        /// <remarks/>
        ItemHandler,
        
        /// <remarks/>
        Milestone,
        
        /// <remarks/>
        Process,
        
        /// <remarks/>
        StartStep,
        
        /// <remarks/>
        Subprocess,
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        User,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:WorkflowService.service.livelink.opentext.com")]
    public enum ActivityType {
        
        /// <remarks/>
        Milestone,
        
        /// <remarks/>
        Normal,
    }
}
