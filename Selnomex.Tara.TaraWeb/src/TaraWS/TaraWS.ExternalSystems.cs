/*
 * Client-side methods that call remote SOAP operations to look up subjects and users in external
 * sources, log a system administrator into and out of an external system, search external groups
 * and their members, fetch a file-selection popup URL and document-type mappings, and check
 * product licences. Each operation has a blocking form over Invoke and an event-based ...Async
 * pair over InvokeAsync; most also have a Begin/End pair over BeginInvoke and EndInvoke. The
 * event-based calls complete through a SendOrPostCallback that is created on first use and cached,
 * then through a private On...OperationCompleted handler that raises a public ...Completed event.
 * Every form passes the blocking method's name as a string, so the base class reads the SOAP
 * metadata from that method's attribute and parameter list. The argument arrays must therefore
 * match that method's parameter order. Most operations take a loginContextId first and an
 * extSource second, while the root licence checks take only an accessKey.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Document/literal wrapped binding: the request body is one element named after the
        /// operation in the request namespace, and each parameter becomes a child element named
        /// after that parameter, so renaming a parameter changes the message on the wire. The first
        /// string is the SOAP action the server dispatches on.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListSubjectsByExtSource", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO[] ListSubjectsByExtSource(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId) {
            // Invoke serializes this array by position against the parameters of the method whose
            // name is passed, sends the request and blocks until the reply arrives. A SOAP fault
            // or transport failure is thrown as an exception. If userName and fullName were
            // swapped here, each value would go out under the other's element name.
            object[] results = this.Invoke("ListSubjectsByExtSource", new object[] {
                        loginContextId,
                        extSource,
                        emailAddress,
                        userName,
                        fullName,
                        externalId});
            // Index 0 holds the deserialized return element. Out or ref parameters would follow
            // it, and this operation has none. The cast matches the declared return type, which
            // the serializer used to read the reply.
            return ((SubjectDTO[])(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns the IAsyncResult that must later be
        /// handed to EndListSubjectsByExtSource. The callback, if given, runs when the reply is in,
        /// and asyncState is carried unchanged on the returned result.
        /// </summary>
        public System.IAsyncResult BeginListSubjectsByExtSource(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId, System.AsyncCallback callback, object asyncState) {
            // The blocking method's name is passed so the request is built from that method's
            // attribute and parameter metadata, exactly as in the synchronous call.
            return this.BeginInvoke("ListSubjectsByExtSource", new object[] {
                        loginContextId,
                        extSource,
                        emailAddress,
                        userName,
                        fullName,
                        externalId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginListSubjectsByExtSource. It blocks if the reply has not
        /// arrived yet, and any fault or transport error from the call is thrown here rather than
        /// at Begin.
        /// </summary>
        public SubjectDTO[] EndListSubjectsByExtSource(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same unpacking as the blocking call: the return value is the first entry of the
            // results array.
            return ((SubjectDTO[])(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes null as the user state. With null, concurrent calls
        /// cannot be told apart by state in the completed event, so callers running several
        /// requests at once should use the overload below.
        /// </summary>
        public void ListSubjectsByExtSourceAsync(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId) {
            this.ListSubjectsByExtSourceAsync(loginContextId, extSource, emailAddress, userName, fullName, externalId, null);
        }
        
        /// <summary>
        /// Returns at once, and the outcome arrives through ListSubjectsByExtSourceCompleted.
        /// userState is echoed back in the event arguments so overlapping calls can be matched to
        /// their own results.
        /// </summary>
        public void ListSubjectsByExtSourceAsync(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId, object userState) {
            // The completion delegate is built on first use and stored on the instance, so later
            // calls reuse the same SendOrPostCallback instead of creating one per request.
            if ((this.ListSubjectsByExtSourceOperationCompleted == null)) {
                this.ListSubjectsByExtSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListSubjectsByExtSourceOperationCompleted);
            }
            // InvokeAsync posts the completion through the synchronization context captured when
            // this call starts. In a UI or ASP.NET context, the handler below therefore runs on
            // that context rather than on an arbitrary thread.
            this.InvokeAsync("ListSubjectsByExtSource", new object[] {
                        loginContextId,
                        extSource,
                        emailAddress,
                        userName,
                        fullName,
                        externalId}, this.ListSubjectsByExtSourceOperationCompleted, userState);
        }

        /// <summary>
        /// Runs for each asynchronous completion of this operation, whether it succeeded, failed or
        /// was cancelled. If no handler is subscribed, the outcome is dropped, including any error.
        /// </summary>
        private void OnListSubjectsByExtSourceOperationCompleted(object arg) {
            if ((this.ListSubjectsByExtSourceCompleted != null)) {
                // The argument posted by InvokeAsync is an InvokeCompletedEventArgs, which is why
                // this cast is made. It carries the raw results array along with the error,
                // cancellation flag and user state.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results in the typed event arguments. Error, Cancelled and
                // UserState pass through unchanged so handlers can check them before reading the
                // result.
                this.ListSubjectsByExtSourceCompleted(this, new ListSubjectsByExtSourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same wrapped literal binding as above, with three parameters sent as three child
        /// elements in declaration order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetExternalUser", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExternalUserDTO GetExternalUser(string loginContextId, string extSource, string extRef) {
            // Blocking call for a single external user. extSource and extRef are sent exactly as
            // given, with no local checks, so an empty or unknown reference is judged by the
            // server.
            object[] results = this.Invoke("GetExternalUser", new object[] {
                        loginContextId,
                        extSource,
                        extRef});
            // The single return value sits at index 0 and is cast to the declared ExternalUserDTO.
            return ((ExternalUserDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of GetExternalUser. The returned IAsyncResult must be passed to
        /// EndGetExternalUser to obtain the user or the error.
        /// </summary>
        public System.IAsyncResult BeginGetExternalUser(string loginContextId, string extSource, string extRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalUser", new object[] {
                        loginContextId,
                        extSource,
                        extRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the started call finishes. Any fault raised by the service surfaces here as
        /// an exception.
        /// </summary>
        public ExternalUserDTO EndGetExternalUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ExternalUserDTO)(results[0]));
        }
        
        /// <summary>
        /// Overload without user state. It forwards null, so completions of overlapping calls carry
        /// no distinguishing state.
        /// </summary>
        public void GetExternalUserAsync(string loginContextId, string extSource, string extRef) {
            this.GetExternalUserAsync(loginContextId, extSource, extRef, null);
        }
        
        public void GetExternalUserAsync(string loginContextId, string extSource, string extRef, object userState) {
            // Lazily creates and caches the completion delegate, as in the other Async methods, so
            // repeated calls share one delegate.
            if ((this.GetExternalUserOperationCompleted == null)) {
                this.GetExternalUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetExternalUserOperationCompleted);
            }
            // The result is delivered only through GetExternalUserCompleted. Nothing is returned
            // to the caller of this method.
            this.InvokeAsync("GetExternalUser", new object[] {
                        loginContextId,
                        extSource,
                        extRef}, this.GetExternalUserOperationCompleted, userState);
        }

        /// <summary>
        /// Translates the raw completion into the typed GetExternalUserCompleted event, and does
        /// nothing when no handler is attached.
        /// </summary>
        private void OnGetExternalUserOperationCompleted(object arg) {
            if ((this.GetExternalUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed arguments receive the whole results array, and Error and Cancelled are
                // passed along so a handler can detect failure before reading the user.
                this.GetExternalUserCompleted(this, new GetExternalUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The session object returned by this operation is what LogoutSysadminFromExternalSystem
        /// takes back, so a caller keeps it between the two calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/LoginSysadminIntoExternalSystem", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AbstractExternalSessionData LoginSysadminIntoExternalSystem(string loginContextId, string extSource) {
            // Only the login context and the external source name are sent. No credentials appear
            // in this request.
            object[] results = this.Invoke("LoginSysadminIntoExternalSystem", new object[] {
                        loginContextId,
                        extSource});
            // The declared type is abstract, so the object returned is an instance of some derived
            // type chosen by the serializer from the reply. Callers that need the specific data
            // must test its runtime type.
            return ((AbstractExternalSessionData)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the login. The session only becomes available from
        /// EndLoginSysadminIntoExternalSystem.
        /// </summary>
        public System.IAsyncResult BeginLoginSysadminIntoExternalSystem(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoginSysadminIntoExternalSystem", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the login started by BeginLoginSysadminIntoExternalSystem. A failed login
        /// surfaces here as an exception rather than as a null session.
        /// </summary>
        public AbstractExternalSessionData EndLoginSysadminIntoExternalSystem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AbstractExternalSessionData)(results[0]));
        }
        
        public void LoginSysadminIntoExternalSystemAsync(string loginContextId, string extSource) {
            this.LoginSysadminIntoExternalSystemAsync(loginContextId, extSource, null);
        }
        
        /// <summary>
        /// Event-based login. The session object reaches the caller only through
        /// LoginSysadminIntoExternalSystemCompleted.
        /// </summary>
        public void LoginSysadminIntoExternalSystemAsync(string loginContextId, string extSource, object userState) {
            if ((this.LoginSysadminIntoExternalSystemOperationCompleted == null)) {
                this.LoginSysadminIntoExternalSystemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginSysadminIntoExternalSystemOperationCompleted);
            }
            this.InvokeAsync("LoginSysadminIntoExternalSystem", new object[] {
                        loginContextId,
                        extSource}, this.LoginSysadminIntoExternalSystemOperationCompleted, userState);
        }

        /// <summary>
        /// Raises the typed completion event carrying the session, only when a handler is attached.
        /// </summary>
        private void OnLoginSysadminIntoExternalSystemOperationCompleted(object arg) {
            if ((this.LoginSysadminIntoExternalSystemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginSysadminIntoExternalSystemCompleted(this, new LoginSysadminIntoExternalSystemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/LogoutSysadminFromExternalSystem", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogoutSysadminFromExternalSystem(string loginContextId, string extSource, AbstractExternalSessionData externalSession) {
            // This operation has no return value, so Invoke's results array is discarded and
            // success is signalled only by the absence of an exception. externalSession is
            // serialized into the request alongside the two strings, as whatever derived type it
            // actually is.
            this.Invoke("LogoutSysadminFromExternalSystem", new object[] {
                        loginContextId,
                        extSource,
                        externalSession});
        }
        
        /// <summary>
        /// Non-blocking logout. EndLogoutSysadminFromExternalSystem must still be called to learn
        /// whether it failed.
        /// </summary>
        public System.IAsyncResult BeginLogoutSysadminFromExternalSystem(string loginContextId, string extSource, AbstractExternalSessionData externalSession, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogoutSysadminFromExternalSystem", new object[] {
                        loginContextId,
                        extSource,
                        externalSession}, callback, asyncState);
        }
        
        /// <summary>
        /// Nothing is returned, but EndInvoke is still needed to finish the call and rethrow any
        /// fault from the service.
        /// </summary>
        public void EndLogoutSysadminFromExternalSystem(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void LogoutSysadminFromExternalSystemAsync(string loginContextId, string extSource, AbstractExternalSessionData externalSession) {
            this.LogoutSysadminFromExternalSystemAsync(loginContextId, extSource, externalSession, null);
        }
        
        /// <summary>
        /// Event-based logout. Completion is reported through
        /// LogoutSysadminFromExternalSystemCompleted, which carries no result.
        /// </summary>
        public void LogoutSysadminFromExternalSystemAsync(string loginContextId, string extSource, AbstractExternalSessionData externalSession, object userState) {
            if ((this.LogoutSysadminFromExternalSystemOperationCompleted == null)) {
                this.LogoutSysadminFromExternalSystemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogoutSysadminFromExternalSystemOperationCompleted);
            }
            this.InvokeAsync("LogoutSysadminFromExternalSystem", new object[] {
                        loginContextId,
                        extSource,
                        externalSession}, this.LogoutSysadminFromExternalSystemOperationCompleted, userState);
        }

        private void OnLogoutSysadminFromExternalSystemOperationCompleted(object arg) {
            if ((this.LogoutSysadminFromExternalSystemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Because the operation has no result, the plain AsyncCompletedEventArgs is used
                // and invokeArgs.Results is dropped. Handlers can only inspect Error, Cancelled
                // and UserState.
                this.LogoutSysadminFromExternalSystemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wrapped literal binding for the group search. groupName is sent as its own child element
        /// after the source.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/FindExternalGroups", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExternalGroupDTO[] FindExternalGroups(string loginContextId, string extSource, string groupName) {
            // groupName is passed through unchanged. Any wildcard or matching rules are applied by
            // the service, not here.
            object[] results = this.Invoke("FindExternalGroups", new object[] {
                        loginContextId,
                        extSource,
                        groupName});
            // The reply is read as an array of ExternalGroupDTO, one element per group the service
            // returns.
            return ((ExternalGroupDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginFindExternalGroups(string loginContextId, string extSource, string groupName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FindExternalGroups", new object[] {
                        loginContextId,
                        extSource,
                        groupName}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the group search. Faults raised by the service are thrown here.
        /// </summary>
        public ExternalGroupDTO[] EndFindExternalGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ExternalGroupDTO[])(results[0]));
        }
        
        public void FindExternalGroupsAsync(string loginContextId, string extSource, string groupName) {
            this.FindExternalGroupsAsync(loginContextId, extSource, groupName, null);
        }
        
        /// <summary>
        /// Event-based group search, delivering the array through FindExternalGroupsCompleted
        /// together with the caller's userState.
        /// </summary>
        public void FindExternalGroupsAsync(string loginContextId, string extSource, string groupName, object userState) {
            if ((this.FindExternalGroupsOperationCompleted == null)) {
                this.FindExternalGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindExternalGroupsOperationCompleted);
            }
            this.InvokeAsync("FindExternalGroups", new object[] {
                        loginContextId,
                        extSource,
                        groupName}, this.FindExternalGroupsOperationCompleted, userState);
        }

        private void OnFindExternalGroupsOperationCompleted(object arg) {
            if ((this.FindExternalGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw results on. The typed event arguments expose index 0 as the group
                // array.
                this.FindExternalGroupsCompleted(this, new FindExternalGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The extRefs parameter is a string array, and the serializer writes it as a list of child
        /// elements under the extRefs element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ExternalGroupMembers", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SyncDataDTO ExternalGroupMembers(string loginContextId, string extSource, string[] extRefs) {
            // All references go in one request. The reply is a single SyncDataDTO for the whole
            // set, not one result per reference.
            object[] results = this.Invoke("ExternalGroupMembers", new object[] {
                        loginContextId,
                        extSource,
                        extRefs});
            // The combined membership data is the only return value, found at index 0.
            return ((SyncDataDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginExternalGroupMembers(string loginContextId, string extSource, string[] extRefs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExternalGroupMembers", new object[] {
                        loginContextId,
                        extSource,
                        extRefs}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the membership request started by BeginExternalGroupMembers and returns the
        /// combined data or throws the service's fault.
        /// </summary>
        public SyncDataDTO EndExternalGroupMembers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SyncDataDTO)(results[0]));
        }
        
        public void ExternalGroupMembersAsync(string loginContextId, string extSource, string[] extRefs) {
            this.ExternalGroupMembersAsync(loginContextId, extSource, extRefs, null);
        }
        
        /// <summary>
        /// Event-based membership request. The array passed in is placed in the request as it is
        /// when InvokeAsync is called.
        /// </summary>
        public void ExternalGroupMembersAsync(string loginContextId, string extSource, string[] extRefs, object userState) {
            if ((this.ExternalGroupMembersOperationCompleted == null)) {
                this.ExternalGroupMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExternalGroupMembersOperationCompleted);
            }
            this.InvokeAsync("ExternalGroupMembers", new object[] {
                        loginContextId,
                        extSource,
                        extRefs}, this.ExternalGroupMembersOperationCompleted, userState);
        }

        private void OnExternalGroupMembersOperationCompleted(object arg) {
            if ((this.ExternalGroupMembersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed arguments wrap the raw results so handlers get the SyncDataDTO after
                // checking Error and Cancelled.
                this.ExternalGroupMembersCompleted(this, new ExternalGroupMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetExternalFileSelectionPopupURL", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetExternalFileSelectionPopupURL(string loginContextId, string extSource) {
            // Asks the service for a popup address for the given source. No other input is sent.
            object[] results = this.Invoke("GetExternalFileSelectionPopupURL", new object[] {
                        loginContextId,
                        extSource});
            // The URL comes back as a plain string, and nothing here parses or validates it.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetExternalFileSelectionPopupURL(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalFileSelectionPopupURL", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the popup URL request and returns the string, or throws the service's fault.
        /// </summary>
        public string EndGetExternalFileSelectionPopupURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetExternalFileSelectionPopupURLAsync(string loginContextId, string extSource) {
            this.GetExternalFileSelectionPopupURLAsync(loginContextId, extSource, null);
        }
        
        /// <summary>
        /// Event-based popup URL request, reported through
        /// GetExternalFileSelectionPopupURLCompleted.
        /// </summary>
        public void GetExternalFileSelectionPopupURLAsync(string loginContextId, string extSource, object userState) {
            if ((this.GetExternalFileSelectionPopupURLOperationCompleted == null)) {
                this.GetExternalFileSelectionPopupURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetExternalFileSelectionPopupURLOperationCompleted);
            }
            this.InvokeAsync("GetExternalFileSelectionPopupURL", new object[] {
                        loginContextId,
                        extSource}, this.GetExternalFileSelectionPopupURLOperationCompleted, userState);
        }

        private void OnGetExternalFileSelectionPopupURLOperationCompleted(object arg) {
            if ((this.GetExternalFileSelectionPopupURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw results to the typed event arguments, which expose the URL
                // string.
                this.GetExternalFileSelectionPopupURLCompleted(this, new GetExternalFileSelectionPopupURLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetDocTypeMapping", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocTypeMapping(string loginContextId, string extSource, string docType, string fileName) {
            // Four arguments in the order login context, source, document type and file name. Both
            // mapping inputs are sent unchanged, so any normalisation of file names or type names
            // happens on the server.
            object[] results = this.Invoke("GetDocTypeMapping", new object[] {
                        loginContextId,
                        extSource,
                        docType,
                        fileName});
            // The mapped value comes back as a string at index 0.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDocTypeMapping(string loginContextId, string extSource, string docType, string fileName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocTypeMapping", new object[] {
                        loginContextId,
                        extSource,
                        docType,
                        fileName}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a GetDocTypeMapping call started with BeginGetDocTypeMapping.
        /// </summary>
        public string EndGetDocTypeMapping(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetDocTypeMappingAsync(string loginContextId, string extSource, string docType, string fileName) {
            this.GetDocTypeMappingAsync(loginContextId, extSource, docType, fileName, null);
        }
        
        /// <summary>
        /// Event-based mapping lookup. userState lets a caller that starts several lookups match
        /// each completion to its file.
        /// </summary>
        public void GetDocTypeMappingAsync(string loginContextId, string extSource, string docType, string fileName, object userState) {
            if ((this.GetDocTypeMappingOperationCompleted == null)) {
                this.GetDocTypeMappingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocTypeMappingOperationCompleted);
            }
            this.InvokeAsync("GetDocTypeMapping", new object[] {
                        loginContextId,
                        extSource,
                        docType,
                        fileName}, this.GetDocTypeMappingOperationCompleted, userState);
        }

        private void OnGetDocTypeMappingOperationCompleted(object arg) {
            if ((this.GetDocTypeMappingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the completion in GetDocTypeMappingCompletedEventArgs so handlers receive
                // the mapped string.
                this.GetDocTypeMappingCompleted(this, new GetDocTypeMappingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForRoot", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsPleaseComposeLicensedForRoot(string accessKey) {
            // Unlike most calls here, this one takes only an access key and no login context or
            // external source.
            object[] results = this.Invoke("IsPleaseComposeLicensedForRoot", new object[] {
                        accessKey});
            // The boolean return element is unboxed directly from index 0 of the results.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsPleaseComposeLicensedForRoot(string accessKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsPleaseComposeLicensedForRoot", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the root licence check and returns the flag, or throws if the call failed.
        /// </summary>
        public bool EndIsPleaseComposeLicensedForRoot(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsPleaseComposeLicensedForRootAsync(string accessKey) {
            this.IsPleaseComposeLicensedForRootAsync(accessKey, null);
        }
        
        /// <summary>
        /// Event-based root licence check, reported through
        /// IsPleaseComposeLicensedForRootCompleted.
        /// </summary>
        public void IsPleaseComposeLicensedForRootAsync(string accessKey, object userState) {
            if ((this.IsPleaseComposeLicensedForRootOperationCompleted == null)) {
                this.IsPleaseComposeLicensedForRootOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPleaseComposeLicensedForRootOperationCompleted);
            }
            this.InvokeAsync("IsPleaseComposeLicensedForRoot", new object[] {
                        accessKey}, this.IsPleaseComposeLicensedForRootOperationCompleted, userState);
        }

        private void OnIsPleaseComposeLicensedForRootOperationCompleted(object arg) {
            if ((this.IsPleaseComposeLicensedForRootCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Typed arguments expose the flag, and a handler must check Error first because a
                // failed call has no valid flag.
                this.IsPleaseComposeLicensedForRootCompleted(this, new IsPleaseComposeLicensedForRootCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForCurrentUser", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsPleaseComposeLicensedForCurrentUser(string loginContextId) {
            // Checks the licence for whoever the login context identifies, so the only argument is
            // loginContextId.
            object[] results = this.Invoke("IsPleaseComposeLicensedForCurrentUser", new object[] {
                        loginContextId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsPleaseComposeLicensedForCurrentUser(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsPleaseComposeLicensedForCurrentUser", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the current-user licence check started with
        /// BeginIsPleaseComposeLicensedForCurrentUser.
        /// </summary>
        public bool EndIsPleaseComposeLicensedForCurrentUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsPleaseComposeLicensedForCurrentUserAsync(string loginContextId) {
            this.IsPleaseComposeLicensedForCurrentUserAsync(loginContextId, null);
        }
        
        /// <summary>
        /// Event-based current-user licence check, delivering the flag through its completed event.
        /// </summary>
        public void IsPleaseComposeLicensedForCurrentUserAsync(string loginContextId, object userState) {
            if ((this.IsPleaseComposeLicensedForCurrentUserOperationCompleted == null)) {
                this.IsPleaseComposeLicensedForCurrentUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPleaseComposeLicensedForCurrentUserOperationCompleted);
            }
            this.InvokeAsync("IsPleaseComposeLicensedForCurrentUser", new object[] {
                        loginContextId}, this.IsPleaseComposeLicensedForCurrentUserOperationCompleted, userState);
        }

        private void OnIsPleaseComposeLicensedForCurrentUserOperationCompleted(object arg) {
            if ((this.IsPleaseComposeLicensedForCurrentUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsPleaseComposeLicensedForCurrentUserCompleted(this, new IsPleaseComposeLicensedForCurrentUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForUser", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsPleaseComposeLicensedForUser(string loginContextId, int subjectId) {
            // subjectId is an int boxed into the argument array and serialized as an integer
            // element. No range check is made locally.
            object[] results = this.Invoke("IsPleaseComposeLicensedForUser", new object[] {
                        loginContextId,
                        subjectId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsPleaseComposeLicensedForUser(string loginContextId, int subjectId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsPleaseComposeLicensedForUser", new object[] {
                        loginContextId,
                        subjectId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the per-user licence check and returns the flag from index 0.
        /// </summary>
        public bool EndIsPleaseComposeLicensedForUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsPleaseComposeLicensedForUserAsync(string loginContextId, int subjectId) {
            this.IsPleaseComposeLicensedForUserAsync(loginContextId, subjectId, null);
        }
        
        /// <summary>
        /// Event-based per-user licence check. userState can carry the subject so the handler knows
        /// which user the flag belongs to.
        /// </summary>
        public void IsPleaseComposeLicensedForUserAsync(string loginContextId, int subjectId, object userState) {
            if ((this.IsPleaseComposeLicensedForUserOperationCompleted == null)) {
                this.IsPleaseComposeLicensedForUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPleaseComposeLicensedForUserOperationCompleted);
            }
            this.InvokeAsync("IsPleaseComposeLicensedForUser", new object[] {
                        loginContextId,
                        subjectId}, this.IsPleaseComposeLicensedForUserOperationCompleted, userState);
        }

        private void OnIsPleaseComposeLicensedForUserOperationCompleted(object arg) {
            if ((this.IsPleaseComposeLicensedForUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsPleaseComposeLicensedForUserCompleted(this, new IsPleaseComposeLicensedForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsPleaseComposeLicensedForWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsPleaseComposeLicensedForWorkgroup(string loginContextId, int workgroupId) {
            // Same shape as the per-user check, but with an int workgroupId sent after the login
            // context.
            object[] results = this.Invoke("IsPleaseComposeLicensedForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsPleaseComposeLicensedForWorkgroup(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsPleaseComposeLicensedForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the per-workgroup licence check and returns its flag.
        /// </summary>
        public bool EndIsPleaseComposeLicensedForWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsPleaseComposeLicensedForWorkgroupAsync(string loginContextId, int workgroupId) {
            this.IsPleaseComposeLicensedForWorkgroupAsync(loginContextId, workgroupId, null);
        }
        
        /// <summary>
        /// Event-based per-workgroup licence check, reported through
        /// IsPleaseComposeLicensedForWorkgroupCompleted.
        /// </summary>
        public void IsPleaseComposeLicensedForWorkgroupAsync(string loginContextId, int workgroupId, object userState) {
            if ((this.IsPleaseComposeLicensedForWorkgroupOperationCompleted == null)) {
                this.IsPleaseComposeLicensedForWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPleaseComposeLicensedForWorkgroupOperationCompleted);
            }
            this.InvokeAsync("IsPleaseComposeLicensedForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, this.IsPleaseComposeLicensedForWorkgroupOperationCompleted, userState);
        }

        private void OnIsPleaseComposeLicensedForWorkgroupOperationCompleted(object arg) {
            if ((this.IsPleaseComposeLicensedForWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsPleaseComposeLicensedForWorkgroupCompleted(this, new IsPleaseComposeLicensedForWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSelleTraLicensedForRoot", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSelleTraLicensedForRoot(string accessKey) {
            // Root-level licence check for the second product. Like the first root check, it takes
            // only an access key.
            object[] results = this.Invoke("IsSelleTraLicensedForRoot", new object[] {
                        accessKey});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsSelleTraLicensedForRoot(string accessKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsSelleTraLicensedForRoot", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the root check started with BeginIsSelleTraLicensedForRoot and unboxes the
        /// flag.
        /// </summary>
        public bool EndIsSelleTraLicensedForRoot(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsSelleTraLicensedForRootAsync(string accessKey) {
            this.IsSelleTraLicensedForRootAsync(accessKey, null);
        }
        
        /// <summary>
        /// Event-based form of the second product's root check, reusing a cached completion
        /// delegate.
        /// </summary>
        public void IsSelleTraLicensedForRootAsync(string accessKey, object userState) {
            if ((this.IsSelleTraLicensedForRootOperationCompleted == null)) {
                this.IsSelleTraLicensedForRootOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsSelleTraLicensedForRootOperationCompleted);
            }
            this.InvokeAsync("IsSelleTraLicensedForRoot", new object[] {
                        accessKey}, this.IsSelleTraLicensedForRootOperationCompleted, userState);
        }

        private void OnIsSelleTraLicensedForRootOperationCompleted(object arg) {
            if ((this.IsSelleTraLicensedForRootCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the typed event with the raw results, whose index 0 holds the flag.
                this.IsSelleTraLicensedForRootCompleted(this, new IsSelleTraLicensedForRootCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSelleTraLicensedForCurrentUser", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSelleTraLicensedForCurrentUser(string loginContextId) {
            // Current-user licence check for the second product, identified only by the login
            // context.
            object[] results = this.Invoke("IsSelleTraLicensedForCurrentUser", new object[] {
                        loginContextId});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the current-user check. The IAsyncResult returned carries
        /// asyncState for the caller's callback.
        /// </summary>
        public System.IAsyncResult BeginIsSelleTraLicensedForCurrentUser(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsSelleTraLicensedForCurrentUser", new object[] {
                        loginContextId}, callback, asyncState);
        }
    }
}
