/*
 * Client-side SOAP proxy calls to a remote service covering edits, review zones, bookmarks,
 * culture settings, review-pane embedding, review search, warnings, checkout mode and markup
 * transformation. Each remote operation is offered in up to three calling styles, and all of them
 * go through the base SoapHttpClientProtocol. The blocking style uses Invoke, the Begin/End pair
 * uses BeginInvoke and EndInvoke, and the event-based Async style uses InvokeAsync, whose
 * completion lands in a private On...OperationCompleted handler that raises the matching
 * ...Completed event. The string passed to those base calls names the attributed method on this
 * class, from which the base class reads the SOAP action, namespaces and parameter layout, so the
 * object array must list the arguments in that method's declared order. The only state shared
 * across calls is one lazily created SendOrPostCallback per operation, kept in a field and reused
 * by every Async call of that operation.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts DeleteEditVersion without blocking and returns the IAsyncResult that must later
        /// be passed to EndDeleteEditVersion; callback fires when the response is in, and
        /// asyncState rides along on the IAsyncResult for the caller's own bookkeeping.
        /// </summary>
        public System.IAsyncResult BeginDeleteEditVersion(string loginContextId, int editVersionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteEditVersion", new object[] {
                        loginContextId,
                        editVersionId}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the request begun by BeginDeleteEditVersion if it is still running; there is
        /// no result to read, but EndInvoke rethrows any transport error or SOAP fault here, so
        /// this call is where a failed delete shows up.
        /// </summary>
        public void EndDeleteEditVersion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Passes a null userState, so the completion event reports null in UserState and this call
        /// cannot be told apart from other null-state calls or cancelled individually.
        /// </summary>
        public void DeleteEditVersionAsync(string loginContextId, int editVersionId) {
            this.DeleteEditVersionAsync(loginContextId, editVersionId, null);
        }
        
        /// <summary>
        /// Returns at once; the outcome comes only through DeleteEditVersionCompleted, never as an
        /// exception from this method for a server-side failure.
        /// </summary>
        public void DeleteEditVersionAsync(string loginContextId, int editVersionId, object userState) {
            // The delegate is built on the first Async call and kept in the field, so every later
            // call reuses the same instance and all completions of this operation go through the
            // one handler below.
            if ((this.DeleteEditVersionOperationCompleted == null)) {
                this.DeleteEditVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteEditVersionOperationCompleted);
            }
            // userState is handed back in the completion event args and can also be passed to the
            // base class's CancelAsync to cancel this particular pending call.
            this.InvokeAsync("DeleteEditVersion", new object[] {
                        loginContextId,
                        editVersionId}, this.DeleteEditVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// InvokeAsync posts this callback to the synchronization context captured when the call
        /// started, so on a UI thread the handler and its subscribers run on that thread and can
        /// touch its controls directly.
        /// </summary>
        private void OnDeleteEditVersionOperationCompleted(object arg) {
            // With no subscriber attached, the outcome, including any error, is dropped silently;
            // subscribe before calling DeleteEditVersionAsync to learn about failures.
            if ((this.DeleteEditVersionCompleted != null)) {
                // The posted argument is the InvokeCompletedEventArgs the base class builds for
                // the finished call, carrying Results, Error, Cancelled and UserState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A void operation has no Results to expose, so only Error, Cancelled and
                // UserState are forwarded in a plain AsyncCompletedEventArgs; subscribers must
                // check Error before treating the version as deleted.
                this.DeleteEditVersionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Literal use with Wrapped style means the request body is a single element named
        /// DeleteEdit in the request namespace, with loginContextId and editId as its children in
        /// that order, and the first argument is sent as the SOAPAction header.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteEdit", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteEdit(string loginContextId, int editId) {
            // Blocks until the server answers; the reply has no payload, and a SOAP fault arrives
            // as a thrown SoapException rather than a return value.
            this.Invoke("DeleteEdit", new object[] {
                        loginContextId,
                        editId});
        }
        
        /// <summary>
        /// Asynchronous start of DeleteEdit; the returned IAsyncResult must be passed to
        /// EndDeleteEdit to finish the call and surface any error.
        /// </summary>
        public System.IAsyncResult BeginDeleteEdit(string loginContextId, int editId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteEdit", new object[] {
                        loginContextId,
                        editId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks if the call has not finished yet, then rethrows whatever exception the request
        /// ended with.
        /// </summary>
        public void EndDeleteEdit(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Shorthand for DeleteEditAsync with a null userState.
        /// </summary>
        public void DeleteEditAsync(string loginContextId, int editId) {
            this.DeleteEditAsync(loginContextId, editId, null);
        }
        
        /// <summary>
        /// Event-based DeleteEdit; the result is reported only through DeleteEditCompleted.
        /// </summary>
        public void DeleteEditAsync(string loginContextId, int editId, object userState) {
            // Lazy one-time creation of the completion delegate, reused by every later
            // DeleteEditAsync call.
            if ((this.DeleteEditOperationCompleted == null)) {
                this.DeleteEditOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteEditOperationCompleted);
            }
            // Same name and argument order as the blocking DeleteEdit, since the base class
            // resolves the SOAP metadata from that method by name.
            this.InvokeAsync("DeleteEdit", new object[] {
                        loginContextId,
                        editId}, this.DeleteEditOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the finished DeleteEdit call to DeleteEditCompleted on the context captured at
        /// call time.
        /// </summary>
        private void OnDeleteEditOperationCompleted(object arg) {
            // Without a subscriber the completion, including any error, is ignored.
            if ((this.DeleteEditCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only error, cancel flag and user state are passed on, because the operation
                // returns nothing.
                this.DeleteEditCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Four wrapped parameters: the EditDTO array is serialized as a sequence of EditDTO
        /// elements under editsDto, and copyForSubReview is written as an XML boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CopyReviewZones", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CopyReviewZones(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview) {
            // The base class maps array slots to parameters by position, so reordering this array
            // would send values under the wrong element names, or fail serialization when a slot's
            // type does not match, such as an int in the editsDto slot.
            this.Invoke("CopyReviewZones", new object[] {
                        loginContextId,
                        reviewId,
                        editsDto,
                        copyForSubReview});
        }
        
        /// <summary>
        /// Non-blocking CopyReviewZones; callback and asyncState follow the usual IAsyncResult
        /// pattern, and EndCopyReviewZones must be called to observe failure.
        /// </summary>
        public System.IAsyncResult BeginCopyReviewZones(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CopyReviewZones", new object[] {
                        loginContextId,
                        reviewId,
                        editsDto,
                        copyForSubReview}, callback, asyncState);
        }
        
        /// <summary>
        /// No result to unpack, but any exception from the request is rethrown here.
        /// </summary>
        public void EndCopyReviewZones(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Forwards with a null userState, so the call can't be cancelled individually through
        /// CancelAsync.
        /// </summary>
        public void CopyReviewZonesAsync(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview) {
            this.CopyReviewZonesAsync(loginContextId, reviewId, editsDto, copyForSubReview, null);
        }
        
        /// <summary>
        /// Returns immediately; completion, errors included, arrive only through
        /// CopyReviewZonesCompleted.
        /// </summary>
        public void CopyReviewZonesAsync(string loginContextId, int reviewId, EditDTO[] editsDto, bool copyForSubReview, object userState) {
            // Creates the completion delegate once and caches it for all later
            // CopyReviewZonesAsync calls.
            if ((this.CopyReviewZonesOperationCompleted == null)) {
                this.CopyReviewZonesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCopyReviewZonesOperationCompleted);
            }
            // Argument order matches the blocking CopyReviewZones: login context, review id,
            // edits, then the sub-review flag.
            this.InvokeAsync("CopyReviewZones", new object[] {
                        loginContextId,
                        reviewId,
                        editsDto,
                        copyForSubReview}, this.CopyReviewZonesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured synchronization context when the CopyReviewZones request ends.
        /// </summary>
        private void OnCopyReviewZonesOperationCompleted(object arg) {
            // No subscriber means the outcome is discarded.
            if ((this.CopyReviewZonesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Void operation, so Results is not forwarded; only Error, Cancelled and UserState
                // reach subscribers.
                this.CopyReviewZonesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The service returns an int for this operation, read back from the response's first
        /// result slot.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveBookmark", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveBookmark(string loginContextId, BookmarkDTO bookmarkDto) {
            // Invoke returns the deserialized response values as an object array, with the
            // method's return value in slot 0.
            object[] results = this.Invoke("SaveBookmark", new object[] {
                        loginContextId,
                        bookmarkDto});
            // results[0] holds a boxed int, so the cast unboxes it; a value of any other type in
            // that slot would throw InvalidCastException.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking SaveBookmark; the int result can be read only through EndSaveBookmark.
        /// </summary>
        public System.IAsyncResult BeginSaveBookmark(string loginContextId, BookmarkDTO bookmarkDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveBookmark", new object[] {
                        loginContextId,
                        bookmarkDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call begun by BeginSaveBookmark, throwing if the request failed.
        /// </summary>
        public int EndSaveBookmark(System.IAsyncResult asyncResult) {
            // EndInvoke yields the same results layout as Invoke, so slot 0 again holds the
            // returned int.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of SaveBookmarkAsync.
        /// </summary>
        public void SaveBookmarkAsync(string loginContextId, BookmarkDTO bookmarkDto) {
            this.SaveBookmarkAsync(loginContextId, bookmarkDto, null);
        }
        
        /// <summary>
        /// Event-based SaveBookmark; the returned int is delivered inside
        /// SaveBookmarkCompletedEventArgs rather than by this method.
        /// </summary>
        public void SaveBookmarkAsync(string loginContextId, BookmarkDTO bookmarkDto, object userState) {
            // One cached delegate per operation, created on the first Async call.
            if ((this.SaveBookmarkOperationCompleted == null)) {
                this.SaveBookmarkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveBookmarkOperationCompleted);
            }
            // The bookmarkDto object is serialized as a single complex element after
            // loginContextId.
            this.InvokeAsync("SaveBookmark", new object[] {
                        loginContextId,
                        bookmarkDto}, this.SaveBookmarkOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SaveBookmarkCompleted on the synchronization context captured when
        /// SaveBookmarkAsync was called.
        /// </summary>
        private void OnSaveBookmarkOperationCompleted(object arg) {
            // Skipped entirely, result and error alike, when nobody has subscribed.
            if ((this.SaveBookmarkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Unlike the void operations, the Results array is passed on so the event args can
                // carry the int the service returned, alongside error, cancel flag and user state.
                this.SaveBookmarkCompleted(this, new SaveBookmarkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches one BookmarkDTO by its integer id, sent as the bookmarkId element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetBookmark", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BookmarkDTO GetBookmark(string loginContextId, int bookmarkId) {
            // Synchronous request; the deserialized BookmarkDTO comes back in slot 0.
            object[] results = this.Invoke("GetBookmark", new object[] {
                        loginContextId,
                        bookmarkId});
            // This is a reference cast, so a null in slot 0 comes through as a null BookmarkDTO
            // instead of throwing; callers should allow for null.
            return ((BookmarkDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking GetBookmark; pair it with EndGetBookmark.
        /// </summary>
        public System.IAsyncResult BeginGetBookmark(string loginContextId, int bookmarkId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBookmark", new object[] {
                        loginContextId,
                        bookmarkId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the asynchronous fetch and casts slot 0 the same way as the blocking call,
        /// null included.
        /// </summary>
        public BookmarkDTO EndGetBookmark(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BookmarkDTO)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetBookmarkAsync(string loginContextId, int bookmarkId) {
            this.GetBookmarkAsync(loginContextId, bookmarkId, null);
        }
        
        /// <summary>
        /// Event-based GetBookmark; the DTO is delivered in GetBookmarkCompletedEventArgs.
        /// </summary>
        public void GetBookmarkAsync(string loginContextId, int bookmarkId, object userState) {
            // Cached completion delegate, built the first time this method runs.
            if ((this.GetBookmarkOperationCompleted == null)) {
                this.GetBookmarkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBookmarkOperationCompleted);
            }
            // Arguments in declared order: login context, then bookmark id.
            this.InvokeAsync("GetBookmark", new object[] {
                        loginContextId,
                        bookmarkId}, this.GetBookmarkOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes the finished GetBookmark call to its event on the captured context.
        /// </summary>
        private void OnGetBookmarkOperationCompleted(object arg) {
            // Ignored when there are no subscribers.
            if ((this.GetBookmarkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the Results array so GetBookmarkCompletedEventArgs can expose the
                // fetched DTO.
                this.GetBookmarkCompleted(this, new GetBookmarkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Deletes a bookmark by id; the response carries no value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteBookmark", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteBookmark(string loginContextId, int bookmarkId) {
            // Blocks until the delete completes; a fault is thrown as an exception.
            this.Invoke("DeleteBookmark", new object[] {
                        loginContextId,
                        bookmarkId});
        }
        
        /// <summary>
        /// Non-blocking DeleteBookmark.
        /// </summary>
        public System.IAsyncResult BeginDeleteBookmark(string loginContextId, int bookmarkId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteBookmark", new object[] {
                        loginContextId,
                        bookmarkId}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any exception from the delete; nothing else is returned.
        /// </summary>
        public void EndDeleteBookmark(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void DeleteBookmarkAsync(string loginContextId, int bookmarkId) {
            this.DeleteBookmarkAsync(loginContextId, bookmarkId, null);
        }
        
        /// <summary>
        /// Event-based DeleteBookmark; success or failure is known only from
        /// DeleteBookmarkCompleted.
        /// </summary>
        public void DeleteBookmarkAsync(string loginContextId, int bookmarkId, object userState) {
            // Delegate created once and reused.
            if ((this.DeleteBookmarkOperationCompleted == null)) {
                this.DeleteBookmarkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteBookmarkOperationCompleted);
            }
            // Same name and argument order as the blocking DeleteBookmark.
            this.InvokeAsync("DeleteBookmark", new object[] {
                        loginContextId,
                        bookmarkId}, this.DeleteBookmarkOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the finished delete on the captured synchronization context.
        /// </summary>
        private void OnDeleteBookmarkOperationCompleted(object arg) {
            // Dropped when there are no subscribers.
            if ((this.DeleteBookmarkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Void operation, so plain AsyncCompletedEventArgs without Results.
                this.DeleteBookmarkCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a ListBookmarkParamsDTO, serialized as one complex element, and returns an array
        /// of BookmarkDTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListBookmarks", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BookmarkDTO[] ListBookmarks(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            // Synchronous request; the array is read from slot 0.
            object[] results = this.Invoke("ListBookmarks", new object[] {
                        loginContextId,
                        listBookmarkParamsDto});
            // A reference cast: a null in slot 0 yields a null array rather than an exception, so
            // check for null as well as zero length.
            return ((BookmarkDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking ListBookmarks.
        /// </summary>
        public System.IAsyncResult BeginListBookmarks(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListBookmarks", new object[] {
                        loginContextId,
                        listBookmarkParamsDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and casts slot 0 to BookmarkDTO[], with the same null handling as the
        /// blocking form.
        /// </summary>
        public BookmarkDTO[] EndListBookmarks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BookmarkDTO[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void ListBookmarksAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            this.ListBookmarksAsync(loginContextId, listBookmarkParamsDto, null);
        }
        
        /// <summary>
        /// Event-based ListBookmarks; the array is delivered in ListBookmarksCompletedEventArgs.
        /// </summary>
        public void ListBookmarksAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto, object userState) {
            // One cached delegate for all ListBookmarksAsync calls.
            if ((this.ListBookmarksOperationCompleted == null)) {
                this.ListBookmarksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListBookmarksOperationCompleted);
            }
            // Parameter object goes after the login context, as in the blocking call.
            this.InvokeAsync("ListBookmarks", new object[] {
                        loginContextId,
                        listBookmarkParamsDto}, this.ListBookmarksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListBookmarksCompleted on the context captured when the call began.
        /// </summary>
        private void OnListBookmarksOperationCompleted(object arg) {
            // Without subscribers the list and any error are discarded.
            if ((this.ListBookmarksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results are forwarded so the event args can carry the bookmark array.
                this.ListBookmarksCompleted(this, new ListBookmarksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameter type and result type as ListBookmarks, but a distinct remote operation
        /// with its own SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListBookmarkHistory", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BookmarkDTO[] ListBookmarkHistory(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            // Blocking request to ListBookmarkHistory; the array arrives in slot 0.
            object[] results = this.Invoke("ListBookmarkHistory", new object[] {
                        loginContextId,
                        listBookmarkParamsDto});
            // Null in slot 0 yields a null array here too.
            return ((BookmarkDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking ListBookmarkHistory.
        /// </summary>
        public System.IAsyncResult BeginListBookmarkHistory(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListBookmarkHistory", new object[] {
                        loginContextId,
                        listBookmarkParamsDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and casts slot 0 to BookmarkDTO[].
        /// </summary>
        public BookmarkDTO[] EndListBookmarkHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BookmarkDTO[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void ListBookmarkHistoryAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto) {
            this.ListBookmarkHistoryAsync(loginContextId, listBookmarkParamsDto, null);
        }
        
        /// <summary>
        /// Event-based ListBookmarkHistory; the result comes in
        /// ListBookmarkHistoryCompletedEventArgs.
        /// </summary>
        public void ListBookmarkHistoryAsync(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto, object userState) {
            // Lazily created, cached completion delegate.
            if ((this.ListBookmarkHistoryOperationCompleted == null)) {
                this.ListBookmarkHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListBookmarkHistoryOperationCompleted);
            }
            // Operation name must stay ListBookmarkHistory, not ListBookmarks, or the request
            // would reach the other operation.
            this.InvokeAsync("ListBookmarkHistory", new object[] {
                        loginContextId,
                        listBookmarkParamsDto}, this.ListBookmarkHistoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion on the captured synchronization context.
        /// </summary>
        private void OnListBookmarkHistoryOperationCompleted(object arg) {
            // Ignored with no subscribers.
            if ((this.ListBookmarkHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards Results so the event args can expose the history array.
                this.ListBookmarkHistoryCompleted(this, new ListBookmarkHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The one operation here whose only argument is accessKey, with no loginContextId; it
        /// returns a CultureConfigDTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCultureConfig", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CultureConfigDTO GetCultureConfig(string accessKey) {
            // Single-element argument array matching the one declared parameter.
            object[] results = this.Invoke("GetCultureConfig", new object[] {
                        accessKey});
            // Reference cast of slot 0; a null result passes through as null.
            return ((CultureConfigDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking GetCultureConfig.
        /// </summary>
        public System.IAsyncResult BeginGetCultureConfig(string accessKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCultureConfig", new object[] {
                        accessKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns the CultureConfigDTO from slot 0.
        /// </summary>
        public CultureConfigDTO EndGetCultureConfig(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CultureConfigDTO)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetCultureConfigAsync(string accessKey) {
            this.GetCultureConfigAsync(accessKey, null);
        }
        
        /// <summary>
        /// Event-based GetCultureConfig; the DTO arrives in GetCultureConfigCompletedEventArgs.
        /// </summary>
        public void GetCultureConfigAsync(string accessKey, object userState) {
            // Cached delegate, created on first use.
            if ((this.GetCultureConfigOperationCompleted == null)) {
                this.GetCultureConfigOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCultureConfigOperationCompleted);
            }
            // Only accessKey is sent, matching the blocking call.
            this.InvokeAsync("GetCultureConfig", new object[] {
                        accessKey}, this.GetCultureConfigOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetCultureConfigCompleted on the captured context.
        /// </summary>
        private void OnGetCultureConfigOperationCompleted(object arg) {
            // Skipped when nobody listens.
            if ((this.GetCultureConfigCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results forwarded so the event args can carry the configuration DTO.
                this.GetCultureConfigCompleted(this, new GetCultureConfigCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the login context and extSource string and gets back a Boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/EmbedReviewPane", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool EmbedReviewPane(string loginContextId, string extSource) {
            // Blocking request; slot 0 holds the boxed bool.
            object[] results = this.Invoke("EmbedReviewPane", new object[] {
                        loginContextId,
                        extSource});
            // Unboxing cast: slot 0 must hold a bool, and a null or a value of another type would
            // throw instead of defaulting to false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking EmbedReviewPane.
        /// </summary>
        public System.IAsyncResult BeginEmbedReviewPane(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EmbedReviewPane", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and unboxes the bool from slot 0.
        /// </summary>
        public bool EndEmbedReviewPane(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void EmbedReviewPaneAsync(string loginContextId, string extSource) {
            this.EmbedReviewPaneAsync(loginContextId, extSource, null);
        }
        
        /// <summary>
        /// Event-based EmbedReviewPane; the bool arrives in EmbedReviewPaneCompletedEventArgs.
        /// </summary>
        public void EmbedReviewPaneAsync(string loginContextId, string extSource, object userState) {
            // Delegate built once and reused.
            if ((this.EmbedReviewPaneOperationCompleted == null)) {
                this.EmbedReviewPaneOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEmbedReviewPaneOperationCompleted);
            }
            // Arguments in declared order: login context, then extSource.
            this.InvokeAsync("EmbedReviewPane", new object[] {
                        loginContextId,
                        extSource}, this.EmbedReviewPaneOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the finished call on the captured synchronization context.
        /// </summary>
        private void OnEmbedReviewPaneOperationCompleted(object arg) {
            // Dropped without subscribers.
            if ((this.EmbedReviewPaneCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results forwarded so the event args can expose the Boolean answer.
                this.EmbedReviewPaneCompleted(this, new EmbedReviewPaneCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same argument pair as EmbedReviewPane, but a separate operation returning its own
        /// Boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/EmbedReviewCanBeOverridden", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool EmbedReviewCanBeOverridden(string loginContextId, string extSource) {
            // Blocking request; the answer is in slot 0.
            object[] results = this.Invoke("EmbedReviewCanBeOverridden", new object[] {
                        loginContextId,
                        extSource});
            // Unboxes the bool; a missing or non-bool value throws.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking EmbedReviewCanBeOverridden.
        /// </summary>
        public System.IAsyncResult BeginEmbedReviewCanBeOverridden(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EmbedReviewCanBeOverridden", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and unboxes slot 0.
        /// </summary>
        public bool EndEmbedReviewCanBeOverridden(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void EmbedReviewCanBeOverriddenAsync(string loginContextId, string extSource) {
            this.EmbedReviewCanBeOverriddenAsync(loginContextId, extSource, null);
        }
        
        /// <summary>
        /// Event-based variant; the answer arrives in EmbedReviewCanBeOverriddenCompletedEventArgs.
        /// </summary>
        public void EmbedReviewCanBeOverriddenAsync(string loginContextId, string extSource, object userState) {
            // Cached completion delegate.
            if ((this.EmbedReviewCanBeOverriddenOperationCompleted == null)) {
                this.EmbedReviewCanBeOverriddenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEmbedReviewCanBeOverriddenOperationCompleted);
            }
            // Same operation name and argument order as the blocking call.
            this.InvokeAsync("EmbedReviewCanBeOverridden", new object[] {
                        loginContextId,
                        extSource}, this.EmbedReviewCanBeOverriddenOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the completion event on the captured context.
        /// </summary>
        private void OnEmbedReviewCanBeOverriddenOperationCompleted(object arg) {
            // Ignored with no subscribers.
            if ((this.EmbedReviewCanBeOverriddenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards Results for the Boolean answer.
                this.EmbedReviewCanBeOverriddenCompleted(this, new EmbedReviewCanBeOverriddenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a filter string and two flags and returns an array of ParticipantDTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SearchReviews", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParticipantDTO[] SearchReviews(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted) {
            // Argument order must stay filterBy, searchAllWorkgroups, searchDeleted; the two bools
            // share a type, so swapping them would pass serialization and send each flag under the
            // other's name.
            object[] results = this.Invoke("SearchReviews", new object[] {
                        loginContextId,
                        filterBy,
                        searchAllWorkgroups,
                        searchDeleted});
            // Reference cast; a null in slot 0 gives a null array.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking SearchReviews.
        /// </summary>
        public System.IAsyncResult BeginSearchReviews(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SearchReviews", new object[] {
                        loginContextId,
                        filterBy,
                        searchAllWorkgroups,
                        searchDeleted}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the search and casts slot 0 to ParticipantDTO[].
        /// </summary>
        public ParticipantDTO[] EndSearchReviews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void SearchReviewsAsync(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted) {
            this.SearchReviewsAsync(loginContextId, filterBy, searchAllWorkgroups, searchDeleted, null);
        }
        
        /// <summary>
        /// Event-based SearchReviews; results arrive in SearchReviewsCompletedEventArgs.
        /// </summary>
        public void SearchReviewsAsync(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted, object userState) {
            // Lazily created delegate, reused by later calls.
            if ((this.SearchReviewsOperationCompleted == null)) {
                this.SearchReviewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchReviewsOperationCompleted);
            }
            // Same four arguments in the same order as the blocking call.
            this.InvokeAsync("SearchReviews", new object[] {
                        loginContextId,
                        filterBy,
                        searchAllWorkgroups,
                        searchDeleted}, this.SearchReviewsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion on the captured synchronization context.
        /// </summary>
        private void OnSearchReviewsOperationCompleted(object arg) {
            // Dropped with no subscribers.
            if ((this.SearchReviewsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results forwarded so the event args can carry the participant array.
                this.SearchReviewsCompleted(this, new SearchReviewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes an integer warningType and returns a string, both sent and received as plain XML
        /// values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWarnings", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetWarnings(string loginContextId, int warningType) {
            // Blocking request; the string is in slot 0.
            object[] results = this.Invoke("GetWarnings", new object[] {
                        loginContextId,
                        warningType});
            // Reference cast, so a null string passes through unchanged.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking GetWarnings.
        /// </summary>
        public System.IAsyncResult BeginGetWarnings(string loginContextId, int warningType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWarnings", new object[] {
                        loginContextId,
                        warningType}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns the string from slot 0.
        /// </summary>
        public string EndGetWarnings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetWarningsAsync(string loginContextId, int warningType) {
            this.GetWarningsAsync(loginContextId, warningType, null);
        }
        
        /// <summary>
        /// Event-based GetWarnings; the string arrives in GetWarningsCompletedEventArgs.
        /// </summary>
        public void GetWarningsAsync(string loginContextId, int warningType, object userState) {
            // Cached completion delegate.
            if ((this.GetWarningsOperationCompleted == null)) {
                this.GetWarningsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWarningsOperationCompleted);
            }
            // Login context, then warningType, as declared.
            this.InvokeAsync("GetWarnings", new object[] {
                        loginContextId,
                        warningType}, this.GetWarningsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetWarningsCompleted on the captured context.
        /// </summary>
        private void OnGetWarningsOperationCompleted(object arg) {
            // Ignored with no subscribers.
            if ((this.GetWarningsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results forwarded so the event args can carry the returned string.
                this.GetWarningsCompleted(this, new GetWarningsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same login context and extSource pair as the embed operations, returning a Boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/UsesSuperUserForCheckout", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UsesSuperUserForCheckout(string loginContextId, string extSource) {
            // Blocking request; slot 0 holds the boxed bool.
            object[] results = this.Invoke("UsesSuperUserForCheckout", new object[] {
                        loginContextId,
                        extSource});
            // Unboxing cast; anything but a bool in slot 0 throws.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking UsesSuperUserForCheckout.
        /// </summary>
        public System.IAsyncResult BeginUsesSuperUserForCheckout(string loginContextId, string extSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UsesSuperUserForCheckout", new object[] {
                        loginContextId,
                        extSource}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and unboxes the bool.
        /// </summary>
        public bool EndUsesSuperUserForCheckout(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void UsesSuperUserForCheckoutAsync(string loginContextId, string extSource) {
            this.UsesSuperUserForCheckoutAsync(loginContextId, extSource, null);
        }
        
        /// <summary>
        /// Event-based variant; the bool arrives in UsesSuperUserForCheckoutCompletedEventArgs.
        /// </summary>
        public void UsesSuperUserForCheckoutAsync(string loginContextId, string extSource, object userState) {
            // Delegate built once and reused.
            if ((this.UsesSuperUserForCheckoutOperationCompleted == null)) {
                this.UsesSuperUserForCheckoutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUsesSuperUserForCheckoutOperationCompleted);
            }
            // Same name and argument order as the blocking call.
            this.InvokeAsync("UsesSuperUserForCheckout", new object[] {
                        loginContextId,
                        extSource}, this.UsesSuperUserForCheckoutOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion on the captured synchronization context.
        /// </summary>
        private void OnUsesSuperUserForCheckoutOperationCompleted(object arg) {
            // Dropped without subscribers.
            if ((this.UsesSuperUserForCheckoutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results forwarded for the Boolean answer.
                this.UsesSuperUserForCheckoutCompleted(this, new UsesSuperUserForCheckoutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The XmlNode argument is written into the xmlDiff element as XML markup rather than as
        /// escaped text, and the service replies with a string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/TransformMarkUpText", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransformMarkUpText(string loginContextId, System.Xml.XmlNode xmlDiff) {
            // Blocking request; the returned string is read from slot 0.
            object[] results = this.Invoke("TransformMarkUpText", new object[] {
                        loginContextId,
                        xmlDiff});
            // Reference cast; a null string passes through as null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking TransformMarkUpText; the XmlNode is serialized when the request is sent.
        /// </summary>
        public System.IAsyncResult BeginTransformMarkUpText(string loginContextId, System.Xml.XmlNode xmlDiff, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransformMarkUpText", new object[] {
                        loginContextId,
                        xmlDiff}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns the string from slot 0, rethrowing any request failure.
        /// </summary>
        public string EndTransformMarkUpText(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void TransformMarkUpTextAsync(string loginContextId, System.Xml.XmlNode xmlDiff) {
            this.TransformMarkUpTextAsync(loginContextId, xmlDiff, null);
        }
        
        /// <summary>
        /// Event-based TransformMarkUpText; completion goes through
        /// OnTransformMarkUpTextOperationCompleted.
        /// </summary>
        public void TransformMarkUpTextAsync(string loginContextId, System.Xml.XmlNode xmlDiff, object userState) {
            // Cached delegate, created the first time this method runs.
            if ((this.TransformMarkUpTextOperationCompleted == null)) {
                this.TransformMarkUpTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransformMarkUpTextOperationCompleted);
            }
            // Login context, then the XML node, in declared order; userState comes back with the
            // completion.
            this.InvokeAsync("TransformMarkUpText", new object[] {
                        loginContextId,
                        xmlDiff}, this.TransformMarkUpTextOperationCompleted, userState);
        }
    }
}
