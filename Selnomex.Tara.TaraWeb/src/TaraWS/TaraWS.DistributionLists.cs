/*
 * Exposes web-service operations for participant review counts, distribution lists and their
 * entries, comments and client enabling as methods on a SOAP HTTP client. Each operation comes in
 * three forms that send the same argument array under the same operation name: a blocking call
 * that returns element zero of the result array, a Begin/End pair in the IAsyncResult pattern, and
 * an event-based Async pair. An Async call creates its SendOrPostCallback field on first use,
 * hands it to InvokeAsync, and on completion raises the matching Completed event with the outcome
 * wrapped in an event-args object. The only state kept here is those callback fields and the
 * events; the endpoint, credentials and pending-call tracking live in the base class. An End
 * method must receive the IAsyncResult from its own Begin method, and CancelAsync finds pending
 * Async calls by their userState.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    #pragma warning disable 1591

    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Completion handler for the DeleteParticipant event-based call, run through the callback
        /// that was handed to InvokeAsync. The operation returns nothing, so only Error, Cancelled
        /// and UserState are forwarded in a plain AsyncCompletedEventArgs. Subscribers must check
        /// Error before treating the delete as done.
        /// </summary>
        private void OnDeleteParticipantOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped silently; nothing is
            // thrown back to the thread that started the call.
            if ((this.DeleteParticipantCompleted != null)) {
                // The argument is the InvokeCompletedEventArgs the base class built for this call;
                // the cast holds only because this method is reached through its own callback
                // field.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteParticipantCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Blocking call. With literal use and wrapped style, the request body is one element named
        /// after the operation, holding the four arguments as children. Invoke finds this attribute
        /// through the method-name string, so that string must stay equal to this C# method's name,
        /// or the call fails at run time.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetParticipantsSubReviewCountByReviewId", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetParticipantsSubReviewCountByReviewId(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview) {
            // The array order must match the signature's parameter order, because the serializer
            // pairs elements with parameters by position. Swapping subjectId and reviewId here
            // would still compile but would send each value under the other's element.
            object[] results = this.Invoke("GetParticipantsSubReviewCountByReviewId", new object[] {
                        loginContextId,
                        subjectId,
                        reviewId,
                        excludeCompletedReview});
            // Element zero holds the operation's return value. The cast unboxes it, so anything
            // other than a boxed int throws InvalidCastException. A SOAP fault from the server
            // surfaces earlier, as an exception thrown out of Invoke.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetParticipantsSubReviewCountByReviewId(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking and returns the IAsyncResult that
            // EndGetParticipantsSubReviewCountByReviewId needs. The callback runs when the
            // response is in, and asyncState comes back through IAsyncResult.AsyncState.
            return this.BeginInvoke("GetParticipantsSubReviewCountByReviewId", new object[] {
                        loginContextId,
                        subjectId,
                        reviewId,
                        excludeCompletedReview}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetParticipantsSubReviewCountByReviewId(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the response if it has not arrived yet, and rethrows here any
            // failure of the call. The Begin method does not report errors, so skipping this call
            // loses them.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <remarks/>
        public void GetParticipantsSubReviewCountByReviewIdAsync(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview) {
            // Passes a null userState, so this call carries no distinct state object by which
            // CancelAsync could single it out.
            this.GetParticipantsSubReviewCountByReviewIdAsync(loginContextId, subjectId, reviewId, excludeCompletedReview, null);
        }
        /// <remarks/>
        public void GetParticipantsSubReviewCountByReviewIdAsync(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview, object userState) {
            // The delegate is created once per client instance and then reused, so all calls to
            // this operation share one completion callback; UserState in the event args tells
            // simultaneous calls apart.
            if ((this.GetParticipantsSubReviewCountByReviewIdOperationCompleted == null)) {
                this.GetParticipantsSubReviewCountByReviewIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetParticipantsSubReviewCountByReviewIdOperationCompleted);
            }
            // InvokeAsync returns at once. The completion callback is posted through the
            // synchronization context that was current here, so on a UI thread the Completed
            // handler runs back on that thread rather than on a pool thread.
            this.InvokeAsync("GetParticipantsSubReviewCountByReviewId", new object[] {
                        loginContextId,
                        subjectId,
                        reviewId,
                        excludeCompletedReview}, this.GetParticipantsSubReviewCountByReviewIdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetParticipantsSubReviewCountByReviewIdCompleted with a typed args object
        /// carrying the raw Results array together with Error, Cancelled and UserState. The count
        /// is unboxed from that array only when a subscriber reads it.
        /// </summary>
        private void OnGetParticipantsSubReviewCountByReviewIdOperationCompleted(object arg) {
            if ((this.GetParticipantsSubReviewCountByReviewIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // When Error is set or Cancelled is true, the Results array passed along should
                // not be relied on for a count.
                this.GetParticipantsSubReviewCountByReviewIdCompleted(this, new GetParticipantsSubReviewCountByReviewIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Blocking call that sends login context, workgroup and subject and returns an array of
        /// distribution-list records. The attribute fixes the SOAP action and the wrapped request
        /// element, so the method name must match the string given to Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListDistLists", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistListDTO[] ListDistLists(string loginContextId, int workgroupId, int subjectId) {
            // Argument order login context, workgroup, subject must match the parameter list,
            // because elements are paired with parameters by position.
            object[] results = this.Invoke("ListDistLists", new object[] {
                        loginContextId,
                        workgroupId,
                        subjectId});
            // If element zero is null the array cast yields null rather than throwing, so callers
            // should handle a null array as well as an empty one.
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListDistLists(string loginContextId, int workgroupId, int subjectId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListDistLists; keep the returned IAsyncResult for
            // EndListDistLists.
            return this.BeginInvoke("ListDistLists", new object[] {
                        loginContextId,
                        workgroupId,
                        subjectId}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistListDTO[] EndListDistLists(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the request begun by BeginListDistLists, and returns the
            // deserialized array, which may be null.
            object[] results = this.EndInvoke(asyncResult);
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListDistListsAsync(string loginContextId, int workgroupId, int subjectId) {
            // Starts the call with a null userState, which CancelAsync cannot tell apart from
            // other calls started the same way.
            this.ListDistListsAsync(loginContextId, workgroupId, subjectId, null);
        }
        
        /// <remarks/>
        public void ListDistListsAsync(string loginContextId, int workgroupId, int subjectId, object userState) {
            // The completion delegate is built once and then shared by every ListDistListsAsync
            // call on this client.
            if ((this.ListDistListsOperationCompleted == null)) {
                this.ListDistListsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListDistListsOperationCompleted);
            }
            // Returns at once. Results arrive only through ListDistListsCompleted, raised on the
            // synchronization context captured here.
            this.InvokeAsync("ListDistLists", new object[] {
                        loginContextId,
                        workgroupId,
                        subjectId}, this.ListDistListsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps Results with Error, Cancelled and UserState in ListDistListsCompletedEventArgs.
        /// Without a subscriber the returned lists are discarded.
        /// </summary>
        private void OnListDistListsOperationCompleted(object arg) {
            if ((this.ListDistListsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListDistListsCompleted(this, new ListDistListsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A separate SOAP operation that sends only login context and workgroup, without a
        /// subject. Invoke identifies the operation by the method-name string, so each variant
        /// needs its own distinct C# name rather than an overload, which name-based lookup could
        /// not tell apart.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListDistLists1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistListDTO[] ListDistLists1(string loginContextId, int workgroupId) {
            // The two arguments are matched to loginContextId and workgroupId by position.
            object[] results = this.Invoke("ListDistLists1", new object[] {
                        loginContextId,
                        workgroupId});
            // Same array cast as ListDistLists: a null element gives a null array, and a non-array
            // element throws InvalidCastException.
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListDistLists1(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListDistLists1; pair it only with EndListDistLists1, since
            // mixing up the variants' End methods would read the wrong operation's result.
            return this.BeginInvoke("ListDistLists1", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistListDTO[] EndListDistLists1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListDistLists1Async(string loginContextId, int workgroupId) {
            this.ListDistLists1Async(loginContextId, workgroupId, null);
        }
        
        /// <remarks/>
        public void ListDistLists1Async(string loginContextId, int workgroupId, object userState) {
            // The callback field for this variant is kept apart from the ListDistLists field, so
            // each variant raises only its own Completed event.
            if ((this.ListDistLists1OperationCompleted == null)) {
                this.ListDistLists1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListDistLists1OperationCompleted);
            }
            this.InvokeAsync("ListDistLists1", new object[] {
                        loginContextId,
                        workgroupId}, this.ListDistLists1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListDistLists1Completed with the array still unconverted inside Results,
        /// alongside the error and cancellation state.
        /// </summary>
        private void OnListDistLists1OperationCompleted(object arg) {
            if ((this.ListDistLists1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListDistLists1Completed(this, new ListDistLists1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only the login context and returns an array of distribution-list records; the
        /// request element holds a single child.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListAllDistLists", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistListDTO[] ListAllDistLists(string loginContextId) {
            // A one-element argument array still has to be passed, because Invoke always takes an
            // array matched position by position to the parameters.
            object[] results = this.Invoke("ListAllDistLists", new object[] {
                        loginContextId});
            // The cast yields null when element zero is null, so check for null as well as for an
            // empty array.
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListAllDistLists(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListAllDistLists; its IAsyncResult belongs to
            // EndListAllDistLists.
            return this.BeginInvoke("ListAllDistLists", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistListDTO[] EndListAllDistLists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListAllDistListsAsync(string loginContextId) {
            this.ListAllDistListsAsync(loginContextId, null);
        }
        
        /// <remarks/>
        public void ListAllDistListsAsync(string loginContextId, object userState) {
            // Created on first use and then reused for every ListAllDistListsAsync call on this
            // client.
            if ((this.ListAllDistListsOperationCompleted == null)) {
                this.ListAllDistListsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListAllDistListsOperationCompleted);
            }
            this.InvokeAsync("ListAllDistLists", new object[] {
                        loginContextId}, this.ListAllDistListsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the outcome of ListAllDistListsAsync to ListAllDistListsCompleted; without
        /// subscribers the result and any error are discarded.
        /// </summary>
        private void OnListAllDistListsOperationCompleted(object arg) {
            if ((this.ListAllDistListsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListAllDistListsCompleted(this, new ListAllDistListsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A separate operation from ListAllDistLists, with its own SOAP action, that adds the
        /// workgroup as a second argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListAllDistLists2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistListDTO[] ListAllDistLists2(string loginContextId, int workgroupId) {
            // Position order login context, then workgroup, must match the parameter list.
            object[] results = this.Invoke("ListAllDistLists2", new object[] {
                        loginContextId,
                        workgroupId});
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListAllDistLists2(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListAllDistLists2; finish it with EndListAllDistLists2 to read
            // the array or observe a failure.
            return this.BeginInvoke("ListAllDistLists2", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistListDTO[] EndListAllDistLists2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DistListDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListAllDistLists2Async(string loginContextId, int workgroupId) {
            this.ListAllDistLists2Async(loginContextId, workgroupId, null);
        }
        
        /// <remarks/>
        public void ListAllDistLists2Async(string loginContextId, int workgroupId, object userState) {
            // Callback field kept per operation, so ListAllDistLists2Completed fires only for
            // calls made through ListAllDistLists2Async.
            if ((this.ListAllDistLists2OperationCompleted == null)) {
                this.ListAllDistLists2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListAllDistLists2OperationCompleted);
            }
            this.InvokeAsync("ListAllDistLists2", new object[] {
                        loginContextId,
                        workgroupId}, this.ListAllDistLists2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps Results with Error, Cancelled and UserState in ListAllDistLists2CompletedEventArgs
        /// for subscribers.
        /// </summary>
        private void OnListAllDistLists2OperationCompleted(object arg) {
            if ((this.ListAllDistLists2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListAllDistLists2Completed(this, new ListAllDistLists2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches one distribution-list record by the integer id passed as distlistid, and returns
        /// a single object rather than an array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetDistList", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistListDTO GetDistList(string loginContextId, int distlistid) {
            // The parameter is named distlistid in lower case, and that name sets the request
            // element, so renaming the parameter changes what is sent.
            object[] results = this.Invoke("GetDistList", new object[] {
                        loginContextId,
                        distlistid});
            // A reference cast, so a null element comes back as null; callers must handle a null
            // result when no record is returned.
            return ((DistListDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDistList(string loginContextId, int distlistid, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetDistList; finish it with EndGetDistList.
            return this.BeginInvoke("GetDistList", new object[] {
                        loginContextId,
                        distlistid}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistListDTO EndGetDistList(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the GetDistList request and otherwise returns the record,
            // which may be null.
            object[] results = this.EndInvoke(asyncResult);
            return ((DistListDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetDistListAsync(string loginContextId, int distlistid) {
            this.GetDistListAsync(loginContextId, distlistid, null);
        }
        
        /// <remarks/>
        public void GetDistListAsync(string loginContextId, int distlistid, object userState) {
            // Created once, then shared by every GetDistListAsync call; UserState in the args
            // tells simultaneous lookups apart.
            if ((this.GetDistListOperationCompleted == null)) {
                this.GetDistListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDistListOperationCompleted);
            }
            this.InvokeAsync("GetDistList", new object[] {
                        loginContextId,
                        distlistid}, this.GetDistListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDistListCompleted with the record still unconverted inside Results.
        /// </summary>
        private void OnGetDistListOperationCompleted(object arg) {
            if ((this.GetDistListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDistListCompleted(this, new GetDistListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a whole distribution-list record, serialized as XML under the dto element, and
        /// returns an int from the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveDistList", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveDistList(string loginContextId, DistListDTO dto) {
            // The record is serialized when the request is written, so later changes to it do not
            // affect a request that has already been sent.
            object[] results = this.Invoke("SaveDistList", new object[] {
                        loginContextId,
                        dto});
            // Unboxes the returned int; anything other than a boxed int throws
            // InvalidCastException here.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveDistList(string loginContextId, DistListDTO dto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking save; the int result is available only through EndSaveDistList.
            return this.BeginInvoke("SaveDistList", new object[] {
                        loginContextId,
                        dto}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSaveDistList(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the save and returns the int after unboxing it from element
            // zero.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SaveDistListAsync(string loginContextId, DistListDTO dto) {
            this.SaveDistListAsync(loginContextId, dto, null);
        }
        
        /// <remarks/>
        public void SaveDistListAsync(string loginContextId, DistListDTO dto, object userState) {
            // Created on first use and reused by every SaveDistListAsync call on this client.
            if ((this.SaveDistListOperationCompleted == null)) {
                this.SaveDistListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveDistListOperationCompleted);
            }
            this.InvokeAsync("SaveDistList", new object[] {
                        loginContextId,
                        dto}, this.SaveDistListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SaveDistListCompleted with the raw Results array; the int is unboxed only when a
        /// subscriber reads it.
        /// </summary>
        private void OnSaveDistListOperationCompleted(object arg) {
            if ((this.SaveDistListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveDistListCompleted(this, new SaveDistListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a login context and an object id and returns nothing. The result array from Invoke
        /// is ignored, so a failure can be seen only as an exception thrown out of Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteDistListEntry", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDistListEntry(string loginContextId, int objectid) {
            // The return value of Invoke is discarded, because this operation returns no value.
            this.Invoke("DeleteDistListEntry", new object[] {
                        loginContextId,
                        objectid});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteDistListEntry(string loginContextId, int objectid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDistListEntry", new object[] {
                        loginContextId,
                        objectid}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteDistListEntry(System.IAsyncResult asyncResult) {
            // Even with no result to return, EndInvoke is what rethrows a failed delete; skipping
            // it hides errors from the Begin call.
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void DeleteDistListEntryAsync(string loginContextId, int objectid) {
            this.DeleteDistListEntryAsync(loginContextId, objectid, null);
        }
        
        /// <remarks/>
        public void DeleteDistListEntryAsync(string loginContextId, int objectid, object userState) {
            // Created once and shared by every DeleteDistListEntryAsync call.
            if ((this.DeleteDistListEntryOperationCompleted == null)) {
                this.DeleteDistListEntryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDistListEntryOperationCompleted);
            }
            this.InvokeAsync("DeleteDistListEntry", new object[] {
                        loginContextId,
                        objectid}, this.DeleteDistListEntryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards only Error, Cancelled and UserState, since the delete returns no data;
        /// subscribers learn of success only from Error being null.
        /// </summary>
        private void OnDeleteDistListEntryOperationCompleted(object arg) {
            if ((this.DeleteDistListEntryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDistListEntryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as DeleteDistListEntry but a distinct SOAP operation: it sends the object id
        /// under the name DeleteDistList.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteDistList", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDistList(string loginContextId, int objectid) {
            // No result is read; a fault from the server surfaces only as an exception thrown
            // here.
            this.Invoke("DeleteDistList", new object[] {
                        loginContextId,
                        objectid});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteDistList(string loginContextId, int objectid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDistList", new object[] {
                        loginContextId,
                        objectid}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteDistList(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the request begun by BeginDeleteDistList; it returns
            // nothing.
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void DeleteDistListAsync(string loginContextId, int objectid) {
            this.DeleteDistListAsync(loginContextId, objectid, null);
        }
        
        /// <remarks/>
        public void DeleteDistListAsync(string loginContextId, int objectid, object userState) {
            // Callback field for DeleteDistList, kept separate from the entry-delete field so the
            // two Completed events do not cross.
            if ((this.DeleteDistListOperationCompleted == null)) {
                this.DeleteDistListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDistListOperationCompleted);
            }
            this.InvokeAsync("DeleteDistList", new object[] {
                        loginContextId,
                        objectid}, this.DeleteDistListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DeleteDistListCompleted with a plain AsyncCompletedEventArgs that carries no
        /// Results.
        /// </summary>
        private void OnDeleteDistListOperationCompleted(object arg) {
            if ((this.DeleteDistListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDistListCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lists the entries of one distribution list. It sends list id, workgroup and the
        /// showInactiveUsers flag, the flag as an XML boolean, and returns an array of entry
        /// records.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListDistEntries", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistEntryDTO[] ListDistEntries(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers) {
            // Four arguments in signature order; distListId and workgroupId are both int, so
            // swapping them would compile and send wrong ids.
            object[] results = this.Invoke("ListDistEntries", new object[] {
                        loginContextId,
                        distListId,
                        workgroupId,
                        showInactiveUsers});
            // The array cast yields null when element zero is null, so check for null before
            // iterating.
            return ((DistEntryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListDistEntries(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListDistEntries, taking the same four values in the same order.
            return this.BeginInvoke("ListDistEntries", new object[] {
                        loginContextId,
                        distListId,
                        workgroupId,
                        showInactiveUsers}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistEntryDTO[] EndListDistEntries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DistEntryDTO[])(results[0]));
        }

        /// <remarks/>
        public void ListDistEntriesAsync(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers) {
            this.ListDistEntriesAsync(loginContextId, distListId, workgroupId, showInactiveUsers, null);
        }
        
        /// <remarks/>
        public void ListDistEntriesAsync(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers, object userState) {
            // Created once, then shared by every ListDistEntriesAsync call.
            if ((this.ListDistEntriesOperationCompleted == null)) {
                this.ListDistEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListDistEntriesOperationCompleted);
            }
            this.InvokeAsync("ListDistEntries", new object[] {
                        loginContextId,
                        distListId,
                        workgroupId,
                        showInactiveUsers}, this.ListDistEntriesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListDistEntriesCompleted with the entries still unconverted inside Results.
        /// </summary>
        private void OnListDistEntriesOperationCompleted(object arg) {
            if ((this.ListDistEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListDistEntriesCompleted(this, new ListDistEntriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A separate operation that takes a search string instead of a list id, sent with login
        /// context and workgroup, and returns matching entry records.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListDistEntries1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DistEntryDTO[] ListDistEntries1(string loginContextId, string searchString, int workgroupId) {
            // The search string sits second in the array, between login context and workgroup,
            // matching the parameter list.
            object[] results = this.Invoke("ListDistEntries1", new object[] {
                        loginContextId,
                        searchString,
                        workgroupId});
            // Null element zero gives a null array, which callers should treat apart from an empty
            // match list.
            return ((DistEntryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListDistEntries1(string loginContextId, string searchString, int workgroupId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListDistEntries1; finish it with EndListDistEntries1.
            return this.BeginInvoke("ListDistEntries1", new object[] {
                        loginContextId,
                        searchString,
                        workgroupId}, callback, asyncState);
        }
        
        /// <remarks/>
        public DistEntryDTO[] EndListDistEntries1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DistEntryDTO[])(results[0]));
        }

        /// <remarks/>
        public void ListDistEntries1Async(string loginContextId, string searchString, int workgroupId) {
            this.ListDistEntries1Async(loginContextId, searchString, workgroupId, null);
        }
        
        /// <remarks/>
        public void ListDistEntries1Async(string loginContextId, string searchString, int workgroupId, object userState) {
            // Callback field for this variant only, so ListDistEntries1Completed fires only for
            // calls made through ListDistEntries1Async.
            if ((this.ListDistEntries1OperationCompleted == null)) {
                this.ListDistEntries1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListDistEntries1OperationCompleted);
            }
            this.InvokeAsync("ListDistEntries1", new object[] {
                        loginContextId,
                        searchString,
                        workgroupId}, this.ListDistEntries1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards Results with Error, Cancelled and UserState in
        /// ListDistEntries1CompletedEventArgs.
        /// </summary>
        private void OnListDistEntries1OperationCompleted(object arg) {
            if ((this.ListDistEntries1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListDistEntries1Completed(this, new ListDistEntries1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a list id and an array of entry records, serialized as repeated child elements
        /// under dedto, and returns nothing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveDistListEntries", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveDistListEntries(string loginContextId, int distListId, DistEntryDTO[] dedto) {
            // The whole array is written into one request; nothing comes back, so a failure shows
            // only as an exception thrown out of Invoke.
            this.Invoke("SaveDistListEntries", new object[] {
                        loginContextId,
                        distListId,
                        dedto});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveDistListEntries(string loginContextId, int distListId, DistEntryDTO[] dedto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking save of the entry array; EndSaveDistListEntries must be called to see a
            // failure.
            return this.BeginInvoke("SaveDistListEntries", new object[] {
                        loginContextId,
                        distListId,
                        dedto}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSaveDistListEntries(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void SaveDistListEntriesAsync(string loginContextId, int distListId, DistEntryDTO[] dedto) {
            this.SaveDistListEntriesAsync(loginContextId, distListId, dedto, null);
        }
        
        /// <remarks/>
        public void SaveDistListEntriesAsync(string loginContextId, int distListId, DistEntryDTO[] dedto, object userState) {
            // Created once and shared by every SaveDistListEntriesAsync call.
            if ((this.SaveDistListEntriesOperationCompleted == null)) {
                this.SaveDistListEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveDistListEntriesOperationCompleted);
            }
            this.InvokeAsync("SaveDistListEntries", new object[] {
                        loginContextId,
                        distListId,
                        dedto}, this.SaveDistListEntriesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SaveDistListEntriesCompleted with only Error, Cancelled and UserState, since the
        /// operation returns no data.
        /// </summary>
        private void OnSaveDistListEntriesOperationCompleted(object arg) {
            if ((this.SaveDistListEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveDistListEntriesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes its filter values bundled in a single ListCommentParamsDTO rather than as separate
        /// arguments, and returns an array of comment records.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListComments", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentDTO[] ListComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // The parameter object is serialized whole as the second child element of the request.
            object[] results = this.Invoke("ListComments", new object[] {
                        loginContextId,
                        listCommentParamsDto});
            // A reference cast, so a null element yields a null array rather than an exception.
            return ((CommentDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ListComments; finish it with EndListComments.
            return this.BeginInvoke("ListComments", new object[] {
                        loginContextId,
                        listCommentParamsDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentDTO[] EndListComments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentDTO[])(results[0]));
        }

        /// <remarks/>
        public void ListCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            this.ListCommentsAsync(loginContextId, listCommentParamsDto, null);
        }
        
        /// <remarks/>
        public void ListCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, object userState) {
            // Created on first use, then reused by every ListCommentsAsync call.
            if ((this.ListCommentsOperationCompleted == null)) {
                this.ListCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentsOperationCompleted);
            }
            this.InvokeAsync("ListComments", new object[] {
                        loginContextId,
                        listCommentParamsDto}, this.ListCommentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListCommentsCompleted with the comment array still unconverted inside Results.
        /// </summary>
        private void OnListCommentsOperationCompleted(object arg) {
            if ((this.ListCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListCommentsCompleted(this, new ListCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unlike the other operations here, the access key comes first and the login context
        /// second; it returns nothing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/EnableTrustedClient", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void EnableTrustedClient(string accessKey, string loginContextId) {
            // The order accessKey, then loginContextId, must match the parameter list. Both are
            // strings, so swapping them would compile and send each under the other's element.
            this.Invoke("EnableTrustedClient", new object[] {
                        accessKey,
                        loginContextId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginEnableTrustedClient(string accessKey, string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnableTrustedClient", new object[] {
                        accessKey,
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndEnableTrustedClient(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the request begun by BeginEnableTrustedClient; there is no
            // result to read.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void EnableTrustedClientAsync(string accessKey, string loginContextId) {
            this.EnableTrustedClientAsync(accessKey, loginContextId, null);
        }
        
        /// <remarks/>
        public void EnableTrustedClientAsync(string accessKey, string loginContextId, object userState) {
            // Created once and shared by every EnableTrustedClientAsync call on this client.
            if ((this.EnableTrustedClientOperationCompleted == null)) {
                this.EnableTrustedClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnableTrustedClientOperationCompleted);
            }
            this.InvokeAsync("EnableTrustedClient", new object[] {
                        accessKey,
                        loginContextId}, this.EnableTrustedClientOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises EnableTrustedClientCompleted with a plain AsyncCompletedEventArgs; a null Error
        /// is the only sign the call succeeded.
        /// </summary>
        private void OnEnableTrustedClientOperationCompleted(object arg) {
            if ((this.EnableTrustedClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnableTrustedClientCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            // Forwards to the base class, which cancels the pending Async call started with this
            // same userState object. Calls started with a null userState cannot be singled out.
            base.CancelAsync(userState);
        }
        
        /// <summary>
        /// Returns true only for a URL whose host is localhost, compared ordinally ignoring case,
        /// and whose port is 1024 or higher. A localhost URL with port 8080 gives true; the same
        /// host with no explicit http port gives 80 and so false.
        /// </summary>
        private bool IsLocalFileSystemWebService(string url) {
            // Null or empty input returns false before the Uri constructor, which would throw on
            // either value.
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            // A relative or malformed string makes this constructor throw UriFormatException, and
            // nothing here catches it, so the exception reaches the caller.
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    #pragma warning restore 1591
}
