namespace Selnomex.Tara.QPulseSystemConnector.QPulseWS {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CoreClient : System.ServiceModel.ClientBase<ICore>, ICore {
        
        public CoreClient() {
        }
        
        public CoreClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CoreClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CoreClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CoreClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string[] AvailableConnections() {
            return base.Channel.AvailableConnections();
        }
        
        public System.Threading.Tasks.Task<string[]> AvailableConnectionsAsync() {
            return base.Channel.AvailableConnectionsAsync();
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.ServerInfo GetServerInfo() {
            return base.Channel.GetServerInfo();
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.ServerInfo> GetServerInfoAsync() {
            return base.Channel.GetServerInfoAsync();
        }
        
        public string Authenticate(string userName, string password, string database) {
            return base.Channel.Authenticate(userName, password, database);
        }
        
        public System.Threading.Tasks.Task<string> AuthenticateAsync(string userName, string password, string database) {
            return base.Channel.AuthenticateAsync(userName, password, database);
        }
        
        public string AuthenticateWindowsID(string windowsUserName, string database) {
            return base.Channel.AuthenticateWindowsID(windowsUserName, database);
        }
        
        public System.Threading.Tasks.Task<string> AuthenticateWindowsIDAsync(string windowsUserName, string database) {
            return base.Channel.AuthenticateWindowsIDAsync(windowsUserName, database);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.PasswordChangeResponse ChangeUserPassword(Selnomex.Tara.QPulseSystemConnector.QPulseWS.PasswordChangeRequest request) {
            return base.Channel.ChangeUserPassword(request);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.PasswordChangeResponse> ChangeUserPasswordAsync(Selnomex.Tara.QPulseSystemConnector.QPulseWS.PasswordChangeRequest request) {
            return base.Channel.ChangeUserPasswordAsync(request);
        }
        
        public string AuthenticateWindowsIDAndPassword(string windowsUserName, string password, string database) {
            return base.Channel.AuthenticateWindowsIDAndPassword(windowsUserName, password, database);
        }
        
        public System.Threading.Tasks.Task<string> AuthenticateWindowsIDAndPasswordAsync(string windowsUserName, string password, string database) {
            return base.Channel.AuthenticateWindowsIDAndPasswordAsync(windowsUserName, password, database);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedList GetManagedList(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListType type) {
            return base.Channel.GetManagedList(token, type);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedList> GetManagedListAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListType type) {
            return base.Channel.GetManagedListAsync(token, type);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedList SearchManagedList(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListType type, string searchString) {
            return base.Channel.SearchManagedList(token, type, searchString);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedList> SearchManagedListAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListType type, string searchString) {
            return base.Channel.SearchManagedListAsync(token, type, searchString);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.AuthenticationType GetServerAuthenticationType(string dbName) {
            return base.Channel.GetServerAuthenticationType(dbName);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.AuthenticationType> GetServerAuthenticationTypeAsync(string dbName) {
            return base.Channel.GetServerAuthenticationTypeAsync(dbName);
        }
        
        public System.Nullable<bool> HasServerLicenseExpired() {
            return base.Channel.HasServerLicenseExpired();
        }
        
        public System.Threading.Tasks.Task<System.Nullable<bool>> HasServerLicenseExpiredAsync() {
            return base.Channel.HasServerLicenseExpiredAsync();
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.Person GetLoggedInPersonDetails(string token) {
            return base.Channel.GetLoggedInPersonDetails(token);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.Person> GetLoggedInPersonDetailsAsync(string token) {
            return base.Channel.GetLoggedInPersonDetailsAsync(token);
        }
        
        public void SendEmail(string token, string subject, string body, string isHtml, Selnomex.Tara.QPulseSystemConnector.QPulseWS.Recipient recipient, string from) {
            base.Channel.SendEmail(token, subject, body, isHtml, recipient, from);
        }
        
        public System.Threading.Tasks.Task SendEmailAsync(string token, string subject, string body, string isHtml, Selnomex.Tara.QPulseSystemConnector.QPulseWS.Recipient recipient, string from) {
            return base.Channel.SendEmailAsync(token, subject, body, isHtml, recipient, from);
        }
        
        public string GetQPulseWebServiceVersion() {
            return base.Channel.GetQPulseWebServiceVersion();
        }
        
        public System.Threading.Tasks.Task<string> GetQPulseWebServiceVersionAsync() {
            return base.Channel.GetQPulseWebServiceVersionAsync();
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.CustomBrandingInfo GetCustomBrandingInfo(string token) {
            return base.Channel.GetCustomBrandingInfo(token);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.CustomBrandingInfo> GetCustomBrandingInfoAsync(string token) {
            return base.Channel.GetCustomBrandingInfoAsync(token);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListLastUpdatedInfo[] GetChangedManagedLists(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListLastUpdatedInfo[] currentChangeList) {
            return base.Channel.GetChangedManagedLists(token, currentChangeList);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListLastUpdatedInfo[]> GetChangedManagedListsAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListLastUpdatedInfo[] currentChangeList) {
            return base.Channel.GetChangedManagedListsAsync(token, currentChangeList);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListChanges GetManagedListChanges(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListVersionInfo listVersionInfo) {
            return base.Channel.GetManagedListChanges(token, listVersionInfo);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListChanges> GetManagedListChangesAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.ManagedListVersionInfo listVersionInfo) {
            return base.Channel.GetManagedListChangesAsync(token, listVersionInfo);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.User[] GetUsers(string token) {
            return base.Channel.GetUsers(token);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.User[]> GetUsersAsync(string token) {
            return base.Channel.GetUsersAsync(token);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.User[] GetPeople(string token, bool showUsersOnly, bool showArchived) {
            return base.Channel.GetPeople(token, showUsersOnly, showArchived);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.User[]> GetPeopleAsync(string token, bool showUsersOnly, bool showArchived) {
            return base.Channel.GetPeopleAsync(token, showUsersOnly, showArchived);
        }
        
        public Selnomex.Tara.QPulseSystemConnector.QPulseWS.Person UpsertPerson(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.Person personData) {
            return base.Channel.UpsertPerson(token, personData);
        }
        
        public System.Threading.Tasks.Task<Selnomex.Tara.QPulseSystemConnector.QPulseWS.Person> UpsertPersonAsync(string token, Selnomex.Tara.QPulseSystemConnector.QPulseWS.Person personData) {
            return base.Channel.UpsertPersonAsync(token, personData);
        }
    }
}
