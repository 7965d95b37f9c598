/*
 * Calls the comment operations of a remote SOAP web service from the client side, with one group
 * of methods per remote operation. Each operation comes in up to four forms, and all of them share
 * one operation-name string. There is a blocking call through Invoke, a Begin/End pair that
 * follows the IAsyncResult pattern, and an event-based Async call whose reply goes to a private
 * On...Completed handler and then to the matching public Completed event. The IAsyncResult from a
 * Begin method must be passed to the End method of the same operation, which waits for the reply.
 * Each event-based call creates its SendOrPostCallback on first use and caches it in a
 * per-operation field.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public CommentDTO[] EndListPermissibleComments(System.IAsyncResult asyncResult) {
            // EndInvoke waits until the reply to the call that produced asyncResult has arrived.
            // It rethrows any failure from that call here, not in the Begin method, and returns
            // the decoded values from the reply.
            object[] results = this.EndInvoke(asyncResult);
            // Element 0 is the operation's return value. A null array passes through the cast as
            // null, and an element of any other type throws InvalidCastException.
            return ((CommentDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListPermissibleCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // Passing null as userState means a handler cannot tell this call's completion apart
            // from another concurrent call of the same operation by its state. Use the overload
            // that takes userState when several requests may be in flight.
            this.ListPermissibleCommentsAsync(loginContextId, listCommentParamsDto, null);
        }
        
        /// <remarks/>
        public void ListPermissibleCommentsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, object userState) {
            // The completion delegate is built only on the first event-based call and stays in
            // this field, so every later call reuses the same delegate object.
            if ((this.ListPermissibleCommentsOperationCompleted == null)) {
                this.ListPermissibleCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListPermissibleCommentsOperationCompleted);
            }
            // InvokeAsync starts the request and returns at once. When the reply arrives, the base
            // class posts the callback through the synchronization context captured at this call,
            // so on a UI or ASP.NET context the handler runs there rather than on a worker thread.
            this.InvokeAsync("ListPermissibleComments", new object[] {
                        loginContextId,
                        listCommentParamsDto}, this.ListPermissibleCommentsOperationCompleted, userState);
        }
        
        private void OnListPermissibleCommentsOperationCompleted(object arg) {
            // With no subscriber attached, the outcome is dropped silently, including any Error,
            // and the caller gets no other signal that the call ended.
            if ((this.ListPermissibleCommentsCompleted != null)) {
                // The value posted back by InvokeAsync is an InvokeCompletedEventArgs, so this
                // cast holds for callbacks that this class registered.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The decoded results, the error, the cancelled flag and the caller's userState
                // are copied unchanged into the typed args. Error holds the exception that the
                // blocking form would have thrown.
                this.ListPermissibleCommentsCompleted(this, new ListPermissibleCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentIds", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] ListCommentIds(string loginContextId, int documentId, int reviewId) {
            // Invoke blocks until the service replies. The argument array must follow this
            // method's parameter order, because the base class serializes the values by position
            // against this method's signature and its SOAP attribute. A SOAP fault surfaces here
            // as an exception.
            object[] results = this.Invoke("ListCommentIds", new object[] {
                        loginContextId,
                        documentId,
                        reviewId});
            // There are no out parameters, so the reply array holds only the return value at index
            // 0. That value is the integer array sent back for the given document and review pair.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentIds(string loginContextId, int documentId, int reviewId, System.AsyncCallback callback, object asyncState) {
            // Uses the same operation name as ListCommentIds, so the request takes its SOAP format
            // from that method's attribute. The call returns at once, and the callback fires when
            // the reply is ready.
            return this.BeginInvoke("ListCommentIds", new object[] {
                        loginContextId,
                        documentId,
                        reviewId}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndListCommentIds(System.IAsyncResult asyncResult) {
            // asyncResult must come from BeginListCommentIds. A result from another operation's
            // Begin call would be decoded against the wrong reply shape.
            object[] results = this.EndInvoke(asyncResult);
            // The cast matches ListCommentIds, so the blocking, Begin/End and event forms all
            // yield the same int array for the same reply.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentIdsAsync(string loginContextId, int documentId, int reviewId) {
            // Forwards with a null userState, so completions of overlapping calls cannot be
            // matched to their requests by state.
            this.ListCommentIdsAsync(loginContextId, documentId, reviewId, null);
        }
        
        /// <remarks/>
        public void ListCommentIdsAsync(string loginContextId, int documentId, int reviewId, object userState) {
            // Every operation has its own callback field, so a completion is routed to the handler
            // of the operation that was started and never to another operation's event.
            if ((this.ListCommentIdsOperationCompleted == null)) {
                this.ListCommentIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentIdsOperationCompleted);
            }
            // The three values are packed in the same order as the blocking call: the login
            // context, then documentId, then reviewId.
            this.InvokeAsync("ListCommentIds", new object[] {
                        loginContextId,
                        documentId,
                        reviewId}, this.ListCommentIdsOperationCompleted, userState);
        }
        
        private void OnListCommentIdsOperationCompleted(object arg) {
            // If nobody subscribes to ListCommentIdsCompleted, both the result and any failure of
            // the call are discarded.
            if ((this.ListCommentIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the raw Results array. The int array is at index 0 of
                // that array, just as in the blocking form.
                this.ListCommentIdsCompleted(this, new ListCommentIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentHistory", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentHistoryDTO[] ListCommentHistory(string loginContextId, int commentId) {
            // commentId is sent as a plain integer next to the login context. The service decides
            // which history rows belong to that comment.
            object[] results = this.Invoke("ListCommentHistory", new object[] {
                        loginContextId,
                        commentId});
            // Returns the history entries exactly as the service ordered them. No sorting or
            // filtering happens on this side.
            return ((CommentHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentHistory(string loginContextId, int commentId, System.AsyncCallback callback, object asyncState) {
            // Starts the same request as ListCommentHistory without blocking. The returned
            // IAsyncResult is the only handle for collecting the result later.
            return this.BeginInvoke("ListCommentHistory", new object[] {
                        loginContextId,
                        commentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentHistoryDTO[] EndListCommentHistory(System.IAsyncResult asyncResult) {
            // The End call is where a fault raised during the Begin request becomes visible to the
            // caller.
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentHistoryAsync(string loginContextId, int commentId) {
            // Shorthand overload that forwards to the userState version with null.
            this.ListCommentHistoryAsync(loginContextId, commentId, null);
        }
        
        /// <remarks/>
        public void ListCommentHistoryAsync(string loginContextId, int commentId, object userState) {
            // Caches the delegate for this operation on first use. Later calls from this client
            // instance reuse the cached delegate.
            if ((this.ListCommentHistoryOperationCompleted == null)) {
                this.ListCommentHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentHistoryOperationCompleted);
            }
            // Sends the login context and commentId in signature order, with the same payload as
            // the blocking call.
            this.InvokeAsync("ListCommentHistory", new object[] {
                        loginContextId,
                        commentId}, this.ListCommentHistoryOperationCompleted, userState);
        }
        
        private void OnListCommentHistoryOperationCompleted(object arg) {
            // Without a subscriber, the history result is lost, and there is no queue to read it
            // from later.
            if ((this.ListCommentHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Packages the reply and status for ListCommentHistoryCompleted, with the history
                // array at index 0 of Results.
                this.ListCommentHistoryCompleted(this, new ListCommentHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentHistory2", RequestNamespace = "http://selnomex.com/tara/taraws", ResponseNamespace = "http://selnomex.com/tara/taraws", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentHistoryDTO[] ListCommentHistory2(string loginContextId, int documentId, string paragraphId)
        {
            // Unlike ListCommentHistory, this call selects by document and paragraph. paragraphId
            // is a string, and its value is sent as it stands.
            object[] results = this.Invoke("ListCommentHistory2", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId});
            // Casts to the same CommentHistoryDTO array type as ListCommentHistory, so callers can
            // handle both replies with the same code.
            return ((CommentHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentHistory2(string loginContextId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Sends the document and paragraph pair without blocking. The arguments must stay in
            // the order documentId, then paragraphId, to match the blocking method's signature.
            return this.BeginInvoke("ListCommentHistory2", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentHistoryDTO[] EndListCommentHistory2(System.IAsyncResult asyncResult) {
            // Waits for and decodes the reply to the matching BeginListCommentHistory2 call.
            // Failures are rethrown at this point.
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentHistory2Async(string loginContextId, int documentId, string paragraphId) {
            // Forwards with a null userState.
            this.ListCommentHistory2Async(loginContextId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void ListCommentHistory2Async(string loginContextId, int documentId, string paragraphId, object userState) {
            // Uses its own cached delegate, separate from ListCommentHistory, so completions of
            // the two history calls raise different events.
            if ((this.ListCommentHistory2OperationCompleted == null)) {
                this.ListCommentHistory2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentHistory2OperationCompleted);
            }
            // Packs three values, and paragraphId stays last, as in the blocking form.
            this.InvokeAsync("ListCommentHistory2", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, this.ListCommentHistory2OperationCompleted, userState);
        }
        
        private void OnListCommentHistory2OperationCompleted(object arg) {
            // If no handler is attached to ListCommentHistory2Completed, the reply is ignored.
            if ((this.ListCommentHistory2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the outcome into ListCommentHistory2CompletedEventArgs, including the
                // caller's userState for matching the reply to its request.
                this.ListCommentHistory2Completed(this, new ListCommentHistory2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentHistoryForDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentHistoryDTO[] ListCommentHistoryForDocument(string loginContextId, int documentId) {
            // Only the document is given, so the service answers with history for the whole
            // document rather than for one comment or paragraph.
            object[] results = this.Invoke("ListCommentHistoryForDocument", new object[] {
                        loginContextId,
                        documentId});
            // The reply uses the same element type as the other history calls, so the results of
            // all three can be combined by the caller.
            return ((CommentHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentHistoryForDocument(string loginContextId, int documentId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the whole-document history request. Collect the result with
            // EndListCommentHistoryForDocument.
            return this.BeginInvoke("ListCommentHistoryForDocument", new object[] {
                        loginContextId,
                        documentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentHistoryDTO[] EndListCommentHistoryForDocument(System.IAsyncResult asyncResult) {
            // Blocks until the reply is in and rethrows any failure of the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentHistoryForDocumentAsync(string loginContextId, int documentId) {
            // Forwards with a null userState.
            this.ListCommentHistoryForDocumentAsync(loginContextId, documentId, null);
        }
        
        /// <remarks/>
        public void ListCommentHistoryForDocumentAsync(string loginContextId, int documentId, object userState) {
            // Creates the completion delegate for this operation on first use.
            if ((this.ListCommentHistoryForDocumentOperationCompleted == null)) {
                this.ListCommentHistoryForDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentHistoryForDocumentOperationCompleted);
            }
            // Sends the login context and documentId, the same values the blocking form sends.
            this.InvokeAsync("ListCommentHistoryForDocument", new object[] {
                        loginContextId,
                        documentId}, this.ListCommentHistoryForDocumentOperationCompleted, userState);
        }
        
        private void OnListCommentHistoryForDocumentOperationCompleted(object arg) {
            // Without a subscriber, the document-wide history reply is dropped.
            if ((this.ListCommentHistoryForDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive Results with the history array at index 0.
                this.ListCommentHistoryForDocumentCompleted(this, new ListCommentHistoryForDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentsByThreadForParagraph", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfCommentDTO")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public CommentDTO[][] ListCommentsByThreadForParagraph(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // The attributes on this method tell the serializer which element names to expect at
            // each level of the jagged reply. Level 0 items are named ArrayOfCommentDTO, and level
            // 1 items keep their default name.
            object[] results = this.Invoke("ListCommentsByThreadForParagraph", new object[] {
                        loginContextId,
                        listCommentParamsDto});
            // The reply is an array of comment arrays, one inner array per group the service
            // forms. For example, result[1][0] is the first comment of the second group, and
            // result.Length is the number of groups.
            return ((CommentDTO[][])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentsByThreadForParagraph(string loginContextId, ListCommentParamsDTO listCommentParamsDto, System.AsyncCallback callback, object asyncState) {
            // Uses the same name as the blocking method, so the element naming set by its return
            // attributes also applies to this reply.
            return this.BeginInvoke("ListCommentsByThreadForParagraph", new object[] {
                        loginContextId,
                        listCommentParamsDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentDTO[][] EndListCommentsByThreadForParagraph(System.IAsyncResult asyncResult) {
            // EndInvoke decodes the jagged reply with the same level names as the blocking form.
            object[] results = this.EndInvoke(asyncResult);
            // The cast must match the two-level array shape. The three-level shape of
            // ListCommentsByThreadForDocument would fail here.
            return ((CommentDTO[][])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentsByThreadForParagraphAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // Forwards with a null userState.
            this.ListCommentsByThreadForParagraphAsync(loginContextId, listCommentParamsDto, null);
        }
        
        /// <remarks/>
        public void ListCommentsByThreadForParagraphAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.ListCommentsByThreadForParagraphOperationCompleted == null)) {
                this.ListCommentsByThreadForParagraphOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentsByThreadForParagraphOperationCompleted);
            }
            // Sends the login context and the parameter object that the blocking form sends.
            this.InvokeAsync("ListCommentsByThreadForParagraph", new object[] {
                        loginContextId,
                        listCommentParamsDto}, this.ListCommentsByThreadForParagraphOperationCompleted, userState);
        }
        
        private void OnListCommentsByThreadForParagraphOperationCompleted(object arg) {
            // If no handler is attached, the grouped result is discarded.
            if ((this.ListCommentsByThreadForParagraphCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results passes through unchanged, so the jagged array is still at index 0 inside
                // the typed args.
                this.ListCommentsByThreadForParagraphCompleted(this, new ListCommentsByThreadForParagraphCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentsByThreadForDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfArrayOfCommentDTO")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfCommentDTO", NestingLevel=1)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=2)]
        public CommentDTO[][][] ListCommentsByThreadForDocument(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // The reply has three levels. Its items are named ArrayOfArrayOfCommentDTO at level 0
            // and ArrayOfCommentDTO at level 1, and level 2 keeps its default item name, as
            // declared by the return attributes.
            object[] results = this.Invoke("ListCommentsByThreadForDocument", new object[] {
                        loginContextId,
                        listCommentParamsDto});
            // The cast expects a three-level array. For example, result[0][2][1] is the second
            // comment in the third inner group of the first outer group.
            return ((CommentDTO[][][])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentsByThreadForDocument(string loginContextId, ListCommentParamsDTO listCommentParamsDto, System.AsyncCallback callback, object asyncState) {
            // Shares the name and serialization settings of ListCommentsByThreadForDocument, so
            // the reply has the same three-level shape.
            return this.BeginInvoke("ListCommentsByThreadForDocument", new object[] {
                        loginContextId,
                        listCommentParamsDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentDTO[][][] EndListCommentsByThreadForDocument(System.IAsyncResult asyncResult) {
            // Waits for the reply and rethrows errors from the Begin request.
            object[] results = this.EndInvoke(asyncResult);
            // The cast must keep three levels to match the element names that were decoded.
            return ((CommentDTO[][][])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentsByThreadForDocumentAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // Forwards with a null userState.
            this.ListCommentsByThreadForDocumentAsync(loginContextId, listCommentParamsDto, null);
        }
        
        /// <remarks/>
        public void ListCommentsByThreadForDocumentAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, object userState) {
            // Uses its own cached delegate, distinct from the paragraph-level call.
            if ((this.ListCommentsByThreadForDocumentOperationCompleted == null)) {
                this.ListCommentsByThreadForDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentsByThreadForDocumentOperationCompleted);
            }
            // Packs the login context and the parameter object in signature order.
            this.InvokeAsync("ListCommentsByThreadForDocument", new object[] {
                        loginContextId,
                        listCommentParamsDto}, this.ListCommentsByThreadForDocumentOperationCompleted, userState);
        }
        
        private void OnListCommentsByThreadForDocumentOperationCompleted(object arg) {
            // With no subscriber, the three-level reply is lost.
            if ((this.ListCommentsByThreadForDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the reply and status into the document-level typed args.
                this.ListCommentsByThreadForDocumentCompleted(this, new ListCommentsByThreadForDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetParagraphCommentDetails", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText) {
            // Sends three values: the login context, the parameter object and originalText, in
            // that order. The service receives originalText as a separate argument.
            object[] results = this.Invoke("GetParagraphCommentDetails", new object[] {
                        loginContextId,
                        listCommentParamsDto,
                        originalText});
            // Returns one ParagraphCommentDetailsDTO per entry the service sends. An empty reply
            // yields whatever empty value the serializer produces, and it is passed through
            // unchanged.
            return ((ParagraphCommentDetailsDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetParagraphCommentDetails(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form that sends the same three arguments in the same order.
            return this.BeginInvoke("GetParagraphCommentDetails", new object[] {
                        loginContextId,
                        listCommentParamsDto,
                        originalText}, callback, asyncState);
        }
        
        /// <remarks/>
        public ParagraphCommentDetailsDTO[] EndGetParagraphCommentDetails(System.IAsyncResult asyncResult) {
            // Decodes the details array and surfaces any failure of the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((ParagraphCommentDetailsDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetParagraphCommentDetailsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText) {
            // Forwards with a null userState.
            this.GetParagraphCommentDetailsAsync(loginContextId, listCommentParamsDto, originalText, null);
        }
        
        /// <remarks/>
        public void GetParagraphCommentDetailsAsync(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.GetParagraphCommentDetailsOperationCompleted == null)) {
                this.GetParagraphCommentDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetParagraphCommentDetailsOperationCompleted);
            }
            // originalText stays third, matching the signature of the blocking method.
            this.InvokeAsync("GetParagraphCommentDetails", new object[] {
                        loginContextId,
                        listCommentParamsDto,
                        originalText}, this.GetParagraphCommentDetailsOperationCompleted, userState);
        }
        
        private void OnGetParagraphCommentDetailsOperationCompleted(object arg) {
            // Without a handler, the details reply is dropped.
            if ((this.GetParagraphCommentDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry Results with the details array at index 0.
                this.GetParagraphCommentDetailsCompleted(this, new GetParagraphCommentDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveComment", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveComment(string loginContextId, CommentDTO commentDto) {
            // Sends one comment object. The service's integer reply is the only result this method
            // exposes.
            object[] results = this.Invoke("SaveComment", new object[] {
                        loginContextId,
                        commentDto});
            // The cast unboxes element 0 directly to int, so the reply must hold an integer value.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveComment(string loginContextId, CommentDTO commentDto, System.AsyncCallback callback, object asyncState) {
            // Starts the single-comment save without blocking. Call EndSaveComment to find out
            // whether it succeeded.
            return this.BeginInvoke("SaveComment", new object[] {
                        loginContextId,
                        commentDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSaveComment(System.IAsyncResult asyncResult) {
            // A failed save surfaces here as an exception, not as a special return value.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the same integer as the blocking form.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SaveCommentAsync(string loginContextId, CommentDTO commentDto) {
            // Forwards with a null userState.
            this.SaveCommentAsync(loginContextId, commentDto, null);
        }
        
        /// <remarks/>
        public void SaveCommentAsync(string loginContextId, CommentDTO commentDto, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.SaveCommentOperationCompleted == null)) {
                this.SaveCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveCommentOperationCompleted);
            }
            // Sends the login context and the single comment, in that order.
            this.InvokeAsync("SaveComment", new object[] {
                        loginContextId,
                        commentDto}, this.SaveCommentOperationCompleted, userState);
        }
        
        private void OnSaveCommentOperationCompleted(object arg) {
            // If SaveCommentCompleted has no handler, a failed save goes unnoticed.
            if ((this.SaveCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Error along so that handlers can tell a failed save from a returned
                // integer.
                this.SaveCommentCompleted(this, new SaveCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveComment2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SaveComment2(string loginContextId, CommentDTO[] lstCommentDto) {
            // Sends the whole comment array in one request. The service answers with a single bool
            // for the batch, not one result per comment.
            object[] results = this.Invoke("SaveComment2", new object[] {
                        loginContextId,
                        lstCommentDto});
            // The cast unboxes element 0 to bool.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveComment2(string loginContextId, CommentDTO[] lstCommentDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking batch save. The array goes into the request as one argument.
            return this.BeginInvoke("SaveComment2", new object[] {
                        loginContextId,
                        lstCommentDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndSaveComment2(System.IAsyncResult asyncResult) {
            // Waits for the batch reply and rethrows failures.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SaveComment2Async(string loginContextId, CommentDTO[] lstCommentDto) {
            // Forwards with a null userState.
            this.SaveComment2Async(loginContextId, lstCommentDto, null);
        }
        
        /// <remarks/>
        public void SaveComment2Async(string loginContextId, CommentDTO[] lstCommentDto, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.SaveComment2OperationCompleted == null)) {
                this.SaveComment2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveComment2OperationCompleted);
            }
            // The comment array is the second argument, as in the blocking form.
            this.InvokeAsync("SaveComment2", new object[] {
                        loginContextId,
                        lstCommentDto}, this.SaveComment2OperationCompleted, userState);
        }
        
        private void OnSaveComment2OperationCompleted(object arg) {
            // Without a subscriber, both the bool result and any error are lost.
            if ((this.SaveComment2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the batch outcome into SaveComment2CompletedEventArgs.
                this.SaveComment2Completed(this, new SaveComment2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ValidateComment", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OfflineReviewCommentSyncError ValidateComment(string loginContextId, CommentDTO[] lstCommentDto) {
            // Takes the same array shape as SaveComment2 but returns an
            // OfflineReviewCommentSyncError value instead of a bool.
            object[] results = this.Invoke("ValidateComment", new object[] {
                        loginContextId,
                        lstCommentDto});
            // The value at index 0 is cast to OfflineReviewCommentSyncError.
            return ((OfflineReviewCommentSyncError)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginValidateComment(string loginContextId, CommentDTO[] lstCommentDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form that sends the comment array unchanged.
            return this.BeginInvoke("ValidateComment", new object[] {
                        loginContextId,
                        lstCommentDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public OfflineReviewCommentSyncError EndValidateComment(System.IAsyncResult asyncResult) {
            // Decodes the reply and rethrows failures of the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((OfflineReviewCommentSyncError)(results[0]));
        }
        
        /// <remarks/>
        public void ValidateCommentAsync(string loginContextId, CommentDTO[] lstCommentDto) {
            // Forwards with a null userState.
            this.ValidateCommentAsync(loginContextId, lstCommentDto, null);
        }
        
        /// <remarks/>
        public void ValidateCommentAsync(string loginContextId, CommentDTO[] lstCommentDto, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.ValidateCommentOperationCompleted == null)) {
                this.ValidateCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateCommentOperationCompleted);
            }
            // Sends the login context and then the array, in signature order.
            this.InvokeAsync("ValidateComment", new object[] {
                        loginContextId,
                        lstCommentDto}, this.ValidateCommentOperationCompleted, userState);
        }
        
        private void OnValidateCommentOperationCompleted(object arg) {
            // If no handler is attached, the validation outcome is discarded.
            if ((this.ValidateCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies Results, Error, Cancelled and UserState into
                // ValidateCommentCompletedEventArgs.
                this.ValidateCommentCompleted(this, new ValidateCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CopyReviewComments", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CopyReviewComments(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId) {
            // Sends five arguments in the order login context, param, toReviewId, toSubReview,
            // documentId. There is no return value, so the reply array is ignored, but the call
            // still blocks until the service answers and throws on a fault.
            this.Invoke("CopyReviewComments", new object[] {
                        loginContextId,
                        param,
                        toReviewId,
                        toSubReview,
                        documentId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCopyReviewComments(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking copy request. The five arguments must keep the blocking method's order.
            return this.BeginInvoke("CopyReviewComments", new object[] {
                        loginContextId,
                        param,
                        toReviewId,
                        toSubReview,
                        documentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCopyReviewComments(System.IAsyncResult asyncResult) {
            // Ends the copy call only to wait for completion and surface an error. There is no
            // value to return.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void CopyReviewCommentsAsync(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId) {
            // Forwards all five values with a null userState.
            this.CopyReviewCommentsAsync(loginContextId, param, toReviewId, toSubReview, documentId, null);
        }
        
        /// <remarks/>
        public void CopyReviewCommentsAsync(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.CopyReviewCommentsOperationCompleted == null)) {
                this.CopyReviewCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCopyReviewCommentsOperationCompleted);
            }
            // Sends the same five values in the same order as the blocking call.
            this.InvokeAsync("CopyReviewComments", new object[] {
                        loginContextId,
                        param,
                        toReviewId,
                        toSubReview,
                        documentId}, this.CopyReviewCommentsOperationCompleted, userState);
        }
        
        private void OnCopyReviewCommentsOperationCompleted(object arg) {
            // Without a subscriber, a failed copy is not reported.
            if ((this.CopyReviewCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Uses the plain AsyncCompletedEventArgs, which has no Results, because the
                // operation returns nothing. Error and Cancelled still report the outcome.
                this.CopyReviewCommentsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteComment", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteComment(string loginContextId, int commentId) {
            // The reply holds no value, so success shows only as the absence of an exception.
            this.Invoke("DeleteComment", new object[] {
                        loginContextId,
                        commentId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteComment(string loginContextId, int commentId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking delete of the comment with this id.
            return this.BeginInvoke("DeleteComment", new object[] {
                        loginContextId,
                        commentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteComment(System.IAsyncResult asyncResult) {
            // Waits for the delete and rethrows any failure.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteCommentAsync(string loginContextId, int commentId) {
            // Forwards with a null userState.
            this.DeleteCommentAsync(loginContextId, commentId, null);
        }
        
        /// <remarks/>
        public void DeleteCommentAsync(string loginContextId, int commentId, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.DeleteCommentOperationCompleted == null)) {
                this.DeleteCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteCommentOperationCompleted);
            }
            // Sends the login context and commentId, in signature order.
            this.InvokeAsync("DeleteComment", new object[] {
                        loginContextId,
                        commentId}, this.DeleteCommentOperationCompleted, userState);
        }
        
        private void OnDeleteCommentOperationCompleted(object arg) {
            // If DeleteCommentCompleted has no handler, a failed delete goes unreported.
            if ((this.DeleteCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Like the copy call, it raises plain AsyncCompletedEventArgs, because there is no
                // result to carry.
                this.DeleteCommentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetComment", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentDTO GetComment(string loginContextId, int commentId) {
            // Fetches one comment by id, with the same arguments as DeleteComment.
            object[] results = this.Invoke("GetComment", new object[] {
                        loginContextId,
                        commentId});
            // A null CommentDTO at index 0 passes through the cast, so callers should handle a
            // null result.
            return ((CommentDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetComment(string loginContextId, int commentId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking fetch of a single comment.
            return this.BeginInvoke("GetComment", new object[] {
                        loginContextId,
                        commentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentDTO EndGetComment(System.IAsyncResult asyncResult) {
            // Decodes the reply and rethrows failures.
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetCommentAsync(string loginContextId, int commentId) {
            // Forwards with a null userState.
            this.GetCommentAsync(loginContextId, commentId, null);
        }
        
        /// <remarks/>
        public void GetCommentAsync(string loginContextId, int commentId, object userState) {
            // Creates and caches the completion delegate for this operation.
            if ((this.GetCommentOperationCompleted == null)) {
                this.GetCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommentOperationCompleted);
            }
            // Sends the login context and commentId, matching the blocking call.
            this.InvokeAsync("GetComment", new object[] {
                        loginContextId,
                        commentId}, this.GetCommentOperationCompleted, userState);
        }
        
        private void OnGetCommentOperationCompleted(object arg) {
            // Without a subscriber, the fetched comment is dropped.
            if ((this.GetCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args hold Results with the comment at index 0.
                this.GetCommentCompleted(this, new GetCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCommentStats", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentStatsDTO[] GetCommentStats(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto)
        {
            // Sends the login context and a single stats parameter object. The call blocks until
            // the service returns the array.
            object[] results = this.Invoke("GetCommentStats", new object[] {
                        loginContextId,
                        commentStatsParamsDto});
            // Returns the CommentStatsDTO array from element 0 as the service ordered it.
            return ((CommentStatsDTO[])(results[0]));
        }
    }
}
