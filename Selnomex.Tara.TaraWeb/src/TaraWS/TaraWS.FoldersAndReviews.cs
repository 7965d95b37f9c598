/*
 * Client calls to the Tara SOAP web service covering subject lookups, date formatting, workgroup
 * membership, folders and reviews. Most operations come in the same set of forms. A blocking
 * method calls Invoke and casts the first result element. A Begin/End pair wraps BeginInvoke and
 * EndInvoke for callback-style use. XxxAsync overloads go through InvokeAsync into a private
 * OnXxxOperationCompleted handler, which raises the public XxxCompleted event. Each operation name
 * string given to the base class must match the proxy method that carries its
 * SoapDocumentMethodAttribute. Each argument array must list its values in the method's parameter
 * order, because the values are serialized by position.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The first argument becomes the SOAPAction header. RequestNamespace and ResponseNamespace
        /// set the XML namespace of the wrapper elements. Literal use sends the parameters as plain
        /// schema-typed XML, and Wrapped style nests them inside one element named after the
        /// operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectBySubjectRef2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubjectBySubjectRef2(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources) {
            // Invoke finds this method by the given name and serializes the four values, in this
            // order, as child elements of the request wrapper. It then sends the request and
            // blocks until the response is read. A SOAP fault from the service is thrown here as
            // an exception, so no result array is returned in that case.
            object[] results = this.Invoke("GetSubjectBySubjectRef2", new object[] {
                        loginContextId,
                        subjectRef,
                        extSource,
                        populateSubjectExtSources});
            // Index 0 of the result array holds the operation's return value. This reference-type
            // cast passes a null element through unchanged, so callers must be ready for a null
            // SubjectDTO.
            return ((SubjectDTO)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking the caller and returns the IAsyncResult handle.
        /// The callback runs when the response has arrived, and asyncState is exposed unchanged as
        /// the handle's AsyncState so the callback can identify the call.
        /// </summary>
        public System.IAsyncResult BeginGetSubjectBySubjectRef2(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectBySubjectRef2", new object[] {
                        loginContextId,
                        subjectRef,
                        extSource,
                        populateSubjectExtSources}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the handle returned by BeginGetSubjectBySubjectRef2. EndInvoke waits if
        /// the request is still running and rethrows any transport or SOAP error here rather than
        /// inside the callback.
        /// </summary>
        public SubjectDTO EndGetSubjectBySubjectRef2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the userState overload with null. Handlers therefore cannot tell apart
        /// concurrent calls started through this overload by their UserState.
        /// </summary>
        public void GetSubjectBySubjectRef2Async(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources) {
            this.GetSubjectBySubjectRef2Async(loginContextId, subjectRef, extSource, populateSubjectExtSources, null);
        }
        
        public void GetSubjectBySubjectRef2Async(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources, object userState) {
            // The completion delegate is built on first use and then kept in the field. Later
            // calls reuse the same SendOrPostCallback instead of allocating a new one each time.
            if ((this.GetSubjectBySubjectRef2OperationCompleted == null)) {
                this.GetSubjectBySubjectRef2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectBySubjectRef2OperationCompleted);
            }
            // InvokeAsync returns at once. When the response arrives, the base class posts the
            // cached callback, normally on the synchronization context captured at this call. The
            // callback receives an InvokeCompletedEventArgs carrying the results, any error, the
            // cancel flag and the userState.
            this.InvokeAsync("GetSubjectBySubjectRef2", new object[] {
                        loginContextId,
                        subjectRef,
                        extSource,
                        populateSubjectExtSources}, this.GetSubjectBySubjectRef2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after an InvokeAsync started by the method above completes, success or failure; arg
        /// is the completion object the base class posts to the callback.
        /// </summary>
        private void OnGetSubjectBySubjectRef2OperationCompleted(object arg) {
            // If no handler is subscribed, the outcome, including any error, is dropped without
            // notice.
            if ((this.GetSubjectBySubjectRef2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Rewraps the raw Results array in this operation's own event args, passing the
                // error, cancel flag and userState along unchanged so subscribers see the full
                // outcome.
                this.GetSubjectBySubjectRef2Completed(this, new GetSubjectBySubjectRef2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectBySubjectExtSourceId", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubjectBySubjectExtSourceId(string loginContextId, int subjectExtSourceId) {
            // The int identifier is boxed into the argument array and written as an XML integer
            // element. The order, loginContextId then subjectExtSourceId, must stay aligned with
            // the method signature.
            object[] results = this.Invoke("GetSubjectBySubjectExtSourceId", new object[] {
                        loginContextId,
                        subjectExtSourceId});
            // Same rule as the other subject lookup: results[0] is the returned SubjectDTO or
            // null, and the cast does not check for null.
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubjectBySubjectExtSourceId(string loginContextId, int subjectExtSourceId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the lookup; pair every call with
            // EndGetSubjectBySubjectExtSourceId so the request is completed and any error is
            // observed.
            return this.BeginInvoke("GetSubjectBySubjectExtSourceId", new object[] {
                        loginContextId,
                        subjectExtSourceId}, callback, asyncState);
        }
        
        public SubjectDTO EndGetSubjectBySubjectExtSourceId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubjectBySubjectExtSourceIdAsync(string loginContextId, int subjectExtSourceId) {
            this.GetSubjectBySubjectExtSourceIdAsync(loginContextId, subjectExtSourceId, null);
        }
        
        public void GetSubjectBySubjectExtSourceIdAsync(string loginContextId, int subjectExtSourceId, object userState) {
            // Each operation keeps its own delegate field, so this lazy check creates and caches
            // only the callback for this operation.
            if ((this.GetSubjectBySubjectExtSourceIdOperationCompleted == null)) {
                this.GetSubjectBySubjectExtSourceIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectBySubjectExtSourceIdOperationCompleted);
            }
            this.InvokeAsync("GetSubjectBySubjectExtSourceId", new object[] {
                        loginContextId,
                        subjectExtSourceId}, this.GetSubjectBySubjectExtSourceIdOperationCompleted, userState);
        }
        
        private void OnGetSubjectBySubjectExtSourceIdOperationCompleted(object arg) {
            if ((this.GetSubjectBySubjectExtSourceIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Completion is reported through GetSubjectBySubjectExtSourceIdCompleted alone;
                // subscribers must read Error before trusting any result.
                this.GetSubjectBySubjectExtSourceIdCompleted(this, new GetSubjectBySubjectExtSourceIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectEditRoleByEditId", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditRoleDTO GetSubjectEditRoleByEditId(string loginContextId, int editId) {
            // Sends the login context and the editId as a two-element wrapped request; the
            // service's EditRoleDTO response comes back at index 0.
            object[] results = this.Invoke("GetSubjectEditRoleByEditId", new object[] {
                        loginContextId,
                        editId});
            // A null response element reaches the caller as a null EditRoleDTO, because the
            // reference cast accepts null.
            return ((EditRoleDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubjectEditRoleByEditId(string loginContextId, int editId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectEditRoleByEditId", new object[] {
                        loginContextId,
                        editId}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke both completes the asynchronous request and rethrows any failure, so skipping
        /// this call hides errors from the Begin path.
        /// </summary>
        public EditRoleDTO EndGetSubjectEditRoleByEditId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EditRoleDTO)(results[0]));
        }
        
        public void GetSubjectEditRoleByEditIdAsync(string loginContextId, int editId) {
            this.GetSubjectEditRoleByEditIdAsync(loginContextId, editId, null);
        }
        
        public void GetSubjectEditRoleByEditIdAsync(string loginContextId, int editId, object userState) {
            // Lazy creation means the first GetSubjectEditRoleByEditIdAsync call on a client
            // instance also sets up the callback that every later call reuses.
            if ((this.GetSubjectEditRoleByEditIdOperationCompleted == null)) {
                this.GetSubjectEditRoleByEditIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectEditRoleByEditIdOperationCompleted);
            }
            this.InvokeAsync("GetSubjectEditRoleByEditId", new object[] {
                        loginContextId,
                        editId}, this.GetSubjectEditRoleByEditIdOperationCompleted, userState);
        }
        
        private void OnGetSubjectEditRoleByEditIdOperationCompleted(object arg) {
            if ((this.GetSubjectEditRoleByEditIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Subscribers get the outcome wrapped in
                // GetSubjectEditRoleByEditIdCompletedEventArgs, built from the same four values
                // the base class reported.
                this.GetSubjectEditRoleByEditIdCompleted(this, new GetSubjectEditRoleByEditIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/FormatDateForDisplay", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FormatDateForDisplay(string loginContextId, System.DateTime date, bool showTime) {
            // The DateTime is serialized as an XML dateTime value and showTime as an XML boolean.
            // The formatting itself happens on the service, so the returned text depends on the
            // service and on the login context sent with it.
            object[] results = this.Invoke("FormatDateForDisplay", new object[] {
                        loginContextId,
                        date,
                        showTime});
            // Casting to string passes a null element through, so a missing value reaches the
            // caller as null rather than an empty string.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginFormatDateForDisplay(string loginContextId, System.DateTime date, bool showTime, System.AsyncCallback callback, object asyncState) {
            // Three arguments are packed in the same order as in the blocking call; the callback
            // and asyncState are kept out of the SOAP message.
            return this.BeginInvoke("FormatDateForDisplay", new object[] {
                        loginContextId,
                        date,
                        showTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the formatted string once the asynchronous request finishes; an error raised by
        /// the service appears as an exception thrown from here.
        /// </summary>
        public string EndFormatDateForDisplay(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void FormatDateForDisplayAsync(string loginContextId, System.DateTime date, bool showTime) {
            this.FormatDateForDisplayAsync(loginContextId, date, showTime, null);
        }
        
        public void FormatDateForDisplayAsync(string loginContextId, System.DateTime date, bool showTime, object userState) {
            // As with the other operations, the SendOrPostCallback is created once per client
            // instance and then reused by every FormatDateForDisplayAsync call.
            if ((this.FormatDateForDisplayOperationCompleted == null)) {
                this.FormatDateForDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFormatDateForDisplayOperationCompleted);
            }
            this.InvokeAsync("FormatDateForDisplay", new object[] {
                        loginContextId,
                        date,
                        showTime}, this.FormatDateForDisplayOperationCompleted, userState);
        }
        
        private void OnFormatDateForDisplayOperationCompleted(object arg) {
            if ((this.FormatDateForDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // FormatDateForDisplayCompletedEventArgs receives the raw Results array, so the
                // formatted string sits at its first element.
                this.FormatDateForDisplayCompleted(this, new FormatDateForDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveWorkgroupMember", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveWorkgroupMember(string loginContextId, WorkgroupMemberDTO ddto) {
            // The WorkgroupMemberDTO is serialized as one nested XML element inside the wrapper.
            // What reaches the service is whatever the XML serializer writes for the object's
            // public members.
            object[] results = this.Invoke("SaveWorkgroupMember", new object[] {
                        loginContextId,
                        ddto});
            // The unboxing cast to int needs results[0] to hold a boxed Int32. A null or a value
            // of another type there throws instead of returning a default.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveWorkgroupMember(string loginContextId, WorkgroupMemberDTO ddto, System.AsyncCallback callback, object asyncState) {
            // Starts the save without blocking; the int result is only available through
            // EndSaveWorkgroupMember on the returned handle.
            return this.BeginInvoke("SaveWorkgroupMember", new object[] {
                        loginContextId,
                        ddto}, callback, asyncState);
        }
        
        /// <summary>
        /// Performs the same unboxing as the blocking call, so the same type rule applies after the
        /// asynchronous request completes.
        /// </summary>
        public int EndSaveWorkgroupMember(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void SaveWorkgroupMemberAsync(string loginContextId, WorkgroupMemberDTO ddto) {
            this.SaveWorkgroupMemberAsync(loginContextId, ddto, null);
        }
        
        public void SaveWorkgroupMemberAsync(string loginContextId, WorkgroupMemberDTO ddto, object userState) {
            // The callback field is filled only when it is still null, so the first asynchronous
            // save on a client instance sets it up for all later ones.
            if ((this.SaveWorkgroupMemberOperationCompleted == null)) {
                this.SaveWorkgroupMemberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveWorkgroupMemberOperationCompleted);
            }
            this.InvokeAsync("SaveWorkgroupMember", new object[] {
                        loginContextId,
                        ddto}, this.SaveWorkgroupMemberOperationCompleted, userState);
        }
        
        private void OnSaveWorkgroupMemberOperationCompleted(object arg) {
            if ((this.SaveWorkgroupMemberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Subscribers receive the save's int result inside
                // SaveWorkgroupMemberCompletedEventArgs together with any error raised by the
                // request.
                this.SaveWorkgroupMemberCompleted(this, new SaveWorkgroupMemberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListFolders", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FolderDTO[] ListFolders(string loginContextId, int workgroupId, int folderId) {
            // Both workgroupId and folderId travel as integers in this order inside the wrapper.
            // The service alone decides how the pair selects the folders returned.
            object[] results = this.Invoke("ListFolders", new object[] {
                        loginContextId,
                        workgroupId,
                        folderId});
            // The result is cast to a FolderDTO array. Since a reference cast lets null through,
            // callers should handle a null array as well as an empty one.
            return ((FolderDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListFolders(string loginContextId, int workgroupId, int folderId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the folder listing; the asyncState object rides on the
            // returned handle for the callback to read.
            return this.BeginInvoke("ListFolders", new object[] {
                        loginContextId,
                        workgroupId,
                        folderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the listing begun by BeginListFolders and returns the array, or rethrows the
        /// error if the request failed.
        /// </summary>
        public FolderDTO[] EndListFolders(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FolderDTO[])(results[0]));
        }

        public void ListFoldersAsync(string loginContextId, int workgroupId, int folderId) {
            this.ListFoldersAsync(loginContextId, workgroupId, folderId, null);
        }
        
        public void ListFoldersAsync(string loginContextId, int workgroupId, int folderId, object userState) {
            // Creates the ListFolders completion callback on first use and caches it in its field
            // for all later ListFoldersAsync calls.
            if ((this.ListFoldersOperationCompleted == null)) {
                this.ListFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListFoldersOperationCompleted);
            }
            this.InvokeAsync("ListFolders", new object[] {
                        loginContextId,
                        workgroupId,
                        folderId}, this.ListFoldersOperationCompleted, userState);
        }
        
        private void OnListFoldersOperationCompleted(object arg) {
            if ((this.ListFoldersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // ListFoldersCompletedEventArgs wraps the raw results; when Error is set, the
                // results must not be relied on.
                this.ListFoldersCompleted(this, new ListFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetFolder", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FolderDTO GetFolder(string loginContextId, int folderId) {
            // Fetches a single folder by id. The one-element result array carries the FolderDTO,
            // or null if the service returned none.
            object[] results = this.Invoke("GetFolder", new object[] {
                        loginContextId,
                        folderId});
            return ((FolderDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetFolder(string loginContextId, int folderId, System.AsyncCallback callback, object asyncState) {
            // Begins the folder fetch; the request is finished and its result obtained only
            // through EndGetFolder.
            return this.BeginInvoke("GetFolder", new object[] {
                        loginContextId,
                        folderId}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke blocks until the request finishes when called before completion, so calling it
        /// on the starting thread turns the asynchronous call back into a blocking one.
        /// </summary>
        public FolderDTO EndGetFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FolderDTO)(results[0]));
        }
        
        public void GetFolderAsync(string loginContextId, int folderId) {
            this.GetFolderAsync(loginContextId, folderId, null);
        }
        
        public void GetFolderAsync(string loginContextId, int folderId, object userState) {
            // The callback is cached after the first GetFolderAsync call on this client, so later
            // calls reuse it.
            if ((this.GetFolderOperationCompleted == null)) {
                this.GetFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFolderOperationCompleted);
            }
            this.InvokeAsync("GetFolder", new object[] {
                        loginContextId,
                        folderId}, this.GetFolderOperationCompleted, userState);
        }
        
        private void OnGetFolderOperationCompleted(object arg) {
            if ((this.GetFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The folder result reaches subscribers through GetFolderCompletedEventArgs, built
                // from the base class's completion values.
                this.GetFolderCompleted(this, new GetFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetFolderPath", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FolderDTO[] GetFolderPath(string loginContextId, int folderId) {
            // Takes only a folder id and returns an array of FolderDTO. The order of elements in
            // the array is whatever the service sends, as the client does not reorder it.
            object[] results = this.Invoke("GetFolderPath", new object[] {
                        loginContextId,
                        folderId});
            // As with the other array results, a null cast result is possible and is not replaced
            // with an empty array.
            return ((FolderDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFolderPath(string loginContextId, int folderId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFolderPath", new object[] {
                        loginContextId,
                        folderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetFolderPath and returns the array of folders or rethrows the request's
        /// error.
        /// </summary>
        public FolderDTO[] EndGetFolderPath(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FolderDTO[])(results[0]));
        }
        
        public void GetFolderPathAsync(string loginContextId, int folderId) {
            this.GetFolderPathAsync(loginContextId, folderId, null);
        }
        
        public void GetFolderPathAsync(string loginContextId, int folderId, object userState) {
            // Lazy creation keeps one GetFolderPath callback per client instance.
            if ((this.GetFolderPathOperationCompleted == null)) {
                this.GetFolderPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFolderPathOperationCompleted);
            }
            this.InvokeAsync("GetFolderPath", new object[] {
                        loginContextId,
                        folderId}, this.GetFolderPathOperationCompleted, userState);
        }
        
        private void OnGetFolderPathOperationCompleted(object arg) {
            if ((this.GetFolderPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetFolderPathCompleted with the folder array still inside the raw
                // Results, wrapped in the typed event args.
                this.GetFolderPathCompleted(this, new GetFolderPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveFolder", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveFolder(string loginContextId, FolderDTO dto) {
            // The whole FolderDTO is serialized into the request. The int that comes back is
            // unboxed from results[0] on the next line.
            object[] results = this.Invoke("SaveFolder", new object[] {
                        loginContextId,
                        dto});
            // Unboxing to int requires a boxed Int32 at index 0; a null there throws rather than
            // giving zero.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveFolder(string loginContextId, FolderDTO dto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveFolder", new object[] {
                        loginContextId,
                        dto}, callback, asyncState);
        }
        
        /// <summary>
        /// Applies the same unboxing after the asynchronous save completes; errors from the request
        /// are rethrown by EndInvoke first.
        /// </summary>
        public int EndSaveFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void SaveFolderAsync(string loginContextId, FolderDTO dto) {
            this.SaveFolderAsync(loginContextId, dto, null);
        }
        
        public void SaveFolderAsync(string loginContextId, FolderDTO dto, object userState) {
            // Caches the SaveFolder completion callback on first use so repeated asynchronous
            // saves share it.
            if ((this.SaveFolderOperationCompleted == null)) {
                this.SaveFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveFolderOperationCompleted);
            }
            this.InvokeAsync("SaveFolder", new object[] {
                        loginContextId,
                        dto}, this.SaveFolderOperationCompleted, userState);
        }
        
        private void OnSaveFolderOperationCompleted(object arg) {
            if ((this.SaveFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw results, error, cancel flag and userState into
                // SaveFolderCompletedEventArgs for subscribers.
                this.SaveFolderCompleted(this, new SaveFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteFolder", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFolder(string loginContextId, int folderId) {
            // The returned array is not read because the operation declares no result. Returning
            // without an exception is the only sign that the call succeeded.
            this.Invoke("DeleteFolder", new object[] {
                        loginContextId,
                        folderId});
        }
        
        public System.IAsyncResult BeginDeleteFolder(string loginContextId, int folderId, System.AsyncCallback callback, object asyncState) {
            // Begins the delete; the call must still be finished with EndDeleteFolder.
            return this.BeginInvoke("DeleteFolder", new object[] {
                        loginContextId,
                        folderId}, callback, asyncState);
        }
        
        public void EndDeleteFolder(System.IAsyncResult asyncResult) {
            // Nothing is returned, but EndInvoke is still needed to complete the request and to
            // rethrow any error the service reported.
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteFolderAsync(string loginContextId, int folderId) {
            this.DeleteFolderAsync(loginContextId, folderId, null);
        }
        
        public void DeleteFolderAsync(string loginContextId, int folderId, object userState) {
            // Sets up the DeleteFolder callback once per client instance, like the other
            // asynchronous operations.
            if ((this.DeleteFolderOperationCompleted == null)) {
                this.DeleteFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteFolderOperationCompleted);
            }
            this.InvokeAsync("DeleteFolder", new object[] {
                        loginContextId,
                        folderId}, this.DeleteFolderOperationCompleted, userState);
        }
        
        private void OnDeleteFolderOperationCompleted(object arg) {
            if ((this.DeleteFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Uses the plain AsyncCompletedEventArgs because there is no result to expose, so
                // only Error, Cancelled and UserState reach subscribers.
                this.DeleteFolderCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveReview(string loginContextId, ReviewDTO dto) {
            // The ReviewDTO is sent as one serialized element alongside the login context. The int
            // answer is unboxed from index 0 on the next line.
            object[] results = this.Invoke("SaveReview", new object[] {
                        loginContextId,
                        dto});
            // Like the other save calls, this unboxing cast throws if the first result element is
            // null or not an Int32.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveReview(string loginContextId, ReviewDTO dto, System.AsyncCallback callback, object asyncState) {
            // Starts the review save without blocking; the returned handle must later be passed to
            // EndSaveReview.
            return this.BeginInvoke("SaveReview", new object[] {
                        loginContextId,
                        dto}, callback, asyncState);
        }
        
        public int EndSaveReview(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the int once EndInvoke has completed the request and raised any pending
            // error.
            return ((int)(results[0]));
        }
        
        public void SaveReviewAsync(string loginContextId, ReviewDTO dto) {
            this.SaveReviewAsync(loginContextId, dto, null);
        }
        
        public void SaveReviewAsync(string loginContextId, ReviewDTO dto, object userState) {
            // The SaveReview callback is created on first use and cached in its field for all
            // later asynchronous saves.
            if ((this.SaveReviewOperationCompleted == null)) {
                this.SaveReviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveReviewOperationCompleted);
            }
            this.InvokeAsync("SaveReview", new object[] {
                        loginContextId,
                        dto}, this.SaveReviewOperationCompleted, userState);
        }
        
        private void OnSaveReviewOperationCompleted(object arg) {
            if ((this.SaveReviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the save's outcome to SaveReviewCompleted subscribers through
                // SaveReviewCompletedEventArgs.
                this.SaveReviewCompleted(this, new SaveReviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSearchReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDTO GetSearchReview(string loginContextId, int reviewId, int workgroupId) {
            // reviewId comes before workgroupId in the array, matching the parameter order from
            // which the wrapped request is built. Swapping them would send each value under the
            // wrong element.
            object[] results = this.Invoke("GetSearchReview", new object[] {
                        loginContextId,
                        reviewId,
                        workgroupId});
            // Returns the ReviewDTO from index 0, or null if the service sent none.
            return ((ReviewDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSearchReview(string loginContextId, int reviewId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSearchReview", new object[] {
                        loginContextId,
                        reviewId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetSearchReview and returns the review, rethrowing the request's error if
        /// there was one.
        /// </summary>
        public ReviewDTO EndGetSearchReview(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDTO)(results[0]));
        }
        
        public void GetSearchReviewAsync(string loginContextId, int reviewId, int workgroupId) {
            this.GetSearchReviewAsync(loginContextId, reviewId, workgroupId, null);
        }
        
        public void GetSearchReviewAsync(string loginContextId, int reviewId, int workgroupId, object userState) {
            // Caches the GetSearchReview callback the first time GetSearchReviewAsync runs on this
            // client.
            if ((this.GetSearchReviewOperationCompleted == null)) {
                this.GetSearchReviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSearchReviewOperationCompleted);
            }
            this.InvokeAsync("GetSearchReview", new object[] {
                        loginContextId,
                        reviewId,
                        workgroupId}, this.GetSearchReviewOperationCompleted, userState);
        }
        
        private void OnGetSearchReviewOperationCompleted(object arg) {
            if ((this.GetSearchReviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion values in GetSearchReviewCompletedEventArgs before
                // raising the event.
                this.GetSearchReviewCompleted(this, new GetSearchReviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDTO GetReview(string loginContextId, int reviewId) {
            // Sends only the login context and reviewId, unlike GetSearchReview, which also sends
            // a workgroupId.
            object[] results = this.Invoke("GetReview", new object[] {
                        loginContextId,
                        reviewId});
            return ((ReviewDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetReview(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReview", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the review fetched by BeginGetReview once the request is complete, or rethrows
        /// its failure.
        /// </summary>
        public ReviewDTO EndGetReview(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDTO)(results[0]));
        }
        
        public void GetReviewAsync(string loginContextId, int reviewId) {
            this.GetReviewAsync(loginContextId, reviewId, null);
        }
        
        public void GetReviewAsync(string loginContextId, int reviewId, object userState) {
            // The GetReview callback is built once per client instance and then reused.
            if ((this.GetReviewOperationCompleted == null)) {
                this.GetReviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReviewOperationCompleted);
            }
            this.InvokeAsync("GetReview", new object[] {
                        loginContextId,
                        reviewId}, this.GetReviewOperationCompleted, userState);
        }
        
        private void OnGetReviewOperationCompleted(object arg) {
            if ((this.GetReviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetReviewCompleted with typed event args built from the base class's
                // completion values.
                this.GetReviewCompleted(this, new GetReviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListReviews", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDTO[] ListReviews(string loginContextId, ListReviewDTO listReviewDto) {
            // The filter criteria travel as one serialized ListReviewDTO object rather than as
            // separate parameters, so adding a criterion changes only the DTO, not this signature.
            object[] results = this.Invoke("ListReviews", new object[] {
                        loginContextId,
                        listReviewDto});
            // The cast can yield a null array as well as an empty one, since null passes through a
            // reference cast.
            return ((ReviewDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListReviews(string loginContextId, ListReviewDTO listReviewDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListReviews", new object[] {
                        loginContextId,
                        listReviewDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginListReviews and returns the review array, or rethrows the request's
        /// error.
        /// </summary>
        public ReviewDTO[] EndListReviews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDTO[])(results[0]));
        }
        
        public void ListReviewsAsync(string loginContextId, ListReviewDTO listReviewDto) {
            this.ListReviewsAsync(loginContextId, listReviewDto, null);
        }
        
        public void ListReviewsAsync(string loginContextId, ListReviewDTO listReviewDto, object userState) {
            // Lazily creates and caches the ListReviews callback, as the other asynchronous
            // operations do.
            if ((this.ListReviewsOperationCompleted == null)) {
                this.ListReviewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListReviewsOperationCompleted);
            }
            this.InvokeAsync("ListReviews", new object[] {
                        loginContextId,
                        listReviewDto}, this.ListReviewsOperationCompleted, userState);
        }
        
        private void OnListReviewsOperationCompleted(object arg) {
            if ((this.ListReviewsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Delivers the listing to subscribers through ListReviewsCompletedEventArgs built
                // from the raw results and status.
                this.ListReviewsCompleted(this, new ListReviewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListChildReviews", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDTO[] ListChildReviews(string loginContextId, int reviewId, bool includeDeleted) {
            // includeDeleted is sent as an XML boolean after reviewId. The service applies it, and
            // the client does no filtering of the returned array.
            object[] results = this.Invoke("ListChildReviews", new object[] {
                        loginContextId,
                        reviewId,
                        includeDeleted});
            // As with the other list calls, the returned ReviewDTO array may be null and is passed
            // to the caller unchanged.
            return ((ReviewDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListChildReviews(string loginContextId, int reviewId, bool includeDeleted, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListChildReviews", new object[] {
                        loginContextId,
                        reviewId,
                        includeDeleted}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes BeginListChildReviews and returns the child review array, or rethrows the
        /// request's error.
        /// </summary>
        public ReviewDTO[] EndListChildReviews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDTO[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState to the overload that accepts one, so calls started this
        /// way cannot be told apart by UserState in completion handlers.
        /// </summary>
        public void ListChildReviewsAsync(string loginContextId, int reviewId, bool includeDeleted) {
            this.ListChildReviewsAsync(loginContextId, reviewId, includeDeleted, null);
        }
    }
}
