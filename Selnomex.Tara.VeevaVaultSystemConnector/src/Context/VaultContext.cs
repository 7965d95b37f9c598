using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using log4net;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.VeevaVaultSystemConnector.Properties;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
	public class VaultContext : AbstractExternalSessionData
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Dictionary<String, User> cachedUsers = new Dictionary<String, User>();

        public const String Errorinternalservice = "INTERNAL_SERVICE_ERROR";
        public const String Errorhttpprotocol = "HTTP_PROTOCAL_ERROR";
        private const string Responsestatussuccess = "SUCCESS";

        public const int WebRequestDefaultTimeOut = 100000;

        public static Dictionary<MapUserSecurityPolicy, String> MapUserSecurityPolicies =
            new Dictionary<MapUserSecurityPolicy, String>();

        public static Dictionary<SearchViewFilter, String> SearchViews =
            new Dictionary<SearchViewFilter, String>();

        public static Dictionary<SearchStatusFilter, String> SearchStatuses =
            new Dictionary<SearchStatusFilter, String>();

        public static Dictionary<SearchSortBy, String> SearchSortBys =
            new Dictionary<SearchSortBy, String>();
        
        private string _errorType;
        private string _errorMessage;
        private string _errorMethod;

        public String ErrorType => _errorType;
        public String ErrorMessage => _errorMessage;
        public String ErrorMethod => _errorMethod;
        public string VeevaGroupPrefix { get; } = string.Empty;
        private DateTime _lastPing = DateTime.Now;
        private VaultUISettings _vaultUiSettings;

        public VaultContext(string extSource, VeevaVaultServer server, string sessionid, String username,
            string vaultname,
            int vaultid, bool setuserid) : base(extSource)
        {
            PopulateFixedDictionarySearchLists();
            PopulateMapUsersSecurityPolicies();

            Username = username;
            VaultVersion = server.Version;
            KeepAliveMinutes = server.KeepAliveDelay;
            KeepAliveUrl = server.KeepAliveUrl;
            VaultName = vaultname;
            ClientId = server.ClientId;
            SessionId = sessionid;
            VaultId = vaultid;
            VaultUrl = VeevaVaultUtils.FormatDNS(server.VaultDNS);
            VeevaGroupPrefix = server.VaultUISettings.MappedWorkgroup;
            CommentSelection = server.CommentSelection;
            _vaultUiSettings = server.VaultUISettings;
            if (setuserid)
            {
                User user = null;
                try
                {
                    user = RetrieveUser("me");
                }
                catch (VeevaResponseException vre)
                {
                    // Vault refused the session (e.g. INVALID_SESSION_ID); kept as the password sign-in keeps its error
                    _errorType = vre.VeevaErrorType;
                    _errorMessage = vre.VeevaErrorMessage;
                    _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                }

                if (user != null && user.active && string.Equals(user.username, username,
                                              StringComparison.InvariantCultureIgnoreCase) &&
                                          user.vaultmembership.Contains(vaultid))
                {
                    UserId = (ulong) user.id;
                }
                else
                {
                    SessionId = null;
                    UserId = ulong.MaxValue;
                }
            }
            else
            {
                UserId = ulong.MaxValue;
            }

        }


        public VaultContext(string extSource, VeevaVaultServer server, String username, String password) : base(extSource)
        {
            PopulateFixedDictionarySearchLists();
            PopulateMapUsersSecurityPolicies();

            string requestUrl = null;
            try
            {
                VaultUrl = VeevaVaultUtils.FormatDNS(server.VaultDNS);
                ClientId = server.ClientId;
                KeepAliveMinutes = server.KeepAliveDelay;
                KeepAliveUrl = server.KeepAliveUrl;
                VaultVersion = server.Version;
                CommentSelection = server.CommentSelection;
                VeevaGroupPrefix = server.VaultUISettings.MappedWorkgroup;
                _vaultUiSettings = server.VaultUISettings;
                requestUrl = VaultUrl + "/" + VaultVersion + "/auth";
                Uri urlObj = new Uri(requestUrl);
                String postData = "username=" + Uri.EscapeDataString(username) + "&password=" +
                                  Uri.EscapeDataString(password);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);
                HttpWebRequest httpWReq = WebRequest.Create(urlObj) as HttpWebRequest;
                httpWReq.Method = "POST";

                httpWReq.KeepAlive = false;
                httpWReq.ContentType = "application/x-www-form-urlencoded";
                httpWReq.ContentLength = data.Length;


                using (Stream stream = httpWReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }


                using (HttpWebResponse loginWebResponse = httpWReq.GetResponse() as HttpWebResponse)
                {
                    Stream responseStream = loginWebResponse.GetResponseStream();
                    string responseData = new StreamReader(responseStream).ReadToEnd();
                    JObject jsonResponse = JObject.Parse(responseData);
                    String jsonStatus = (String) jsonResponse["responseStatus"];
                    if (jsonStatus == Responsestatussuccess)
                    {
                        Username = username;
                        VaultVersion = server.Version;
                        SessionId = (string) jsonResponse["sessionId"];
                        UserId = (UInt64) jsonResponse["userId"];
                        JArray vaultid = (JArray) jsonResponse["vaultIds"];
                        foreach (JObject tmpvaultname in vaultid)
                        {
                            string tmpvaulturl = (string) tmpvaultname["url"];
                            if (tmpvaulturl.ToLower().Contains(server.VaultDNS.ToLower()))
                            {
                                VaultName = (string) tmpvaultname["name"];
                                VaultId = (int) tmpvaultname["id"];
                                VaultUrl = tmpvaulturl;

                                Log.Debug(tmpvaulturl + " contains " + server.VaultDNS.ToLower());
                                break;
                            }
                            else
                            {
                                Log.Debug(tmpvaulturl + " does not contain " + server.VaultDNS.ToLower());
                            }

                        }

                        if (string.IsNullOrEmpty(VaultName) || VaultId == 0)
                        {
                            Log.Error(server.VaultDNS.ToLower() +
                                      " was not found in any of the vaults this service account has access to!!!!");
                        }

                        Log.Info("User " + Username + " authenticated against vault.");
                    }
                    else
                    {
                        _errorType = (string) jsonResponse["errors"][0]["type"];
                        _errorMessage = (string) jsonResponse["errors"][0]["message"];
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to obtain vault context for user " + username + " against vault " +
                                 requestUrl + ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }
            }
            catch (WebException ex)
            {
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = (int) ((HttpWebResponse) ex.Response).StatusCode;
                    Stream responseStream = ((HttpWebResponse) ex.Response).GetResponseStream();
                    string responseData = new StreamReader(responseStream).ReadToEnd();
                    if (statusCode == 500)
                    {
                        Log.Warn("Internal service error occurred authenticating user " + username +
                                 " against vault " + requestUrl, ex);
                        _errorType = Errorinternalservice;
                        _errorMessage = "Internal service error occurred authenticating user " + username +
                                        ". StatusCode = 500";
                    }
                    else
                    {
                        Log.Warn("HTTP protocal error occurred authenticating user " + username + " against vault " +
                                 requestUrl, ex);
                        _errorType = Errorhttpprotocol;
                        _errorMessage = "HTTP protocal error occurred authenticating user " + username +
                                        ". StatusCode =" + statusCode;
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        public string VaultUrl { get; }

        public int KeepAliveMinutes { get; }

        public string KeepAliveUrl { get; }

        public string CommentSelection { get; }

        public bool IsSessionValid => SessionId != @"INVALID_SESSION_ID";

        public string VaultVersion { get; }

        public string VaultName { get; }

        public string ClientId { get; }

        public int VaultId { get; }

        public String Username { get; }

        public UInt64 UserId { get; private set; }

        private String SessionId { get; set; }

        public bool IsLoggedIn => SessionId != null;

        internal List<String> GetBinderRoleMembers(LoginContext loginContext, int veevaBinderId, String roleName)
        {
            var assignedMembers = new List<string>();

            string requestUrl = $"{VaultUrl}/{VaultVersion}/objects/binders/{veevaBinderId}/roles/{roleName}";
            Log.Debug($@"VaultContext.getBinderRoleMembers - Address = {requestUrl}");
            using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"GET"))
            {
                Stream responseStream = loginWebResponse.GetResponseStream();
                string responseData = new StreamReader(responseStream).ReadToEnd();
                JObject jsonResponse = JObject.Parse(responseData);
                if (jsonResponse["documentRoles"].HasValues && jsonResponse["documentRoles"][0].HasValues)
                {
                    assignedMembers.AddRange(
                        jsonResponse["documentRoles"][0]["assignedUsers"].Select(userId => $"user:{userId}"));

                    assignedMembers.AddRange(
                        jsonResponse["documentRoles"][0]["assignedGroups"].Select(groupId => $"group:{groupId}"));
                }
            }
            return assignedMembers;
        }


        internal JObject RetrieveLifeCycleEntryReqs(int veevaMainDocId, int majorVersion, int minorVersion,
            String entryReqsUrl)
        {
            Log.Debug(@"VaultContext.retrieveDocumentMetadata - Address = " + entryReqsUrl);
            using (HttpWebResponse loginWebResponse = GetWebResponse(entryReqsUrl, @"GET"))
            {
                Stream responseStream = loginWebResponse.GetResponseStream();
                string responseData = new StreamReader(responseStream).ReadToEnd();
                return JObject.Parse(responseData);
            }
        }


        private void ResetKeepAlive()
        {
            Log.Debug("Resetting last keep alive to now");
            _lastPing = DateTime.Now;
        }


        public void KeepAlive(bool forceSend = false)
        {
            if (KeepAliveMinutes <= 0 && !forceSend)
            {
                Log.Debug($@"Keep alive has been disabled (_keepAliveMinutes = {KeepAliveMinutes}).");
                return;
            }

            if (_lastPing.AddMinutes(KeepAliveMinutes) < DateTime.Now | forceSend)
            {
                string sendPingUrl = VaultUrl + KeepAliveUrl;
                Log.Debug($@"Last ping was at {_lastPing:HH:mm:ss}. Sending keep alive request to {sendPingUrl}");
                using (var response = GetWebResponse(sendPingUrl, @"GET"))
                {
                    var responseStatus = new VeevaResponseStatus(response);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        return;
                    }

                    if (responseStatus.InvalidSession)
                    {
                        SessionId = @"INVALID_SESSION_ID";
                    }

                    string errorType = responseStatus.Errors[0].Type;
                    string errorMessage = responseStatus.Errors[0].Message;
                    Log.Warn("Keep alive call to " + sendPingUrl + " failed - Error: " +
                             errorType + " - " + errorMessage);
                }
            }
            else
            {
                Log.Debug(
                    $@"Last keep alive was only at {_lastPing:HH:mm:ss}.  Waiting until {_lastPing.AddMinutes(KeepAliveMinutes):HH:mm:ss}");
            }
        }

        public DocumentRoleUserReturnStatus AddUserToDocumentRole(int docId, ulong userId, string role)
        {
            string requestUrl = null;
            var retStatus = DocumentRoleUserReturnStatus.Failure;

            try
            {
                requestUrl = VaultUrl + "/" + VaultVersion + "/objects/documents/roles/batch";
                var postData = string.Format("docIds={0}&{1}.users={2}", docId, role, userId);


                using (HttpWebResponse webResponse = GetWebResponse(requestUrl, "POST",
                    "application/x-www-form-urlencoded", postData, WebRequestDefaultTimeOut))
                {
                    var responseStatus = new VeevaResponseStatus(webResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = DocumentRoleUserReturnStatus.Success;
                        Log.Info("User " + userId + " deleted from Vault document role " + role + " for document" + docId + ".");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }

                        string errorType = responseStatus.Errors[0].Type;
                        string errorMessage = responseStatus.Errors[0].Message;
                        string errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        retStatus = DocumentRoleUserReturnStatus.Failure;
                        Log.Warn("Unable to add user " + userId + " to document role " + role + " for document " + docId + " against vault " +
                                 requestUrl + ".  Error: " + errorType + " - " + errorMessage);
                    }
                }

                Log.Debug(@"Finishing deleteDocumentRoleUser");
                return retStatus;

            }
            catch (WebException webException)
            {
                var veevaEx = new VeevaWebException(webException);
                if (veevaEx.StatusCode == 500)
                {
                    Log.Error("Internal service error occurred deleting document role " + role + " for user " + userId + " on document " + docId + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred unlocking document " + docId + requestUrl,
                        webException);
                }

                return retStatus;
            }
        }

        public DocumentRoleUserReturnStatus RemoveUsersFromDocumentRoles(int[] docIds, string[] roleUsers)
        {
            DocumentRoleUserReturnStatus retStatus = DocumentRoleUserReturnStatus.Failure;
            try
            {
                string requestUrl = VaultUrl + "/" + VaultVersion + "/objects/documents/roles/batch";
                string postData = "docIds=" + string.Join(",", docIds) + "&" + string.Join("&", roleUsers);
                Log.Debug($@"Starting removeUsersFromDocumentRoles: {requestUrl}?{postData}");
                using (HttpWebResponse webResponse = GetWebResponse(requestUrl, "DELETE",
                    "application/x-www-form-urlencoded", postData, WebRequestDefaultTimeOut))
                {
                    var responseStatus = new VeevaResponseStatus(webResponse);
                    Log.Debug($"removeUsersFromDocumentRoles - responseJson: {responseStatus.ResponseJson}");
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = DocumentRoleUserReturnStatus.Success;
                        Log.Info($"Users are removed from Vault document role.");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to remove users from Vault document role. Error: " +
                                 _errorType + " - " + _errorMessage);
                    }
                }
                return retStatus;

            }
            catch (WebException webException) when (new VeevaWebException(webException).StatusCode == 500){
                Log.Error("Internal service error occurred when removing users from Vault document role.",
                    webException);
                _errorType = string.Empty;
                _errorMessage = webException.Message;
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                return retStatus;
            }
            catch (WebException webException)
            {
                Log.Error($"{webException.Status} error occured when removing users from Vault document role.",
                    webException);
                _errorType = string.Empty;
                _errorMessage = webException.Message;
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                return retStatus;
            }
            finally
            {
                Log.Debug(@"Finishing removeUsersFromDocumentRoles");
            }
        }
        
        protected void PopulateFixedDictionarySearchLists()
        {
            if (SearchViews.Count == 0)
            {
                SearchViews.Add(SearchViewFilter.AllDocuments, "All Documents (Default)");
                SearchViews.Add(SearchViewFilter.MyDocuments, "My Documents");
                SearchViews.Add(SearchViewFilter.RecentDocuments, "Recent Documents");
                SearchViews.Add(SearchViewFilter.Favorites, "Favorites");

                SearchStatuses.Add(SearchStatusFilter.Draft, "Draft");
                SearchStatuses.Add(SearchStatusFilter.All, "All");
                SearchStatuses.Add(SearchStatusFilter.Approved, "Approved");
                SearchStatuses.Add(SearchStatusFilter.InReview, "In Review");
                SearchStatuses.Add(SearchStatusFilter.InProgress, "In Progress (In House)");
                SearchStatuses.Add(SearchStatusFilter.InApproval, "In Approval");
                SearchStatuses.Add(SearchStatusFilter.Planned, "Planned");

                SearchSortBys.Add(SearchSortBy.ModifiedDateNewestFirst, "version_modified_date__v desc");
                SearchSortBys.Add(SearchSortBy.ModifiedDateOldestFirst, "version_modified_date__v asc");
                SearchSortBys.Add(SearchSortBy.CreatedDateNewestFirst, "document_creation_date__v desc");
                SearchSortBys.Add(SearchSortBy.CreatedDateOldestFirst, "document_creation_date__v asc");
                SearchSortBys.Add(SearchSortBy.DocNameAtoZ, "name__v asc");
                SearchSortBys.Add(SearchSortBy.DocNameZtoA, "name__v desc");
                SearchSortBys.Add(SearchSortBy.DocNumberAtoZ, "document_number__v asc");
                SearchSortBys.Add(SearchSortBy.DocNumberZtoA, "document_number__v desc");
            }
        }

        protected void PopulateMapUsersSecurityPolicies()
        {
            MapUserSecurityPolicies.Clear();
            MapUserSecurityPolicies.Add(MapUserSecurityPolicy.All, "All");
            MapUserSecurityPolicies.Add(MapUserSecurityPolicy.Basic, "Basic");
            MapUserSecurityPolicies.Add(MapUserSecurityPolicy.Sso, "SAML SSO");
        }

        public static SearchViewFilter SearchViewFilterFromString(String viewName)
        {
            switch (viewName)
            {
                case "MyDocuments":
                    return SearchViewFilter.MyDocuments;
                case "RecentDocuments":
                    return SearchViewFilter.RecentDocuments;
                case "Favorites":
                    return SearchViewFilter.Favorites;
                default:
                    return SearchViewFilter.AllDocuments;
            }
        }

        public static SearchSortBy SearchSortByFilterFromString(String sortBy)
        {
            switch (sortBy)
            {
                case "CreatedDateNewestFirst":
                    return SearchSortBy.CreatedDateNewestFirst;
                case "CreatedDateOldestFirst":
                    return SearchSortBy.CreatedDateOldestFirst;
                case "DocNameAtoZ":
                    return SearchSortBy.DocNameAtoZ;
                case "DocNameZtoA":
                    return SearchSortBy.DocNameZtoA;
                case "DocNumberAtoZ":
                    return SearchSortBy.DocNumberAtoZ;
                case "DocNumberZtoA":
                    return SearchSortBy.DocNumberZtoA;
                case "ModifiedDateOldestFirst":
                    return SearchSortBy.ModifiedDateOldestFirst;
                default:
                    return SearchSortBy.ModifiedDateNewestFirst;
            }
        }

        public static SearchStatusFilter SearchStatusFilterFromString(String statusName)
        {
            switch (statusName)
            {
                case "InReview":
                case "In Review":
                    return SearchStatusFilter.InReview;
                case "Approved":
                    return SearchStatusFilter.Approved;
                case "In Approval":
                    return SearchStatusFilter.InApproval;
                case "Planned":
                    return SearchStatusFilter.Planned;
                case "In Progress (In House)":
                    return SearchStatusFilter.InProgress;
                case "All":
                    return SearchStatusFilter.All;
                default:
                    return SearchStatusFilter.Draft;
            }
        }

        public IList<User> RetrieveUsers(MapUserSecurityPolicy securitypolicy)
        {
            Log.Debug("Find " + MapUserSecurityPolicies[securitypolicy] + " users");
            var size = 0;
            var start = 0;
            var limit = 0;
            var retUsers = new List<User>();

            while (size == limit)
            {
                var users = RetrieveVeevaData(
                    $"/{VaultVersion}/objects/users?exclude_vault_membership=false&start={start}",
                    jsonResponse =>
                    {
                        var usersJArray = (JArray) jsonResponse["users"];
                        size = (int) jsonResponse["size"];
                        start = (int) jsonResponse["start"] + size;
                        limit = (int) jsonResponse["limit"];
                        return ParseListOfUsersFromJson(securitypolicy, usersJArray);
                    });
                if (users?.Count > 0)
                {
                    retUsers.AddRange(users);
                }
            }

            return retUsers;
        }

        private static List<User> ParseListOfUsersFromJson(MapUserSecurityPolicy securitypolicy, JArray users)
        {
            var retUsers = new List<User>();
            foreach (JObject jsonUser in users)
            {
                Int32 userid = (Int32)jsonUser["user"]["id"];
                string username = (String)jsonUser["user"]["user_name__v"];
                string firstname = (String)jsonUser["user"]["user_first_name__v"];
                string lastname = (String)jsonUser["user"]["user_last_name__v"];
                string email = (String)jsonUser["user"]["user_email__v"];
                String locale = (string) jsonUser["user"]["user_locale__v"];
                String federatedid = (String) jsonUser["user"]["federated_id__v"];
                bool domainactive = (bool) jsonUser["user"]["domain_active__v"];
                bool userActive = (bool) jsonUser["user"]["active__v"];
                List<int> membership = new List<int>();
                try
                {
                    JArray vaults = (JArray) jsonUser["user"]["vault_membership"];
                    foreach (JObject vaultMember in vaults ?? new JArray())
                    {
                        int memberId = (int) vaultMember["id"];
                        bool active = (bool) vaultMember["active__v"];
                        if (active) membership.Add(memberId);
                    }
                }
                catch (InvalidCastException)
                {
                    // No membership
                }

                if ((securitypolicy != MapUserSecurityPolicy.Basic || string.IsNullOrEmpty(federatedid)) &&
                    (securitypolicy != MapUserSecurityPolicy.Sso || !string.IsNullOrEmpty(federatedid)))
                {
                    if(userActive)retUsers.Add(new User(userid, username, firstname, lastname, email, federatedid,
                        domainactive, membership.ToArray(), locale));
                }
            }

            return retUsers;
        }

        public User RetrieveUser(string userId)
        {
            User retUser;
            if (cachedUsers.ContainsKey ( userId )){
                retUser = cachedUsers[userId];
            } else {
                try
                {
                    retUser = RetrieveVeevaData(
                        "/" + VaultVersion + "/objects/users/" + userId + "?exclude_vault_membership=false",
                        jsonResponse =>
                        {
                            var jUser = jsonResponse["users"][0]["user"];
                            return ParseSingleUserFromJson(jUser);
                        });
                }
                catch (VeevaResponseException vre) when (vre.VeevaErrorType == "INVALID_DATA")
                {
                    Log.Debug("RetrieveUser: user does not exist - returning null");
                    retUser = null;
                }
            }
            return retUser;
        }

        private static User ParseSingleUserFromJson(JToken user)
        {
            Int32 userid = (Int32) user["id"];
            string username = (String) user["user_name__v"];
            string firstname = (String) user["user_first_name__v"];
            string lastname = (String) user["user_last_name__v"];
            string email = (String) user["user_email__v"];
            String locale = (string) user["user_locale__v"];
            String federatedid = (String) user["federated_id__v"];
            bool domainactive = (bool) user["domain_active__v"];

            List<int> membership = new List<int>();
            try
            {
                JArray vaults = (JArray) user["vault_membership"];
                foreach (JObject vaultMember in vaults ?? new JArray())
                {
                    var memberId = (int) vaultMember["id"];
                    var active = (bool) vaultMember["active__v"];
                    if (active) membership.Add(memberId);
                }
            }
            catch (Exception e) when (e is InvalidCastException || e is NullReferenceException) {
                // No membership
            }


            return new User(userid, username, firstname, lastname, email, federatedid, domainactive, membership.ToArray(), locale);
        }


        public UInt64 RetrieveUserId(string username)
        {
            string requestUrl = null;
            try
            {
                var postDataNoEncode = "SELECT id, active__v FROM users WHERE user_name__v = '" + EscapeVqlValue(username) +
                                       "' PAGESIZE 1";
                String postData = WebUtility.UrlEncode(postDataNoEncode);

                requestUrl = VaultUrl + "/" + VaultVersion + "/query";
                postData = "q=" + postData;

                using (HttpWebResponse webResponse = GetWebResponse(requestUrl, "POST",
                    "application/x-www-form-urlencoded", postData, WebRequestDefaultTimeOut))
                {
                    var responseStatus = new VeevaResponseStatus(webResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        return responseStatus.Id;
                    }
                    else
                    {
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to retrieve id for user " + username + " against vault " + requestUrl +
                                 ".  Error: " + _errorType + " - " + _errorMessage);
                        return UInt64.MaxValue;
                    }
                }
            }
            catch (WebException ex)
            {
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                var veevaEx = new VeevaWebException(ex);
                if (veevaEx.StatusCode == 500)
                {
                    Log.Warn("Internal service error occurred retreiving id for user " + username + " against vault " +
                             requestUrl, ex);
                    _errorType = Errorinternalservice;
                    _errorMessage = "Internal service error occurred retreiving id for user " + username +
                                    ". StatusCode = 500";
                }
                else
                {
                    Log.Warn("HTTP protocal error occurred finding user id against vault " + requestUrl, ex);
                    _errorType = Errorhttpprotocol;
                    _errorMessage = "HTTP protocal error occurred finding users. StatusCode = 500";
                }

                return UInt64.MaxValue;
            }
        }

        public Group RetrieveGroup(string groupId)
        {
            Group retGroup;
            try
            {
                retGroup = RetrieveVeevaData(
                    "/" + VaultVersion + "/objects/groups/" + groupId,
                    jsonResponse =>
                    {
                        String Id = jsonResponse["groups"][0]["group"]["id"].ToString();
                        string Name = (String) jsonResponse["groups"][0]["group"]["label__v"];
                        string Description = (String) jsonResponse["groups"][0]["group"]["group_description__v"];
                        bool SystemGroup = (bool) jsonResponse["groups"][0]["group"]["system_group__v"];
                        bool Active = (bool) jsonResponse["groups"][0]["group"]["active__v"];

                        return new Group(Id, Name, Description, SystemGroup, Active);
                    });
            }
            catch (VeevaResponseException vre) when (vre.VeevaErrorType == "INVALID_DATA")
            {
                Log.Debug("RetrieveGroup: group does not exist - returning null");
                retGroup = null;
            }

            return retGroup;
        }


        public List<Group> RetrieveAllGroups()
        {
            return VeevaWebRequest (VaultUrl + "/" + VaultVersion + "/objects/groups",
                "GET", "application/x-www-form-urlencoded", string.Empty,
                 (req, met, mime,dat) =>
                 {
                     using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                     {
                         var responseStatus = GetVeevaResponseStatus(webResponse);
                         if (responseStatus.Status == Responsestatussuccess)
                         {
                             var jGroupdata = responseStatus.ResponseJson["groups"];
                             var groups = new List<Group>();
                             foreach (JToken JsonGroup in jGroupdata)
                             {
                                 string Id = (String)JsonGroup["group"]["id"];
                                 string Name = (String)JsonGroup["group"]["label__v"];
                                 string Description = (String)JsonGroup["group"]["group_description__v"];
                                 bool SystemGroup = (bool)JsonGroup["group"]["system_group__v"];
                                 bool Active = (bool)JsonGroup["group"]["active__v"];
                                 var members = new List<long>();
                                 var jMembers = JsonGroup["group"]["members__v"];
                                 if (jMembers != null)
                                 {
                                     members.AddRange(jMembers.Select(x => (long)x));
                                 }

                                 groups.Add(new Group(Id, Name, Description, SystemGroup, Active, members.ToArray()));
                             }

                             return groups;
                         }
                     }

                     return null;

                 },
                 result => $"total count group={result?.Count}");
        }

        public IList<Group> RetrieveGroups()
        {
            var post1 = "select id, name__v, label__v, status__v, description__sys, system_group__sys, type__sys, created_date__v, created_by__v, modified_date__v, modified_by__v ";
            var post2 = $" from group__sys where name__v like '{VeevaGroupPrefix}%'";
            var post = "q=" + WebUtility.UrlEncode(post1 + post2);
            string requestUrl = VaultUrl + "/" + VaultVersion + "/query";
            var retGroups = new List<Group>();
            using (HttpWebResponse webResponse = GetWebResponse(requestUrl, "POST",
                "application/x-www-form-urlencoded", post, WebRequestDefaultTimeOut))
            {
                var responseStatus = new VeevaResponseStatus(webResponse);
                if (responseStatus.Status != Responsestatussuccess) return retGroups;
                JArray jGroupdata = (JArray) responseStatus.ResponseJson["data"];
                foreach (JToken jGroup in jGroupdata)
                {
                    var Id = jGroup["id"].ToString();
                    string Name = (String) jGroup["label__v"];
                    string Description = (String) jGroup["description__sys"];
                    bool SystemGroup = (bool) jGroup["system_group__sys"];
                    var Active = ((string) jGroup["status__v"].First) == "active__v";
                    retGroups.Add(new Group(Id, Name, Description, SystemGroup, Active));
                }
            }

            return retGroups;
        }

        public IList<User> RetrieveGroupMembers(string id)
        {
            return RetrieveGroupMembers(id, MapUserSecurityPolicy.All);
        }

        public IList<User> RetrieveGroupMembers(string id, MapUserSecurityPolicy securitypolicy)
        {
            Log.Debug("Find " + MapUserSecurityPolicies[securitypolicy] + " group members");
            IList<User> userlistin = RetrieveGroupMembership(id, securitypolicy);
            List<User> userlistout = new List<User>();
            foreach (User us in userlistin)
            {
                AddUserToList(userlistout, us);
            }
            return userlistout;
        }


        private void AddUserToList(ICollection<User> userList, User user)
        {
            if (!cachedUsers.ContainsKey(user.id.ToString()))
            {
                cachedUsers.Add(user.id.ToString(), user);
            }

            if (Array.IndexOf(user.vaultmembership, VaultId) != -1)
            {
                userList.Add(user);
            }
            else
            {
                Log.Debug(
                    $"User {user.username} is not a member of vault {VaultId}.");
            }
        }

        public void ClearCachedUsers()
        {
            Log.Debug($"Clearing down {cachedUsers.Count} cached users.");
            cachedUsers.Clear();
        }

        public IList<User> RetrieveGroupMembership(string id, MapUserSecurityPolicy securitypolicy)
        {
            var users = new List<User>();
            string nextPage;
            var membershipGroup = securitypolicy == MapUserSecurityPolicy.All ? string.Empty : $" AND user__sysr.federated_id__sys {(securitypolicy == MapUserSecurityPolicy.Sso ? @"!=" : @"=")} null";
            var query1 = "select id, name__v, label__v, created_date__v, (select user__sysr.id, user__sysr.username__sys, user__sysr.first_name__sys, user__sysr.last_name__sys, user__sysr.email__sys, user__sysr.locale__sys, user__sysr.federated_id__sys, user__sysr.status__v, id ";
            var query2 = $"from group_membership__sysr where user__sysr.status__v = 'active__v'" + membershipGroup + ") ";
            var query = WebUtility.UrlEncode(query1 + query2 + $@"from group__sys where id={id}");
            using (HttpWebResponse webResponse = GetWebResponse(VaultUrl + "/" + VaultVersion + "/query", "POST",
                "application/x-www-form-urlencoded", "q=" + query, WebRequestDefaultTimeOut))
            {
                var responseStatus = new VeevaResponseStatus(webResponse);
                if (responseStatus.Status != Responsestatussuccess) return users;
                var jGroupMembership = responseStatus.ResponseJson["data"][0]["group_membership__sysr"];
                nextPage = FormVaultNextPageUrl(jGroupMembership["responseDetails"]["next_page"]?.ToString());
                users.AddRange(ParseListOfGroupMembershipUsersFromJson((JArray) jGroupMembership["data"]));
            }

            while (!string.IsNullOrEmpty(nextPage))
            {
                using (HttpWebResponse webResponse = GetWebResponse(nextPage, "POST",
                    "application/x-www-form-urlencoded", "", WebRequestDefaultTimeOut))
                {
                    var responseStatus = new VeevaResponseStatus(webResponse);
                    if (responseStatus.Status != Responsestatussuccess) return users;
                    var jGroupMembership = (JArray) responseStatus.ResponseJson["data"];
                    nextPage = FormVaultNextPageUrl(responseStatus.ResponseJson["responseDetails"]["next_page"]?.ToString());
                    users.AddRange(ParseListOfGroupMembershipUsersFromJson(jGroupMembership));
                }
            }

            return users;
        }

        private string FormVaultNextPageUrl(string nextPage)
        {
            if (string.IsNullOrEmpty(nextPage)) return null;
            var vaultApiUri = new Uri(VaultUrl);
            return vaultApiUri.GetLeftPart(UriPartial.Authority) + nextPage;
        }

        private List<User> ParseListOfGroupMembershipUsersFromJson(JArray groupMembers)
        {
            var groupUsers = new List<User>();
            foreach (var jUser in groupMembers ?? new JArray())
            {
                groupUsers.Add(new User(jUser["user__sysr.id"].Value<int>(),
                    jUser["user__sysr.username__sys"].Value<string>(),
                    jUser["user__sysr.first_name__sys"].Value<string>(),
                    jUser["user__sysr.last_name__sys"].Value<string>(),
                    jUser["user__sysr.email__sys"].Value<string>(),
                    jUser["user__sysr.federated_id__sys"].Value<string>(),
                    jUser["user__sysr.status__v"][0].Value<string>() == "active__v",
                    new[] {VaultId},
                    jUser["user__sysr.locale__sys"].Value<string>())
                );
            }

            return groupUsers;
        }

        public String[] RetrieveDocumentTypes()
        {
            string requestUrl = null;
            var jsonReturn = new List<string>();
            try
            {
                requestUrl = VaultUrl + "/" + VaultVersion + "/metadata/objects/documents";
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"GET"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        JArray jsonTypes = (JArray) responseStatus.ResponseJson["types"];
                        foreach (JObject jsonType in jsonTypes)
                        {
                            string typeLabel = (string) jsonType["label"];

                            jsonReturn.Add(typeLabel);
                        }

                        Log.Info("Found document types against vault " + requestUrl + ".");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to document types against vault " + requestUrl +
                                 ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }

                return jsonReturn.ToArray();
            }
            catch (WebException webException)
            {
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                if (webException.Status == WebExceptionStatus.ProtocolError)
                {
                    int responseStatuscode = (int) ((HttpWebResponse) webException.Response).StatusCode;
                    Stream responseStream = ((HttpWebResponse) webException.Response).GetResponseStream();
                    string responseData = new StreamReader(responseStream).ReadToEnd();
                    if (responseStatuscode == 500)
                    {
                        Log.Warn("Internal service error occurred finding document types against vault " + requestUrl,
                            webException);
                        _errorType = Errorinternalservice;
                        _errorMessage = "Internal service error occurred finding document types. StatusCode = 500";
                    }
                    else
                    {
                        Log.Warn("HTTP protocal error occurred finding document types against vault " + requestUrl,
                            webException);
                        _errorType = Errorhttpprotocol;
                        _errorMessage = "HTTP protocal error occurred finding document types. StatusCode = 500";
                    }

                    return jsonReturn.ToArray();
                }
                throw;
            }
        }

        public IDictionary<string, DocumentRole> RetrieveDocumentRoles(string veevaDocId)
        {
            string requestUrl = null;
            try
            {
                requestUrl = VaultUrl + "/" + VaultVersion + "/objects/documents/" + veevaDocId + "/roles";
                using (HttpWebResponse webResponse = GetWebResponse(requestUrl, "GET"))
                {
                    var responseStatus = new VeevaResponseStatus(webResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        var docroles = new Dictionary<string, DocumentRole>();

                        foreach (JToken jsonDocRole in responseStatus.ResponseJson["documentRoles"])
                        {
                            var documentRoleName = (string) jsonDocRole["name"];
                            var documentRoleLabel = (string) jsonDocRole["label"];

                            var assignedUsers = new List<long>();
                            try
                            {
                                JArray roleAssignedUsers = (JArray) jsonDocRole["assignedUsers"];
                                if (roleAssignedUsers != null)
                                {
                                    foreach (var user in roleAssignedUsers)
                                    {
                                        long val = (long) user;
                                        assignedUsers.Add(val);
                                    }
                                }
                            }
                            catch (InvalidCastException)
                            {
                            }

                            var availableUsers = new List<long>();
                            try
                            {
                                JArray roleAvailableUsers = (JArray) jsonDocRole["availableUsers"];
                                if (roleAvailableUsers != null)
                                {
                                    foreach (var user in roleAvailableUsers)
                                    {
                                        long val = (long) user;
                                        availableUsers.Add(val);
                                    }
                                }
                            }
                            catch (InvalidCastException)
                            {
                            }

                            var assignedGroups = new List<long>();
                            try
                            {
                                JArray roleAssignedGroups = (JArray) jsonDocRole["assignedGroups"];
                                if (roleAssignedGroups != null)
                                {
                                    foreach (var group in roleAssignedGroups)
                                    {
                                        long val = (long) group;
                                        assignedGroups.Add(val);
                                    }
                                }
                            }
                            catch (InvalidCastException)
                            {
                            }

                            var availableGroups = new List<long>();
                            try
                            {
                                JArray roleAvailableGroups = (JArray) jsonDocRole["availableGroups"];
                                if (roleAvailableGroups != null)
                                {
                                    foreach (var group in roleAvailableGroups)
                                    {
                                        long val = (long) group;
                                        availableGroups.Add(val);
                                    }
                                }
                            }
                            catch (InvalidCastException)
                            {
                            }

                            docroles.Add(documentRoleName,
                                new DocumentRole(documentRoleName, documentRoleLabel, assignedUsers.ToArray(), availableUsers.ToArray(),
                                    assignedGroups.ToArray(), availableGroups.ToArray()));
                        }

                        return docroles;
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to document role for document " + veevaDocId + ", role against vault " +
                                 requestUrl + ".  Error: " + _errorType + " - " + _errorMessage);
                        return null;
                    }
                }
            }
            catch (WebException webException)
            {
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Warn("Internal service error occurred retrieving document roles for document " + veevaDocId +
                             " against vault " + requestUrl, webException);
                    _errorType = Errorinternalservice;
                    _errorMessage =
                        "Internal service error occurred retrieving document role for document " +
                        veevaDocId + " against vault " + requestUrl +
                        ". StatusCode = 500";
                }
                else
                {
                    Log.Warn("HTTP protocol error occurred getting document roles against vault " + requestUrl,
                        webException);
                    _errorType = Errorhttpprotocol;
                    _errorMessage =
                        $"HTTP protocol error occurred getting document roles. StatusCode = {veevaWebException.StatusCode}";
                }

                return null;
            }
        }

        public DocumentRoleUserReturnStatus DeleteDocumentRoleUser(string docid, string role, string userid)
        {
            string requestUrl = null;
            var retStatus = DocumentRoleUserReturnStatus.Failure;
            try
            {
                requestUrl = VaultUrl + "/" + VaultVersion + "/objects/documents/" + docid + "/roles/" + role + ".user/"  + userid;
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, "DELETE"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = DocumentRoleUserReturnStatus.Success;
                        Log.Info("User "+userid+" deleted from Vault document role " + role + " for document" + docid + ".");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        retStatus = DocumentRoleUserReturnStatus.Failure;
                        Log.Warn("Unable to delete user " + userid + " from document role " + role + " for document " + docid + " against vault " +
                                 requestUrl + ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }

                Log.Debug(@"Finishing deleteDocumentRoleUser");
                return retStatus;
            }
            catch (WebException webException)
            {
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Error("Internal service error occurred deleting document role " + role + " for user "+userid+" on document " + docid + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred unlocking document " + docid + requestUrl,
                        webException);
                }

                return retStatus;
            }
        }

        public object RetrieveCatalog(string catalog)
        {
            string requestUrl = null;
            var foundCatalog = catalog == "study__v" ? "study_number__v" : catalog.Replace("__v", "_name__v");
            var catalogList = new List<CatalogItem>();

            try
            {
                if (GetApiVersion() > (decimal)7)
                {
                    requestUrl = VaultUrl + "/" + VaultVersion + "/vobjects/" + catalog;
                    Log.Info("Retrieving catalogue from Vault Objects API, against vault " + requestUrl + ".");
                }
                else
                {
                    requestUrl = VaultUrl + "/" + VaultVersion + "/objects/catalogs/" + catalog;
                    Log.Info("Retrieving catalogue from Catalogue API, against vault " + requestUrl + ".");
                }

                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, "GET"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        if (GetApiVersion() > (decimal)7)
                        {
	                        var isActive = false;
	                        var statuses =(JArray) responseStatus.ResponseJson["responseDetails"]["object"]["status"];
	                        foreach (JToken jToken in statuses)
	                        {
		                        var status = (JValue) jToken;
		                        if (status.ToString(CultureInfo.InvariantCulture).Replace(@"""",string.Empty).Trim().Equals(@"active__v"))
		                        {
			                        isActive = true;
			                        break;
		                        }
	                        }
                            JArray catalogValues = (JArray)responseStatus.ResponseJson["data"];
                            foreach (JObject jsonCatalog1 in catalogValues)
                            {
                                string catalogList1Name = (string)jsonCatalog1["name__v"];
                                string catalogList1Id = (string)jsonCatalog1["id"];
                                catalogList.Add(new CatalogItem(catalogList1Id, catalogList1Name, isActive));
                            }
                        }
                        else
                        {
                            JArray catalogValues = (JArray)responseStatus.ResponseJson["catalogValues"];
                            foreach (JObject jsonCatalog in catalogValues)
                            {
                                string catalogListName = (string)jsonCatalog["catalogValue"][foundCatalog];
                                bool catalogListActive = (bool)jsonCatalog["catalogValue"]["active__v"];
                                string catalogListId = (string)jsonCatalog["catalogValue"]["id"];
                                catalogList.Add(new CatalogItem(catalogListId, catalogListName, catalogListActive));
                            }
                        }

			            Log.Info("Found catalog item " + catalog + " against vault " + requestUrl + ".");
                    }
                    else
                    {
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to find catalog item " + catalog + " against vault " + requestUrl +
                                 ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }

                return catalogList;
            }
            catch (WebException webException)
            {
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                VeevaWebException vaultWebException = new VeevaWebException(webException);
                if (vaultWebException.StatusCode == 500)
                {
                    Log.Warn("Internal service error occurred finding catalog item " + catalog + " against vault " + requestUrl,
                        webException);
                    _errorType = Errorinternalservice;
                    _errorMessage = "Internal service error occurred finding products. StatusCode = 500";
                }
                else
                {
                    Log.Warn("HTTP protocal error occurred finding catalog item "+catalog+" against vault " + requestUrl, webException);
                    _errorType = Errorhttpprotocol;
                    _errorMessage = "HTTP protocal error occurred finding catalog item "+catalog+". StatusCode = 500";
                }

                return catalogList;
            }
        }

        public VObject RetrieveVObject(string vobject)
        {
            string requestUrl = null;
            var vobjectsDataList = new List<VObjectData>();

            try
            {
                requestUrl = VaultUrl + "/" + VaultVersion + "/vobjects/" + vobject;
                Log.Info("Retrieving vobject from VObject API, against vault " + requestUrl + ".");

                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, "GET"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        string name = (string) responseStatus.ResponseJson["responseDetails"]["object"]["name"];
                        string label = (string) responseStatus.ResponseJson["responseDetails"]["object"]["label"];
				        string prefix = (string)responseStatus.ResponseJson["responseDetails"]["object"]["prefix"];
				        string status = (string)responseStatus.ResponseJson["responseDetails"]["object"]["status"][0];
                        JArray vobjects = (JArray) responseStatus.ResponseJson["data"];
                        foreach (JObject jsonVObject in vobjects)
                        {
                            string vobjectName = (string) jsonVObject["name__v"];
                            string vobjectId = (string) jsonVObject["id"];
                            vobjectsDataList.Add(new VObjectData(vobjectId, vobjectName));
                        }

                        Log.Info("Found vobject " + vobject + " against vault " + requestUrl + ".");
                        return new VObject(name, label, prefix, status, vobjectsDataList);
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to vobject " + vobject + " against vault " + requestUrl + ".  Error: " +
                                 _errorType + " - " + _errorMessage);
                        return null;
                    }
                }
            }
            catch (WebException webException)
            {
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Warn("Internal service error occurred finding vobject " + vobject + " against vault " + requestUrl,
                        webException);
                    _errorType = Errorinternalservice;
                    _errorMessage = "Internal service error occurred finding vobjects. StatusCode = 500";
                }
                else
                {
                    Log.Warn("HTTP protocal error occurred finding vobject "+vobject+" against vault " + requestUrl, webException);
                    _errorType = Errorhttpprotocol;
                    _errorMessage = "HTTP protocal error occurred finding vobject "+vobject+". StatusCode = 500";
                }

                return null;
            }
        }


        public DocumentSet RetrieveDocuments(SearchViewFilter viewfilter, bool includebinders, SearchSortBy sortby,
            int pageoffset, int pagesize, object selectedfilterlist)
        {
            return RetrieveDocuments(viewfilter, @"*", null, SearchStatusFilter.All, includebinders, sortby, pageoffset,
                pagesize, selectedfilterlist);
        }

        public DocumentSet GetPage(string pageUrl)
        {
            if (pageUrl.StartsWith(@"/api"))
            {
                pageUrl = pageUrl.Substring(4);
            }
            using (var webResponse = GetWebResponse(VaultUrl + pageUrl, "GET"))
            {
                return ProcessDocumentResponse(webResponse, SearchViewFilter.AllDocuments, SearchStatusFilter.All, string.Empty,
                    null, null, null, null, null);
            }
        }

        public DocumentSet RetrieveDocuments(SearchViewFilter viewfilter, String searchtext,
            String documenttypefilter,
            SearchStatusFilter statusfilter, bool includebinders, SearchSortBy sortby, int pageoffset, int pagesize,
            object selectedfilterlist)
        {
            string requestUrl = null;
            SelectedFilter selectedFilter1 = null;
            SelectedFilter selectedFilter2 = null;
            SelectedFilter selectedFilter3 = null;
            SelectedFilter selectedFilter4 = null;

            if (UserId == UInt64.MaxValue)
            {
                UserId = RetrieveUserId(Username);
            }

            if (selectedfilterlist is List<SelectedFilter>)
            {
                List<SelectedFilter> templist = selectedfilterlist as List<SelectedFilter>;
                if (templist.Count != 0)
                {
                    selectedFilter1 = templist[0];
                }

                if (templist.Count > 1)
                {
                    selectedFilter2 = templist[1];
                }

                if (templist.Count > 2)
                {
                    selectedFilter3 = templist[2];
                }

                if (templist.Count > 3)
                {
                    selectedFilter4 = templist[3];
                }
            }

            try
            {
                String postDataNoEncode = string.Empty;

                if (viewfilter == SearchViewFilter.AllDocuments || viewfilter == SearchViewFilter.MyDocuments)
                {
                    postDataNoEncode =
                        "SELECT id, name__v, major_version_number__v, minor_version_number__v, status__v, type__v, subtype__v, classification__v, format__v, locked__v, binder__v, version_modified_date__v, document_creation_date__v, title__v, document_number__v";

                    if (selectedFilter1 != null)
                    {
                        postDataNoEncode += ", " + selectedFilter1.searchfield;
                    }

                    if (selectedFilter2 != null)
                    {
                        postDataNoEncode += ", " + selectedFilter2.searchfield;
                    }

                    if (selectedFilter3 != null)
                    {
                        postDataNoEncode += ", " + selectedFilter3.searchfield;
                    }

                    if (selectedFilter4 != null)
                    {
                        postDataNoEncode += ", " + selectedFilter4.searchfield;
                    }

                    postDataNoEncode += " FROM documents ";

                    postDataNoEncode += "FIND '" + EscapeVqlValue(searchtext) + "' ";

                    postDataNoEncode += "WHERE name__v != '' ";

                    if (!includebinders)
                    {
                        postDataNoEncode += "AND binder__v = false ";
                    }

                    if (statusfilter != SearchStatusFilter.All)
                    {
                        postDataNoEncode += "AND status__v = '" + SearchStatuses[statusfilter] + "'  ";
                    }

                    if (!string.IsNullOrEmpty(documenttypefilter))
                    {
                        postDataNoEncode += "AND type__v = '" + EscapeVqlValue(documenttypefilter) + "'  ";
                    }

                    if (viewfilter == SearchViewFilter.MyDocuments)
                    {
                        postDataNoEncode += "AND (created_by__v = " + UserId + " OR last_modified_by__v = " + UserId +
                                            ")  ";
                    }

                    if (selectedFilter1 != null && !string.IsNullOrEmpty(selectedFilter1.value))
                    {
                        postDataNoEncode += "AND " + selectedFilter1.searchfield + " = '" + EscapeVqlValue(selectedFilter1.value) +
                                            "'  ";
                    }

                    if (selectedFilter2 != null && !string.IsNullOrEmpty(selectedFilter2.value))
                    {
                        postDataNoEncode += "AND " + selectedFilter2.searchfield + " = '" + EscapeVqlValue(selectedFilter2.value) +
                                            "'  ";
                    }

                    if (selectedFilter3 != null && !string.IsNullOrEmpty(selectedFilter3.value))
                    {
                        postDataNoEncode += "AND " + selectedFilter3.searchfield + " = '" + EscapeVqlValue(selectedFilter3.value) +
                                            "'  ";
                    }

                    if (selectedFilter4 != null && !string.IsNullOrEmpty(selectedFilter4.value))
                    {
                        postDataNoEncode += "AND " + selectedFilter4.searchfield + " = '" + EscapeVqlValue(selectedFilter4.value) +
                                            "'  ";
                    }

                    postDataNoEncode += "ORDER BY " + SearchSortBys[sortby] + " ";

                    if (pagesize > 0 && pagesize <= 1000)
                    {
                        postDataNoEncode += "PAGESIZE  " + pagesize + " ";
                    }

                    postDataNoEncode += "PAGEOFFSET " + pageoffset + " ";

                    postDataNoEncode = "q=" + WebUtility.UrlEncode(postDataNoEncode);

                    requestUrl = VaultUrl + "/" + VaultVersion + "/query";
                }
                else if (viewfilter == SearchViewFilter.RecentDocuments || viewfilter == SearchViewFilter.Favorites)
                {
                    requestUrl = VaultUrl + "/" + VaultVersion + "/objects/documents?";

                    if (viewfilter == SearchViewFilter.RecentDocuments)
                    {
                        requestUrl = requestUrl + "named_filter=Recent Documents";
                    }
                    else
                    {
                        requestUrl = requestUrl + "named_filter=Favorites";
                    }

                    if (pagesize > 0 && pagesize <= 200)
                    {
                        requestUrl = requestUrl + "&limit=" + pagesize;
                    }

                    if (pageoffset >= 0 && pageoffset <= 200)
                    {
                        requestUrl = requestUrl + "&start=" + pageoffset;
                    }

                    requestUrl = requestUrl + "&sort=" + SearchSortBys[sortby];
                }


                using (HttpWebResponse webResponse = (postDataNoEncode == string.Empty)
                    ? GetWebResponse(requestUrl, "GET")
                    : GetWebResponse(requestUrl, "POST", "application/x-www-form-urlencoded", postDataNoEncode, WebRequestDefaultTimeOut))
                {
                    return ProcessDocumentResponse(webResponse, viewfilter, statusfilter, documenttypefilter,
                        selectedfilterlist as List<SelectedFilter>, selectedFilter1, selectedFilter2, selectedFilter3, selectedFilter4);
                }
            }
            catch (WebException ex)
            {
                var veevaEx = new VeevaWebException(ex);
                if (veevaEx.StatusCode == 500)
                {
                    Log.Warn("Internal service error occurred finding documents against vault " + requestUrl,
                        ex);
                    _errorType = Errorinternalservice;
                    _errorMessage =
                        "Internal service error occurred finding documents. StatusCode = 500";
                }
                else
                {
                    Log.Warn("HTTP protocol error occurred finding documents against vault " + requestUrl,
                        ex);
                    _errorType = Errorhttpprotocol;
                    _errorMessage =
                        $"HTTP protocol error occurred finding documents. StatusCode = {veevaEx.StatusCode}";
                }
                return null;
            }
        }

        private DocumentSet ProcessDocumentResponse(System.Net.WebResponse webResponse, SearchViewFilter viewFilter, SearchStatusFilter statusFilter, string documentTypeFilter, List<SelectedFilter> selectedFilterList, SelectedFilter selectedFilter1, SelectedFilter selectedFilter2, SelectedFilter selectedFilter3, SelectedFilter selectedFilter4)
        {
            var responseStatus = new VeevaResponseStatus(webResponse);
            if (responseStatus.Status == Responsestatussuccess)
            {
                JToken jsonResponseDetails = responseStatus.ResponseJson["responseDetails"];
                if (jsonResponseDetails == null)
                {
                    jsonResponseDetails = responseStatus.ResponseJson;
                }

                JToken jsonResponse = jsonResponseDetails;

                string find = string.Empty;
                int pageOffset;
                int totalFound;
                int size;
                string nextPage = string.Empty;
                string prevPage = string.Empty;
                int pageSize;
                Log.Info("Find documents against vault view " + viewFilter + ".");

                if (viewFilter == SearchViewFilter.AllDocuments || viewFilter == SearchViewFilter.MyDocuments)
                {
                    find = (string) jsonResponse["find"];
                    pageOffset = (Int32) jsonResponse["pageoffset"];
                    totalFound = (Int32) (jsonResponse["totalFound"] ?? jsonResponse["total"]);
                    size = (Int32) jsonResponse["size"];
                    nextPage = (string) jsonResponse["next_page"];
                    prevPage = (string) jsonResponse["previous_page"];
                    pageSize = (Int32) jsonResponse["pagesize"];
                }
                else
                {
                    pageOffset = (Int32) jsonResponse["start"];
                    totalFound = (Int32) jsonResponse["size"];
                    size = totalFound;
                    pageSize = (Int32) jsonResponse["limit"];
                }

                var documentSet = new DocumentSet(find, pageSize, pageOffset, size, totalFound, viewFilter,
                    statusFilter,
                    documentTypeFilter, selectedFilterList, nextPage, prevPage);
                if (size > 0)
                {
                    if (viewFilter == SearchViewFilter.AllDocuments || viewFilter == SearchViewFilter.MyDocuments)
                    {
                        JToken jsonResultSet = jsonResponse["resultSet"] ?? responseStatus.ResponseJson["data"];
                        foreach (JToken documentJToken in jsonResultSet)
                        {
                            JToken document = documentJToken["values"] ?? documentJToken;
                            Document doc = GetDocumentFromJson(document, "en-US", selectedFilter1, selectedFilter2,
                                selectedFilter3, selectedFilter4);
                            documentSet.DocumentList.Add(doc);
                        }
                    }
                    else if (viewFilter == SearchViewFilter.RecentDocuments || viewFilter == SearchViewFilter.Favorites)
                    {
                        JArray jsonDocuments = (JArray) jsonResponse["documents"];

                        for (int documentToken = 0;
                            documentToken < jsonDocuments.Count;
                            documentToken++)
                        {
                            JToken documents = jsonDocuments[documentToken];
                            if (documents["document"] != null)
                            {
                                documents = documents["document"];
                            }

                            Document doc = GetDocumentFromJson(documents, "en-US", selectedFilter1, selectedFilter2,
                                selectedFilter3, selectedFilter4);
                            documentSet.DocumentList.Add(doc);
                        }
                    }
                }

                return documentSet;
            }
            else
            {
                if (responseStatus.InvalidSession)
                {
                    SessionId = @"INVALID_SESSION_ID";
                }
                _errorType = responseStatus.Errors[0].Type;
                _errorMessage = responseStatus.Errors[0].Message;
                _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                Log.Warn("Unable to find documents against vault " + webResponse.ResponseUri + ".  Error: " +
                         _errorType + " - " + _errorMessage);
                return null;
            }
        }

        private Document GetDocumentFromJson(JToken documents, string usCulture, SelectedFilter selectedFilter1,
            SelectedFilter selectedFilter2,
            SelectedFilter selectedFilter3, SelectedFilter selectedFilter4)
        {
            bool isArray = documents is JArray;

            int id = (int) (isArray ? documents[0] : documents["id"]);
            string name = (string) (isArray ? documents[1] : documents["name__v"]);
            int major_version_number = (int) (isArray ? documents[2] : documents["major_version_number__v"]);
            int minor_version_number = (int) (isArray ? documents[3] : documents["minor_version_number__v"]);
            string status = (string) (isArray ? documents[4] : documents["status__v"]);
            string type = (string) (isArray ? documents[5] : documents["type__v"]);
            string subtype = (string) (isArray ? documents[6] : documents["subtype__v"]);
            string classification = (string) (isArray ? documents[7] : documents["classification__v"]);
            string format = (string) (isArray ? documents[8] : documents["format__v"]);
            bool locked = (bool) (isArray ? documents[9] : documents["locked__v"]);
            bool binder = (bool) (isArray ? documents[10] : documents["binder__v"]);
            DateTime version_modified_date = DateTime.Parse(
                (string) (isArray ? documents[11] : documents["version_modified_date__v"]),
                new CultureInfo(usCulture, false));
            DateTime document_creation_date = DateTime.Parse(
                (string) (isArray ? documents[12] : documents["document_creation_date__v"]),
                new CultureInfo(usCulture, false));

            string title = (string) (isArray ? documents[13] : documents["title__v"]);

            string documentNumber = (string) (isArray ? documents[14] : documents["document_number__v"]);

            string value1 = "";
            if (selectedFilter1 != null)
            {
                try
                {
                    JArray jsonArray = (JArray) (isArray ? documents[15] : documents[selectedFilter1.searchfield]);
                    value1 = string.IsNullOrEmpty(selectedFilter1.value)
                        ? CatalogArrayToString(jsonArray, selectedFilter1.catalog)
                        : GetCatalogItemName(selectedFilter1.value, selectedFilter1.catalog);
                }
                catch (InvalidCastException)
                {
                    value1 = (string) (isArray ? documents[15] : documents[selectedFilter1.searchfield]);
                }
            }

            string value2 = "";
            if (selectedFilter2 != null)
            {
                try
                {
                    JArray jsonArray = (JArray) (isArray ? documents[16] : documents[selectedFilter2.searchfield]);
                    value2 = string.IsNullOrEmpty(selectedFilter2.value)
                        ? CatalogArrayToString(jsonArray, selectedFilter2.catalog)
                        : GetCatalogItemName(selectedFilter2.value, selectedFilter2.catalog);
                }
                catch (InvalidCastException)
                {
                    value2 = (string) (isArray ? documents[16] : documents[selectedFilter2.searchfield]);
                }
            }

            string value3 = "";
            if (selectedFilter3 != null)
            {
                try
                {
                    JArray jsonArray = (JArray) (isArray ? documents[17] : documents[selectedFilter3.searchfield]);
                    value3 = string.IsNullOrEmpty(selectedFilter3.value)
                        ? CatalogArrayToString(jsonArray, selectedFilter3.catalog)
                        : GetCatalogItemName(selectedFilter3.value, selectedFilter3.catalog);
                }
                catch (InvalidCastException)
                {
                    value3 = (string) (isArray ? documents[17] : documents[selectedFilter3.searchfield]);
                }
            }

            string value4 = "";
            if (selectedFilter4 != null)
            {
                try
                {
                    JArray jsonArray = (JArray) (isArray ? documents[18] : documents[selectedFilter4.searchfield]);
                    value4 = string.IsNullOrEmpty(selectedFilter4.value)
                        ? CatalogArrayToString(jsonArray, selectedFilter4.catalog)
                        : GetCatalogItemName(selectedFilter4.value, selectedFilter4.catalog);
                }
                catch (InvalidCastException)
                {
                    value4 = (string) (isArray ? documents[18] : documents[selectedFilter4.searchfield]);
                }
            }

            return new Document(id, FileUtils.SanitizeFileName(name), title, major_version_number,
                    minor_version_number, status, type, subtype, classification, format, binder, locked,
                    version_modified_date, document_creation_date, documentNumber, value1, value2, value3, value4);
        }

        public Document RetrieveDocumentMetaData(int docid)
        {
            Log.Debug("Starting VaultContext.retrieveDocumentMetaData for doc " + docid);
            string requestUrl = null;

            string usCulture = "en-US";
            try
            {
                requestUrl = $@"{VaultUrl}/{VaultVersion}/objects/documents/{docid}";
                Log.Debug(@"VaultContext.retrieveDocumentMetadata - Address = " + requestUrl);
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"GET"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);

                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        Log.Debug("VaultContext.retrieveDocumentMetadata - Found document " + docid +
                                  @" against vault " + requestUrl);
                        JObject jsonDocuments = (JObject) responseStatus.ResponseJson["document"];
                        int id = (Int32) jsonDocuments[@"id"];
                        string name = (string) jsonDocuments[@"name__v"];
                        Int32 major_version_number = (Int32) jsonDocuments[@"major_version_number__v"];
                        Int32 minor_version_number = (Int32) jsonDocuments[@"minor_version_number__v"];
                        string status = (string) jsonDocuments[@"status__v"];
                        string type = (string) jsonDocuments[@"type__v"];
                        string subtype = (string) jsonDocuments[@"subtype__v"];
                        string classification = (string) jsonDocuments["classification__v"];
                        string format = (string) jsonDocuments["format__v"];
                        bool locked = (bool) jsonDocuments["locked__v"];
                        bool binder = (bool) jsonDocuments["binder__v"];
                        DateTime version_modified_date =
                            DateTime.Parse((string) jsonDocuments[@"version_modified_date__v"],
                                new CultureInfo(usCulture, false));
                        DateTime document_creation_date = DateTime.Today;
                        string title = (string) jsonDocuments[@"title__v"];
                        string documentNumber = (string) jsonDocuments[@"document_number__v"];
                        string value1 = "";
                        string value2 = "";
                        string value3 = "";
                        string value4 = "";

                        Log.Debug(
                            @"VaultContext.retrieveDocumentReviewMetadata - Return document" +
                            @" docId" + docid + @"; " +
                            @"majorVersion=" + major_version_number + @"; " +
                            @"minorVersion=" + minor_version_number + @"; " +
                            @"status=" + status + @"; " +
                            @"type=" + type + @"; " +
                            @"title=" + title + @"; " +
                            @"_name=" + name + @"; " +
                            @"_format=" + format + @"; " +
                            @"_locked=" + locked + @"; " +
                            @"document_number__v=" + documentNumber);
                        return new Document(id, name, title, major_version_number, minor_version_number, status,
                            type, subtype, classification, format, binder, locked, version_modified_date,
                            document_creation_date, documentNumber, value1, value2, value3, value4);
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        Log.Warn("Unable to find document " + docid + "against vault " + requestUrl + ".  Error: " +
                                 _errorType + " - " + _errorMessage);
                        return null;
                    }
                }
            }
            catch (WebException ex)
            {
                var veevaEx = new VeevaWebException(ex);
                if (veevaEx.StatusCode == 500)
                {
                    Log.Error(
                        "Internal service error occurred retreiving document " + docid + " against vault " +
                        requestUrl, ex);
                }
                else
                {
                    Log.Error(
                        ex.Status + " error occurred retreiving document " + docid +
                        " against vault " + requestUrl, ex);
                }

                throw;
            }
        }

        public JObject RetrieveBinderMetaData(int binderId)
        {
            Log.Debug("Starting VaultContext.retrieveBinderMetaData for binder " + binderId);
            try
            {
                string requestUrl =
                    $@"{VaultUrl}/{VaultVersion}/objects/binders/{binderId}";
                Log.Debug(@"VaultContext.retrieveDocumentMetadata - Address = " + requestUrl);
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"GET"))
                {
                    Stream responseStream = loginWebResponse.GetResponseStream();
                    string responseData = new StreamReader(responseStream).ReadToEnd();
                    return JObject.Parse(responseData);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DocumentReview RetrieveDocumentReviewMetadata(int docId, VaultUISettings vaultuisettings)
        {
            return RetrieveReviewMetadata(docId, vaultuisettings, "documents");
        }

        public DocumentReview RetrieveBinderReviewMetadata(int binderId, VaultUISettings vaultuisettings)
        {
            return RetrieveReviewMetadata(binderId, vaultuisettings, "binders");
        }

        private DocumentReview RetrieveReviewMetadata(int objectId, VaultUISettings vaultuisettings, string objectType)
        {
            Log.Debug($"Starting retrieveReviewMetadata for {objectType} {objectId}");
            string requestUrl = null;
            if (vaultuisettings != null)
            {
                try
                {
                    requestUrl =
                        $"{VaultUrl}/{VaultVersion}/objects/{objectType}/{objectId}";
                    Log.Debug(@"retrieveDocumentReviewMetadata - Address = " + requestUrl);
                    using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"GET"))
                    {
                        var responseStatus = new VeevaResponseStatus(loginWebResponse);

                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            Log.Debug(
                                $@"retrieveReviewMetadata - Found document { objectId } (review data) against vault {requestUrl}");
                            var jsonDocuments = (JObject) responseStatus.ResponseJson["document"];
                            var id = (Int32) jsonDocuments[@"id"];
                            var name = (string) jsonDocuments[@"name__v"];
                            var _dueDate = string.IsNullOrEmpty((string)jsonDocuments[vaultuisettings.FieldDueDate]) ? DateTime.Today.ToString("yyyy-MM-dd") : (string) jsonDocuments[vaultuisettings.FieldDueDate];
                            var title = string.Empty;
                            string prType = "";
			                try
			                {
				                prType = (string)jsonDocuments[vaultuisettings.FieldType][0];
			                }
			                catch (NullReferenceException)
			                {
				                // 'simple' for MLR
				                prType = "simple";
			                }
							var nextAction = "";
							try { nextAction = (string) jsonDocuments[vaultuisettings.FieldNextAction][0]; } catch (NullReferenceException) { }
							var status = "";
							try { status = (string) jsonDocuments["status__v"]; } catch (NullReferenceException) { }
				            if (!string.IsNullOrEmpty(vaultuisettings.FieldTitle))
				            {
					            try
					            {
						            title = (string) jsonDocuments[vaultuisettings.FieldTitle];
					            }
					            catch (NullReferenceException)
					            {
					            }
				            }
                            var lifeCycle = (string)jsonDocuments?["lifecycle__v"] ?? string.Empty;
                            var doc = new DocumentReview(id, prType, title, _dueDate, nextAction, status,
                                lifeCycle);

                            Log.Debug(
                                $@"retrieveReviewMetadata - Return {objectType} Id {objectId}; type={prType}; title={title}; _dueDate={_dueDate}; _nextAction={nextAction}; status={status}");

                            return doc;
                        }
                        else
                        {
                            if (responseStatus.InvalidSession)
                            {
                                SessionId = @"INVALID_SESSION_ID";
                            }

                            _errorType = responseStatus.Errors[0].Type;
                            _errorMessage = responseStatus.Errors[0].Message;
                            _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                            Log.Warn(
                                $"Unable to find object {objectId} (review data) against vault {requestUrl}.  Error: {_errorType} - {_errorMessage}");

                            return null;
                        }
                    }
                }
                catch (WebException ex)
                {
                    var veevaEx = new VeevaWebException(ex);
                    if (veevaEx.StatusCode == 500)
                    {
                        Log.Error(
                            $@"Internal service error occurred retreiving {objectType} {objectId} (review data) against vault {requestUrl}",
                            ex);
                    }
                    else
                    {
                        Log.Error(
                            $@"{ex.Status} error occurred retreiving {objectType} {objectId} (review data) against vault {requestUrl}",
                            ex);
                    }

                    throw;
                }
            }

            Log.Error($@"Unable to retrieve VaultUISettings.  {objectType}: {objectId}");
            throw new TaraUserException(TaraUserExceptionCode.TaraServiceNotAvailable,
                @"VaultUISettings not configured correctly for this environment.", objectId.ToString());
        }

        public byte[] RetrieveDocumentFile(int docId, bool lockDocument)
        {
            return VeevaWebRequest (
                $"{VaultUrl}/{VaultVersion}/objects/documents/{docId}/file?lockDocument={lockDocument}",
                "GET", "application/x-www-form-urlencoded", string.Empty,
                 (req, met, mime,dat) =>
                 {
                     try
                     {
                         using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                         {
                             if (webResponse.ContentType.IndexOf("application/octet-stream", StringComparison.Ordinal) >= 0)
                             {
                                 var stream = webResponse.GetResponseStream();
                                 using (var ms = new MemoryStream())
                                 {
                                     stream?.CopyTo(ms);
                                     return ms.ToArray();
                                 }
                             }

                             var responseStatus = GetVeevaResponseStatus(webResponse);
                             Log.Warn("Unable to obtain lock for document " + docId + " against vault " + req +
                                      ".  Error: " + _errorType + " - " + _errorMessage);
                             if (_errorType == "LOCK_EXISTS")
                             {
                                 throw new TaraUserException(TaraUserExceptionCode.DVSystemDocLocked,
                                     "Document is already checked out by another user ", String.Format(" {0}", docId));
                             }
                             else if (_errorType == "INSUFFICIENT_ACCESS")
                             {
                                 throw new TaraUserException(TaraUserExceptionCode.DVAuthenticationCredentialMissing,
                                     "Your user has insufficient privileges to check out the document ",
                                     String.Format(" {0}", docId));
                             }
                             else
                             {
                                 throw new TaraUserException(TaraUserExceptionCode.TaraServiceNotAvailable,
                                     "The checkout service request could not be processed ",
                                     String.Format(" {0}", docId));
                             }
                         }
                     }
                     catch (WebException webException)
                     {
                         throw new TaraUserException(TaraUserExceptionCode.TaraServiceNotAvailable,
                             "Error due to checkout service request could not be processed ",
                             String.Format(" {0}", docId), webException);
                     }

                 },
                result => $"docId={docId}; fileSize={result?.Length}",
                "RetrieveDocumentFile");
        }

        public UpdateDocumentFileReturnStatus UpdateDocumentFile(int docid, string filename, string contentType,
            byte[] content)
        {
            string requestUrl = null;
            var retStatus = UpdateDocumentFileReturnStatus.Failure;

            try
            {
                requestUrl =
                    $"{VaultUrl}/{VaultVersion}/objects/documents/{docid}";

                Uri urlObj = new Uri(requestUrl);
                HttpWebRequest httpWReq = WebRequest.Create(urlObj) as HttpWebRequest;
                httpWReq.Headers.Add("Authorization", SessionId);
                httpWReq.Method = "POST";
                var formboundary = $"----------{Guid.NewGuid():N}";
                httpWReq.ContentType = $"multipart/form-data; boundary={formboundary}";
                byte[] data = PostDataForUploadDocument(formboundary, filename, contentType, content);
                httpWReq.UserAgent = "SelleTra";
                httpWReq.CookieContainer = new CookieContainer();
                httpWReq.ContentLength = data.Length;
                using (Stream stream = httpWReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }

                using (HttpWebResponse webResponse = httpWReq.GetResponse() as HttpWebResponse)
                {
                    var responseStatus = new VeevaResponseStatus(webResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = UpdateDocumentFileReturnStatus.Success;
                        Log.Info("Document " + docid + " checked-in and updated in vault.");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }

                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        if (_errorType == "OPERATION_NOT_ALLOWED" &&
                            _errorMessage == "cannot check-in, the document is not checked out")
                        {
                            retStatus = UpdateDocumentFileReturnStatus.NotLocked;
                        }
                        else
                        {
                            retStatus = UpdateDocumentFileReturnStatus.Failure;
                        }

                        Log.Warn("Unable to update document " + docid + " against vault " + requestUrl +
                                 ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }

                return retStatus;
            }
            catch (WebException webException)
            {
                var veevaEx = new VeevaWebException(webException);
                if (veevaEx.StatusCode == 500)
                {
                    Log.Error(
                        "Internal service error occurred updating document " + docid + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred updating document " + docid +
                        requestUrl, webException);
                }

                return retStatus;
            }
        }

        public LockReturnStatus CreateDocumentLock(int docid)
        {
            string requestUrl = null;
            var retStatus = LockReturnStatus.Failure;
            Log.Debug("Starting createDocumentLock for doc " + docid);
            try
            {
                requestUrl =
                    $"{VaultUrl}/{VaultVersion}/objects/documents/{docid}/lock";
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"POST"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = LockReturnStatus.Success;
                        Log.Info("Document " + docid + " checked-out against vault.");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }

                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        if (_errorType == "LOCK_EXISTS")
                        {
                            retStatus = LockReturnStatus.AlreadyLocked;
                        }
                        else if (_errorType == "INSUFFICIENT_ACCESS")
                        {
                            retStatus = LockReturnStatus.InsufficientAccess;
                        }
                        else
                        {
                            retStatus = LockReturnStatus.Failure;
                        }

                        Log.Warn("Unable to obtain lock for document " + docid + " against vault " + requestUrl +
                                 ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }

                Log.Debug(@"Finishing createDocumentLock");
                return retStatus;
            }
            catch (WebException webException)
            {
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Error("Internal service error occurred locking document " + docid + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred locking document " + docid +
                        requestUrl, webException);
                }

                return retStatus;
            }
        }

        public LockReturnStatus DeleteDocumentLock(int docid)
        {
            string requestUrl = null;
            var retStatus = LockReturnStatus.Failure;
            Log.Debug("Starting deleteDocumentLock for doc " + docid);
            try
            {
                requestUrl =
                    $"{VaultUrl}/{VaultVersion}/objects/documents/{docid}/lock";
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"DELETE"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = LockReturnStatus.Success;
                        Log.Info("Document " + docid + " unchecked-out against vault.");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }

                        _errorType = responseStatus.Errors[0].Type;
                        _errorMessage = responseStatus.Errors[0].Message;
                        _errorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        retStatus = LockReturnStatus.Failure;

                        Log.Warn("Unable to obtain undo lock for document " + docid + " against vault " +
                                 requestUrl + ".  Error: " + _errorType + " - " + _errorMessage);
                    }
                }

                Log.Debug(@"Finishing deleteDocumentLock");
                return retStatus;
            }
            catch (WebException webException)
            {
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Error("Internal service error occurred unlocking document " + docid + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred unlocking document " + docid + requestUrl,
                        webException);
                }

                return retStatus;
            }
        }

        public string RetrieveLifeCycleActionName(int docId, int majorVersion, int minorVersion, string lifeCycleActionLabel)
        {
            var lifeCycleActionName = "";

            Log.Debug("Starting retrieveLifeCycleActionName for doc " + docId + " (" + majorVersion + "." +
                      minorVersion + "); lifeCycleActionLabel=" + lifeCycleActionLabel);

            var workflow = RetrieveDocumentLifeCycleActions(docId, majorVersion, minorVersion);
            foreach (var action in workflow)
            {
                if (action.Label.IndexOf(lifeCycleActionLabel, StringComparison.InvariantCultureIgnoreCase)>=0)
                {
                    lifeCycleActionName = action.Name;
                    break;
                }
            }

            if (string.IsNullOrEmpty(lifeCycleActionName))
            {
                Log.Debug("LifeCycleAction '" + lifeCycleActionLabel + "' doesn't exist against docid: " + docId +
                          " v" + majorVersion + "." + minorVersion);
            }
            Log.Debug(@"Finishing retrieveLifeCycleActionName");

            return lifeCycleActionName;
        }


        public IEnumerable<LifeCycleAction> RetrieveDocumentLifeCycleActions(int docId, int majorVersion,
            int minorVersion)
        {
            return RetrieveLifeCycleActions(docId, "documents", majorVersion, minorVersion);
        }

        public IEnumerable<LifeCycleAction> RetrieveBinderLifeCycleActions(int binderId, int majorVersion,
            int minorVersion)
        {
            return RetrieveLifeCycleActions(binderId, "binders", majorVersion, minorVersion);
        }

        private IEnumerable<LifeCycleAction> RetrieveLifeCycleActions(int objectId, string objectType, int majorVersion,
            int minorVersion)
        {
            string requestUrl = null;
            var ret = new List<LifeCycleAction>();
            Log.Debug("Starting retrieveLifeCycleActions for doc " + objectId + " (" + majorVersion + "." +
                      minorVersion + ")");

            try
            {
                requestUrl = $"{VaultUrl}/{VaultVersion}/objects/{objectType}/{objectId}/versions/{majorVersion}/{minorVersion}/lifecycle_actions";
                Log.Debug(@"retrieveLifeCycleActions - Address = " + requestUrl);
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"GET"))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        JArray jsonActions = (JArray) responseStatus.ResponseJson["lifecycle_actions__v"];
                        foreach (JToken jsonAction in jsonActions)
                        {
                            string action_name = (string) jsonAction["name__v"];
                            string action_label = (string) jsonAction["label__v"];
                            string action_type = (string) jsonAction["lifecycle_action_type__v"];
                            string action_entry_reqs = (string) jsonAction["entry_requirements__v"];
                            if (action_type.ToLower().Equals(@"workflow"))
                            {
                                ret.Add(new LifeCycleAction(action_name, action_label, action_type, action_entry_reqs));
                            }
                        }
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }

                        var errorType = responseStatus.Errors[0].Type;
                        var errorMessage = responseStatus.Errors[0].Message;
                        Log.Debug(@"retrieveLifeCycleActions - Request failure. (" + errorType + @") " + errorMessage);
                    }
                }

                Log.Debug(@"Finishing retrieveLifeCycleActions");
                return ret;
            }
            catch (WebException webException)
            {
                var veevaWebEx = new VeevaWebException(webException);
                if (veevaWebEx.StatusCode == 500)
                {
                    Log.Error("Internal service error occurred retreiving lifecycle action  against vault " + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + @" error occurred retreiving lifecycle action   against vault " +
                        requestUrl, webException);
                }

                throw;
            }
        }

        public ExecuteWorkflowActionReturnStatus ExecuteDocumentWorkflowAction(int docId, int majorVersion,
            int minorVersion, string lifeCycleActionName, LifeCycleActionParameter[] actionParameters)
        {
            return ExecuteWorkflowAction(docId, @"documents", majorVersion, minorVersion, lifeCycleActionName,
                actionParameters);
        }

        public ExecuteWorkflowActionReturnStatus ExecuteBinderWorkflowAction(int docId, int majorVersion,
            int minorVersion, string lifeCycleActionName, LifeCycleActionParameter[] actionParameters)
        {
            return ExecuteWorkflowAction(docId, @"binders", majorVersion, minorVersion, lifeCycleActionName,
                actionParameters);
        }

        private ExecuteWorkflowActionReturnStatus ExecuteWorkflowAction(int objectId, string objectType,
            int majorVersion, int minorVersion, string lifeCycleActionName, LifeCycleActionParameter[] actionParameters)
        {
            string requestUrl = null;
            var retStatus = ExecuteWorkflowActionReturnStatus.Failure;
            Log.Debug("Starting executeWorkflowAction for doc " + objectId + " (" + majorVersion + "." +
                      minorVersion + ")");

            try
            {
                string data = "";

                if (actionParameters != null)
                {
                    foreach (var entryReq in actionParameters)
                    {
                        data = data + entryReq.name + @"=" + WebUtility.UrlEncode(entryReq.value) + @"&";
                    }

                    data = data.TrimEnd("&".ToCharArray());
                    Log.Debug(@"ExecuteWorkflowAction - Data = " + data);
                }

                requestUrl = $"{VaultUrl}/{VaultVersion}/objects/{objectType}/{objectId}/versions/{majorVersion}/{minorVersion}/lifecycle_actions/{lifeCycleActionName}";

                Log.Debug(@"ExecuteWorkflowAction - Address = " + requestUrl);
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"PUT",
                    @"application/x-www-form-urlencoded", data, WebRequestDefaultTimeOut))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = ExecuteWorkflowActionReturnStatus.Success;
                        Log.Info("Workflow " + lifeCycleActionName + " started for doc " + objectId + " (" +
                                 majorVersion + "." + minorVersion + ")");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }
                        string errorType = responseStatus.Errors[0].Type;
                        string errorMessage = responseStatus.Errors[0].Message;
                        Log.Debug(@"ExecuteWorkflowAction - Request failure. (" + errorType + @") " + errorMessage);

                        string properties = "";
                        switch (errorType)
                        {
                            case "OPERATION_NOT_ALLOWED":
                                retStatus = ExecuteWorkflowActionReturnStatus.OperationNotAllowed;
                                break;

                            case "INSUFFICIENT_ACCESS":
                                retStatus = ExecuteWorkflowActionReturnStatus.InsufficientAccess;
                                break;

                            case "INVALID_DATA":
                                retStatus = ExecuteWorkflowActionReturnStatus.InvalidData;
                                break;

                            case "PARAMETER_REQUIRED":
                                retStatus = ExecuteWorkflowActionReturnStatus.ParameterRequired;
                                properties = @"; Properties:";

                                foreach (var property in responseStatus.Errors[0].Properties)
                                {
                                    properties = properties + " '" + property.Name + "'";
                                }

                                break;

                            default:
                                retStatus = ExecuteWorkflowActionReturnStatus.Failure;
                                break;
                        }

                        Log.Error("Unable to start the workflow " + lifeCycleActionName + " for document " + objectId +
                                  " against vault " + requestUrl + ".  Error: " + errorType + " - " + errorMessage + " " + properties);
                    }
                }

                Log.Debug(@"Finishing executeWorkflowAction");
                return retStatus;
            }
            catch (WebException webException)
            {
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Error(
                        "Internal service error occurred starting the workflow " + lifeCycleActionName + " for document " + objectId +
                        " against vault " + requestUrl,
                        webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred starting the workflow " + lifeCycleActionName + " for document " + objectId +
                        " against vault " + requestUrl, webException);
                }

                return retStatus;
            }
        }

        public UpdateDocumentFieldReturnStatus UpdateDocumentField(int docId, string updateField, string newValue)
        {
            string requestUrl = null;
            var retStatus = UpdateDocumentFieldReturnStatus.Failure;

            Log.Debug($@"Starting updateDocumentField for doc {docId}; updateField={updateField}; newValue={newValue}");

            try
            {
                string data = updateField + "=" + WebUtility.UrlEncode(newValue);

                Log.Debug(@"updateDocumentField - Data = " + data);

                requestUrl =
                    $"{VaultUrl}/{VaultVersion}/objects/documents/{docId}";
                Log.Debug(@"updateDocumentField - Address = " + requestUrl);
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, @"PUT",
                    @"application/x-www-form-urlencoded", data, WebRequestDefaultTimeOut))
                {
                    var responseStatus = new VeevaResponseStatus(loginWebResponse);
                    if (responseStatus.Status == Responsestatussuccess)
                    {
                        retStatus = UpdateDocumentFieldReturnStatus.Success;
                        Log.Debug(
                            $"Document: {responseStatus.Id} successfully updated field {updateField} to {newValue}");
                    }
                    else
                    {
                        if (responseStatus.InvalidSession)
                        {
                            SessionId = @"INVALID_SESSION_ID";
                        }

                        string errorType = responseStatus.Errors[0].Type;
                        string errorMessage = responseStatus.Errors[0].Message;

                        retStatus = UpdateDocumentFieldReturnStatus.Failure;
                        Log.Warn("Unable to update the field " + updateField + " to " + newValue + " for document " +
                                 docId + " against vault " + requestUrl + ".  Error: " + errorType + " - " +
                                 errorMessage);
                    }
                }

                Log.Debug(@"Finishing updateDocumentField");
                return retStatus;
            }
            catch (WebException webException)
            {
                var veevaWebException = new VeevaWebException(webException);
                if (veevaWebException.StatusCode == 500)
                {
                    Log.Error(
                        "Internal service error occurred updating the field " + updateField + " to " + newValue +
                        " for document " + docId + " against vault " + requestUrl, webException);
                }
                else
                {
                    Log.Error(
                        webException.Status.ToString() + " error occurred updating the field " + updateField + " to " +
                        newValue + " for document " + docId + " against vault " + requestUrl, webException);
                }

                return retStatus;
            }
        }

        public void AddDocumentAttachment(int vaultDocId, string filename, string contentType, MemoryStream ms)
        {
            Log.Debug($@"Starting addDocumentAttachment for doc {vaultDocId}; file={filename}, size={ms.Length}");

            string requestUrl =
                $"{VaultUrl}/{VaultVersion}/objects/documents/{vaultDocId}/attachments";

            Log.Debug(@"addDocumentAttachment - Address = " + requestUrl);
            var formboundary = $"----------{Guid.NewGuid():N}";
            byte[] data = PostDataForUploadDocument(formboundary, filename, contentType, ms.ToArray());

            using (HttpWebResponse webResponse = GetWebResponse(requestUrl, @"POST",
                @"multipart/form-data", data, formboundary, WebRequestDefaultTimeOut))
            {
                var responseStatus = new VeevaResponseStatus(webResponse);
                if (responseStatus.Status == Responsestatussuccess)
                {
                    Log.Debug($"Recon report added to : document {vaultDocId} - {filename}.");
                }
                else
                {
                    if (responseStatus.InvalidSession)
                    {
                        SessionId = @"INVALID_SESSION_ID";
                    }

                    string errorType = responseStatus.Errors[0].Type;
                    string errorMessage = responseStatus.Errors[0].Message;

                    Log.Warn($"Unable to add recon report to document {vaultDocId} - {filename}" +
                             $"  Error: {errorType}  {errorMessage}");
                }
            }

            Log.Debug(@"Finishing updateDocumentField");
        }

        public List<DocumentReview> GetDocumentsFromPrepareSelleTra(int mainDocumentId)
        {
            if (!GetLastEnvelopeIdByDocument(mainDocumentId, out var envelopeId)) return null;
            return VeevaWebRequest(
                $"{VaultUrl}/{VaultVersion}/query",
                "POST", "application/x-www-form-urlencoded",
                "q=" + WebUtility.UrlEncode($"SELECT order__sys, ( SELECT {FormVqlVeevaDocumentFields(true)} from latest_version_document__sysr ) from envelope_content__sys WHERE envelope__sys = '{envelopeId}' order by order__sys MAXROWS 100"),
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            return responseStatus.ResponseJson["data"]
                                .Select(x => x["latest_version_document__sysr"]?["data"].FirstOrDefault())
                                .Where(x => x != null)
                                .Select(documentJToken => GetDocumentReviewFromJson(documentJToken, "en-US"))
                                .ToList();
                        }
                    }

                    return null;
                },
                result => $"total count documents ={result?.Count}",
                "GetDocumentsFromPrepareSelleTra");
        }

        public List<DocumentReview> GetMultipleDocuments(int[] docIds, bool includeSelleTraFields = true)
        {
            return VeevaWebRequest(VaultUrl + "/" + VaultVersion + "/query",
                "POST", "application/x-www-form-urlencoded",
                "q=" + WebUtility.UrlEncode($"SELECT {FormVqlVeevaDocumentFields(includeSelleTraFields)} from documents WHERE id CONTAINS ({docIds.Join(",")}) "),
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            return responseStatus.ResponseJson["data"]
                                .Select(documentJToken => GetDocumentReviewFromJson(documentJToken, "en-US"))
                                .ToList();
                        }
                    }

                    return null;
                },
                result => $"total count documents={result?.Count}",
                "GetMultipleDocuments");
        }

        private string FormVqlVeevaDocumentFields(bool includeSelleTraField)
        {
            var veevaDocumentFields = new VeevaDocumentFields(includeSelleTraField? _vaultUiSettings: new VaultUISettings());
            return veevaDocumentFields.GetType().GetFields()
                .Select(@field => (string)@field.GetValue(veevaDocumentFields)).Where(value => !string.IsNullOrEmpty(value)).Join(",");
        }

        /// <summary>
        /// Document fields selected in VQL queries
        /// </summary>
        private class VeevaDocumentFields
        {
            /// <summary> Document ID </summary>
            public const string Id = "id";
            /// <summary> Name </summary>
            public const string Name = "name__v";
            /// <summary> Status </summary>
            public const string Status = "status__v";
            /// <summary> locked </summary>
            public const string Locked = "locked__v";
            /// <summary> Format </summary>
            public const string Format = "format__v";
            /// <summary> Version Number </summary>
            public const string MajorVersionNumber = "major_version_number__v";
            /// <summary> Version Number </summary>
            public const string MinorVersionNumber = "minor_version_number__v";
            /// <summary> Type </summary>
            public const string Type = "type__v";
            /// <summary> Subtype </summary>
            public const string Subtype = "subtype__v";
            /// <summary> Draft date</summary>
            public const string DocumentCreationDate = "document_creation_date__v";
            /// <summary> Modified date </summary>
            public const string VersionModifiedDate = "version_modified_date__v";
            /// <summary> Document Number </summary>
            public const string DocumentNumber = "document_number__v";
            /// <summary> Title </summary>
            public const string Title = "title__v";
            /// <summary> Binder </summary>
            public const string Binder = "binder__v";
            /// <summary> Classification </summary>
            public const string Classification = "classification__v";
            /// <summary> Lifecycle </summary>
            public const string Lifecycle = "lifecycle__v";
            /// <summary> SelleTra due date field </summary>
            public readonly string SelleTraDueDate;
            /// <summary> SelleTra title field </summary>
            public readonly string SelleTraTitle;
            /// <summary> SelleTra type field </summary>
            public readonly string SelleTraType;
            /// <summary> SelleTra next action field </summary>
            public readonly string SelleTraNextAction;
            /// <summary>
            /// ctor
            /// </summary>
            /// <param name="vaultUiSettings"></param>
            public VeevaDocumentFields(VaultUISettings vaultUiSettings)
            {
                SelleTraDueDate = vaultUiSettings.FieldDueDate;
                SelleTraTitle = vaultUiSettings.FieldTitle;
                SelleTraType = vaultUiSettings.FieldType;
                SelleTraNextAction = vaultUiSettings.FieldNextAction;
            }
        }

        private DocumentReview GetDocumentReviewFromJson(JToken documents, string usCulture)
        {
            int id = (int) documents["id"];
            string name = (string) documents["name__v"];
            int major_version_number = (int) documents["major_version_number__v"];
            int minor_version_number = (int) documents["minor_version_number__v"];
            string status = (string)documents["status__v"];
            string type = (string) documents["type__v"];
            string subtype = (string)documents["subtype__v"];
            string classification = (string)documents["classification__v"];
            string format = (string)documents["format__v"];
            bool locked = (bool)documents["locked__v"];
            bool binder = (bool)documents["binder__v"];
            var version_modified_date = DateTime.Parse(
                (string) documents["version_modified_date__v"],
                new CultureInfo(usCulture, false));
            var document_creation_date = DateTime.Parse(
                (string) documents["document_creation_date__v"],
                new CultureInfo(usCulture, false));
            var documentNumber = (string)documents["document_number__v"];
            var title = (string)documents["title__v"];
            var lifeCycle = (string)documents["lifecycle__v"];
            var veevaDocumentFields = new VeevaDocumentFields(_vaultUiSettings);
            var prtitle = string.IsNullOrEmpty(veevaDocumentFields.SelleTraTitle) ? string.Empty : (string) documents[veevaDocumentFields.SelleTraTitle];
            var duedate = (string) documents[veevaDocumentFields.SelleTraDueDate];
            var prType = (string) documents[veevaDocumentFields.SelleTraType]?.FirstOrDefault();
            var nextAction = (string) documents[veevaDocumentFields.SelleTraNextAction]?.FirstOrDefault();

            return new DocumentReview(id, prType, prtitle, duedate, nextAction, FileUtils.SanitizeFileName(name), title, major_version_number,
                    minor_version_number, status, type, subtype, classification, format, binder, locked,
                    version_modified_date, document_creation_date, documentNumber, lifeCycle, null, null, null, null);
        }


        public bool UpdateMultiDocumentsField(int[] docIds, Dictionary<string, string> updateFields)
        {
            return VeevaWebRequest(
                $@"{VaultUrl}/{VaultVersion}/objects/documents/batch",
                "PUT", "application/x-www-form-urlencoded",
                "docIds=" + docIds.Join(",") + "&" + updateFields.Join(x => x.Key + "=" + x.Value, "&"),
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        return responseStatus.Status == Responsestatussuccess;
                    }
                },
                result => $@"returnSuccess={result}",
                "UpdateMultiDocumentsField");
        }

        public (List<int> docIds, List<DocumentRole> roles) GetPrRolesFromDocuments(int[] docIds)
        {
            var prRoles = new[] { _vaultUiSettings.RoleReviewer, _vaultUiSettings.RoleAuthor, _vaultUiSettings.RoleContributor, _vaultUiSettings.RoleSuperContributor, _vaultUiSettings.RoleAuthorContributor, _vaultUiSettings.RoleViewer };
            var vql = "SELECT document_id, role_name__sys, user__sys, group__sys FROM doc_role__sys " +
                      $"WHERE document_id CONTAINS ({docIds.Join(",")}) " +
                      $"AND role_name__sys CONTAINS ({prRoles.Join(x => $"'{x}'", ",")})";
            return VeevaWebRequest(
                $"{VaultUrl}/{VaultVersion}/query",
                "POST", "application/x-www-form-urlencoded",
                "q=" + WebUtility.UrlEncode(vql),
                (req, met, mime, dat) =>
                {
                    var jsonArray = new JArray();
                    var data = (docIds: new List<int>(), docRoles: new List<DocumentRole>());
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        string nextPage;
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            jsonArray = (JArray)responseStatus.ResponseJson["data"];
                            nextPage = FormVaultNextPageUrl(responseStatus.ResponseJson["responseDetails"]["next_page"]?.ToString());
                        }
                        else
                        {
                            throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable, $@"Veeva VQL API response {responseStatus.Status}", string.Empty);
                        }
                        while (!string.IsNullOrEmpty(nextPage))
                        {
                            jsonArray.Merge(GetNextPage(nextPage, out nextPage, "GetPrRolesFromDocuments"));
                        }

                        if (jsonArray?.Count > 0)
                        {
                            data.docIds = jsonArray.GroupBy(g => (int) g["document_id"]).Select(x => x.Key).ToList();
                            data.docRoles = jsonArray
                                .GroupBy(key => (string) key["role_name__sys"],
                                    r => new {userId = (string) r["user__sys"], groupId = (string) r["group__sys"]})
                                .ToList()
                                .Select(b => new DocumentRole(b.Key, "",
                                    b.Where(x => !string.IsNullOrEmpty(x.userId)).Select(x => long.Parse(x.userId))
                                        .Distinct()
                                        .ToArray(), null,
                                    b.Where(x => !string.IsNullOrEmpty(x.groupId)).Select(x => long.Parse(x.groupId))
                                        .Distinct()
                                        .ToArray(), null)).ToList();
                        }

                        return data;
                    }
                },
                result => $@"total count documents ={result.docIds?.Count}; total count document roles = {result.docRoles?.Count}",
                "GetPrRolesFromDocuments");
        }

        public IDictionary<int, List<DocumentRole>> GetPrRolesFromActiveWorkflow(int[] docId)
        {
            var vql = $"SELECT document_id__sys, active_workflow_task__sysr.owner__sys, active_workflow_task__sysr.label__sys FROM active_workflow_task_item__sys " +
                      $"WHERE document_id__sys CONTAINS ({docId.Join(",")}) AND active_workflow__sysr.label__sys = '{_vaultUiSettings.ActionInviteToPRLabel}'";
            return VeevaWebRequest(VaultUrl + "/" + VaultVersion + "/query",
                "POST", "application/x-www-form-urlencoded",
                "q=" + WebUtility.UrlEncode(vql),
                (req, met, mime, dat) =>
                {
                    var jsonArray = new JArray();
                    VeevaResponseStatus responseStatus;
                    string nextPage;
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            jsonArray = (JArray)responseStatus.ResponseJson["data"];
                            nextPage = FormVaultNextPageUrl(responseStatus.ResponseJson["responseDetails"]["next_page"]?.ToString());
                        }
                        else
                        {
                            throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable, $@"Veeva VQL API response {responseStatus.Status}", string.Empty);
                        }
                        while (!string.IsNullOrEmpty(nextPage))
                        {
                            jsonArray.Merge(GetNextPage(nextPage, out nextPage, "GetPrRolesFromActiveWorkflow"));
                        }
                    }
                    return jsonArray?.Count > 0
                        ? jsonArray.GroupBy(x => (int) x["document_id__sys"]).ToDictionary(x => x.Key, x =>
                            x.GroupBy(y => y["active_workflow_task__sysr.label__sys"]).Select(y =>
                                new DocumentRole(y.Key.ToString(), "", y.Select(z => (long)z["active_workflow_task__sysr.owner__sys"]).ToArray(), null, null, null)).ToList())
                        : new Dictionary<int, List<DocumentRole>>();
                },
                result => $"total count = {result?.Count}",
                "GetPrRolesFromActiveWorkflow");
        }
        
        public Dictionary<string, string> RetrieveDocumentWorkflow()
        {
            return VeevaWebRequest(
                VaultUrl + "/" + VaultVersion + "/objects/documents/actions",
                "GET", "application/x-www-form-urlencoded", string.Empty,
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            var jsonData = responseStatus.ResponseJson["data"];
                            return jsonData.ToDictionary(x => (string)x["name"], x => (string) x["label"]);
                        }
                    }

                    return null;
                },
                result => $"total count documentsWorkflow={result?.Count}",
                "RetrieveDocumentWorkflow");
        }

        public IEnumerable<LifeCycleAction> RetrieveDocumentWorkflowDetails(string workflowName)
        {
            return VeevaWebRequest(
                VaultUrl + "/" + VaultVersion + "/objects/documents/actions/" + workflowName,
                "GET", "application/x-www-form-urlencoded", string.Empty,
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            var jsonData = responseStatus.ResponseJson["data"]["controls"];
                            return jsonData.Where(data => (data["prompts"] == null || data["prompts"].Count() != 0))
                                .Select(data => new {data, type = (string) data["type"]})
                                .Select(b => new {control = b, label = (string) b.data["prompts"]?.FirstOrDefault()?["label"]})
                                .Select(b => new {prompt = b, name = (string) b.control.data["prompts"]?.FirstOrDefault()?["name"] })
                                .Select(b => new LifeCycleAction(b.name, b.prompt.label, b.prompt.control.type, null)).ToList();
                        }
                    }

                    return null;
                },
                result => $"total count documentsWorkflowsDetails={result?.Count}",
                "RetrieveDocumentWorkflowDetails");
        }

        public ExecuteWorkflowActionReturnStatus InitiateDocumentWorkflow(int[] documentIds, string description,
            string workflowName, IEnumerable<LifeCycleActionParameter> actionParameters, int webRequestTimeOut)
        {
            return VeevaWebRequest(
                VaultUrl + "/" + VaultVersion + "/objects/documents/actions/" + workflowName,
                "POST", "application/x-www-form-urlencoded",
                "documents__sys=" + documentIds.Join(",") + "&description__sys=" + WebUtility.UrlEncode(description) +
                actionParameters?.Join(x => "&" + x.name + "=" + WebUtility.UrlEncode(x.value), ""),
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, webRequestTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        ExecuteWorkflowActionReturnStatus retStatus;
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            retStatus = ExecuteWorkflowActionReturnStatus.Success; 
                        }
                        else
                        {
                            string properties = string.Empty;
                            switch (_errorType)
                            {
                                case "OPERATION_NOT_ALLOWED":
                                    retStatus = ExecuteWorkflowActionReturnStatus.OperationNotAllowed;
                                    break;

                                case "INSUFFICIENT_ACCESS":
                                    retStatus = ExecuteWorkflowActionReturnStatus.InsufficientAccess;
                                    break;

                                case "INVALID_DATA":
                                    retStatus = ExecuteWorkflowActionReturnStatus.InvalidData;
                                    break;

                                case "PARAMETER_REQUIRED":
                                    retStatus = ExecuteWorkflowActionReturnStatus.ParameterRequired;
                                    properties = "; Properties:" + responseStatus.Errors[0].Properties.Join(x => $"'{x.Name}'", " ");
                                    break;

                                default:
                                    retStatus = ExecuteWorkflowActionReturnStatus.Failure;
                                    break;
                            }

                            Log.Warn("Unable to start the workflow " + workflowName + " against vault.  Error: " + _errorType +
                                     " - " + _errorMessage + " " + properties);
                        }

                        return retStatus;
                    }
                },
                result => $"Execute workflow action return status={result}",
                "InitiateDocumentWorkflow");
        }

        private HttpWebResponse GetWebResponse(string url, string method)
        {
            return GetWebResponse(url, method, string.Empty, string.Empty, WebRequestDefaultTimeOut);
        }

        private HttpWebResponse GetWebResponse(string url, string method, string contentType, string data, int webRequestTimeOut = WebRequestDefaultTimeOut)
        {
            return GetWebResponse(url, method, contentType, System.Text.Encoding.ASCII.GetBytes(data), string.Empty, webRequestTimeOut);
        }

        private HttpWebResponse GetWebResponse(string url, string method, string contentType, byte[] data, string boundary = "", int webRequestTimeOut = WebRequestDefaultTimeOut)
        {
            if (!IsSessionValid)
            {
                ResetKeepAlive();
                Log.Debug(Resources.messageInvalidVaultSession);
            }

            HttpWebResponse httpWResp;
            Uri urlObj = new Uri(url);
            var httpWReq = WebRequest.Create(urlObj) as HttpWebRequest;
            httpWReq.Method = method;
            if (webRequestTimeOut != WebRequestDefaultTimeOut)
            {
                httpWReq.Timeout = webRequestTimeOut; //add custom time for request
            }

            httpWReq.Headers.Add("Authorization", SessionId);
            if (!String.IsNullOrWhiteSpace(ClientId))
            {
                httpWReq.Headers.Add("X-VaultAPI-ClientID", ClientId);
            }

            httpWReq.KeepAlive = false;
            httpWReq.ContentType = contentType;
            if (!string.IsNullOrWhiteSpace(boundary))
            {
                httpWReq.ContentType = httpWReq.ContentType + "; boundary=" + boundary;
            }

            if (data != null && data.Length==0)
            {
                httpWResp = httpWReq.GetResponse() as HttpWebResponse;
            }
            else
            {
                httpWReq.ContentLength = data.Length;
                using (Stream stream = httpWReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                httpWResp = httpWReq.GetResponse() as HttpWebResponse;
            }

            ResetKeepAlive();
            return httpWResp;
        }

        private T RetrieveVeevaData<T>(string requestUrl, Func<JObject, T> traverser)
        {
            JObject jsonResponse = GetJsonResponse(requestUrl, @"GET");
            try
            {
                return traverser(jsonResponse);
            }
            catch (Exception e)
            {
                throw new Exception($"Error traversing json result. Request={requestUrl} jsonResponse={jsonResponse}",
                    e);
            }
        }

        private JObject GetJsonResponse(string requestUrl, string method)
        {
            var url = VaultUrl + requestUrl;
            Log.Debug($@"Veeva request URL {url} method {method}");
            string responseBody = GetResponseBody(url, method);
            JObject response = ParseJsonResponse(url, responseBody);
            CheckVeevaResponseStatus(url, responseBody, response);
            return response;
        }

        private string GetResponseBody(string requestUrl, string method)
        {
            try
            {
                using (HttpWebResponse loginWebResponse = GetWebResponse(requestUrl, method))
                {
                    var responseStream = loginWebResponse.GetResponseStream();
                    return responseStream == null ? string.Empty : new StreamReader(responseStream).ReadToEnd();
                }
            }
            catch (WebException webEx)
            {
                throw VeevaHttpException.FromWebException(requestUrl, webEx);
            }
            catch (Exception e)
            {
                throw new Exception($"Unexpected error fetching Url {requestUrl}", e);
            }
        }

        private static JObject ParseJsonResponse(string requestUrl, string responseBody)
        {
            try
            {
                return JObject.Parse(responseBody);
            }
            catch (Exception e)
            {
                throw new Exception($"Error parsing JSON response. Request={requestUrl} response={responseBody}", e);
            }
        }

        private void CheckVeevaResponseStatus(string requestUrl, string responseBody, JObject response)
        {
            string errorMessage;
            string veevaErrorType;
            string veevaErrorMessage;
            try
            {
                var responseStatus = (string) response["responseStatus"];
                if (responseStatus == Responsestatussuccess) return;
                veevaErrorType = (string) response["errors"][0]["type"];
                veevaErrorMessage = (string) response["errors"][0]["message"];
                errorMessage = $"Error response returned from veeva API {requestUrl}" +
                               $" Type={veevaErrorType}" +
                               $" Message={veevaErrorMessage}";
            }
            catch (Exception e)
            {
                throw new Exception($"Unexpected error analyzing Veeva error response for request {requestUrl}" +
                                    $". Response body = {responseBody}", e);
            }
            throw new VeevaResponseException(errorMessage, veevaErrorType, veevaErrorMessage);
        }

        protected string CatalogArrayToString(JArray catalogArray, object catalogList)
        {
            string returnString = "";

            if (catalogArray != null)
            {
                foreach (JToken catalogItem in catalogArray)
                {
                    var catalogItemString = (string) catalogItem;
                    returnString = returnString + @", " + GetCatalogItemName(catalogItemString, catalogList);
                }

                char[] charsToTrim = {',', ' '};
                returnString = returnString.TrimStart(charsToTrim);
            }

            return returnString;
        }

        protected string GetCatalogItemName(string catalogItemId, object catalogItemList)
        {
            string returnString = catalogItemId;

            if (catalogItemList is List<CatalogItem>)
            {
                List<CatalogItem> catalogItemList1 = catalogItemList as List<CatalogItem>;
                foreach (var item in catalogItemList1)
                {
                    if (item.Id == catalogItemId)
                    {
                        returnString = item.name;
                        break;
                    }
                }
            }

            return returnString;
        }

        private static string EscapeVqlValue(string value)
        {
            return value?.Replace(@"\", @"\\").Replace("'", @"\'");
        }

        //Post data for upload does not encode the file's header!
        private static byte[] PostDataForUploadDocument(string boundary, string filename, string contentType,
            byte[] content)
        {
            Stream memStream = new MemoryStream();
            string headerTemplate =
                $"--{boundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{filename ?? "file"}\";\r\nContent-Type: {contentType ?? "application/octet-stream"}\r\n\r\n";

            memStream.Write(System.Text.Encoding.UTF8.GetBytes(headerTemplate), 0, System.Text.Encoding.UTF8.GetBytes(headerTemplate).Length);

            memStream.Write(content, 0, content.Length);

            string formItemTrailer = "\r\n--" + boundary + "--\r\n";
            memStream.Write(System.Text.Encoding.UTF8.GetBytes(formItemTrailer), 0, System.Text.Encoding.UTF8.GetBytes(formItemTrailer).Length);

            memStream.Position = 0;
            byte[] contentBinary = new byte[memStream.Length];
            memStream.Read(contentBinary, 0, contentBinary.Length);
            memStream.Close();
            return contentBinary;
        }

        protected decimal GetApiVersion()
        {
            decimal parsedApiVersion;
            //Try parsing with en-GB
            if (decimal.TryParse(VaultVersion.Substring(1), System.Globalization.NumberStyles.AllowDecimalPoint,
                System.Globalization.CultureInfo.GetCultureInfo("en-GB"), out parsedApiVersion))
            {
                return parsedApiVersion;
            }

            //fallback: Trim unwanted stuff:
            var vvSplit = VaultVersion.Split('.');
            parsedApiVersion = decimal.Parse(vvSplit[0].Substring(1));
            return parsedApiVersion;
        }

        public bool IsDocumentLocked(int docid)
        {
            var meta = RetrieveDocumentMetaData(docid);
            return meta != null && meta.islocked;
        }

        public bool SetNextAction(int docid, string nextactionfield, NextActionStates nextactionstate)
        {
            Log.Debug("Starting SetNextAction for doc " + docid + "; nextactionfield=" + nextactionfield +
                      "; nextactionstate=" + nextactionstate.ToString().ToLowerInvariant());

            var updateStatus = UpdateDocumentField(docid, nextactionfield, nextactionstate.ToString().ToLowerInvariant());

            Log.Debug(@"Finishing SetNextAction; updateStatus=" + updateStatus);
            return updateStatus == UpdateDocumentFieldReturnStatus.Success;
        }

        private VeevaResponseStatus GetVeevaResponseStatus(WebResponse webResponse)
        {
            var responseStatus = new VeevaResponseStatus(webResponse);
            if (responseStatus.Status == Responsestatussuccess) return responseStatus;
            if (responseStatus.InvalidSession)
            {
                SessionId = "INVALID_SESSION_ID";
            }

            _errorType = responseStatus.Errors[0]?.Type;
            _errorMessage = responseStatus.Errors[0]?.Message;
            Log.Warn($"Veeva Api response request {responseStatus.Status}. ({_errorType}) {_errorMessage}");
            return responseStatus;
        }

        private void LogWebException(WebException ex)
        {
            var vaultEx = new VeevaWebException(ex);
            Log.Error(vaultEx.StatusCode == 500
                ? "Internal service error occurred."
                : $"{ex.Status} error occurred.", ex);
            _errorMessage = ex.Message;
            _errorType = string.Empty;
        }

        private TResult VeevaWebRequest<TResult>(string request, string method, string mimetype, string data, Func<string, string, string, string, TResult> executeVeevaWebRequest, Func<TResult, string> formatResult,
            [System.Runtime.CompilerServices.CallerMemberName] string callerName = "")
        {
            var retValue = default(TResult);
            try
            {
                Log.Debug($"Starting {callerName}, request={request}, method={method}, mimetype={mimetype}, data={data}");
                retValue = executeVeevaWebRequest(request, method, mimetype, data);
            }
            catch (WebException webEx)
            {
                LogWebException(webEx);
                throw;
            }
            finally
            {
                Log.Debug($"Finishing {callerName}; {formatResult(retValue)}");
            }

            return retValue;
        }

        public enum DocumentRoleUserReturnStatus
        {
            Success,
            Failure
        }

        public enum ExecuteWorkflowActionReturnStatus
        {
            Success,
            OperationNotAllowed,
            ParameterRequired,
            InvalidData,
            InsufficientAccess,
            Failure
        }

        public enum LockReturnStatus
        {
            Success,
            AlreadyLocked,
            AlreadyUnlocked,
            Failure,
            InsufficientAccess
        }

        public enum MapUserSecurityPolicy
        {
            All,
            Basic,
            Sso
        }

        public enum  NextActionStates
        {
            Start, Create, Invite, Complete, Finish, Undo, Open, Close
        }

        public enum SearchSortBy
        {
            ModifiedDateNewestFirst,
            ModifiedDateOldestFirst,
            CreatedDateNewestFirst,
            CreatedDateOldestFirst,
            DocNameAtoZ,
            DocNameZtoA,
            DocNumberAtoZ,
            DocNumberZtoA
        }

        public enum SearchStatusFilter
        {
            Draft,
            All,
            Approved,
            InReview,
            InApproval,
            InProgress,
            Planned
        }

        public enum SearchViewFilter
        {
            AllDocuments,
            MyDocuments,
            RecentDocuments,
            Favorites
        }

        public enum UpdateDocumentFieldReturnStatus
        {
            Success,
            Failure
        }

        public enum UpdateDocumentFileReturnStatus
        {
            Success,
            NotLocked,
            Failure
        }

        private bool GetLastEnvelopeIdByDocument(int documentId, out string envelopeId)
        {
            envelopeId = VeevaWebRequest(
                $"{VaultUrl}/{VaultVersion}/query",
                "POST", "application/x-www-form-urlencoded",
                "q=" + WebUtility.UrlEncode($"SELECT envelope__sys from envelope_content__sys WHERE document_latest_version_unbound__sys = {documentId} order by created_date__v desc MAXROWS 1"),
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            var result = responseStatus.ResponseJson["data"].FirstOrDefault()?["envelope__sys"].ToString();
                            if (!string.IsNullOrEmpty(result))
                                return result;
                            Log.Warn($"Unable to obtain last envelopeId by this document");
                        }
                    }

                    return null;
                },
                result => $"envelopeId={result}",
                "GetDocumentsFromPrepareSelleTra");
            return !string.IsNullOrEmpty(envelopeId);
        }

        private JArray GetNextPage(string nextPage, out string nextPageOut, string callerName)
        {
            string tempNextPage = string.Empty;
            var jsonArray = VeevaWebRequest(
                nextPage,
                "POST", "application/x-www-form-urlencoded",
                "",
                (req, met, mime, dat) =>
                {
                    using (var webResponse = GetWebResponse(req, met, mime, dat, WebRequestDefaultTimeOut))
                    {
                        var responseStatus = GetVeevaResponseStatus(webResponse);
                        if (responseStatus.Status == Responsestatussuccess)
                        {
                            var data = (JArray)responseStatus.ResponseJson["data"];
                            tempNextPage = FormVaultNextPageUrl(responseStatus.ResponseJson["responseDetails"]["next_page"]?.ToString());
                            return data;
                        }

                        throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable,
                            $@"Veeva VQL API response {responseStatus.Status}", $@"ApiURL:{nextPage}");
                    }
                },
                result => $@"Total NextPageResponse count={result?.Count}",
                callerName);
            nextPageOut = tempNextPage;
            return jsonArray;
        }
    }
}
