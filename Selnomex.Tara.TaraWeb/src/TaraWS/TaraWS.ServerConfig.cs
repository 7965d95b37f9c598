/*
 * Exposes the remote TaraWS SOAP operations as client calls on the SoapHttpClientProtocol base:
 * server version and configuration, feedback settings, file formats, status codes, general email,
 * trusted-client checks, system connectors and login methods. Each operation follows one pattern.
 * A blocking method sends its arguments through Invoke and casts the first result slot. A
 * Begin/End pair uses the base class's IAsyncResult model. An ...Async pair starts an event-based
 * call whose completion runs through a lazily created SendOrPostCallback field to a private
 * On...Completed handler, which raises the public ...Completed event. Every call names its
 * operation by a string that must match a SOAP-attributed method of this class.
 */
#pragma warning disable 1591

namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void GetServerVersionAsync(string accessKey) {
            // Convenience overload that forwards a null userState, so the completion args report
            // UserState as null and the handler cannot tell this call apart from other calls
            // started the same way.
            this.GetServerVersionAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void GetServerVersionAsync(string accessKey, object userState) {
            // The callback field is built on the first async call and reused afterwards, so each
            // later call hands InvokeAsync the same delegate, which routes completion into
            // OnGetServerVersionOperationCompleted.
            if ((this.GetServerVersionOperationCompleted == null)) {
                this.GetServerVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServerVersionOperationCompleted);
            }
            // Starts the request without blocking. The base class takes the SOAP action and
            // namespaces from the attribute on the method with this exact name, so the string and
            // that method's name must stay in step. The argument array is matched to that method's
            // parameters by position.
            this.InvokeAsync("GetServerVersion", new object[] {
                        accessKey}, this.GetServerVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the InvokeAsync call finishes, on the synchronization context that was current
        /// when the call started, such as a forms UI thread. If nothing is subscribed, the outcome
        /// is dropped and any error goes unseen.
        /// </summary>
        private void OnGetServerVersionOperationCompleted(object arg) {
            if ((this.GetServerVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw InvokeCompletedEventArgs is rewrapped in the operation's own args type,
                // with Results, Error, Cancelled and UserState passed on unchanged. Cancelled is
                // true when CancelAsync was called with the same userState object.
                this.GetServerVersionCompleted(this, new GetServerVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GetServerRevision", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetServerRevision(string accessKey) {
            // Blocks the calling thread until the response arrives. In Wrapped/Literal style, the
            // access key is written as a child element of a GetServerRevision wrapper in the
            // request namespace. A SOAP fault or transport failure surfaces as an exception from
            // Invoke, not as a return value.
            object[] results = this.Invoke("GetServerRevision", new object[] {
                        accessKey});
            // Invoke puts the return value in slot 0, followed by any out parameters. This
            // operation has none, so slot 0 holds the whole answer.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetServerRevision(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half of the IAsyncResult pattern, which returns at once. The callback, which
            // may be null, fires when the response is in, and EndGetServerRevision must then be
            // called with the same IAsyncResult to collect the value.
            return this.BeginInvoke("GetServerRevision", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetServerRevision(System.IAsyncResult asyncResult) {
            // Blocks if the call is still running. An exception raised while the Begin call ran is
            // thrown here, so error handling for the Begin path belongs around this call.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetServerRevisionAsync(string accessKey) {
            // Same as the two-argument overload with no user state. Use the other overload when
            // several revision requests may be pending at once and their results must be told
            // apart.
            this.GetServerRevisionAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void GetServerRevisionAsync(string accessKey, object userState) {
            // The delegate is created only when the field is still null. Clearing the field simply
            // causes a new delegate to be built on the next call.
            if ((this.GetServerRevisionOperationCompleted == null)) {
                this.GetServerRevisionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServerRevisionOperationCompleted);
            }
            // The operation name and argument order match GetServerRevision, so the server sees an
            // async call exactly like a blocking one.
            this.InvokeAsync("GetServerRevision", new object[] {
                        accessKey}, this.GetServerRevisionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base-class completion into the GetServerRevisionCompleted event. The string
        /// result reaches subscribers through the Results array held by
        /// GetServerRevisionCompletedEventArgs.
        /// </summary>
        private void OnGetServerRevisionOperationCompleted(object arg) {
            if ((this.GetServerRevisionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServerRevisionCompleted(this, new GetServerRevisionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/IsValidVersion", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsValidVersion(string accessKey, string version) {
            // The arguments go in the order of the method's parameters, accessKey then version.
            // For IsValidVersion("key", "2.4"), the body holds an accessKey element followed by a
            // version element inside the IsValidVersion wrapper.
            object[] results = this.Invoke("IsValidVersion", new object[] {
                        accessKey,
                        version});
            // Unboxes the server's boolean answer from slot 0. The cast succeeds only if the
            // deserializer placed a boxed Boolean there.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsValidVersion(string accessKey, string version, System.AsyncCallback callback, object asyncState) {
            // Same two-element array as the blocking call, plus the callback and state that the
            // base class hands back through the IAsyncResult.
            return this.BeginInvoke("IsValidVersion", new object[] {
                        accessKey,
                        version}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsValidVersion(System.IAsyncResult asyncResult) {
            // Pairs with BeginIsValidVersion and must receive the IAsyncResult that call returned.
            // Any fault from the request is rethrown here instead of producing false.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsValidVersionAsync(string accessKey, string version) {
            // Forwards to the three-argument overload with a null userState.
            this.IsValidVersionAsync(accessKey, version, null);
        }
        
        /// <remarks/>
        public void IsValidVersionAsync(string accessKey, string version, object userState) {
            // Creates the shared completion delegate for IsValidVersion once and keeps it for
            // every later async call on this proxy instance.
            if ((this.IsValidVersionOperationCompleted == null)) {
                this.IsValidVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsValidVersionOperationCompleted);
            }
            // Sends accessKey and version in signature order. Swapping them here would send each
            // value under the other's element name, without any compile error.
            this.InvokeAsync("IsValidVersion", new object[] {
                        accessKey,
                        version}, this.IsValidVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises IsValidVersionCompleted only when a handler is attached. A subscriber should
        /// check Error before reading the boolean result, because a failed call carries no answer.
        /// </summary>
        private void OnIsValidVersionOperationCompleted(object arg) {
            if ((this.IsValidVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsValidVersionCompleted(this, new IsValidVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GetServerConfig", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConfigEntryDTO[] GetServerConfig(string accessKey) {
            // Fetches the server configuration as a list of entries. The request carries only the
            // access key.
            object[] results = this.Invoke("GetServerConfig", new object[] {
                        accessKey});
            // The cast only re-types the ConfigEntryDTO array that the deserializer built in slot
            // 0; no copy is made.
            return ((ConfigEntryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetServerConfig(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Starts GetServerConfig on the IAsyncResult path. The entries become available only
            // through EndGetServerConfig.
            return this.BeginInvoke("GetServerConfig", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public ConfigEntryDTO[] EndGetServerConfig(System.IAsyncResult asyncResult) {
            // Returns the same ConfigEntryDTO array the blocking call would return, or throws the
            // error the request met.
            object[] results = this.EndInvoke(asyncResult);
            return ((ConfigEntryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetServerConfigAsync(string accessKey) {
            // Forwards with a null userState.
            this.GetServerConfigAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void GetServerConfigAsync(string accessKey, object userState) {
            // Lazily binds OnGetServerConfigOperationCompleted as the completion callback for
            // every GetServerConfig async call.
            if ((this.GetServerConfigOperationCompleted == null)) {
                this.GetServerConfigOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServerConfigOperationCompleted);
            }
            this.InvokeAsync("GetServerConfig", new object[] {
                        accessKey}, this.GetServerConfigOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion in GetServerConfigCompletedEventArgs, which carries the entry array
        /// in its Results. A cancelled or failed call still raises the event, with Cancelled or
        /// Error set.
        /// </summary>
        private void OnGetServerConfigOperationCompleted(object arg) {
            if ((this.GetServerConfigCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServerConfigCompleted(this, new GetServerConfigCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GetFeedbackConfig", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FeedbackConfigDTO GetFeedbackConfig(string accessKey) {
            // Returns one FeedbackConfigDTO object instead of an array. Slot 0 holds the
            // deserialized object.
            object[] results = this.Invoke("GetFeedbackConfig", new object[] {
                        accessKey});
            return ((FeedbackConfigDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFeedbackConfig(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half for GetFeedbackConfig. The FeedbackConfigDTO is read later through
            // EndGetFeedbackConfig.
            return this.BeginInvoke("GetFeedbackConfig", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public FeedbackConfigDTO EndGetFeedbackConfig(System.IAsyncResult asyncResult) {
            // Casts slot 0 of the completed call's results to FeedbackConfigDTO.
            object[] results = this.EndInvoke(asyncResult);
            return ((FeedbackConfigDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetFeedbackConfigAsync(string accessKey) {
            // Forwards with a null userState.
            this.GetFeedbackConfigAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void GetFeedbackConfigAsync(string accessKey, object userState) {
            // Creates the GetFeedbackConfig completion delegate on first use only.
            if ((this.GetFeedbackConfigOperationCompleted == null)) {
                this.GetFeedbackConfigOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeedbackConfigOperationCompleted);
            }
            this.InvokeAsync("GetFeedbackConfig", new object[] {
                        accessKey}, this.GetFeedbackConfigOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the completion of GetFeedbackConfig as GetFeedbackConfigCompleted with all four
        /// state values.
        /// </summary>
        private void OnGetFeedbackConfigOperationCompleted(object arg) {
            if ((this.GetFeedbackConfigCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeedbackConfigCompleted(this, new GetFeedbackConfigCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GetFeedbackConfigForDocumentUploader", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetFeedbackConfigForDocumentUploader(string loginContextId, int reviewId) {
            // Unlike most operations here, this one is keyed by a login context id rather than an
            // access key. The int reviewId is boxed into the array and serialized as an integer
            // element after loginContextId.
            object[] results = this.Invoke("GetFeedbackConfigForDocumentUploader", new object[] {
                        loginContextId,
                        reviewId});
            // The server's answer is a boolean, even though the operation name starts with Get.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFeedbackConfigForDocumentUploader(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            // Sends the same two values as the blocking call, in the order loginContextId then
            // reviewId.
            return this.BeginInvoke("GetFeedbackConfigForDocumentUploader", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetFeedbackConfigForDocumentUploader(System.IAsyncResult asyncResult) {
            // Completes the call and unboxes the boolean from slot 0. A fault raised during the
            // call is thrown here.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetFeedbackConfigForDocumentUploaderAsync(string loginContextId, int reviewId) {
            // Forwards with a null userState.
            this.GetFeedbackConfigForDocumentUploaderAsync(loginContextId, reviewId, null);
        }
        
        /// <remarks/>
        public void GetFeedbackConfigForDocumentUploaderAsync(string loginContextId, int reviewId, object userState) {
            // Lazily creates the completion delegate for this operation.
            if ((this.GetFeedbackConfigForDocumentUploaderOperationCompleted == null)) {
                this.GetFeedbackConfigForDocumentUploaderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeedbackConfigForDocumentUploaderOperationCompleted);
            }
            // The boxed reviewId must stay in second position to match the second parameter of
            // GetFeedbackConfigForDocumentUploader.
            this.InvokeAsync("GetFeedbackConfigForDocumentUploader", new object[] {
                        loginContextId,
                        reviewId}, this.GetFeedbackConfigForDocumentUploaderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetFeedbackConfigForDocumentUploaderCompleted with the boolean result carried in
        /// Results.
        /// </summary>
        private void OnGetFeedbackConfigForDocumentUploaderOperationCompleted(object arg) {
            if ((this.GetFeedbackConfigForDocumentUploaderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeedbackConfigForDocumentUploaderCompleted(this, new GetFeedbackConfigForDocumentUploaderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GetPDFPluginCompatibilityConfig", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPDFPluginCompatibilityConfig(string accessKey) {
            // Returns the compatibility setting as one string, which this client passes on without
            // parsing.
            object[] results = this.Invoke("GetPDFPluginCompatibilityConfig", new object[] {
                        accessKey});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetPDFPluginCompatibilityConfig(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half for the PDF plug-in compatibility request.
            return this.BeginInvoke("GetPDFPluginCompatibilityConfig", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetPDFPluginCompatibilityConfig(System.IAsyncResult asyncResult) {
            // Collects the string from slot 0 once the Begin call has finished.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetPDFPluginCompatibilityConfigAsync(string accessKey) {
            // Forwards with a null userState.
            this.GetPDFPluginCompatibilityConfigAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void GetPDFPluginCompatibilityConfigAsync(string accessKey, object userState) {
            // Builds the completion delegate the first time an async compatibility request is
            // made.
            if ((this.GetPDFPluginCompatibilityConfigOperationCompleted == null)) {
                this.GetPDFPluginCompatibilityConfigOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPDFPluginCompatibilityConfigOperationCompleted);
            }
            this.InvokeAsync("GetPDFPluginCompatibilityConfig", new object[] {
                        accessKey}, this.GetPDFPluginCompatibilityConfigOperationCompleted, userState);
        }
        
        /// <summary>
        /// Maps the completion onto GetPDFPluginCompatibilityConfigCompleted when at least one
        /// handler is attached.
        /// </summary>
        private void OnGetPDFPluginCompatibilityConfigOperationCompleted(object arg) {
            if ((this.GetPDFPluginCompatibilityConfigCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPDFPluginCompatibilityConfigCompleted(this, new GetPDFPluginCompatibilityConfigCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/ListFileFormats", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileFormatDTO[] ListFileFormats(string accessKey) {
            // Lists the file formats known to the server as an array of FileFormatDTO.
            object[] results = this.Invoke("ListFileFormats", new object[] {
                        accessKey});
            return ((FileFormatDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListFileFormats(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half for ListFileFormats.
            return this.BeginInvoke("ListFileFormats", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public FileFormatDTO[] EndListFileFormats(System.IAsyncResult asyncResult) {
            // Ends the call and casts slot 0 to the FileFormatDTO array.
            object[] results = this.EndInvoke(asyncResult);
            return ((FileFormatDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListFileFormatsAsync(string accessKey) {
            // Forwards with a null userState.
            this.ListFileFormatsAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void ListFileFormatsAsync(string accessKey, object userState) {
            // Creates the ListFileFormats completion delegate once per proxy instance.
            if ((this.ListFileFormatsOperationCompleted == null)) {
                this.ListFileFormatsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListFileFormatsOperationCompleted);
            }
            this.InvokeAsync("ListFileFormats", new object[] {
                        accessKey}, this.ListFileFormatsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the format list through ListFileFormatsCompleted. Without a subscriber, the
        /// fetched list is discarded.
        /// </summary>
        private void OnListFileFormatsOperationCompleted(object arg) {
            if ((this.ListFileFormatsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListFileFormatsCompleted(this, new ListFileFormatsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/IsFileFormatEnabledForUpload", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFileFormatEnabledForUpload(string loginContextId, string fileName) {
            // Asks whether a file of the given name may be uploaded. It is keyed by login context
            // id, and the file name is sent as given, with no client-side extension parsing.
            object[] results = this.Invoke("IsFileFormatEnabledForUpload", new object[] {
                        loginContextId,
                        fileName});
            // Unboxes the yes/no answer from slot 0.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsFileFormatEnabledForUpload(string loginContextId, string fileName, System.AsyncCallback callback, object asyncState) {
            // Begin half, with loginContextId then fileName in the argument array.
            return this.BeginInvoke("IsFileFormatEnabledForUpload", new object[] {
                        loginContextId,
                        fileName}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsFileFormatEnabledForUpload(System.IAsyncResult asyncResult) {
            // Returns the boolean from the finished call or rethrows its fault.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsFileFormatEnabledForUploadAsync(string loginContextId, string fileName) {
            // Forwards with a null userState.
            this.IsFileFormatEnabledForUploadAsync(loginContextId, fileName, null);
        }
        
        /// <remarks/>
        public void IsFileFormatEnabledForUploadAsync(string loginContextId, string fileName, object userState) {
            // Lazily creates the completion delegate for IsFileFormatEnabledForUpload.
            if ((this.IsFileFormatEnabledForUploadOperationCompleted == null)) {
                this.IsFileFormatEnabledForUploadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFileFormatEnabledForUploadOperationCompleted);
            }
            // Argument order must match the blocking method's parameters: loginContextId first,
            // then fileName.
            this.InvokeAsync("IsFileFormatEnabledForUpload", new object[] {
                        loginContextId,
                        fileName}, this.IsFileFormatEnabledForUploadOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises IsFileFormatEnabledForUploadCompleted with the boolean available through the
        /// event args' Results.
        /// </summary>
        private void OnIsFileFormatEnabledForUploadOperationCompleted(object arg) {
            if ((this.IsFileFormatEnabledForUploadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsFileFormatEnabledForUploadCompleted(this, new IsFileFormatEnabledForUploadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GuessFileFormat", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileFormatDTO GuessFileFormat(string accessKey, string fileExtension, string contentType) {
            // Sends three strings in parameter order: accessKey, fileExtension, contentType. For
            // ("key", "pdf", "application/pdf"), three child elements go out in that order, and
            // the server returns one FileFormatDTO.
            object[] results = this.Invoke("GuessFileFormat", new object[] {
                        accessKey,
                        fileExtension,
                        contentType});
            // Casts slot 0 to a single FileFormatDTO, not an array as ListFileFormats returns.
            return ((FileFormatDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGuessFileFormat(string accessKey, string fileExtension, string contentType, System.AsyncCallback callback, object asyncState) {
            // Begin half with the same three-element array as the blocking call.
            return this.BeginInvoke("GuessFileFormat", new object[] {
                        accessKey,
                        fileExtension,
                        contentType}, callback, asyncState);
        }
        
        /// <remarks/>
        public FileFormatDTO EndGuessFileFormat(System.IAsyncResult asyncResult) {
            // Ends the GuessFileFormat call and casts the single result.
            object[] results = this.EndInvoke(asyncResult);
            return ((FileFormatDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GuessFileFormatAsync(string accessKey, string fileExtension, string contentType) {
            // Forwards with a null userState.
            this.GuessFileFormatAsync(accessKey, fileExtension, contentType, null);
        }
        
        /// <remarks/>
        public void GuessFileFormatAsync(string accessKey, string fileExtension, string contentType, object userState) {
            // Creates the GuessFileFormat completion delegate only once.
            if ((this.GuessFileFormatOperationCompleted == null)) {
                this.GuessFileFormatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGuessFileFormatOperationCompleted);
            }
            // If fileExtension and contentType were swapped here, each would be sent under the
            // other's element name, with nothing to catch it at compile time.
            this.InvokeAsync("GuessFileFormat", new object[] {
                        accessKey,
                        fileExtension,
                        contentType}, this.GuessFileFormatOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GuessFileFormatCompleted, carrying the guessed format in Results, when a handler
        /// is attached.
        /// </summary>
        private void OnGuessFileFormatOperationCompleted(object arg) {
            if ((this.GuessFileFormatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GuessFileFormatCompleted(this, new GuessFileFormatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/ListStatusCodes", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StatusCodeDTO[] ListStatusCodes(string accessKey) {
            // Fetches the list of status codes as StatusCodeDTO entries.
            object[] results = this.Invoke("ListStatusCodes", new object[] {
                        accessKey});
            return ((StatusCodeDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListStatusCodes(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half for ListStatusCodes.
            return this.BeginInvoke("ListStatusCodes", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public StatusCodeDTO[] EndListStatusCodes(System.IAsyncResult asyncResult) {
            // Ends the call and casts slot 0 to the StatusCodeDTO array.
            object[] results = this.EndInvoke(asyncResult);
            return ((StatusCodeDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListStatusCodesAsync(string accessKey) {
            // Forwards with a null userState.
            this.ListStatusCodesAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void ListStatusCodesAsync(string accessKey, object userState) {
            // Builds the ListStatusCodes completion delegate on first use.
            if ((this.ListStatusCodesOperationCompleted == null)) {
                this.ListStatusCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListStatusCodesOperationCompleted);
            }
            this.InvokeAsync("ListStatusCodes", new object[] {
                        accessKey}, this.ListStatusCodesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the completion to ListStatusCodesCompleted with Results, Error, Cancelled and
        /// UserState unchanged.
        /// </summary>
        private void OnListStatusCodesOperationCompleted(object arg) {
            if ((this.ListStatusCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListStatusCodesCompleted(this, new ListStatusCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/SendGeneralEmail", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendGeneralEmail(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3) {
            // The operation has no return value, so the array Invoke returns is ignored. The only
            // sign of failure is an exception from Invoke. All eight strings go in signature
            // order, from accessKey through textblock3.
            this.Invoke("SendGeneralEmail", new object[] {
                        accessKey,
                        emailType,
                        senderEmail,
                        senderName,
                        emailTo,
                        textblock1,
                        textblock2,
                        textblock3});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSendGeneralEmail(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3, System.AsyncCallback callback, object asyncState) {
            // Begin half for SendGeneralEmail, with the eight strings in the same order followed
            // by the callback and state.
            return this.BeginInvoke("SendGeneralEmail", new object[] {
                        accessKey,
                        emailType,
                        senderEmail,
                        senderName,
                        emailTo,
                        textblock1,
                        textblock2,
                        textblock3}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSendGeneralEmail(System.IAsyncResult asyncResult) {
            // Returns nothing. It exists to finish the call and to rethrow any fault the send met,
            // so it should still be called after BeginSendGeneralEmail.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SendGeneralEmailAsync(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3) {
            // Forwards all eight values with a null userState.
            this.SendGeneralEmailAsync(accessKey, emailType, senderEmail, senderName, emailTo, textblock1, textblock2, textblock3, null);
        }
        
        /// <remarks/>
        public void SendGeneralEmailAsync(string accessKey, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3, object userState) {
            // Creates the SendGeneralEmail completion delegate only when the field is still empty.
            if ((this.SendGeneralEmailOperationCompleted == null)) {
                this.SendGeneralEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendGeneralEmailOperationCompleted);
            }
            // The order here must match SendGeneralEmail's parameter list, because the base class
            // pairs array slots with that method's parameters by position.
            this.InvokeAsync("SendGeneralEmail", new object[] {
                        accessKey,
                        emailType,
                        senderEmail,
                        senderName,
                        emailTo,
                        textblock1,
                        textblock2,
                        textblock3}, this.SendGeneralEmailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for a call with no result value.
        /// </summary>
        private void OnSendGeneralEmailOperationCompleted(object arg) {
            if ((this.SendGeneralEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises a plain AsyncCompletedEventArgs and does not pass invokeArgs.Results on.
                // A subscriber learns of success only from Error being null and Cancelled being
                // false.
                this.SendGeneralEmailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/ValidateTrustedClient", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef) {
            // Sends accessKey, ipAddress and serviceRef in that order. No value comes back, so a
            // rejection can only reach the caller as an exception thrown by Invoke.
            this.Invoke("ValidateTrustedClient", new object[] {
                        accessKey,
                        ipAddress,
                        serviceRef});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginValidateTrustedClient(string accessKey, string ipAddress, string serviceRef, System.AsyncCallback callback, object asyncState) {
            // Begin half for ValidateTrustedClient, with the three strings in signature order.
            return this.BeginInvoke("ValidateTrustedClient", new object[] {
                        accessKey,
                        ipAddress,
                        serviceRef}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndValidateTrustedClient(System.IAsyncResult asyncResult) {
            // Must be called to learn the outcome: it returns normally on acceptance and rethrows
            // the fault otherwise.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ValidateTrustedClientAsync(string accessKey, string ipAddress, string serviceRef) {
            // Forwards with a null userState.
            this.ValidateTrustedClientAsync(accessKey, ipAddress, serviceRef, null);
        }
        
        /// <remarks/>
        public void ValidateTrustedClientAsync(string accessKey, string ipAddress, string serviceRef, object userState) {
            // Lazily creates the ValidateTrustedClient completion delegate.
            if ((this.ValidateTrustedClientOperationCompleted == null)) {
                this.ValidateTrustedClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateTrustedClientOperationCompleted);
            }
            // The three values keep the blocking method's order, so ipAddress is always second.
            this.InvokeAsync("ValidateTrustedClient", new object[] {
                        accessKey,
                        ipAddress,
                        serviceRef}, this.ValidateTrustedClientOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the void ValidateTrustedClient call.
        /// </summary>
        private void OnValidateTrustedClientOperationCompleted(object arg) {
            if ((this.ValidateTrustedClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Like SendGeneralEmail, this raises bare AsyncCompletedEventArgs, so a handler
                // decides the outcome from Error alone.
                this.ValidateTrustedClientCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/ListSystemConnectors", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SystemConnectorDTO[] ListSystemConnectors(string accessKey) {
            // Fetches the configured system connectors as an array of SystemConnectorDTO.
            object[] results = this.Invoke("ListSystemConnectors", new object[] {
                        accessKey});
            return ((SystemConnectorDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListSystemConnectors(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half for ListSystemConnectors.
            return this.BeginInvoke("ListSystemConnectors", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public SystemConnectorDTO[] EndListSystemConnectors(System.IAsyncResult asyncResult) {
            // Ends the call and casts slot 0 to the SystemConnectorDTO array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SystemConnectorDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListSystemConnectorsAsync(string accessKey) {
            // Forwards with a null userState.
            this.ListSystemConnectorsAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void ListSystemConnectorsAsync(string accessKey, object userState) {
            // Creates the ListSystemConnectors completion delegate once per proxy.
            if ((this.ListSystemConnectorsOperationCompleted == null)) {
                this.ListSystemConnectorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListSystemConnectorsOperationCompleted);
            }
            this.InvokeAsync("ListSystemConnectors", new object[] {
                        accessKey}, this.ListSystemConnectorsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListSystemConnectorsCompleted with the connector array in Results when someone
        /// listens.
        /// </summary>
        private void OnListSystemConnectorsOperationCompleted(object arg) {
            if ((this.ListSystemConnectorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListSystemConnectorsCompleted(this, new ListSystemConnectorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/ListLoginMethods", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginMethodDTO[] ListLoginMethods(string accessKey) {
            // Lists the available login methods as LoginMethodDTO entries, requested with the
            // access key alone.
            object[] results = this.Invoke("ListLoginMethods", new object[] {
                        accessKey});
            return ((LoginMethodDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListLoginMethods(string accessKey, System.AsyncCallback callback, object asyncState) {
            // Begin half for ListLoginMethods.
            return this.BeginInvoke("ListLoginMethods", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public LoginMethodDTO[] EndListLoginMethods(System.IAsyncResult asyncResult) {
            // Ends the call and casts slot 0 to the LoginMethodDTO array.
            object[] results = this.EndInvoke(asyncResult);
            return ((LoginMethodDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListLoginMethodsAsync(string accessKey) {
            // Forwards with a null userState.
            this.ListLoginMethodsAsync(accessKey, null);
        }
        
        /// <remarks/>
        public void ListLoginMethodsAsync(string accessKey, object userState) {
            // Builds the ListLoginMethods completion delegate on first use.
            if ((this.ListLoginMethodsOperationCompleted == null)) {
                this.ListLoginMethodsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListLoginMethodsOperationCompleted);
            }
            this.InvokeAsync("ListLoginMethods", new object[] {
                        accessKey}, this.ListLoginMethodsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished ListLoginMethods call to ListLoginMethodsCompleted, keeping the
        /// caller's UserState.
        /// </summary>
        private void OnListLoginMethodsOperationCompleted(object arg) {
            if ((this.ListLoginMethodsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListLoginMethodsCompleted(this, new ListLoginMethodsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/tara/taraws/GetLoginMethod", RequestNamespace="http://webservices.example/tara/taraws", ResponseNamespace="http://webservices.example/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginMethodDTO GetLoginMethod(string accessKey, string extSource, string authenticator) {
            // Looks up one login method from three strings sent in order: accessKey, extSource,
            // authenticator. A single LoginMethodDTO comes back in slot 0.
            object[] results = this.Invoke("GetLoginMethod", new object[] {
                        accessKey,
                        extSource,
                        authenticator});
            return ((LoginMethodDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLoginMethod(string accessKey, string extSource, string authenticator, System.AsyncCallback callback, object asyncState) {
            // Begin half for GetLoginMethod. It takes the same three strings in the same order as
            // the blocking call, and the callback fires once the single LoginMethodDTO response
            // has arrived.
            return this.BeginInvoke("GetLoginMethod", new object[] {
                        accessKey,
                        extSource,
                        authenticator}, callback, asyncState);
        }
    }
}

#pragma warning restore 1591
