#pragma warning disable 1591

namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The attribute supplies the SOAPAction header value and the XML namespaces of the request
        /// and response wrappers; Literal with Wrapped means the arguments are written as plain
        /// schema-typed child elements inside one element named after the operation, with no SOAP
        /// encoding.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSysAdmin", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSysAdmin(string loginContextId) {
            // The name "IsSysAdmin" must match this method's own name, because Invoke looks up the
            // serialization metadata of the method with that name on this proxy type. The array
            // order must follow the declared parameter order. The call blocks until the reply
            // arrives, and a SOAP fault comes back as a thrown exception rather than as a return
            // value.
            object[] results = this.Invoke("IsSysAdmin", new object[] {
                        loginContextId});
            // The reply holds one return value, so element 0 is the deserialized boolean and is
            // unboxed here; any out or ref values would follow it in later slots.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns at once. The callback, if any, runs
        /// when the reply is ready, and asyncState is handed back through the returned
        /// IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginIsSysAdmin(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsSysAdmin", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginIsSysAdmin. EndInvoke waits if the call
        /// is still running and rethrows any fault or transport error, so failures of the Begin
        /// path surface only here.
        /// </summary>
        public bool EndIsSysAdmin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null user state; the completion event then carries
        /// null in UserState.
        /// </summary>
        public void IsSysAdminAsync(string loginContextId) {
            this.IsSysAdminAsync(loginContextId, null);
        }
        
        /// <summary>
        /// The user state is returned in the completion event arguments, so a caller running
        /// several calls at once can use it to tell which call finished.
        /// </summary>
        public void IsSysAdminAsync(string loginContextId, object userState) {
            // The completion delegate is created on first use and then reused by every later call
            // of this operation on the same proxy instance.
            if ((this.IsSysAdminOperationCompleted == null)) {
                this.IsSysAdminOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsSysAdminOperationCompleted);
            }
            // InvokeAsync returns immediately. The delegate is posted through the synchronization
            // context that was current when the call was made, so in a UI or ASP.NET context the
            // Completed event is raised back on that context.
            this.InvokeAsync("IsSysAdmin", new object[] {
                        loginContextId}, this.IsSysAdminOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the event-based call ends; arg is the InvokeCompletedEventArgs built by the
        /// base class, carrying the results, error, cancel flag and user state.
        /// </summary>
        private void OnIsSysAdminOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped without notice.
            if ((this.IsSysAdminCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is passed on unread; the typed event-args class exposes the value, while
                // Error and Cancelled describe a failed or cancelled call.
                this.IsSysAdminCompleted(this, new IsSysAdminCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding settings as the other operations, but this operation takes no arguments at
        /// all, not even a login context id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSysAdminLoginOnly", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSysAdminLoginOnly() {
            // An empty array is still required: Invoke needs one slot per parameter, and this
            // method declares none.
            object[] results = this.Invoke("IsSysAdminLoginOnly", new object[0]);
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsSysAdminLoginOnly(System.AsyncCallback callback, object asyncState) {
            // Passes the same empty argument array; only the callback and state differ from the
            // blocking form.
            return this.BeginInvoke("IsSysAdminLoginOnly", new object[0], callback, asyncState);
        }
        
        public bool EndIsSysAdminLoginOnly(System.IAsyncResult asyncResult) {
            // Rethrows any error from the call started by BeginIsSysAdminLoginOnly, then unboxes
            // the single boolean result.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsSysAdminLoginOnlyAsync() {
            this.IsSysAdminLoginOnlyAsync(null);
        }
        
        /// <summary>
        /// There is no argument to forward, so only the user state reaches InvokeAsync.
        /// </summary>
        public void IsSysAdminLoginOnlyAsync(object userState) {
            // Created lazily as for the other operations, so the first async call pays for
            // allocating the delegate.
            if ((this.IsSysAdminLoginOnlyOperationCompleted == null)) {
                this.IsSysAdminLoginOnlyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsSysAdminLoginOnlyOperationCompleted);
            }
            this.InvokeAsync("IsSysAdminLoginOnly", new object[0], this.IsSysAdminLoginOnlyOperationCompleted, userState);
        }
        
        private void OnIsSysAdminLoginOnlyOperationCompleted(object arg) {
            // Handlers attached after the call finishes do not receive this completion.
            if ((this.IsSysAdminLoginOnlyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsSysAdminLoginOnlyCompleted(this, new IsSysAdminLoginOnlyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only the login context id, whereas IsMasterLicenseAdminForWorkgroup below also
        /// sends an explicit workgroup id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsMasterLicenseAdminForCurrentWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsMasterLicenseAdminForCurrentWorkgroup(string loginContextId) {
            // One-element argument array, matching the single declared parameter.
            object[] results = this.Invoke("IsMasterLicenseAdminForCurrentWorkgroup", new object[] {
                        loginContextId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsMasterLicenseAdminForCurrentWorkgroup(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsMasterLicenseAdminForCurrentWorkgroup", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the reply if it has not arrived, then unboxes element 0 as the boolean
        /// answer.
        /// </summary>
        public bool EndIsMasterLicenseAdminForCurrentWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsMasterLicenseAdminForCurrentWorkgroupAsync(string loginContextId) {
            this.IsMasterLicenseAdminForCurrentWorkgroupAsync(loginContextId, null);
        }
        
        /// <summary>
        /// Uses its own completion field and event, separate from the other operations, so
        /// subscribers to one operation's event never see another's results.
        /// </summary>
        public void IsMasterLicenseAdminForCurrentWorkgroupAsync(string loginContextId, object userState) {
            if ((this.IsMasterLicenseAdminForCurrentWorkgroupOperationCompleted == null)) {
                this.IsMasterLicenseAdminForCurrentWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsMasterLicenseAdminForCurrentWorkgroupOperationCompleted);
            }
            this.InvokeAsync("IsMasterLicenseAdminForCurrentWorkgroup", new object[] {
                        loginContextId}, this.IsMasterLicenseAdminForCurrentWorkgroupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Each operation has its own handler, so the cast and event-args type here belong to this
        /// operation only.
        /// </summary>
        private void OnIsMasterLicenseAdminForCurrentWorkgroupOperationCompleted(object arg) {
            if ((this.IsMasterLicenseAdminForCurrentWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsMasterLicenseAdminForCurrentWorkgroupCompleted(this, new IsMasterLicenseAdminForCurrentWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Two arguments are sent; the Wrapped style writes them as loginContextId then workgroupId
        /// inside the request element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsMasterLicenseAdminForWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsMasterLicenseAdminForWorkgroup(string loginContextId, int workgroupId) {
            // The int is boxed into the object array; the serializer writes it as an XML integer
            // and the element order follows the parameter order, not the array order, so the two
            // must be kept in step.
            object[] results = this.Invoke("IsMasterLicenseAdminForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsMasterLicenseAdminForWorkgroup(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            // The argument array must match the blocking form exactly, since both map onto the
            // same operation metadata.
            return this.BeginInvoke("IsMasterLicenseAdminForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        public bool EndIsMasterLicenseAdminForWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsMasterLicenseAdminForWorkgroupAsync(string loginContextId, int workgroupId) {
            this.IsMasterLicenseAdminForWorkgroupAsync(loginContextId, workgroupId, null);
        }
        
        /// <summary>
        /// The userState parameter is added after the operation arguments, and the shorter overload
        /// above fills it with null.
        /// </summary>
        public void IsMasterLicenseAdminForWorkgroupAsync(string loginContextId, int workgroupId, object userState) {
            if ((this.IsMasterLicenseAdminForWorkgroupOperationCompleted == null)) {
                this.IsMasterLicenseAdminForWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsMasterLicenseAdminForWorkgroupOperationCompleted);
            }
            this.InvokeAsync("IsMasterLicenseAdminForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, this.IsMasterLicenseAdminForWorkgroupOperationCompleted, userState);
        }
        
        private void OnIsMasterLicenseAdminForWorkgroupOperationCompleted(object arg) {
            if ((this.IsMasterLicenseAdminForWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsMasterLicenseAdminForWorkgroupCompleted(this, new IsMasterLicenseAdminForWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as IsMasterLicenseAdminForWorkgroup: a login context id plus a workgroup id,
        /// returning a boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsAuthorForWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsAuthorForWorkgroup(string loginContextId, int workgroupId) {
            // The arguments go as loginContextId then workgroupId; swapping them in the array
            // would mis-map the values, even though both are accepted at runtime as objects.
            object[] results = this.Invoke("IsAuthorForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsAuthorForWorkgroup(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsAuthorForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Errors from the request started by BeginIsAuthorForWorkgroup are raised here, not in the
        /// Begin call.
        /// </summary>
        public bool EndIsAuthorForWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsAuthorForWorkgroupAsync(string loginContextId, int workgroupId) {
            this.IsAuthorForWorkgroupAsync(loginContextId, workgroupId, null);
        }
        
        /// <summary>
        /// Each call passes the shared lazily created delegate, so concurrent calls of this
        /// operation complete through the same handler and are told apart only by userState.
        /// </summary>
        public void IsAuthorForWorkgroupAsync(string loginContextId, int workgroupId, object userState) {
            if ((this.IsAuthorForWorkgroupOperationCompleted == null)) {
                this.IsAuthorForWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsAuthorForWorkgroupOperationCompleted);
            }
            this.InvokeAsync("IsAuthorForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, this.IsAuthorForWorkgroupOperationCompleted, userState);
        }
        
        /// <summary>
        /// The event receives this proxy as its sender, which lets one handler serve several proxy
        /// instances.
        /// </summary>
        private void OnIsAuthorForWorkgroupOperationCompleted(object arg) {
            if ((this.IsAuthorForWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsAuthorForWorkgroupCompleted(this, new IsAuthorForWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Both arguments are strings; a null username is passed to the serializer as is, and how
        /// that is written on the wire is left to the serializer.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/UserNameExists", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UserNameExists(string loginContextId, string username) {
            // The operation name and the argument order loginContextId, username must stay aligned
            // with the signature.
            object[] results = this.Invoke("UserNameExists", new object[] {
                        loginContextId,
                        username});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUserNameExists(string loginContextId, string username, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UserNameExists", new object[] {
                        loginContextId,
                        username}, callback, asyncState);
        }
        
        /// <summary>
        /// Unboxes a boolean, so a reply without a usable value fails at this cast rather than
        /// returning false.
        /// </summary>
        public bool EndUserNameExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UserNameExistsAsync(string loginContextId, string username) {
            this.UserNameExistsAsync(loginContextId, username, null);
        }
        
        /// <summary>
        /// The two strings and the user state are captured in the array at call time, so changing
        /// the caller's variables afterward does not change the request.
        /// </summary>
        public void UserNameExistsAsync(string loginContextId, string username, object userState) {
            if ((this.UserNameExistsOperationCompleted == null)) {
                this.UserNameExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUserNameExistsOperationCompleted);
            }
            this.InvokeAsync("UserNameExists", new object[] {
                        loginContextId,
                        username}, this.UserNameExistsOperationCompleted, userState);
        }
        
        /// <summary>
        /// The completion handler follows the same pattern as the others and adds no checks of its
        /// own.
        /// </summary>
        private void OnUserNameExistsOperationCompleted(object arg) {
            if ((this.UserNameExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UserNameExistsCompleted(this, new UserNameExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The operation returns nothing, so the blocking form is void and success is signalled
        /// only by the absence of an exception.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteWorkgroupMember", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteWorkgroupMember(string loginContextId, int workgroupMemberId) {
            // The result array from Invoke is discarded; a SOAP fault still throws here, so
            // callers must catch errors even though no value comes back.
            this.Invoke("DeleteWorkgroupMember", new object[] {
                        loginContextId,
                        workgroupMemberId});
        }
        
        /// <summary>
        /// The IAsyncResult is still returned so that EndDeleteWorkgroupMember can be called to
        /// wait and to learn whether the deletion failed.
        /// </summary>
        public System.IAsyncResult BeginDeleteWorkgroupMember(string loginContextId, int workgroupMemberId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteWorkgroupMember", new object[] {
                        loginContextId,
                        workgroupMemberId}, callback, asyncState);
        }
        
        /// <summary>
        /// Has nothing to return, but calling it is the only way on this path to observe an error
        /// from the delete request.
        /// </summary>
        public void EndDeleteWorkgroupMember(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteWorkgroupMemberAsync(string loginContextId, int workgroupMemberId) {
            this.DeleteWorkgroupMemberAsync(loginContextId, workgroupMemberId, null);
        }
        
        /// <summary>
        /// Completion arrives through DeleteWorkgroupMemberCompleted, which carries no result
        /// value, only error, cancellation and user state.
        /// </summary>
        public void DeleteWorkgroupMemberAsync(string loginContextId, int workgroupMemberId, object userState) {
            if ((this.DeleteWorkgroupMemberOperationCompleted == null)) {
                this.DeleteWorkgroupMemberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteWorkgroupMemberOperationCompleted);
            }
            this.InvokeAsync("DeleteWorkgroupMember", new object[] {
                        loginContextId,
                        workgroupMemberId}, this.DeleteWorkgroupMemberOperationCompleted, userState);
        }
        
        /// <summary>
        /// Unlike the other handlers this one does not read Results, since the operation produces
        /// none.
        /// </summary>
        private void OnDeleteWorkgroupMemberOperationCompleted(object arg) {
            if ((this.DeleteWorkgroupMemberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The general-purpose AsyncCompletedEventArgs is enough here because there is no
                // typed result to expose.
                this.DeleteWorkgroupMemberCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a string from the server; a null reply element yields a null string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetNBSPReplacementEntity", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetNBSPReplacementEntity(string loginContextId) {
            object[] results = this.Invoke("GetNBSPReplacementEntity", new object[] {
                        loginContextId});
            // Casting to string succeeds for null, so a missing value reaches the caller as null
            // rather than an exception.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNBSPReplacementEntity(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNBSPReplacementEntity", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the same string the blocking form would, once the reply for the matching Begin
        /// call has arrived.
        /// </summary>
        public string EndGetNBSPReplacementEntity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetNBSPReplacementEntityAsync(string loginContextId) {
            this.GetNBSPReplacementEntityAsync(loginContextId, null);
        }
        
        /// <summary>
        /// The completion event will carry the string result inside its typed event arguments.
        /// </summary>
        public void GetNBSPReplacementEntityAsync(string loginContextId, object userState) {
            if ((this.GetNBSPReplacementEntityOperationCompleted == null)) {
                this.GetNBSPReplacementEntityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNBSPReplacementEntityOperationCompleted);
            }
            this.InvokeAsync("GetNBSPReplacementEntity", new object[] {
                        loginContextId}, this.GetNBSPReplacementEntityOperationCompleted, userState);
        }
        
        /// <summary>
        /// The Results array is forwarded so the typed event arguments can expose the string.
        /// </summary>
        private void OnGetNBSPReplacementEntityOperationCompleted(object arg) {
            if ((this.GetNBSPReplacementEntityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNBSPReplacementEntityCompleted(this, new GetNBSPReplacementEntityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a SubjectDTO built by the XML serializer from the reply; the subject is chosen
        /// by the integer subjectId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubject(string loginContextId, int subjectId) {
            // The int subjectId is boxed and sent second, after the login context id.
            object[] results = this.Invoke("GetSubject", new object[] {
                        loginContextId,
                        subjectId});
            // A reference-type cast, so a null reply body returns null to the caller instead of
            // throwing.
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubject(string loginContextId, int subjectId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubject", new object[] {
                        loginContextId,
                        subjectId}, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the same SubjectDTO as the blocking call, or rethrows the call's fault.
        /// </summary>
        public SubjectDTO EndGetSubject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubjectAsync(string loginContextId, int subjectId) {
            this.GetSubjectAsync(loginContextId, subjectId, null);
        }
        
        /// <summary>
        /// Completion is reported through GetSubjectCompleted with GetSubjectCompletedEventArgs
        /// carrying the DTO.
        /// </summary>
        public void GetSubjectAsync(string loginContextId, int subjectId, object userState) {
            if ((this.GetSubjectOperationCompleted == null)) {
                this.GetSubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectOperationCompleted);
            }
            this.InvokeAsync("GetSubject", new object[] {
                        loginContextId,
                        subjectId}, this.GetSubjectOperationCompleted, userState);
        }
        
        /// <summary>
        /// The DTO stays in the Results array passed to the event arguments.
        /// </summary>
        private void OnGetSubjectOperationCompleted(object arg) {
            if ((this.GetSubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubjectCompleted(this, new GetSubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A separate SOAP operation with its own action and name; compared with GetSubject it
        /// sends an extra boolean, populateSubjectExtSources, as the third argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubject1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubject1(string loginContextId, int subjectId, bool populateSubjectExtSources) {
            // The string "GetSubject1" is the name Invoke resolves, so this operation stays
            // distinct from GetSubject on the wire.
            object[] results = this.Invoke("GetSubject1", new object[] {
                        loginContextId,
                        subjectId,
                        populateSubjectExtSources});
            // Reference cast as in GetSubject, so null passes through unchanged.
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubject1(string loginContextId, int subjectId, bool populateSubjectExtSources, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubject1", new object[] {
                        loginContextId,
                        subjectId,
                        populateSubjectExtSources}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be paired with BeginGetSubject1 and not BeginGetSubject, because each IAsyncResult
        /// is tied to the operation that started it.
        /// </summary>
        public SubjectDTO EndGetSubject1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubject1Async(string loginContextId, int subjectId, bool populateSubjectExtSources) {
            this.GetSubject1Async(loginContextId, subjectId, populateSubjectExtSources, null);
        }
        
        /// <summary>
        /// The boolean flag travels in the argument array alongside the id, and the user state is
        /// kept apart from it.
        /// </summary>
        public void GetSubject1Async(string loginContextId, int subjectId, bool populateSubjectExtSources, object userState) {
            if ((this.GetSubject1OperationCompleted == null)) {
                this.GetSubject1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubject1OperationCompleted);
            }
            this.InvokeAsync("GetSubject1", new object[] {
                        loginContextId,
                        subjectId,
                        populateSubjectExtSources}, this.GetSubject1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Uses its own completion field and event, independent of GetSubject's, even though both
        /// return a SubjectDTO.
        /// </summary>
        private void OnGetSubject1OperationCompleted(object arg) {
            if ((this.GetSubject1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubject1Completed(this, new GetSubject1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Looks a subject up by an email address string instead of a numeric id; the lookup itself
        /// is carried out by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectByEmail", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubjectByEmail(string loginContextId, string emailAddress) {
            // The email string is sent as is, with no trimming or case change on this side.
            object[] results = this.Invoke("GetSubjectByEmail", new object[] {
                        loginContextId,
                        emailAddress});
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubjectByEmail(string loginContextId, string emailAddress, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectByEmail", new object[] {
                        loginContextId,
                        emailAddress}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DTO for the call started by BeginGetSubjectByEmail, or rethrows its error.
        /// </summary>
        public SubjectDTO EndGetSubjectByEmail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubjectByEmailAsync(string loginContextId, string emailAddress) {
            this.GetSubjectByEmailAsync(loginContextId, emailAddress, null);
        }
        
        /// <summary>
        /// Completion is reported through GetSubjectByEmailCompleted.
        /// </summary>
        public void GetSubjectByEmailAsync(string loginContextId, string emailAddress, object userState) {
            if ((this.GetSubjectByEmailOperationCompleted == null)) {
                this.GetSubjectByEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectByEmailOperationCompleted);
            }
            this.InvokeAsync("GetSubjectByEmail", new object[] {
                        loginContextId,
                        emailAddress}, this.GetSubjectByEmailOperationCompleted, userState);
        }
        
        private void OnGetSubjectByEmailOperationCompleted(object arg) {
            if ((this.GetSubjectByEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubjectByEmailCompleted(this, new GetSubjectByEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Separate operation that adds a third string argument, extSource, after the email
        /// address.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectByEmail1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubjectByEmail1(string loginContextId, string emailAddress, string extSource) {
            // Argument order is loginContextId, emailAddress, extSource; the two strings could be
            // swapped without any type error, so the order must be checked by eye.
            object[] results = this.Invoke("GetSubjectByEmail1", new object[] {
                        loginContextId,
                        emailAddress,
                        extSource});
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubjectByEmail1(string loginContextId, string emailAddress, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectByEmail1", new object[] {
                        loginContextId,
                        emailAddress,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs only with BeginGetSubjectByEmail1.
        /// </summary>
        public SubjectDTO EndGetSubjectByEmail1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubjectByEmail1Async(string loginContextId, string emailAddress, string extSource) {
            this.GetSubjectByEmail1Async(loginContextId, emailAddress, extSource, null);
        }
        
        /// <summary>
        /// The three call arguments are packed into the array in the same order as in the blocking
        /// form.
        /// </summary>
        public void GetSubjectByEmail1Async(string loginContextId, string emailAddress, string extSource, object userState) {
            if ((this.GetSubjectByEmail1OperationCompleted == null)) {
                this.GetSubjectByEmail1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectByEmail1OperationCompleted);
            }
            this.InvokeAsync("GetSubjectByEmail1", new object[] {
                        loginContextId,
                        emailAddress,
                        extSource}, this.GetSubjectByEmail1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetSubjectByEmail1Completed with its own typed event arguments.
        /// </summary>
        private void OnGetSubjectByEmail1OperationCompleted(object arg) {
            if ((this.GetSubjectByEmail1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubjectByEmail1Completed(this, new GetSubjectByEmail1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Looks a subject up by a subjectRef string; this side does not interpret the value's
        /// format.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectBySubjectRef", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubjectBySubjectRef(string loginContextId, string subjectRef) {
            // Sends loginContextId then subjectRef, both as strings.
            object[] results = this.Invoke("GetSubjectBySubjectRef", new object[] {
                        loginContextId,
                        subjectRef});
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubjectBySubjectRef(string loginContextId, string subjectRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectBySubjectRef", new object[] {
                        loginContextId,
                        subjectRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and returns the DTO from BeginGetSubjectBySubjectRef, or rethrows its error.
        /// </summary>
        public SubjectDTO EndGetSubjectBySubjectRef(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubjectBySubjectRefAsync(string loginContextId, string subjectRef) {
            this.GetSubjectBySubjectRefAsync(loginContextId, subjectRef, null);
        }
        
        /// <summary>
        /// Completion is reported through GetSubjectBySubjectRefCompleted with the DTO in the typed
        /// event arguments.
        /// </summary>
        public void GetSubjectBySubjectRefAsync(string loginContextId, string subjectRef, object userState) {
            if ((this.GetSubjectBySubjectRefOperationCompleted == null)) {
                this.GetSubjectBySubjectRefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectBySubjectRefOperationCompleted);
            }
            this.InvokeAsync("GetSubjectBySubjectRef", new object[] {
                        loginContextId,
                        subjectRef}, this.GetSubjectBySubjectRefOperationCompleted, userState);
        }
        
        /// <summary>
        /// Nothing is raised when the event has no subscribers, so an async lookup with no listener
        /// has no visible effect.
        /// </summary>
        private void OnGetSubjectBySubjectRefOperationCompleted(object arg) {
            if ((this.GetSubjectBySubjectRefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubjectBySubjectRefCompleted(this, new GetSubjectBySubjectRefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Separate operation that adds an extSource string after the subjectRef, mirroring how
        /// GetSubjectByEmail1 extends GetSubjectByEmail.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSubjectBySubjectRef1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SubjectDTO GetSubjectBySubjectRef1(string loginContextId, string subjectRef, string extSource) {
            // Both trailing arguments are strings, so swapping subjectRef and extSource compiles
            // and runs but sends the wrong values.
            object[] results = this.Invoke("GetSubjectBySubjectRef1", new object[] {
                        loginContextId,
                        subjectRef,
                        extSource});
            return ((SubjectDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSubjectBySubjectRef1(string loginContextId, string subjectRef, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectBySubjectRef1", new object[] {
                        loginContextId,
                        subjectRef,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginGetSubjectBySubjectRef1; results are cast to
        /// SubjectDTO the same way as in the blocking form.
        /// </summary>
        public SubjectDTO EndGetSubjectBySubjectRef1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SubjectDTO)(results[0]));
        }
        
        public void GetSubjectBySubjectRef1Async(string loginContextId, string subjectRef, string extSource) {
            this.GetSubjectBySubjectRef1Async(loginContextId, subjectRef, extSource, null);
        }
        
        /// <summary>
        /// The completion delegate field belongs to this operation alone and is created on its
        /// first asynchronous call.
        /// </summary>
        public void GetSubjectBySubjectRef1Async(string loginContextId, string subjectRef, string extSource, object userState) {
            if ((this.GetSubjectBySubjectRef1OperationCompleted == null)) {
                this.GetSubjectBySubjectRef1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectBySubjectRef1OperationCompleted);
            }
            // Returns immediately; the outcome arrives later through
            // GetSubjectBySubjectRef1Completed on the caller's synchronization context.
            this.InvokeAsync("GetSubjectBySubjectRef1", new object[] {
                        loginContextId,
                        subjectRef,
                        extSource}, this.GetSubjectBySubjectRef1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Last of the completion handlers; like the others it only forwards the base class's
        /// outcome and does no work of its own.
        /// </summary>
        private void OnGetSubjectBySubjectRef1OperationCompleted(object arg) {
            if ((this.GetSubjectBySubjectRef1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed straight through, so a failed
                // lookup reaches subscribers through Error rather than as a thrown exception.
                this.GetSubjectBySubjectRef1Completed(this, new GetSubjectBySubjectRef1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
