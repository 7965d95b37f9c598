namespace Selnomex.Tara.LivelinkSystemConnector.CWS
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:DocMan.service.livelink.opentext.com")]
    public enum AttributeSourceType {
        
        /// <remarks/>
        DESTINATION,
        
        /// <remarks/>
        MERGE,
        
        /// <remarks/>
        ORIGINAL,
    }
 
}
