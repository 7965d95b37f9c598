namespace Selnomex.Tara.QPulseSystemConnector.QPulseDocWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceFaultCode", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public enum ServiceFaultCode {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SessionInvalid = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuthenticationFailed = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConnectionsNotAvailable = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceListTypeNotFound = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagedListTypeNotFound = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OperationNotSupported = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidDatabase = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ItemNotFoundInDatabase = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToDeleteItem = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotConnectToService = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidOperation = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserLockedOut = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NullParameterReceived = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnhandledException = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XmlDeserializationException = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnsufficientPermission = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QPulseWebLocationMissing = 16,
    }
}
