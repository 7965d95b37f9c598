namespace Selnomex.Tara.QPulseSystemConnector.QPulseWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuthenticationType", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public enum AuthenticationType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QPulseAuthentication = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WindowsAuthentication = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WindowsPromptedAuthentication = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BrokenRuleSeverity", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public enum BrokenRuleSeverity {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 1,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/", ConfigurationName="QPulseWS.ICore")]
    public interface ICore {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AvailableConnections", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AvailableConnectionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AvailableConnectionsServiceFaultFault" +
            "", Name="ServiceFault")]
        string[] AvailableConnections();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AvailableConnections", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AvailableConnectionsResponse")]
        System.Threading.Tasks.Task<string[]> AvailableConnectionsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerInfo", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerInfoServiceFaultFault" +
            "", Name="ServiceFault")]
        ServerInfo GetServerInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerInfo", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerInfoResponse")]
        System.Threading.Tasks.Task<ServerInfo> GetServerInfoAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/Authenticate", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateServiceFaultFault" +
            "", Name="ServiceFault")]
        string Authenticate(string userName, string password, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/Authenticate", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateResponse")]
        System.Threading.Tasks.Task<string> AuthenticateAsync(string userName, string password, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsID", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDServiceFaultFault" +
            "", Name="ServiceFault")]
        string AuthenticateWindowsID(string windowsUserName, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsID", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDResponse")]
        System.Threading.Tasks.Task<string> AuthenticateWindowsIDAsync(string windowsUserName, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/ChangeUserPassword", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/ChangeUserPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/ChangeUserPasswordServiceFaultFault" +
            "", Name="ServiceFault")]
        PasswordChangeResponse ChangeUserPassword(PasswordChangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/ChangeUserPassword", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/ChangeUserPasswordResponse")]
        System.Threading.Tasks.Task<PasswordChangeResponse> ChangeUserPasswordAsync(PasswordChangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDAndPassword", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDAndPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDAndPassw" +
            "ordServiceFaultFault", Name="ServiceFault")]
        string AuthenticateWindowsIDAndPassword(string windowsUserName, string password, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDAndPassword", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/AuthenticateWindowsIDAndPasswordResponse")]
        System.Threading.Tasks.Task<string> AuthenticateWindowsIDAndPasswordAsync(string windowsUserName, string password, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedList", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListServiceFaultFault" +
            "", Name="ServiceFault")]
        ManagedList GetManagedList(string token, ManagedListType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedList", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListResponse")]
        System.Threading.Tasks.Task<ManagedList> GetManagedListAsync(string token, ManagedListType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SearchManagedList", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SearchManagedListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SearchManagedListServiceFau" +
            "ltFault", Name="ServiceFault")]
        ManagedList SearchManagedList(string token, ManagedListType type, string searchString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SearchManagedList", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SearchManagedListResponse")]
        System.Threading.Tasks.Task<ManagedList> SearchManagedListAsync(string token, ManagedListType type, string searchString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerAuthenticationType", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerAuthenticationTypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerAuthenticationTy" +
            "peServiceFaultFault", Name="ServiceFault")]
        AuthenticationType GetServerAuthenticationType(string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerAuthenticationType", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetServerAuthenticationTypeResponse")]
        System.Threading.Tasks.Task<AuthenticationType> GetServerAuthenticationTypeAsync(string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/HasServerLicenseExpired", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/HasServerLicenseExpiredResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/HasServerLicenseExpiredSer" +
            "viceFaultFault", Name="ServiceFault")]
        System.Nullable<bool> HasServerLicenseExpired();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/HasServerLicenseExpired", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/HasServerLicenseExpiredResponse")]
        System.Threading.Tasks.Task<System.Nullable<bool>> HasServerLicenseExpiredAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetLoggedInPersonDetails", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetLoggedInPersonDetailsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetLoggedInPersonDetailsSe" +
            "rviceFaultFault", Name="ServiceFault")]
        Person GetLoggedInPersonDetails(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetLoggedInPersonDetails", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetLoggedInPersonDetailsResponse")]
        System.Threading.Tasks.Task<Person> GetLoggedInPersonDetailsAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SendEmail", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SendEmailResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SendEmailServiceFaultFault" +
            "", Name="ServiceFault")]
        void SendEmail(string token, string subject, string body, string isHtml, Recipient recipient, string from);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SendEmail", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/SendEmailResponse")]
        System.Threading.Tasks.Task SendEmailAsync(string token, string subject, string body, string isHtml, Recipient recipient, string from);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetQPulseWebServiceVersion", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetQPulseWebServiceVersionRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetQPulseWebServiceVers" +
            "ionServiceFaultFault", Name="ServiceFault")]
        string GetQPulseWebServiceVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetQPulseWebServiceVersion", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetQPulseWebServiceVersionRespo" +
            "nse")]
        System.Threading.Tasks.Task<string> GetQPulseWebServiceVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetCustomBrandingInfo", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetCustomBrandingInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetCustomBrandingInfoServ" +
            "iceFaultFault", Name="ServiceFault")]
        CustomBrandingInfo GetCustomBrandingInfo(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetCustomBrandingInfo", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetCustomBrandingInfoResponse")]
        System.Threading.Tasks.Task<CustomBrandingInfo> GetCustomBrandingInfoAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetChangedManagedLists", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetChangedManagedListsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetChangedManagedList" +
            "sServiceFaultFault", Name="ServiceFault")]
        ManagedListLastUpdatedInfo[] GetChangedManagedLists(string token, ManagedListLastUpdatedInfo[] currentChangeList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetChangedManagedLists", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetChangedManagedListsResponse" +
            "")]
        System.Threading.Tasks.Task<ManagedListLastUpdatedInfo[]> GetChangedManagedListsAsync(string token, ManagedListLastUpdatedInfo[] currentChangeList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListChanges", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListChangesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListChangesSe" +
            "rviceFaultFault", Name="ServiceFault")]
        ManagedListChanges GetManagedListChanges(string token, ManagedListVersionInfo listVersionInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListChanges", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetManagedListChangesResponse")]
        System.Threading.Tasks.Task<ManagedListChanges> GetManagedListChangesAsync(string token, ManagedListVersionInfo listVersionInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetUsers", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetUsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetUsersServiceFaultFault" +
            "", Name="ServiceFault")]
        User[] GetUsers(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetUsers", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetUsersResponse")]
        System.Threading.Tasks.Task<User[]> GetUsersAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetPeople", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetPeopleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetPeopleServiceFaultFault" +
            "", Name="ServiceFault")]
        User[] GetPeople(string token, bool showUsersOnly, bool showArchived);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetPeople", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/GetPeopleResponse")]
        System.Threading.Tasks.Task<User[]> GetPeopleAsync(string token, bool showUsersOnly, bool showArchived);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/UpsertPerson", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/UpsertPersonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFault), Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/UpsertPersonServiceFaultF" +
            "ault", Name="ServiceFault")]
        Person UpsertPerson(string token, Person personData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/UpsertPerson", ReplyAction="http://www.qpulse.com/QPulseWebServices/v1.2/ICore/UpsertPersonResponse")]
        System.Threading.Tasks.Task<Person> UpsertPersonAsync(string token, Person personData);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenceFeatureType", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public enum LicenceFeatureType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuditTrail = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Signatures = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserLockOut = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SessionTimeOut = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IncidentOccurrenceModule = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OfflineAuditing = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WebReporting = 7,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManagedListType", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public enum ManagedListType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Person = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Supplier = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Department = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Customer = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Country = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Asset = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OccurrenceReportType = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceList = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IncidentPriority = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IncidentStatus = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NonConformanceSource = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NonConformanceStatus = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NonConformanceSeverity = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuditStatus = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuditCalendarCategory = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentType = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FolderCategory = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Location = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Title = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SupplierCategory = 19,
    }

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
