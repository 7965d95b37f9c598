/*
 * Calls a Documentum REST service over HTTP and exposes each remote operation as a blocking method
 * of the client interface. A static map holds one HttpClient per docbase name, and
 * CreateHttpClient must register a name with its base URL before the constructor can look that
 * client up. Most public methods build a DTO where one is needed, then call a private async
 * method. That method checks the session id, escapes query values into a URL template, hands off
 * to a shared send helper, and the public method blocks on the task. The helpers attach the
 * session id as a header, send the request and turn a non-success status into an ApiException
 * carrying status, body and headers. Login and impersonation use a separate helper that returns
 * null on 401 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.DocumentumSystemConnector.DTO;

namespace Selnomex.Tara.DocumentumSystemConnector.Api {
    /// <summary>
    /// Instances hold no connection of their own. Each borrows the shared client registered for its
    /// docbase, so all instances for one docbase reuse one client.
    /// </summary>
    public class DocumentumClient : IDocumentumClient, IDisposable {
        /// <summary>
        /// Keyed by docbase name with the default case-sensitive comparer. CreateHttpClient adds
        /// entries and nothing in this class removes them.
        /// </summary>
        private static readonly Dictionary<string, HttpClient> HttpClients = new Dictionary<string, HttpClient>();

        /// <summary>
        /// Header names and values used both when a client is set up and when a request is built.
        /// SelleTra is a format string that gets the caller's version.
        /// </summary>
        private static class RequestHeaders
        {
            public const string AllMediaType = "*/*";
            public const string AppJson = "application/json";
            public const string UserAgent = "User-Agent";
            public const string SelleTra = "SelleTra/{0}";
            /// <summary>
            /// Name of the custom header that carries the caller's session id on session-bound
            /// requests.
            /// </summary>
            public const string SessionId = "sessionId";
        }

        /// <summary>
        /// Taken from HttpClients at construction and used for every send. This instance does not
        /// own it.
        /// </summary>
        private readonly HttpClient _client;
        /// <summary>
        /// Built on first use, by the first method that sends a JSON body.
        /// </summary>
        private readonly Lazy<JsonSerializerSettings> _settings;
        private const string GetDocBaseNameUrl = "/SystemInfo/DocbaseNames";
        /// <summary>
        /// Placeholders are filled in the order domain, password, userName, userArg1. This differs
        /// from the parameter order of both LoginUser and LoginUserAsync, so the String.Format
        /// arguments must follow this template.
        /// </summary>
        private const string LoginUserUrl = "/Authentication/Login?domain={0}&password={1}&userName={2}&userArg1={3}";
        private const string LogoutUrl = "/Authentication/Logout";
        private const string ImpersonateUserUrl = "/Authentication/ImpersonateUser?repoName={0}&superUser={1}&superUserPassword={2}&username={3}";
        private const string IsValidLoginSessionUrl = "/Authentication/IsValidLoginSession?sessionId={0}";
        private const string FindUserUrl = "/Users?docbaseName={0}&fieldName={1}&fieldValue={2}&showInactiveUsers={3}";
        private const string UserNameFieldUrl = "/Users/UserNameField";
        private const string FindGroupUrl = "/Groups?groupName={0}";
        private const string GetGroupMembersUrl = "/Groups/GroupMembers?docbaseName={0}&grouprid={1}&traverseGroups={2}";
        private const string GetGroupNameByExtRefUrl = "/Groups/GroupNameByExtRef?extRef={0}";
        private const string ListCabinetsUrl = "/Cabinets/Directories";
        private const string ListFoldersUrl = "/Cabinets/Directories?parentNodeValue={0}";
        private const string ListChildrenUrl = "/Cabinets/Files?parentNodeValue={0}";
        private const string GetFileInfoUrl = "/Cabinets/FileInfo?objectId={0}&requiredLabel={1}";
        /// <summary>
        /// Has nine placeholders, and CreateAuditTrailEntryAsync escapes all nine, so none of those
        /// values may be null.
        /// </summary>
        private const string CreateAuditTrailEntryUrl = "/Documents/AuditTrailEntry?eventName={0}&eventSource={1}&objectId={2}&string1={3}&string2={4}&string3={5}&string4={6}&string5={7}&userName={8}";
        private const string CancelCheckoutUrl = "/Documents/CancelCheckout?objectId={0}";
        private const string CheckinDocumentUrl = "/Documents/CheckinDocument";
        private const string UpdateExternalInboxReviewItemsUrl = "/Documents/ExternalInboxReviewItems";
        private const string DeleteExternalInboxReviewItemsUrl = "/Documents/ExternalInboxReviewItems?reviewId={0}";
        private const string GetFileContentUrl = "/Documents/FileContent?docAction={0}&extSource={1}&objectId={2}&renditionFormat={3}&userToCheckPermissionsFor={4}";
        private const string HasUserRequiredPermissionOnDocumentUrl = "/Documents/HasUserRequiredPermissionOnDocument?objectId={0}&requiredPermission={1}&userName={2}";
        private const string LockDocumentUrl = "/Documents/LockDocument?objectId={0}";
        private const string RemoveNoteFromObjectUrl = "/Documents/NoteFromObject?objectId={0}&objectName={1}";
        private const string AddNoteToObjectUrl = "/Documents/NoteToObject";
        private const string QueueAutoRenderUrl = "/Documents/QueueAutoRender?PDFRenditionRequestMessage={0}&autoRendererName={1}&objectId={2}&renditionEventName={3}";
        /// <summary>
        /// {0} takes the status enum name and {1} its number, so a 404 gives "(NotFound:404)".
        /// </summary>
        private const string UnexpectedError = "The HTTP status code of the response was not expected ({0}:{1}).";

        /// <summary>
        /// Uri.EscapeDataString throws ArgumentNullException on null, so only userArg1 may be null.
        /// String.Format renders that null as nothing, which leaves "userArg1=" empty at the end of
        /// the URL. The result is the response body as text, or null when the server answers 401.
        /// </summary>
        private async Task<string> LoginUserAsync(string domain, string userName, string password, string userArg1)
        {
            var requestUrl = String.Format(LoginUserUrl, Uri.EscapeDataString(domain), Uri.EscapeDataString(password), Uri.EscapeDataString(userName), userArg1 == null ? null : Uri.EscapeDataString(userArg1));
          
            return await this.SendAuthenticationRequestAsync(HttpMethod.Post, requestUrl).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the session id as a header and never checks the response status. The call
        /// therefore completes whatever the server answers, and only transport failures surface.
        /// </summary>
        private async Task LogoutAsync(string sessionId)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var request = this.CreateHttpRequestMessage(HttpMethod.Post, LogoutUrl, sessionId);
            try {
                // The empty using block disposes the response as soon as its headers arrive, and
                // the body is never read.
                using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, System.Threading.CancellationToken.None).ConfigureAwait(false)) {
                }
            }
            finally {
              
                // Running in finally releases the request and its empty POST content even when
                // SendAsync throws.
                if (request != null)
                    request.Dispose();
            }
        }

        /// <summary>
        /// Unlike the other session calls, the session id travels in the query string. The null
        /// third argument means CreateHttpRequestMessage attaches no session header. The reply is
        /// deserialized to bool.
        /// </summary>
        private async Task<bool> IsValidLoginSessionAsync(string sessionId) {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(IsValidLoginSessionUrl, Uri.EscapeDataString(sessionId));
            return await this.SendHttpRequestAsync<bool>(HttpMethod.Get, requestUrl, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Authenticates as superUser to obtain a session for username in repoName. All four values
        /// are escaped, so none may be null. Like login, a 401 yields null rather than an
        /// exception.
        /// </summary>
        private async Task<string> ImpersonateUserAsync(string repoName, string superUser, string superUserPassword, string username)
        {
            var requestUrl = String.Format(ImpersonateUserUrl, Uri.EscapeDataString(repoName), Uri.EscapeDataString(superUser), Uri.EscapeDataString(superUserPassword), Uri.EscapeDataString(username));
            return await this.SendAuthenticationRequestAsync(HttpMethod.Post, requestUrl).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the same directory endpoint as ListFoldersAsync, but sends no parentNodeValue
        /// query.
        /// </summary>
        private async Task<ICollection<DocumentumFileInfoDTO>> ListCabinetsAsync(string sessionId) {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            return await this.SendHttpRequestAsync<ICollection<DocumentumFileInfoDTO>>(HttpMethod.Get, ListCabinetsUrl, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// parentNodeValue is escaped, so a null value throws ArgumentNullException before any
        /// request is sent.
        /// </summary>
        private async Task<ICollection<DocumentumFileInfoDTO>> ListChildrenAsync(string sessionId, string parentNodeValue)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(ListChildrenUrl, Uri.EscapeDataString(parentNodeValue));
            return await this.SendHttpRequestAsync<ICollection<DocumentumFileInfoDTO>>(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// requiredLabel is optional; when null it is sent as an empty "requiredLabel=" value.
        /// </summary>
        private async Task<DocumentumFileInfoDTO> GetFileInfoAsync(string sessionId, string objectId, string requiredLabel)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(GetFileInfoUrl, Uri.EscapeDataString(objectId), requiredLabel == null ? null : Uri.EscapeDataString(requiredLabel));
            return await this.SendHttpRequestAsync<DocumentumFileInfoDTO>(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// Differs from ListChildrenAsync only by endpoint: this one hits Directories, while that
        /// one hits Files.
        /// </summary>
        private async Task<ICollection<DocumentumFileInfoDTO>> ListFoldersAsync(string sessionId, string parentNodeValue)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(ListFoldersUrl, Uri.EscapeDataString(parentNodeValue));
            return await this.SendHttpRequestAsync<ICollection<DocumentumFileInfoDTO>>(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// Argument order shifts twice. The public method takes objectId first after the session,
        /// this method takes it third, and the URL also wants it third. The POST goes with an empty
        /// body, and the reply text is returned raw without deserialization.
        /// </summary>
        private async Task<string> CreateAuditTrailEntryAsync(string sessionId, string eventName, string eventSource, string objectId, string string1, string string2, string string3, string string4, string string5, string userName) {

            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = string.Format(CreateAuditTrailEntryUrl, Uri.EscapeDataString(eventName), Uri.EscapeDataString(eventSource), Uri.EscapeDataString(objectId), Uri.EscapeDataString(string1), Uri.EscapeDataString(string2), Uri.EscapeDataString(string3), Uri.EscapeDataString(string4), Uri.EscapeDataString(string5), Uri.EscapeDataString(userName));

            return await this.SendHttpRequestReadAsStringAsync(HttpMethod.Post, requestUrl, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// POST with no caller content, so CreateHttpRequestMessage supplies an empty body. The
        /// reply is read as bool.
        /// </summary>
        private async Task<bool> CancelCheckoutAsync(string sessionId, string objectId)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(CancelCheckoutUrl, Uri.EscapeDataString(objectId));
            return await this.SendHttpRequestAsync<bool>(HttpMethod.Post, requestUrl, sessionId)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Serializes the DTO with the lazily created settings and PUTs it as JSON. The reply text
        /// is returned unparsed.
        /// </summary>
        private async Task<string> CheckinDocumentAsync(string sessionId, CheckinDocumentDTO checkinDocumentDto) 
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var content = new StringContent(JsonConvert.SerializeObject(checkinDocumentDto, this._settings.Value));
            // Replaces the text/plain type that StringContent assigns by default, so the server
            // sees application/json.
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(RequestHeaders.AppJson);
            return await this.SendHttpRequestReadAsStringAsync(HttpMethod.Put, CheckinDocumentUrl, sessionId, content).ConfigureAwait(false);
        }

        /// <summary>
        /// PUTs the DTO as JSON. The non-generic helper discards the reply, so only a failure
        /// status has any effect.
        /// </summary>
        private async Task UpdateExternalInboxReviewItemsAsync(string sessionId, ExternalInboxReviewDTO externalInboxReviewDto) {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var content = new StringContent(JsonConvert.SerializeObject(externalInboxReviewDto, this._settings.Value));
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(RequestHeaders.AppJson);
            await this.SendHttpRequestAsync(HttpMethod.Put, UpdateExternalInboxReviewItemsUrl, sessionId, content).ConfigureAwait(false);
        }

        private async Task DeleteExternalInboxReviewItemsAsync(string sessionId, int reviewId)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // The int is formatted as digits, so it needs no escaping; 42 gives "?reviewId=42".
            // DELETE carries no body, because only POST and PUT get content.
            var requestUrl = String.Format(DeleteExternalInboxReviewItemsUrl, reviewId);
            await this.SendHttpRequestAsync(HttpMethod.Delete, requestUrl, sessionId).ConfigureAwait(false);
        }

        private async Task<FileContentDTO> GetFileContentAsync(string sessionId, string docAction, string extSource, string objectId, string renditionFormat, string userToCheckPermissionsFor)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // docAction, extSource and objectId must be non-null. renditionFormat and
            // userToCheckPermissionsFor may be null and then go as empty values. The request is a
            // POST with an empty body, and the reply is deserialized into FileContentDTO.
            var requestUrl = String.Format(GetFileContentUrl, Uri.EscapeDataString(docAction), Uri.EscapeDataString(extSource), Uri.EscapeDataString(objectId), renditionFormat == null ? null : Uri.EscapeDataString(renditionFormat), userToCheckPermissionsFor == null ? null : Uri.EscapeDataString(userToCheckPermissionsFor));
            return await this.SendHttpRequestAsync<FileContentDTO>(HttpMethod.Post, requestUrl, sessionId).ConfigureAwait(false);
        }

        private async Task<string> HasUserRequiredPermissionOnDocumentAsync(string sessionId, string objectId, int requiredPermission, string userName)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // requiredPermission is inserted as plain digits. The reply comes back as raw text
            // rather than bool, so the caller must interpret it.
            var requestUrl = String.Format(HasUserRequiredPermissionOnDocumentUrl, Uri.EscapeDataString(objectId), requiredPermission, Uri.EscapeDataString(userName));
            return await this.SendHttpRequestReadAsStringAsync(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        private async Task LockDocumentAsync(string sessionId, string objectId) {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // Sent as PUT with an empty body; any 2xx status completes the call.
            var requestUrl = String.Format(LockDocumentUrl, Uri.EscapeDataString(objectId));
            await this.SendHttpRequestAsync(HttpMethod.Put, requestUrl, sessionId).ConfigureAwait(false);
        }

        private async Task<bool> RemoveNoteFromObjectAsync(string sessionId, string objectId, string objectName)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(RemoveNoteFromObjectUrl, Uri.EscapeDataString(objectId), Uri.EscapeDataString(objectName));
            // Sent as DELETE, and the reply body is deserialized as bool.
            return await this.SendHttpRequestAsync<bool>(HttpMethod.Delete, requestUrl, sessionId).ConfigureAwait(false);
        }

        private async Task AddNoteToObjectAsync(string sessionId, NoteToObjectDTO noteToObjectDto) 
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // Json.NET writes the FileData byte array as a base64 string inside the JSON body.
            var content = new StringContent(JsonConvert.SerializeObject(noteToObjectDto, this._settings.Value));
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(RequestHeaders.AppJson);
            await this.SendHttpRequestAsync(HttpMethod.Post, AddNoteToObjectUrl, sessionId, content).ConfigureAwait(false);
        }

        private async Task QueueAutoRenderAsync(string sessionId, string pdfRenditionRequestMessage, string autoRendererName, string objectId, string renditionEventName) {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // Values are escaped in URL order: rendition message, renderer name, objectId, event
            // name. The rendition request message travels in the query string, not in a body.
            var requestUrl = String.Format(QueueAutoRenderUrl, Uri.EscapeDataString(pdfRenditionRequestMessage), Uri.EscapeDataString(autoRendererName), Uri.EscapeDataString(objectId), Uri.EscapeDataString(renditionEventName));
            await this.SendHttpRequestAsync(HttpMethod.Post, requestUrl, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns Json.NET defaults and serves as the factory for the Lazy field.
        /// </summary>
        private static JsonSerializerSettings CreateSerializerSettings()
        {
            return new JsonSerializerSettings();
        }

        public DocumentumClient(string docbaseName) {
            // The Dictionary indexer throws KeyNotFoundException if CreateHttpClient was not
            // called for this name first. Callers can check IsHttpClientExist beforehand.
            _client = HttpClients[docbaseName];
            _settings = new Lazy<JsonSerializerSettings>(CreateSerializerSettings);
        }

        /// <summary>
        /// Empty because the HttpClient belongs to the static map and is shared by every instance
        /// for the same docbase. Disposing it here would break those instances.
        /// </summary>
        void IDisposable.Dispose() {
        
        }

        /// <summary>
        /// new Uri throws UriFormatException for a malformed or relative url. Dictionary.Add throws
        /// ArgumentException when docbaseName is already registered, so a name can be registered
        /// only once.
        /// </summary>
        public static void CreateHttpClient(string docbaseName,string url,string version)
        {
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(url)
            };
            httpClient.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse(RequestHeaders.AllMediaType));
            // TryAddWithoutValidation skips product-token parsing, so any version text is
            // accepted; version "6.1" sends "SelleTra/6.1".
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(RequestHeaders.UserAgent, string.Format(RequestHeaders.SelleTra, version));
            HttpClients.Add(docbaseName,httpClient);
        }

        public static bool IsHttpClientExist(string docbaseName) {
            return HttpClients.ContainsKey(docbaseName);
        }

        /// <summary>
        /// Core send path used by every session-bound call. ResponseHeadersRead lets SendAsync
        /// return once headers arrive, so handleResponse must read the body inside the using block,
        /// before the response is disposed. On a failure status, the body text and the merged
        /// headers go into an ApiException.
        /// </summary>
        private async Task<TResult> SendHttpRequestAsync<TResult>(Func<HttpResponseMessage, Task<TResult>> handleResponse, HttpMethod httpMethod, string url, string sessionId = null, HttpContent httpContent = null) {
          

            var request = this.CreateHttpRequestMessage(httpMethod, url, sessionId, httpContent);
            try {
                using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, System.Threading.CancellationToken.None).ConfigureAwait(false)) {
                    // Covers status codes 200 through 299; any other code, including redirects
                    // left unfollowed, takes the exception path.
                    if (response.IsSuccessStatusCode) {
                        return await handleResponse(response);
                    }
                  
                    var headers = GetHeaders(response);
                    var status = (int)response.StatusCode;
                    // Reads the error body so the exception carries the server's message. A
                    // response without content gives null.
                    var responseData = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    throw new ApiException(String.Format(UnexpectedError, response.StatusCode, status), (int)response.StatusCode, responseData, headers, null);
                }
            }
            finally {
              
                if (request != null)
                    request.Dispose();
            }
        }

        private async Task SendHttpRequestAsync(HttpMethod httpMethod, string url, string sessionId = null, HttpContent httpContent = null)
        {  
            // For calls with no result. The handler returns a completed null task, so the body is
            // never read and only the status decides the outcome.
            await this.SendHttpRequestAsync((HttpResponseMessage response) => Task.FromResult<object>(null),httpMethod, url, sessionId, httpContent).ConfigureAwait(false);
        }

        private async Task<T> SendHttpRequestAsync<T>(HttpMethod httpMethod, string url, string sessionId = null, HttpContent httpContent = null)
        {
            // ReadAsAsync from System.Net.Http.Formatting picks a formatter from the response
            // content type to deserialize the body into T.
            return await this.SendHttpRequestAsync(async (HttpResponseMessage response) => await response.Content.ReadAsAsync<T>().ConfigureAwait(false),httpMethod, url, sessionId, httpContent).ConfigureAwait(false);
        }

        private async Task<string> SendHttpRequestReadAsStringAsync(HttpMethod httpMethod, string url, string sessionId = null, HttpContent httpContent = null)
        {           
            // Returns the body text unchanged; if the server sends a JSON string, its quotes
            // remain in the result.
            return await this.SendHttpRequestAsync((HttpResponseMessage response) => response.Content.ReadAsStringAsync(),httpMethod, url, sessionId, httpContent).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Same flow as the core helper, but it attaches no session header and handles 401
        /// specially.
        /// </summary>
        private async Task<string> SendAuthenticationRequestAsync(HttpMethod httpMethod, string url)
        {           
            var request = this.CreateHttpRequestMessage(httpMethod, url);
            try {
                using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, System.Threading.CancellationToken.None).ConfigureAwait(false)) {
                    if (response.IsSuccessStatusCode) {
                        return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                    // A 401 returns null instead of throwing, so LoginUser and ImpersonateUser
                    // report rejected credentials as a null result. Every other failure still
                    // throws.
                    if (response.StatusCode == HttpStatusCode.Unauthorized) {
                        return null;
                    }                    
                    var headers = GetHeaders(response);
                    var status = (int)response.StatusCode;
                    var responseData = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    throw new ApiException(String.Format(UnexpectedError, response.StatusCode, status), status, responseData, headers, null);
                }
            }
            finally {
               
                if (request != null)
                    request.Dispose();
            }
        }

        private HttpRequestMessage CreateHttpRequestMessage(HttpMethod httpMethod, string url, string sessionId = null, HttpContent httpContent=null)
        {
            var request = new HttpRequestMessage();

            if (sessionId != null) {
                // TryAddWithoutValidation adds the session value as given, without header-format
                // parsing.
                request.Headers.TryAddWithoutValidation(RequestHeaders.SessionId, sessionId);
            }

            if (httpMethod == HttpMethod.Post || httpMethod == HttpMethod.Put) {
                request.Content = httpContent ?? new StringContent(string.Empty, Encoding.UTF8, RequestHeaders.AllMediaType);
            }         

            request.RequestUri = new Uri(url, UriKind.RelativeOrAbsolute);
            request.Method = httpMethod;

            return request;
        }

        private Dictionary<string, IEnumerable<string>> GetHeaders(HttpResponseMessage response) {
            // Merges response and content headers into one map for ApiException. A content header
            // with the same name as a response header overwrites it.
            var result = response.Headers.ToDictionary(h => h.Key, h => h.Value);
            if (response.Content != null && response.Content.Headers != null)
                foreach (var item in response.Content.Headers)
                    result[item.Key] = item.Value;

            return result;
        }

        public string LoginUser(string userName, string password, string domain, string userArg1) {
            // Reorders arguments for LoginUserAsync. Blocking on Result wraps any ApiException or
            // ArgumentNullException in an AggregateException.
            return LoginUserAsync(domain, userName, password, userArg1).Result;
        }

        public void Logout(string sessionId) {
            // Wait blocks the calling thread until the POST finishes, and rethrows failures
            // wrapped in AggregateException.
            this.LogoutAsync(sessionId).Wait();
        }

        public bool IsValidLoginSession(string sessionId) {
            return this.IsValidLoginSessionAsync(sessionId).Result;
        }

        public string ImpersonateUser(string superUser, string superUserPassword, string repoName, string username) {
            return this.ImpersonateUserAsync(repoName, superUser, superUserPassword, username).Result;
        }

        public DocumentumFileInfoDTO[] ListCabinets(string sessionId) {
        
            var items = this.ListCabinetsAsync(sessionId).Result;
            // A null collection passes through as null; otherwise it is copied to an array. The
            // other list methods below follow the same pattern.
            return items == null ? null : items.ToArray();
        }

        public DocumentumFileInfoDTO[] ListChildren(string sessionId, string parentNodeValue) {
            var items = this.ListChildrenAsync(sessionId, parentNodeValue).Result;
            return items == null ? null : items.ToArray();
        }

        public DocumentumFileInfoDTO GetFileInfo(string sessionId, string objectId, string requiredLabel) {
            return this.GetFileInfoAsync(sessionId, objectId, requiredLabel).Result;
        }

        public DocumentumFileInfoDTO[] ListFolders(string sessionId, string parentNodeValue) {
            var items = this.ListFoldersAsync(sessionId, parentNodeValue).Result;
            return items == null ? null : items.ToArray();
        }

        public string CreateAuditTrailEntry(string sessionId, string objectId, string eventName, string eventSource, string string1, string string2, string string3, string string4, string string5, string userName) {
            return this.CreateAuditTrailEntryAsync(sessionId, eventName, eventSource, objectId, string1, string2, string3, string4, string5, userName).Result;
        }

        public bool CancelCheckout(string sessionId, string objectId) {
            return this.CancelCheckoutAsync(sessionId, objectId).Result;
        }

        public string CheckinDocument(string sessionId, string extSource, string objectId, int checkinMode, FileContentDTO contents,  string extraInfo, string checkInDescription, string setCurrentIfNoLabel) 
        {
            // The DTO's fields may not be null in the JSON, so missing values (a cancel check-out
            // sends no contents) go as empty ones.
            CheckinDocumentDTO checkInDTO = new CheckinDocumentDTO
            {
                CheckInDescription = checkInDescription ?? "",
                CheckinMode = checkinMode,
                Contents = contents ?? new FileContentDTO(),
                ExtraInfo = extraInfo ?? "",
                ExtSource = extSource,
                ObjectId = objectId,
                SetCurrentIfNoLabel = setCurrentIfNoLabel ?? ""
            };
            // Returns the server's reply text as is.
            return this.CheckinDocumentAsync(sessionId, checkInDTO).Result;
        }

        public void UpdateExternalInboxReviewItems(string sessionId, string extSource, int reviewId, string reviewTitle, string reviewStatus, DateTime dueDate, string reviewOwner, int workgroupId, string workgroup, string description, int[] participantSubjectIds, string[] participantFullNames, string[] participantRoles, string[] participantStatuses, string deletedReview, bool includeParticipants, int parentReviewId, string compoundReview) {
            // Copies arguments one-to-one into the DTO. Unlike CheckinDocument, nulls are not
            // replaced, so default settings serialize them as JSON nulls.
            ExternalInboxReviewDTO externalInboxReview = new ExternalInboxReviewDTO
            {
                CompoundReview = compoundReview,
                DeletedReview = deletedReview,
                Description = description,
                DueDate = dueDate,
                ExtSource = extSource,
                IncludeParticipants = includeParticipants,
                ParentReviewId = parentReviewId,
                ParticipantFullNames = participantFullNames,
                ParticipantRoles = participantRoles,
                ParticipantStatuses = participantStatuses,
                ParticipantSubjectIds = participantSubjectIds,
                ReviewId = reviewId,
                ReviewOwner = reviewOwner,
                ReviewStatus = reviewStatus,
                ReviewTitle = reviewTitle,
                Workgroup = workgroup,
                WorkgroupId = workgroupId
            };
            this.UpdateExternalInboxReviewItemsAsync(sessionId, externalInboxReview).Wait();
        }

        public void DeleteExternalInboxReviewItems(string sessionId, string extSource, int reviewId) {
            // Blocks until the DELETE completes; a non-success status surfaces as ApiException
            // inside an AggregateException.
            this.DeleteExternalInboxReviewItemsAsync(sessionId, reviewId).Wait();
        }

        public FileContentDTO GetFileContent(string sessionId, string extSource, string objectId, string docAction, string renditionFormat, string userToCheckPermissionsFor)
        {
            // docAction moves to the front for the async call to match the URL template order.
            return this.GetFileContentAsync(sessionId, docAction, extSource, objectId, renditionFormat, userToCheckPermissionsFor).Result;
        }

        public string HasUserRequiredPermissionOnDocument(string sessionId, string objectId, string userName, int requiredPermission)
        {
            // userName and requiredPermission swap places between this method and the async one.
            return this.HasUserRequiredPermissionOnDocumentAsync(sessionId, objectId, requiredPermission, userName).Result;
        }

        public void LockDocument(string sessionId, string objectId) {
            this.LockDocumentAsync(sessionId, objectId).Wait();
        }

        public bool RemoveNoteFromObject(string sessionId, string objectId, string objectName) {
            return this.RemoveNoteFromObjectAsync(sessionId, objectId, objectName).Result;
        }

        public void AddNoteToObject(string sessionId, string objectId, byte[] fileData, string contentType, string objectName) 
        {
            NoteToObjectDTO noteToObject = new NoteToObjectDTO
            {
                ContentType = contentType,
                FileData = fileData,
                ObjectName = objectName,
                ObjectId = objectId
            };
            // Blocks until the POST completes; no reply value is returned.
            this.AddNoteToObjectAsync(sessionId, noteToObject).Wait();
        }

        public void QueueAutoRender(string sessionId, string objectId, string autoRendererName, string renditionEventName, string pdfRenditionRequestMessage) {
            // pdfRenditionRequestMessage moves to the front to match the URL template order.
            this.QueueAutoRenderAsync(sessionId, pdfRenditionRequestMessage, autoRendererName, objectId, renditionEventName).Wait();
        }
        public ExternalGroupDTO[] FindGroup(string sessionId, string extSource, string groupName) {
        
            var items = this.FindGroupAsync(sessionId, groupName).Result;
            return items == null ? null : items.ToArray();
        }

        private async Task<ICollection<ExternalGroupDTO>> FindGroupAsync(string sessionId, string groupName) {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // A null groupName throws ArgumentNullException from the escaping before any request
            // is sent.
            var requestUrl = String.Format(FindGroupUrl, Uri.EscapeDataString(groupName));
            return await this.SendHttpRequestAsync<ICollection<ExternalGroupDTO>>(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        public ExternalGroupMemberDTO[] GetDocumentumGroupMembers(string sessionId, string extSource, string grouprid, string docbaseName, bool traverseGroups)
        {
            var items = this.GetGroupMembersAsync(sessionId, docbaseName, grouprid, traverseGroups).Result;
            return items == null ? null : items.ToArray();
        }

        private async Task<ICollection<ExternalGroupMemberDTO>> GetGroupMembersAsync(string sessionId, string docbaseName, string grouprid, bool traverseGroups)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // String.Format renders traverseGroups as "True" or "False" in the query.
            var requestUrl = String.Format(GetGroupMembersUrl, Uri.EscapeDataString(docbaseName), Uri.EscapeDataString(grouprid), traverseGroups);
            return await this.SendHttpRequestAsync<ICollection<ExternalGroupMemberDTO>>(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        public string GetGroupNameByExtRef(string sessionId, string extSource, string extRef) {
          
            return this.GetGroupNameByExtRefAsync(sessionId, extRef).Result;
        }

        private async Task<string> GetGroupNameByExtRefAsync(string sessionId, string extRef)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            var requestUrl = String.Format(GetGroupNameByExtRefUrl, Uri.EscapeDataString(extRef));
            // The group name comes back as raw response text, not deserialized.
            return await this.SendHttpRequestReadAsStringAsync(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        public string[] GetDocbaseNames()
        {
            var items = this.GetDocbaseNamesAsync().Result;
            return items == null ? null : items.ToArray();
        }
        private async Task<ICollection<string>> GetDocbaseNamesAsync()
        {
            // Sends neither a session header nor credentials, so it can run right after
            // CreateHttpClient and before any login.
            return await this.SendHttpRequestAsync<ICollection<string>>(HttpMethod.Get, GetDocBaseNameUrl).ConfigureAwait(false);
        }

        public ExternalUserDTO[] FindUser(string sessionId, string docbaseName, string fieldName, string fieldValue, bool showInactiveUsers)
        {
            var items = this.FindUserAsync(sessionId, docbaseName, fieldName, fieldValue, showInactiveUsers).Result;
            return items == null ? null : items.ToArray();
        }

        private async Task<ICollection<ExternalUserDTO>> FindUserAsync(string sessionId, string docbaseName, string fieldName, string fieldValue, bool showInactiveUsers)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // showInactiveUsers is rendered as "True" or "False". All three string values are
            // escaped, so none may be null.
            var requestUrl = String.Format(FindUserUrl, Uri.EscapeDataString(docbaseName), Uri.EscapeDataString(fieldName), Uri.EscapeDataString(fieldValue), showInactiveUsers);          
            return await this.SendHttpRequestAsync<ICollection<ExternalUserDTO>>(HttpMethod.Get, requestUrl, sessionId).ConfigureAwait(false);
        }

        public string UserNameField(string sessionId) {
            return this.UserNameFieldAsync(sessionId).Result;
        }

        private async Task<string> UserNameFieldAsync(string sessionId)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            // The field name is returned as the raw response text.
            return await this.SendHttpRequestReadAsStringAsync(HttpMethod.Get, UserNameFieldUrl, sessionId).ConfigureAwait(false);
        }

    }

}
