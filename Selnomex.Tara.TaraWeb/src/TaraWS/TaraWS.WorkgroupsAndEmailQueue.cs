#pragma warning disable 1591

namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts ListWorkgroupMembers and returns at once. The three values must stay in the
        /// parameter order of the synchronous ListWorkgroupMembers method, because BeginInvoke
        /// looks that method up by name and serializes the array by position against its signature.
        /// The callback runs on whichever thread completes the request, not on the caller's
        /// synchronization context. asyncState comes back as IAsyncResult.AsyncState.
        /// </summary>
        public System.IAsyncResult BeginListWorkgroupMembers(string loginContextId, int workgroupId, bool showInactiveUsers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkgroupMembers", new object[] {
                        loginContextId,
                        workgroupId,
                        showInactiveUsers}, callback, asyncState);
        }
        
        /// <summary>
        /// Accepts only the IAsyncResult returned by BeginListWorkgroupMembers. EndInvoke waits for
        /// the response if it has not arrived yet and rethrows any transport error or SoapException
        /// here. The result array holds the return value at index 0, followed by any out
        /// parameters, of which this operation has none.
        /// </summary>
        public WorkgroupMemberDTO[] EndListWorkgroupMembers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupMemberDTO[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so the Completed handler cannot tell this call apart from other
        /// pending ListWorkgroupMembersAsync calls. Use the overload below with a distinct
        /// userState when that matters.
        /// </summary>
        public void ListWorkgroupMembersAsync(string loginContextId, int workgroupId, bool showInactiveUsers) {
            this.ListWorkgroupMembersAsync(loginContextId, workgroupId, showInactiveUsers, null);
        }
        
        public void ListWorkgroupMembersAsync(string loginContextId, int workgroupId, bool showInactiveUsers, object userState) {
            // The completion delegate is created on the first asynchronous call and kept in an
            // instance field, so later calls of this operation reuse that one delegate instead of
            // allocating a new one each time.
            if ((this.ListWorkgroupMembersOperationCompleted == null)) {
                this.ListWorkgroupMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListWorkgroupMembersOperationCompleted);
            }
            // InvokeAsync records the caller's synchronization context, so
            // OnListWorkgroupMembersOperationCompleted, and with it the event, runs on that
            // context (such as a UI thread) rather than on the network thread. userState is
            // carried unchanged to the event args and is also the token CancelAsync takes to
            // cancel this call.
            this.InvokeAsync("ListWorkgroupMembers", new object[] {
                        loginContextId,
                        workgroupId,
                        showInactiveUsers}, this.ListWorkgroupMembersOperationCompleted, userState);
        }
        
        private void OnListWorkgroupMembersOperationCompleted(object arg) {
            // With no handler attached, the outcome of the call, including any error or
            // cancellation, is dropped here and reported nowhere.
            if ((this.ListWorkgroupMembersCompleted != null)) {
                // InvokeAsync hands this callback an InvokeCompletedEventArgs. Its Results is the
                // same object array a synchronous Invoke would return, and its Error holds the
                // exception when the call failed.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the four values into the operation's own event args type and raises the
                // event with this proxy as sender.
                this.ListWorkgroupMembersCompleted(this, new ListWorkgroupMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal with wrapped parameters: the request is a single element named after
        /// this method in the request namespace, with one child per parameter named exactly like
        /// the C# parameter. Renaming or reordering parameters therefore changes the message the
        /// service receives. The 1 suffix in both the action and the method name keeps this
        /// six-argument form a separate operation from the three-argument ListWorkgroupMembers.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListWorkgroupMembers1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupMemberDTO[] ListWorkgroupMembers1(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers) {
            // Blocks the calling thread until the response is parsed. The six values are matched
            // to the parameters above by position, and an error response from the service surfaces
            // here as SoapException.
            object[] results = this.Invoke("ListWorkgroupMembers1", new object[] {
                        loginContextId,
                        workgroupId,
                        ownerId,
                        permissionType,
                        requiredRight,
                        showInactiveUsers});
            // results[0] was deserialized as the declared return type of this method, so the cast
            // to WorkgroupMemberDTO[] matches it.
            return ((WorkgroupMemberDTO[])(results[0]));
        }
        
        /// <summary>
        /// BeginInvoke resolves the parameter layout from ListWorkgroupMembers1 by name, so this
        /// array must list the same six values in the same order as the synchronous call.
        /// </summary>
        public System.IAsyncResult BeginListWorkgroupMembers1(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkgroupMembers1", new object[] {
                        loginContextId,
                        workgroupId,
                        ownerId,
                        permissionType,
                        requiredRight,
                        showInactiveUsers}, callback, asyncState);
        }
        
        /// <summary>
        /// Pair only with the IAsyncResult from BeginListWorkgroupMembers1. A failed call throws
        /// here rather than inside the callback.
        /// </summary>
        public WorkgroupMemberDTO[] EndListWorkgroupMembers1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupMemberDTO[])(results[0]));
        }
        
        /// <summary>
        /// Null userState variant, for callers that do not need to match each completion to its
        /// request.
        /// </summary>
        public void ListWorkgroupMembers1Async(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers) {
            this.ListWorkgroupMembers1Async(loginContextId, workgroupId, ownerId, permissionType, requiredRight, showInactiveUsers, null);
        }
        
        public void ListWorkgroupMembers1Async(string loginContextId, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers, object userState) {
            // Same lazy, once-per-instance delegate setup as the three-argument form, but backed
            // by its own field, so completions of the two member-listing forms never share a
            // callback or an event.
            if ((this.ListWorkgroupMembers1OperationCompleted == null)) {
                this.ListWorkgroupMembers1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListWorkgroupMembers1OperationCompleted);
            }
            // The array order mirrors ListWorkgroupMembers1 exactly. The completion is posted back
            // on the synchronization context that was current at this call.
            this.InvokeAsync("ListWorkgroupMembers1", new object[] {
                        loginContextId,
                        workgroupId,
                        ownerId,
                        permissionType,
                        requiredRight,
                        showInactiveUsers}, this.ListWorkgroupMembers1OperationCompleted, userState);
        }
        
        private void OnListWorkgroupMembers1OperationCompleted(object arg) {
            // Skipped without any report when nothing subscribes to
            // ListWorkgroupMembers1Completed.
            if ((this.ListWorkgroupMembers1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event on the context captured by ListWorkgroupMembers1Async, with
                // Results, Error, Cancelled and UserState passed on together.
                this.ListWorkgroupMembers1Completed(this, new ListWorkgroupMembers1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The WorkgroupDTO travels as a child element named ddto after loginContextId. The element
        /// name comes from the C# parameter, so renaming ddto changes the request the service sees.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveWorkgroup(string loginContextId, WorkgroupDTO ddto) {
            // Blocks until the service has handled the save. The int it returns is read from the
            // first slot of the result array.
            object[] results = this.Invoke("SaveWorkgroup", new object[] {
                        loginContextId,
                        ddto});
            // Unboxing with (int) requires results[0] to hold a boxed int; a null there would
            // throw instead of yielding zero.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Starts SaveWorkgroup without blocking. The two values must keep SaveWorkgroup's
        /// parameter order.
        /// </summary>
        public System.IAsyncResult BeginSaveWorkgroup(string loginContextId, WorkgroupDTO ddto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveWorkgroup", new object[] {
                        loginContextId,
                        ddto}, callback, asyncState);
        }
        
        /// <summary>
        /// Applies the same unboxing as SaveWorkgroup. Call it once per Begin call, with that
        /// call's IAsyncResult.
        /// </summary>
        public int EndSaveWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Overload without a userState.
        /// </summary>
        public void SaveWorkgroupAsync(string loginContextId, WorkgroupDTO ddto) {
            this.SaveWorkgroupAsync(loginContextId, ddto, null);
        }
        
        public void SaveWorkgroupAsync(string loginContextId, WorkgroupDTO ddto, object userState) {
            // Builds the SaveWorkgroup completion delegate once per proxy instance.
            if ((this.SaveWorkgroupOperationCompleted == null)) {
                this.SaveWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveWorkgroupOperationCompleted);
            }
            // Queues the save without blocking. SaveWorkgroupCompleted later reports the int
            // result or the error.
            this.InvokeAsync("SaveWorkgroup", new object[] {
                        loginContextId,
                        ddto}, this.SaveWorkgroupOperationCompleted, userState);
        }
        
        private void OnSaveWorkgroupOperationCompleted(object arg) {
            // Nothing is raised, and any error from the save is lost, when SaveWorkgroupCompleted
            // has no subscribers.
            if ((this.SaveWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Results, with its boxed int, on to SaveWorkgroupCompletedEventArgs.
                this.SaveWorkgroupCompleted(this, new SaveWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The id element is named workgroupid in lower case, after the C# parameter, while
        /// neighbouring operations use workgroupId. The name is part of the XML, so it has to stay
        /// as the service expects.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO GetWorkgroup(string loginContextId, int workgroupid) {
            // Blocks for the round trip. loginContextId goes first here, as it does in every
            // operation of this class.
            object[] results = this.Invoke("GetWorkgroup", new object[] {
                        loginContextId,
                        workgroupid});
            // If results[0] is null the reference cast yields null rather than throwing, so the
            // caller must allow for a null workgroup.
            return ((WorkgroupDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of GetWorkgroup, with the same two values in the same order.
        /// </summary>
        public System.IAsyncResult BeginGetWorkgroup(string loginContextId, int workgroupid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkgroup", new object[] {
                        loginContextId,
                        workgroupid}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the WorkgroupDTO or rethrows the failure of the matching BeginGetWorkgroup call.
        /// </summary>
        public WorkgroupDTO EndGetWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetWorkgroupAsync(string loginContextId, int workgroupid) {
            this.GetWorkgroupAsync(loginContextId, workgroupid, null);
        }
        
        public void GetWorkgroupAsync(string loginContextId, int workgroupid, object userState) {
            // The first GetWorkgroupAsync call on this instance builds the delegate; later calls
            // reuse it.
            if ((this.GetWorkgroupOperationCompleted == null)) {
                this.GetWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkgroupOperationCompleted);
            }
            // The result arrives later through GetWorkgroupCompleted, on the caller's
            // synchronization context.
            this.InvokeAsync("GetWorkgroup", new object[] {
                        loginContextId,
                        workgroupid}, this.GetWorkgroupOperationCompleted, userState);
        }
        
        private void OnGetWorkgroupOperationCompleted(object arg) {
            // Without a GetWorkgroupCompleted subscriber the fetched workgroup is discarded.
            if ((this.GetWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkgroupCompleted(this, new GetWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// includeRoot travels as a boolean element. Which workgroups come back, and in what order,
        /// is decided by the service, since the proxy only casts the response.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroupAncestors", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] GetWorkgroupAncestors(string loginContextId, int workgroupId, bool includeRoot) {
            // Blocks. The three values bind by position to loginContextId, workgroupId and
            // includeRoot.
            object[] results = this.Invoke("GetWorkgroupAncestors", new object[] {
                        loginContextId,
                        workgroupId,
                        includeRoot});
            // The array is handed back exactly as deserialized, with no sorting or filtering.
            return ((WorkgroupDTO[])(results[0]));
        }
        
        /// <summary>
        /// Same positional layout as GetWorkgroupAncestors, so includeRoot must stay third.
        /// </summary>
        public System.IAsyncResult BeginGetWorkgroupAncestors(string loginContextId, int workgroupId, bool includeRoot, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkgroupAncestors", new object[] {
                        loginContextId,
                        workgroupId,
                        includeRoot}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any failure of the matching Begin call; otherwise returns the deserialized
        /// array.
        /// </summary>
        public WorkgroupDTO[] EndGetWorkgroupAncestors(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public void GetWorkgroupAncestorsAsync(string loginContextId, int workgroupId, bool includeRoot) {
            this.GetWorkgroupAncestorsAsync(loginContextId, workgroupId, includeRoot, null);
        }
        
        public void GetWorkgroupAncestorsAsync(string loginContextId, int workgroupId, bool includeRoot, object userState) {
            // Lazily built completion delegate, one per instance for this operation.
            if ((this.GetWorkgroupAncestorsOperationCompleted == null)) {
                this.GetWorkgroupAncestorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkgroupAncestorsOperationCompleted);
            }
            // GetWorkgroupAncestorsCompleted later reports the array, the error or the
            // cancellation for this userState.
            this.InvokeAsync("GetWorkgroupAncestors", new object[] {
                        loginContextId,
                        workgroupId,
                        includeRoot}, this.GetWorkgroupAncestorsOperationCompleted, userState);
        }
        
        private void OnGetWorkgroupAncestorsOperationCompleted(object arg) {
            // With no subscriber, no notification is given.
            if ((this.GetWorkgroupAncestorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkgroupAncestorsCompleted(this, new GetWorkgroupAncestorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Only the login context and the id are sent. Unlike GetWorkgroupAncestors, there is no
        /// switch for including the starting workgroup.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroupDescendents", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] GetWorkgroupDescendents(string loginContextId, int workgroupId) {
            object[] results = this.Invoke("GetWorkgroupDescendents", new object[] {
                        loginContextId,
                        workgroupId});
            // As with the ancestor list, the array is returned exactly as deserialized.
            return ((WorkgroupDTO[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetWorkgroupDescendents without waiting. Pair it with EndGetWorkgroupDescendents.
        /// </summary>
        public System.IAsyncResult BeginGetWorkgroupDescendents(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkgroupDescendents", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call begun above and rethrows its error if it failed.
        /// </summary>
        public WorkgroupDTO[] EndGetWorkgroupDescendents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public void GetWorkgroupDescendentsAsync(string loginContextId, int workgroupId) {
            this.GetWorkgroupDescendentsAsync(loginContextId, workgroupId, null);
        }
        
        public void GetWorkgroupDescendentsAsync(string loginContextId, int workgroupId, object userState) {
            // Creates the descendants completion delegate once and keeps it for reuse.
            if ((this.GetWorkgroupDescendentsOperationCompleted == null)) {
                this.GetWorkgroupDescendentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkgroupDescendentsOperationCompleted);
            }
            // The response is delivered through GetWorkgroupDescendentsCompleted rather than
            // returned.
            this.InvokeAsync("GetWorkgroupDescendents", new object[] {
                        loginContextId,
                        workgroupId}, this.GetWorkgroupDescendentsOperationCompleted, userState);
        }
        
        private void OnGetWorkgroupDescendentsOperationCompleted(object arg) {
            // Results are dropped when GetWorkgroupDescendentsCompleted has no handler.
            if ((this.GetWorkgroupDescendentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkgroupDescendentsCompleted(this, new GetWorkgroupDescendentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The name goes out as a string element. How names are matched is decided by the service,
        /// not by this proxy.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroupByName", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO GetWorkgroupByName(string loginContextId, string workgroupName) {
            object[] results = this.Invoke("GetWorkgroupByName", new object[] {
                        loginContextId,
                        workgroupName});
            // A null results[0] passes through the cast as null, so callers should check for it
            // before use.
            return ((WorkgroupDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form; the name must stay second after loginContextId.
        /// </summary>
        public System.IAsyncResult BeginGetWorkgroupByName(string loginContextId, string workgroupName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkgroupByName", new object[] {
                        loginContextId,
                        workgroupName}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any error of the lookup started by BeginGetWorkgroupByName.
        /// </summary>
        public WorkgroupDTO EndGetWorkgroupByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO)(results[0]));
        }
        
        public void GetWorkgroupByNameAsync(string loginContextId, string workgroupName) {
            this.GetWorkgroupByNameAsync(loginContextId, workgroupName, null);
        }
        
        public void GetWorkgroupByNameAsync(string loginContextId, string workgroupName, object userState) {
            // One delegate per instance, created on first use.
            if ((this.GetWorkgroupByNameOperationCompleted == null)) {
                this.GetWorkgroupByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkgroupByNameOperationCompleted);
            }
            // GetWorkgroupByNameCompleted reports the lookup on the caller's synchronization
            // context.
            this.InvokeAsync("GetWorkgroupByName", new object[] {
                        loginContextId,
                        workgroupName}, this.GetWorkgroupByNameOperationCompleted, userState);
        }
        
        private void OnGetWorkgroupByNameOperationCompleted(object arg) {
            // No subscriber means the looked-up workgroup is discarded.
            if ((this.GetWorkgroupByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkgroupByNameCompleted(this, new GetWorkgroupByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends an id and a name, in that order, after loginContextId. The response is
        /// deserialized as a WorkgroupDTO, like the other lookups.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetChildTaskgroupByName", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO GetChildTaskgroupByName(string loginContextId, int workgroupId, string workgroupName) {
            // Position matters: swapping workgroupId and workgroupName here would fail to match
            // the int and string parameters.
            object[] results = this.Invoke("GetChildTaskgroupByName", new object[] {
                        loginContextId,
                        workgroupId,
                        workgroupName});
            // May be null when results[0] is null; the cast does not throw in that case.
            return ((WorkgroupDTO)(results[0]));
        }
        
        /// <summary>
        /// Same three values, in the same order, as the blocking form.
        /// </summary>
        public System.IAsyncResult BeginGetChildTaskgroupByName(string loginContextId, int workgroupId, string workgroupName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetChildTaskgroupByName", new object[] {
                        loginContextId,
                        workgroupId,
                        workgroupName}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginGetChildTaskgroupByName.
        /// </summary>
        public WorkgroupDTO EndGetChildTaskgroupByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO)(results[0]));
        }
        
        public void GetChildTaskgroupByNameAsync(string loginContextId, int workgroupId, string workgroupName) {
            this.GetChildTaskgroupByNameAsync(loginContextId, workgroupId, workgroupName, null);
        }
        
        public void GetChildTaskgroupByNameAsync(string loginContextId, int workgroupId, string workgroupName, object userState) {
            // Built lazily and reused for every later call of this operation on the instance.
            if ((this.GetChildTaskgroupByNameOperationCompleted == null)) {
                this.GetChildTaskgroupByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetChildTaskgroupByNameOperationCompleted);
            }
            // The outcome comes back through GetChildTaskgroupByNameCompleted with the given
            // userState.
            this.InvokeAsync("GetChildTaskgroupByName", new object[] {
                        loginContextId,
                        workgroupId,
                        workgroupName}, this.GetChildTaskgroupByNameOperationCompleted, userState);
        }
        
        private void OnGetChildTaskgroupByNameOperationCompleted(object arg) {
            // Dropped when nobody listens.
            if ((this.GetChildTaskgroupByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetChildTaskgroupByNameCompleted(this, new GetChildTaskgroupByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns nothing, so success is only the absence of an exception. Invoke throws
        /// SoapException or a transport exception when the call fails, and the result array is not
        /// read.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteWorkgroup(string loginContextId, int workgroupid) {
            this.Invoke("DeleteWorkgroup", new object[] {
                        loginContextId,
                        workgroupid});
        }
        
        /// <summary>
        /// Starts the delete. The outcome is known only after EndDeleteWorkgroup.
        /// </summary>
        public System.IAsyncResult BeginDeleteWorkgroup(string loginContextId, int workgroupid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteWorkgroup", new object[] {
                        loginContextId,
                        workgroupid}, callback, asyncState);
        }
        
        /// <summary>
        /// Has no value to return but must still be called, because EndInvoke is where an error
        /// from the delete is rethrown.
        /// </summary>
        public void EndDeleteWorkgroup(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteWorkgroupAsync(string loginContextId, int workgroupid) {
            this.DeleteWorkgroupAsync(loginContextId, workgroupid, null);
        }
        
        public void DeleteWorkgroupAsync(string loginContextId, int workgroupid, object userState) {
            // The delete completion delegate is created once per instance.
            if ((this.DeleteWorkgroupOperationCompleted == null)) {
                this.DeleteWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteWorkgroupOperationCompleted);
            }
            // DeleteWorkgroupCompleted signals completion, with any error, on the caller's
            // synchronization context.
            this.InvokeAsync("DeleteWorkgroup", new object[] {
                        loginContextId,
                        workgroupid}, this.DeleteWorkgroupOperationCompleted, userState);
        }
        
        private void OnDeleteWorkgroupOperationCompleted(object arg) {
            // With no handler, a failed delete goes unreported on this path.
            if ((this.DeleteWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // With no result to expose, the plain AsyncCompletedEventArgs is enough. It
                // carries only Error, Cancelled and UserState, and invokeArgs.Results is not
                // passed on.
                this.DeleteWorkgroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lists the queue for one reviewId. Entries come back as EmailQueueEntryDTO elements in a
        /// single array.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListReviewEmailQueue", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EmailQueueEntryDTO[] ListReviewEmailQueue(string loginContextId, int reviewId) {
            // Blocks until the queue listing is received.
            object[] results = this.Invoke("ListReviewEmailQueue", new object[] {
                        loginContextId,
                        reviewId});
            // The array is returned exactly as deserialized.
            return ((EmailQueueEntryDTO[])(results[0]));
        }
        
        /// <summary>
        /// reviewId must stay second, matching ListReviewEmailQueue.
        /// </summary>
        public System.IAsyncResult BeginListReviewEmailQueue(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListReviewEmailQueue", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any error of the matching Begin call.
        /// </summary>
        public EmailQueueEntryDTO[] EndListReviewEmailQueue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EmailQueueEntryDTO[])(results[0]));
        }
        
        public void ListReviewEmailQueueAsync(string loginContextId, int reviewId) {
            this.ListReviewEmailQueueAsync(loginContextId, reviewId, null);
        }
        
        public void ListReviewEmailQueueAsync(string loginContextId, int reviewId, object userState) {
            // The completion delegate is kept per instance after the first call.
            if ((this.ListReviewEmailQueueOperationCompleted == null)) {
                this.ListReviewEmailQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListReviewEmailQueueOperationCompleted);
            }
            // Results arrive through ListReviewEmailQueueCompleted.
            this.InvokeAsync("ListReviewEmailQueue", new object[] {
                        loginContextId,
                        reviewId}, this.ListReviewEmailQueueOperationCompleted, userState);
        }
        
        private void OnListReviewEmailQueueOperationCompleted(object arg) {
            // Skipped when no handler is attached.
            if ((this.ListReviewEmailQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListReviewEmailQueueCompleted(this, new ListReviewEmailQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The only argument is loginContextId, so the wrapped request element holds a single
        /// child.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListAdminEmailQueue", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EmailQueueEntryDTO[] ListAdminEmailQueue(string loginContextId) {
            // A one-element array, because Invoke still takes the parameters as an array.
            object[] results = this.Invoke("ListAdminEmailQueue", new object[] {
                        loginContextId});
            return ((EmailQueueEntryDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start with the single login context value.
        /// </summary>
        public System.IAsyncResult BeginListAdminEmailQueue(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListAdminEmailQueue", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginListAdminEmailQueue and returns its array or rethrows its error.
        /// </summary>
        public EmailQueueEntryDTO[] EndListAdminEmailQueue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EmailQueueEntryDTO[])(results[0]));
        }
        
        public void ListAdminEmailQueueAsync(string loginContextId) {
            this.ListAdminEmailQueueAsync(loginContextId, null);
        }
        
        public void ListAdminEmailQueueAsync(string loginContextId, object userState) {
            // Lazily created completion delegate for the admin queue listing.
            if ((this.ListAdminEmailQueueOperationCompleted == null)) {
                this.ListAdminEmailQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListAdminEmailQueueOperationCompleted);
            }
            // Delivered later through ListAdminEmailQueueCompleted.
            this.InvokeAsync("ListAdminEmailQueue", new object[] {
                        loginContextId}, this.ListAdminEmailQueueOperationCompleted, userState);
        }
        
        private void OnListAdminEmailQueueOperationCompleted(object arg) {
            // Discarded when no handler is attached.
            if ((this.ListAdminEmailQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListAdminEmailQueueCompleted(this, new ListAdminEmailQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches one entry by queueEntryId, with the same DTO type the list operations return.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetEmailQueueEntry", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EmailQueueEntryDTO GetEmailQueueEntry(string loginContextId, int queueEntryId) {
            object[] results = this.Invoke("GetEmailQueueEntry", new object[] {
                        loginContextId,
                        queueEntryId});
            // results[0] may be null, and the cast keeps it null.
            return ((EmailQueueEntryDTO)(results[0]));
        }
        
        /// <summary>
        /// Same order as GetEmailQueueEntry: context first, then the entry id.
        /// </summary>
        public System.IAsyncResult BeginGetEmailQueueEntry(string loginContextId, int queueEntryId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEmailQueueEntry", new object[] {
                        loginContextId,
                        queueEntryId}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows the failure of the matching Begin call, if any.
        /// </summary>
        public EmailQueueEntryDTO EndGetEmailQueueEntry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EmailQueueEntryDTO)(results[0]));
        }
        
        public void GetEmailQueueEntryAsync(string loginContextId, int queueEntryId) {
            this.GetEmailQueueEntryAsync(loginContextId, queueEntryId, null);
        }
        
        public void GetEmailQueueEntryAsync(string loginContextId, int queueEntryId, object userState) {
            // Created on first use and reused afterwards.
            if ((this.GetEmailQueueEntryOperationCompleted == null)) {
                this.GetEmailQueueEntryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEmailQueueEntryOperationCompleted);
            }
            // The entry arrives through GetEmailQueueEntryCompleted.
            this.InvokeAsync("GetEmailQueueEntry", new object[] {
                        loginContextId,
                        queueEntryId}, this.GetEmailQueueEntryOperationCompleted, userState);
        }
        
        private void OnGetEmailQueueEntryOperationCompleted(object arg) {
            // Nothing is reported without a subscriber.
            if ((this.GetEmailQueueEntryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEmailQueueEntryCompleted(this, new GetEmailQueueEntryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a string whose content comes entirely from the service; the proxy passes it
        /// through without parsing.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CheckReviewEmailStatus", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckReviewEmailStatus(string loginContextId, int reviewId) {
            object[] results = this.Invoke("CheckReviewEmailStatus", new object[] {
                        loginContextId,
                        reviewId});
            // A null results[0] stays null through the string cast.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginCheckReviewEmailStatus(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckReviewEmailStatus", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the same string as the blocking call, or rethrows its error.
        /// </summary>
        public string EndCheckReviewEmailStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void CheckReviewEmailStatusAsync(string loginContextId, int reviewId) {
            this.CheckReviewEmailStatusAsync(loginContextId, reviewId, null);
        }
        
        public void CheckReviewEmailStatusAsync(string loginContextId, int reviewId, object userState) {
            // One delegate per instance for this status check.
            if ((this.CheckReviewEmailStatusOperationCompleted == null)) {
                this.CheckReviewEmailStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckReviewEmailStatusOperationCompleted);
            }
            // CheckReviewEmailStatusCompleted later carries the status string.
            this.InvokeAsync("CheckReviewEmailStatus", new object[] {
                        loginContextId,
                        reviewId}, this.CheckReviewEmailStatusOperationCompleted, userState);
        }
        
        private void OnCheckReviewEmailStatusOperationCompleted(object arg) {
            // Without a handler, the status is not reported.
            if ((this.CheckReviewEmailStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckReviewEmailStatusCompleted(this, new CheckReviewEmailStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Status check that takes only loginContextId, with no review id.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CheckAdminEmailStatus", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckAdminEmailStatus(string loginContextId) {
            object[] results = this.Invoke("CheckAdminEmailStatus", new object[] {
                        loginContextId});
            // Passed through unparsed; null stays null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Single-value array, matching CheckAdminEmailStatus.
        /// </summary>
        public System.IAsyncResult BeginCheckAdminEmailStatus(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckAdminEmailStatus", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be paired with BeginCheckAdminEmailStatus's IAsyncResult.
        /// </summary>
        public string EndCheckAdminEmailStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void CheckAdminEmailStatusAsync(string loginContextId) {
            this.CheckAdminEmailStatusAsync(loginContextId, null);
        }
        
        public void CheckAdminEmailStatusAsync(string loginContextId, object userState) {
            // Lazily created and reused for later admin status checks.
            if ((this.CheckAdminEmailStatusOperationCompleted == null)) {
                this.CheckAdminEmailStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckAdminEmailStatusOperationCompleted);
            }
            // Reports through CheckAdminEmailStatusCompleted on the captured context.
            this.InvokeAsync("CheckAdminEmailStatus", new object[] {
                        loginContextId}, this.CheckAdminEmailStatusOperationCompleted, userState);
        }
        
        private void OnCheckAdminEmailStatusOperationCompleted(object arg) {
            // The status is discarded when nothing subscribes.
            if ((this.CheckAdminEmailStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckAdminEmailStatusCompleted(this, new CheckAdminEmailStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
